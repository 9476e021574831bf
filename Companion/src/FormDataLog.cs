/*
 * Shows a data log in a list view, where its items can be sorted by column, copied to the
 * clipboard as tab-separated text or printed across pages in a font the user picks. The
 * constructor stores the program object and the log, and the Load handler fills the list through
 * ShowLog and then sets up the print font, the level icons and the column sorter. The toolbar
 * handler passes each button to LogCopy, LogFont or LogPrint. LogPrint resets the page counters
 * before PrintDocument raises PrintPage once per page, and each PrintPage call resumes at
 * indexToPrintNext, which the previous page left behind.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

using System.ComponentModel;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
 /******************************************************************************/

  /// <summary>
  /// Class implementing log of DataLogItems
  /// </summary>
  public class FormDataLog : System.Windows.Forms.Form
  {
    /*
     * ADDING ANY CONTROL TO THIS FORM:
     * 1: ADD THE CONTROL TO THE FORM (NATURALLY)
     * 2: ADD THE CONTROL TO helpProvider
     * 3: ADD THE CONTROL TO resources (possibly both 'en-GB' and NEutral versions)
     * 
     *     helpProviderCompanion.HelpNamespace = "Companion_HTMLHelp.chm";
     * 
     * 
     * DELETING OR RENAMING ANY CONTROL FROM THIS FORM:
     * 1: BE CERTAIN THAT THERE ARE NO REFERENCES TO THE CONTROL IN THE CODE
     *    USE VISUAL STUDIO FEATURE 'FIND ALL REFERENCES' ALL OVER SOLUTION WITH F12
     * 
     */
    #region Fields

    private Companion mainClass;
    private DataLog dlLog;

    /// <summary>
    /// UTC time at which the form loaded; ShowLog uses it as the end of the time range shown in
    /// textBoxWhen.
    /// </summary>
    private DateTime dtShow;

    /// <summary>
    /// Font used only for printing; LogFont replaces it, and the list view keeps its own font from
    /// the project settings.
    /// </summary>
    private Font fontPrint;
    private SolidBrush drawBrush;

    /// <summary>
    /// Printing state shared between PrintPage calls: the index of the first log item not yet
    /// printed, and the page number shown in each page heading.
    /// </summary>
    private int indexToPrintNext, pagesPrinted;

    /// <summary>
    /// Set by LogColumnsNeeded; when false, the exception column is left off the printout and its
    /// width goes to the error column.
    /// </summary>
    private bool hasSystemError;

    /// <summary>
    /// Width and height of the margin area of the current printed page, which PrintTextHeight also
    /// uses as its height limit.
    /// </summary>
    private float widthAll, heightAll;

    #endregion

    #region Properties
    #endregion


    #region GUI Declarations

    private System.Windows.Forms.ImageList imageList;
    /// <summary>
    /// Comparer assigned to listViewLog; the column click handler changes its column and its mode
    /// before it re-sorts.
    /// </summary>
    private listViewLog_ItemSorter lvlis;

    private System.Windows.Forms.ImageList imageListDataLogToolbar;

    private System.Windows.Forms.ToolBar toolBarDataLog;

    private System.Windows.Forms.ToolBarButton toolBarButtonLogCopy;
    private System.Windows.Forms.ToolBarButton toolBarButtonLogFont;
    private System.Windows.Forms.ToolBarButton toolBarButtonLogPrint;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox textBoxLogOccasion;
    private System.Windows.Forms.TextBox textBoxWhen;
    private System.Windows.Forms.TextBox textBoxLogDetails;
    private System.Windows.Forms.ListView listViewLog;
    private System.Windows.Forms.ColumnHeader columnHeaderLogError;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;

        private  System.Windows.Forms.PrintDialog printDialogLog;
    
        private System.Drawing.Printing.PrintDocument printDocumentLog;

    private System.Windows.Forms.FontDialog fontDialogLog;
    

    private System.Windows.Forms.ColumnHeader columnHeaderLogSerial;
        private System.Windows.Forms.ColumnHeader columnHeaderLogEntry;
        private System.Windows.Forms.ColumnHeader columnHeaderLogSystem;
        private System.Windows.Forms.ColumnHeader columnHeaderLogExtra;

        private ColumnHeader columnHeaderLogWhich;
    private Label labelNotAll;
        private ToolBarButton toolBarButtonSep1;
        private ToolBarButton toolBarButtonSep2;
        private HelpProvider helpProviderCompanion;
        private System.ComponentModel.IContainer components;

    #endregion


    #region Constructors

    /// <summary>
    /// Initiates FormDataLog
    /// </summary>
    /// <param name="mainClassIn">mainClass object for this program</param>
    /// <param name="dlLogIn">the program's log of data errors</param>
    public FormDataLog(
      Companion mainClassIn,
      DataLog dlLogIn)
    {
      InitializeComponent();
      this.mainClass = mainClassIn;
      this.dlLog = dlLogIn;
      // The form's general font comes from the project settings held by the program object.
      this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);


      this.helpProviderCompanion = mainClass.helpProviderCompanion;
    }

    /// <summary>
    /// Indicated whether all resources will be disposed
    /// </summary>
    /// <param name="disposing">true if all resources will be disposed</param>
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

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container
        (
        );
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager
          (typeof(FormDataLog)
          );
      this.imageListDataLogToolbar =
        new System.Windows.Forms.ImageList(this.components
          );
      this.toolBarDataLog =
        new System.Windows.Forms.ToolBar();
      this.toolBarButtonLogCopy =
        new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonSep1 =
        new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonLogFont =
        new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonLogPrint =
        new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonSep2 =
        new System.Windows.Forms.ToolBarButton();
      this.label1 =
        new System.Windows.Forms.Label();
      this.textBoxLogOccasion =
        new System.Windows.Forms.TextBox();
      this.textBoxWhen =
        new System.Windows.Forms.TextBox();
      this.textBoxLogDetails =
        new System.Windows.Forms.TextBox();
      this.listViewLog =
        new System.Windows.Forms.ListView();
      this.columnHeaderLogSerial =
        new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLogWhich =
        new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLogEntry =
        new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLogExtra =
        new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLogError =
        new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLogSystem =
        new System.Windows.Forms.ColumnHeader();
      this.label3 =
        new System.Windows.Forms.Label();
      this.label2 =
        new System.Windows.Forms.Label();
      this.printDialogLog =
        new System.Windows.Forms.PrintDialog();
      this.printDocumentLog =
        new System.Drawing.Printing.PrintDocument();
      this.fontDialogLog =
        new System.Windows.Forms.FontDialog();
      this.labelNotAll =
        new System.Windows.Forms.Label();
      this.helpProviderCompanion =
        new System.Windows.Forms.HelpProvider();
      this.SuspendLayout(
        );
      // 
      // imageListDataLogToolbar
      // 
      this.imageListDataLogToolbar.ImageStream =
        ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDataLogToolbar.ImageStream"
          )
        )
        );
      this.imageListDataLogToolbar.TransparentColor =
        System.Drawing.Color.Transparent;
      this.imageListDataLogToolbar.Images.SetKeyName(
        0,
        ""
        );
      this.imageListDataLogToolbar.Images.SetKeyName(
        1,
        ""
        );
      this.imageListDataLogToolbar.Images.SetKeyName(
        2,
        ""
        );
      // 
      // toolBarDataLog
      // 
      resources.ApplyResources(this.toolBarDataLog,
        "toolBarDataLog"
        );
      this.toolBarDataLog.Buttons.AddRange(
        new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonLogCopy,
            this.toolBarButtonSep1,
            this.toolBarButtonLogFont,
            this.toolBarButtonLogPrint,
            this.toolBarButtonSep2});
      this.helpProviderCompanion.SetHelpKeyword(this.toolBarDataLog,
        resources.GetString("toolBarDataLog.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.toolBarDataLog,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarDataLog.HelpNavigator"
          )
        )
        )
        );
      this.toolBarDataLog.ImageList =
        this.imageListDataLogToolbar;
      this.toolBarDataLog.Name =
        "toolBarDataLog";
      this.helpProviderCompanion.SetShowHelp(this.toolBarDataLog,
        ((bool)(resources.GetObject("toolBarDataLog.ShowHelp"
          )
        )
        )
        );
      this.toolBarDataLog.ButtonClick +=
        new System.Windows.Forms.ToolBarButtonClickEventHandler(
          this.toolBarDataLog_ButtonClick
          );
      // 
      // toolBarButtonLogCopy
      // 
      resources.ApplyResources(this.toolBarButtonLogCopy,
        "toolBarButtonLogCopy"
        );
      this.toolBarButtonLogCopy.Name =
        "toolBarButtonLogCopy";
      // 
      // toolBarButtonSep1
      // 
      this.toolBarButtonSep1.Name =
        "toolBarButtonSep1";
      this.toolBarButtonSep1.Style =
        System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // toolBarButtonLogFont
      // 
      resources.ApplyResources(this.toolBarButtonLogFont,
        "toolBarButtonLogFont"
        );
      this.toolBarButtonLogFont.Name =
        "toolBarButtonLogFont";
      // 
      // toolBarButtonLogPrint
      // 
      resources.ApplyResources(this.toolBarButtonLogPrint,
        "toolBarButtonLogPrint"
        );
      this.toolBarButtonLogPrint.Name =
        "toolBarButtonLogPrint";
      // 
      // toolBarButtonSep2
      // 
      this.toolBarButtonSep2.Name =
        "toolBarButtonSep2";
      this.toolBarButtonSep2.Style =
        System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // label1
      // 
      this.label1.FlatStyle =
        System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label1,
        resources.GetString("label1.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.label1,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"
          )
        )
        )
        );
      resources.ApplyResources(this.label1,
        "label1"
        );
      this.label1.Name =
        "label1";
      this.helpProviderCompanion.SetShowHelp(this.label1,
        ((bool)(resources.GetObject("label1.ShowHelp"
          )
        )
        )
        );
      // 
      // textBoxLogOccasion
      // 
      resources.ApplyResources(this.textBoxLogOccasion,
        "textBoxLogOccasion"
        );
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxLogOccasion,
        resources.GetString("textBoxLogOccasion.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxLogOccasion,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLogOccasion.HelpNavigator"
          )
        )
        )
        );
      this.textBoxLogOccasion.Name =
        "textBoxLogOccasion";
      this.textBoxLogOccasion.ReadOnly =
        true;
      this.helpProviderCompanion.SetShowHelp(this.textBoxLogOccasion,
        ((bool)(resources.GetObject("textBoxLogOccasion.ShowHelp"
          )
        )
        )
        );
      // 
      // textBoxWhen
      // 
      resources.ApplyResources(this.textBoxWhen,
        "textBoxWhen"
        );
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxWhen,
        resources.GetString("textBoxWhen.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxWhen,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxWhen.HelpNavigator"
          )
        )
        )
        );
      this.textBoxWhen.Name =
        "textBoxWhen";
      this.textBoxWhen.ReadOnly =
        true;
      this.helpProviderCompanion.SetShowHelp(this.textBoxWhen,
        ((bool)(resources.GetObject("textBoxWhen.ShowHelp"
          )
        )
        )
        );
      // 
      // textBoxLogDetails
      // 
      resources.ApplyResources(this.textBoxLogDetails,
        "textBoxLogDetails"
        );
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxLogDetails,
        resources.GetString("textBoxLogDetails.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxLogDetails,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLogDetails.HelpNavigator"
          )
        )
        )
        );
      this.textBoxLogDetails.Name =
        "textBoxLogDetails";
      this.textBoxLogDetails.ReadOnly =
        true;
      this.helpProviderCompanion.SetShowHelp(this.textBoxLogDetails,
        ((bool)(resources.GetObject("textBoxLogDetails.ShowHelp"
          )
        )
        )
        );
      // 
      // listViewLog
      // 
      this.listViewLog.AllowColumnReorder =
        true;
      resources.ApplyResources(this.listViewLog,
        "listViewLog"
        );
      this.listViewLog.Columns.AddRange(
        new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLogSerial,
            this.columnHeaderLogWhich,
            this.columnHeaderLogEntry,
            this.columnHeaderLogExtra,
            this.columnHeaderLogError,
            this.columnHeaderLogSystem});
      this.helpProviderCompanion.SetHelpKeyword(this.listViewLog,
        resources.GetString("listViewLog.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.listViewLog,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewLog.HelpNavigator"
          )
        )
        )
        );
      this.listViewLog.Name =
        "listViewLog";
      this.helpProviderCompanion.SetShowHelp(this.listViewLog,
        ((bool)(resources.GetObject("listViewLog.ShowHelp"
          )
        )
        )
        );
      this.listViewLog.UseCompatibleStateImageBehavior =
        false;
      this.listViewLog.View =
        System.Windows.Forms.View.Details;
      // 
      // columnHeaderLogSerial
      // 
      resources.ApplyResources(this.columnHeaderLogSerial,
        "columnHeaderLogSerial"
        );
      // 
      // columnHeaderLogWhich
      // 
      resources.ApplyResources(this.columnHeaderLogWhich,
        "columnHeaderLogWhich"
        );
      // 
      // columnHeaderLogEntry
      // 
      resources.ApplyResources(this.columnHeaderLogEntry,
        "columnHeaderLogEntry"
        );
      // 
      // columnHeaderLogExtra
      // 
      resources.ApplyResources(this.columnHeaderLogExtra,
        "columnHeaderLogExtra"
        );
      // 
      // columnHeaderLogError
      // 
      resources.ApplyResources(this.columnHeaderLogError,
        "columnHeaderLogError"
        );
      // 
      // columnHeaderLogSystem
      // 
      resources.ApplyResources(this.columnHeaderLogSystem,
        "columnHeaderLogSystem"
        );
      // 
      // label3
      // 
      this.label3.FlatStyle =
        System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label3,
        resources.GetString("label3.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.label3,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"
          )
        )
        )
        );
      resources.ApplyResources(this.label3,
        "label3"
        );
      this.label3.Name =
        "label3";
      this.helpProviderCompanion.SetShowHelp(this.label3,
        ((bool)(resources.GetObject("label3.ShowHelp"
          )
        )
        )
        );
      // 
      // label2
      // 
      this.label2.FlatStyle =
        System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label2,
        resources.GetString("label2.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.label2,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"
          )
        )
        )
        );
      resources.ApplyResources(this.label2,
        "label2"
        );
      this.label2.Name =
        "label2";
      this.helpProviderCompanion.SetShowHelp(this.label2,
        ((bool)(resources.GetObject("label2.ShowHelp"
          )
        )
        )
        );
      // 
      // printDialogLog
      // 
      this.printDialogLog.Document =
        this.printDocumentLog;
      // 
      // printDocumentLog
      // 
      this.printDocumentLog.DocumentName =
        "Data error log";
      this.printDocumentLog.OriginAtMargins =
        true;
      this.printDocumentLog.PrintPage +=
        new System.Drawing.Printing.PrintPageEventHandler(
          this.printDocumentLog_PrintPage
          );
      // 
      // labelNotAll
      // 
      resources.ApplyResources(
        this.labelNotAll,
        "labelNotAll"
        );
      this.labelNotAll.FlatStyle =
        System.Windows.Forms.FlatStyle.System;
      this.labelNotAll.ForeColor =
        System.Drawing.SystemColors.Highlight;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNotAll,
        resources.GetString("labelNotAll.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this.labelNotAll,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNotAll.HelpNavigator"
          )
        )
        )
        );
      this.labelNotAll.Name =
        "labelNotAll";
      this.helpProviderCompanion.SetShowHelp(this.labelNotAll,
        ((bool)(resources.GetObject("labelNotAll.ShowHelp"
          )
        )
        )
        );
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion,
        "helpProviderCompanion"
        );
      // 
      // FormDataLog
      // 
      resources.ApplyResources(this,
        "$this"
        );
      this.AutoScaleMode =
        System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelNotAll
        );
      this.Controls.Add(this.label1
        );
      this.Controls.Add(this.textBoxLogOccasion);
      this.Controls.Add(this.textBoxWhen);
      this.Controls.Add(this.textBoxLogDetails);
      this.Controls.Add(this.listViewLog);
      this.Controls.Add(this.label3
        );
      this.Controls.Add(this.label2
        );
      this.Controls.Add(this.toolBarDataLog
        );
      this.helpProviderCompanion.SetHelpKeyword(this,
        resources.GetString("$this.HelpKeyword"
          )
        );
      this.helpProviderCompanion.SetHelpNavigator(this,
        ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"
          )
        )
        )
        );
      this.Name =
        "FormDataLog";
      this.helpProviderCompanion.SetShowHelp(this,
        ((bool)(resources.GetObject("$this.ShowHelp"
          )
        )
        )
        );
      this.ShowInTaskbar =
        false;
      this.SizeGripStyle =
        System.Windows.Forms.SizeGripStyle.Show;
      this.Load +=
        new System.EventHandler(this.FormDataLog_Load
          );
      this.ResumeLayout(false
        );
      this.PerformLayout();
    }

    #endregion

    #region GUI Event Handlers

    private void FormDataLog_Load(object sender, EventArgs e)
    {
      // When the log's first value is a row number, the first column header is relabelled to
      // match.
      if (this.dlLog.FirstIsRowNum)
      {
        this.columnHeaderLogSerial.Text =
         AllTexts.INF_Row_Number;
      }
      // Taken before ShowLog, because ShowLog writes this time into textBoxWhen.
      this.dtShow = DateTime.UtcNow;
      this.ShowLog();
      this.fontPrint = new System.Drawing.Font(
        System.Drawing.FontFamily.GenericSansSerif,
        9
        );
      this.fontDialogLog.Font = this.fontPrint;
      this.drawBrush = new System.Drawing.SolidBrush(
        System.Drawing.Color.Black
        );
      this.Closing +=
        new System.ComponentModel.CancelEventHandler(
          this.Closing_Click);

      // Icon order must stay Information, Warning, Error, because ShowLog sets ImageIndex 0, 1 and
      // 2 by level.
      this.imageList = new ImageList();
      this.imageList.Images.Add(System.Drawing.SystemIcons.Information);
      this.imageList.Images.Add(System.Drawing.SystemIcons.Warning);
      this.imageList.Images.Add(System.Drawing.SystemIcons.Error);
      this.listViewLog.SmallImageList = this.imageList;

      this.listViewLog.Font =
        HandleProjectSettings.GetFontListView(this.mainClass.psMain);

      // Column 1 holds the sequence value, which is only needed when serials repeat, so otherwise
      // it is hidden by giving it zero width.
      if (!this.dlLog.HasDuplicateSerials)
      {
        this.listViewLog.Columns[1].Width = 0;
      }

      // The label appears when the log received more items than it keeps for showing.
      if (this.dlLog.TotalAdded > this.dlLog.TotalToShow)
      {
        this.labelNotAll.Visible = true;
      }

      this.lvlis =
        new listViewLog_ItemSorter();
      // The starting sort is numeric on column 1, the sequence column.
      this.lvlis.ListViewSortColumn = 1;
      this.lvlis.ListViewIsNumeric = true;
      this.listViewLog.ListViewItemSorter = this.lvlis;
      this.listViewLog.ColumnClick += listViewLog_ColumnClick;
    }
    private void Closing_Click(object sender, CancelEventArgs e)
    {
      // Returning activation to the owner when this form closes keeps focus on the window that
      // opened it.
      if (this.Owner != null)
      {
        this.Owner.Activate();
      }
    }
    private void toolBarDataLog_ButtonClick(
      object sender,
      System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      if (e.Button == this.toolBarButtonLogCopy)
      {
        this.LogCopy();
      }
      else if (e.Button == this.toolBarButtonLogFont)
      {
        this.LogFont();
      }
      else if (e.Button == this.toolBarButtonLogPrint)
      {
        this.LogPrint();
      }
    }

    private void ButtonOK_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void ButtonCancel_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void listViewLog_ColumnClick(
      object sender,
      ColumnClickEventArgs e)
    {
      // Indexes come from the Columns collection, not from the display order, so the sort stays
      // correct after the user drags columns. The serial and sequence columns compare as numbers
      // and all other columns compare as text.
      this.lvlis.ListViewSortColumn = e.Column;
      if (e.Column == this.listViewLog.Columns.IndexOf(this.columnHeaderLogSerial)
        || e.Column == this.listViewLog.Columns.IndexOf(this.columnHeaderLogWhich))
      {
        this.lvlis.ListViewIsNumeric = true;
      }
      else
      {
        this.lvlis.ListViewIsNumeric = false;
      }
      this.listViewLog.Sort();
    }

    /// <summary>
    /// Comparer for listViewLog rows: column 0 compares the item text as integers, a column marked
    /// numeric compares its subitem as integers, and any other column compares strings.
    /// </summary>
    private class listViewLog_ItemSorter : IComparer
    {
      private int lvSortColumn;
      private bool lvIsNumeric;

      internal int ListViewSortColumn { set { this.lvSortColumn = value; } }
      internal bool ListViewIsNumeric { set { this.lvIsNumeric = value; } }

      public int Compare(object objectA, object objectB)
      {
        ListViewItem a = (ListViewItem)objectA;
        ListViewItem b = (ListViewItem)objectB;

        if (this.lvSortColumn == 0)
        {
          string sa = a.Text;
          string sb = b.Text;
          // Empty text becomes Int32.MaxValue, so rows with no serial sort after all numbered
          // rows, for example "3" < "12" < "".
          int na = Int32.MaxValue;
          int nb = Int32.MaxValue;
          if ((sa != null) && (sa != ""))
          {
            na = Convert.ToInt32(sa);
          }
          if ((sb != null) && (sb != ""))
          {
            nb = Convert.ToInt32(sb);
          }
          return na.CompareTo(nb);
        }

        // Numeric columns parse the text as integers so that "9" sorts before "10", which a string
        // compare would reverse.
        if (this.lvIsNumeric)
        {
          string sa = a.SubItems[this.lvSortColumn].Text;
          string sb = b.SubItems[this.lvSortColumn].Text;
          int na = Int32.MaxValue;
          int nb = Int32.MaxValue;
          if ((sa != null) && (sa != ""))
          {
            na = Convert.ToInt32(sa);
          }
          if ((sb != null) && (sb != ""))
          {
            nb = Convert.ToInt32(sb);
          }
          return na.CompareTo(nb);
        }

        string sta = a.SubItems[this.lvSortColumn].Text;
        string stb = b.SubItems[this.lvSortColumn].Text;
        // Two empty cells are equal, and an empty cell sorts after any non-empty one, so blank
        // cells gather at the end in ascending order.
        if ((sta == null) || (sta == ""))
        {
          if ((stb == null) || (stb == ""))
          {
            return 0;
          }
        }
        if ((sta == null) || (sta == ""))
        {
          return 1;
        }
        if ((stb == null) || (stb == ""))
        {
          return -1;
        }
        return String.Compare(a.SubItems[this.lvSortColumn].Text,
          b.SubItems[this.lvSortColumn].Text
          );
      }
    }
    

    #endregion

    /****************************************************************************/
    #region Methods

    /// <summary>
    /// Show the logged items in the list view
    /// </summary>
    private void ShowLog()
    {
      this.textBoxLogOccasion.Text = this.dlLog.Occasion;
      this.textBoxLogDetails.Text = this.dlLog.Details;
      // The range runs from the log's own time to the time this form loaded, both converted from
      // UTC to local time.
      this.textBoxWhen.Text = this.dlLog.DateTime.ToLocalTime().ToString() + 
        AllTexts.INF_Separator_To +
        this.dtShow.ToLocalTime().ToString();

      this.listViewLog.Items.Clear();
      this.listViewLog.BeginUpdate();
      // Scrolling is turned off and drawing is suspended while rows are added, then both are
      // restored after the loop.
      this.listViewLog.Scrollable = false;

      foreach (DataLogItem li in this.dlLog.DataLogItems)
      {
        ListViewItem lvi = new ListViewItem(li.SerialAsString);
        // The level comes from the log's mapping of item types; any level other than Info or Warn
        // gets the error icon.
        DataLogLevels dll = this.dlLog.GetLevel(li.DataLogItemType);
        if(dll == DataLogLevels.Info)
        {
          lvi.ImageIndex = 0;
        }
        else if (dll == DataLogLevels.Warn)
        {
          lvi.ImageIndex = 1;
        }
        else
        {
          lvi.ImageIndex = 2;
        }
        // The Tag keeps the source DataLogItem with its row.
        lvi.Tag = li;
        // Subitems are added in column order: sequence, entry, extra, error, exception. Together
        // with the serial text they fill the six columns created in InitializeComponent.
        lvi.SubItems.Add(li.SequenceAsString);
        lvi.SubItems.Add(li.EntryAsString);
        lvi.SubItems.Add(li.ExtraAsString);
        lvi.SubItems.Add(li.ErrorAsString);
        lvi.SubItems.Add(li.ExceptionAsString);
        this.listViewLog.Items.Add(lvi);
      }
      this.listViewLog.Scrollable = true;
      this.listViewLog.EndUpdate();
    }

    private void LogCopy()
    {
      // Tab separators let spreadsheets split each line into the same six fields the list view
      // shows.
      string sep = "\t";

      StringWriter sw = new StringWriter();
      // Three header lines (occasion, details, local log time) come before the item rows. The
      // form's load time is not included.
      sw.WriteLine(this.dlLog.Occasion);
      sw.WriteLine(this.dlLog.Details);
      sw.WriteLine(this.dlLog.DateTime.ToLocalTime());

      StringBuilder sb = new StringBuilder();
      foreach (DataLogItem li in this.dlLog.DataLogItems)
      {
        // One StringBuilder is reused for every row; resetting Length to zero clears the previous
        // row.
        sb.Length = 0;
        sb.Append(li.SerialAsString);
        sb.Append(sep);
        sb.Append(li.SequenceAsString);
        sb.Append(sep);
        sb.Append(li.EntryAsString);
        sb.Append(sep);
        sb.Append(li.ExtraAsString);
        sb.Append(sep);
        sb.Append(li.ErrorAsString);
        sb.Append(sep);
        sb.Append(li.ExceptionAsString);
        sw.WriteLine(sb);
      }
      // Passing true keeps the text on the clipboard after the program exits.
      Clipboard.SetDataObject(sw.ToString(), true);
    }

    private void LogColumnsNeeded()
    {
      // Scans every item, so one item with an exception is enough to print the exception column
      // for the whole document.
      this.hasSystemError = false;
      foreach (DataLogItem li in this.dlLog.DataLogItems)
      {
        if (li.Exception != null)
        {
          this.hasSystemError = true;
        }
      }
    }

    private void LogFont()
    {
      // Cancelling the dialog keeps the current print font.
      if (this.fontDialogLog.ShowDialog() != DialogResult.OK)
      {
        return;
      }
      this.fontPrint = this.fontDialogLog.Font;
    }
    private void LogPrint()
    {
      if (this.printDialogLog.ShowDialog() != DialogResult.OK)
      {
        return;
      }
      // The counters must be reset before Print, because PrintPage resumes from indexToPrintNext
      // and numbers pages from pagesPrinted. Without the reset, a second print would start where
      // the last one ended.
      this.LogColumnsNeeded();
      this.pagesPrinted = 0;
      this.indexToPrintNext = 0;
      this.printDocumentLog.Print();
    }

    /// <summary>
    /// Called once per page. The six columns share the width left after five inter-column gaps, at
    /// 10, 5, 15, 10, 35 and 25 percent. For example, with a width of 700 and a gap of 15, 625
    /// remains: 62.5, 31.25, 93.75, 62.5, 218.75 and 156.25. With no exceptions, the error column
    /// gets 218.75 + 15 + 156.25 = 390.
    /// </summary>
    private void printDocumentLog_PrintPage(
      object sender,
      PrintPageEventArgs ePage)
    {
      this.pagesPrinted++;
      this.widthAll = ePage.MarginBounds.Width;
      this.heightAll = ePage.MarginBounds.Height;

      SizeF size = new SizeF(
        this.widthAll,
        this.heightAll);
      // The gap between columns is the measured width of three spaces in the print font.
      SizeF charsize =
        ePage.Graphics.MeasureString("   ", this.fontPrint, size);
      float space = charsize.Width;
      float widthRequired = space * 5;
      float widthAvailable = this.widthAll - widthRequired;
      // If the page is too narrow for the gaps, the gaps are dropped and the columns share the
      // full width.
      if(widthAvailable <= 0)
      {
        space = 0;
        widthAvailable = this.widthAll;
      }
      float wSerial = widthAvailable * 10 / 100;
      float wSeq = widthAvailable * 5 / 100;
      float wEntry = widthAvailable * 15 / 100;
      float wExtra = widthAvailable * 10 / 100;
      float wError = widthAvailable * 35 / 100;
      float wException = widthAvailable * 25 / 100;
      if (!this.hasSystemError)
      {
        wError += space;
        wError += wException;
      }

      Font fontHeading = new Font(this.fontPrint, FontStyle.Italic);
      float y = 0;
      string s =
        AllTexts.INF_Page_Number + " " + this.pagesPrinted.ToString()
        + Environment.NewLine + this.dlLog.Occasion 
        + Environment.NewLine + this.dlLog.Details
        + Environment.NewLine + this.dlLog.DateTime.ToLocalTime().ToString();
      float heightHeading = this.PrintTextHeight(
        ePage.Graphics,
        fontHeading,
        this.widthAll,
        s);
      // The heading (page number, occasion, details, log time) is drawn only if it takes less than
      // half the page, so that rows always have room.
      if (heightHeading < this.heightAll / 2)
      {
        RectangleF rectF = new RectangleF(0, y, this.widthAll, heightHeading);
        ePage.Graphics.DrawString(s, fontHeading, this.drawBrush, rectF);
        y += heightHeading;
      }

      // The height of each row is the tallest of its wrapped cells, so long text in any column
      // pushes the next row down.
      int ip = indexToPrintNext;
      bool needMorePages = true;
      for (int i = ip; i < this.dlLog.DataLogItems.Count; i++)
      {
        DataLogItem li = this.dlLog.DataLogItems[i];
        float heightRow = 0;
        float height = this.PrintTextHeight(
          ePage.Graphics,
          this.fontPrint,
          wSerial,
          li.SerialAsString);
        heightRow = Math.Max(heightRow, height);
        height = this.PrintTextHeight(
          ePage.Graphics,
          this.fontPrint,
          wSeq,
          li.SequenceAsString);
        heightRow = Math.Max(heightRow, height);
        height = this.PrintTextHeight(
          ePage.Graphics,
          this.fontPrint,
          wEntry,
          li.EntryAsString);
        heightRow = Math.Max(heightRow, height);
        height = this.PrintTextHeight(
          ePage.Graphics,
          this.fontPrint,
          wExtra,
          li.ExtraAsString);
        heightRow = Math.Max(heightRow, height);
        height = this.PrintTextHeight(
          ePage.Graphics,
          this.fontPrint,
          wError,
          li.ErrorAsString);
        heightRow = Math.Max(heightRow, height);
        if (this.hasSystemError)
        {
          height = this.PrintTextHeight(
            ePage.Graphics,
            this.fontPrint,
            wException,
            li.ExceptionAsString);
          heightRow = Math.Max(heightRow, height);
        }

        // A row that would overflow the page ends the page, unless it is the first row on this
        // page. The first row is always drawn, even if it is too tall, so each page moves the
        // index forward and printing cannot loop.
        if (
          y + heightRow > this.heightAll
          && i > ip
          )
        {
          // Saving the index lets the next PrintPage call resume at this row, and needMorePages
          // set to false makes HasMorePages true below.
          indexToPrintNext = i;
          needMorePages = false;
          break;
        }
        else
        {
          float x = 0;
          RectangleF rectF =
            new RectangleF(x, y, wSerial, heightRow);
          ePage.Graphics.DrawString(
            li.SerialAsString, this.fontPrint, this.drawBrush, rectF);
          x += wSerial+space;

          rectF =
            new RectangleF(x, y, wSeq, heightRow);
          ePage.Graphics.DrawString(li.SequenceAsString, this.fontPrint, this.drawBrush, rectF);
          x += wSeq + space;

          rectF =
            new RectangleF(x, y, wEntry, heightRow);
          ePage.Graphics.DrawString(li.EntryAsString, this.fontPrint, this.drawBrush, rectF);
          x += wEntry + space;

          rectF =
            new RectangleF(x, y, wExtra, heightRow);
          ePage.Graphics.DrawString(li.ExtraAsString, this.fontPrint, this.drawBrush, rectF);
          x += wExtra + space;

          rectF =
            new RectangleF(x, y, wError, heightRow);
          ePage.Graphics.DrawString(li.ErrorAsString, this.fontPrint, this.drawBrush, rectF);
          x += wError + space;

          if (this.hasSystemError)
          {
            rectF =
              new RectangleF(x, y, wException, heightRow);
            ePage.Graphics.DrawString(li.ExceptionAsString, this.fontPrint, this.drawBrush, rectF);
            x += wException + space;
          }
          y += heightRow;
        }
      }
      // HasMorePages is true only when the loop broke on an overflowing row. When every item has
      // been drawn it stays false, and printing ends.
      ePage.HasMorePages = !needMorePages;
    }
    /// <summary>
    /// Returns the height that text needs when wrapped to the given width in the given font,
    /// measured with the page height as the layout limit.
    /// </summary>
    private float PrintTextHeight(
      Graphics graphics,
      Font font,
      float width,
      string text)
    {
      SizeF size = new SizeF(
       width,
       this.heightAll);
      SizeF measure =
        graphics.MeasureString(text, font, size);
      return measure.Height;
    }
    #endregion
  }
}
