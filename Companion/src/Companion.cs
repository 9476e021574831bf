/*
 * Starts the Windows Forms application and declares the state of its main window. Main sets up DPI
 * awareness and visual styles first, since both must happen before any window exists. It then
 * reads the command line, or the ClickOnce activation data when network deployed, and turns it
 * into a start option, a project path and an optional extra file. These three values go into the
 * Companion constructor, which builds the designer controls and stores them in fields. The rest of
 * the class is field declarations: working state for projects, licences, data files, list view
 * selection and dragging, then the designer's menus, toolbars, status bars and file dialogs.
 */
using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.IO.Packaging;
using System.Xml.Schema;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using A = DocumentFormat.OpenXml.Drawing;

namespace VeldaTro.Britenix.Program
{
	public partial class Companion : System.Windows.Forms.Form
	{
		internal ModuleList dsModuleList;
		internal FormatList dsFormatList;
		private LicenceDealerVersionCollection ldvc;

		public ProjectSettings psMain;
		internal string sProjectToOpen;
		internal string sProgramFolder;
		internal Entry entryInListViewHighlighted;
		internal int entryInListViewHighlightedBase1;
		internal DataFileDataCollection dfdc;
		internal LicenceInstallDetailsCollection lidc;
		internal bool readLicences;
		/// <summary>
		/// One shared Random instance avoids the repeated values that several instances created
		/// close together can give through time-based seeding; System.Random is not thread-safe, so
		/// calls on it belong on one thread.
		/// </summary>
		internal Random random;

		private WhyOpeningDataFile wodfInProgress;
		private StartCompanionOptions scoStart;
		private string strFullPathStart;
		/// <summary>
		/// Being readonly, this can only be assigned in the constructor, unlike the other two start
		/// values beside it.
		/// </summary>
		private readonly string strExtraFileStart;
		/// <summary>
		/// FileSystemWatcher raises its events on thread-pool threads unless SynchronizingObject is
		/// set, so any handler that touches controls must marshal to the UI thread; one save of a
		/// file can also raise several change events.
		/// </summary>
		private FileSystemWatcher fswQDF;
		private DateTime dtAskedReloadQDF;
		private bool isAskingReloadQDF;
		private System.Windows.Forms.ListViewItem lviEntryInListViewHighlighted;
		private listViewEntries_ItemSorter lveis;
		private EntrySelectionCriteria escMain;
		private bool inEntryList;
		private ProjectDistinct pdMain;
		private LicenceDetailsCollection ldc;
		private EntryLog elLicence;
		private BlockReplaceInfo briText;

		private string strHelpTopic;
		private DraggingType dragging;
		private Point draggingStartPoint;
		private Entry draggingEntry;
		private EntryCollection draggingEntryCollection;

		private DataFileDataList dfdlGeneral;
		private DataFileData dfdGeneral;
		private DataRecordBlock drbAnalysis;

		private bool noStop;

		#region Windows Form Designer generated code

		/// <summary>
		/// SetProcessDPIAware is exported by user32.dll only from Windows version 6 onward, so
		/// calling it on older systems would fail with EntryPointNotFoundException; Main guards the
		/// call with a version check for that reason.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool SetProcessDPIAware();

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for OLE features such as the clipboard,
		/// drag and drop and the common file dialogs, all of which this form uses.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            // With no arguments these defaults stand: the form gets OpenProject with a null path
            // and a null extra file.
            string strFullPath = null;
            string strExtraFile = null;
            StartCompanionOptions sco = StartCompanionOptions.OpenProject;

            // DPI awareness must be declared before the first window is created, otherwise Windows
            // may already be scaling the process as DPI-unaware.
            if (Environment.OSVersion.Version.Major >= 6)
			{
				SetProcessDPIAware();
			}

