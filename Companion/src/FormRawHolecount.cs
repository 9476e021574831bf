/*
 * Shows an array of per-location hole count records in a details list view, one row per record
 * numbered from 1, and lets the user copy the table to the clipboard as tab-separated text, pick a
 * print font, and print it as a landscape table. The isBinary flag adds the Multi column
 * everywhere: in the list, the clipboard text and the printout. Load must run before copying is
 * useful and before printing, because it creates the print font and the brush that the print
 * handler uses. Printing is a chain: HoleCountPrint resets the page counter and the next-record
 * index, then calls Print. Each PrintPage call draws one page starting from indexToPrintNext,
 * saves where it stopped, and asks for another page until every record is drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

// Additional imported
using System.Drawing.Printing;


namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Owned window that holds the records handed in by its creator and keeps the print state
	/// shared between successive PrintPage calls.
	/// </summary>
	public class FormRawHolecount : Form
	{
		/// <summary>
		/// Supplies the project settings (psMain) used for the form and list fonts, and the help
		/// provider adopted in the constructor.
		/// </summary>
		private Companion mainClass;
		/// <summary>
		/// Records shown in order; the record at index i is labelled i + 1 in the list, the
		/// clipboard text and the printout.
		/// </summary>
		private VeldaTro.Britenix.Portable.Library.RawHoleCount[] rhcAll;
		/// <summary>
		/// When true, a Multi value is shown, copied and printed after Code9; when false, that
		/// column is hidden and left out.
		/// </summary>
		private bool isBinary;
		/// <summary>
		/// Printed at the end of each page's header line.
		/// </summary>
		private string sFileName;

		/// <summary>
		/// Black brush created in Load and used by PrintText for every string drawn on a page.
		/// </summary>
		private SolidBrush drawBrush;
		/// <summary>
		/// Font for printing only; the list view has its own font. It is created in Load and
		/// replaced when the user confirms the font dialog.
		/// </summary>
		private Font fontPrint;
		/// <summary>
		/// Index into rhcAll of the first record not yet printed, carried from one PrintPage call
		/// to the next.
		/// </summary>
		private int indexToPrintNext;
		/// <summary>
		/// Page number shown in the header; reset to 0 before each print job and incremented at the
		/// start of each page.
		/// </summary>
		private int pagesPrinted;
		/// <summary>
		/// Margin-bounds size of the page being printed; heightAll also caps PrintTextHeight
		/// measurements, so it must be set before any measuring on a page.
		/// </summary>
		private float widthAll, heightAll;

		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ColumnHeader columnHeaderBlank;
		private System.Windows.Forms.ColumnHeader columnHeaderAny;
		private System.Windows.Forms.ColumnHeader columnHeaderDigit;
		private System.Windows.Forms.ColumnHeader columnHeaderLetter;
		private System.Windows.Forms.ColumnHeader columnHeaderOther;
		private System.Windows.Forms.ColumnHeader columnHeaderV;
		private System.Windows.Forms.ColumnHeader columnHeaderX;
		private System.Windows.Forms.ColumnHeader columnHeader0;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Extra count column, present only for binary data; Load sets its width to 0 otherwise.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeaderMulti;
		private System.Windows.Forms.ToolBarButton toolBarButtonCopy;
		/// <summary>
		/// Separator between the copy button and the font button.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		/// <summary>
		/// Trailing separator after the print button.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButtonFont;
		private System.Windows.Forms.ToolBarButton toolBarButtonPrint;
		private System.Windows.Forms.ListView listViewHoleCount;
		private System.Windows.Forms.ImageList imageListToolbarHoleCount;
		private System.Windows.Forms.ToolBar toolBarHoleCount;
		/// <summary>
		/// Its Font is seeded with the print font in Load, so the dialog opens on the current print
		/// font.
		/// </summary>
		private System.Windows.Forms.FontDialog fontDialogHoleCount;
		private System.Windows.Forms.PrintDialog printDialogHoleCount;
		/// <summary>
		/// Landscape document whose PrintPage event is handled by printDocumentHoleCount_PrintPage;
		/// the print dialog is bound to it.
		/// </summary>
		private System.Drawing.Printing.PrintDocument printDocumentHoleCount;
		/// <summary>
		/// Created in InitializeComponent and reassigned to the owner's provider in the constructor
		/// once the designer code has run.
		/// </summary>
		private System.Windows.Forms.HelpProvider helpProviderCompanion;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent runs first so every control exists before the inputs are stored; the
		/// list itself is not filled until the Load event.
		/// </summary>
		public FormRawHolecount(Companion mainClassIn, VeldaTro.Britenix.Portable.Library.RawHoleCount[] rhcAllIn, bool IsBinaryIn, string sFileNameIn)
		{
			InitializeComponent();

			mainClass = mainClassIn;
			rhcAll = rhcAllIn;
			isBinary = IsBinaryIn;
			sFileName = sFileNameIn;

			// Form-wide font from the project settings; the list view gets its own font from the
			// settings in Load.
			Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		/// <summary>
		/// Disposes the designer container, which owns the toolbar image list, and then lets the
		/// base form release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated setup: builds the 19 list columns in display order, the toolbar with
		/// three action buttons and two separators, and the print dialog bound to the print
		/// document. It also loads texts, sizes and help settings from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRawHolecount));
			this.listViewHoleCount = new System.Windows.Forms.ListView();
			this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBlank = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAny = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDigit = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLetter = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderOther = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderV = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderX = new System.Windows.Forms.ColumnHeader();
			this.columnHeader0 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderMulti = new System.Windows.Forms.ColumnHeader();
			this.imageListToolbarHoleCount = new System.Windows.Forms.ImageList(this.components);
			this.toolBarHoleCount = new System.Windows.Forms.ToolBar();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFont = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.fontDialogHoleCount = new System.Windows.Forms.FontDialog();
			this.printDialogHoleCount = new System.Windows.Forms.PrintDialog();
			this.printDocumentHoleCount = new System.Drawing.Printing.PrintDocument();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// listViewHoleCount
			// 
			resources.ApplyResources(this.listViewHoleCount, "listViewHoleCount");
			this.listViewHoleCount.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLocation,
            this.columnHeaderBlank,
            this.columnHeaderAny,
            this.columnHeaderDigit,
            this.columnHeaderLetter,
            this.columnHeaderOther,
            this.columnHeaderV,
            this.columnHeaderX,
            this.columnHeader0,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeaderMulti});
			this.helpProviderCompanion.SetHelpKeyword(this.listViewHoleCount, resources.GetString("listViewHoleCount.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewHoleCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewHoleCount.HelpNavigator"))));
			this.listViewHoleCount.Name = "listViewHoleCount";
			this.helpProviderCompanion.SetShowHelp(this.listViewHoleCount, ((bool)(resources.GetObject("listViewHoleCount.ShowHelp"))));
            this.listViewHoleCount.FullRowSelect = true;
            this.listViewHoleCount.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewHoleCount.UseCompatibleStateImageBehavior = false;
			this.listViewHoleCount.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderLocation
			// 
			resources.ApplyResources(this.columnHeaderLocation, "columnHeaderLocation");
			// 
			// columnHeaderBlank
			// 
			resources.ApplyResources(this.columnHeaderBlank, "columnHeaderBlank");
			// 
			// columnHeaderAny
			// 
			resources.ApplyResources(this.columnHeaderAny, "columnHeaderAny");
			// 
			// columnHeaderDigit
			// 
			resources.ApplyResources(this.columnHeaderDigit, "columnHeaderDigit");
			// 
			// columnHeaderLetter
			// 
			resources.ApplyResources(this.columnHeaderLetter, "columnHeaderLetter");
			// 
			// columnHeaderOther
			// 
			resources.ApplyResources(this.columnHeaderOther, "columnHeaderOther");
			// 
			// columnHeaderV
			// 
			resources.ApplyResources(this.columnHeaderV, "columnHeaderV");
			// 
			// columnHeaderX
			// 
			resources.ApplyResources(this.columnHeaderX, "columnHeaderX");
			// 
			// columnHeader0
			// 
			resources.ApplyResources(this.columnHeader0, "columnHeader0");
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// columnHeader5
			// 
			resources.ApplyResources(this.columnHeader5, "columnHeader5");
			// 
			// columnHeader6
			// 
			resources.ApplyResources(this.columnHeader6, "columnHeader6");
			// 
			// columnHeader7
			// 
			resources.ApplyResources(this.columnHeader7, "columnHeader7");
			// 
			// columnHeader8
			// 
			resources.ApplyResources(this.columnHeader8, "columnHeader8");
			// 
			// columnHeader9
			// 
			resources.ApplyResources(this.columnHeader9, "columnHeader9");
			// 
			// columnHeaderMulti
			// 
			resources.ApplyResources(this.columnHeaderMulti, "columnHeaderMulti");
			// 
			// imageListToolbarHoleCount
			// 
			this.imageListToolbarHoleCount.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbarHoleCount.ImageStream")));
			this.imageListToolbarHoleCount.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListToolbarHoleCount.Images.SetKeyName(0, "");
			this.imageListToolbarHoleCount.Images.SetKeyName(1, "");
			this.imageListToolbarHoleCount.Images.SetKeyName(2, "");
			// 
			// toolBarHoleCount
			// 
			resources.ApplyResources(this.toolBarHoleCount, "toolBarHoleCount");
			this.toolBarHoleCount.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonCopy,
            this.toolBarButton1,
            this.toolBarButtonFont,
            this.toolBarButtonPrint,
            this.toolBarButton2});
			this.helpProviderCompanion.SetHelpKeyword(this.toolBarHoleCount, resources.GetString("toolBarHoleCount.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.toolBarHoleCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarHoleCount.HelpNavigator"))));
			this.toolBarHoleCount.ImageList = this.imageListToolbarHoleCount;
			this.toolBarHoleCount.Name = "toolBarHoleCount";
			this.helpProviderCompanion.SetShowHelp(this.toolBarHoleCount, ((bool)(resources.GetObject("toolBarHoleCount.ShowHelp"))));
			this.toolBarHoleCount.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarHoleCount_ButtonClick);
			// 
			// toolBarButtonCopy
			// 
			resources.ApplyResources(this.toolBarButtonCopy, "toolBarButtonCopy");
			this.toolBarButtonCopy.Name = "toolBarButtonCopy";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonFont
			// 
			resources.ApplyResources(this.toolBarButtonFont, "toolBarButtonFont");
			this.toolBarButtonFont.Name = "toolBarButtonFont";
			// 
			// toolBarButtonPrint
			// 
			resources.ApplyResources(this.toolBarButtonPrint, "toolBarButtonPrint");
			this.toolBarButtonPrint.Name = "toolBarButtonPrint";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// printDialogHoleCount
			// 
			this.printDialogHoleCount.Document = this.printDocumentHoleCount;
			// 
			// printDocumentHoleCount
			// 
			this.printDocumentHoleCount.DocumentName = "Hole Count";
			this.printDocumentHoleCount.OriginAtMargins = true;
			this.printDocumentHoleCount.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocumentHoleCount_PrintPage);
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolBarHoleCount);
			this.Controls.Add(this.listViewHoleCount);
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "FormRawHolecount";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.SizeGripStyle = SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.FormRawHolecount_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Prepares the print font and brush, hooks the Closing event, then fills the list with one
		/// row per record.
		/// </summary>
		private void FormRawHolecount_Load(object sender, EventArgs e)
		{
			// Map the screen font to printer font rather than use the same font for both
			fontPrint = new Font(FontFamily.GenericSansSerif, 9);
			// Seeding the dialog lets a cancelled font choice leave the current print font in
			// effect.
			fontDialogHoleCount.Font = fontPrint;

			// Kept for the form's lifetime and used by PrintText on every page.
			drawBrush = new SolidBrush(Color.Black);

			// Hooked here rather than in the designer code; the handler returns focus to the owner
			// window.
			this.Closing += new CancelEventHandler(this.Closing_Click);

			if (!isBinary)
			{
				// A zero width hides the Multi column while keeping all 19 columns; non-binary
				// rows add no cell for it, so it stays empty.
				columnHeaderMulti.Width = 0;
			}

			// The list uses the settings' list-view font, independent of the print font.
			listViewHoleCount.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

			// BeginUpdate stops the list from repainting for each added row; EndUpdate below
			// repaints once.
			listViewHoleCount.BeginUpdate();
			for (int i = 0; i < rhcAll.Length; i += 1)
			{
				VeldaTro.Britenix.Portable.Library.RawHoleCount rhc = rhcAll[i];

				// First cell is the 1-based location, so record 0 appears as "1"; 0 is the image
				// index.
				ListViewItem lvi = new ListViewItem((i + 1).ToString(), 0);
				// Sub-items must be added in the same order as the columns in InitializeComponent:
				// Blank, Any, Digit, Letter, Other, V, X, then 0 through 9.
				lvi.SubItems.Add(rhc.Blank.ToString());
				lvi.SubItems.Add(rhc.AnyContents.ToString());
				lvi.SubItems.Add(rhc.AnyDigit.ToString());
				lvi.SubItems.Add(rhc.AnyLetter.ToString());
				lvi.SubItems.Add(rhc.AnyOther.ToString());
				lvi.SubItems.Add(rhc.CodeV.ToString());
				lvi.SubItems.Add(rhc.CodeX.ToString());
				lvi.SubItems.Add(rhc.Code0.ToString());
				lvi.SubItems.Add(rhc.Code1.ToString());
				lvi.SubItems.Add(rhc.Code2.ToString());
				lvi.SubItems.Add(rhc.Code3.ToString());
				lvi.SubItems.Add(rhc.Code4.ToString());
				lvi.SubItems.Add(rhc.Code5.ToString());
				lvi.SubItems.Add(rhc.Code6.ToString());
				lvi.SubItems.Add(rhc.Code7.ToString());
				lvi.SubItems.Add(rhc.Code8.ToString());
				lvi.SubItems.Add(rhc.Code9.ToString());

				if (isBinary)
				{
					// Only binary rows get a 19th cell, filling the Multi column that is visible
					// only in that mode.
					lvi.SubItems.Add(rhc.Multi.ToString());
				}

				listViewHoleCount.Items.Add(lvi);
			}
			listViewHoleCount.EndUpdate();
		}

		/// <summary>
		/// Runs as the form closes and activates the owner window, if there is one, so focus goes
		/// back to it.
		/// </summary>
		private void Closing_Click(object sender, CancelEventArgs e)
		{
			if (this.Owner != null)
			{
				this.Owner.Activate();
			}
		}

		/// <summary>
		/// Routes toolbar clicks by comparing the clicked button with each action button; the
		/// separators match none, so their clicks do nothing.
		/// </summary>
		private void toolBarHoleCount_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button == toolBarButtonCopy)
			{
				HoleCountCopy();
			}
			else if (e.Button == toolBarButtonFont)
			{
				HoleCountFont();
			}
			else if (e.Button == toolBarButtonPrint)
			{
				HoleCountPrint();
			}
		}

		/// <summary>
		/// Builds a table matching the list: a header line of column texts, then one line per
		/// record, with cells joined by tabs. The text is encoded as UTF-16 little-endian without a
		/// byte order mark in a memory stream, and that stream is placed on the clipboard as
		/// Unicode text. For example, a non-binary record at index 0 with Blank 2 and AnyContents 5
		/// starts its line as "1\t2\t5\t…", and the line ends after Code9 with no trailing tab.
		/// </summary>
		private void HoleCountCopy()
		{
			System.IO.MemoryStream msHoleCountInternalAll = new System.IO.MemoryStream();
			// UnicodeEncoding(false, false) selects little-endian output with no byte order mark,
			// which is the byte layout the UnicodeText clipboard format expects.
			System.IO.StreamWriter swHoleCountInternalData = new System.IO.StreamWriter(msHoleCountInternalAll, new UnicodeEncoding(false, false));

			// Headers
			swHoleCountInternalData.Write(columnHeaderLocation.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderBlank.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderAny.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderDigit.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderLetter.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderOther.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderV.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeaderX.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader0.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader1.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader2.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader3.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader4.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader5.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader6.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader7.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader8.Text);
			swHoleCountInternalData.Write("\t");
			swHoleCountInternalData.Write(columnHeader9.Text);
			// The Multi header is written only in binary mode, so header and data lines keep the
			// same number of cells.
			if (isBinary)
			{
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(columnHeaderMulti.Text);
			}
			swHoleCountInternalData.WriteLine();

			// Data
			for (int i = 0; i < rhcAll.Length; i += 1)
			{
				VeldaTro.Britenix.Portable.Library.RawHoleCount rhc = rhcAll[i];

				swHoleCountInternalData.Write((i + 1).ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Blank.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.AnyContents.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.AnyDigit.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.AnyLetter.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.AnyOther.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.CodeV.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.CodeX.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code0.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code1.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code2.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code3.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code4.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code5.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code6.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code7.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code8.ToString());
				swHoleCountInternalData.Write("\t");
				swHoleCountInternalData.Write(rhc.Code9.ToString());
				// The same rule as for the header: the tab goes before Multi, so no line ends with
				// a tab.
				if (isBinary)
				{
					swHoleCountInternalData.Write("\t");
					swHoleCountInternalData.Write(rhc.Multi.ToString());
				}
				swHoleCountInternalData.WriteLine();
			}

			// The writer buffers text, so it must be flushed before the stream is handed over, or
			// the last characters would be missing from the clipboard data.
			swHoleCountInternalData.Flush();
			DataObject dob = new DataObject();
			dob.SetData(DataFormats.UnicodeText, msHoleCountInternalAll);

			// Passing true asks for the data to remain on the clipboard after this application
			// exits.
			Clipboard.SetDataObject(dob, true);
		}

		/// <summary>
		/// Changes only the print font; cancelling leaves the previous font, and the list view
		/// keeps its own font either way.
		/// </summary>
		private void HoleCountFont()
		{
			if (fontDialogHoleCount.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			fontPrint = fontDialogHoleCount.Font;
		}

		/// <summary>
		/// Sets landscape orientation and 50-unit margins on every side before the dialog opens, so
		/// the dialog starts from these settings. Printing starts only if the user confirms.
		/// </summary>
		private void HoleCountPrint()
		{
			printDocumentHoleCount.DefaultPageSettings.Landscape = true;
			printDocumentHoleCount.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(50, 50, 50, 50);

			if (printDialogHoleCount.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			// Both counters must be reset before Print, or a second print job would continue the
			// page numbering and start from wherever the last job stopped.
			pagesPrinted = 0;
			indexToPrintNext = 0;
			printDocumentHoleCount.Print();
		}

		/// <summary>
		/// Draws one page: a header line, the column headings, then as many records as fit,
		/// starting from indexToPrintNext. Every column is given the same width. The gap between
		/// columns is the width of two spaces, and 18 gaps are taken out of the page width; each
		/// column then gets 5% of what remains. For example, with widthAll 1000 and a two-space
		/// width of 10, widthDataItems is 820 and widthDataItem is 41, so column k starts at k ×
		/// 51.
		/// </summary>
		private void printDocumentHoleCount_PrintPage(object sender, PrintPageEventArgs ePage)
		{
			pagesPrinted += 1;
			StringFormat sfLeft = new StringFormat();
			sfLeft.Alignment = StringAlignment.Near;
			StringFormat sfRight = new StringFormat();
			sfRight.Alignment = StringAlignment.Far;

			widthAll = ePage.MarginBounds.Width;
			heightAll = ePage.MarginBounds.Height;

			SizeF sizeGapMax = new SizeF(widthAll, heightAll);
			float widthLeftRight = ePage.Graphics.MeasureString("  ", fontPrint, sizeGapMax).Width;
			float widthDataItems = widthAll - widthLeftRight * 18.0f;
			// If the 18 gaps alone would use the whole width, the gaps are dropped and each column
			// gets 5% of the full width.
			if (widthDataItems <= 0)
			{
				widthLeftRight = 0;
				widthDataItems = widthAll;
			}
			float widthDataItem = widthDataItems * 5.0f / 100.0f;
			// Italic version of the print font, used only for the page header line.
			Font fontPageNum = new Font(fontPrint, FontStyle.Italic);
			float heightUsed = 0; // track the height used on each page
			// Header line: the AllTexts.INF_Page_Number text, the page number, the current date
			// and time, and the file name.
			string sPageNumHeader = VeldaTro.Britenix.Portable.Library.AllTexts.INF_Page_Number + " " + pagesPrinted.ToString() + "   " + System.DateTime.Now.ToShortDateString() + "   " + System.DateTime.Now.ToShortTimeString() + "   " + sFileName + System.Environment.NewLine;
			float heightHeaderData = PrintTextHeight(ePage.Graphics, fontPageNum, sfLeft, widthAll, sPageNumHeader);
			// The header is drawn only if it needs less than a quarter of the printable height; if
			// it is skipped, it uses no height.
			if (heightHeaderData < heightAll / 4)
			{
				PrintText(ePage, 0, heightUsed, widthAll, heightHeaderData, fontPageNum, sfLeft, sPageNumHeader);
				heightUsed += heightHeaderData;
			}

			// Column data column heading
			float TextHeight = 0;
			// The heading row is as tall as the tallest heading text once wrapped to the column
			// width, so every heading fits in a row of one shared height.
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderLocation.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderBlank.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderAny.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderDigit.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderLetter.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderOther.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderV.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderX.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader0.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader1.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader2.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader3.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader4.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader5.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader6.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader7.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader8.Text));
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeader9.Text));

			if (isBinary)
			{
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderMulti.Text));
			}

			// The location heading is measured again because it is printed a second time as the
			// last column.
			TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, columnHeaderLocation.Text));
			// Headers
			if (TextHeight < heightAll / 4)
			{
				float widthDataItemUsed = 0;
				// PrintText returns the column width passed in, not the width of the text drawn,
				// so each step moves x on by exactly widthDataItem + widthLeftRight.
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderLocation.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderBlank.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderAny.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderDigit.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderLetter.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderOther.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderV.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderX.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader0.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader1.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader2.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader3.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader4.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader5.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader6.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader7.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader8.Text);
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeader9.Text);

				if (isBinary)
				{
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderMulti.Text);
				}

				// The location is repeated at the right edge; this adds one more column to the
				// row.
				widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, columnHeaderLocation.Text);
				heightUsed += TextHeight;
			}

			// Print Data.
			int indexStart = indexToPrintNext;
			// Stays true unless the loop stops early for lack of space; it decides HasMorePages at
			// the end.
			bool isNoMorePages = true;
			for (int i = indexStart; i < rhcAll.Length; i += 1)
			{
				VeldaTro.Britenix.Portable.Library.RawHoleCount rhc = rhcAll[i];

				// Each row's height is that of its tallest wrapped cell, measured before anything
				// is drawn, so the whole row can be checked against the space left.
				TextHeight = 0;

				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, (i + 1).ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Blank.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.AnyContents.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.AnyDigit.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.AnyLetter.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.AnyOther.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.CodeV.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.CodeX.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code0.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code1.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code2.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code3.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code4.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code5.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code6.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code7.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code8.ToString()));
				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Code9.ToString()));

				if (isBinary)
				{
					TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, rhc.Multi.ToString()));
				}

				TextHeight = Math.Max(TextHeight, PrintTextHeight(ePage.Graphics, fontPrint, sfRight, widthDataItem, (i + 1).ToString()));

				// A row that does not fit starts the next page, but only if this page already
				// holds at least one record (i > indexStart). The first record on a page is always
				// drawn, so every page makes progress. For example, with heightAll 750, heightUsed
				// 740 and a 15-high row that is not first, the loop saves i as indexToPrintNext
				// and breaks.
				if (heightUsed + TextHeight > heightAll && i > indexStart)
				{
					indexToPrintNext = i;
					isNoMorePages = false;
					break;
				}
				else
				{
					float widthDataItemUsed = 0;
					// The data row uses the same column positions as the headings, so the values
					// line up under them, right-aligned.
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, (i + 1).ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Blank.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.AnyContents.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.AnyDigit.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.AnyLetter.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.AnyOther.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.CodeV.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.CodeX.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code0.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code1.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code2.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code3.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code4.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code5.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code6.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code7.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code8.ToString());
					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Code9.ToString());

					if (isBinary)
					{
						widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, rhc.Multi.ToString());
					}

					widthDataItemUsed += widthLeftRight + PrintText(ePage, widthDataItemUsed, heightUsed, widthDataItem, TextHeight, fontPrint, sfRight, (i + 1).ToString());
					heightUsed += TextHeight;
				}
			}

			// PrintDocument calls this handler again only when the loop stopped early; after the
			// last record it ends the job.
			ePage.HasMorePages = !isNoMorePages;
		}
		/// <summary>
		/// Measures the height the text needs when wrapped to the given width, capped at heightAll.
		/// That value comes from the current page, so it is valid only inside PrintPage after
		/// widthAll and heightAll are set.
		/// </summary>
		private float PrintTextHeight(Graphics graphics, Font font, StringFormat sfRight, float width, string text)
		{
			SizeF sizeMax = new SizeF(width, heightAll);

			return graphics.MeasureString(text, font, sizeMax).Height;
		}
		/// <summary>
		/// Draws the text inside a rectangle of the given column width and row height, starting at
		/// (widthUsed, heightUsed). It returns the column width so callers can move to the next
		/// column, whatever the length of the text.
		/// </summary>
		private float PrintText(PrintPageEventArgs ePage, float widthUsed, float heightUsed, float width, float heightMax, Font font, StringFormat sf, string sText)
		{
			RectangleF rectMax = new RectangleF(widthUsed, heightUsed, width, heightMax);
			ePage.Graphics.DrawString(sText, font, drawBrush, rectMax, sf);

			return width;
		}
	}
}
