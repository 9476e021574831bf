/*
 * Shows a per-entry frequency summary of one loaded data file and turns it into a report that can
 * be saved, copied or printed. FillEntryList scans every data row once to fill the shared
 * baseCounts and emptyCounts arrays, then lists the entries. Choosing a single entry makes
 * FillAnswerList tally that entry's data column into per-answer counts and percentages. The
 * zero-suppress and cumulative-percent check boxes read flags from the selected entries and write
 * them back to those entries and to matching project entries. MakeSummaryReport must run after the
 * counts are filled and before save, copy or print, which all read the SummaryReport it builds;
 * printing pages through that report using indexEntryNext and indexItemNext.
 */
namespace VeldaTro.Britenix.Program {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;

    /// <summary>
    /// Holds at most one open data file, in dfd and drb, and releases it through StopUsingFile when
    /// the form closes or another file is opened. Most handlers return early while dfd is null or
    /// still loading, so counts and lists are only built from a file whose loading has finished.
    /// </summary>
    public class FormDataSummary : Form {
        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelSummary;
        private System.Windows.Forms.ListView listViewSummaryEntries;
        private System.Windows.Forms.ColumnHeader columnHeaderEntry;
        private System.Windows.Forms.ColumnHeader columnHeaderBase;
        private System.Windows.Forms.ColumnHeader columnHeaderEmpty;
        private System.Windows.Forms.ColumnHeader columnHeaderText;
        private System.Windows.Forms.Panel panelResponses;
        private System.Windows.Forms.ColumnHeader columnHeaderCount;
        private System.Windows.Forms.Splitter splitterSummary;
        private System.Windows.Forms.ColumnHeader columnHeaderAnswerText;
        private System.Windows.Forms.Label labelEntryShowing;
        private System.Windows.Forms.ListView listViewSummaryAnswers;
        private System.Windows.Forms.ColumnHeader columnHeaderExtra;
        private System.Windows.Forms.ToolBarButton toolBarButtonCopy;
        private System.Windows.Forms.ToolBarButton toolBarButtonFont;
        private System.Windows.Forms.ToolBarButton toolBarButtonPrint;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton toolBarButton2;
        private System.Windows.Forms.ImageList imageListDataSummaryToolbar;
        private System.Windows.Forms.ToolBar toolBarDataSummary;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.ToolBarButton toolBarButtonSelected;
        private System.Windows.Forms.ToolBarButton toolBarButton3;
        private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
        /// <summary>
        /// Three-state: GetAnalysisFlags sets it to Indeterminate when the selected entries
        /// disagree on zero suppression, and SetAnalysisFlags copies a Checked or Unchecked state
        /// into each selected question or variable.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxZero;
        /// <summary>
        /// Three-state like checkBoxZero, but for the cumulative-percent flag of the selected
        /// entries.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxPercentCumulative;
        private System.Windows.Forms.ToolBarButton toolBarButtonSave;
        private System.Windows.Forms.PrintDialog printDialogSummary;
        private System.Drawing.Printing.PrintDocument printDocumentSummary;
        private System.Windows.Forms.FontDialog fontDialogSummary;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.OpenFileDialog openFileDialogAnalysisS;
        private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
        private System.Windows.Forms.StatusBar statusBarDataCheck;
        private System.Windows.Forms.StatusBarPanel statusBarPanelFile;

        /// <summary>
        /// Main application object; supplies the project font settings, the collection dfdc of
        /// loaded files, the main window's entry selection and the licence check.
        /// </summary>
        private Companion mainClass;
        /// <summary>
        /// Project whose entries (Pdp.Entries) receive the flag changes made on this form; also
        /// passed to the report and open-file forms.
        /// </summary>
        private ProjectDistinct pdMain;
        /// <summary>
        /// Currently used data file, or null when none is open; while null, FillEntryList and
        /// FillAnswerList only clear their lists.
        /// </summary>
        private DataFileData dfd;
        /// <summary>
        /// Record block of dfd: its data table, its entries and ColumnsInData, which maps each
        /// entry index to a data table column.
        /// </summary>
        private DataRecordBlock drb;
        /// <summary>
        /// Filled by FormDataOpen with indexes into mainClass.dfdc; only its first element is read.
        /// </summary>
        private DataFileDataList dfdl;
        /// <summary>
        /// Entries chosen in the main window while selected-only mode is on; null means every entry
        /// is listed and reported. Entries are matched by name, ignoring case.
        /// </summary>
        private EntryListInfoCollection elicSelected;
        /// <summary>
        /// Selected-only mode, toggled by the toolbar and mirrored in the Pushed state of its
        /// button.
        /// </summary>
        private bool selectedOnly;
        /// <summary>
        /// Indexed like drb.EntryCollection. For Logic entries it counts rows whose value is true;
        /// for questions and variables it counts rows not excluded by the entry's filter, empty
        /// ones included. Rebuilt by FillEntryList and read by FillAnswerList and
        /// MakeSummaryReport.
        /// </summary>
        private long[] baseCounts;
        /// <summary>
        /// Indexed like baseCounts. Logic entries count false values; questions and variables count
        /// unfiltered rows whose cell is DBNull, so for those types this count is always part of
        /// the base count.
        /// </summary>
        private long[] emptyCounts;
        /// <summary>
        /// Gathers messages raised by the filter checks in FillEntryList; restarted at each scan
        /// and shown in a FormDataLog when it has contents.
        /// </summary>
        private DataLog dlLog;
        /// <summary>
        /// True only while GetAnalysisFlags sets the check box states, so the CheckedChanged
        /// handlers ignore those programmatic changes and do not write them back into the entries.
        /// </summary>
        private bool gettingAnalysisFlags;
        /// <summary>
        /// Report built by MakeSummaryReport; save, copy and print read it, so it matches the lists
        /// only as of its last build.
        /// </summary>
        private SummaryReport sr;
        /// <summary>
        /// Print helper made for each print job from the font dialog's font; it measures the page,
        /// line and text heights, draws text and holds the page counter.
        /// </summary>
        private PrintProgressDetails ppd;
        /// <summary>
        /// Index into sr.srec of the entry the next printed page starts with; reset to 0 before
        /// each print job.
        /// </summary>
        private int indexEntryNext;
        /// <summary>
        /// Row index within that entry's srrc at which the next page resumes; -1 means the entry's
        /// heading, base and empty rows have not been printed yet.
        /// </summary>
        private int indexItemNext;
        #endregion

        #region Constructor

        // Runs designer code, saves passed data as state, and fills form controls that
        // have requirements of their own
        public FormDataSummary(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileData dfdIn) {
            // Must run first: the font assignment and the later Load handler act on the controls
            // it creates.
            InitializeComponent();

            // Only stores the arguments; counting waits for the Load event, so a null dfdIn gives
            // an empty form that the Open button can fill later.
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            dfd = dfdIn;
            // Apply font size chosen by user on FormOptionsFonts
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // Set HelpProvider up for this form
			helpProviderCompanion = mainClass.helpProviderCompanion;
        }
        #endregion