			// SetCompatibleTextRenderingDefault throws InvalidOperationException if any window has
			// been created, so both calls must stay ahead of the form's construction.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			try
			{
				// A ClickOnce network-deployed application does not get its command line through
				// args; a file opened through an association arrives instead in the activation
				// data, as a URI.
				if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
				{
					// ActivationData is null when no data was passed, so it is replaced with an
					// empty array to keep the later Length checks valid.
					args = AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData;
					if (args == null)
						args = new string[0];
					if (args.Length != 0)
					{
						string path = new Uri(args[0]).LocalPath;
						// A URI ending in "application", such as the address of a ClickOnce
						// deployment manifest, names no file to open, so it is dropped and the
						// start proceeds as if no argument had been given. EndsWith here is
						// case-sensitive.
						if (path.EndsWith("application"))
							args = new string[0];
						else
							args[0] = path; 
					}
				}
			}
			catch (System.Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (args.Length != 0)
			{
				// string.Copy makes a separate string instance with the same characters as the
				// first argument.
				strFullPath = string.Copy(args[0]);
			}
            // Worked case: arguments "proj.x /EXPORT out.y" give Export, "proj.x" and "out.y";
            // arguments "proj.x /other out.y" leave OpenProject and ignore everything after the
            // path.
            if (args.Length > 1)
            {
                // The third argument of string.Compare turns on case-insensitive matching, so
                // "/Export" and "/EXPORT" both select the export start.
                if (string.Compare(args[1], "/export", true) == 0)
                {
                    sco = StartCompanionOptions.Export;
                    if (args.Length > 2)
                        strExtraFile = args[2];
                }
			}

			// Application.Run shows the form and blocks, running the message loop until that form
			// closes; Main returns only after that.
			Application.Run(new Companion(sco, strFullPath, strExtraFile));
        }

        /// <summary>
        /// The start values are only stored here, after InitializeComponent has built the controls;
        /// the constructor does not act on them itself.
        /// </summary>
        public Companion(StartCompanionOptions sco, string strFullPath, string strExtraFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            scoStart = sco;
            strFullPathStart = strFullPath;
            strExtraFileStart = strExtraFile;
        }
        #endregion

		/// <summary>
		/// When a BackgroundWorker is started from the UI thread, DoWork runs on a thread-pool
		/// thread while ProgressChanged and RunWorkerCompleted are raised back on the UI thread, so
		/// only the latter two may update controls.
		/// </summary>
		public BackgroundWorker bwConvertCSV;
        public WpfProgress WpfP;
        private String strCSVToConvert;
        private TablesDetailsClassic tdcToConvert;
		#region designer junk

