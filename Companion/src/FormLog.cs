/*
 * Shows one log entry in a dialog: its occasion, its details, the span from the entry's time to
 * the moment the dialog opened, and a sortable grid of its faults with a type icon on each row.
 * With a reason text the dialog asks for an OK or Cancel decision; without one it only displays
 * the log. The toolbar can copy the log to the clipboard as tab-separated text, choose a print
 * font, or print. Printing spreads the faults over pages through repeated PrintPage calls that
 * share indexToPrintNext and pagesPrinted, which LogPrint resets before each job. When the dialog
 * closes, any warning setting still at Ask is asked about, and the answer goes to mainClass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    /// <summary>
    /// Dialog that shows one EntryLog with its faults, and copies or prints it.
    /// </summary>
    public class FormLog : System.Windows.Forms.Form {

        /// <summary>
        /// Owning Companion, read for the project fonts and the help provider, and told the user's
        /// warning choices when the dialog closes.
        /// </summary>
        private Companion mainClass;

        /// <summary>
        /// Log being shown. Header clicks sort its fault list in place, and copy and print read
        /// that list in its current order.
        /// </summary>
        private EntryLog elLog;

        /// <summary>
        /// Reason text from the constructor. When it is null, FormLog_Load switches the dialog to
        /// display-only mode.
        /// </summary>
        private string sLogWhy;

        /// <summary>
        /// Reentrancy guard, true while ShowLog fills the grid. Header clicks and nested ShowLog
        /// calls return at once while it is set.
        /// </summary>
        private bool drawing;

        /// <summary>
        /// UTC moment taken in FormLog_Load, shown as the end of the time span in textBoxWhen.
        /// </summary>
        private DateTime dtShow;

        /// <summary>
        /// Font for printed text. It starts as a 9 point sans serif in FormLog_Load and is replaced
        /// only through LogFont.
        /// </summary>
        private Font fontPrint;
        private SolidBrush drawBrush;
        /// <summary>
        /// Index of the first fault that the next PrintPage call draws. It is kept between pages of
        /// one print job.
        /// </summary>
        private int indexToPrintNext;
        /// <summary>
        /// Number of pages printed so far in the current job; it is printed in each page header.
        /// </summary>
        private int pagesPrinted;
        /// <summary>
        /// Printable width and height inside the margins of the page being printed. PrintTextHeight
        /// reads heightAll, so it is only meaningful after PrintPage has set these for the page.
        /// </summary>
        private float widthAll;
        private float heightAll;

        private System.Windows.Forms.TextBox textBoxLogOccasion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxWhen;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxLogDetails;
        private System.Windows.Forms.ImageList imageListLogToolbar;
        private System.Windows.Forms.ToolBar toolBarLog;
        private System.Windows.Forms.ToolBarButton toolBarButtonLogPrint;
        private System.Windows.Forms.ToolBarButton toolBarButtonLogCopy;
        private System.Drawing.Printing.PrintDocument printDocumentLog;
        private System.Windows.Forms.PrintDialog printDialogLog;
        private System.Windows.Forms.ToolBarButton toolBarButtonLogSep1;
        private System.Windows.Forms.ToolBarButton toolBarButtonLogSep2;
        private System.Windows.Forms.ToolBarButton toolBarButtonLogFont;
        private System.Windows.Forms.FontDialog fontDialogLog;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelLogWhy;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private DataGridView dataGridViewLog;
        private BindingSource bindingSourceLog;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Pass null for sLogWhyIn to show the log without asking for a decision.
        /// </summary>
        public FormLog(Companion mainClassIn, EntryLog elLogIn, string sLogWhyIn = null) {
            // Builds the controls first, because the lines below set fonts on the form and on the
            // grid it creates.
            InitializeComponent();
            mainClass = mainClassIn;
            elLog = elLogIn;
            sLogWhy = sLogWhyIn;
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            dataGridViewLog.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// The designer container holds the image list and the binding source created with it; the
        /// controls are disposed by the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, mostly from the form's resources, and hooks the
        /// toolbar, buttons, PrintPage and Load handlers. buttonCancel is both AcceptButton and
        /// CancelButton, so Enter and Escape both cancel. buttonOK has no DialogResult of its own
        /// and sets one in ButtonOK_Click.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLog));
            this.textBoxLogOccasion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxWhen = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxLogDetails = new System.Windows.Forms.TextBox();
            this.imageListLogToolbar = new System.Windows.Forms.ImageList(this.components);
            this.toolBarLog = new System.Windows.Forms.ToolBar();
            this.toolBarButtonLogCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonLogSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonLogFont = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonLogPrint = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonLogSep2 = new System.Windows.Forms.ToolBarButton();
            this.printDocumentLog = new System.Drawing.Printing.PrintDocument();
            this.printDialogLog = new System.Windows.Forms.PrintDialog();
            this.fontDialogLog = new System.Windows.Forms.FontDialog();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelLogWhy = new System.Windows.Forms.Label();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.dataGridViewLog = new System.Windows.Forms.DataGridView();
            this.bindingSourceLog = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLog)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxLogOccasion
            // 
            resources.ApplyResources(this.textBoxLogOccasion, "textBoxLogOccasion");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxLogOccasion, resources.GetString("textBoxLogOccasion.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxLogOccasion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLogOccasion.HelpNavigator"))));
            this.textBoxLogOccasion.Name = "textBoxLogOccasion";
            this.textBoxLogOccasion.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxLogOccasion, ((bool)(resources.GetObject("textBoxLogOccasion.ShowHelp"))));
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // textBoxWhen
            // 
            resources.ApplyResources(this.textBoxWhen, "textBoxWhen");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxWhen, resources.GetString("textBoxWhen.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxWhen, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxWhen.HelpNavigator"))));
            this.textBoxWhen.Name = "textBoxWhen";
            this.textBoxWhen.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxWhen, ((bool)(resources.GetObject("textBoxWhen.ShowHelp"))));
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // textBoxLogDetails
            // 
            resources.ApplyResources(this.textBoxLogDetails, "textBoxLogDetails");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxLogDetails, resources.GetString("textBoxLogDetails.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxLogDetails, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLogDetails.HelpNavigator"))));
            this.textBoxLogDetails.Name = "textBoxLogDetails";
            this.textBoxLogDetails.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxLogDetails, ((bool)(resources.GetObject("textBoxLogDetails.ShowHelp"))));
            // 
            // imageListLogToolbar
            // 
            this.imageListLogToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLogToolbar.ImageStream")));
            this.imageListLogToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLogToolbar.Images.SetKeyName(0, "");
            this.imageListLogToolbar.Images.SetKeyName(1, "");
            this.imageListLogToolbar.Images.SetKeyName(2, "");
            // 
            // toolBarLog
            // 
            resources.ApplyResources(this.toolBarLog, "toolBarLog");
            this.toolBarLog.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonLogCopy,
            this.toolBarButtonLogSep1,
            this.toolBarButtonLogFont,
            this.toolBarButtonLogPrint,
            this.toolBarButtonLogSep2});
            this.helpProviderCompanion.SetHelpKeyword(this.toolBarLog, resources.GetString("toolBarLog.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.toolBarLog, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarLog.HelpNavigator"))));
            this.toolBarLog.ImageList = this.imageListLogToolbar;
            this.toolBarLog.Name = "toolBarLog";
            this.helpProviderCompanion.SetShowHelp(this.toolBarLog, ((bool)(resources.GetObject("toolBarLog.ShowHelp"))));
            this.toolBarLog.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarLog_ButtonClick);
            // 
            // toolBarButtonLogCopy
            // 
            resources.ApplyResources(this.toolBarButtonLogCopy, "toolBarButtonLogCopy");
            this.toolBarButtonLogCopy.Name = "toolBarButtonLogCopy";
            // 
            // toolBarButtonLogSep1
            // 
            this.toolBarButtonLogSep1.Name = "toolBarButtonLogSep1";
            this.toolBarButtonLogSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonLogFont
            // 
            resources.ApplyResources(this.toolBarButtonLogFont, "toolBarButtonLogFont");
            this.toolBarButtonLogFont.Name = "toolBarButtonLogFont";
            // 
            // toolBarButtonLogPrint
            // 
            resources.ApplyResources(this.toolBarButtonLogPrint, "toolBarButtonLogPrint");
            this.toolBarButtonLogPrint.Name = "toolBarButtonLogPrint";
            // 
            // toolBarButtonLogSep2
            // 
            this.toolBarButtonLogSep2.Name = "toolBarButtonLogSep2";
            this.toolBarButtonLogSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // printDocumentLog
            // 
            this.printDocumentLog.DocumentName = "Log";
            this.printDocumentLog.OriginAtMargins = true;
            this.printDocumentLog.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocumentLog_PrintPage);
            // 
            // printDialogLog
            // 
            this.printDialogLog.Document = this.printDocumentLog;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // labelLogWhy
            // 
            resources.ApplyResources(this.labelLogWhy, "labelLogWhy");
            this.labelLogWhy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelLogWhy, resources.GetString("labelLogWhy.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelLogWhy, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLogWhy.HelpNavigator"))));
            this.labelLogWhy.Name = "labelLogWhy";
            this.helpProviderCompanion.SetShowHelp(this.labelLogWhy, ((bool)(resources.GetObject("labelLogWhy.ShowHelp"))));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // dataGridViewLog
            // 
            this.dataGridViewLog.AllowUserToAddRows = false;
            this.dataGridViewLog.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.dataGridViewLog, "dataGridViewLog");
            this.helpProviderCompanion.SetHelpKeyword(this.dataGridViewLog, resources.GetString("dataGridViewLog.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.dataGridViewLog, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("dataGridViewLog.HelpNavigator"))));
            this.dataGridViewLog.Name = "dataGridViewLog";
            this.dataGridViewLog.RowTemplate.Height = 24;
            this.helpProviderCompanion.SetShowHelp(this.dataGridViewLog, ((bool)(resources.GetObject("dataGridViewLog.ShowHelp"))));
            // 
            // FormLog
            // 
            this.AcceptButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.dataGridViewLog);
            this.Controls.Add(this.labelLogWhy);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.toolBarLog);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxLogOccasion);
            this.Controls.Add(this.textBoxWhen);
            this.Controls.Add(this.textBoxLogDetails);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderCompanion.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Name = "FormLog";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormLog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void FormLog_Load(object sender, EventArgs e) {
            // A reason text means the caller wants an OK or Cancel answer; without one the dialog
            // only shows the log and offers a single Close button.
            if (sLogWhy != null) {
                labelLogWhy.Text = sLogWhy;
                // A dialog that waits for a decision cannot be minimized.
                MinimizeBox = false;
            } else {
                buttonCancel.Text = AllTexts.INF_Button_Close;
                // In display-only mode the dialog has just one button, which is buttonCancel
                // relabelled as Close, so the result is always Cancel.
                buttonOK.Hide();
            }
            // Set before ShowLog, which shows the span from the log time to this moment.
            dtShow = DateTime.UtcNow;
            // Fills the text boxes and the grid once, before the handlers below are attached.
            ShowLog();
            // Default print font, also preselected in the font dialog.
            fontPrint = new Font(FontFamily.GenericSansSerif, 9f);
            fontDialogLog.Font = fontPrint;
            // Black brush used for every string that PrintPage draws.
            drawBrush = new SolidBrush(Color.Black);
            // Attached after ShowLog has built the columns; the handler sorts the fault list
            // itself.
            dataGridViewLog.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dataGridViewLog_ColumnHeaderMouseClick);
            // Subscribed here so ShowWarnings runs on every way of closing, including the title
            // bar and Escape.
            Closing += new CancelEventHandler(Closing_Click);
        }

        /// <summary>
        /// Runs from the Closing event for OK, Cancel, Escape and the title bar alike, so the
        /// warning questions come up once for each close.
        /// </summary>
        private void Closing_Click(object sender, CancelEventArgs e) {
            ShowWarnings();
            if (Owner != null) {
                // Returns focus to the owning window after the dialog closes.
                Owner.Activate();
            }
        }

        private void dataGridViewLog_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs dgvcmea) {
            // Header clicks are ignored while ShowLog is filling the grid.
            if (drawing) {
                return;
            }
            // Only the clicked column keeps a sort glyph; every other column is cleared, so the
            // grid shows a single sort direction.
            DataGridViewColumn columnClicked = dataGridViewLog.Columns[dgvcmea.ColumnIndex];
            foreach (DataGridViewColumn column in dataGridViewLog.Columns) {
                if (column != columnClicked) {
                    column.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
            }
            SortOrder sortOrder;
            SortOrderPortable sortOrderPortable;
            // Only an ascending column turns descending; an unsorted or descending one turns
            // ascending.
            if (columnClicked.HeaderCell.SortGlyphDirection == SortOrder.Ascending) {
                // For example, clicking an unsorted column sorts it ascending, a second click
                // sorts it descending, and a third click sorts it ascending again.
                sortOrder = SortOrder.Descending;
                sortOrderPortable = SortOrderPortable.Descending;
            } else {
                sortOrder = SortOrder.Ascending;
                sortOrderPortable = SortOrderPortable.Ascending;
            }
            // Sorts the underlying list itself, so copy and print follow the order shown in the
            // grid.
            elLog.EntryLogFaults.Sort(new EntryLog.EntryLogFaultSort(columnClicked.DataPropertyName, sortOrderPortable));
            // The glyph is set after sorting, so the next click reads the direction just applied.
            columnClicked.HeaderCell.SortGlyphDirection = sortOrder;
            // Redraws the grid so its rows show the reordered list.
            dataGridViewLog.Refresh();
        }

        /// <summary>
        /// Picks the action by comparing button identity; the two separators match no branch and do
        /// nothing.
        /// </summary>
        private void toolBarLog_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            if (e.Button == toolBarButtonLogCopy) {
                LogCopy();
            } else if (e.Button == toolBarButtonLogFont) {
                LogFont();
            } else if (e.Button == toolBarButtonLogPrint) {
                LogPrint();
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e) {
            // DialogResult is set before Close, and the Closing handler still asks its warning
            // questions afterwards.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Copies the log's texts into the boxes and sets up the grid columns, which are generated
        /// from the fault type's properties and looked up by name. Any exception is shown in a
        /// message box, and the dialog stays open with whatever was filled in so far.
        /// </summary>
        private void ShowLog() {
            if (drawing) {
                return;
            }
            drawing = true;
            Cursor cursorOld = this.Cursor;
            try {
                textBoxLogOccasion.Text = elLog.Occasion;
                textBoxLogDetails.Text = elLog.Details;
                // Shows the log time and the dialog's opening time, both in local time, joined by
                // a separator text.
                textBoxWhen.Text = elLog.DateTime.ToLocalTime().ToString() + AllTexts.INF_Separator_To + dtShow.ToLocalTime().ToString();

                // Scroll bars stay off while the columns are rebuilt and resized, and come back at
                // the end.
                dataGridViewLog.ScrollBars = ScrollBars.None;
                dataGridViewLog.SuspendLayout();
                // The grid binds through the binding source to the fault list itself, so sorting
                // that list changes what the rows show.
                bindingSourceLog.DataSource = elLog.EntryLogFaults;
                dataGridViewLog.DataSource = bindingSourceLog;
                // The fault type and exception object stay bound but hidden. CellFormatting reads
                // the fault type from its hidden column.
                dataGridViewLog.Columns["EntryLogFaultType"].Visible = false;
                dataGridViewLog.Columns["ExceptionLog"].Visible = false;
                // Holds icons whose values are supplied per cell in
                // dataGridViewLog_CellFormatting.
                dataGridViewLog.Columns.Insert(0, new DataGridViewImageColumn(true));
                // CellFormatting recognises the icon column by this name.
                dataGridViewLog.Columns[0].Name = "EntryLogImage";
                dataGridViewLog.Columns[0].HeaderText = "Type";
                // These set only the on-screen order of the columns; the column indexes that
                // CellFormatting uses stay as they are.
                dataGridViewLog.Columns["Position"].DisplayIndex = 2;
                dataGridViewLog.Columns["Position"].HeaderText = AllTexts.HDR_Log_Position;
                dataGridViewLog.Columns["Item"].DisplayIndex = 3;
                dataGridViewLog.Columns["Item"].HeaderText = AllTexts.HDR_Log_Item;
                dataGridViewLog.Columns["Problem"].DisplayIndex = 4;
                dataGridViewLog.Columns["Problem"].HeaderText = AllTexts.HDR_Log_Problem;
                dataGridViewLog.Columns["Detail"].DisplayIndex = 5;
                dataGridViewLog.Columns["Detail"].HeaderText = AllTexts.HDR_Log_Detail;
                dataGridViewLog.Columns["ExceptionText"].DisplayIndex = 6;
                dataGridViewLog.Columns["ExceptionText"].HeaderText = AllTexts.HDR_Log_ExceptionText;
                // Supplies the icon for each cell of the image column.
                dataGridViewLog.CellFormatting += new DataGridViewCellFormattingEventHandler(dataGridViewLog_CellFormatting);
                foreach (DataGridViewColumn column in dataGridViewLog.Columns) {
                    // Makes every column, including the icon column, respond to header clicks.
                    column.SortMode = DataGridViewColumnSortMode.Automatic;
                }
                // Sizes columns to their headers first, then widens the text columns by fixed
                // amounts.
                dataGridViewLog.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
                // For example, a column sized to its "Item" header gets 40 more pixels, which
                // leaves room for longer entries.
                dataGridViewLog.Columns["Item"].Width += 40;
                dataGridViewLog.Columns["Problem"].Width += 20;
                dataGridViewLog.Columns["Detail"].Width += 30;
                dataGridViewLog.ResumeLayout();
                dataGridViewLog.ScrollBars = ScrollBars.Both;
                dataGridViewLog.Refresh();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                // Runs on success and failure alike, so the guard never stays set.
                this.Cursor = cursorOld;
                drawing = false;
            }
        }

        /// <summary>
        /// Called for every cell the grid paints; it returns at once unless the cell is in the icon
        /// column.
        /// </summary>
        private void dataGridViewLog_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if (!dataGridViewLog.Columns[e.ColumnIndex].Name.Equals("EntryLogImage")) {
                return;
            }
            // Reads the hidden fault type from column 1: the image column inserted at 0 shifts the
            // bound columns, and this relies on the fault type being the first bound one. Hidden
            // columns still hold their values.
            EntryLogFaultTypes faultType = (EntryLogFaultTypes)dataGridViewLog[1, e.RowIndex].Value;
            if (faultType == EntryLogFaultTypes.Information) {
                // For example, a row whose hidden type is Warning shows the warning icon.
                e.Value = IconConstants.iconInformation;
            } else if (faultType == EntryLogFaultTypes.Warning) {
                e.Value = IconConstants.iconWarning;
            } else {
                // Any type other than Information or Warning shows the error icon.
                e.Value = IconConstants.iconError;
            }
        }

        /// <summary>
        /// Asks about each of the two warning kinds separately. Each one is asked only when its
        /// setting is Ask; Yes sends Show to mainClass and No sends Hide.
        /// </summary>
        private void ShowWarnings() {
            // Only a setting of Ask raises the question; the answer is passed on to mainClass.
            if (elLog.WarningSupplemental == WarningsToShow.Ask) {
                if (MessageBox.Show(AllTexts.QUE_Warning_Supplemental, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    mainClass.WarningSupplemental(WarningsToShow.Show);
                } else {
                    mainClass.WarningSupplemental(WarningsToShow.Hide);
                }
            }
            if (elLog.WarningVerbatim == WarningsToShow.Ask) {
                if (MessageBox.Show(AllTexts.QUE_Warning_Verbatim, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    mainClass.WarningVerbatim(WarningsToShow.Show);
                } else {
                    mainClass.WarningVerbatim(WarningsToShow.Hide);
                }
            }
        }

        /// <summary>
        /// Writes the occasion, details and local log time on three lines, then one line per fault
        /// in the list's current order. For example, a fault at position 3 with item A gives a line
        /// reading 3, A, detail, problem and exception text, separated by tabs. Detail comes before
        /// Problem here, although the grid shows Problem first.
        /// </summary>
        private void LogCopy() {
            string tab = "\t";
            StringWriter writer = new StringWriter();
            writer.WriteLine(elLog.Occasion);
            writer.WriteLine(elLog.Details);
            writer.WriteLine(elLog.DateTime.ToLocalTime());
            foreach (EntryLog.EntryLogFault fault in elLog.EntryLogFaults) {
                // A fault without an item leaves the position and item fields empty, so
                // tab-separated columns still line up.
                if (fault.Item != null) {
                    writer.WriteLine(fault.Position.ToString() + tab + fault.Item + tab + fault.Detail + tab + fault.Problem + tab + fault.ExceptionText);
                } else {
                    writer.WriteLine(tab + tab + fault.Detail + tab + fault.Problem + tab + fault.ExceptionText);
                }
            }
            // The second argument keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject(writer.ToString(), true);
        }

        private void LogPrint() {
            // Nothing is printed unless the user confirms the print dialog.
            if (printDialogLog.ShowDialog() != DialogResult.OK) {
                return;
            }
            // Both counters carry state between PrintPage calls, so they are reset before each
            // print job to restart at page 1 and the first fault.
            pagesPrinted = 0;
            indexToPrintNext = 0;
            // Raises PrintPage once per page, as long as each page sets HasMorePages.
            printDocumentLog.Print();
        }

        /// <summary>
        /// Draws one page: an optional header, then as many fault rows as fit from indexToPrintNext
        /// on, in five columns. The column order is position, item, detail, problem and exception
        /// text. It then tells the print job whether another page is needed.
        /// </summary>
        private void printDocumentLog_PrintPage(object sender, PrintPageEventArgs ePage) {
            // Incremented first so the first page is numbered 1.
            pagesPrinted++;
            widthAll = ePage.MarginBounds.Width;
            heightAll = ePage.MarginBounds.Height;
            Graphics graphics = ePage.Graphics;

            SizeF sizeAll = new SizeF(widthAll, heightAll);
            // The gap between columns is the width of three spaces in the print font.
            float widthGap = graphics.MeasureString("   ", fontPrint, sizeAll).Width;
            // Four gaps separate the five columns. With widthAll 600 and a gap of 12, widthColumns
            // is 552, split 5/15/20/35/25 percent into 27.6, 82.8, 110.4, 193.2 and 138.
            float widthColumns = widthAll - widthGap * 4f;
            // When the gaps would use the whole width, they are dropped so column widths stay
            // positive.
            if (widthColumns <= 0f) {
                widthGap = 0f;
                widthColumns = widthAll;
            }
            float widthPosition = widthColumns * 5f / 100f;
            float widthItem = widthColumns * 15f / 100f;
            float widthDetail = widthColumns * 20f / 100f;
            float widthProblem = widthColumns * 35f / 100f;
            float widthException = widthColumns * 25f / 100f;

            // The header is printed in an italic version of the print font.
            Font fontHeader = new Font(fontPrint, FontStyle.Italic);
            // Coordinates start at 0 because the document has OriginAtMargins set, so the origin
            // is the top-left margin corner.
            float top = 0f;
            // The header has four lines: the page number, the occasion, the details and the local
            // log time.
            string header = AllTexts.INF_Page_Number + " " + pagesPrinted.ToString() + Environment.NewLine
                + elLog.Occasion + Environment.NewLine
                + elLog.Details + Environment.NewLine
                + elLog.DateTime.ToLocalTime().ToString();
            // The header is measured across the full printable width, not within any column.
            float height = PrintTextHeight(graphics, fontHeader, widthAll, header);
            RectangleF rect;
            // The header is skipped on a page when it would take half the printable height or
            // more, leaving room for rows.
            if (height < heightAll / 2f) {
                rect = new RectangleF(0f, top, widthAll, height);
                graphics.DrawString(header, fontHeader, drawBrush, rect);
                top += height;
            }

            // Kept so that the row-fits test can tell whether this page has printed a row yet.
            int indexFirst = indexToPrintNext;
            // Stays true unless the loop stops early for lack of room.
            bool finished = true;
            for (int index = indexFirst; index < elLog.EntryLogFaults.Count; index++) {
                EntryLog.EntryLogFault fault = elLog.EntryLogFaults[index];
                float heightRow = 0f;
                // A fault without an item has no position or item cell, so only its other three
                // texts set the row height.
                if (fault.Item != null) {
                    heightRow = Math.Max(heightRow, PrintTextHeight(graphics, fontPrint, widthPosition, fault.Position.ToString()));
                    heightRow = Math.Max(heightRow, PrintTextHeight(graphics, fontPrint, widthItem, fault.Item));
                }
                heightRow = Math.Max(heightRow, PrintTextHeight(graphics, fontPrint, widthDetail, fault.Detail));
                heightRow = Math.Max(heightRow, PrintTextHeight(graphics, fontPrint, widthProblem, fault.Problem));
                heightRow = Math.Max(heightRow, PrintTextHeight(graphics, fontPrint, widthException, fault.ExceptionText));
                // A row that does not fit starts the next page, but only if this page already has
                // a row. A row taller than the page is printed clipped instead of leaving every
                // page empty and asking for pages forever.
                if (top + heightRow > heightAll && index > indexFirst) {
                    // The next PrintPage call starts at this fault.
                    indexToPrintNext = index;
                    finished = false;
                    break;
                }

                float left = 0f;
                if (fault.Item != null) {
                    rect = new RectangleF(left, top, widthPosition, heightRow);
                    graphics.DrawString(fault.Position.ToString(), fontPrint, drawBrush, rect);
                }
                // Advances past the position and item columns even when they stay empty, so the
                // remaining columns line up on every row.
                left += widthPosition + widthGap;
                if (fault.Item != null) {
                    rect = new RectangleF(left, top, widthItem, heightRow);
                    graphics.DrawString(fault.Item, fontPrint, drawBrush, rect);
                }
                left += widthItem + widthGap;
                rect = new RectangleF(left, top, widthDetail, heightRow);
                graphics.DrawString(fault.Detail, fontPrint, drawBrush, rect);
                left += widthDetail + widthGap;
                rect = new RectangleF(left, top, widthProblem, heightRow);
                graphics.DrawString(fault.Problem, fontPrint, drawBrush, rect);
                left += widthProblem + widthGap;
                rect = new RectangleF(left, top, widthException, heightRow);
                graphics.DrawString(fault.ExceptionText, fontPrint, drawBrush, rect);
                // The next row starts below the tallest cell of this one.
                top += heightRow;
            }
            // Asks for another page only when the loop stopped before the last fault.
            ePage.HasMorePages = !finished;
        }

        /// <summary>
        /// Returns the height a text needs when wrapped to the given width, measured on the page's
        /// graphics and font.
        /// </summary>
        private float PrintTextHeight(Graphics graphics, Font font, float width, string text) {
            // Measures with the page height as the limit, so a text never measures taller than one
            // page.
            SizeF size = new SizeF(width, heightAll);
            return graphics.MeasureString(text, font, size).Height;
        }

        private void LogFont() {
            // If the dialog is cancelled, the previous print font is kept.
            if (fontDialogLog.ShowDialog() != DialogResult.OK) {
                return;
            }
            // The chosen font is used from the next print on; the grid font is unchanged.
            fontPrint = fontDialogLog.Font;
        }
    }
}