        /// <summary>
        /// Releases the container of designer components. The data file is released by
        /// StopUsingFile in the Closing handler, not here.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the layout: the entries list and the answers panel share one panel divided by a
        /// splitter, plus the toolbar, title box, the two three-state check boxes and the status
        /// bar. It also wires the Load, selection, check box, toolbar and PrintPage handlers used
        /// below.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataSummary));
            this.panelSummary = new System.Windows.Forms.Panel();
            this.panelResponses = new System.Windows.Forms.Panel();
            this.labelEntryShowing = new System.Windows.Forms.Label();
            this.listViewSummaryAnswers = new System.Windows.Forms.ListView();
            this.columnHeaderCount = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExtra = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAnswerText = new System.Windows.Forms.ColumnHeader();
            this.splitterSummary = new System.Windows.Forms.Splitter();
            this.listViewSummaryEntries = new System.Windows.Forms.ListView();
            this.columnHeaderEntry = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderBase = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderEmpty = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.imageListDataSummaryToolbar = new System.Windows.Forms.ImageList(this.components);
            this.toolBarDataSummary = new System.Windows.Forms.ToolBar();
            this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSelected = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFont = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.checkBoxZero = new System.Windows.Forms.CheckBox();
            this.checkBoxPercentCumulative = new System.Windows.Forms.CheckBox();
            this.printDialogSummary = new System.Windows.Forms.PrintDialog();
            this.printDocumentSummary = new System.Drawing.Printing.PrintDocument();
            this.fontDialogSummary = new System.Windows.Forms.FontDialog();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.openFileDialogAnalysisS = new System.Windows.Forms.OpenFileDialog();
            this.statusBarDataCheck = new System.Windows.Forms.StatusBar();
            this.statusBarPanelFile = new System.Windows.Forms.StatusBarPanel();
            this.panelSummary.SuspendLayout();
            this.panelResponses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFile)).BeginInit();
            this.SuspendLayout();
            // 
            // panelSummary
            // 
            resources.ApplyResources(this.panelSummary, "panelSummary");
            this.panelSummary.Controls.Add(this.panelResponses);
            this.panelSummary.Controls.Add(this.splitterSummary);
            this.panelSummary.Controls.Add(this.listViewSummaryEntries);
            this.helpProviderCompanion.SetHelpKeyword(this.panelSummary, resources.GetString("panelSummary.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelSummary, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelSummary.HelpNavigator"))));
            this.panelSummary.Name = "panelSummary";
            this.helpProviderCompanion.SetShowHelp(this.panelSummary, ((bool)(resources.GetObject("panelSummary.ShowHelp"))));
            // 
            // panelResponses
            // 
            this.panelResponses.Controls.Add(this.labelEntryShowing);
            this.panelResponses.Controls.Add(this.listViewSummaryAnswers);
            resources.ApplyResources(this.panelResponses, "panelResponses");
            this.helpProviderCompanion.SetHelpKeyword(this.panelResponses, resources.GetString("panelResponses.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelResponses.HelpNavigator"))));
            this.panelResponses.Name = "panelResponses";
            this.helpProviderCompanion.SetShowHelp(this.panelResponses, ((bool)(resources.GetObject("panelResponses.ShowHelp"))));
            // 
            // labelEntryShowing
            // 
            resources.ApplyResources(this.labelEntryShowing, "labelEntryShowing");
            this.labelEntryShowing.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntryShowing, resources.GetString("labelEntryShowing.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntryShowing, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelEntryShowing.HelpNavigator"))));
            this.labelEntryShowing.Name = "labelEntryShowing";
            this.helpProviderCompanion.SetShowHelp(this.labelEntryShowing, ((bool)(resources.GetObject("labelEntryShowing.ShowHelp"))));
            // 
            // listViewSummaryAnswers
            // 
            resources.ApplyResources(this.listViewSummaryAnswers, "listViewSummaryAnswers");
            this.listViewSummaryAnswers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderCount,
            this.columnHeaderExtra,
            this.columnHeaderAnswerText});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewSummaryAnswers, resources.GetString("listViewSummaryAnswers.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewSummaryAnswers, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewSummaryAnswers.HelpNavigator"))));
            this.listViewSummaryAnswers.Name = "listViewSummaryAnswers";
            this.helpProviderCompanion.SetShowHelp(this.listViewSummaryAnswers, ((bool)(resources.GetObject("listViewSummaryAnswers.ShowHelp"))));
            this.listViewSummaryAnswers.UseCompatibleStateImageBehavior = false;
            this.listViewSummaryAnswers.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderCount
            // 
            resources.ApplyResources(this.columnHeaderCount, "columnHeaderCount");
            // 
            // columnHeaderExtra
            // 
            resources.ApplyResources(this.columnHeaderExtra, "columnHeaderExtra");
            // 
            // columnHeaderAnswerText
            // 
            resources.ApplyResources(this.columnHeaderAnswerText, "columnHeaderAnswerText");
            // 
            // splitterSummary
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.splitterSummary, resources.GetString("splitterSummary.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.splitterSummary, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitterSummary.HelpNavigator"))));
            resources.ApplyResources(this.splitterSummary, "splitterSummary");
            this.splitterSummary.Name = "splitterSummary";
            this.helpProviderCompanion.SetShowHelp(this.splitterSummary, ((bool)(resources.GetObject("splitterSummary.ShowHelp"))));
            this.splitterSummary.TabStop = false;
            // 
            // listViewSummaryEntries
            // 
            this.listViewSummaryEntries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderEntry,
            this.columnHeaderBase,
            this.columnHeaderEmpty,
            this.columnHeaderText});
            resources.ApplyResources(this.listViewSummaryEntries, "listViewSummaryEntries");
            this.listViewSummaryEntries.FullRowSelect = true;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewSummaryEntries, resources.GetString("listViewSummaryEntries.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewSummaryEntries, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewSummaryEntries.HelpNavigator"))));
            this.listViewSummaryEntries.HideSelection = false;
            this.listViewSummaryEntries.Name = "listViewSummaryEntries";
            this.helpProviderCompanion.SetShowHelp(this.listViewSummaryEntries, ((bool)(resources.GetObject("listViewSummaryEntries.ShowHelp"))));
            this.listViewSummaryEntries.UseCompatibleStateImageBehavior = false;
            this.listViewSummaryEntries.View = System.Windows.Forms.View.Details;
            this.listViewSummaryEntries.SelectedIndexChanged += new System.EventHandler(this.listViewSummaryEntries_SelectedIndexChanged);
            // 
            // columnHeaderEntry
            // 
            resources.ApplyResources(this.columnHeaderEntry, "columnHeaderEntry");
            // 
            // columnHeaderBase
            // 
            resources.ApplyResources(this.columnHeaderBase, "columnHeaderBase");
            // 
            // columnHeaderEmpty
            // 
            resources.ApplyResources(this.columnHeaderEmpty, "columnHeaderEmpty");
            // 
            // columnHeaderText
            // 
            resources.ApplyResources(this.columnHeaderText, "columnHeaderText");
            // 
            // imageListDataSummaryToolbar
            // 
            this.imageListDataSummaryToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDataSummaryToolbar.ImageStream")));
            this.imageListDataSummaryToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDataSummaryToolbar.Images.SetKeyName(0, "FileOpen.ico");
            this.imageListDataSummaryToolbar.Images.SetKeyName(1, "");
            this.imageListDataSummaryToolbar.Images.SetKeyName(2, "");
            this.imageListDataSummaryToolbar.Images.SetKeyName(3, "");
            this.imageListDataSummaryToolbar.Images.SetKeyName(4, "");
            this.imageListDataSummaryToolbar.Images.SetKeyName(5, "");
            this.imageListDataSummaryToolbar.Images.SetKeyName(6, "");
            // 
            // toolBarDataSummary
            // 
            resources.ApplyResources(this.toolBarDataSummary, "toolBarDataSummary");
            this.toolBarDataSummary.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonOpen,
            this.toolBarButtonSelected,
            this.toolBarButtonRefresh,
            this.toolBarButton3,
            this.toolBarButtonSave,
            this.toolBarButtonCopy,
            this.toolBarButton1,
            this.toolBarButtonFont,
            this.toolBarButtonPrint,
            this.toolBarButton2});
            this.helpProviderCompanion.SetHelpKeyword(this.toolBarDataSummary, resources.GetString("toolBarDataSummary.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.toolBarDataSummary, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarDataSummary.HelpNavigator"))));
            this.toolBarDataSummary.ImageList = this.imageListDataSummaryToolbar;
            this.toolBarDataSummary.Name = "toolBarDataSummary";
            this.helpProviderCompanion.SetShowHelp(this.toolBarDataSummary, ((bool)(resources.GetObject("toolBarDataSummary.ShowHelp"))));
            this.toolBarDataSummary.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDataSummary_ButtonClick);
            // 
            // toolBarButtonOpen
            // 
            resources.ApplyResources(this.toolBarButtonOpen, "toolBarButtonOpen");
            this.toolBarButtonOpen.Name = "toolBarButtonOpen";
            // 
            // toolBarButtonSelected
            // 
            resources.ApplyResources(this.toolBarButtonSelected, "toolBarButtonSelected");
            this.toolBarButtonSelected.Name = "toolBarButtonSelected";
            // 
            // toolBarButtonRefresh
            // 
            resources.ApplyResources(this.toolBarButtonRefresh, "toolBarButtonRefresh");
            this.toolBarButtonRefresh.Name = "toolBarButtonRefresh";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Name = "toolBarButton3";
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonSave
            // 
            resources.ApplyResources(this.toolBarButtonSave, "toolBarButtonSave");
            this.toolBarButtonSave.Name = "toolBarButtonSave";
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
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxTitle, resources.GetString("textBoxTitle.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxTitle, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxTitle.HelpNavigator"))));
            this.textBoxTitle.Name = "textBoxTitle";
            this.helpProviderCompanion.SetShowHelp(this.textBoxTitle, ((bool)(resources.GetObject("textBoxTitle.ShowHelp"))));
            // 
            // checkBoxZero
            // 
            resources.ApplyResources(this.checkBoxZero, "checkBoxZero");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxZero, resources.GetString("checkBoxZero.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxZero, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxZero.HelpNavigator"))));
            this.checkBoxZero.Name = "checkBoxZero";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxZero, ((bool)(resources.GetObject("checkBoxZero.ShowHelp"))));
            this.checkBoxZero.ThreeState = true;
            this.checkBoxZero.CheckedChanged += new System.EventHandler(this.checkBoxZero_CheckedChanged);
            // 
            // checkBoxPercentCumulative
            // 
            resources.ApplyResources(this.checkBoxPercentCumulative, "checkBoxPercentCumulative");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPercentCumulative, resources.GetString("checkBoxPercentCumulative.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPercentCumulative, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPercentCumulative.HelpNavigator"))));
            this.checkBoxPercentCumulative.Name = "checkBoxPercentCumulative";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxPercentCumulative, ((bool)(resources.GetObject("checkBoxPercentCumulative.ShowHelp"))));
            this.checkBoxPercentCumulative.ThreeState = true;
            this.checkBoxPercentCumulative.CheckedChanged += new System.EventHandler(this.checkBoxPercentCumulative_CheckedChanged);
            // 
            // printDialogSummary
            // 
            this.printDialogSummary.Document = this.printDocumentSummary;
            // 
            // printDocumentSummary
            // 
            this.printDocumentSummary.DocumentName = "Summary report";
            this.printDocumentSummary.OriginAtMargins = true;
            this.printDocumentSummary.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocumentSummary_PrintPage);
            // 
            // fontDialogSummary
            // 
            this.fontDialogSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // openFileDialogAnalysisS
            // 
            this.openFileDialogAnalysisS.AddExtension = false;
            this.openFileDialogAnalysisS.DefaultExt = "asc";
            resources.ApplyResources(this.openFileDialogAnalysisS, "openFileDialogAnalysisS");
            this.openFileDialogAnalysisS.RestoreDirectory = true;
            // 
            // statusBarDataCheck
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.statusBarDataCheck, resources.GetString("statusBarDataCheck.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.statusBarDataCheck, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusBarDataCheck.HelpNavigator"))));
            resources.ApplyResources(this.statusBarDataCheck, "statusBarDataCheck");
            this.statusBarDataCheck.Name = "statusBarDataCheck";
            this.statusBarDataCheck.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelFile});
            this.helpProviderCompanion.SetShowHelp(this.statusBarDataCheck, ((bool)(resources.GetObject("statusBarDataCheck.ShowHelp"))));
            this.statusBarDataCheck.ShowPanels = true;
            // 
            // statusBarPanelFile
            // 
            this.statusBarPanelFile.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelFile, "statusBarPanelFile");
            // 
            // FormDataSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusBarDataCheck);
            this.Controls.Add(this.checkBoxPercentCumulative);
            this.Controls.Add(this.checkBoxZero);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.toolBarDataSummary);
            this.Controls.Add(this.panelSummary);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "FormDataSummary";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormDataSummary_Load);
            this.panelSummary.ResumeLayout(false);
            this.panelResponses.ResumeLayout(false);
            this.panelResponses.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFile)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// List fonts come from the project settings, and the Closing handler is attached here.
        /// When a file was passed in, the record block, a fresh log and a title made of the current
        /// date, time and data name are set up before the first count.
        /// </summary>
        private void FormDataSummary_Load(object sender, System.EventArgs e) {
            // Apply font size chosen by user on FormOptionsFonts
            listViewSummaryEntries.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            listViewSummaryAnswers.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            Closing += new System.ComponentModel.CancelEventHandler(Closing_Click);
            if (dfd != null) {
                drb = dfd.drb;
                dlLog = new Portable.Library.DataLog(AllTexts.INF_Log_Scan, drb.DataName, 10000);
                // Set report title and summary
                textBoxTitle.Text = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + " " + drb.DataName;
                // FillEntryList needs drb and dlLog set beforehand, since it dereferences both.
                FillEntryList();
            }
        }

        /// <summary>
        /// Releases the file before the form goes away, then calls Activate on Owner to give focus
        /// back to the owning window. The close itself is never cancelled here.
        /// </summary>
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e) {
            StopUsingFile();
            this.Owner.Activate();
        }


        /// <summary>
        /// Raised by FormDataOpen when a new file is chosen. The old file is released first, and
        /// because dfd is then null, the two Fill calls only empty both lists. Afterwards the first
        /// index that the open form put in dfdl selects the new dfd from mainClass.dfdc.
        /// </summary>
        private void formDO_DataOpenNewFile(object sender, EventArgs e) {
            // User is opening a new file
            try {
                StopUsingFile();
                FillEntryList();
                FillAnswerList();
                int index = dfdl[0];
                dfd = mainClass.dfdc[index];
                textBoxTitle.Text = "... " + dfd.strFullName;
            } catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Raised when FormDataOpen ends. On cancel, the file is released and both lists are left
        /// empty. Otherwise dfd, which formDO_DataOpenNewFile set, supplies the record block. The
        /// title is set twice, and the date, time and data name form is the text that remains.
        /// </summary>
        private void formDO_DataOpenFinished(object sender, CancelEventArgs cea) {
            if (cea.Cancel == true) {
                StopUsingFile();
                FillEntryList();
                FillAnswerList();
                return;
            }
            try {
                drb = dfd.drb;
                textBoxTitle.Text = "... " + dfd.strFullName;
                // A new log for each file, so its messages belong to the current data.
                dlLog = new Portable.Library.DataLog(AllTexts.INF_Log_Scan, drb.DataName, 10000);
                textBoxTitle.Text = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + " " + drb.DataName;
                statusBarPanelFile.Text = dfd.strFullName;
                FillEntryList();
            } catch (System.Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// While a file is loading, no button responds. Open is tested before the null check so
        /// that it works with no file open; every other button needs a loaded file.
        /// </summary>
        private void toolBarDataSummary_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
            if (dfd != null && dfd.IsLoadingNow) {
                return;
            }
            if (e.Button == toolBarButtonOpen) {
                FileToReadOpen();
            }
            if (dfd == null || dfd.IsLoadingNow) {
                return;
            }
            if (e.Button == toolBarButtonSelected) {
                // Toggles selected-only mode. Turning it on fetches the main window's selection.
                // An empty or null result shows an error and leaves elicSelected null, so all
                // entries are listed while the button stays pushed. Turning it off only clears
                // elicSelected.
                selectedOnly = !selectedOnly;
                toolBarButtonSelected.Pushed = selectedOnly;
                elicSelected = null;
                if (selectedOnly) {
                    mainClass.SetSelectedList(false, out elicSelected);
                    if (elicSelected == null || elicSelected.Count == 0) {
                        MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        elicSelected = null;
                    }
                }
                FillEntryList();
                return;
            }
            // Refresh fetches the selection again when in selected-only mode and then rescans the
            // whole file, so changes made elsewhere reach the counts.
            if (e.Button == toolBarButtonRefresh) {
                elicSelected = null;
                if (selectedOnly) {
                    mainClass.SetSelectedList(false, out elicSelected);
                    if (elicSelected == null || elicSelected.Count == 0) {
                        MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        elicSelected = null;
                    }
                }
                FillEntryList();
                return;
            }
            // Save, copy and print each rebuild sr first, so they use the current counts, title
            // text and selection.
            if (e.Button == toolBarButtonSave) {
                MakeSummaryReport();
                DataSummarySave();
                return;
            }
            if (e.Button == toolBarButtonCopy) {
                MakeSummaryReport();
                DataSummaryCopy();
                return;
            }
            // Only chooses the print font, which takes effect the next time DataSummaryPrint
            // creates ppd.
            if (e.Button == toolBarButtonFont) {
                DataSummaryFont();
                return;
            }
            if (e.Button == toolBarButtonPrint) {
                MakeSummaryReport();
                DataSummaryPrint();
                return;
            }
        }

        /// <summary>
        /// Keeps the check boxes and the answer list in step with the selection. With several
        /// entries selected, the check boxes show their combined state while FillAnswerList lists
        /// nothing, because it needs exactly one selected entry.
        /// </summary>
        private void listViewSummaryEntries_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (dfd == null || dfd.IsLoadingNow) {
                return;
            }
            GetAnalysisFlags();
            FillAnswerList();
        }

        /// <summary>
        /// A user click writes the box's new state into every selected question or variable and
        /// then redraws the answers. The licence check, made with number 3017, happens only for
        /// user clicks; when it fails, the entries keep their flags.
        /// </summary>
        private void checkBoxZero_CheckedChanged(object sender, System.EventArgs e) {
            if (dfd == null || dfd.IsLoadingNow) {
                return;
            }
            // Respond to this only if user triggered
            if (!gettingAnalysisFlags) {
                // Check for licensed function
                if (!mainClass.LicensedNumber(3017)) {
                    return;
                }
                SetAnalysisFlags(checkBoxZero);
                FillAnswerList();
            }
        }

        /// <summary>
        /// Same as checkBoxZero_CheckedChanged, but for the cumulative-percent flag.
        /// </summary>
        private void checkBoxPercentCumulative_CheckedChanged(object sender, System.EventArgs e) {
            if (dfd == null || dfd.IsLoadingNow) {
                return;
            }
            // Respond to this only if user triggered
            if (!gettingAnalysisFlags) {
                // Check for licensed function
                if (!mainClass.LicensedNumber(3017)) {
                    return;
                }
                SetAnalysisFlags(checkBoxPercentCumulative);
                FillAnswerList();
            }
        }

        /// <summary>
        /// Works in two passes. First every data row is checked against every entry to rebuild
        /// baseCounts and emptyCounts; then the entry list is rebuilt from those counts, honouring
        /// elicSelected. The work grows as rows times entries. Any exception is shown in a message
        /// box and can leave the list partly filled.
        /// </summary>
        public void FillEntryList() {
            listViewSummaryEntries.Items.Clear();
            if (dfd == null) {
                return;
            }
            Cursor savedCursor = this.Cursor;
            try {
                // New arrays for each scan, sized to the entry collection so that one entryIndex
                // addresses both of them and the entry.
                baseCounts = new long[drb.EntryCollection.Count];
                emptyCounts = new long[drb.EntryCollection.Count];
                // Clears earlier messages so the log covers only this scan.
                dlLog.RestartDataLog();
                foreach (DataRow dr in drb.DataTable.Rows) {
                    // The check object built from the row's serial pair and the row is reused for
                    // every entry of that row, with only its Entry swapped before each filter
                    // test.
                    RawSerialDetail dd = new RawSerialDetail((long)dr[1], (int)dr[2]); // SerialPrimary, SerialSecondary
                    DataRecordQuestionCheck dqc = new DataRecordQuestionCheck(DataEditChecks.None, null, dd, dr, dlLog);
                    for (int entryIndex = 0; entryIndex < drb.EntryCollection.Count; entryIndex++) {
                        Entry entryQV;
                        entryQV = drb.EntryCollection[entryIndex];
                        dqc.Entry = entryQV;
                        int iColumnOld = drb.ColumnsInData[entryIndex];
                        // Only entries mapped to a data column above 1 are counted; all other
                        // entries keep zero counts.
                        if (iColumnOld > 1) { // Should always be > 0
                            DataLogItemTypes dlit = DataLogItemTypes.None;
                            switch (entryQV.EntryType) {
                                // For Logic, DBNull adds to neither count, true adds to base and
                                // false adds to empty. Example: rows true, true, false and null
                                // give base 2 and empty 1.
                                case EntryTypes.Logic: {
                                        if (dr[iColumnOld] == System.DBNull.Value) {
                                            break;
                                        }
                                        // Boolean is true if present and true
                                        if ((bool)dr[iColumnOld]) {
                                            baseCounts[entryIndex]++;
                                        }
                                        else {
                                            emptyCounts[entryIndex]++;
                                        }
                                        break;
                                    }

                                case EntryTypes.Variable:
                                case EntryTypes.Question: {
                                        // A row excluded by the entry's filter is left out of both
                                        // counts. Every other row adds to base, and if its cell is
                                        // empty it also adds to empty. Example: 10 rows, 2
                                        // filtered out, and 3 blanks among the rest give base 8
                                        // and empty 3.
                                        if (drb.IsFiltered(dqc, ref dlit)) {
                                            // Do not log this, expected, not error
                                        }
                                        else {
                                            baseCounts[entryIndex]++;
                                            if (dr[iColumnOld] == System.DBNull.Value) {
                                                // Nothing present
                                                emptyCounts[entryIndex]++;
                                            }
                                        }
                                        break;
                                    }

                                // Other entry types are not counted.
                                default: {
                                        break;
                                    }
                            }
                        }
                    }
                }
                // A window opens only when something was logged; it is owned by this form, so it
                // closes and minimises along with it.
                if (dlLog.HasContents) {
                    FormDataLog frmDL = new FormDataLog(mainClass, dlLog);
                    this.AddOwnedForm(frmDL);
                    frmDL.Show();
                }
                // Second pass: builds one list row per entry from the counts just made.
                for (int entryIndex = 0; entryIndex < drb.EntryCollection.Count; entryIndex++) {
                    Entry entryQV = drb.EntryCollection[entryIndex];
                    // Names are compared ignoring case. Entries not in the selection are skipped,
                    // but their counts stay in the arrays.
                    if (elicSelected != null) {
                        bool entryFound = false;
                        foreach (EntryListInfo eli in elicSelected) {
                            if (string.Compare(eli.EntryGet.Name, entryQV.Name, true) == 0) {
                                entryFound = true;
                                break;
                            }
                        }
                        if (!entryFound) {
                            continue;
                        }
                    }
                    ListViewItem lvi = new ListViewItem(entryQV.Name);
                    // Tag keeps the index into drb.EntryCollection, which stays correct when
                    // selected-only mode hides rows; FillAnswerList, GetAnalysisFlags and
                    // SetAnalysisFlags all read it.
                    lvi.Tag = entryIndex;
                    // A base is shown only for the types the first pass counts, and an empty count
                    // of zero shows as blank rather than 0.
                    if (entryQV.EntryType == EntryTypes.Logic || entryQV.EntryType == EntryTypes.Question || entryQV.EntryType == EntryTypes.Variable) {
                        lvi.SubItems.Add(baseCounts[entryIndex].ToString());
                    }
                    else {
                        lvi.SubItems.Add("");
                    }
                    if (emptyCounts[entryIndex] > 0) {
                        lvi.SubItems.Add(emptyCounts[entryIndex].ToString());
                    }
                    else {
                        lvi.SubItems.Add("");
                    }
                    lvi.SubItems.Add(entryQV.Text);
                    listViewSummaryEntries.Items.Add(lvi);
                }
                // Selecting the first row raises SelectedIndexChanged, which already refreshes;
                // the explicit calls below also cover an empty list, where no selection event
                // fires.
                if (listViewSummaryEntries.Items.Count > 0) {
                    listViewSummaryEntries.Items[0].Selected = true;
                }
                GetAnalysisFlags();
                FillAnswerList();
            } catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                this.Cursor = savedCursor;
            }
        }

        /// <summary>
        /// Lists one row per distinct answer of the single selected entry, showing count, percent
        /// and answer text. A Logic entry gets a single true row; questions and variables are
        /// tallied by answer type through GetColumnLongs, GetColumnDoubles or GetColumnStrings.
        /// Nothing is listed when zero or several entries are selected, or when the entry has no
        /// data column.
        /// </summary>
        public void FillAnswerList() {
            // Fill the right-hand list of answers to the selected entry
            listViewSummaryAnswers.Items.Clear();
            if (dfd == null) {
                return;
            }
            Cursor savedCursor = this.Cursor;
            try {
                // Cleared first so that the label stays blank on every early return.
                labelEntryShowing.Text = "";
                if (listViewSummaryEntries.SelectedItems.Count != 1) {
                    return; // Clicking column header does this
                }
                // Item Tag is entry index
                int entryIndex = (int)(listViewSummaryEntries.SelectedItems[0].Tag);
                // Index of the entry's column in the data table
                int column = drb.ColumnsInData[entryIndex];
                // Same column rule as the count pass in FillEntryList.
                if (column <= 1) {
                    return;
                }
                Entry entryQV = drb.EntryCollection[entryIndex];
                labelEntryShowing.Text = entryQV.Name;
                if (entryQV.EntryType == EntryTypes.Logic) {
                    // Gives the share of true among non-null values: base 30 and empty 10 give a
                    // total of 40 and 75.0%. No percent is shown when base is 0, which also avoids
                    // dividing by a zero total.
                    long total = emptyCounts[entryIndex] + baseCounts[entryIndex];
                    ListViewItem lvi = new ListViewItem(baseCounts[entryIndex].ToString());
                    if (baseCounts[entryIndex] > 0) {
                        double dPercent = ((double)baseCounts[entryIndex]) / total;
                        lvi.SubItems.Add(dPercent.ToString("0.0%"));
                    }
                    else {
                        lvi.SubItems.Add("");
                    }
                    lvi.SubItems.Add(AllTexts.INF_Logic_True);
                    listViewSummaryAnswers.Items.Add(lvi);
                }
                else if (entryQV.IsQuestionOrVariable) {
                    QueVarEntry qve = entryQV as QueVarEntry;
                    switch (qve.AnswerType) {
                        case AnswerType.Int:
                        case AnswerType.Multi: {
                                // Here the percent is over the entry's base count, not over the
                                // total of answers. Non-cumulative: counts 5, 3 and 2 with base 10
                                // show 50.0%, 30.0% and 20.0%; cumulative shows 50.0%, 80.0% and
                                // 100.0%. Because one Multi cell can hold several answers, the
                                // counts can add up to more than the base.
                                long cumulativeCount = 0;
                                foreach (ListLongCount llc in GetColumnLongs(qve, column)) {
                                    // For zero-suppressed entries, the zero rows seeded from the
                                    // response list are skipped and add nothing to the running
                                    // total.
                                    if (qve.ZeroSuppress && llc.Count == 0) {
                                        continue;
                                    }
                                    if (qve.PercentCumulative) {
                                        cumulativeCount += llc.Count;
                                    }
                                    else {
                                        cumulativeCount = llc.Count;
                                    }
                                    ListViewItem lvi = new ListViewItem(llc.Count.ToString());
                                    // A zero count gets a blank percent, even in cumulative mode.
                                    if (baseCounts[entryIndex] > 0 && llc.Count > 0) {
                                        double dPercent = ((double)cumulativeCount) / (double)baseCounts[entryIndex];
                                        lvi.SubItems.Add(dPercent.ToString("0.0%"));
                                    }
                                    else {
                                        lvi.SubItems.Add("");
                                    }
                                    // The answer number is looked up in the entry's response list;
                                    // a number that occurs in the data but not in the list shows
                                    // the unknown-entry text.
                                    int answerIndex = qve.ResponseList.FindIndexOfNumber((int)llc.Identifier);
                                    if (answerIndex >= 0) {
                                        if (qve.EntryType == EntryTypes.Question) {
                                            lvi.SubItems.Add(((QuestionResponse)qve.ResponseList[answerIndex]).KeyAndText);
                                        }
                                        else {
                                            lvi.SubItems.Add(((VariableResponse)qve.ResponseList[answerIndex]).NumberAndText);
                                        }
                                    }
                                    else {
                                        lvi.SubItems.Add(AllTexts.INF_Entry_Unknown);
                                    }
                                    listViewSummaryAnswers.Items.Add(lvi);
                                }
                                break;
                            }
                        case AnswerType.Date: 
                        case AnswerType.Time: 
                        case AnswerType.YN: {
                                // These types use the total of all tallied values as the
                                // denominator instead of the base, so the non-cumulative
                                // percentages of one entry add up to 100%. ZeroSuppress is not
                                // applied, and when grandTotal is 0 the percent cell is left out.
                                ListLongCountCollection llcc = GetColumnLongs(qve, column);
                                long grandTotal = llcc.TotalCount();
                                long cumulativeCount = 0;
                                foreach (ListLongCount llc in llcc) {
                                    if (qve.PercentCumulative) {
                                        cumulativeCount += llc.Count;
                                    }
                                    else {
                                        cumulativeCount = llc.Count;
                                    }
                                    ListViewItem lvi = new ListViewItem(llc.Count.ToString());
                                    if (grandTotal > 0) {
                                        double dPercent = ((double)cumulativeCount) / (double)grandTotal;
                                        lvi.SubItems.Add(dPercent.ToString("0.0%"));
                                    }
                                    // YN shows the stored number itself; Date and Time turn the
                                    // packed long key back into a DateTime and show it in short
                                    // format.
                                    if (qve.AnswerType == AnswerType.YN) {
                                        lvi.SubItems.Add(llc.Identifier.ToString());
                                    }
                                    if (qve.AnswerType == AnswerType.Date) {
                                        DateTime dtOut;
                                        DataConvertDT.YYYYMMDDToDateTime(llc.Identifier, out dtOut);
                                        lvi.SubItems.Add(dtOut.ToShortDateString());
                                    }
                                    if (qve.AnswerType == AnswerType.Time) {
                                        DateTime dtOut;
                                        DataConvertDT.HHMMSSToDateTime(llc.Identifier, out dtOut);
                                        lvi.SubItems.Add(dtOut.ToShortTimeString());
                                    }
                                    listViewSummaryAnswers.Items.Add(lvi);
                                }
                                break;
                            }
                        // Each value grouped by HashtableDoubleCount becomes one row, with the
                        // value itself as text; the percent is over all non-null values.
                        case AnswerType.Float: {
                                ListDoubleCountCollection ldcc = GetColumnDoubles(column);
                                long grandTotal = ldcc.TotalCount();
                                long cumulativeCount = 0;
                                foreach (ListDoubleCount ldc in ldcc) {
                                    if (qve.PercentCumulative) {
                                        cumulativeCount += ldc.Count;
                                    }
                                    else {
                                        cumulativeCount = ldc.Count;
                                    }
                                    ListViewItem lvi = new ListViewItem(ldc.Count.ToString());
                                    if (grandTotal > 0) {
                                        double dPercent = ((double)cumulativeCount) / (double)grandTotal;
                                        lvi.SubItems.Add(dPercent.ToString("0.0%"));
                                    }
                                    lvi.SubItems.Add(ldc.Identifier.ToString());
                                    listViewSummaryAnswers.Items.Add(lvi);
                                }
                                break;
                            }
                        // Same pattern for text, with the string itself as the answer text.
                        case AnswerType.Text: {
                                // Strings
                                ListStringCountCollection lscc = GetColumnStrings(column);
                                long grandTotal = lscc.TotalCount();
                                long cumulativeCount = 0;
                                foreach (ListStringCount lsc in lscc) {
                                    if (qve.PercentCumulative) {
                                        cumulativeCount += lsc.Count;
                                    }
                                    else {
                                        cumulativeCount = lsc.Count;
                                    }
                                    ListViewItem lvi = new ListViewItem(lsc.Count.ToString());
                                    if (grandTotal > 0) {
                                        double dPercent = ((double)cumulativeCount) / (double)grandTotal;
                                        lvi.SubItems.Add(dPercent.ToString("0.0%"));
                                    }
                                    lvi.SubItems.Add(lsc.Identifier);
                                    listViewSummaryAnswers.Items.Add(lvi);
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                this.Cursor = savedCursor;
            }
        }

        // QV was verified, column is OK. Returns valid result, maybe empty
        private ListLongCountCollection GetColumnLongs(QueVarEntry qve, int column) {
            // Tallies one column under long keys. When the entry has a response list with at least
            // one response, every response number is first seeded with count 0 so that unanswered
            // responses still get a row. DBNull cells are skipped. Int cells are unboxed as int
            // and YN cells as long, so the column's stored type has to match, or the cast throws.
            HashtableLongCount h = new HashtableLongCount();
            if (qve.HasResponseFromList && qve.HasOnePlusResponses) {
                // Those with no data will stay listed with count of zero in the answer panel
                foreach (Response r in qve.ResponseList) {
                    // IncludeOrAdd is used both to create these zero-count keys and, below, to add
                    // 1 per occurrence.
                    h.IncludeOrAdd(new ListLongCount(r.ResponseNumber, 0));
                }
            }
            foreach (DataRow dr in drb.DataTable.Rows) {
                if (dr[column] != System.DBNull.Value) {
                    if (qve.AnswerType == AnswerType.Int) {
                        h.IncludeOrAdd(new ListLongCount((int)dr[column], 1));
                    }
                    else if (qve.AnswerType == AnswerType.Multi) {
                        // Each Multi cell is a string parsed into response numbers, each adding 1;
                        // a null parse result counts nothing for that row.
                        int[] responses = DataConvert.GetMultiIntFromDataQuick((string)dr[column]);
                        if (responses != null) {
                            foreach (int selectedResponse in responses) {
                                h.IncludeOrAdd(new ListLongCount(selectedResponse, 1));
                            }
                        }
                    }
                    else if (qve.AnswerType == AnswerType.YN) {
                        h.IncludeOrAdd(new ListLongCount((long)dr[column], 1));
                    }
                    else if (qve.AnswerType == AnswerType.Date) {
                        // Date and Time values become long keys so that they can share the long
                        // tally; FillAnswerList and MakeSummaryReport convert them back.
                        long lYYYYMMDD = DataConvertDT.DateTimeToYYYYMMDD((DateTime)dr[column]);
                        h.IncludeOrAdd(new ListLongCount(lYYYYMMDD, 1));
                    }
                    else if (qve.AnswerType == AnswerType.Time) {
                        long lHHMMSS = DataConvertDT.DateTimeToHHMMSS((DateTime)dr[column]);
                        h.IncludeOrAdd(new ListLongCount(lHHMMSS, 1));
                    }
                }
            }
            return new ListLongCountCollection(h);
        }

        // QV was verified, column is OK
        private ListDoubleCountCollection GetColumnDoubles(int column) {
            // Counts each non-null cell under its double value; a cell that does not hold a boxed
            // double makes the unbox throw.
            HashtableDoubleCount h = new HashtableDoubleCount();
            foreach (DataRow dr in drb.DataTable.Rows) {
                if (dr[column] != System.DBNull.Value) {
                    h.IncludeOrAdd(new ListDoubleCount((double)dr[column], 1));
                }
            }
            return new ListDoubleCountCollection(h);
        }

        // QV was verified, column is OK
        private ListStringCountCollection GetColumnStrings(int column) {
            // Counts each non-null cell under its string value.
            HashtableStringCount h = new HashtableStringCount();
            foreach (DataRow dr in drb.DataTable.Rows) {
                if (dr[column] != System.DBNull.Value) {
                    h.IncludeOrAdd(new ListStringCount((string)dr[column], 1));
                }
            }
            return new ListStringCountCollection(h, true);
        }

        // Set or reset summary check boxes based on current options in selected entries
        // Checkbox checked if all entries have the option set, unchecked if none, indeterminate if mixed
        private void GetAnalysisFlags() {
            // Example: with three selected questions of which two are zero-suppressed, zeroCount 2
            // is neither 3 nor 0, so the box becomes Indeterminate. With no question or variable
            // selected, both boxes become Indeterminate.
            gettingAnalysisFlags = true;
            try {
                int questionVariableCount = 0;
                int zeroCount = 0;
                int percentCount = 0;
                foreach (ListViewItem lvi in listViewSummaryEntries.SelectedItems) {
                    // Entry array index
                    int entryIndex = (int)lvi.Tag;
                    Entry entryQVDE = drb.EntryCollection[entryIndex];
                    if (entryQVDE.EntryType == EntryTypes.Question || entryQVDE.EntryType == EntryTypes.Variable) {
                        ++questionVariableCount;
                        QueVarEntry qve = entryQVDE as QueVarEntry;
                        if (qve.ZeroSuppress) { ++zeroCount; }
                        if (qve.PercentCumulative) { ++percentCount; }
                    }
                }
                if (questionVariableCount > 0 &&  zeroCount == questionVariableCount) {
                    checkBoxZero.CheckState = CheckState.Checked;
                } else if (questionVariableCount > 0 && zeroCount == 0) {
                    checkBoxZero.CheckState = CheckState.Unchecked;
                } else {
                    checkBoxZero.CheckState = CheckState.Indeterminate;
                }
                if (questionVariableCount > 0 && percentCount == questionVariableCount) {
                    checkBoxPercentCumulative.CheckState = CheckState.Checked;
                } else if (questionVariableCount > 0 && percentCount == 0) {
                    checkBoxPercentCumulative.CheckState = CheckState.Unchecked;
                } else {
                    checkBoxPercentCumulative.CheckState = CheckState.Indeterminate;
                }
            }
            finally {
                // Reset in finally so that an exception cannot leave the CheckedChanged handlers
                // ignoring user clicks.
                gettingAnalysisFlags = false;
            }
        }

        // Set flags in Entries based on these check boxes.
        private void SetAnalysisFlags(CheckBox cbChanged) {
            // Only the flag of the box that changed is written, so the other flag keeps each
            // entry's own value. Indeterminate leaves entries unchanged. An entry is written only
            // when its value differs, and only then is the change copied to the project entry.
            if (listViewSummaryEntries.SelectedItems.Count <= 0) { return; }
            foreach (ListViewItem lvi in listViewSummaryEntries.SelectedItems) {
                // Entry array index
                int entryIndex = (int)lvi.Tag;
                Entry entryQVDE = drb.EntryCollection[entryIndex];
                if (entryQVDE.EntryType == EntryTypes.Question || entryQVDE.EntryType == EntryTypes.Variable) {
                    bool hasChanged = false;
                    QueVarEntry qve = entryQVDE as QueVarEntry;
                    if (cbChanged == checkBoxZero) {
                        if (checkBoxZero.CheckState == CheckState.Checked && !qve.ZeroSuppress) {
                            qve.ZeroSuppress = true;
                            hasChanged = true;
                        }
                        else  if (checkBoxZero.CheckState == CheckState.Unchecked && qve.ZeroSuppress) {
                            qve.ZeroSuppress = false;
                            hasChanged = true;
                        }
                    }
                    if (cbChanged == checkBoxPercentCumulative) {
                        if (checkBoxPercentCumulative.CheckState == CheckState.Checked && !qve.PercentCumulative) {
                            qve.PercentCumulative = true;
                            hasChanged = true;
                        }
                        else if (checkBoxPercentCumulative.CheckState == CheckState.Unchecked && qve.PercentCumulative) {
                            qve.PercentCumulative = false;
                            hasChanged = true;
                        }
                    }
                    if (hasChanged) {
                        // Find Base entry
                        int indexBase1 = pdMain.Pdp.EntryFindEntryBase1(entryQVDE.Name, drb.EntryCollection.IndexOf(entryQVDE));
                        if (indexBase1 > 0) {
                            Entry entryQDEBase = pdMain.Pdp.Entries[indexBase1 - 1];
                            if (entryQDEBase.EntryType == entryQVDE.EntryType && entryQDEBase.AnswerType == entryQVDE.AnswerType) {
                                QueVarEntry qveBase = pdMain.Pdp.Entries[indexBase1 - 1] as QueVarEntry;
                                qveBase.ZeroSuppress = qve.ZeroSuppress;
                                qveBase.PercentCumulative = qve.PercentCumulative;
                                CompanionTools.EntryHasBeenChanged(pdMain, this, qveBase);
                            }
                        }
                    }
                }
            }
        }

        // Save the report through the report output form
        private void DataSummarySave() {
            // Passes sr to FormReportOut as a Save request and shows that form modally under a
            // wait cursor; MakeSummaryReport has to have built sr first.
            try {
                ReportDetails rdDetails = new ReportDetails();
                rdDetails.ClassObjectToReport = sr;
                rdDetails.rt = ReportType.Save;

                Cursor savedCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try {
                    FormReportOut formRQ = new FormReportOut(mainClass, pdMain, rdDetails);
                    formRQ.ShowDialog();
                }
                catch (Exception err) {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally {
                    this.Cursor = savedCursor;
                }
            }
            catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Copy to clipboard in an Excel-compatible format
        // Unicode text like \tBase\t...
        private void DataSummaryCopy() {
            // Writes tab-separated text in four columns, blank, count, percent and text, where
            // lines of three tabs act as blank spacer rows. The encoding is UTF-16 little-endian
            // without a byte order mark, which matches DataFormats.UnicodeText.
            try {
                MemoryStream memoryStreamInput = new MemoryStream();
                StreamWriter sw = new StreamWriter(memoryStreamInput, new System.Text.UnicodeEncoding(false, false));
                try {
                    sw.Write(HandleSpread.TextToColumn(sr.sTitle));
                    sw.Write("\t");
                    sw.Write("\t");
                    sw.Write("\t");
                    sw.WriteLine();
                    foreach (SummaryReportEntry srec in sr.srec) {
                        sw.Write("\t");
                        sw.Write("\t");
                        sw.Write("\t");
                        sw.WriteLine();
                        // Name, perhaps QuestionText or QVText
                        sw.Write(HandleSpread.TextToColumn(srec.sNameAndText));
                        sw.Write("\t");
                        sw.Write("\t");
                        sw.Write("\t");
                        sw.WriteLine();
                        sw.Write("\t");
                        sw.Write("\t");
                        sw.Write("\t");
                        sw.WriteLine();
                        // Base rows carry no percent. Empty and answer rows show a percent only
                        // for non-zero counts, using a format that keeps more decimals than the
                        // 0.0% shown on screen.
                        if (srec.srrBase != null) {
                            // Base
                            sw.Write("\t");
                            sw.Write(srec.srrBase.count.ToString());
                            sw.Write("\t");
                            sw.Write("\t");
                            sw.Write(srec.srrBase.sText);
                            sw.WriteLine();
                        }
                        if (srec.srrEmpty != null) {
                            // Empty
                            sw.Write("\t");
                            sw.Write(srec.srrEmpty.count.ToString());
                            sw.Write("\t");
                            if (srec.srrEmpty.count > 0) {
                                sw.Write(srec.srrEmpty.fraction.ToString("0.0##########%"));
                            }
                            sw.Write("\t");
                            sw.Write(srec.srrEmpty.sText);
                            sw.WriteLine();
                        }
                        if (srec.srrc != null) {
                            sw.Write("\t");
                            sw.Write("\t");
                            sw.Write("\t");
                            sw.WriteLine();
                            foreach (SummaryReportRow srr in srec.srrc) {
                                // Count
                                sw.Write("\t");
                                sw.Write(srr.count.ToString());
                                sw.Write("\t");
                                if (srr.count > 0) {
                                    sw.Write(srr.fraction.ToString("0.0##########%"));
                                }
                                sw.Write("\t");
                                sw.Write(srr.sText);
                                sw.WriteLine();
                            }
                        }
                    }
                }
                catch (Exception err) {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Reached even after a write error was reported, so whatever was written so far is
                // still flushed and put on the clipboard.
                sw.Flush();
                DataObject dobj = new DataObject();
                dobj.SetData(DataFormats.UnicodeText, memoryStreamInput);
                // Passing true keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject(dobj, true);
            }
            catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Make report class, used for writing data in any destination
        private void MakeSummaryReport() {
            // Rebuilds sr, in collection order, for every entry that has a data column and passes
            // the selected-only filter, using the counts of the last FillEntryList and fresh
            // tallies of each column. Logic entries get only a base row with the true count and no
            // text. Questions and variables get a base row, an empty row when both counts are
            // non-zero, and one row per tallied answer. Errors are shown and can leave sr partly
            // built.
            try {
                string sBase = AllTexts.INF_Table_Base;
                string sEmpty = AllTexts.INF_Table_Empty;
                sr = new SummaryReport();
                sr.sTitle = textBoxTitle.Text;
                for (int entryIndex = 0; entryIndex < drb.EntryCollection.Count; entryIndex++) {
                    Entry entry = drb.EntryCollection[entryIndex];
                    int iColumnOld = drb.ColumnsInData[entryIndex];
                    if (iColumnOld > 1) { // Should always be > 0
                        if (elicSelected != null) {
                            bool entryFound = false;
                            foreach (EntryListInfo eli in elicSelected) {
                                if (string.Compare(eli.EntryGet.Name, entry.Name, true) == 0) {
                                    entryFound = true;
                                    break;
                                }
                            }
                            if (!entryFound) {
                                continue;
                            }
                        }
                        SummaryReportEntry srec = new SummaryReportEntry();
                        srec.sNameAndText = entry.NameAndText;
                        switch (entry.EntryType) {
                            case EntryTypes.Logic: {
                                    srec.srrBase = new SummaryReportRow();
                                    srec.srrBase.count = baseCounts[entryIndex];
									break;
                                }

                            case EntryTypes.Variable:
                            case EntryTypes.Question: {
                                    QueVarEntry qv = entry as QueVarEntry;
                                    // Base
                                    srec.srrBase = new SummaryReportRow();
                                    srec.srrBase.count = baseCounts[entryIndex];
                                    srec.srrBase.sText = sBase;
                                    // Empty
                                    if (baseCounts[entryIndex] > 0 && emptyCounts[entryIndex] > 0) {
                                        srec.srrEmpty = new SummaryReportRow();
                                        srec.srrEmpty.count = emptyCounts[entryIndex];
                                        // The empty fraction is taken over the base: base 40 and
                                        // empty 4 give 0.1, shown as 10.0%.
                                        srec.srrEmpty.fraction = ((double)emptyCounts[entryIndex]) / (double)baseCounts[entryIndex];
                                        srec.srrEmpty.percent = srec.srrEmpty.fraction.ToString("0.0%");
                                        srec.srrEmpty.sText = sEmpty;
                                    }
                                    // Reset for each entry; Int and Multi divide by the base
                                    // instead, so they do not use grandTotal.
                                    long grandTotal = 0;
                                    long cumulativeCount = 0;
                                    switch (qv.AnswerType) {
                                        case AnswerType.Int:
                                        case AnswerType.Multi: {
                                                srec.srrc = new SummaryReportRowCollection();
                                                foreach (ListLongCount llc in GetColumnLongs(qv, iColumnOld)) {
                                                    // Same rules as in FillAnswerList: zero rows are
                                                    // dropped when suppressed, the percent is over the
                                                    // base, and the answer text comes from the response
                                                    // list.
                                                    if (qv.ZeroSuppress && llc.Count == 0) {
                                                        continue;
                                                    }
                                                    if (qv.PercentCumulative) {
                                                        cumulativeCount += llc.Count;
                                                    }
                                                    else {
                                                        cumulativeCount = llc.Count;
                                                    }
                                                    SummaryReportRow srr = new SummaryReportRow();
                                                    srr.count = llc.Count;
                                                    if (baseCounts[entryIndex] > 0 && llc.Count > 0) {
                                                        srr.fraction = ((double)cumulativeCount) / (double)baseCounts[entryIndex];
                                                        srr.percent = srr.fraction.ToString("0.0%");
                                                    }
                                                    int answerIndex = qv.ResponseList.FindIndexOfNumber((int)llc.Identifier);
                                                    if (answerIndex >= 0) {
                                                        if (qv.EntryType == EntryTypes.Question) {
                                                            srr.sText = ((QuestionResponse)qv.ResponseList[answerIndex]).KeyAndText;
                                                        }
                                                        else {
                                                            srr.sText = ((VariableResponse)qv.ResponseList[answerIndex]).NumberAndText;
                                                        }
                                                    }
                                                    else {
                                                        srr.sText = AllTexts.INF_Entry_Unknown;
                                                    }
                                                    srec.srrc.Add(srr);
                                                }
                                                break;
                                            }
                                        case AnswerType.Date: 
                                        case AnswerType.Time: 
                                        case AnswerType.YN: {
                                                srec.srrc = new SummaryReportRowCollection();
                                                ListLongCountCollection llcc = GetColumnLongs(qv, iColumnOld);
                                                grandTotal = llcc.TotalCount();
                                                cumulativeCount = 0;
                                                foreach (ListLongCount llc in llcc) {
                                                    if (qv.PercentCumulative) {
                                                        cumulativeCount += llc.Count;
                                                    }
                                                    else {
                                                        cumulativeCount = llc.Count;
                                                    }
                                                    SummaryReportRow srr = new SummaryReportRow();
                                                    srr.count = llc.Count;
                                                    // Unlike the answer list, rows with a zero count get
                                                    // no percent here, so fraction and percent keep
                                                    // their default values.
                                                    if (grandTotal > 0 && llc.Count > 0) {
                                                        srr.fraction = ((double)cumulativeCount) / (double)grandTotal;
                                                        srr.percent = srr.fraction.ToString("0.0%");
                                                    }
                                                    if (qv.AnswerType == AnswerType.YN) {
                                                        srr.sText = llc.Identifier.ToString();
                                                    }
                                                    else if (qv.AnswerType == AnswerType.Date) {
                                                        DateTime dtOut;
                                                        DataConvertDT.YYYYMMDDToDateTime(llc.Identifier, out dtOut);
                                                        srr.sText = dtOut.ToShortDateString();
                                                    }
                                                    else if (qv.AnswerType == AnswerType.Time) {
                                                        DateTime dtOut;
                                                        DataConvertDT.HHMMSSToDateTime(llc.Identifier, out dtOut);
                                                        srr.sText = dtOut.ToShortTimeString();
                                                    }
                                                    srec.srrc.Add(srr);
                                                }
                                                break;
                                            }
                                        case AnswerType.Float: {
                                                srec.srrc = new SummaryReportRowCollection();
                                                ListDoubleCountCollection ldcc = GetColumnDoubles(iColumnOld);
                                                grandTotal = ldcc.TotalCount();
                                                cumulativeCount = 0;
                                                foreach (ListDoubleCount ldc in ldcc) {
                                                    if (qv.PercentCumulative) {
                                                        cumulativeCount += ldc.Count;
                                                    }
                                                    else {
                                                        cumulativeCount = ldc.Count;
                                                    }
                                                    SummaryReportRow srr = new SummaryReportRow();
                                                    srr.count = ldc.Count;
                                                    if (grandTotal > 0 && ldc.Count > 0) {
                                                        srr.fraction = ((double)cumulativeCount) / (double)grandTotal;
                                                        srr.percent = srr.fraction.ToString("0.0%");
                                                    }
                                                    srr.sText = ldc.Identifier.ToString();
                                                    srec.srrc.Add(srr);
                                                }
                                                break;
                                            }
                                        case AnswerType.Text: {
                                                // Strings
                                                srec.srrc = new SummaryReportRowCollection();
                                                ListStringCountCollection lscc = GetColumnStrings(iColumnOld);
                                                grandTotal = lscc.TotalCount();
                                                cumulativeCount = 0;
                                                foreach (ListStringCount lsc in lscc) {
                                                    if (qv.PercentCumulative) {
                                                        cumulativeCount += lsc.Count;
                                                    }
                                                    else {
                                                        cumulativeCount = lsc.Count;
                                                    }
                                                    SummaryReportRow srr = new SummaryReportRow();
                                                    srr.count = lsc.Count;
                                                    if (grandTotal > 0 && lsc.Count > 0) {
                                                        srr.fraction = ((double)cumulativeCount) / (double)grandTotal;
                                                        srr.percent = srr.fraction.ToString("0.0%");
                                                    }
                                                    srr.sText = lsc.Identifier;
                                                    srec.srrc.Add(srr);
                                                }
                                                break;
                                            }
                                    }
                                    break;
                                }

                            default: {
                                    break;
                                }
                        }
                        sr.srec.Add(srec);
                    }
                }
            }
            catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Calls Windows standard font selection dialog
        private void DataSummaryFont() {
            // The chosen font stays in the dialog until DataSummaryPrint reads it.
            fontDialogSummary.ShowDialog();
        }

        // Print the summary report
        private void DataSummaryPrint() {
            // Page settings are applied before the dialog so that it can show them, and printing
            // starts only after OK. Margins are in hundredths of an inch. Pagination restarts at
            // the first entry with its heading still to be printed.
            ppd = new PrintProgressDetails(fontDialogSummary.Font);
            printDocumentSummary.DefaultPageSettings.Landscape = false;
            printDocumentSummary.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(50, 50, 50, 50);

            if (printDialogSummary.ShowDialog() != DialogResult.OK) {
                return;
            }
            ppd.PageNext = 1;
            indexEntryNext = 0;
            indexItemNext = -1;
            printDocumentSummary.Print();
        }

        // Print on each page as necessary
        private void printDocumentSummary_PrintPage(object sender, PrintPageEventArgs ePage) {
            // PrintDocument calls this once per page. It lays out the title, then entry blocks and
            // answer rows from top to bottom, and stops at the first block or row that would pass
            // the bottom of the page, storing where to resume in indexEntryNext and indexItemNext.
            // Coordinates start at the margin because OriginAtMargins is set.
            ppd.GetPageInfo(ePage);

            // Widths, percentages except Separator
            float printWidth = ppd.WidthOfPage - ppd.WidthOfSeparator * 3;
            // If the separators are wider than the page, they are dropped so that the column
            // widths stay positive.
            if (printWidth <= 0) {
                ppd.WidthOfSeparator = 0;
                printWidth = ppd.WidthOfPage;
            }
            // The columns take 3, 10, 10, 2 and 75 percent of printWidth. Example: a page 700 wide
            // with separator 10 gives printWidth 670, and so xCount 30.1, xPercent 107.1 and xText
            // 197.5.
            float widthCount = printWidth * 3 / 100;
            float widthPercent = printWidth * 10 / 100;
            float widthText = printWidth * 10 / 100;
            float widthExtra = printWidth * 2 / 100;
            float widthString = printWidth * 75 / 100;

            float xLeft = 0;
            float xCount = xLeft + widthCount + ppd.WidthOfSeparator;
            float xPercent = xCount + widthPercent + ppd.WidthOfSeparator;
            float xText = xPercent + widthText + ppd.WidthOfSeparator + widthExtra;

            float yNow = 0;
            Font fontTitle = new Font(ppd.FontPrint, FontStyle.Italic);
            float heightTitle = ppd.TextHeight(fontTitle, ppd.WidthOfPage, sr.sTitle);
            heightTitle += ppd.HeightOfLine / 2;
            // The title is printed on every page, but only when it takes less than a quarter of
            // the page height; otherwise it is left off.
            if (heightTitle < (ppd.HeightOfPage / 4)) {
                ppd.PrintTextLeft(0, yNow, ppd.WidthOfPage, heightTitle, fontTitle, sr.sTitle);
                yNow += heightTitle;
            }

            int entryStart = this.indexEntryNext; int itemStart = this.indexItemNext;

            bool printingFinished = true;
            for (int entryIndex = entryStart; entryIndex < sr.srec.Count; entryIndex++) {
                SummaryReportEntry srec = sr.srec[entryIndex];
                // An itemStart below 0 means the entry's heading block still has to be printed;
                // its full height is measured first so that the block is never split across pages.
                if (itemStart < 0) {
                    float heightEntry = ppd.HeightOfLine / 2;
                    heightEntry += ppd.HeightOfHorizontal;
                    heightEntry += ppd.HeightOfLine / 2;
                    float heightCell = ppd.TextHeight(ppd.FontPrint, ppd.WidthOfPage, srec.sNameAndText);
                    heightEntry += heightCell;
                    heightEntry += ppd.HeightOfLine / 2;
                    float heightMax = 0;
                    if (srec.srrBase != null) {
                        heightMax = ppd.TextHeight(ppd.FontPrint, widthPercent, srec.srrBase.count.ToString());
                        heightMax = Math.Max(heightMax, ppd.TextHeight(ppd.FontPrint, widthText, srec.srrBase.percent));
                        heightMax = Math.Max(heightMax, ppd.TextHeight(ppd.FontPrint, widthString, srec.srrBase.sText));
                        heightEntry += heightMax;
                    }
                    float heightMax2 = 0;
                    if (srec.srrEmpty != null) {
                        heightMax2 = ppd.TextHeight(ppd.FontPrint, widthPercent, srec.srrEmpty.count.ToString());
                        heightMax2 = Math.Max(heightMax2, ppd.TextHeight(ppd.FontPrint, widthText, srec.srrEmpty.percent));
                        heightMax2 = Math.Max(heightMax2, ppd.TextHeight(ppd.FontPrint, widthString, srec.srrEmpty.sText));
                        heightEntry += heightMax2;
                    }
                    // An entry block that does not fit moves to the next page, unless it is the
                    // first on the page; then it prints anyway, so each page makes progress.
                    if (yNow + heightEntry > ppd.HeightOfPage && entryIndex > entryStart) {
                        this.indexEntryNext = entryIndex;
                        printingFinished = false;
                        break;
                    }
                    yNow += ppd.HeightOfLine / 2;
                    ppd.PrintHorizontalLine(yNow);
                    yNow += ppd.HeightOfHorizontal;
                    yNow += ppd.HeightOfLine / 2;

                    ppd.PrintTextLeft(xLeft, yNow, ppd.WidthOfPage, heightCell, ppd.FontPrint, srec.sNameAndText);
                    yNow += heightCell;
                    yNow += ppd.HeightOfLine / 2;

                    if (srec.srrBase != null) {
                        ppd.PrintTextRight(xCount, yNow, widthPercent, heightMax, ppd.FontPrint, srec.srrBase.count.ToString());
                        ppd.PrintTextRight(xPercent, yNow, widthText, heightMax, ppd.FontPrint, srec.srrBase.percent);
                        ppd.PrintTextLeft(xText, yNow, widthString, heightMax, ppd.FontPrint, srec.srrBase.sText);
                        yNow += heightMax;
                    }
                    if (srec.srrEmpty != null) {
                        ppd.PrintTextRight(xCount, yNow, widthPercent, heightMax, ppd.FontPrint, srec.srrEmpty.count.ToString());
                        ppd.PrintTextRight(xPercent, yNow, widthText, heightMax, ppd.FontPrint, srec.srrEmpty.percent);
                        ppd.PrintTextLeft(xText, yNow, widthString, heightMax, ppd.FontPrint, srec.srrEmpty.sText);
                        yNow += heightMax;
                    }
                    // Entries without answer rows, such as Logic ones, end after their heading
                    // block.
                    if (srec.srrc == null) {
                        itemStart = -1;
                        continue;
                    }
                    else {
                        itemStart = 0;
                    }
                }
                yNow += ppd.HeightOfLine / 2;
                for (int rowIndex = itemStart; rowIndex < srec.srrc.Count; rowIndex++) {
                    SummaryReportRow srr = srec.srrc[rowIndex];
                    float heightRow = ppd.TextHeight(ppd.FontPrint, widthPercent, srr.count.ToString());
                    heightRow = Math.Max(heightRow, ppd.TextHeight(ppd.FontPrint, widthText, srr.percent));
                    heightRow = Math.Max(heightRow, ppd.TextHeight(ppd.FontPrint, widthString, srr.sText));
                    // The same rule applies to rows: the first item on a page is always printed,
                    // so an oversized row cannot halt pagination.
                    if (yNow + heightRow > ppd.HeightOfPage) {
                        if (rowIndex > itemStart || entryIndex > entryStart) {
                            this.indexItemNext = rowIndex;
                            printingFinished = false;
                            break;
                        }
                    }
                    ppd.PrintTextRight(xCount, yNow, widthPercent, heightRow, ppd.FontPrint, srr.count.ToString());
                    ppd.PrintTextRight(xPercent, yNow, widthText, heightRow, ppd.FontPrint, srr.percent);
                    ppd.PrintTextLeft(xText, yNow, widthString, heightRow, ppd.FontPrint, srr.sText);
                    yNow += heightRow;
                }
                // On a row break the entry index is stored too, so the next page resumes inside
                // this entry without repeating its heading.
                if (printingFinished == false) {
                    this.indexEntryNext = entryIndex;
                    break;
                }
                // Later entries on this page start with their heading.
                itemStart = -1;
            }
            // PrintDocument raises PrintPage again while HasMorePages is true.
            ePage.HasMorePages = !printingFinished;
        }

        #region File open and close
        // Call formDataOpen and messy DataFileDataList handling

        public void FileToReadOpen() {
            // Opens FormDataOpen without blocking, as a Summary read with a fresh dfdl, owned by
            // this form. The file arrives later through the DataOpenNewFile and DataOpenFinished
            // events, not through a return value.
            try {
                dfdl = new DataFileDataList();
                DataFileOptions dfo = new DataFileOptions();
                FormDataOpen formDO = new FormDataOpen(this.mainClass, this.pdMain, dfdl, DataReadRequest.Summary, dfo);
                this.AddOwnedForm(formDO);
                formDO.DataOpenNewFile += new FormDataOpen.DataOpenNewFileDelegate(this.formDO_DataOpenNewFile);
                formDO.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(this.formDO_DataOpenFinished);
                formDO.Show();
            }
            catch (Exception err) {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }

        // Stop using the current open file. Dead files get cleared too.
        private void StopUsingFile() {
            // Hands the file back through CompanionTools.StopUsingFile with false, then sets dfd
            // to null so later handlers treat the form as empty. ClearDead on the main file
            // collection runs even when no file was open.
            if (dfd != null) {
                CompanionTools.StopUsingFile(dfd, false);
                dfd = null;
            }
            mainClass.dfdc.ClearDead();
        }
        #endregion

        #region Report classes
        /// <summary>
        /// Report data not tied to an output; its title and entries are the object given to
        /// FormReportOut, and they are also read by copy and print.
        /// </summary>
        [Serializable]
        public class SummaryReport {
            public string sTitle;
            public SummaryReportEntryCollection srec;

            public SummaryReport() {
                srec = new SummaryReportEntryCollection();
            }
        }

        [Serializable]
        public class SummaryReportEntryCollection : System.Collections.ObjectModel.Collection<SummaryReportEntry> { }

        /// <summary>
        /// srrBase is null only for entries MakeSummaryReport leaves without rows, and srrEmpty is
        /// null unless both base and empty counts are non-zero. srrc is null for Logic entries and
        /// for any answer type the switch does not handle.
        /// </summary>
        [Serializable] 
        public class SummaryReportEntry {
            public string sNameAndText;
            public SummaryReportRow srrBase;
            public SummaryReportRow srrEmpty;
            public SummaryReportRowCollection srrc;
        }

        [Serializable]
        public class SummaryReportRowCollection : System.Collections.ObjectModel.Collection<SummaryReportRow> { }

        /// <summary>
        /// fraction holds the share as a number (0.1 for 10%) and percent holds its 0.0% text; both
        /// are set only for non-zero counts. sText is the label column.
        /// </summary>
        [Serializable]
        public class SummaryReportRow {
            public long count;
            public double fraction;
            public string percent;
            public string sText;
        }
        #endregion
    }
}