		/// <summary>
		/// Internal rather than private, so code elsewhere in this assembly can reach the help
		/// provider and set help topics on its own controls.
		/// </summary>
		internal System.Windows.Forms.HelpProvider helpProviderCompanion;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.ImageList imageListToolbar;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.ToolBarButton toolBarFileOpen;
		private System.Windows.Forms.ToolBarButton toolBarFileSave;
		/// <summary>
		/// MainMenu, MenuItem, ToolBar, ToolBarButton and StatusBar are the older Windows Forms
		/// menu and bar classes, separate from MenuStrip, ToolStrip and StatusStrip; their events
		/// and properties differ, so handlers written for them cannot be moved to strip items
		/// unchanged.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuFileOpen;
		private System.Windows.Forms.MenuItem menuFileSaveAs;
		private System.Windows.Forms.MenuItem menuFileSave;
		private System.Windows.Forms.MenuItem menuFileExit;
		private System.Windows.Forms.ToolBarButton toolBarEditCopy;
		private System.Windows.Forms.ToolBarButton toolBarEditPaste;
		private System.Windows.Forms.ToolBarButton toolBarCut;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuEditCopy;
		/// <summary>
		/// A ContextMenu shows its own MenuItem instances, so the menuContext items below are
		/// distinct objects from the matching menuEdit items even where they trigger the same
		/// action.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuMain;
		private System.Windows.Forms.MenuItem menuContextCut;
		private System.Windows.Forms.MenuItem menuContextPaste;
		private System.Windows.Forms.MenuItem menuContextCopy;
		private System.Windows.Forms.MenuItem menuEditDelete;
		private System.Windows.Forms.MenuItem menuFileSaveTripleS;
		private System.Windows.Forms.MenuItem menuFileSep4;
		private System.Windows.Forms.MenuItem menuFileSep5;
		private System.Windows.Forms.MenuItem menuEditCut;
		private System.Windows.Forms.MenuItem menuEditSep1;
		private System.Windows.Forms.MenuItem menuEditPaste;
		private System.Windows.Forms.MenuItem menuContextDelete;
		private System.Windows.Forms.ToolBarButton toolBarEditPasteSpecial;
		private System.Windows.Forms.ToolBarButton toolBarProjectScan;
		private System.Windows.Forms.MenuItem menuProject;
		private System.Windows.Forms.MenuItem menuProjectScan;
		private System.Windows.Forms.MenuItem menuProjectDataLocations;
		private System.Windows.Forms.MenuItem menuProjectSep1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuContextRename;
		private System.Windows.Forms.MenuItem menuEditRename;
		private System.Windows.Forms.MenuItem menuEditSep2;
		private System.Windows.Forms.MenuItem menuEditBlockResponses;
		private System.Windows.Forms.MenuItem menuEditSep3;
		private System.Windows.Forms.MenuItem menuEditPasteSpecial;
		private System.Windows.Forms.MenuItem menuContextPasteSpecial;
		private System.Windows.Forms.ToolBarButton toolBarEditUpdate;
		private System.Windows.Forms.MenuItem menuContextUpdate;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.ToolBarButton toolBarProjectGlobal;
		private System.Windows.Forms.MenuItem menuProjectGlobal;
		private System.Windows.Forms.MenuItem menuProjectSep2;
		private System.Windows.Forms.MenuItem menuContextView;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuInsertQuestion;
		private System.Windows.Forms.MenuItem menuEditUpdate;
		private System.Windows.Forms.ToolBarButton toolBarInsertQuestion;
		private System.Windows.Forms.MenuItem menuInsertFromText;
		private System.Windows.Forms.MenuItem menuInsertSep2;
		private System.Windows.Forms.MenuItem menuInsertQuestionBefore;
		private System.Windows.Forms.MenuItem menuEditPasteBefore;
		private System.Windows.Forms.MenuItem menuEditPasteSpecialBefore;
		private System.Windows.Forms.MenuItem menuFileSep2;
		/// <summary>
		/// The form carries two separate StatusBar controls, each with its own collection of
		/// StatusBarPanel objects; a panel belongs to exactly one bar.
		/// </summary>
		private System.Windows.Forms.StatusBar statusBarMainTop;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSelected;
		private System.Windows.Forms.StatusBar statusBarMain;
		private System.Windows.Forms.StatusBarPanel statusBarPanelChanged;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFullPath;
		private System.Windows.Forms.StatusBarPanel statusBarPanelGlobal;
		private System.Windows.Forms.MenuItem menuEditRemoveReferences;
		private System.Windows.Forms.StatusBarPanel statusBarPanelLocations;
		private System.Windows.Forms.StatusBarPanel statusBarPanelTitle;
		private System.Windows.Forms.MenuItem menuFileLoadTripleS;
		/// <summary>
		/// Dialogs held as fields keep their FileName and, unless RestoreDirectory is set, their
		/// folder between calls, so each ShowDialog starts from the previous choice unless the code
		/// resets it.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialogXML;
		private System.Windows.Forms.SaveFileDialog saveFileDialogXML;
		private System.Windows.Forms.MenuItem menuFileExportProject;
		private System.Windows.Forms.MenuItem menuItemData;
		private System.Windows.Forms.MenuItem menuDataCheck;
		private System.Windows.Forms.MenuItem menuDataRawView;
		private System.Windows.Forms.MenuItem menuDataView;
		private System.Windows.Forms.MenuItem menuFileNew;
		private System.Windows.Forms.MenuItem menuFileSep3;
		private System.Windows.Forms.MenuItem menuProjectPrintQuestionnaire;
		private System.Windows.Forms.MenuItem menuItem22;
		private MenuItem menuFileClassic;
		private ToolBarButton toolBarFileClassic;
		private ToolBarButton toolBarInsertFilter;
		private MenuItem menuInsertFilter;
		private MenuItem menuEditSep4;
		private MenuItem menuEditSelectChoose;
		private MenuItem menuFileClose;
		private StatusBarPanel statusBarPanelLetters;
		private MenuItem menuEditSelectAll;
		private MenuItem menuItem10;
		private MenuItem menuHelpAbout;
		private MenuItem menuHelpContents;
		private MenuItem menuItem15;
		private MenuItem menuToolsActivate;
		private MenuItem menuToolsSep2;
		private System.Windows.Forms.OpenFileDialog openFileDialogActivate;
		private MenuItem menuToolsViewLicences;
		private MenuItem menuToolsSep1;
		private MenuItem menuReportSummary;
		private MenuItem menuProjectSep5;
		private MenuItem menuProjectClassicPrepare;
		private MenuItem menuInsertSep1;
		private MenuItem menuInsertVariable;
		private ToolBarButton toolBarInsertVariable;
		private MenuItem menuContextPasteVariables;
		private MenuItem menuEditPasteVariableBefore;
		private MenuItem menuEditPasteVariable;
		/// <summary>
		/// A System.Windows.Forms.Timer raises Tick on the UI thread through the message loop, so
		/// it never runs concurrently with other UI code and cannot fire while that thread is busy.
		/// </summary>
		private System.Windows.Forms.Timer timerSelected;
		private MenuItem menuEditSep5;
		private MenuItem menuEditBlockFilters;
		private MenuItem menuEditSep6;
		private MenuItem menuEditRandomize;
		private MenuItem menuItem30;
		private MenuItem menuProjectGetResponseTexts;
		private MenuItem menuProjectSep3;
		private System.Windows.Forms.OpenFileDialog openFileDialogResponseTexts;
		private MenuItem menuFileAbandon;
		private MenuItem menuFileSep1;
		private MenuItem menuEditTextReplace;
		private MenuItem menuProjectOutputText;
		private MenuItem menuProjectSep4;
		private System.Windows.Forms.SaveFileDialog saveFileDialogOutputTexts;
		private MenuItem menuProjectInputText;
		private System.Windows.Forms.OpenFileDialog openFileDialogAllTexts;
		private MenuItem menuItem32;
		private MenuItem menuProjectSep6;
		private MenuItem menuItemProjectRefresh;
		private MenuItem menuContextQuestion;
		private MenuItem menuContextFilter;
		private MenuItem menuContextVariable;
		private MenuItem menuContextPasteBefore;
		/// <summary>
		/// Internal so other classes in the assembly can read and fill the entry list directly.
		/// </summary>
		internal System.Windows.Forms.ListView listViewEntries;
		/// <summary>
		/// Each ListViewItem's SubItems are shown against these columns by index, so adding or
		/// reordering a column shifts which value appears under which header unless the code that
		/// fills the items changes with it.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderSequence;
		private System.Windows.Forms.ColumnHeader columnHeaderText;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderResponses;
		private System.Windows.Forms.ColumnHeader columnHeaderWidth;
		private System.Windows.Forms.ColumnHeader columnHeaderMax;
		private System.Windows.Forms.ColumnHeader columnHeaderStart;
		private System.Windows.Forms.ColumnHeader columnHeaderFilters;
		private System.Windows.Forms.ColumnHeader columnHeaderDefintion;
		private System.Windows.Forms.ColumnHeader columnHeaderInstructions;
		private System.Windows.Forms.ColumnHeader columnHeaderSettings;
		private System.Windows.Forms.MenuItem menuItemRaw;
		private System.Windows.Forms.MenuItem menuDataRawCSVView;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuDataExport;
		private System.Windows.Forms.MenuItem menuEditMultiToSingles;
		private System.Windows.Forms.MenuItem menuFileSaveCL;
		private System.Windows.Forms.SaveFileDialog saveFileDialogSTP;
		private System.Windows.Forms.MenuItem menuDataWeight;
		private System.Windows.Forms.MenuItem menuDataRawSpread;
		private System.Windows.Forms.MenuItem menuItem35;
		private System.Windows.Forms.MenuItem menuToolsOptions;
		private System.Windows.Forms.MenuItem menuDataReadyList;
		private MenuItem menuItemDataUpdate;
		private System.Windows.Forms.MenuItem menuFileSaveQuantum;
		private System.Windows.Forms.SaveFileDialog saveFileDialogRUN;
		private System.Windows.Forms.MenuItem menuEditGroup;
		private System.Windows.Forms.MenuItem menuFileSaveSPSS;
		private System.Windows.Forms.SaveFileDialog saveFileDialogSPS;
		private System.Windows.Forms.OpenFileDialog openFileDialogDataChoose;
		private System.Windows.Forms.MenuItem menuEmptyDataReady;
		private System.Windows.Forms.MenuItem menuEditPasteCombined;
		private System.Windows.Forms.MenuItem menuEditPasteCombineBefore;
		private System.Windows.Forms.MenuItem menuContextPasteCombine;
		private System.Windows.Forms.ToolBarButton toolBarMoveUp;
		private System.Windows.Forms.ToolBarButton toolBarMoveDown;
		private System.Windows.Forms.MenuItem menuItem37;
		private System.Windows.Forms.MenuItem menuEditMoveUp;
		private System.Windows.Forms.MenuItem menuEditMoveDown;
		private System.Windows.Forms.MenuItem menuItem38;
		private System.Windows.Forms.MenuItem menuEditToTop;
		private System.Windows.Forms.MenuItem menuEditToBottom;
        private System.Windows.Forms.MenuItem menuItemInputTestAll;
        private System.Windows.Forms.MenuItem menuItemInputTestSelected;
        private System.Windows.Forms.MenuItem menuHelpUpdates;
        /// <summary>
        /// Internal so other classes in the assembly can share these image lists instead of loading
        /// their own copies.
        /// </summary>
        internal System.Windows.Forms.ImageList imageListEntryType;
		internal System.Windows.Forms.ImageList imageListEntryType32;
		private MenuItem menuItemAnswers;
		private MenuItem menuItem21;
		private MenuItem menuItem41;
		private MenuItem menuItemInputCreate;
		private System.Windows.Forms.SaveFileDialog saveFileDialogInput;
		private MenuItem menuItem42;
		private MenuItem menuItemInputCombine;
		private MenuItem menuItemInsertCreateFilters;
		private MenuItem menuInsertSep3;
		private MenuItem menuReportDrill;
		private MenuItem menuFileLoadTripleSZero;
		private MenuItem menuAnalysisSep2;
		private MenuItem menuAnalysisMake;
		private System.Windows.Forms.SaveFileDialog saveFileDialogAnalysis;
		private MenuItem menuItemEditConvertVtoQ;
		private MenuItem menuAnalysisRunTables;
		private System.Windows.Forms.OpenFileDialog openFileDialogTables;
		private MenuItem menuItemEditAddMarkers;
		private MenuItem menuItemInputUse;
		private MenuItem menuAnalysisUse;
		private ToolBarButton toolBarSep0;
		private ToolBarButton toolBarSep1;
		private ToolBarButton toolBarSep2;
		private ToolBarButton toolBarSep3;
		private ToolBarButton toolBarSep4;
		private ToolBarButton toolBarSep5;
		private ToolBarButton toolBarSep7;
		private ToolBarButton toolBarSep8;
		private ToolBarButton toolBarFindReplace;
		private ToolBarButton toolBarBlockUpdate;
		private ToolBarButton toolBarSelectedTest;
		private ToolBarButton toolBarTestInput;
		private ToolBarButton toolBarMakeInput;
		private ToolBarButton toolBarCheckData;
		private ToolBarButton toolBarViewData;
		private ToolBarButton toolBarExportData;
		private ToolBarButton toolBarDDD;
		private ToolBarButton toolBarMakeAnalysis;
		private ToolBarButton toolBarSep6;
		private MenuItem menuItemDataRefresh;
		private MenuItem menuItemDataMerge;
		private MenuItem menuItem44;
		private MenuItem menuProjectOutputInterviewText;
		private MenuItem menuEditHideGroups;
		private MenuItem menuItemInputConvert;
		private MenuItem menuFileFolder;
		private System.Windows.Forms.OpenFileDialog openFileDialogSampleIndex;
		private MenuItem menuItemCati;
		private MenuItem menuItemCatiSampleReport;
		private MenuItem menuProjectOutResponseTexts;
        private MenuItem menuFileExportWhole;
        private MenuItem menuFileExportSPSS;
        private MenuItem menuFileExportTripleS;
        private MenuItem menuItem47;
        private MenuItem menuItemDataToAnother;
        private System.Windows.Forms.OpenFileDialog openFileDialogProject;
        private System.Windows.Forms.OpenFileDialog openFileDialogConvertCSV;
        private System.Windows.Forms.OpenFileDialog openFileDialogCL;
        private MenuItem menuAnalysisReflectExport;
        private MenuItem menuReportCombinations;
        private System.Windows.Forms.SaveFileDialog saveFileDialogOpenXML;
        private MenuItem menuItemViewSelected;
        private System.Windows.Forms.SaveFileDialog saveFileDialogTXT;
        private MenuItem menuItemCatiSampleEncrypt;
        private System.Windows.Forms.OpenFileDialog openFileDialogSampleData;
        private MenuItem menuItem50;
        private MenuItem menuItemCatiSampleDecrypt;
        private System.Windows.Forms.SaveFileDialog saveFileDialogSampleData;
        private MenuItem menuItemCatiGetKeys;
        private MenuItem menuToolsMainWidths;
        private MenuItem menuAnalysisOpenTables;
        private MenuItem menuItem51;
        private ToolBarButton toolBarTablesSetup;
        private MenuItem menuAnalysisSep1;
        private MenuItem menuAnalysisSep3;
        private MenuItem menuItemCL;
        private MenuItem menuCLRunCL;
        private MenuItem menuCLConvertCSV;
        private MenuItem menuAnalysisSummaryQTF;
        private MenuItem menuCLRunPP;
        private MenuItem menuItem1;
        private MenuItem menuItemInputQIF;
        private MenuItem menuItem2;
        private MenuItem menuItemCatiQIF;
        private MenuItem menuItemCATICreateQuota;
        private MenuItem menuItem3;
        private System.Windows.Forms.SaveFileDialog saveFileDialogQuota;
        private MenuItem menuItemCATICreateSample;
        private MenuItem menuItemCatiViewQuota;
        private System.Windows.Forms.OpenFileDialog openFileDialogQuota;
        private MenuItem menuItemCATIEditQuota;
        private MenuItem menuItemCATIAddSample;
        private MenuItem menuItem5;
        /// <summary>
        /// MenuItem.Click handlers run on the UI thread, so long work started from these items
        /// freezes the window unless it is handed to a worker such as bwConvertCSV.
        /// </summary>
        private MenuItem menuItemInputDownloadAll;
        private MenuItem menuItemInputDownloadNew;
        private MenuItem menuAnalysisDefaultFormats;
        private MenuItem menuItem6;
        private MenuItem menuDataViewSelected;
        private System.Windows.Forms.SaveFileDialog saveFileDialogData;
        private System.Windows.Forms.SaveFileDialog saveFileDialogDataBinary;
        private MenuItem menuCLCheckSTP;
        private MenuItem menuCLViewErrors;
        private MenuItem menuItemCatiCurrent;
        private MenuItem menuItem7;
        private MenuItem menuItemCATICurrentExport;
        private MenuItem menuItemAnswersExtract;
        private MenuItem menuItem8;
        private MenuItem menuItemCatiSerialFull;
        private MenuItem menuItem13;
        private MenuItem menuItemCatiSerialErrors;
        private MenuItem menuItemCatiAppList;
        private MenuItem menuItemCatiLatestOutcomes;
        private MenuItem menuItemCatiCallOutcomes;
        private MenuItem menuItem14;
        private MenuItem menuItemInsertGrid;
        private MenuItem menuItemInputUpdate;
        private MenuItem menuItem16;
        private MenuItem menuExportCoding;
        private MenuItem menuItem17;
        private MenuItem menuItemFileExportToSingle;
        private MenuItem menuItemInputTextToResponse;
        private MenuItem menuItem18;
        private MenuItem menuItem19;
        private MenuItem menuItemProjectEntryList;
        private MenuItem menuItemFileSinglesSPSS;
        private MenuItem menuItemFileSpreadSPSS;
        private MenuItem menuItemInputMultiCombinations;
		#endregion


	}
}
