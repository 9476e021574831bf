#region NAMESPACES
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
#endregion

namespace VeldaTro.Britenix.Program
{
  /// <summary>
  /// Application Window
  /// </summary>
  public partial class Companion : Form
  {
    #region DECLARATIONS
    /// <summary>
    /// Designer-generated layout for the main window. Menu Index values must match each item's
    /// position in its parent's AddRange list, and images are looked up by index in the resource
    /// streams.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Companion));
      this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
      this.menuFile = new System.Windows.Forms.MenuItem();
      this.menuFileNew = new System.Windows.Forms.MenuItem();
      this.menuFileOpen = new System.Windows.Forms.MenuItem();
      this.menuFileClose = new System.Windows.Forms.MenuItem();
      this.menuFileSep1 = new System.Windows.Forms.MenuItem();
      this.menuFileAbandon = new System.Windows.Forms.MenuItem();
      this.menuFileSep2 = new System.Windows.Forms.MenuItem();
      this.menuFileLoadTripleS = new System.Windows.Forms.MenuItem();
      this.menuFileLoadTripleSZero = new System.Windows.Forms.MenuItem();
      this.menuFileSep3 = new System.Windows.Forms.MenuItem();
      this.menuFileSave = new System.Windows.Forms.MenuItem();
      this.menuFileSaveAs = new System.Windows.Forms.MenuItem();
      this.menuItem17 = new System.Windows.Forms.MenuItem();
      this.menuFileExportWhole = new System.Windows.Forms.MenuItem();
      this.menuFileExportTripleS = new System.Windows.Forms.MenuItem();
      this.menuFileExportSPSS = new System.Windows.Forms.MenuItem();
      this.menuItemFileSinglesSPSS = new System.Windows.Forms.MenuItem();
      this.menuItemFileSpreadSPSS = new System.Windows.Forms.MenuItem();
      this.menuItemFileExportToSingle = new System.Windows.Forms.MenuItem();
      this.menuFileExportProject = new System.Windows.Forms.MenuItem();
      this.menuFileSaveCL = new System.Windows.Forms.MenuItem();
      this.menuFileSaveTripleS = new System.Windows.Forms.MenuItem();
      this.menuFileSaveSPSS = new System.Windows.Forms.MenuItem();
      this.menuFileSaveQuantum = new System.Windows.Forms.MenuItem();
      this.menuFileSep4 = new System.Windows.Forms.MenuItem();
      this.menuFileClassic = new System.Windows.Forms.MenuItem();
      this.menuFileSep5 = new System.Windows.Forms.MenuItem();
      this.menuFileFolder = new System.Windows.Forms.MenuItem();
      this.menuFileExit = new System.Windows.Forms.MenuItem();
      this.menuEdit = new System.Windows.Forms.MenuItem();
      this.menuEditCut = new System.Windows.Forms.MenuItem();
      this.menuEditCopy = new System.Windows.Forms.MenuItem();
      this.menuEditPaste = new System.Windows.Forms.MenuItem();
      this.menuEditPasteSpecial = new System.Windows.Forms.MenuItem();
      this.menuEditPasteVariable = new System.Windows.Forms.MenuItem();
      this.menuEditPasteCombined = new System.Windows.Forms.MenuItem();
      this.menuItem30 = new System.Windows.Forms.MenuItem();
      this.menuEditPasteBefore = new System.Windows.Forms.MenuItem();
      this.menuEditPasteSpecialBefore = new System.Windows.Forms.MenuItem();
      this.menuEditPasteVariableBefore = new System.Windows.Forms.MenuItem();
      this.menuEditPasteCombineBefore = new System.Windows.Forms.MenuItem();
      this.menuEditSep1 = new System.Windows.Forms.MenuItem();
      this.menuEditDelete = new System.Windows.Forms.MenuItem();
      this.menuEditSep2 = new System.Windows.Forms.MenuItem();
      this.menuEditUpdate = new System.Windows.Forms.MenuItem();
      this.menuItem37 = new System.Windows.Forms.MenuItem();
      this.menuEditMoveUp = new System.Windows.Forms.MenuItem();
      this.menuEditMoveDown = new System.Windows.Forms.MenuItem();
      this.menuItem38 = new System.Windows.Forms.MenuItem();
      this.menuEditToTop = new System.Windows.Forms.MenuItem();
      this.menuEditToBottom = new System.Windows.Forms.MenuItem();
      this.menuEditRename = new System.Windows.Forms.MenuItem();
      this.menuItemEditConvertVtoQ = new System.Windows.Forms.MenuItem();
      this.menuEditSep3 = new System.Windows.Forms.MenuItem();
      this.menuEditSelectAll = new System.Windows.Forms.MenuItem();
      this.menuEditSelectChoose = new System.Windows.Forms.MenuItem();
      this.menuEditSep4 = new System.Windows.Forms.MenuItem();
      this.menuEditTextReplace = new System.Windows.Forms.MenuItem();
      this.menuEditBlockResponses = new System.Windows.Forms.MenuItem();
      this.menuEditBlockFilters = new System.Windows.Forms.MenuItem();
      this.menuEditMultiToSingles = new System.Windows.Forms.MenuItem();
      this.menuEditSep5 = new System.Windows.Forms.MenuItem();
      this.menuEditRandomize = new System.Windows.Forms.MenuItem();
      this.menuEditGroup = new System.Windows.Forms.MenuItem();
      this.menuEditHideGroups = new System.Windows.Forms.MenuItem();
      this.menuEditSep6 = new System.Windows.Forms.MenuItem();
      this.menuItemEditAddMarkers = new System.Windows.Forms.MenuItem();
      this.menuEditRemoveReferences = new System.Windows.Forms.MenuItem();
      this.menuItem9 = new System.Windows.Forms.MenuItem();
      this.menuInsertQuestion = new System.Windows.Forms.MenuItem();
      this.menuInsertQuestionBefore = new System.Windows.Forms.MenuItem();
      this.menuInsertSep1 = new System.Windows.Forms.MenuItem();
      this.menuInsertFromText = new System.Windows.Forms.MenuItem();
      this.menuInsertSep2 = new System.Windows.Forms.MenuItem();
      this.menuInsertFilter = new System.Windows.Forms.MenuItem();
      this.menuItemInsertCreateFilters = new System.Windows.Forms.MenuItem();
      this.menuInsertSep3 = new System.Windows.Forms.MenuItem();
      this.menuInsertVariable = new System.Windows.Forms.MenuItem();
      this.menuItem14 = new System.Windows.Forms.MenuItem();
      this.menuItemInsertGrid = new System.Windows.Forms.MenuItem();
      this.menuProject = new System.Windows.Forms.MenuItem();
      this.menuProjectGlobal = new System.Windows.Forms.MenuItem();
      this.menuProjectScan = new System.Windows.Forms.MenuItem();
      this.menuProjectSep1 = new System.Windows.Forms.MenuItem();
      this.menuProjectDataLocations = new System.Windows.Forms.MenuItem();
      this.menuProjectSep2 = new System.Windows.Forms.MenuItem();
      this.menuProjectOutResponseTexts = new System.Windows.Forms.MenuItem();
      this.menuProjectGetResponseTexts = new System.Windows.Forms.MenuItem();
      this.menuProjectSep3 = new System.Windows.Forms.MenuItem();
      this.menuProjectOutputInterviewText = new System.Windows.Forms.MenuItem();
      this.menuProjectOutputText = new System.Windows.Forms.MenuItem();
      this.menuProjectInputText = new System.Windows.Forms.MenuItem();
      this.menuProjectSep4 = new System.Windows.Forms.MenuItem();
      this.menuProjectPrintQuestionnaire = new System.Windows.Forms.MenuItem();
      this.menuItem19 = new System.Windows.Forms.MenuItem();
      this.menuItemProjectEntryList = new System.Windows.Forms.MenuItem();
      this.menuItemViewSelected = new System.Windows.Forms.MenuItem();
      this.menuProjectSep5 = new System.Windows.Forms.MenuItem();
      this.menuProjectClassicPrepare = new System.Windows.Forms.MenuItem();
      this.menuProjectSep6 = new System.Windows.Forms.MenuItem();
      this.menuItemProjectRefresh = new System.Windows.Forms.MenuItem();
      this.menuItemAnswers = new System.Windows.Forms.MenuItem();
      this.menuItemInputTestAll = new System.Windows.Forms.MenuItem();
      this.menuItemInputTestSelected = new System.Windows.Forms.MenuItem();
      this.menuItem41 = new System.Windows.Forms.MenuItem();
      this.menuItemInputUpdate = new System.Windows.Forms.MenuItem();
      this.menuItem16 = new System.Windows.Forms.MenuItem();
      this.menuItemInputCreate = new System.Windows.Forms.MenuItem();
      this.menuItemInputUse = new System.Windows.Forms.MenuItem();
      this.menuItemAnswersExtract = new System.Windows.Forms.MenuItem();
      this.menuItem5 = new System.Windows.Forms.MenuItem();
      this.menuItemInputDownloadAll = new System.Windows.Forms.MenuItem();
      this.menuItemInputDownloadNew = new System.Windows.Forms.MenuItem();
      this.menuItem42 = new System.Windows.Forms.MenuItem();
      this.menuItemInputConvert = new System.Windows.Forms.MenuItem();
      this.menuItemInputCombine = new System.Windows.Forms.MenuItem();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.menuItemInputTextToResponse = new System.Windows.Forms.MenuItem();
      this.menuItemInputMultiCombinations = new System.Windows.Forms.MenuItem();
      this.menuItem18 = new System.Windows.Forms.MenuItem();
      this.menuItemInputQIF = new System.Windows.Forms.MenuItem();
      this.menuItemData = new System.Windows.Forms.MenuItem();
      this.menuItemDataRefresh = new System.Windows.Forms.MenuItem();
      this.menuDataCheck = new System.Windows.Forms.MenuItem();
      this.menuItem44 = new System.Windows.Forms.MenuItem();
      this.menuItemDataUpdate = new System.Windows.Forms.MenuItem();
      this.menuItemDataMerge = new System.Windows.Forms.MenuItem();
      this.menuItem21 = new System.Windows.Forms.MenuItem();
      this.menuDataWeight = new System.Windows.Forms.MenuItem();
      this.menuItem11 = new System.Windows.Forms.MenuItem();
      this.menuDataView = new System.Windows.Forms.MenuItem();
      this.menuDataViewSelected = new System.Windows.Forms.MenuItem();
      this.menuItem47 = new System.Windows.Forms.MenuItem();
      this.menuItemDataToAnother = new System.Windows.Forms.MenuItem();
      this.menuDataExport = new System.Windows.Forms.MenuItem();
      this.menuExportCoding = new System.Windows.Forms.MenuItem();
      this.menuItem51 = new System.Windows.Forms.MenuItem();
      this.menuDataReadyList = new System.Windows.Forms.MenuItem();
      this.menuEmptyDataReady = new System.Windows.Forms.MenuItem();
      this.menuItemCati = new System.Windows.Forms.MenuItem();
      this.menuItemCATICreateQuota = new System.Windows.Forms.MenuItem();
      this.menuItemCatiViewQuota = new System.Windows.Forms.MenuItem();
      this.menuItemCATIEditQuota = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.menuItemCATICreateSample = new System.Windows.Forms.MenuItem();
      this.menuItemCATIAddSample = new System.Windows.Forms.MenuItem();
      this.menuItemCatiSampleReport = new System.Windows.Forms.MenuItem();
      this.menuItem50 = new System.Windows.Forms.MenuItem();
      this.menuItemCatiCurrent = new System.Windows.Forms.MenuItem();
      this.menuItemCATICurrentExport = new System.Windows.Forms.MenuItem();
      this.menuItem7 = new System.Windows.Forms.MenuItem();
      this.menuItemCatiLatestOutcomes = new System.Windows.Forms.MenuItem();
      this.menuItemCatiAppList = new System.Windows.Forms.MenuItem();
      this.menuItemCatiCallOutcomes = new System.Windows.Forms.MenuItem();
      this.menuItem8 = new System.Windows.Forms.MenuItem();
      this.menuItemCatiSerialErrors = new System.Windows.Forms.MenuItem();
      this.menuItemCatiSerialFull = new System.Windows.Forms.MenuItem();
      this.menuItem13 = new System.Windows.Forms.MenuItem();
      this.menuItemCatiSampleEncrypt = new System.Windows.Forms.MenuItem();
      this.menuItemCatiSampleDecrypt = new System.Windows.Forms.MenuItem();
      this.menuItemCatiGetKeys = new System.Windows.Forms.MenuItem();
      this.menuItem3 = new System.Windows.Forms.MenuItem();
      this.menuItemCatiQIF = new System.Windows.Forms.MenuItem();
      this.menuItem22 = new System.Windows.Forms.MenuItem();
      this.menuReportSummary = new System.Windows.Forms.MenuItem();
      this.menuReportCombinations = new System.Windows.Forms.MenuItem();
      this.menuAnalysisSep1 = new System.Windows.Forms.MenuItem();
      this.menuReportDrill = new System.Windows.Forms.MenuItem();
      this.menuAnalysisMake = new System.Windows.Forms.MenuItem();
      this.menuAnalysisUse = new System.Windows.Forms.MenuItem();
      this.menuAnalysisSep2 = new System.Windows.Forms.MenuItem();
      this.menuAnalysisDefaultFormats = new System.Windows.Forms.MenuItem();
      this.menuItem6 = new System.Windows.Forms.MenuItem();
      this.menuAnalysisOpenTables = new System.Windows.Forms.MenuItem();
      this.menuAnalysisSummaryQTF = new System.Windows.Forms.MenuItem();
      this.menuAnalysisRunTables = new System.Windows.Forms.MenuItem();
      this.menuAnalysisSep3 = new System.Windows.Forms.MenuItem();
      this.menuAnalysisReflectExport = new System.Windows.Forms.MenuItem();
      this.menuItemCL = new System.Windows.Forms.MenuItem();
      this.menuCLRunPP = new System.Windows.Forms.MenuItem();
      this.menuCLRunCL = new System.Windows.Forms.MenuItem();
      this.menuCLConvertCSV = new System.Windows.Forms.MenuItem();
      this.menuCLCheckSTP = new System.Windows.Forms.MenuItem();
      this.menuCLViewErrors = new System.Windows.Forms.MenuItem();
      this.menuItemRaw = new System.Windows.Forms.MenuItem();
      this.menuDataRawView = new System.Windows.Forms.MenuItem();
      this.menuDataRawCSVView = new System.Windows.Forms.MenuItem();
      this.menuItem35 = new System.Windows.Forms.MenuItem();
      this.menuDataRawSpread = new System.Windows.Forms.MenuItem();
      this.menuItemTools = new System.Windows.Forms.MenuItem();
      this.menuToolsActivate = new System.Windows.Forms.MenuItem();
      this.menuToolsSep1 = new System.Windows.Forms.MenuItem();
      this.menuToolsViewLicences = new System.Windows.Forms.MenuItem();
      this.menuToolsSep2 = new System.Windows.Forms.MenuItem();
      this.menuToolsOptions = new System.Windows.Forms.MenuItem();
      this.menuToolsMainWidths = new System.Windows.Forms.MenuItem();
      this.menuItem10 = new System.Windows.Forms.MenuItem();
      this.menuHelpContents = new System.Windows.Forms.MenuItem();
      this.menuItem15 = new System.Windows.Forms.MenuItem();
      this.menuHelpAbout = new System.Windows.Forms.MenuItem();
      this.menuHelpUpdates = new System.Windows.Forms.MenuItem();
      this.contextMenuMain = new System.Windows.Forms.ContextMenu();
      this.menuContextView = new System.Windows.Forms.MenuItem();
      this.menuContextUpdate = new System.Windows.Forms.MenuItem();
      this.menuContextRename = new System.Windows.Forms.MenuItem();
      this.menuItem32 = new System.Windows.Forms.MenuItem();
      this.menuContextCut = new System.Windows.Forms.MenuItem();
      this.menuContextCopy = new System.Windows.Forms.MenuItem();
      this.menuContextPaste = new System.Windows.Forms.MenuItem();
      this.menuContextPasteSpecial = new System.Windows.Forms.MenuItem();
      this.menuContextPasteVariables = new System.Windows.Forms.MenuItem();
      this.menuContextPasteCombine = new System.Windows.Forms.MenuItem();
      this.menuContextPasteBefore = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.menuContextDelete = new System.Windows.Forms.MenuItem();
      this.menuItem12 = new System.Windows.Forms.MenuItem();
      this.menuContextQuestion = new System.Windows.Forms.MenuItem();
      this.menuContextFilter = new System.Windows.Forms.MenuItem();
      this.menuContextVariable = new System.Windows.Forms.MenuItem();
      this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
      this.toolBarMain = new System.Windows.Forms.ToolBar();
      this.toolBarSep0 = new System.Windows.Forms.ToolBarButton();
      this.toolBarFileOpen = new System.Windows.Forms.ToolBarButton();
      this.toolBarFileSave = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep1 = new System.Windows.Forms.ToolBarButton();
      this.toolBarFileClassic = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep2 = new System.Windows.Forms.ToolBarButton();
      this.toolBarCut = new System.Windows.Forms.ToolBarButton();
      this.toolBarEditCopy = new System.Windows.Forms.ToolBarButton();
      this.toolBarEditPaste = new System.Windows.Forms.ToolBarButton();
      this.toolBarEditPasteSpecial = new System.Windows.Forms.ToolBarButton();
      this.toolBarMoveUp = new System.Windows.Forms.ToolBarButton();
      this.toolBarMoveDown = new System.Windows.Forms.ToolBarButton();
      this.toolBarEditUpdate = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep3 = new System.Windows.Forms.ToolBarButton();
      this.toolBarFindReplace = new System.Windows.Forms.ToolBarButton();
      this.toolBarBlockUpdate = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep4 = new System.Windows.Forms.ToolBarButton();
      this.toolBarInsertQuestion = new System.Windows.Forms.ToolBarButton();
      this.toolBarInsertFilter = new System.Windows.Forms.ToolBarButton();
      this.toolBarInsertVariable = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep5 = new System.Windows.Forms.ToolBarButton();
      this.toolBarProjectGlobal = new System.Windows.Forms.ToolBarButton();
      this.toolBarProjectScan = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep6 = new System.Windows.Forms.ToolBarButton();
      this.toolBarSelectedTest = new System.Windows.Forms.ToolBarButton();
      this.toolBarTestInput = new System.Windows.Forms.ToolBarButton();
      this.toolBarMakeInput = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep7 = new System.Windows.Forms.ToolBarButton();
      this.toolBarCheckData = new System.Windows.Forms.ToolBarButton();
      this.toolBarViewData = new System.Windows.Forms.ToolBarButton();
      this.toolBarExportData = new System.Windows.Forms.ToolBarButton();
      this.toolBarSep8 = new System.Windows.Forms.ToolBarButton();
      this.toolBarDDD = new System.Windows.Forms.ToolBarButton();
      this.toolBarMakeAnalysis = new System.Windows.Forms.ToolBarButton();
      this.toolBarTablesSetup = new System.Windows.Forms.ToolBarButton();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.statusBarMainTop = new System.Windows.Forms.StatusBar();
      this.statusBarPanelSelected = new System.Windows.Forms.StatusBarPanel();
      this.statusBarPanelLocations = new System.Windows.Forms.StatusBarPanel();
      this.statusBarPanelGlobal = new System.Windows.Forms.StatusBarPanel();
      this.statusBarMain = new System.Windows.Forms.StatusBar();
      this.statusBarPanelLetters = new System.Windows.Forms.StatusBarPanel();
      this.statusBarPanelChanged = new System.Windows.Forms.StatusBarPanel();
      this.statusBarPanelFullPath = new System.Windows.Forms.StatusBarPanel();
      this.statusBarPanelTitle = new System.Windows.Forms.StatusBarPanel();
      this.listViewEntries = new System.Windows.Forms.ListView();
      this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSequence = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderResponses = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderWidth = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderMax = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderStart = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderFilters = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderDefintion = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderInstructions = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSettings = new System.Windows.Forms.ColumnHeader();
      this.imageListEntryType = new System.Windows.Forms.ImageList(this.components);
      this.openFileDialogXML = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogXML = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogActivate = new System.Windows.Forms.OpenFileDialog();
      this.timerSelected = new System.Windows.Forms.Timer(this.components);
      this.openFileDialogResponseTexts = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogOutputTexts = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogAllTexts = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogSTP = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogRUN = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogSPS = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogDataChoose = new System.Windows.Forms.OpenFileDialog();
      this.imageListEntryType32 = new System.Windows.Forms.ImageList(this.components);
      this.saveFileDialogInput = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogAnalysis = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogTables = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogData = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogDataBinary = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogSampleIndex = new System.Windows.Forms.OpenFileDialog();
      this.openFileDialogProject = new System.Windows.Forms.OpenFileDialog();
      this.openFileDialogConvertCSV = new System.Windows.Forms.OpenFileDialog();
      this.openFileDialogCL = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogOpenXML = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogTXT = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogSampleData = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogSampleData = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogQuota = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogQuota = new System.Windows.Forms.OpenFileDialog();
      this.dsModuleList = new ModuleList();
      this.dsFormatList = new FormatList();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSelected)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelLocations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGlobal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelLetters)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelChanged)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFullPath)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelTitle)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsModuleList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsFormatList)).BeginInit();
      this.SuspendLayout();
      //
      // mainMenu
      //
      this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuItem9,
            this.menuProject,
            this.menuItemAnswers,
            this.menuItemData,
            this.menuItemCati,
            this.menuItem22,
            this.menuItemCL,
            this.menuItemRaw,
            this.menuItemTools,
            this.menuItem10});
      //
      // menuFile
      //
      this.menuFile.Index = 0;
      this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileClose,
            this.menuFileSep1,
            this.menuFileAbandon,
            this.menuFileSep2,
            this.menuFileLoadTripleS,
            this.menuFileLoadTripleSZero,
            this.menuFileSep3,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuItem17,
            this.menuFileExportWhole,
            this.menuFileExportProject,
            this.menuFileSep4,
            this.menuFileClassic,
            this.menuFileSep5,
            this.menuFileFolder,
            this.menuFileExit});
      resources.ApplyResources(this.menuFile, "menuFile");
      //
      // menuFileNew
      //
      this.menuFileNew.Index = 0;
      resources.ApplyResources(this.menuFileNew, "menuFileNew");
      this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
      //
      // menuFileOpen
      //
      this.menuFileOpen.Index = 1;
      resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
      this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
      //
      // menuFileClose
      //
      this.menuFileClose.Index = 2;
      resources.ApplyResources(this.menuFileClose, "menuFileClose");
      this.menuFileClose.Click += new System.EventHandler(this.menuFileClose_Click);
      //
      // menuFileSep1
      //
      this.menuFileSep1.Index = 3;
      resources.ApplyResources(this.menuFileSep1, "menuFileSep1");
      //
      // menuFileAbandon
      //
      this.menuFileAbandon.Index = 4;
      resources.ApplyResources(this.menuFileAbandon, "menuFileAbandon");
      this.menuFileAbandon.Click += new System.EventHandler(this.menuFileAbandon_Click);
      //
      // menuFileSep2
      //
      this.menuFileSep2.Index = 5;
      resources.ApplyResources(this.menuFileSep2, "menuFileSep2");
      //
      // menuFileLoadTripleS
      //
      this.menuFileLoadTripleS.Index = 6;
      resources.ApplyResources(this.menuFileLoadTripleS, "menuFileLoadTripleS");
      this.menuFileLoadTripleS.Click += new System.EventHandler(this.menuFileLoadTripleS_Click);
      //
      // menuFileLoadTripleSZero
      //
      this.menuFileLoadTripleSZero.Index = 7;
      resources.ApplyResources(this.menuFileLoadTripleSZero, "menuFileLoadTripleSZero");
      this.menuFileLoadTripleSZero.Click += new System.EventHandler(this.menuFileLoadTripleSZero_Click);
      //
      // menuFileSep3
      //
      this.menuFileSep3.Index = 8;
      resources.ApplyResources(this.menuFileSep3, "menuFileSep3");
      //
      // menuFileSave
      //
      this.menuFileSave.Index = 9;
      resources.ApplyResources(this.menuFileSave, "menuFileSave");
      this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
      //
      // menuFileSaveAs
      //
      this.menuFileSaveAs.Index = 10;
      resources.ApplyResources(this.menuFileSaveAs, "menuFileSaveAs");
      this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
      //
      // menuItem17
      //
      this.menuItem17.Index = 11;
      resources.ApplyResources(this.menuItem17, "menuItem17");
      //
      // menuFileExportWhole
      //
      this.menuFileExportWhole.Index = 12;
      this.menuFileExportWhole.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileExportTripleS,
            this.menuFileExportSPSS,
            this.menuItemFileExportToSingle});
      resources.ApplyResources(this.menuFileExportWhole, "menuFileExportWhole");
      //
      // menuFileExportTripleS
      //
      this.menuFileExportTripleS.Index = 0;
      resources.ApplyResources(this.menuFileExportTripleS, "menuFileExportTripleS");
      this.menuFileExportTripleS.Click += new System.EventHandler(this.menuFileExportTripleS_Click);
      //
      // menuFileExportSPSS
      //
      this.menuFileExportSPSS.Index = 1;
      this.menuFileExportSPSS.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFileSinglesSPSS,
            this.menuItemFileSpreadSPSS});
      resources.ApplyResources(this.menuFileExportSPSS, "menuFileExportSPSS");
      //
      // menuItemFileSinglesSPSS
      //
      this.menuItemFileSinglesSPSS.Index = 0;
      resources.ApplyResources(this.menuItemFileSinglesSPSS, "menuItemFileSinglesSPSS");
      this.menuItemFileSinglesSPSS.Click += new System.EventHandler(this.menuItemFileSinglesSPSS_Click);
      //
      // menuItemFileSpreadSPSS
      //
      this.menuItemFileSpreadSPSS.Index = 1;
      resources.ApplyResources(this.menuItemFileSpreadSPSS, "menuItemFileSpreadSPSS");
      this.menuItemFileSpreadSPSS.Click += new System.EventHandler(this.menuItemFileSpreadSPSS_Click);
      //
      // menuItemFileExportToSingle
      //
      this.menuItemFileExportToSingle.Index = 2;
      resources.ApplyResources(this.menuItemFileExportToSingle, "menuItemFileExportToSingle");
      this.menuItemFileExportToSingle.Click += new System.EventHandler(this.menuItemFileExportToSingle_Click);
      //
      // menuFileExportProject
      //
      this.menuFileExportProject.Index = 13;
      this.menuFileExportProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileSaveCL,
            this.menuFileSaveTripleS,
            this.menuFileSaveSPSS,
            this.menuFileSaveQuantum});
      resources.ApplyResources(this.menuFileExportProject, "menuFileExportProject");
      //
      // menuFileSaveCL
      //
      this.menuFileSaveCL.Index = 0;
      resources.ApplyResources(this.menuFileSaveCL, "menuFileSaveCL");
      this.menuFileSaveCL.Click += new System.EventHandler(this.menuFileSaveCL_Click);
      //
      // menuFileSaveTripleS
      //
      this.menuFileSaveTripleS.Index = 1;
      resources.ApplyResources(this.menuFileSaveTripleS, "menuFileSaveTripleS");
      this.menuFileSaveTripleS.Click += new System.EventHandler(this.menuFileSaveTripleS_Click);
      //
      // menuFileSaveSPSS
      //
      this.menuFileSaveSPSS.Index = 2;
      resources.ApplyResources(this.menuFileSaveSPSS, "menuFileSaveSPSS");
      this.menuFileSaveSPSS.Click += new System.EventHandler(this.menuFileSaveSPSS_Click);
      //
      // menuFileSaveQuantum
      //
      this.menuFileSaveQuantum.Index = 3;
      resources.ApplyResources(this.menuFileSaveQuantum, "menuFileSaveQuantum");
      this.menuFileSaveQuantum.Click += new System.EventHandler(this.menuFileSaveQuantum_Click);
      //
      // menuFileSep4
      //
      this.menuFileSep4.Index = 14;
      resources.ApplyResources(this.menuFileSep4, "menuFileSep4");
      //
      // menuFileClassic
      //
      this.menuFileClassic.Index = 15;
      resources.ApplyResources(this.menuFileClassic, "menuFileClassic");
      this.menuFileClassic.Click += new System.EventHandler(this.menuFileClassic_Click);
      //
      // menuFileSep5
      //
      this.menuFileSep5.Index = 16;
      resources.ApplyResources(this.menuFileSep5, "menuFileSep5");
      //
      // menuFileFolder
      //
      this.menuFileFolder.Index = 17;
      resources.ApplyResources(this.menuFileFolder, "menuFileFolder");
      this.menuFileFolder.Click += new System.EventHandler(this.menuFileFolder_Click);
      //
      // menuFileExit
      //
      this.menuFileExit.Index = 18;
      resources.ApplyResources(this.menuFileExit, "menuFileExit");
      this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
      //
      // menuEdit
      //
      this.menuEdit.Index = 1;
      this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditCut,
            this.menuEditCopy,
            this.menuEditPaste,
            this.menuEditPasteSpecial,
            this.menuEditPasteVariable,
            this.menuEditPasteCombined,
            this.menuItem30,
            this.menuEditSep1,
            this.menuEditDelete,
            this.menuEditSep2,
            this.menuEditUpdate,
            this.menuItem37,
            this.menuEditRename,
            this.menuItemEditConvertVtoQ,
            this.menuEditSep3,
            this.menuEditSelectAll,
            this.menuEditSelectChoose,
            this.menuEditSep4,
            this.menuEditTextReplace,
            this.menuEditBlockResponses,
            this.menuEditBlockFilters,
            this.menuEditMultiToSingles,
            this.menuEditSep5,
            this.menuEditRandomize,
            this.menuEditGroup,
            this.menuEditHideGroups,
            this.menuEditSep6,
            this.menuItemEditAddMarkers,
            this.menuEditRemoveReferences});
      resources.ApplyResources(this.menuEdit, "menuEdit");
      //
      // menuEditCut
      //
      this.menuEditCut.Index = 0;
      resources.ApplyResources(this.menuEditCut, "menuEditCut");
      this.menuEditCut.Click += new System.EventHandler(this.menuEditCut_Click);
      //
      // menuEditCopy
      //
      this.menuEditCopy.Index = 1;
      resources.ApplyResources(this.menuEditCopy, "menuEditCopy");
      this.menuEditCopy.Click += new System.EventHandler(this.menuEditCopy_Click);
      //
      // menuEditPaste
      //
      this.menuEditPaste.Index = 2;
      resources.ApplyResources(this.menuEditPaste, "menuEditPaste");
      this.menuEditPaste.Click += new System.EventHandler(this.menuEditPaste_Click);
      //
      // menuEditPasteSpecial
      //
      this.menuEditPasteSpecial.Index = 3;
      resources.ApplyResources(this.menuEditPasteSpecial, "menuEditPasteSpecial");
      this.menuEditPasteSpecial.Click += new System.EventHandler(this.menuEditPasteSpecial_Click);
      //
      // menuEditPasteVariable
      //
      this.menuEditPasteVariable.Index = 4;
      resources.ApplyResources(this.menuEditPasteVariable, "menuEditPasteVariable");
      this.menuEditPasteVariable.Click += new System.EventHandler(this.menuEditPasteVariable_Click);
      //
      // menuEditPasteCombined
      //
      this.menuEditPasteCombined.Index = 5;
      resources.ApplyResources(this.menuEditPasteCombined, "menuEditPasteCombined");
      this.menuEditPasteCombined.Click += new System.EventHandler(this.menuEditPasteCombined_Click);
      //
      // menuItem30
      //
      this.menuItem30.Index = 6;
      this.menuItem30.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditPasteBefore,
            this.menuEditPasteSpecialBefore,
            this.menuEditPasteVariableBefore,
            this.menuEditPasteCombineBefore});
      resources.ApplyResources(this.menuItem30, "menuItem30");
      //
      // menuEditPasteBefore
      //
      this.menuEditPasteBefore.Index = 0;
      resources.ApplyResources(this.menuEditPasteBefore, "menuEditPasteBefore");
      this.menuEditPasteBefore.Click += new System.EventHandler(this.menuEditPasteBefore_Click);
      //
      // menuEditPasteSpecialBefore
      //
      this.menuEditPasteSpecialBefore.Index = 1;
      resources.ApplyResources(this.menuEditPasteSpecialBefore, "menuEditPasteSpecialBefore");
      this.menuEditPasteSpecialBefore.Click += new System.EventHandler(this.menuEditPasteSpecialBefore_Click);
      //
      // menuEditPasteVariableBefore
      //
      this.menuEditPasteVariableBefore.Index = 2;
      resources.ApplyResources(this.menuEditPasteVariableBefore, "menuEditPasteVariableBefore");
      this.menuEditPasteVariableBefore.Click += new System.EventHandler(this.menuEditPasteVariableBefore_Click);
      //
      // menuEditPasteCombineBefore
      //
      this.menuEditPasteCombineBefore.Index = 3;
      resources.ApplyResources(this.menuEditPasteCombineBefore, "menuEditPasteCombineBefore");
      this.menuEditPasteCombineBefore.Click += new System.EventHandler(this.menuEditPasteCombineBefore_Click);
      //
      // menuEditSep1
      //
      this.menuEditSep1.Index = 7;
      resources.ApplyResources(this.menuEditSep1, "menuEditSep1");
      //
      // menuEditDelete
      //
      this.menuEditDelete.Index = 8;
      resources.ApplyResources(this.menuEditDelete, "menuEditDelete");
      this.menuEditDelete.Click += new System.EventHandler(this.menuEditDelete_Click);
      //
      // menuEditSep2
      //
      this.menuEditSep2.Index = 9;
      resources.ApplyResources(this.menuEditSep2, "menuEditSep2");
      //
      // menuEditUpdate
      //
      this.menuEditUpdate.Index = 10;
      resources.ApplyResources(this.menuEditUpdate, "menuEditUpdate");
      this.menuEditUpdate.Click += new System.EventHandler(this.menuEditUpdate_Click);
      //
      // menuItem37
      //
      this.menuItem37.Index = 11;
      this.menuItem37.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditMoveUp,
            this.menuEditMoveDown,
            this.menuItem38,
            this.menuEditToTop,
            this.menuEditToBottom});
      resources.ApplyResources(this.menuItem37, "menuItem37");
      //
      // menuEditMoveUp
      //
      this.menuEditMoveUp.Index = 0;
      resources.ApplyResources(this.menuEditMoveUp, "menuEditMoveUp");
      this.menuEditMoveUp.Click += new System.EventHandler(this.menuEditMoveUp_Click);
      //
      // menuEditMoveDown
      //
      this.menuEditMoveDown.Index = 1;
      resources.ApplyResources(this.menuEditMoveDown, "menuEditMoveDown");
      this.menuEditMoveDown.Click += new System.EventHandler(this.menuEditMoveDown_Click);
      //
      // menuItem38
      //
      this.menuItem38.Index = 2;
      resources.ApplyResources(this.menuItem38, "menuItem38");
      //
      // menuEditToTop
      //
      this.menuEditToTop.Index = 3;
      resources.ApplyResources(this.menuEditToTop, "menuEditToTop");
      this.menuEditToTop.Click += new System.EventHandler(this.menuEditToTop_Click);
      //
      // menuEditToBottom
      //
      this.menuEditToBottom.Index = 4;
      resources.ApplyResources(this.menuEditToBottom, "menuEditToBottom");
      this.menuEditToBottom.Click += new System.EventHandler(this.menuEditToBottom_Click);
      //
      // menuEditRename
      //
      this.menuEditRename.Index = 12;
      resources.ApplyResources(this.menuEditRename, "menuEditRename");
      this.menuEditRename.Click += new System.EventHandler(this.menuEditRename_Click);
      //
      // menuItemEditConvertVtoQ
      //
      this.menuItemEditConvertVtoQ.Index = 13;
      resources.ApplyResources(this.menuItemEditConvertVtoQ, "menuItemEditConvertVtoQ");
      this.menuItemEditConvertVtoQ.Click += new System.EventHandler(this.menuItemEditConvertVtoQ_Click);
      //
      // menuEditSep3
      //
      this.menuEditSep3.Index = 14;
      resources.ApplyResources(this.menuEditSep3, "menuEditSep3");
      //
      // menuEditSelectAll
      //
      this.menuEditSelectAll.Index = 15;
      resources.ApplyResources(this.menuEditSelectAll, "menuEditSelectAll");
      this.menuEditSelectAll.Click += new System.EventHandler(this.menuEditSelectAll_Click);
      //
      // menuEditSelectChoose
      //
      this.menuEditSelectChoose.Index = 16;
      resources.ApplyResources(this.menuEditSelectChoose, "menuEditSelectChoose");
      this.menuEditSelectChoose.Click += new System.EventHandler(this.menuEditSelectChoose_Click);
      //
      // menuEditSep4
      //
      this.menuEditSep4.Index = 17;
      resources.ApplyResources(this.menuEditSep4, "menuEditSep4");
      //
      // menuEditTextReplace
      //
      this.menuEditTextReplace.Index = 18;
      resources.ApplyResources(this.menuEditTextReplace, "menuEditTextReplace");
      this.menuEditTextReplace.Click += new System.EventHandler(this.menuEditTextReplace_Click);
      //
      // menuEditBlockResponses
      //
      this.menuEditBlockResponses.Index = 19;
      resources.ApplyResources(this.menuEditBlockResponses, "menuEditBlockResponses");
      this.menuEditBlockResponses.Click += new System.EventHandler(this.menuEditBlockResponses_Click);
      //
      // menuEditBlockFilters
      //
      this.menuEditBlockFilters.Index = 20;
      resources.ApplyResources(this.menuEditBlockFilters, "menuEditBlockFilters");
      this.menuEditBlockFilters.Click += new System.EventHandler(this.menuEditBlockFilters_Click);
      //
      // menuEditMultiToSingles
      //
      this.menuEditMultiToSingles.Index = 21;
      resources.ApplyResources(this.menuEditMultiToSingles, "menuEditMultiToSingles");
      this.menuEditMultiToSingles.Click += new System.EventHandler(this.menuEditMultiToSingles_Click);
      //
      // menuEditSep5
      //
      this.menuEditSep5.Index = 22;
      resources.ApplyResources(this.menuEditSep5, "menuEditSep5");
      //
      // menuEditRandomize
      //
      this.menuEditRandomize.Index = 23;
      resources.ApplyResources(this.menuEditRandomize, "menuEditRandomize");
      this.menuEditRandomize.Click += new System.EventHandler(this.menuEditRandomize_Click);
      //
      // menuEditGroup
      //
      this.menuEditGroup.Index = 24;
      resources.ApplyResources(this.menuEditGroup, "menuEditGroup");
      this.menuEditGroup.Click += new System.EventHandler(this.menuEditGroup_Click);
      //
      // menuEditHideGroups
      //
      this.menuEditHideGroups.Index = 25;
      resources.ApplyResources(this.menuEditHideGroups, "menuEditHideGroups");
      this.menuEditHideGroups.Click += new System.EventHandler(this.menuEditHideGroups_Click);
      //
      // menuEditSep6
      //
      this.menuEditSep6.Index = 26;
      resources.ApplyResources(this.menuEditSep6, "menuEditSep6");
      //
      // menuItemEditAddMarkers
      //
      this.menuItemEditAddMarkers.Index = 27;
      resources.ApplyResources(this.menuItemEditAddMarkers, "menuItemEditAddMarkers");
      this.menuItemEditAddMarkers.Click += new System.EventHandler(this.menuItemEditAddMarkers_Click);
      //
      // menuEditRemoveReferences
      //
      this.menuEditRemoveReferences.Index = 28;
      resources.ApplyResources(this.menuEditRemoveReferences, "menuEditRemoveReferences");
      this.menuEditRemoveReferences.Click += new System.EventHandler(this.menuEditRemoveReferences_Click);
      //
      // menuItem9
      //
      this.menuItem9.Index = 2;
      this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuInsertQuestion,
            this.menuInsertQuestionBefore,
            this.menuInsertSep1,
            this.menuInsertFromText,
            this.menuInsertSep2,
            this.menuInsertFilter,
            this.menuItemInsertCreateFilters,
            this.menuInsertSep3,
            this.menuInsertVariable,
            this.menuItem14,
            this.menuItemInsertGrid});
      resources.ApplyResources(this.menuItem9, "menuItem9");
      //
      // menuInsertQuestion
      //
      this.menuInsertQuestion.Index = 0;
      resources.ApplyResources(this.menuInsertQuestion, "menuInsertQuestion");
      this.menuInsertQuestion.Click += new System.EventHandler(this.menuInsertQuestion_Click);
      //
      // menuInsertQuestionBefore
      //
      this.menuInsertQuestionBefore.Index = 1;
      resources.ApplyResources(this.menuInsertQuestionBefore, "menuInsertQuestionBefore");
      this.menuInsertQuestionBefore.Click += new System.EventHandler(this.menuInsertQuestionBefore_Click);
      //
      // menuInsertSep1
      //
      this.menuInsertSep1.Index = 2;
      resources.ApplyResources(this.menuInsertSep1, "menuInsertSep1");
      //
      // menuInsertFromText
      //
      this.menuInsertFromText.Index = 3;
      resources.ApplyResources(this.menuInsertFromText, "menuInsertFromText");
      this.menuInsertFromText.Click += new System.EventHandler(this.menuInsertFromText_Click);
      //
      // menuInsertSep2
      //
      this.menuInsertSep2.Index = 4;
      resources.ApplyResources(this.menuInsertSep2, "menuInsertSep2");
      //
      // menuInsertFilter
      //
      this.menuInsertFilter.Index = 5;
      resources.ApplyResources(this.menuInsertFilter, "menuInsertFilter");
      this.menuInsertFilter.Click += new System.EventHandler(this.menuInsertFilter_Click);
      //
      // menuItemInsertCreateFilters
      //
      this.menuItemInsertCreateFilters.Index = 6;
      resources.ApplyResources(this.menuItemInsertCreateFilters, "menuItemInsertCreateFilters");
      this.menuItemInsertCreateFilters.Click += new System.EventHandler(this.menuItemInsertCreateFilters_Click);
      //
      // menuInsertSep3
      //
      this.menuInsertSep3.Index = 7;
      resources.ApplyResources(this.menuInsertSep3, "menuInsertSep3");
      //
      // menuInsertVariable
      //
      this.menuInsertVariable.Index = 8;
      resources.ApplyResources(this.menuInsertVariable, "menuInsertVariable");
      this.menuInsertVariable.Click += new System.EventHandler(this.menuInsertVariable_Click);
      //
      // menuItem14
      //
      this.menuItem14.Index = 9;
      resources.ApplyResources(this.menuItem14, "menuItem14");
      //
      // menuItemInsertGrid
      //
      this.menuItemInsertGrid.Index = 10;
      resources.ApplyResources(this.menuItemInsertGrid, "menuItemInsertGrid");
      this.menuItemInsertGrid.Click += new System.EventHandler(this.menuItemInsertGrid_Click);
      //
      // menuProject
      //
      this.menuProject.Index = 3;
      this.menuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuProjectGlobal,
            this.menuProjectScan,
            this.menuProjectSep1,
            this.menuProjectDataLocations,
            this.menuProjectSep2,
            this.menuProjectOutResponseTexts,
            this.menuProjectGetResponseTexts,
            this.menuProjectSep3,
            this.menuProjectOutputInterviewText,
            this.menuProjectOutputText,
            this.menuProjectInputText,
            this.menuProjectSep4,
            this.menuProjectPrintQuestionnaire,
            this.menuItem19,
            this.menuItemProjectEntryList,
            this.menuItemViewSelected,
            this.menuProjectSep5,
            this.menuProjectClassicPrepare,
            this.menuProjectSep6,
            this.menuItemProjectRefresh});
      resources.ApplyResources(this.menuProject, "menuProject");
      //
      // menuProjectGlobal
      //
      this.menuProjectGlobal.Index = 0;
      resources.ApplyResources(this.menuProjectGlobal, "menuProjectGlobal");
      this.menuProjectGlobal.Click += new System.EventHandler(this.menuProjectGlobal_Click);
      //
      // menuProjectScan
      //
      this.menuProjectScan.Index = 1;
      resources.ApplyResources(this.menuProjectScan, "menuProjectScan");
      this.menuProjectScan.Click += new System.EventHandler(this.menuProjectScan_Click);
      //
      // menuProjectSep1
      //
      this.menuProjectSep1.Index = 2;
      resources.ApplyResources(this.menuProjectSep1, "menuProjectSep1");
      //
      // menuProjectDataLocations
      //
      this.menuProjectDataLocations.Index = 3;
      resources.ApplyResources(this.menuProjectDataLocations, "menuProjectDataLocations");
      this.menuProjectDataLocations.Click += new System.EventHandler(this.menuProjectDataLocations_Click);
      //
      // menuProjectSep2
      //
      this.menuProjectSep2.Index = 4;
      resources.ApplyResources(this.menuProjectSep2, "menuProjectSep2");
      //
      // menuProjectOutResponseTexts
      //
      this.menuProjectOutResponseTexts.Index = 5;
      resources.ApplyResources(this.menuProjectOutResponseTexts, "menuProjectOutResponseTexts");
      this.menuProjectOutResponseTexts.Click += new System.EventHandler(this.menuProjectOutResponseTexts_Click);
      //
      // menuProjectGetResponseTexts
      //
      this.menuProjectGetResponseTexts.Index = 6;
      resources.ApplyResources(this.menuProjectGetResponseTexts, "menuProjectGetResponseTexts");
      this.menuProjectGetResponseTexts.Click += new System.EventHandler(this.menuProjectGetResponseTexts_Click);
      //
      // menuProjectSep3
      //
      this.menuProjectSep3.Index = 7;
      resources.ApplyResources(this.menuProjectSep3, "menuProjectSep3");
      //
      // menuProjectOutputInterviewText
      //
      this.menuProjectOutputInterviewText.Index = 8;
      resources.ApplyResources(this.menuProjectOutputInterviewText, "menuProjectOutputInterviewText");
      this.menuProjectOutputInterviewText.Click += new System.EventHandler(this.menuProjectOutputInterviewText_Click);
      //
      // menuProjectOutputText
      //
      this.menuProjectOutputText.Index = 9;
      resources.ApplyResources(this.menuProjectOutputText, "menuProjectOutputText");
      this.menuProjectOutputText.Click += new System.EventHandler(this.menuProjectOutputText_Click);
      //
      // menuProjectInputText
      //
      this.menuProjectInputText.Index = 10;
      resources.ApplyResources(this.menuProjectInputText, "menuProjectInputText");
      this.menuProjectInputText.Click += new System.EventHandler(this.menuProjectInputText_Click);
      //
      // menuProjectSep4
      //
      this.menuProjectSep4.Index = 11;
      resources.ApplyResources(this.menuProjectSep4, "menuProjectSep4");
      //
      // menuProjectPrintQuestionnaire
      //
      this.menuProjectPrintQuestionnaire.Index = 12;
      resources.ApplyResources(this.menuProjectPrintQuestionnaire, "menuProjectPrintQuestionnaire");
      this.menuProjectPrintQuestionnaire.Click += new System.EventHandler(this.menuProjectPrintQuestionnaire_Click);
      //
      // menuItem19
      //
      this.menuItem19.Index = 13;
      resources.ApplyResources(this.menuItem19, "menuItem19");
      //
      // menuItemProjectEntryList
      //
      this.menuItemProjectEntryList.Index = 14;
      resources.ApplyResources(this.menuItemProjectEntryList, "menuItemProjectEntryList");
      this.menuItemProjectEntryList.Click += new System.EventHandler(this.menuItemProjectEntryList_Click);
      //
      // menuItemViewSelected
      //
      this.menuItemViewSelected.Index = 15;
      resources.ApplyResources(this.menuItemViewSelected, "menuItemViewSelected");
      this.menuItemViewSelected.Click += new System.EventHandler(this.menuItemViewSelected_Click);
      //
      // menuProjectSep5
      //
      this.menuProjectSep5.Index = 16;
      resources.ApplyResources(this.menuProjectSep5, "menuProjectSep5");
      //
      // menuProjectClassicPrepare
      //
      this.menuProjectClassicPrepare.Index = 17;
      resources.ApplyResources(this.menuProjectClassicPrepare, "menuProjectClassicPrepare");
      this.menuProjectClassicPrepare.Click += new System.EventHandler(this.menuProjectClassicPrepare_Click);
      //
      // menuProjectSep6
      //
      this.menuProjectSep6.Index = 18;
      resources.ApplyResources(this.menuProjectSep6, "menuProjectSep6");
      //
      // menuItemProjectRefresh
      //
      this.menuItemProjectRefresh.Index = 19;
      resources.ApplyResources(this.menuItemProjectRefresh, "menuItemProjectRefresh");
      this.menuItemProjectRefresh.Click += new System.EventHandler(this.menuItemProjectRefresh_Click);
      //
      // menuItemAnswers
      //
      this.menuItemAnswers.Index = 4;
      this.menuItemAnswers.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemInputTestAll,
            this.menuItemInputTestSelected,
            this.menuItem41,
            this.menuItemInputUpdate,
            this.menuItem16,
            this.menuItemInputCreate,
            this.menuItemInputUse,
            this.menuItemAnswersExtract,
            this.menuItem5,
            this.menuItemInputDownloadAll,
            this.menuItemInputDownloadNew,
            this.menuItem42,
            this.menuItemInputConvert,
            this.menuItemInputCombine,
            this.menuItem1,
            this.menuItemInputTextToResponse,
            this.menuItemInputMultiCombinations,
            this.menuItem18,
            this.menuItemInputQIF});
      resources.ApplyResources(this.menuItemAnswers, "menuItemAnswers");
      //
      // menuItemInputTestAll
      //
      this.menuItemInputTestAll.Index = 0;
      resources.ApplyResources(this.menuItemInputTestAll, "menuItemInputTestAll");
      this.menuItemInputTestAll.Click += new System.EventHandler(this.menuItemInputTestAll_Click);
      //
      // menuItemInputTestSelected
      //
      this.menuItemInputTestSelected.Index = 1;
      resources.ApplyResources(this.menuItemInputTestSelected, "menuItemInputTestSelected");
      this.menuItemInputTestSelected.Click += new System.EventHandler(this.menuItemInputTestSelected_Click);
      //
      // menuItem41
      //
      this.menuItem41.Index = 2;
      resources.ApplyResources(this.menuItem41, "menuItem41");
      //
      // menuItemInputUpdate
      //
      this.menuItemInputUpdate.Index = 3;
      resources.ApplyResources(this.menuItemInputUpdate, "menuItemInputUpdate");
      this.menuItemInputUpdate.Click += new System.EventHandler(this.menuItemInputUpdate_Click);
      //
      // menuItem16
      //
      this.menuItem16.Index = 4;
      resources.ApplyResources(this.menuItem16, "menuItem16");
      //
      // menuItemInputCreate
      //
      this.menuItemInputCreate.Index = 5;
      resources.ApplyResources(this.menuItemInputCreate, "menuItemInputCreate");
      this.menuItemInputCreate.Click += new System.EventHandler(this.menuItemInputCreate_Click);
      //
      // menuItemInputUse
      //
      this.menuItemInputUse.Index = 6;
      resources.ApplyResources(this.menuItemInputUse, "menuItemInputUse");
      this.menuItemInputUse.Click += new System.EventHandler(this.menuItemInputUse_Click);
      //
      // menuItemAnswersExtract
      //
      this.menuItemAnswersExtract.Index = 7;
      resources.ApplyResources(this.menuItemAnswersExtract, "menuItemAnswersExtract");
      this.menuItemAnswersExtract.Click += new System.EventHandler(this.menuItemAnswersExtract_Click);
      //
      // menuItem5
      //
      this.menuItem5.Index = 8;
      resources.ApplyResources(this.menuItem5, "menuItem5");
      //
      // menuItemInputDownloadAll
      //
      this.menuItemInputDownloadAll.Index = 9;
      resources.ApplyResources(this.menuItemInputDownloadAll, "menuItemInputDownloadAll");
      this.menuItemInputDownloadAll.Click += new System.EventHandler(this.menuItemInputDownloadAll_Click);
      //
      // menuItemInputDownloadNew
      //
      this.menuItemInputDownloadNew.Index = 10;
      resources.ApplyResources(this.menuItemInputDownloadNew, "menuItemInputDownloadNew");
      this.menuItemInputDownloadNew.Click += new System.EventHandler(this.menuItemInputDownloadNew_Click);
      //
      // menuItem42
      //
      this.menuItem42.Index = 11;
      resources.ApplyResources(this.menuItem42, "menuItem42");
      //
      // menuItemInputConvert
      //
      this.menuItemInputConvert.Index = 12;
      resources.ApplyResources(this.menuItemInputConvert, "menuItemInputConvert");
      this.menuItemInputConvert.Click += new System.EventHandler(this.menuItemInputConvert_Click);
      //
      // menuItemInputCombine
      //
      this.menuItemInputCombine.Index = 13;
      resources.ApplyResources(this.menuItemInputCombine, "menuItemInputCombine");
      this.menuItemInputCombine.Click += new System.EventHandler(this.menuItemInputCombine_Click);
      //
      // menuItem1
      //
      this.menuItem1.Index = 14;
      resources.ApplyResources(this.menuItem1, "menuItem1");
      //
      // menuItemInputTextToResponse
      //
      this.menuItemInputTextToResponse.Index = 15;
      resources.ApplyResources(this.menuItemInputTextToResponse, "menuItemInputTextToResponse");
      this.menuItemInputTextToResponse.Click += new System.EventHandler(this.menuItemInputTextToResponse_Click);
      //
      // menuItemInputMultiCombinations
      //
      this.menuItemInputMultiCombinations.Index = 16;
      resources.ApplyResources(this.menuItemInputMultiCombinations, "menuItemInputMultiCombinations");
      this.menuItemInputMultiCombinations.Click += new System.EventHandler(this.menuItemInputMultiCombinations_Click);
      //
      // menuItem18
      //
      this.menuItem18.Index = 17;
      resources.ApplyResources(this.menuItem18, "menuItem18");
      //
      // menuItemInputQIF
      //
      this.menuItemInputQIF.Index = 18;
      resources.ApplyResources(this.menuItemInputQIF, "menuItemInputQIF");
      this.menuItemInputQIF.Click += new System.EventHandler(this.menuItemInputQIF_Click);
      //
      // menuItemData
      //
      this.menuItemData.Index = 5;
      this.menuItemData.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDataRefresh,
            this.menuDataCheck,
            this.menuItem44,
            this.menuItemDataUpdate,
            this.menuItemDataMerge,
            this.menuItem21,
            this.menuDataWeight,
            this.menuItem11,
            this.menuDataView,
            this.menuDataViewSelected,
            this.menuItem47,
            this.menuItemDataToAnother,
            this.menuDataExport,
            this.menuExportCoding,
            this.menuItem51,
            this.menuDataReadyList,
            this.menuEmptyDataReady});
      resources.ApplyResources(this.menuItemData, "menuItemData");
      //
      // menuItemDataRefresh
      //
      this.menuItemDataRefresh.Index = 0;
      resources.ApplyResources(this.menuItemDataRefresh, "menuItemDataRefresh");
      this.menuItemDataRefresh.Click += new System.EventHandler(this.menuItemDataRefresh_Click);
      //
      // menuDataCheck
      //
      this.menuDataCheck.Index = 1;
      resources.ApplyResources(this.menuDataCheck, "menuDataCheck");
      this.menuDataCheck.Click += new System.EventHandler(this.menuDataCheck_Click);
      //
      // menuItem44
      //
      this.menuItem44.Index = 2;
      resources.ApplyResources(this.menuItem44, "menuItem44");
      //
      // menuItemDataUpdate
      //
      this.menuItemDataUpdate.Index = 3;
      resources.ApplyResources(this.menuItemDataUpdate, "menuItemDataUpdate");
      this.menuItemDataUpdate.Click += new System.EventHandler(this.menuItemDataUpdate_Click);
      //
      // menuItemDataMerge
      //
      this.menuItemDataMerge.Index = 4;
      resources.ApplyResources(this.menuItemDataMerge, "menuItemDataMerge");
      this.menuItemDataMerge.Click += new System.EventHandler(this.menuItemDataMerge_Click);
      //
      // menuItem21
      //
      this.menuItem21.Index = 5;
      resources.ApplyResources(this.menuItem21, "menuItem21");
      //
      // menuDataWeight
      //
      this.menuDataWeight.Index = 6;
      resources.ApplyResources(this.menuDataWeight, "menuDataWeight");
      this.menuDataWeight.Click += new System.EventHandler(this.menuDataWeight_Click);
      //
      // menuItem11
      //
      this.menuItem11.Index = 7;
      resources.ApplyResources(this.menuItem11, "menuItem11");
      //
      // menuDataView
      //
      this.menuDataView.Index = 8;
      resources.ApplyResources(this.menuDataView, "menuDataView");
      this.menuDataView.Click += new System.EventHandler(this.menuDataView_Click);
      //
      // menuDataViewSelected
      //
      this.menuDataViewSelected.Index = 9;
      resources.ApplyResources(this.menuDataViewSelected, "menuDataViewSelected");
      this.menuDataViewSelected.Click += new System.EventHandler(this.menuDataViewSelected_Click);
      //
      // menuItem47
      //
      this.menuItem47.Index = 10;
      resources.ApplyResources(this.menuItem47, "menuItem47");
      //
      // menuItemDataToAnother
      //
      this.menuItemDataToAnother.Index = 11;
      resources.ApplyResources(this.menuItemDataToAnother, "menuItemDataToAnother");
      this.menuItemDataToAnother.Click += new System.EventHandler(this.menuItemDataToAnother_Click);
      //
      // menuDataExport
      //
      this.menuDataExport.Index = 12;
      resources.ApplyResources(this.menuDataExport, "menuDataExport");
      this.menuDataExport.Click += new System.EventHandler(this.menuDataExport_Click);
      //
      // menuExportCoding
      //
      this.menuExportCoding.Index = 13;
      resources.ApplyResources(this.menuExportCoding, "menuExportCoding");
      this.menuExportCoding.Click += new System.EventHandler(this.menuExportCoding_Click);
      //
      // menuItem51
      //
      this.menuItem51.Index = 14;
      resources.ApplyResources(this.menuItem51, "menuItem51");
      //
      // menuDataReadyList
      //
      this.menuDataReadyList.Index = 15;
      resources.ApplyResources(this.menuDataReadyList, "menuDataReadyList");
      this.menuDataReadyList.Click += new System.EventHandler(this.menuDataReadyList_Click);
      //
      // menuEmptyDataReady
      //
      this.menuEmptyDataReady.Index = 16;
      resources.ApplyResources(this.menuEmptyDataReady, "menuEmptyDataReady");
      this.menuEmptyDataReady.Click += new System.EventHandler(this.menuEmptyDataReady_Click);
      //
      // menuItemCati
      //
      this.menuItemCati.Index = 6;
      this.menuItemCati.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCATICreateQuota,
            this.menuItemCatiViewQuota,
            this.menuItemCATIEditQuota,
            this.menuItem2,
            this.menuItemCATICreateSample,
            this.menuItemCATIAddSample,
            this.menuItemCatiSampleReport,
            this.menuItem50,
            this.menuItemCatiCurrent,
            this.menuItemCATICurrentExport,
            this.menuItem7,
            this.menuItemCatiLatestOutcomes,
            this.menuItemCatiAppList,
            this.menuItemCatiCallOutcomes,
            this.menuItem8,
            this.menuItem13,
            this.menuItemCatiSampleEncrypt,
            this.menuItemCatiSampleDecrypt,
            this.menuItemCatiGetKeys,
            this.menuItem3,
            this.menuItemCatiQIF});
      resources.ApplyResources(this.menuItemCati, "menuItemCati");
      //
      // menuItemCATICreateQuota
      //
      this.menuItemCATICreateQuota.Index = 0;
      resources.ApplyResources(this.menuItemCATICreateQuota, "menuItemCATICreateQuota");
      this.menuItemCATICreateQuota.Click += new System.EventHandler(this.MenuItemCATICreateQuota_Click);
      //
      // menuItemCatiViewQuota
      //
      this.menuItemCatiViewQuota.Index = 1;
      resources.ApplyResources(this.menuItemCatiViewQuota, "menuItemCatiViewQuota");
      this.menuItemCatiViewQuota.Click += new System.EventHandler(this.MenuItemCatiViewQuota_Click);
      //
      // menuItemCATIEditQuota
      //
      this.menuItemCATIEditQuota.Index = 2;
      resources.ApplyResources(this.menuItemCATIEditQuota, "menuItemCATIEditQuota");
      this.menuItemCATIEditQuota.Click += new System.EventHandler(this.MenuItemCatiEditQuota_Click);
      //
      // menuItem2
      //
      this.menuItem2.Index = 3;
      resources.ApplyResources(this.menuItem2, "menuItem2");
      //
      // menuItemCATICreateSample
      //
      this.menuItemCATICreateSample.Index = 4;
      resources.ApplyResources(this.menuItemCATICreateSample, "menuItemCATICreateSample");
      this.menuItemCATICreateSample.Click += new System.EventHandler(this.MenuItemCATICreateSample_Click);
      //
      // menuItemCATIAddSample
      //
      this.menuItemCATIAddSample.Index = 5;
      resources.ApplyResources(this.menuItemCATIAddSample, "menuItemCATIAddSample");
      this.menuItemCATIAddSample.Click += new System.EventHandler(this.MenuItemCATIAddSample_Click);
      //
      // menuItemCatiSampleReport
      //
      this.menuItemCatiSampleReport.Index = 6;
      resources.ApplyResources(this.menuItemCatiSampleReport, "menuItemCatiSampleReport");
      this.menuItemCatiSampleReport.Click += new System.EventHandler(this.menuItemCatiSampleReport_Click);
      //
      // menuItem50
      //
      this.menuItem50.Index = 7;
      resources.ApplyResources(this.menuItem50, "menuItem50");
      //
      // menuItemCatiCurrent
      //
      this.menuItemCatiCurrent.Index = 8;
      resources.ApplyResources(this.menuItemCatiCurrent, "menuItemCatiCurrent");
      this.menuItemCatiCurrent.Click += new System.EventHandler(this.menuItemCatiCurrent_Click);
      //
      // menuItemCATICurrentExport
      //
      this.menuItemCATICurrentExport.Index = 9;
      resources.ApplyResources(this.menuItemCATICurrentExport, "menuItemCATICurrentExport");
      this.menuItemCATICurrentExport.Click += new System.EventHandler(this.menuItemCATICurrentExport_Click);
      //
      // menuItem7
      //
      this.menuItem7.Index = 10;
      resources.ApplyResources(this.menuItem7, "menuItem7");
      //
      // menuItemCatiLatestOutcomes
      //
      this.menuItemCatiLatestOutcomes.Index = 11;
      resources.ApplyResources(this.menuItemCatiLatestOutcomes, "menuItemCatiLatestOutcomes");
      this.menuItemCatiLatestOutcomes.Click += new System.EventHandler(this.menuItemCatiLatestOutcomes_Click);
      //
      // menuItemCatiAppList
      //
      this.menuItemCatiAppList.Index = 12;
      resources.ApplyResources(this.menuItemCatiAppList, "menuItemCatiAppList");
      this.menuItemCatiAppList.Click += new System.EventHandler(this.menuItemCatiAppList_Click);
      //
      // menuItemCatiCallOutcomes
      //
      this.menuItemCatiCallOutcomes.Index = 13;
      resources.ApplyResources(this.menuItemCatiCallOutcomes, "menuItemCatiCallOutcomes");
      this.menuItemCatiCallOutcomes.Click += new System.EventHandler(this.menuItemCatiCallOutcomes_Click);
      //
      // menuItem8
      //
      this.menuItem8.Index = 14;
      this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCatiSerialErrors,
            this.menuItemCatiSerialFull});
      resources.ApplyResources(this.menuItem8, "menuItem8");
      //
      // menuItemCatiSerialErrors
      //
      this.menuItemCatiSerialErrors.Index = 0;
      resources.ApplyResources(this.menuItemCatiSerialErrors, "menuItemCatiSerialErrors");
      this.menuItemCatiSerialErrors.Click += new System.EventHandler(this.menuItemCatiSerialErrors_Click);
      //
      // menuItemCatiSerialFull
      //
      this.menuItemCatiSerialFull.Index = 1;
      resources.ApplyResources(this.menuItemCatiSerialFull, "menuItemCatiSerialFull");
      this.menuItemCatiSerialFull.Click += new System.EventHandler(this.menuItemCatiSerialFull_Click);
      //
      // menuItem13
      //
      this.menuItem13.Index = 15;
      resources.ApplyResources(this.menuItem13, "menuItem13");
      //
      // menuItemCatiSampleEncrypt
      //
      this.menuItemCatiSampleEncrypt.Index = 16;
      resources.ApplyResources(this.menuItemCatiSampleEncrypt, "menuItemCatiSampleEncrypt");
      this.menuItemCatiSampleEncrypt.Click += new System.EventHandler(this.menuItemCatiSampleEncrypt_Click);
      //
      // menuItemCatiSampleDecrypt
      //
      this.menuItemCatiSampleDecrypt.Index = 17;
      resources.ApplyResources(this.menuItemCatiSampleDecrypt, "menuItemCatiSampleDecrypt");
      this.menuItemCatiSampleDecrypt.Click += new System.EventHandler(this.menuItemCatiSampleDecrypt_Click);
      //
      // menuItemCatiGetKeys
      //
      this.menuItemCatiGetKeys.Index = 18;
      resources.ApplyResources(this.menuItemCatiGetKeys, "menuItemCatiGetKeys");
      this.menuItemCatiGetKeys.Click += new System.EventHandler(this.menuItemCatiGetKeys_Click);
      //
      // menuItem3
      //
      this.menuItem3.Index = 19;
      resources.ApplyResources(this.menuItem3, "menuItem3");
      //
      // menuItemCatiQIF
      //
      this.menuItemCatiQIF.Index = 20;
      resources.ApplyResources(this.menuItemCatiQIF, "menuItemCatiQIF");
      this.menuItemCatiQIF.Click += new System.EventHandler(this.menuItemCatiQIF_Click);
      //
      // menuItem22
      //
      this.menuItem22.Index = 7;
      this.menuItem22.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuReportSummary,
            this.menuReportCombinations,
            this.menuAnalysisSep1,
            this.menuReportDrill,
            this.menuAnalysisMake,
            this.menuAnalysisUse,
            this.menuAnalysisSep2,
            this.menuAnalysisDefaultFormats,
            this.menuItem6,
            this.menuAnalysisOpenTables,
            this.menuAnalysisSummaryQTF,
            this.menuAnalysisRunTables,
            this.menuAnalysisSep3,
            this.menuAnalysisReflectExport});
      resources.ApplyResources(this.menuItem22, "menuItem22");
      //
      // menuReportSummary
      //
      this.menuReportSummary.Index = 0;
      resources.ApplyResources(this.menuReportSummary, "menuReportSummary");
      this.menuReportSummary.Click += new System.EventHandler(this.menuReportSummary_Click);
      //
      // menuReportCombinations
      //
      this.menuReportCombinations.Index = 1;
      resources.ApplyResources(this.menuReportCombinations, "menuReportCombinations");
      this.menuReportCombinations.Click += new System.EventHandler(this.menuReportCombinations_Click);
      //
      // menuAnalysisSep1
      //
      this.menuAnalysisSep1.Index = 2;
      resources.ApplyResources(this.menuAnalysisSep1, "menuAnalysisSep1");
      //
      // menuReportDrill
      //
      this.menuReportDrill.Index = 3;
      resources.ApplyResources(this.menuReportDrill, "menuReportDrill");
      this.menuReportDrill.Click += new System.EventHandler(this.menuReportDrill_Click);
      //
      // menuAnalysisMake
      //
      this.menuAnalysisMake.Index = 4;
      resources.ApplyResources(this.menuAnalysisMake, "menuAnalysisMake");
      this.menuAnalysisMake.Click += new System.EventHandler(this.menuAnalysisMake_Click);
      //
      // menuAnalysisUse
      //
      this.menuAnalysisUse.Index = 5;
      resources.ApplyResources(this.menuAnalysisUse, "menuAnalysisUse");
      this.menuAnalysisUse.Click += new System.EventHandler(this.menuAnalysisUse_Click);
      //
      // menuAnalysisSep2
      //
      this.menuAnalysisSep2.Index = 6;
      resources.ApplyResources(this.menuAnalysisSep2, "menuAnalysisSep2");
      //
      // menuAnalysisDefaultFormats
      //
      this.menuAnalysisDefaultFormats.Index = 7;
      resources.ApplyResources(this.menuAnalysisDefaultFormats, "menuAnalysisDefaultFormats");
      this.menuAnalysisDefaultFormats.Click += new System.EventHandler(this.menuAnalysisDefaultFormats_Click);
      //
      // menuItem6
      //
      this.menuItem6.Index = 8;
      resources.ApplyResources(this.menuItem6, "menuItem6");
      //
      // menuAnalysisOpenTables
      //
      this.menuAnalysisOpenTables.Index = 9;
      resources.ApplyResources(this.menuAnalysisOpenTables, "menuAnalysisOpenTables");
      this.menuAnalysisOpenTables.Click += new System.EventHandler(this.menuAnalysisOpenTables_Click);
      //
      // menuAnalysisSummaryQTF
      //
      this.menuAnalysisSummaryQTF.Index = 10;
      resources.ApplyResources(this.menuAnalysisSummaryQTF, "menuAnalysisSummaryQTF");
      this.menuAnalysisSummaryQTF.Click += new System.EventHandler(this.menuAnalysisSummaryQTF_Click);
      //
      // menuAnalysisRunTables
      //
      this.menuAnalysisRunTables.Index = 11;
      resources.ApplyResources(this.menuAnalysisRunTables, "menuAnalysisRunTables");
      this.menuAnalysisRunTables.Click += new System.EventHandler(this.menuAnalysisRunTables_Click);
      //
      // menuAnalysisSep3
      //
      this.menuAnalysisSep3.Index = 12;
      resources.ApplyResources(this.menuAnalysisSep3, "menuAnalysisSep3");
      //
      // menuAnalysisReflectExport
      //
      this.menuAnalysisReflectExport.Index = 13;
      resources.ApplyResources(this.menuAnalysisReflectExport, "menuAnalysisReflectExport");
      this.menuAnalysisReflectExport.Click += new System.EventHandler(this.menuAnalysisReflectExport_Click);
      //
      // menuItemCL
      //
      this.menuItemCL.Index = 8;
      this.menuItemCL.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuCLRunPP,
            this.menuCLRunCL,
            this.menuCLConvertCSV,
            this.menuCLCheckSTP,
            this.menuCLViewErrors});
      resources.ApplyResources(this.menuItemCL, "menuItemCL");
      //
      // menuCLRunPP
      //
      this.menuCLRunPP.Index = 0;
      resources.ApplyResources(this.menuCLRunPP, "menuCLRunPP");
      this.menuCLRunPP.Click += new System.EventHandler(this.menuCLRunPP_Click);
      //
      // menuCLRunCL
      //
      this.menuCLRunCL.Index = 1;
      resources.ApplyResources(this.menuCLRunCL, "menuCLRunCL");
      this.menuCLRunCL.Click += new System.EventHandler(this.menuCLRunCL_Click);
      //
      // menuCLConvertCSV
      //
      this.menuCLConvertCSV.Index = 2;
      resources.ApplyResources(this.menuCLConvertCSV, "menuCLConvertCSV");
      this.menuCLConvertCSV.Click += new System.EventHandler(this.menuCLConvertCSV_Click);
      //
      // menuCLCheckSTP
      //
      this.menuCLCheckSTP.Index = 3;
      resources.ApplyResources(this.menuCLCheckSTP, "menuCLCheckSTP");
      this.menuCLCheckSTP.Click += new System.EventHandler(this.menuCLCheckSTP_Click);
      //
      // menuCLViewErrors
      //
      this.menuCLViewErrors.Index = 4;
      resources.ApplyResources(this.menuCLViewErrors, "menuCLViewErrors");
      this.menuCLViewErrors.Click += new System.EventHandler(this.menuCLViewErrors_Click);
      //
      // menuItemRaw
      //
      this.menuItemRaw.Index = 9;
      this.menuItemRaw.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuDataRawView,
            this.menuDataRawCSVView,
            this.menuItem35,
            this.menuDataRawSpread});
      resources.ApplyResources(this.menuItemRaw, "menuItemRaw");
      //
      // menuDataRawView
      //
      this.menuDataRawView.Index = 0;
      resources.ApplyResources(this.menuDataRawView, "menuDataRawView");
      this.menuDataRawView.Click += new System.EventHandler(this.menuDataRawView_Click);
      //
      // menuDataRawCSVView
      //
      this.menuDataRawCSVView.Index = 1;
      resources.ApplyResources(this.menuDataRawCSVView, "menuDataRawCSVView");
      this.menuDataRawCSVView.Click += new System.EventHandler(this.menuDataRawCSVView_Click);
      //
      // menuItem35
      //
      this.menuItem35.Index = 2;
      resources.ApplyResources(this.menuItem35, "menuItem35");
      //
      // menuDataRawSpread
      //
      this.menuDataRawSpread.Index = 3;
      resources.ApplyResources(this.menuDataRawSpread, "menuDataRawSpread");
      this.menuDataRawSpread.Click += new System.EventHandler(this.menuDataRawSpread_Click);
      //
      // menuItemTools
      //
      this.menuItemTools.Index = 10;
      this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuToolsActivate,
            this.menuToolsSep1,
            this.menuToolsViewLicences,
            this.menuToolsSep2,
            this.menuToolsOptions,
            this.menuToolsMainWidths});
      resources.ApplyResources(this.menuItemTools, "menuItemTools");
      //
      // menuToolsActivate
      //
      this.menuToolsActivate.Index = 0;
      resources.ApplyResources(this.menuToolsActivate, "menuToolsActivate");
      this.menuToolsActivate.Click += new System.EventHandler(this.menuToolsActivate_Click);
      //
      // menuToolsSep1
      //
      this.menuToolsSep1.Index = 1;
      resources.ApplyResources(this.menuToolsSep1, "menuToolsSep1");
      //
      // menuToolsViewLicences
      //
      this.menuToolsViewLicences.Index = 2;
      resources.ApplyResources(this.menuToolsViewLicences, "menuToolsViewLicences");
      this.menuToolsViewLicences.Click += new System.EventHandler(this.menuToolsViewLicences_Click);
      //
      // menuToolsSep2
      //
      this.menuToolsSep2.Index = 3;
      resources.ApplyResources(this.menuToolsSep2, "menuToolsSep2");
      //
      // menuToolsOptions
      //
      this.menuToolsOptions.Index = 4;
      resources.ApplyResources(this.menuToolsOptions, "menuToolsOptions");
      this.menuToolsOptions.Click += new System.EventHandler(this.menuToolsOptions_Click);
      //
      // menuToolsMainWidths
      //
      this.menuToolsMainWidths.Index = 5;
      resources.ApplyResources(this.menuToolsMainWidths, "menuToolsMainWidths");
      this.menuToolsMainWidths.Click += new System.EventHandler(this.menuToolsMainWidths_Click);
      //
      // menuItem10
      //
      this.menuItem10.Index = 11;
      this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuHelpContents,
            this.menuItem15,
            this.menuHelpAbout,
            this.menuHelpUpdates});
      resources.ApplyResources(this.menuItem10, "menuItem10");
      //
      // menuHelpContents
      //
      this.menuHelpContents.Index = 0;
      resources.ApplyResources(this.menuHelpContents, "menuHelpContents");
      this.menuHelpContents.Click += new System.EventHandler(this.menuHelpContents_Click);
      //
      // menuItem15
      //
      this.menuItem15.Index = 1;
      resources.ApplyResources(this.menuItem15, "menuItem15");
      //
      // menuHelpAbout
      //
      this.menuHelpAbout.Index = 2;
      resources.ApplyResources(this.menuHelpAbout, "menuHelpAbout");
      this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
      //
      // menuHelpUpdates
      //
      this.menuHelpUpdates.Index = 3;
      resources.ApplyResources(this.menuHelpUpdates, "menuHelpUpdates");
      this.menuHelpUpdates.Click += new System.EventHandler(this.menuHelpUpdates_Click);
      //
      // contextMenuMain
      //
      this.contextMenuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuContextView,
            this.menuContextUpdate,
            this.menuContextRename,
            this.menuItem32,
            this.menuContextCut,
            this.menuContextCopy,
            this.menuContextPaste,
            this.menuContextPasteSpecial,
            this.menuContextPasteVariables,
            this.menuContextPasteCombine,
            this.menuContextPasteBefore,
            this.menuItem4,
            this.menuContextDelete,
            this.menuItem12,
            this.menuContextQuestion,
            this.menuContextFilter,
            this.menuContextVariable});
      //
      // menuContextView
      //
      this.menuContextView.Index = 0;
      resources.ApplyResources(this.menuContextView, "menuContextView");
      this.menuContextView.Click += new System.EventHandler(this.menuContextView_Click);
      //
      // menuContextUpdate
      //
      this.menuContextUpdate.Index = 1;
      resources.ApplyResources(this.menuContextUpdate, "menuContextUpdate");
      this.menuContextUpdate.Click += new System.EventHandler(this.menuContextUpdate_Click);
      //
      // menuContextRename
      //
      this.menuContextRename.Index = 2;
      resources.ApplyResources(this.menuContextRename, "menuContextRename");
      this.menuContextRename.Click += new System.EventHandler(this.menuContextRename_Click);
      //
      // menuItem32
      //
      this.menuItem32.Index = 3;
      resources.ApplyResources(this.menuItem32, "menuItem32");
      //
      // menuContextCut
      //
      this.menuContextCut.Index = 4;
      resources.ApplyResources(this.menuContextCut, "menuContextCut");
      this.menuContextCut.Click += new System.EventHandler(this.menuContextCut_Click);
      //
      // menuContextCopy
      //
      this.menuContextCopy.Index = 5;
      resources.ApplyResources(this.menuContextCopy, "menuContextCopy");
      this.menuContextCopy.Click += new System.EventHandler(this.menuContextCopy_Click);
      //
      // menuContextPaste
      //
      this.menuContextPaste.Index = 6;
      resources.ApplyResources(this.menuContextPaste, "menuContextPaste");
      this.menuContextPaste.Click += new System.EventHandler(this.menuContextPaste_Click);
      //
      // menuContextPasteSpecial
      //
      this.menuContextPasteSpecial.Index = 7;
      resources.ApplyResources(this.menuContextPasteSpecial, "menuContextPasteSpecial");
      this.menuContextPasteSpecial.Click += new System.EventHandler(this.menuContextPasteSpecial_Click);
      //
      // menuContextPasteVariables
      //
      this.menuContextPasteVariables.Index = 8;
      resources.ApplyResources(this.menuContextPasteVariables, "menuContextPasteVariables");
      this.menuContextPasteVariables.Click += new System.EventHandler(this.menuContextPasteVariables_Click);
      //
      // menuContextPasteCombine
      //
      this.menuContextPasteCombine.Index = 9;
      resources.ApplyResources(this.menuContextPasteCombine, "menuContextPasteCombine");
      this.menuContextPasteCombine.Click += new System.EventHandler(this.menuContextPasteCombine_Click);
      //
      // menuContextPasteBefore
      //
      this.menuContextPasteBefore.Index = 10;
      resources.ApplyResources(this.menuContextPasteBefore, "menuContextPasteBefore");
      this.menuContextPasteBefore.Click += new System.EventHandler(this.menuContextPasteBefore_Click);
      //
      // menuItem4
      //
      this.menuItem4.Index = 11;
      resources.ApplyResources(this.menuItem4, "menuItem4");
      //
      // menuContextDelete
      //
      this.menuContextDelete.Index = 12;
      resources.ApplyResources(this.menuContextDelete, "menuContextDelete");
      this.menuContextDelete.Click += new System.EventHandler(this.menuContextDelete_Click);
      //
      // menuItem12
      //
      this.menuItem12.Index = 13;
      resources.ApplyResources(this.menuItem12, "menuItem12");
      //
      // menuContextQuestion
      //
      this.menuContextQuestion.Index = 14;
      resources.ApplyResources(this.menuContextQuestion, "menuContextQuestion");
      this.menuContextQuestion.Click += new System.EventHandler(this.menuContextQuestion_Click);
      //
      // menuContextFilter
      //
      this.menuContextFilter.Index = 15;
      resources.ApplyResources(this.menuContextFilter, "menuContextFilter");
      this.menuContextFilter.Click += new System.EventHandler(this.menuContextFilter_Click);
      //
      // menuContextVariable
      //
      this.menuContextVariable.Index = 16;
      resources.ApplyResources(this.menuContextVariable, "menuContextVariable");
      this.menuContextVariable.Click += new System.EventHandler(this.menuContextVariable_Click);
      //
      // imageListToolbar
      //
      this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
      this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListToolbar.Images.SetKeyName(0, "24FileOpen.png");
      this.imageListToolbar.Images.SetKeyName(1, "24FileSave.png");
      this.imageListToolbar.Images.SetKeyName(2, "24FileSaveRed.png");
      this.imageListToolbar.Images.SetKeyName(3, "24Classic.png");
      this.imageListToolbar.Images.SetKeyName(4, "24EditCut.png");
      this.imageListToolbar.Images.SetKeyName(5, "24EditCopy.png");
      this.imageListToolbar.Images.SetKeyName(6, "24EditPaste.png");
      this.imageListToolbar.Images.SetKeyName(7, "24EditPasteSpecial.png");
      this.imageListToolbar.Images.SetKeyName(8, "24MoveUp.png");
      this.imageListToolbar.Images.SetKeyName(9, "24MoveDown.png");
      this.imageListToolbar.Images.SetKeyName(10, "24EditUpdate.png");
      this.imageListToolbar.Images.SetKeyName(11, "24TextFindReplace.png");
      this.imageListToolbar.Images.SetKeyName(12, "24BlockUpdateResponses.png");
      this.imageListToolbar.Images.SetKeyName(13, "24EntryQuestion.png");
      this.imageListToolbar.Images.SetKeyName(14, "24EntryFilter.png");
      this.imageListToolbar.Images.SetKeyName(15, "24EntryVariable.png");
      this.imageListToolbar.Images.SetKeyName(16, "24ProjectGlobal.png");
      this.imageListToolbar.Images.SetKeyName(17, "24ProjectScan.png");
      this.imageListToolbar.Images.SetKeyName(18, "24SlectedInputTestInput2.png");
      this.imageListToolbar.Images.SetKeyName(19, "24TestInput2.png");
      this.imageListToolbar.Images.SetKeyName(20, "24MakeInput.png");
      this.imageListToolbar.Images.SetKeyName(21, "24CheckDataX2.png");
      this.imageListToolbar.Images.SetKeyName(22, "24ViewDataX2.png");
      this.imageListToolbar.Images.SetKeyName(23, "24ExportDataX2.png");
      this.imageListToolbar.Images.SetKeyName(24, "24DDD.png");
      this.imageListToolbar.Images.SetKeyName(25, "24MakeAnalysis.png");
      this.imageListToolbar.Images.SetKeyName(26, "24TablesMain.png");
      //
      // toolBarMain
      //
      resources.ApplyResources(this.toolBarMain, "toolBarMain");
      this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarSep0,
            this.toolBarFileOpen,
            this.toolBarFileSave,
            this.toolBarSep1,
            this.toolBarFileClassic,
            this.toolBarSep2,
            this.toolBarCut,
            this.toolBarEditCopy,
            this.toolBarEditPaste,
            this.toolBarEditPasteSpecial,
            this.toolBarMoveUp,
            this.toolBarMoveDown,
            this.toolBarEditUpdate,
            this.toolBarSep3,
            this.toolBarFindReplace,
            this.toolBarBlockUpdate,
            this.toolBarSep4,
            this.toolBarInsertQuestion,
            this.toolBarInsertFilter,
            this.toolBarInsertVariable,
            this.toolBarSep5,
            this.toolBarProjectGlobal,
            this.toolBarProjectScan,
            this.toolBarSep6,
            this.toolBarSelectedTest,
            this.toolBarTestInput,
            this.toolBarMakeInput,
            this.toolBarSep7,
            this.toolBarCheckData,
            this.toolBarViewData,
            this.toolBarExportData,
            this.toolBarSep8,
            this.toolBarDDD,
            this.toolBarMakeAnalysis,
            this.toolBarTablesSetup});
      this.helpProviderCompanion.SetHelpKeyword(this.toolBarMain, resources.GetString("toolBarMain.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.toolBarMain, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarMain.HelpNavigator"))));
      this.toolBarMain.ImageList = this.imageListToolbar;
      this.toolBarMain.Name = "toolBarMain";
      this.helpProviderCompanion.SetShowHelp(this.toolBarMain, ((bool)(resources.GetObject("toolBarMain.ShowHelp"))));
      this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
      //
      // toolBarSep0
      //
      this.toolBarSep0.Name = "toolBarSep0";
      this.toolBarSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarFileOpen
      //
      resources.ApplyResources(this.toolBarFileOpen, "toolBarFileOpen");
      this.toolBarFileOpen.Name = "toolBarFileOpen";
      //
      // toolBarFileSave
      //
      resources.ApplyResources(this.toolBarFileSave, "toolBarFileSave");
      this.toolBarFileSave.Name = "toolBarFileSave";
      //
      // toolBarSep1
      //
      this.toolBarSep1.Name = "toolBarSep1";
      this.toolBarSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarFileClassic
      //
      resources.ApplyResources(this.toolBarFileClassic, "toolBarFileClassic");
      this.toolBarFileClassic.Name = "toolBarFileClassic";
      //
      // toolBarSep2
      //
      this.toolBarSep2.Name = "toolBarSep2";
      this.toolBarSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarCut
      //
      resources.ApplyResources(this.toolBarCut, "toolBarCut");
      this.toolBarCut.Name = "toolBarCut";
      //
      // toolBarEditCopy
      //
      resources.ApplyResources(this.toolBarEditCopy, "toolBarEditCopy");
      this.toolBarEditCopy.Name = "toolBarEditCopy";
      //
      // toolBarEditPaste
      //
      resources.ApplyResources(this.toolBarEditPaste, "toolBarEditPaste");
      this.toolBarEditPaste.Name = "toolBarEditPaste";
      //
      // toolBarEditPasteSpecial
      //
      resources.ApplyResources(this.toolBarEditPasteSpecial, "toolBarEditPasteSpecial");
      this.toolBarEditPasteSpecial.Name = "toolBarEditPasteSpecial";
      //
      // toolBarMoveUp
      //
      resources.ApplyResources(this.toolBarMoveUp, "toolBarMoveUp");
      this.toolBarMoveUp.Name = "toolBarMoveUp";
      //
      // toolBarMoveDown
      //
      resources.ApplyResources(this.toolBarMoveDown, "toolBarMoveDown");
      this.toolBarMoveDown.Name = "toolBarMoveDown";
      //
      // toolBarEditUpdate
      //
      resources.ApplyResources(this.toolBarEditUpdate, "toolBarEditUpdate");
      this.toolBarEditUpdate.Name = "toolBarEditUpdate";
      //
      // toolBarSep3
      //
      this.toolBarSep3.Name = "toolBarSep3";
      this.toolBarSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarFindReplace
      //
      resources.ApplyResources(this.toolBarFindReplace, "toolBarFindReplace");
      this.toolBarFindReplace.Name = "toolBarFindReplace";
      //
      // toolBarBlockUpdate
      //
      resources.ApplyResources(this.toolBarBlockUpdate, "toolBarBlockUpdate");
      this.toolBarBlockUpdate.Name = "toolBarBlockUpdate";
      //
      // toolBarSep4
      //
      this.toolBarSep4.Name = "toolBarSep4";
      this.toolBarSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarInsertQuestion
      //
      resources.ApplyResources(this.toolBarInsertQuestion, "toolBarInsertQuestion");
      this.toolBarInsertQuestion.Name = "toolBarInsertQuestion";
      //
      // toolBarInsertFilter
      //
      resources.ApplyResources(this.toolBarInsertFilter, "toolBarInsertFilter");
      this.toolBarInsertFilter.Name = "toolBarInsertFilter";
      //
      // toolBarInsertVariable
      //
      resources.ApplyResources(this.toolBarInsertVariable, "toolBarInsertVariable");
      this.toolBarInsertVariable.Name = "toolBarInsertVariable";
      //
      // toolBarSep5
      //
      this.toolBarSep5.Name = "toolBarSep5";
      this.toolBarSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarProjectGlobal
      //
      resources.ApplyResources(this.toolBarProjectGlobal, "toolBarProjectGlobal");
      this.toolBarProjectGlobal.Name = "toolBarProjectGlobal";
      //
      // toolBarProjectScan
      //
      resources.ApplyResources(this.toolBarProjectScan, "toolBarProjectScan");
      this.toolBarProjectScan.Name = "toolBarProjectScan";
      //
      // toolBarSep6
      //
      this.toolBarSep6.Name = "toolBarSep6";
      this.toolBarSep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarSelectedTest
      //
      resources.ApplyResources(this.toolBarSelectedTest, "toolBarSelectedTest");
      this.toolBarSelectedTest.Name = "toolBarSelectedTest";
      //
      // toolBarTestInput
      //
      resources.ApplyResources(this.toolBarTestInput, "toolBarTestInput");
      this.toolBarTestInput.Name = "toolBarTestInput";
      //
      // toolBarMakeInput
      //
      resources.ApplyResources(this.toolBarMakeInput, "toolBarMakeInput");
      this.toolBarMakeInput.Name = "toolBarMakeInput";
      //
      // toolBarSep7
      //
      this.toolBarSep7.Name = "toolBarSep7";
      this.toolBarSep7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarCheckData
      //
      resources.ApplyResources(this.toolBarCheckData, "toolBarCheckData");
      this.toolBarCheckData.Name = "toolBarCheckData";
      //
      // toolBarViewData
      //
      resources.ApplyResources(this.toolBarViewData, "toolBarViewData");
      this.toolBarViewData.Name = "toolBarViewData";
      //
      // toolBarExportData
      //
      resources.ApplyResources(this.toolBarExportData, "toolBarExportData");
      this.toolBarExportData.Name = "toolBarExportData";
      //
      // toolBarSep8
      //
      this.toolBarSep8.Name = "toolBarSep8";
      this.toolBarSep8.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // toolBarDDD
      //
      resources.ApplyResources(this.toolBarDDD, "toolBarDDD");
      this.toolBarDDD.Name = "toolBarDDD";
      //
      // toolBarMakeAnalysis
      //
      resources.ApplyResources(this.toolBarMakeAnalysis, "toolBarMakeAnalysis");
      this.toolBarMakeAnalysis.Name = "toolBarMakeAnalysis";
      //
      // toolBarTablesSetup
      //
      resources.ApplyResources(this.toolBarTablesSetup, "toolBarTablesSetup");
      this.toolBarTablesSetup.Name = "toolBarTablesSetup";
      //
      // helpProviderCompanion
      //
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      //
      // statusBarMainTop
      //
      resources.ApplyResources(this.statusBarMainTop, "statusBarMainTop");
      this.helpProviderCompanion.SetHelpKeyword(this.statusBarMainTop, resources.GetString("statusBarMainTop.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.statusBarMainTop, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusBarMainTop.HelpNavigator"))));
      this.statusBarMainTop.Name = "statusBarMainTop";
      this.statusBarMainTop.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelSelected,
            this.statusBarPanelLocations,
            this.statusBarPanelGlobal});
      this.helpProviderCompanion.SetShowHelp(this.statusBarMainTop, ((bool)(resources.GetObject("statusBarMainTop.ShowHelp"))));
      this.statusBarMainTop.ShowPanels = true;
      this.statusBarMainTop.SizingGrip = false;
      this.statusBarMainTop.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBarMainTop_PanelClick);
      //
      // statusBarPanelSelected
      //
      resources.ApplyResources(this.statusBarPanelSelected, "statusBarPanelSelected");
      this.statusBarPanelSelected.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
      //
      // statusBarPanelLocations
      //
      resources.ApplyResources(this.statusBarPanelLocations, "statusBarPanelLocations");
      this.statusBarPanelLocations.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
      this.statusBarPanelGlobal.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
      resources.ApplyResources(this.statusBarPanelGlobal, "statusBarPanelGlobal");
      //
      // statusBarMain
      //
      resources.ApplyResources(this.statusBarMain, "statusBarMain");
      this.helpProviderCompanion.SetHelpKeyword(this.statusBarMain, resources.GetString("statusBarMain.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.statusBarMain, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusBarMain.HelpNavigator"))));
      this.statusBarMain.Name = "statusBarMain";
      this.statusBarMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelLetters,
            this.statusBarPanelChanged,
            this.statusBarPanelFullPath,
            this.statusBarPanelTitle});
      this.helpProviderCompanion.SetShowHelp(this.statusBarMain, ((bool)(resources.GetObject("statusBarMain.ShowHelp"))));
      this.statusBarMain.ShowPanels = true;
      this.statusBarMain.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBarMain_PanelClick);
      //
      // statusBarPanelLetters
      //
      resources.ApplyResources(this.statusBarPanelLetters, "statusBarPanelLetters");
      this.statusBarPanelLetters.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
      this.statusBarPanelChanged.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
      this.statusBarPanelChanged.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
      resources.ApplyResources(this.statusBarPanelChanged, "statusBarPanelChanged");
      //
      // statusBarPanelFullPath
      //
      resources.ApplyResources(this.statusBarPanelFullPath, "statusBarPanelFullPath");
      this.statusBarPanelFullPath.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
      //
      // statusBarPanelTitle
      //
      resources.ApplyResources(this.statusBarPanelTitle, "statusBarPanelTitle");
      this.statusBarPanelTitle.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
      //
      // listViewEntries
      //
      this.listViewEntries.AllowColumnReorder = true;
      this.listViewEntries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderSequence,
            this.columnHeaderText,
            this.columnHeaderType,
            this.columnHeaderResponses,
            this.columnHeaderWidth,
            this.columnHeaderMax,
            this.columnHeaderStart,
            this.columnHeaderFilters,
            this.columnHeaderDefintion,
            this.columnHeaderInstructions,
            this.columnHeaderSettings});
      this.listViewEntries.ContextMenu = this.contextMenuMain;
      resources.ApplyResources(this.listViewEntries, "listViewEntries");
      this.listViewEntries.GridLines = true;
      this.helpProviderCompanion.SetHelpKeyword(this.listViewEntries, resources.GetString("listViewEntries.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.listViewEntries, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewEntries.HelpNavigator"))));
      this.helpProviderCompanion.SetHelpString(this.listViewEntries, resources.GetString("listViewEntries.HelpString"));
      this.listViewEntries.HideSelection = false;
      this.listViewEntries.Name = "listViewEntries";
      this.helpProviderCompanion.SetShowHelp(this.listViewEntries, ((bool)(resources.GetObject("listViewEntries.ShowHelp"))));
      this.listViewEntries.SmallImageList = this.imageListEntryType;
      this.listViewEntries.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.listViewEntries.UseCompatibleStateImageBehavior = false;
      this.listViewEntries.View = System.Windows.Forms.View.Details;
      this.listViewEntries.SelectedIndexChanged += new System.EventHandler(this.listViewEntries_SelectedIndexChanged);
      //
      // columnHeaderName
      //
      resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
      //
      // columnHeaderSequence
      //
      resources.ApplyResources(this.columnHeaderSequence, "columnHeaderSequence");
      //
      // columnHeaderText
      //
      resources.ApplyResources(this.columnHeaderText, "columnHeaderText");
      //
      // columnHeaderType
      //
      resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
      //
      // columnHeaderResponses
      //
      resources.ApplyResources(this.columnHeaderResponses, "columnHeaderResponses");
      //
      // columnHeaderWidth
      //
      resources.ApplyResources(this.columnHeaderWidth, "columnHeaderWidth");
      //
      // columnHeaderMax
      //
      resources.ApplyResources(this.columnHeaderMax, "columnHeaderMax");
      //
      // columnHeaderStart
      //
      resources.ApplyResources(this.columnHeaderStart, "columnHeaderStart");
      //
      // columnHeaderFilters
      //
      resources.ApplyResources(this.columnHeaderFilters, "columnHeaderFilters");
      //
      // columnHeaderDefintion
      //
      resources.ApplyResources(this.columnHeaderDefintion, "columnHeaderDefintion");
      //
      // columnHeaderInstructions
      //
      resources.ApplyResources(this.columnHeaderInstructions, "columnHeaderInstructions");
      //
      // columnHeaderSettings
      //
      resources.ApplyResources(this.columnHeaderSettings, "columnHeaderSettings");
      //
      // imageListEntryType
      //
      this.imageListEntryType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEntryType.ImageStream")));
      this.imageListEntryType.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListEntryType.Images.SetKeyName(0, "");
      this.imageListEntryType.Images.SetKeyName(1, "");
      this.imageListEntryType.Images.SetKeyName(2, "");
      this.imageListEntryType.Images.SetKeyName(3, "");
      this.imageListEntryType.Images.SetKeyName(4, "");
      this.imageListEntryType.Images.SetKeyName(5, "");
      this.imageListEntryType.Images.SetKeyName(6, "");
      this.imageListEntryType.Images.SetKeyName(7, "");
      this.imageListEntryType.Images.SetKeyName(8, "");
      this.imageListEntryType.Images.SetKeyName(9, "EntryFilterHold.ico");
      this.imageListEntryType.Images.SetKeyName(10, "");
      this.imageListEntryType.Images.SetKeyName(11, "");
      this.imageListEntryType.Images.SetKeyName(12, "");
      this.imageListEntryType.Images.SetKeyName(13, "");
      this.imageListEntryType.Images.SetKeyName(14, "EntryResponseMulti.ico");
      this.imageListEntryType.Images.SetKeyName(15, "EntryResponseSingle.ico");
      this.imageListEntryType.Images.SetKeyName(16, "EntryResponseSupplemental.ico");
      this.imageListEntryType.Images.SetKeyName(17, "");
      this.imageListEntryType.Images.SetKeyName(18, "");
      this.imageListEntryType.Images.SetKeyName(19, "");
      this.imageListEntryType.Images.SetKeyName(20, "");
      this.imageListEntryType.Images.SetKeyName(21, "");
      this.imageListEntryType.Images.SetKeyName(22, "");
      this.imageListEntryType.Images.SetKeyName(23, "");
      this.imageListEntryType.Images.SetKeyName(24, "");
      this.imageListEntryType.Images.SetKeyName(25, "DefinitionFaulty.ico");
      this.imageListEntryType.Images.SetKeyName(26, "EntrySerial.ico");
      this.imageListEntryType.Images.SetKeyName(27, "AnswerTypeSingle.ico");
      this.imageListEntryType.Images.SetKeyName(28, "AnswerTypeMulti.ico");
      this.imageListEntryType.Images.SetKeyName(29, "AnswerTypeInteger.ico");
      this.imageListEntryType.Images.SetKeyName(30, "AnswerTypeFloat.ico");
      this.imageListEntryType.Images.SetKeyName(31, "AnswerTypeCharacter.ico");
      this.imageListEntryType.Images.SetKeyName(32, "AnswerTypeVerbatim.ico");
      this.imageListEntryType.Images.SetKeyName(33, "AnswerTypeDate.ico");
      this.imageListEntryType.Images.SetKeyName(34, "AnswerTypeTime.ico");
      this.imageListEntryType.Images.SetKeyName(35, "AnswerTypeNone.ico");
      this.imageListEntryType.Images.SetKeyName(36, "EntryUnknown.ico");
      this.imageListEntryType.Images.SetKeyName(37, "EntryUnknown.ico");
      this.imageListEntryType.Images.SetKeyName(38, "ListUp.ico");
      this.imageListEntryType.Images.SetKeyName(39, "ListDown.ico");
      this.imageListEntryType.Images.SetKeyName(40, "EntryResponseMultiSelected.ico");
      this.imageListEntryType.Images.SetKeyName(41, "EntryResponseSingleSelected.ico");
      this.imageListEntryType.Images.SetKeyName(42, "EntryResponseSupplementalSelected.ico");
      //
      // openFileDialogXML
      //
      this.openFileDialogXML.DefaultExt = "xml";
      resources.ApplyResources(this.openFileDialogXML, "openFileDialogXML");
      //
      // saveFileDialogXML
      //
      this.saveFileDialogXML.DefaultExt = "xml";
      resources.ApplyResources(this.saveFileDialogXML, "saveFileDialogXML");
      this.saveFileDialogXML.RestoreDirectory = true;
      //
      // openFileDialogActivate
      //
      this.openFileDialogActivate.DefaultExt = "xml";
      resources.ApplyResources(this.openFileDialogActivate, "openFileDialogActivate");
      this.openFileDialogActivate.RestoreDirectory = true;
      //
      // timerSelected
      //
      this.timerSelected.Interval = 500;
      this.timerSelected.Tick += new System.EventHandler(this.timerSelected_Tick);
      //
      // openFileDialogResponseTexts
      //
      this.openFileDialogResponseTexts.DefaultExt = "csv";
      resources.ApplyResources(this.openFileDialogResponseTexts, "openFileDialogResponseTexts");
      this.openFileDialogResponseTexts.RestoreDirectory = true;
      //
      // saveFileDialogOutputTexts
      //
      this.saveFileDialogOutputTexts.DefaultExt = "csv";
      resources.ApplyResources(this.saveFileDialogOutputTexts, "saveFileDialogOutputTexts");
      this.saveFileDialogOutputTexts.RestoreDirectory = true;
      //
      // openFileDialogAllTexts
      //
      this.openFileDialogAllTexts.DefaultExt = "csv";
      resources.ApplyResources(this.openFileDialogAllTexts, "openFileDialogAllTexts");
      this.openFileDialogAllTexts.RestoreDirectory = true;
      //
      // saveFileDialogSTP
      //
      this.saveFileDialogSTP.DefaultExt = "stp";
      resources.ApplyResources(this.saveFileDialogSTP, "saveFileDialogSTP");
      this.saveFileDialogSTP.RestoreDirectory = true;
      //
      // saveFileDialogRUN
      //
      this.saveFileDialogRUN.DefaultExt = "run";
      resources.ApplyResources(this.saveFileDialogRUN, "saveFileDialogRUN");
      this.saveFileDialogRUN.RestoreDirectory = true;
      //
      // saveFileDialogSPS
      //
      this.saveFileDialogSPS.DefaultExt = "sps";
      resources.ApplyResources(this.saveFileDialogSPS, "saveFileDialogSPS");
      this.saveFileDialogSPS.RestoreDirectory = true;
      //
      // openFileDialogDataChoose
      //
      this.openFileDialogDataChoose.AddExtension = false;
      this.openFileDialogDataChoose.DefaultExt = "asc";
      resources.ApplyResources(this.openFileDialogDataChoose, "openFileDialogDataChoose");
      this.openFileDialogDataChoose.RestoreDirectory = true;
      //
      // imageListEntryType32
      //
      this.imageListEntryType32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEntryType32.ImageStream")));
      this.imageListEntryType32.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListEntryType32.Images.SetKeyName(0, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(1, "EntryFilter.ico");
      this.imageListEntryType32.Images.SetKeyName(2, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(3, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(4, "EntryQuestion.ico");
      this.imageListEntryType32.Images.SetKeyName(5, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(6, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(7, "EntryVariable.ico");
      this.imageListEntryType32.Images.SetKeyName(8, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(9, "EntryFilterHold.ico");
      this.imageListEntryType32.Images.SetKeyName(10, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(11, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(12, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(13, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(14, "EntryResponseMulti.ico");
      this.imageListEntryType32.Images.SetKeyName(15, "EntryResponseSingle.ico");
      this.imageListEntryType32.Images.SetKeyName(16, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(17, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(18, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(19, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(20, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(21, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(22, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(23, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(24, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(25, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(26, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(27, "EntryResponseInteger.ico");
      this.imageListEntryType32.Images.SetKeyName(28, "EntryResponseFloat.ico");
      this.imageListEntryType32.Images.SetKeyName(29, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(30, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(31, "EntryUnknown.ico");
      this.imageListEntryType32.Images.SetKeyName(32, "EntryUnknown.ico");
      //
      // saveFileDialogInput
      //
      this.saveFileDialogInput.DefaultExt = "qpsmrinp";
      resources.ApplyResources(this.saveFileDialogInput, "saveFileDialogInput");
      this.saveFileDialogInput.RestoreDirectory = true;
      //
      // saveFileDialogAnalysis
      //
      this.saveFileDialogAnalysis.DefaultExt = "qpsmran";
      resources.ApplyResources(this.saveFileDialogAnalysis, "saveFileDialogAnalysis");
      this.saveFileDialogAnalysis.RestoreDirectory = true;
      //
      // openFileDialogTables
      //
      this.openFileDialogTables.DefaultExt = "qtf";
      resources.ApplyResources(this.openFileDialogTables, "openFileDialogTables");
      this.openFileDialogTables.RestoreDirectory = true;
      //
      // saveFileDialogData
      //
      this.saveFileDialogData.DefaultExt = "asc";
      resources.ApplyResources(this.saveFileDialogData, "saveFileDialogData");
      this.saveFileDialogData.RestoreDirectory = true;
      //
      // saveFileDialogDataBinary
      //
      this.saveFileDialogDataBinary.DefaultExt = "cba";
      resources.ApplyResources(this.saveFileDialogDataBinary, "saveFileDialogDataBinary");
      this.saveFileDialogDataBinary.RestoreDirectory = true;
      //
      // openFileDialogSampleIndex
      //
      this.openFileDialogSampleIndex.AddExtension = false;
      this.openFileDialogSampleIndex.DefaultExt = "qsp";
      resources.ApplyResources(this.openFileDialogSampleIndex, "openFileDialogSampleIndex");
      this.openFileDialogSampleIndex.RestoreDirectory = true;
      //
      // openFileDialogProject
      //
      this.openFileDialogProject.DefaultExt = "qdf";
      resources.ApplyResources(this.openFileDialogProject, "openFileDialogProject");
      //
      // openFileDialogConvertCSV
      //
      this.openFileDialogConvertCSV.DefaultExt = "csv";
      resources.ApplyResources(this.openFileDialogConvertCSV, "openFileDialogConvertCSV");
      this.openFileDialogConvertCSV.RestoreDirectory = true;
      //
      // openFileDialogCL
      //
      this.openFileDialogCL.DefaultExt = "qtf";
      resources.ApplyResources(this.openFileDialogCL, "openFileDialogCL");
      this.openFileDialogCL.RestoreDirectory = true;
      //
      // saveFileDialogOpenXML
      //
      this.saveFileDialogOpenXML.FileName = "xlsx";
      resources.ApplyResources(this.saveFileDialogOpenXML, "saveFileDialogOpenXML");
      this.saveFileDialogOpenXML.RestoreDirectory = true;
      //
      // saveFileDialogTXT
      //
      this.saveFileDialogTXT.DefaultExt = "txt";
      resources.ApplyResources(this.saveFileDialogTXT, "saveFileDialogTXT");
      this.saveFileDialogTXT.RestoreDirectory = true;
      //
      // openFileDialogSampleData
      //
      this.openFileDialogSampleData.DefaultExt = "xlsx";
      resources.ApplyResources(this.openFileDialogSampleData, "openFileDialogSampleData");
      this.openFileDialogSampleData.RestoreDirectory = true;
      //
      // saveFileDialogSampleData
      //
      this.saveFileDialogSampleData.DefaultExt = "csv";
      resources.ApplyResources(this.saveFileDialogSampleData, "saveFileDialogSampleData");
      this.saveFileDialogSampleData.RestoreDirectory = true;
      //
      // saveFileDialogQuota
      //
      this.saveFileDialogQuota.DefaultExt = "csv";
      resources.ApplyResources(this.saveFileDialogQuota, "saveFileDialogQuota");
      this.saveFileDialogQuota.RestoreDirectory = true;
      //
      // openFileDialogQuota
      //
      this.openFileDialogQuota.DefaultExt = "csv";
      resources.ApplyResources(this.openFileDialogQuota, "openFileDialogQuota");
      this.openFileDialogQuota.RestoreDirectory = true;
      //
      // dsModuleList
      //
      this.dsModuleList.DataSetName = "ModuleList";
      this.dsModuleList.EnforceConstraints = false;
      this.dsModuleList.Locale = new System.Globalization.CultureInfo("en-GB");
      this.dsModuleList.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
      this.dsFormatList.DataSetName = "FormatList";
      this.dsFormatList.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
      //
      // Companion
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listViewEntries);
      this.Controls.Add(this.statusBarMainTop);
      this.Controls.Add(this.statusBarMain);
      this.Controls.Add(this.toolBarMain);
      this.HelpButton = true;
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.helpProviderCompanion.SetHelpString(this, resources.GetString("$this.HelpString"));
      this.Menu = this.mainMenu;
      this.Name = "Companion";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.Companion_load);
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSelected)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelLocations)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGlobal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelLetters)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelChanged)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFullPath)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelTitle)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsModuleList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dsFormatList)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

  } // class
} // namespace
