/*
 * Builds a five-tab question editor, taking layout and text from resources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
	public partial class UserControlQuestion : UserControl
	{
		/// <summary>
		/// Layout stays suspended until every control is configured.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlQuestion));
			this.imageListFiltersApplied = new System.Windows.Forms.ImageList(this.components);
			this.imageListTabQuestion = new System.Windows.Forms.ImageList(this.components);
			this.imageListToolResponses = new System.Windows.Forms.ImageList(this.components);
			this.checkBoxBlank = new System.Windows.Forms.CheckBox();
			this.checkBoxPicture = new System.Windows.Forms.CheckBox();
			this.checkBoxQuestionQuota = new System.Windows.Forms.CheckBox();
			this.checkBoxQuestionSample = new System.Windows.Forms.CheckBox();
			this.checkBoxRandomize = new System.Windows.Forms.CheckBox();
			this.colorDialogInstruct = new System.Windows.Forms.ColorDialog();
			this.groupBoxQSAutomatic = new System.Windows.Forms.GroupBox();
			this.radioButtonBegin = new System.Windows.Forms.RadioButton();
			this.radioButtonEnd = new System.Windows.Forms.RadioButton();
			this.radioButtonAsList = new System.Windows.Forms.RadioButton();
			this.groupBoxQSCATI = new System.Windows.Forms.GroupBox();
			this.checkBoxAnswerLock = new System.Windows.Forms.CheckBox();
			this.groupBoxQSImage = new System.Windows.Forms.GroupBox();
			this.labelImageFileName = new System.Windows.Forms.Label();
			this.pictureBoxImage = new System.Windows.Forms.PictureBox();
			this.groupBoxQSPreSelect = new System.Windows.Forms.GroupBox();
			this.textBoxConstant = new System.Windows.Forms.TextBox();
			this.radioButtonConstantSelect = new System.Windows.Forms.RadioButton();
			this.textBoxPreSelectEntry = new System.Windows.Forms.TextBox();
			this.radioButtonPreselectAuto = new System.Windows.Forms.RadioButton();
			this.radioButtonPreselect = new System.Windows.Forms.RadioButton();
			this.radioButtonPreselectNone = new System.Windows.Forms.RadioButton();
			this.groupBoxQSResponses = new System.Windows.Forms.GroupBox();
			this.labelNamed = new System.Windows.Forms.Label();
			this.textBoxRandomize = new System.Windows.Forms.TextBox();
			this.checkBoxMoveOnFull = new System.Windows.Forms.CheckBox();
			this.checkBoxSuspend = new System.Windows.Forms.CheckBox();
			this.textBoxPlus3 = new System.Windows.Forms.TextBox();
			this.textBoxPlus2 = new System.Windows.Forms.TextBox();
			this.labelMaximum = new System.Windows.Forms.Label();
			this.textBoxMaximum = new System.Windows.Forms.TextBox();
			this.labelMinimum = new System.Windows.Forms.Label();
			this.textBoxMinimum = new System.Windows.Forms.TextBox();
			this.radioButtonUpper = new System.Windows.Forms.RadioButton();
			this.radioButtonLower = new System.Windows.Forms.RadioButton();
			this.radioButtonAsTyped = new System.Windows.Forms.RadioButton();
			this.textBoxPlus1 = new System.Windows.Forms.TextBox();
			this.labelPlus = new System.Windows.Forms.Label();
			this.groupBoxQSRouting = new System.Windows.Forms.GroupBox();
			this.textBoxRoutingText = new System.Windows.Forms.TextBox();
			this.radioButtonRoutingText = new System.Windows.Forms.RadioButton();
			this.textBoxRoutingQuestion = new System.Windows.Forms.TextBox();
			this.radioButtonRoutingQuestion = new System.Windows.Forms.RadioButton();
			this.radioButtonRoutingNone = new System.Windows.Forms.RadioButton();
			this.labelQAAfter = new System.Windows.Forms.Label();
			this.labelQABefore = new System.Windows.Forms.Label();
			this.labelQADataEntry = new System.Windows.Forms.Label();
			this.contextMenuQF = new System.Windows.Forms.ContextMenu();
			this.menuContextQFQuestion = new System.Windows.Forms.MenuItem();
			this.menuContextQFResponse = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuContextQFSelectAll = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuContextQFCut = new System.Windows.Forms.MenuItem();
			this.menuContextQFCopy = new System.Windows.Forms.MenuItem();
			this.menuContextQFPaste = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuContextQFDelete = new System.Windows.Forms.MenuItem();
			this.contextMenuQR = new System.Windows.Forms.ContextMenu();
			this.menuContextQRInsert = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuContextQRCut = new System.Windows.Forms.MenuItem();
			this.menuContextQRCopy = new System.Windows.Forms.MenuItem();
			this.menuContextQRPaste = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuContextQRDelete = new System.Windows.Forms.MenuItem();
			this.openFileDialogPicture = new System.Windows.Forms.OpenFileDialog();
			this.tabControlQuestion = new System.Windows.Forms.TabControl();
			this.tabPageQuestionQuestion = new System.Windows.Forms.TabPage();
			this.listViewQuestionResponses = new System.Windows.Forms.ListView();
			this.ColumnHeaderResponse = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderKey = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderInput = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderScore = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAnalysis = new System.Windows.Forms.ColumnHeader();
			this.splitterQQ = new System.Windows.Forms.Splitter();
			this.panelQQTop = new System.Windows.Forms.Panel();
			this.textBoxDecimalPlaces = new System.Windows.Forms.TextBox();
			this.labelDecimalPlaces = new System.Windows.Forms.Label();
			this.labelExe = new System.Windows.Forms.Label();
			this.textBoxExe = new System.Windows.Forms.TextBox();
			this.textBoxInstructions = new System.Windows.Forms.TextBox();
			this.labelQuestionName = new System.Windows.Forms.Label();
			this.textBoxQuestionName = new System.Windows.Forms.TextBox();
			this.labelQuestionResponseType = new System.Windows.Forms.Label();
			this.comboBoxQuestionResponseType = new System.Windows.Forms.ComboBox();
			this.checkBoxIndividualLocations = new System.Windows.Forms.CheckBox();
			this.labelWidth = new System.Windows.Forms.Label();
			this.textBoxWidth = new System.Windows.Forms.TextBox();
			this.labelRepeats = new System.Windows.Forms.Label();
			this.textBoxRepeats = new System.Windows.Forms.TextBox();
			this.labelLocation = new System.Windows.Forms.Label();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.labelQuestionText = new System.Windows.Forms.Label();
			this.textBoxQuestionText = new System.Windows.Forms.TextBox();
			this.buttonInstructNoColor = new System.Windows.Forms.Button();
			this.buttonInstructColor = new System.Windows.Forms.Button();
			this.labelInstruction = new System.Windows.Forms.Label();
			this.tabPageQuestionExtra = new System.Windows.Forms.TabPage();
			this.textBoxQADataEntry = new System.Windows.Forms.TextBox();
			this.textBoxQAAfter3 = new System.Windows.Forms.TextBox();
			this.textBoxQAAfter2 = new System.Windows.Forms.TextBox();
			this.textBoxQAAfter1 = new System.Windows.Forms.TextBox();
			this.textBoxQABefore3 = new System.Windows.Forms.TextBox();
			this.textBoxQABefore2 = new System.Windows.Forms.TextBox();
			this.textBoxQABefore1 = new System.Windows.Forms.TextBox();
			this.tabPageQuestionFilters = new System.Windows.Forms.TabPage();
			this.listViewFiltersApplied = new System.Windows.Forms.ListView();
			this.columnHeaderEntryFilter = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderEntryFilterHow = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderEntryFiltertext = new System.Windows.Forms.ColumnHeader();
			this.splitterQF = new System.Windows.Forms.Splitter();
			this.panelQFBase = new System.Windows.Forms.Panel();
			this.labelBaseText = new System.Windows.Forms.Label();
			this.textBoxBaseText = new System.Windows.Forms.TextBox();
			this.toolBarFiltersApplied = new System.Windows.Forms.ToolBar();
			this.toolBarButtonAFSep0 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFQuestion = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFNotQuestion = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFResponse = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFNotResponse = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFSelectAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFCut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAFPaste = new System.Windows.Forms.ToolBarButton();
			this.tabPageQuestionSettings = new System.Windows.Forms.TabPage();
			this.groupBoxQSCodeTo = new System.Windows.Forms.GroupBox();
			this.textBoxCodeToEntry = new System.Windows.Forms.TextBox();
			this.radioButtonCodeTo = new System.Windows.Forms.RadioButton();
			this.radioButtonCodeToNone = new System.Windows.Forms.RadioButton();
			this.tabPageQuestionResponses = new System.Windows.Forms.TabPage();
			this.listViewQuestionResponsesFull = new System.Windows.Forms.ListView();
			this.columnHeaderQRResp = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRKey = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRText = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRFilter = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRInput = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRScore = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRAnalysis = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQRLoc = new System.Windows.Forms.ColumnHeader();
			this.splitterQR = new System.Windows.Forms.Splitter();
			this.panelQRBottom = new System.Windows.Forms.Panel();
			this.buttonQRAnalysis = new System.Windows.Forms.Button();
			this.buttonQRInput = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.textBoxResponseText = new System.Windows.Forms.TextBox();
			this.textBoxResponseCode = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.labelResponseLocation = new System.Windows.Forms.Label();
			this.textBoxResponseLocation = new System.Windows.Forms.TextBox();
			this.checkBoxSupplemental = new System.Windows.Forms.CheckBox();
			this.toolBarQuestionResponses = new System.Windows.Forms.ToolBar();
			this.toolBarButtonQRSepB = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep0 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRIns = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRInsBefore = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRReserve = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSelectAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRCut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRPaste = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRMoveUp = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRMoveDown = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRSep6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRFirst = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRPrevious = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRNext = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonQRLast = new System.Windows.Forms.ToolBarButton();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.timerResponse = new System.Windows.Forms.Timer(this.components);
			this.toolTipQuestion = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxQSAutomatic.SuspendLayout();
			this.groupBoxQSCATI.SuspendLayout();
			this.groupBoxQSImage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
			this.groupBoxQSPreSelect.SuspendLayout();
			this.groupBoxQSResponses.SuspendLayout();
			this.groupBoxQSRouting.SuspendLayout();
			this.tabControlQuestion.SuspendLayout();
			this.tabPageQuestionQuestion.SuspendLayout();
			this.panelQQTop.SuspendLayout();
			this.tabPageQuestionExtra.SuspendLayout();
			this.tabPageQuestionFilters.SuspendLayout();
			this.panelQFBase.SuspendLayout();
			this.tabPageQuestionSettings.SuspendLayout();
			this.groupBoxQSCodeTo.SuspendLayout();
			this.tabPageQuestionResponses.SuspendLayout();
			this.panelQRBottom.SuspendLayout();
			this.SuspendLayout();
			//
			// imageListFiltersApplied
			//
			this.imageListFiltersApplied.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFiltersApplied.ImageStream")));
			this.imageListFiltersApplied.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListFiltersApplied.Images.SetKeyName(0, "");
			this.imageListFiltersApplied.Images.SetKeyName(1, "");
			this.imageListFiltersApplied.Images.SetKeyName(2, "");
			this.imageListFiltersApplied.Images.SetKeyName(3, "");
			this.imageListFiltersApplied.Images.SetKeyName(4, "");
			this.imageListFiltersApplied.Images.SetKeyName(5, "");
			this.imageListFiltersApplied.Images.SetKeyName(6, "");
			this.imageListFiltersApplied.Images.SetKeyName(7, "");
			this.imageListFiltersApplied.Images.SetKeyName(8, "");
			//
			// imageListTabQuestion
			//
			this.imageListTabQuestion.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabQuestion.ImageStream")));
			this.imageListTabQuestion.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTabQuestion.Images.SetKeyName(0, "");
			this.imageListTabQuestion.Images.SetKeyName(1, "");
			this.imageListTabQuestion.Images.SetKeyName(2, "");
			this.imageListTabQuestion.Images.SetKeyName(3, "");
			//
			// imageListToolResponses
			//
			this.imageListToolResponses.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolResponses.ImageStream")));
			this.imageListToolResponses.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListToolResponses.Images.SetKeyName(0, "");
			this.imageListToolResponses.Images.SetKeyName(1, "");
			this.imageListToolResponses.Images.SetKeyName(2, "");
			this.imageListToolResponses.Images.SetKeyName(3, "");
			this.imageListToolResponses.Images.SetKeyName(4, "");
			this.imageListToolResponses.Images.SetKeyName(5, "");
			this.imageListToolResponses.Images.SetKeyName(6, "");
			this.imageListToolResponses.Images.SetKeyName(7, "");
			this.imageListToolResponses.Images.SetKeyName(8, "");
			this.imageListToolResponses.Images.SetKeyName(9, "");
			this.imageListToolResponses.Images.SetKeyName(10, "");
			this.imageListToolResponses.Images.SetKeyName(11, "");
			this.imageListToolResponses.Images.SetKeyName(12, "");
			this.imageListToolResponses.Images.SetKeyName(13, "");
			this.imageListToolResponses.Images.SetKeyName(14, "MoveUp.ico");
			this.imageListToolResponses.Images.SetKeyName(15, "MoveDown.ico");
			//
			// checkBoxBlank
			//
			resources.ApplyResources(this.checkBoxBlank, "checkBoxBlank");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxBlank, resources.GetString("checkBoxBlank.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxBlank, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxBlank.HelpNavigator"))));
			this.checkBoxBlank.Name = "checkBoxBlank";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxBlank, ((bool)(resources.GetObject("checkBoxBlank.ShowHelp"))));
			this.checkBoxBlank.CheckedChanged += new System.EventHandler(this.checkBoxBlank_CheckedChanged);
			//
			// checkBoxPicture
			//
			resources.ApplyResources(this.checkBoxPicture, "checkBoxPicture");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPicture, resources.GetString("checkBoxPicture.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPicture, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPicture.HelpNavigator"))));
			this.checkBoxPicture.Name = "checkBoxPicture";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxPicture, ((bool)(resources.GetObject("checkBoxPicture.ShowHelp"))));
			this.checkBoxPicture.CheckedChanged += new System.EventHandler(this.checkBoxPicture_CheckedChanged);
			//
			// checkBoxQuestionQuota
			//
			resources.ApplyResources(this.checkBoxQuestionQuota, "checkBoxQuestionQuota");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxQuestionQuota, resources.GetString("checkBoxQuestionQuota.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxQuestionQuota, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxQuestionQuota.HelpNavigator"))));
			this.checkBoxQuestionQuota.Name = "checkBoxQuestionQuota";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxQuestionQuota, ((bool)(resources.GetObject("checkBoxQuestionQuota.ShowHelp"))));
			this.checkBoxQuestionQuota.CheckedChanged += new System.EventHandler(this.checkBoxQuestionQuota_CheckedChanged);
			//
			// checkBoxQuestionSample
			//
			resources.ApplyResources(this.checkBoxQuestionSample, "checkBoxQuestionSample");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxQuestionSample, resources.GetString("checkBoxQuestionSample.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxQuestionSample, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxQuestionSample.HelpNavigator"))));
			this.checkBoxQuestionSample.Name = "checkBoxQuestionSample";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxQuestionSample, ((bool)(resources.GetObject("checkBoxQuestionSample.ShowHelp"))));
			this.checkBoxQuestionSample.CheckedChanged += new System.EventHandler(this.checkBoxQuestionSample_CheckedChanged);
			//
			// checkBoxRandomize
			//
			resources.ApplyResources(this.checkBoxRandomize, "checkBoxRandomize");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRandomize, resources.GetString("checkBoxRandomize.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRandomize, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxRandomize.HelpNavigator"))));
			this.checkBoxRandomize.Name = "checkBoxRandomize";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRandomize, ((bool)(resources.GetObject("checkBoxRandomize.ShowHelp"))));
			this.checkBoxRandomize.CheckedChanged += new System.EventHandler(this.checkBoxRandomize_CheckedChanged);
			//
			// colorDialogInstruct
			//
			this.colorDialogInstruct.Color = System.Drawing.Color.White;
			this.colorDialogInstruct.SolidColorOnly = true;
			//
			// groupBoxQSAutomatic
			//
			this.groupBoxQSAutomatic.Controls.Add(this.radioButtonBegin);
			this.groupBoxQSAutomatic.Controls.Add(this.radioButtonEnd);
			this.groupBoxQSAutomatic.Controls.Add(this.radioButtonAsList);
			this.groupBoxQSAutomatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSAutomatic, resources.GetString("groupBoxQSAutomatic.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSAutomatic, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSAutomatic.HelpNavigator"))));
			resources.ApplyResources(this.groupBoxQSAutomatic, "groupBoxQSAutomatic");
			this.groupBoxQSAutomatic.Name = "groupBoxQSAutomatic";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSAutomatic, ((bool)(resources.GetObject("groupBoxQSAutomatic.ShowHelp"))));
			this.groupBoxQSAutomatic.TabStop = false;
			//
			// radioButtonBegin
			//
			resources.ApplyResources(this.radioButtonBegin, "radioButtonBegin");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonBegin, resources.GetString("radioButtonBegin.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonBegin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonBegin.HelpNavigator"))));
			this.radioButtonBegin.Name = "radioButtonBegin";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonBegin, ((bool)(resources.GetObject("radioButtonBegin.ShowHelp"))));
			this.radioButtonBegin.CheckedChanged += new System.EventHandler(this.radioButtonBegin_CheckedChanged);
			//
			// radioButtonEnd
			//
			resources.ApplyResources(this.radioButtonEnd, "radioButtonEnd");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonEnd, resources.GetString("radioButtonEnd.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonEnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonEnd.HelpNavigator"))));
			this.radioButtonEnd.Name = "radioButtonEnd";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonEnd, ((bool)(resources.GetObject("radioButtonEnd.ShowHelp"))));
			this.radioButtonEnd.CheckedChanged += new System.EventHandler(this.radioButtonEnd_CheckedChanged);
			//
			// radioButtonAsList
			//
			resources.ApplyResources(this.radioButtonAsList, "radioButtonAsList");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAsList, resources.GetString("radioButtonAsList.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAsList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAsList.HelpNavigator"))));
			this.radioButtonAsList.Name = "radioButtonAsList";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonAsList, ((bool)(resources.GetObject("radioButtonAsList.ShowHelp"))));
			this.radioButtonAsList.CheckedChanged += new System.EventHandler(this.radioButtonAsList_CheckedChanged);
			//
			// groupBoxQSCATI
			//
			this.groupBoxQSCATI.Controls.Add(this.checkBoxAnswerLock);
			this.groupBoxQSCATI.Controls.Add(this.checkBoxQuestionQuota);
			this.groupBoxQSCATI.Controls.Add(this.checkBoxQuestionSample);
			this.groupBoxQSCATI.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSCATI, resources.GetString("groupBoxQSCATI.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSCATI, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSCATI.HelpNavigator"))));
			resources.ApplyResources(this.groupBoxQSCATI, "groupBoxQSCATI");
			this.groupBoxQSCATI.Name = "groupBoxQSCATI";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSCATI, ((bool)(resources.GetObject("groupBoxQSCATI.ShowHelp"))));
			this.groupBoxQSCATI.TabStop = false;
			//
			// checkBoxAnswerLock
			//
			resources.ApplyResources(this.checkBoxAnswerLock, "checkBoxAnswerLock");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAnswerLock, resources.GetString("checkBoxAnswerLock.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAnswerLock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAnswerLock.HelpNavigator"))));
			this.checkBoxAnswerLock.Name = "checkBoxAnswerLock";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxAnswerLock, ((bool)(resources.GetObject("checkBoxAnswerLock.ShowHelp"))));
			this.checkBoxAnswerLock.CheckedChanged += new System.EventHandler(this.checkBoxAnswerLock_CheckedChanged);
			//
			// groupBoxQSImage
			//
			this.groupBoxQSImage.Controls.Add(this.checkBoxPicture);
			this.groupBoxQSImage.Controls.Add(this.labelImageFileName);
			this.groupBoxQSImage.Controls.Add(this.pictureBoxImage);
			this.groupBoxQSImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSImage, resources.GetString("groupBoxQSImage.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSImage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSImage.HelpNavigator"))));
			resources.ApplyResources(this.groupBoxQSImage, "groupBoxQSImage");
			this.groupBoxQSImage.Name = "groupBoxQSImage";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSImage, ((bool)(resources.GetObject("groupBoxQSImage.ShowHelp"))));
			this.groupBoxQSImage.TabStop = false;
			//
			// labelImageFileName
			//
			this.labelImageFileName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelImageFileName, resources.GetString("labelImageFileName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelImageFileName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelImageFileName.HelpNavigator"))));
			resources.ApplyResources(this.labelImageFileName, "labelImageFileName");
			this.labelImageFileName.Name = "labelImageFileName";
			this.helpProviderCompanion.SetShowHelp(this.labelImageFileName, ((bool)(resources.GetObject("labelImageFileName.ShowHelp"))));
			//
			// pictureBoxImage
			//
			this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.helpProviderCompanion.SetHelpKeyword(this.pictureBoxImage, resources.GetString("pictureBoxImage.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.pictureBoxImage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBoxImage.HelpNavigator"))));
			resources.ApplyResources(this.pictureBoxImage, "pictureBoxImage");
			this.pictureBoxImage.Name = "pictureBoxImage";
			this.helpProviderCompanion.SetShowHelp(this.pictureBoxImage, ((bool)(resources.GetObject("pictureBoxImage.ShowHelp"))));
			this.pictureBoxImage.TabStop = false;
			this.pictureBoxImage.Click += new System.EventHandler(this.pictureBoxImage_Click);
			//
			// groupBoxQSPreSelect
			//
			resources.ApplyResources(this.groupBoxQSPreSelect, "groupBoxQSPreSelect");
			this.groupBoxQSPreSelect.Controls.Add(this.textBoxConstant);
			this.groupBoxQSPreSelect.Controls.Add(this.radioButtonConstantSelect);
			this.groupBoxQSPreSelect.Controls.Add(this.textBoxPreSelectEntry);
			this.groupBoxQSPreSelect.Controls.Add(this.radioButtonPreselectAuto);
			this.groupBoxQSPreSelect.Controls.Add(this.radioButtonPreselect);
			this.groupBoxQSPreSelect.Controls.Add(this.radioButtonPreselectNone);
			this.groupBoxQSPreSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSPreSelect, resources.GetString("groupBoxQSPreSelect.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSPreSelect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSPreSelect.HelpNavigator"))));
			this.groupBoxQSPreSelect.Name = "groupBoxQSPreSelect";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSPreSelect, ((bool)(resources.GetObject("groupBoxQSPreSelect.ShowHelp"))));
			this.groupBoxQSPreSelect.TabStop = false;
			//
			// textBoxConstant
			//
			resources.ApplyResources(this.textBoxConstant, "textBoxConstant");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxConstant, resources.GetString("textBoxConstant.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxConstant, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxConstant.HelpNavigator"))));
			this.textBoxConstant.Name = "textBoxConstant";
			this.helpProviderCompanion.SetShowHelp(this.textBoxConstant, ((bool)(resources.GetObject("textBoxConstant.ShowHelp"))));
			this.textBoxConstant.TextChanged += new System.EventHandler(this.textBoxConstant_TextChanged);
			//
			// radioButtonConstantSelect
			//
			resources.ApplyResources(this.radioButtonConstantSelect, "radioButtonConstantSelect");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonConstantSelect, resources.GetString("radioButtonConstantSelect.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonConstantSelect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonConstantSelect.HelpNavigator"))));
			this.radioButtonConstantSelect.Name = "radioButtonConstantSelect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonConstantSelect, ((bool)(resources.GetObject("radioButtonConstantSelect.ShowHelp"))));
			this.radioButtonConstantSelect.CheckedChanged += new System.EventHandler(this.radioButtonConstantSelect_CheckedChanged);
			//
			// textBoxPreSelectEntry
			//
			resources.ApplyResources(this.textBoxPreSelectEntry, "textBoxPreSelectEntry");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxPreSelectEntry, resources.GetString("textBoxPreSelectEntry.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxPreSelectEntry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPreSelectEntry.HelpNavigator"))));
			this.textBoxPreSelectEntry.Name = "textBoxPreSelectEntry";
			this.textBoxPreSelectEntry.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxPreSelectEntry, ((bool)(resources.GetObject("textBoxPreSelectEntry.ShowHelp"))));
			//
			// radioButtonPreselectAuto
			//
			resources.ApplyResources(this.radioButtonPreselectAuto, "radioButtonPreselectAuto");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPreselectAuto, resources.GetString("radioButtonPreselectAuto.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPreselectAuto, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonPreselectAuto.HelpNavigator"))));
			this.radioButtonPreselectAuto.Name = "radioButtonPreselectAuto";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonPreselectAuto, ((bool)(resources.GetObject("radioButtonPreselectAuto.ShowHelp"))));
			this.radioButtonPreselectAuto.CheckedChanged += new System.EventHandler(this.radioButtonPreselectAuto_CheckedChanged);
			//
			// radioButtonPreselect
			//
			resources.ApplyResources(this.radioButtonPreselect, "radioButtonPreselect");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPreselect, resources.GetString("radioButtonPreselect.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPreselect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonPreselect.HelpNavigator"))));
			this.radioButtonPreselect.Name = "radioButtonPreselect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonPreselect, ((bool)(resources.GetObject("radioButtonPreselect.ShowHelp"))));
			this.radioButtonPreselect.CheckedChanged += new System.EventHandler(this.radioButtonPreselect_CheckedChanged);
			//
			// radioButtonPreselectNone
			//
			resources.ApplyResources(this.radioButtonPreselectNone, "radioButtonPreselectNone");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPreselectNone, resources.GetString("radioButtonPreselectNone.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPreselectNone, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonPreselectNone.HelpNavigator"))));
			this.radioButtonPreselectNone.Name = "radioButtonPreselectNone";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonPreselectNone, ((bool)(resources.GetObject("radioButtonPreselectNone.ShowHelp"))));
			this.radioButtonPreselectNone.CheckedChanged += new System.EventHandler(this.radioButtonPreselectNone_CheckedChanged);
			//
			// groupBoxQSResponses
			//
			resources.ApplyResources(this.groupBoxQSResponses, "groupBoxQSResponses");
			this.groupBoxQSResponses.Controls.Add(this.labelNamed);
			this.groupBoxQSResponses.Controls.Add(this.textBoxRandomize);
			this.groupBoxQSResponses.Controls.Add(this.checkBoxMoveOnFull);
			this.groupBoxQSResponses.Controls.Add(this.checkBoxSuspend);
			this.groupBoxQSResponses.Controls.Add(this.textBoxPlus3);
			this.groupBoxQSResponses.Controls.Add(this.textBoxPlus2);
			this.groupBoxQSResponses.Controls.Add(this.checkBoxRandomize);
			this.groupBoxQSResponses.Controls.Add(this.checkBoxBlank);
			this.groupBoxQSResponses.Controls.Add(this.labelMaximum);
			this.groupBoxQSResponses.Controls.Add(this.textBoxMaximum);
			this.groupBoxQSResponses.Controls.Add(this.labelMinimum);
			this.groupBoxQSResponses.Controls.Add(this.textBoxMinimum);
			this.groupBoxQSResponses.Controls.Add(this.radioButtonUpper);
			this.groupBoxQSResponses.Controls.Add(this.radioButtonLower);
			this.groupBoxQSResponses.Controls.Add(this.radioButtonAsTyped);
			this.groupBoxQSResponses.Controls.Add(this.textBoxPlus1);
			this.groupBoxQSResponses.Controls.Add(this.labelPlus);
			this.groupBoxQSResponses.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSResponses, resources.GetString("groupBoxQSResponses.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSResponses.HelpNavigator"))));
			this.groupBoxQSResponses.Name = "groupBoxQSResponses";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSResponses, ((bool)(resources.GetObject("groupBoxQSResponses.ShowHelp"))));
			this.groupBoxQSResponses.TabStop = false;
			//
			// labelNamed
			//
			resources.ApplyResources(this.labelNamed, "labelNamed");
			this.labelNamed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelNamed, resources.GetString("labelNamed.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelNamed, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNamed.HelpNavigator"))));
			this.labelNamed.Name = "labelNamed";
			this.helpProviderCompanion.SetShowHelp(this.labelNamed, ((bool)(resources.GetObject("labelNamed.ShowHelp"))));
			//
			// textBoxRandomize
			//
			resources.ApplyResources(this.textBoxRandomize, "textBoxRandomize");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRandomize, resources.GetString("textBoxRandomize.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRandomize, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxRandomize.HelpNavigator"))));
			this.textBoxRandomize.Name = "textBoxRandomize";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRandomize, ((bool)(resources.GetObject("textBoxRandomize.ShowHelp"))));
			//
			// checkBoxMoveOnFull
			//
			resources.ApplyResources(this.checkBoxMoveOnFull, "checkBoxMoveOnFull");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMoveOnFull, resources.GetString("checkBoxMoveOnFull.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMoveOnFull, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxMoveOnFull.HelpNavigator"))));
			this.checkBoxMoveOnFull.Name = "checkBoxMoveOnFull";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxMoveOnFull, ((bool)(resources.GetObject("checkBoxMoveOnFull.ShowHelp"))));
			this.checkBoxMoveOnFull.CheckedChanged += new System.EventHandler(this.checkBoxMoveOnFull_CheckedChanged);
			//
			// checkBoxSuspend
			//
			resources.ApplyResources(this.checkBoxSuspend, "checkBoxSuspend");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSuspend, resources.GetString("checkBoxSuspend.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSuspend, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxSuspend.HelpNavigator"))));
			this.checkBoxSuspend.Name = "checkBoxSuspend";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSuspend, ((bool)(resources.GetObject("checkBoxSuspend.ShowHelp"))));
			this.checkBoxSuspend.CheckedChanged += new System.EventHandler(this.checkBoxSuspend_CheckedChanged);
			//
			// textBoxPlus3
			//
			resources.ApplyResources(this.textBoxPlus3, "textBoxPlus3");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxPlus3, resources.GetString("textBoxPlus3.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxPlus3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPlus3.HelpNavigator"))));
			this.textBoxPlus3.Name = "textBoxPlus3";
			this.helpProviderCompanion.SetShowHelp(this.textBoxPlus3, ((bool)(resources.GetObject("textBoxPlus3.ShowHelp"))));
			this.textBoxPlus3.TextChanged += new System.EventHandler(this.textBoxPlus3_TextChanged);
			//
			// textBoxPlus2
			//
			resources.ApplyResources(this.textBoxPlus2, "textBoxPlus2");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxPlus2, resources.GetString("textBoxPlus2.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxPlus2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPlus2.HelpNavigator"))));
			this.textBoxPlus2.Name = "textBoxPlus2";
			this.helpProviderCompanion.SetShowHelp(this.textBoxPlus2, ((bool)(resources.GetObject("textBoxPlus2.ShowHelp"))));
			this.textBoxPlus2.TextChanged += new System.EventHandler(this.textBoxPlus2_TextChanged);
			//
			// labelMaximum
			//
			resources.ApplyResources(this.labelMaximum, "labelMaximum");
			this.labelMaximum.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelMaximum, resources.GetString("labelMaximum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelMaximum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelMaximum.HelpNavigator"))));
			this.labelMaximum.Name = "labelMaximum";
			this.helpProviderCompanion.SetShowHelp(this.labelMaximum, ((bool)(resources.GetObject("labelMaximum.ShowHelp"))));
			//
			// textBoxMaximum
			//
			resources.ApplyResources(this.textBoxMaximum, "textBoxMaximum");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxMaximum, resources.GetString("textBoxMaximum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxMaximum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxMaximum.HelpNavigator"))));
			this.textBoxMaximum.Name = "textBoxMaximum";
			this.helpProviderCompanion.SetShowHelp(this.textBoxMaximum, ((bool)(resources.GetObject("textBoxMaximum.ShowHelp"))));
			this.textBoxMaximum.TextChanged += new System.EventHandler(this.textBoxMaximum_TextChanged);
			//
			// labelMinimum
			//
			resources.ApplyResources(this.labelMinimum, "labelMinimum");
			this.labelMinimum.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelMinimum, resources.GetString("labelMinimum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelMinimum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelMinimum.HelpNavigator"))));
			this.labelMinimum.Name = "labelMinimum";
			this.helpProviderCompanion.SetShowHelp(this.labelMinimum, ((bool)(resources.GetObject("labelMinimum.ShowHelp"))));
			//
			// textBoxMinimum
			//
			resources.ApplyResources(this.textBoxMinimum, "textBoxMinimum");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxMinimum, resources.GetString("textBoxMinimum.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxMinimum, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxMinimum.HelpNavigator"))));
			this.textBoxMinimum.Name = "textBoxMinimum";
			this.helpProviderCompanion.SetShowHelp(this.textBoxMinimum, ((bool)(resources.GetObject("textBoxMinimum.ShowHelp"))));
			this.textBoxMinimum.TextChanged += new System.EventHandler(this.textBoxMinimum_TextChanged);
			//
			// radioButtonUpper
			//
			resources.ApplyResources(this.radioButtonUpper, "radioButtonUpper");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonUpper, resources.GetString("radioButtonUpper.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonUpper, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonUpper.HelpNavigator"))));
			this.radioButtonUpper.Name = "radioButtonUpper";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonUpper, ((bool)(resources.GetObject("radioButtonUpper.ShowHelp"))));
			this.radioButtonUpper.CheckedChanged += new System.EventHandler(this.radioButtonUpper_CheckedChanged);
			//
			// radioButtonLower
			//
			resources.ApplyResources(this.radioButtonLower, "radioButtonLower");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLower, resources.GetString("radioButtonLower.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLower, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLower.HelpNavigator"))));
			this.radioButtonLower.Name = "radioButtonLower";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonLower, ((bool)(resources.GetObject("radioButtonLower.ShowHelp"))));
			this.radioButtonLower.CheckedChanged += new System.EventHandler(this.radioButtonLower_CheckedChanged);
			//
			// radioButtonAsTyped
			//
			resources.ApplyResources(this.radioButtonAsTyped, "radioButtonAsTyped");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAsTyped, resources.GetString("radioButtonAsTyped.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAsTyped, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAsTyped.HelpNavigator"))));
			this.radioButtonAsTyped.Name = "radioButtonAsTyped";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonAsTyped, ((bool)(resources.GetObject("radioButtonAsTyped.ShowHelp"))));
			this.radioButtonAsTyped.CheckedChanged += new System.EventHandler(this.radioButtonAsTyped_CheckedChanged);
			//
			// textBoxPlus1
			//
			resources.ApplyResources(this.textBoxPlus1, "textBoxPlus1");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxPlus1, resources.GetString("textBoxPlus1.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxPlus1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPlus1.HelpNavigator"))));
			this.textBoxPlus1.Name = "textBoxPlus1";
			this.helpProviderCompanion.SetShowHelp(this.textBoxPlus1, ((bool)(resources.GetObject("textBoxPlus1.ShowHelp"))));
			this.textBoxPlus1.TextChanged += new System.EventHandler(this.textBoxPlus1_TextChanged);
			//
			// labelPlus
			//
			resources.ApplyResources(this.labelPlus, "labelPlus");
			this.labelPlus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelPlus, resources.GetString("labelPlus.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelPlus, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPlus.HelpNavigator"))));
			this.labelPlus.Name = "labelPlus";
			this.helpProviderCompanion.SetShowHelp(this.labelPlus, ((bool)(resources.GetObject("labelPlus.ShowHelp"))));
			//
			// groupBoxQSRouting
			//
			resources.ApplyResources(this.groupBoxQSRouting, "groupBoxQSRouting");
			this.groupBoxQSRouting.Controls.Add(this.textBoxRoutingText);
			this.groupBoxQSRouting.Controls.Add(this.radioButtonRoutingText);
			this.groupBoxQSRouting.Controls.Add(this.textBoxRoutingQuestion);
			this.groupBoxQSRouting.Controls.Add(this.radioButtonRoutingQuestion);
			this.groupBoxQSRouting.Controls.Add(this.radioButtonRoutingNone);
			this.groupBoxQSRouting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSRouting, resources.GetString("groupBoxQSRouting.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSRouting, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSRouting.HelpNavigator"))));
			this.groupBoxQSRouting.Name = "groupBoxQSRouting";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSRouting, ((bool)(resources.GetObject("groupBoxQSRouting.ShowHelp"))));
			this.groupBoxQSRouting.TabStop = false;
			//
			// textBoxRoutingText
			//
			resources.ApplyResources(this.textBoxRoutingText, "textBoxRoutingText");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRoutingText, resources.GetString("textBoxRoutingText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRoutingText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxRoutingText.HelpNavigator"))));
			this.textBoxRoutingText.Name = "textBoxRoutingText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRoutingText, ((bool)(resources.GetObject("textBoxRoutingText.ShowHelp"))));
			this.textBoxRoutingText.TextChanged += new System.EventHandler(this.textBoxRoutingText_TextChanged);
			//
			// radioButtonRoutingText
			//
			resources.ApplyResources(this.radioButtonRoutingText, "radioButtonRoutingText");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRoutingText, resources.GetString("radioButtonRoutingText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRoutingText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonRoutingText.HelpNavigator"))));
			this.radioButtonRoutingText.Name = "radioButtonRoutingText";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRoutingText, ((bool)(resources.GetObject("radioButtonRoutingText.ShowHelp"))));
			this.radioButtonRoutingText.CheckedChanged += new System.EventHandler(this.radioButtonRoutingText_CheckedChanged);
			//
			// textBoxRoutingQuestion
			//
			resources.ApplyResources(this.textBoxRoutingQuestion, "textBoxRoutingQuestion");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRoutingQuestion, resources.GetString("textBoxRoutingQuestion.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRoutingQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxRoutingQuestion.HelpNavigator"))));
			this.textBoxRoutingQuestion.Name = "textBoxRoutingQuestion";
			this.textBoxRoutingQuestion.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxRoutingQuestion, ((bool)(resources.GetObject("textBoxRoutingQuestion.ShowHelp"))));
			//
			// radioButtonRoutingQuestion
			//
			resources.ApplyResources(this.radioButtonRoutingQuestion, "radioButtonRoutingQuestion");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRoutingQuestion, resources.GetString("radioButtonRoutingQuestion.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRoutingQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonRoutingQuestion.HelpNavigator"))));
			this.radioButtonRoutingQuestion.Name = "radioButtonRoutingQuestion";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRoutingQuestion, ((bool)(resources.GetObject("radioButtonRoutingQuestion.ShowHelp"))));
			this.radioButtonRoutingQuestion.CheckedChanged += new System.EventHandler(this.radioButtonRoutingQuestion_CheckedChanged);
			//
			// radioButtonRoutingNone
			//
			resources.ApplyResources(this.radioButtonRoutingNone, "radioButtonRoutingNone");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRoutingNone, resources.GetString("radioButtonRoutingNone.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRoutingNone, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonRoutingNone.HelpNavigator"))));
			this.radioButtonRoutingNone.Name = "radioButtonRoutingNone";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRoutingNone, ((bool)(resources.GetObject("radioButtonRoutingNone.ShowHelp"))));
			this.radioButtonRoutingNone.CheckedChanged += new System.EventHandler(this.radioButtonRoutingNone_CheckedChanged);
			//
			// labelQAAfter
			//
			resources.ApplyResources(this.labelQAAfter, "labelQAAfter");
			this.labelQAAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelQAAfter, resources.GetString("labelQAAfter.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelQAAfter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQAAfter.HelpNavigator"))));
			this.labelQAAfter.Name = "labelQAAfter";
			this.helpProviderCompanion.SetShowHelp(this.labelQAAfter, ((bool)(resources.GetObject("labelQAAfter.ShowHelp"))));
			//
			// labelQABefore
			//
			resources.ApplyResources(this.labelQABefore, "labelQABefore");
			this.labelQABefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelQABefore, resources.GetString("labelQABefore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelQABefore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQABefore.HelpNavigator"))));
			this.labelQABefore.Name = "labelQABefore";
			this.helpProviderCompanion.SetShowHelp(this.labelQABefore, ((bool)(resources.GetObject("labelQABefore.ShowHelp"))));
			//
			// labelQADataEntry
			//
			resources.ApplyResources(this.labelQADataEntry, "labelQADataEntry");
			this.labelQADataEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelQADataEntry, resources.GetString("labelQADataEntry.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelQADataEntry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQADataEntry.HelpNavigator"))));
			this.labelQADataEntry.Name = "labelQADataEntry";
			this.helpProviderCompanion.SetShowHelp(this.labelQADataEntry, ((bool)(resources.GetObject("labelQADataEntry.ShowHelp"))));
			//
			// contextMenuQF
			//
			this.contextMenuQF.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuContextQFQuestion,
			this.menuContextQFResponse,
			this.menuItem5,
			this.menuContextQFSelectAll,
			this.menuItem2,
			this.menuContextQFCut,
			this.menuContextQFCopy,
			this.menuContextQFPaste,
			this.menuItem9,
			this.menuContextQFDelete});
			//
			// menuContextQFQuestion
			//
			this.menuContextQFQuestion.Index = 0;
			resources.ApplyResources(this.menuContextQFQuestion, "menuContextQFQuestion");
			this.menuContextQFQuestion.Click += new System.EventHandler(this.menuContextQFQuestion_Click);
			//
			// menuContextQFResponse
			//
			this.menuContextQFResponse.Index = 1;
			resources.ApplyResources(this.menuContextQFResponse, "menuContextQFResponse");
			this.menuContextQFResponse.Click += new System.EventHandler(this.menuContextQFResponse_Click);
			//
			// menuItem5
			//
			this.menuItem5.Index = 2;
			resources.ApplyResources(this.menuItem5, "menuItem5");
			//
			// menuContextQFSelectAll
			//
			this.menuContextQFSelectAll.Index = 3;
			resources.ApplyResources(this.menuContextQFSelectAll, "menuContextQFSelectAll");
			this.menuContextQFSelectAll.Click += new System.EventHandler(this.menuContextQFSelectAll_Click);
			//
			// menuItem2
			//
			this.menuItem2.Index = 4;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			//
			// menuContextQFCut
			//
			this.menuContextQFCut.Index = 5;
			resources.ApplyResources(this.menuContextQFCut, "menuContextQFCut");
			this.menuContextQFCut.Click += new System.EventHandler(this.menuContextQFCut_Click);
			//
			// menuContextQFCopy
			//
			this.menuContextQFCopy.Index = 6;
			resources.ApplyResources(this.menuContextQFCopy, "menuContextQFCopy");
			this.menuContextQFCopy.Click += new System.EventHandler(this.menuContextQFCopy_Click);
			//
			// menuContextQFPaste
			//
			this.menuContextQFPaste.Index = 7;
			resources.ApplyResources(this.menuContextQFPaste, "menuContextQFPaste");
			this.menuContextQFPaste.Click += new System.EventHandler(this.menuContextQFPaste_Click);
			//
			// menuItem9
			//
			this.menuItem9.Index = 8;
			resources.ApplyResources(this.menuItem9, "menuItem9");
			//
			// menuContextQFDelete
			//
			this.menuContextQFDelete.Index = 9;
			resources.ApplyResources(this.menuContextQFDelete, "menuContextQFDelete");
			this.menuContextQFDelete.Click += new System.EventHandler(this.menuContextQFDelete_Click);
			//
			// contextMenuQR
			//
			this.contextMenuQR.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuContextQRInsert,
			this.menuItem4,
			this.menuContextQRCut,
			this.menuContextQRCopy,
			this.menuContextQRPaste,
			this.menuItem1,
			this.menuContextQRDelete});
			//
			// menuContextQRInsert
			//
			this.menuContextQRInsert.Index = 0;
			resources.ApplyResources(this.menuContextQRInsert, "menuContextQRInsert");
			this.menuContextQRInsert.Click += new System.EventHandler(this.menuContextQRInsert_Click);
			//
			// menuItem4
			//
			this.menuItem4.Index = 1;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			//
			// menuContextQRCut
			//
			this.menuContextQRCut.Index = 2;
			resources.ApplyResources(this.menuContextQRCut, "menuContextQRCut");
			this.menuContextQRCut.Click += new System.EventHandler(this.menuContextQRCut_Click);
			//
			// menuContextQRCopy
			//
			this.menuContextQRCopy.Index = 3;
			resources.ApplyResources(this.menuContextQRCopy, "menuContextQRCopy");
			this.menuContextQRCopy.Click += new System.EventHandler(this.menuContextQRCopy_Click);
			//
			// menuContextQRPaste
			//
			this.menuContextQRPaste.Index = 4;
			resources.ApplyResources(this.menuContextQRPaste, "menuContextQRPaste");
			this.menuContextQRPaste.Click += new System.EventHandler(this.menuContextQRPaste_Click);
			//
			// menuItem1
			//
			this.menuItem1.Index = 5;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			//
			// menuContextQRDelete
			//
			this.menuContextQRDelete.Index = 6;
			resources.ApplyResources(this.menuContextQRDelete, "menuContextQRDelete");
			this.menuContextQRDelete.Click += new System.EventHandler(this.menuContextQRDelete_Click);
			//
			// openFileDialogPicture
			//
			this.openFileDialogPicture.DefaultExt = "bmp";
			resources.ApplyResources(this.openFileDialogPicture, "openFileDialogPicture");
			this.openFileDialogPicture.RestoreDirectory = true;
			//
			// tabControlQuestion
			//
			resources.ApplyResources(this.tabControlQuestion, "tabControlQuestion");
			this.tabControlQuestion.Controls.Add(this.tabPageQuestionQuestion);
			this.tabControlQuestion.Controls.Add(this.tabPageQuestionExtra);
			this.tabControlQuestion.Controls.Add(this.tabPageQuestionFilters);
			this.tabControlQuestion.Controls.Add(this.tabPageQuestionSettings);
			this.tabControlQuestion.Controls.Add(this.tabPageQuestionResponses);
			this.helpProviderCompanion.SetHelpKeyword(this.tabControlQuestion, resources.GetString("tabControlQuestion.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabControlQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabControlQuestion.HelpNavigator"))));
			this.tabControlQuestion.ImageList = this.imageListTabQuestion;
			this.tabControlQuestion.Name = "tabControlQuestion";
			this.tabControlQuestion.SelectedIndex = 0;
			this.helpProviderCompanion.SetShowHelp(this.tabControlQuestion, ((bool)(resources.GetObject("tabControlQuestion.ShowHelp"))));
			this.tabControlQuestion.SelectedIndexChanged += new System.EventHandler(this.tabControlQuestion_SelectedIndexChanged);
			//
			// tabPageQuestionQuestion
			//
			this.tabPageQuestionQuestion.Controls.Add(this.listViewQuestionResponses);
			this.tabPageQuestionQuestion.Controls.Add(this.splitterQQ);
			this.tabPageQuestionQuestion.Controls.Add(this.panelQQTop);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageQuestionQuestion, resources.GetString("tabPageQuestionQuestion.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageQuestionQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageQuestionQuestion.HelpNavigator"))));
			resources.ApplyResources(this.tabPageQuestionQuestion, "tabPageQuestionQuestion");
			this.tabPageQuestionQuestion.Name = "tabPageQuestionQuestion";
			this.helpProviderCompanion.SetShowHelp(this.tabPageQuestionQuestion, ((bool)(resources.GetObject("tabPageQuestionQuestion.ShowHelp"))));
			this.tabPageQuestionQuestion.UseVisualStyleBackColor = true;
			//
			// listViewQuestionResponses
			//
			this.listViewQuestionResponses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.ColumnHeaderResponse,
			this.columnHeaderKey,
			this.columnHeaderText,
			this.columnHeaderInput,
			this.columnHeaderScore,
			this.columnHeaderAnalysis});
			resources.ApplyResources(this.listViewQuestionResponses, "listViewQuestionResponses");
			this.listViewQuestionResponses.FullRowSelect = true;
			this.listViewQuestionResponses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProviderCompanion.SetHelpKeyword(this.listViewQuestionResponses, resources.GetString("listViewQuestionResponses.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewQuestionResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewQuestionResponses.HelpNavigator"))));
			this.listViewQuestionResponses.HideSelection = false;
			this.listViewQuestionResponses.MultiSelect = false;
			this.listViewQuestionResponses.Name = "listViewQuestionResponses";
			this.helpProviderCompanion.SetShowHelp(this.listViewQuestionResponses, ((bool)(resources.GetObject("listViewQuestionResponses.ShowHelp"))));
			this.listViewQuestionResponses.UseCompatibleStateImageBehavior = false;
			this.listViewQuestionResponses.View = System.Windows.Forms.View.Details;
			this.listViewQuestionResponses.SelectedIndexChanged += new System.EventHandler(this.listViewQuestionResponses_SelectedIndexChanged);
			//
			// ColumnHeaderResponse
			//
			resources.ApplyResources(this.ColumnHeaderResponse, "ColumnHeaderResponse");
			//
			// columnHeaderKey
			//
			resources.ApplyResources(this.columnHeaderKey, "columnHeaderKey");
			//
			// columnHeaderText
			//
			resources.ApplyResources(this.columnHeaderText, "columnHeaderText");
			//
			// columnHeaderInput
			//
			resources.ApplyResources(this.columnHeaderInput, "columnHeaderInput");
			//
			// columnHeaderScore
			//
			resources.ApplyResources(this.columnHeaderScore, "columnHeaderScore");
			//
			// columnHeaderAnalysis
			//
			resources.ApplyResources(this.columnHeaderAnalysis, "columnHeaderAnalysis");
			//
			// splitterQQ
			//
			resources.ApplyResources(this.splitterQQ, "splitterQQ");
			this.helpProviderCompanion.SetHelpKeyword(this.splitterQQ, resources.GetString("splitterQQ.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.splitterQQ, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitterQQ.HelpNavigator"))));
			this.splitterQQ.Name = "splitterQQ";
			this.helpProviderCompanion.SetShowHelp(this.splitterQQ, ((bool)(resources.GetObject("splitterQQ.ShowHelp"))));
			this.splitterQQ.TabStop = false;
			//
			// panelQQTop
			//
			this.panelQQTop.BackColor = System.Drawing.SystemColors.Control;
			this.panelQQTop.Controls.Add(this.textBoxDecimalPlaces);
			this.panelQQTop.Controls.Add(this.labelDecimalPlaces);
			this.panelQQTop.Controls.Add(this.labelExe);
			this.panelQQTop.Controls.Add(this.textBoxExe);
			this.panelQQTop.Controls.Add(this.textBoxInstructions);
			this.panelQQTop.Controls.Add(this.labelQuestionName);
			this.panelQQTop.Controls.Add(this.textBoxQuestionName);
			this.panelQQTop.Controls.Add(this.labelQuestionResponseType);
			this.panelQQTop.Controls.Add(this.comboBoxQuestionResponseType);
			this.panelQQTop.Controls.Add(this.checkBoxIndividualLocations);
			this.panelQQTop.Controls.Add(this.labelWidth);
			this.panelQQTop.Controls.Add(this.textBoxWidth);
			this.panelQQTop.Controls.Add(this.labelRepeats);
			this.panelQQTop.Controls.Add(this.textBoxRepeats);
			this.panelQQTop.Controls.Add(this.labelLocation);
			this.panelQQTop.Controls.Add(this.textBoxLocation);
			this.panelQQTop.Controls.Add(this.labelQuestionText);
			this.panelQQTop.Controls.Add(this.textBoxQuestionText);
			this.panelQQTop.Controls.Add(this.buttonInstructNoColor);
			this.panelQQTop.Controls.Add(this.buttonInstructColor);
			this.panelQQTop.Controls.Add(this.labelInstruction);
			resources.ApplyResources(this.panelQQTop, "panelQQTop");
			this.helpProviderCompanion.SetHelpKeyword(this.panelQQTop, resources.GetString("panelQQTop.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.panelQQTop, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelQQTop.HelpNavigator"))));
			this.panelQQTop.Name = "panelQQTop";
			this.helpProviderCompanion.SetShowHelp(this.panelQQTop, ((bool)(resources.GetObject("panelQQTop.ShowHelp"))));
			//
			// textBoxDecimalPlaces
			//
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxDecimalPlaces, resources.GetString("textBoxDecimalPlaces.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxDecimalPlaces, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDecimalPlaces.HelpNavigator"))));
			resources.ApplyResources(this.textBoxDecimalPlaces, "textBoxDecimalPlaces");
			this.textBoxDecimalPlaces.Name = "textBoxDecimalPlaces";
			this.helpProviderCompanion.SetShowHelp(this.textBoxDecimalPlaces, ((bool)(resources.GetObject("textBoxDecimalPlaces.ShowHelp"))));
			this.textBoxDecimalPlaces.TextChanged += new System.EventHandler(this.textBoxDecimalPlaces_TextChanged);
			//
			// labelDecimalPlaces
			//
			resources.ApplyResources(this.labelDecimalPlaces, "labelDecimalPlaces");
			this.labelDecimalPlaces.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelDecimalPlaces, resources.GetString("labelDecimalPlaces.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelDecimalPlaces, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDecimalPlaces.HelpNavigator"))));
			this.labelDecimalPlaces.Name = "labelDecimalPlaces";
			this.helpProviderCompanion.SetShowHelp(this.labelDecimalPlaces, ((bool)(resources.GetObject("labelDecimalPlaces.ShowHelp"))));
			//
			// labelExe
			//
			resources.ApplyResources(this.labelExe, "labelExe");
			this.labelExe.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelExe, resources.GetString("labelExe.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelExe, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelExe.HelpNavigator"))));
			this.labelExe.Name = "labelExe";
			this.helpProviderCompanion.SetShowHelp(this.labelExe, ((bool)(resources.GetObject("labelExe.ShowHelp"))));
			//
			// textBoxExe
			//
			resources.ApplyResources(this.textBoxExe, "textBoxExe");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxExe, resources.GetString("textBoxExe.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxExe, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxExe.HelpNavigator"))));
			this.textBoxExe.Name = "textBoxExe";
			this.helpProviderCompanion.SetShowHelp(this.textBoxExe, ((bool)(resources.GetObject("textBoxExe.ShowHelp"))));
			this.textBoxExe.TextChanged += new System.EventHandler(this.textBoxExe_TextChanged);
			//
			// textBoxInstructions
			//
			resources.ApplyResources(this.textBoxInstructions, "textBoxInstructions");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxInstructions, resources.GetString("textBoxInstructions.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxInstructions, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxInstructions.HelpNavigator"))));
			this.textBoxInstructions.Name = "textBoxInstructions";
			this.helpProviderCompanion.SetShowHelp(this.textBoxInstructions, ((bool)(resources.GetObject("textBoxInstructions.ShowHelp"))));
			this.textBoxInstructions.TextChanged += new System.EventHandler(this.textBoxInstructions_TextChanged);
			//
			// labelQuestionName
			//
			this.labelQuestionName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelQuestionName, resources.GetString("labelQuestionName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelQuestionName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQuestionName.HelpNavigator"))));
			resources.ApplyResources(this.labelQuestionName, "labelQuestionName");
			this.labelQuestionName.Name = "labelQuestionName";
			this.helpProviderCompanion.SetShowHelp(this.labelQuestionName, ((bool)(resources.GetObject("labelQuestionName.ShowHelp"))));
			//
			// textBoxQuestionName
			//
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQuestionName, resources.GetString("textBoxQuestionName.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQuestionName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQuestionName.HelpNavigator"))));
			resources.ApplyResources(this.textBoxQuestionName, "textBoxQuestionName");
			this.textBoxQuestionName.Name = "textBoxQuestionName";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQuestionName, ((bool)(resources.GetObject("textBoxQuestionName.ShowHelp"))));
			this.textBoxQuestionName.TextChanged += new System.EventHandler(this.textBoxQuestionName_TextChanged);
			//
			// labelQuestionResponseType
			//
			this.labelQuestionResponseType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelQuestionResponseType, resources.GetString("labelQuestionResponseType.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelQuestionResponseType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQuestionResponseType.HelpNavigator"))));
			resources.ApplyResources(this.labelQuestionResponseType, "labelQuestionResponseType");
			this.labelQuestionResponseType.Name = "labelQuestionResponseType";
			this.helpProviderCompanion.SetShowHelp(this.labelQuestionResponseType, ((bool)(resources.GetObject("labelQuestionResponseType.ShowHelp"))));
			//
			// comboBoxQuestionResponseType
			//
			this.comboBoxQuestionResponseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProviderCompanion.SetHelpKeyword(this.comboBoxQuestionResponseType, resources.GetString("comboBoxQuestionResponseType.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.comboBoxQuestionResponseType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxQuestionResponseType.HelpNavigator"))));
			resources.ApplyResources(this.comboBoxQuestionResponseType, "comboBoxQuestionResponseType");
			this.comboBoxQuestionResponseType.Items.AddRange(new object[] {
			resources.GetString("comboBoxQuestionResponseType.Items"),
			resources.GetString("comboBoxQuestionResponseType.Items1"),
			resources.GetString("comboBoxQuestionResponseType.Items2"),
			resources.GetString("comboBoxQuestionResponseType.Items3"),
			resources.GetString("comboBoxQuestionResponseType.Items4"),
			resources.GetString("comboBoxQuestionResponseType.Items5"),
			resources.GetString("comboBoxQuestionResponseType.Items6"),
			resources.GetString("comboBoxQuestionResponseType.Items7"),
			resources.GetString("comboBoxQuestionResponseType.Items8")});
			this.comboBoxQuestionResponseType.Name = "comboBoxQuestionResponseType";
			this.helpProviderCompanion.SetShowHelp(this.comboBoxQuestionResponseType, ((bool)(resources.GetObject("comboBoxQuestionResponseType.ShowHelp"))));
			this.comboBoxQuestionResponseType.SelectedIndexChanged += new System.EventHandler(this.comboBoxQuestionResponseType_SelectedIndexChanged);
			//
			// checkBoxIndividualLocations
			//
			resources.ApplyResources(this.checkBoxIndividualLocations, "checkBoxIndividualLocations");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIndividualLocations, resources.GetString("checkBoxIndividualLocations.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIndividualLocations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIndividualLocations.HelpNavigator"))));
			this.checkBoxIndividualLocations.Name = "checkBoxIndividualLocations";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIndividualLocations, ((bool)(resources.GetObject("checkBoxIndividualLocations.ShowHelp"))));
			this.checkBoxIndividualLocations.CheckedChanged += new System.EventHandler(this.checkBoxIndividualLocations_CheckedChanged);
			//
			// labelWidth
			//
			this.labelWidth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelWidth, resources.GetString("labelWidth.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelWidth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelWidth.HelpNavigator"))));
			resources.ApplyResources(this.labelWidth, "labelWidth");
			this.labelWidth.Name = "labelWidth";
			this.helpProviderCompanion.SetShowHelp(this.labelWidth, ((bool)(resources.GetObject("labelWidth.ShowHelp"))));
			//
			// textBoxWidth
			//
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxWidth, resources.GetString("textBoxWidth.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxWidth, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxWidth.HelpNavigator"))));
			resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
			this.textBoxWidth.Name = "textBoxWidth";
			this.helpProviderCompanion.SetShowHelp(this.textBoxWidth, ((bool)(resources.GetObject("textBoxWidth.ShowHelp"))));
			this.textBoxWidth.TextChanged += new System.EventHandler(this.textBoxWidth_TextChanged);
			//
			// labelRepeats
			//
			resources.ApplyResources(this.labelRepeats, "labelRepeats");
			this.labelRepeats.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelRepeats, resources.GetString("labelRepeats.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelRepeats, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRepeats.HelpNavigator"))));
			this.labelRepeats.Name = "labelRepeats";
			this.helpProviderCompanion.SetShowHelp(this.labelRepeats, ((bool)(resources.GetObject("labelRepeats.ShowHelp"))));
			//
			// textBoxRepeats
			//
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRepeats, resources.GetString("textBoxRepeats.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRepeats, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxRepeats.HelpNavigator"))));
			resources.ApplyResources(this.textBoxRepeats, "textBoxRepeats");
			this.textBoxRepeats.Name = "textBoxRepeats";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRepeats, ((bool)(resources.GetObject("textBoxRepeats.ShowHelp"))));
			this.textBoxRepeats.TextChanged += new System.EventHandler(this.textBoxRepeats_TextChanged);
			//
			// labelLocation
			//
			resources.ApplyResources(this.labelLocation, "labelLocation");
			this.labelLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelLocation, resources.GetString("labelLocation.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelLocation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocation.HelpNavigator"))));
			this.labelLocation.Name = "labelLocation";
			this.helpProviderCompanion.SetShowHelp(this.labelLocation, ((bool)(resources.GetObject("labelLocation.ShowHelp"))));
			//
			// textBoxLocation
			//
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocation, resources.GetString("textBoxLocation.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocation.HelpNavigator"))));
			resources.ApplyResources(this.textBoxLocation, "textBoxLocation");
			this.textBoxLocation.Name = "textBoxLocation";
			this.helpProviderCompanion.SetShowHelp(this.textBoxLocation, ((bool)(resources.GetObject("textBoxLocation.ShowHelp"))));
			this.textBoxLocation.TextChanged += new System.EventHandler(this.textBoxLocation_TextChanged);
			//
			// labelQuestionText
			//
			this.labelQuestionText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelQuestionText, resources.GetString("labelQuestionText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelQuestionText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQuestionText.HelpNavigator"))));
			resources.ApplyResources(this.labelQuestionText, "labelQuestionText");
			this.labelQuestionText.Name = "labelQuestionText";
			this.helpProviderCompanion.SetShowHelp(this.labelQuestionText, ((bool)(resources.GetObject("labelQuestionText.ShowHelp"))));
			//
			// textBoxQuestionText
			//
			resources.ApplyResources(this.textBoxQuestionText, "textBoxQuestionText");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQuestionText, resources.GetString("textBoxQuestionText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQuestionText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQuestionText.HelpNavigator"))));
			this.textBoxQuestionText.Name = "textBoxQuestionText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQuestionText, ((bool)(resources.GetObject("textBoxQuestionText.ShowHelp"))));
			this.textBoxQuestionText.TextChanged += new System.EventHandler(this.textBoxQuestionText_TextChanged);
			//
			// buttonInstructNoColor
			//
			resources.ApplyResources(this.buttonInstructNoColor, "buttonInstructNoColor");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonInstructNoColor, resources.GetString("buttonInstructNoColor.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonInstructNoColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonInstructNoColor.HelpNavigator"))));
			this.buttonInstructNoColor.Name = "buttonInstructNoColor";
			this.helpProviderCompanion.SetShowHelp(this.buttonInstructNoColor, ((bool)(resources.GetObject("buttonInstructNoColor.ShowHelp"))));
			this.buttonInstructNoColor.Click += new System.EventHandler(this.buttonInstructNoColor_Click);
			//
			// buttonInstructColor
			//
			resources.ApplyResources(this.buttonInstructColor, "buttonInstructColor");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonInstructColor, resources.GetString("buttonInstructColor.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonInstructColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonInstructColor.HelpNavigator"))));
			this.buttonInstructColor.Name = "buttonInstructColor";
			this.helpProviderCompanion.SetShowHelp(this.buttonInstructColor, ((bool)(resources.GetObject("buttonInstructColor.ShowHelp"))));
			this.buttonInstructColor.Click += new System.EventHandler(this.buttonInstructColor_Click);
			//
			// labelInstruction
			//
			this.labelInstruction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelInstruction, resources.GetString("labelInstruction.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelInstruction, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelInstruction.HelpNavigator"))));
			resources.ApplyResources(this.labelInstruction, "labelInstruction");
			this.labelInstruction.Name = "labelInstruction";
			this.helpProviderCompanion.SetShowHelp(this.labelInstruction, ((bool)(resources.GetObject("labelInstruction.ShowHelp"))));
			//
			// tabPageQuestionExtra
			//
			resources.ApplyResources(this.tabPageQuestionExtra, "tabPageQuestionExtra");
			this.tabPageQuestionExtra.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQADataEntry);
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQAAfter3);
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQAAfter2);
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQAAfter1);
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQABefore3);
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQABefore2);
			this.tabPageQuestionExtra.Controls.Add(this.textBoxQABefore1);
			this.tabPageQuestionExtra.Controls.Add(this.labelQADataEntry);
			this.tabPageQuestionExtra.Controls.Add(this.labelQAAfter);
			this.tabPageQuestionExtra.Controls.Add(this.labelQABefore);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageQuestionExtra, resources.GetString("tabPageQuestionExtra.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageQuestionExtra, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageQuestionExtra.HelpNavigator"))));
			this.tabPageQuestionExtra.Name = "tabPageQuestionExtra";
			this.helpProviderCompanion.SetShowHelp(this.tabPageQuestionExtra, ((bool)(resources.GetObject("tabPageQuestionExtra.ShowHelp"))));
			//
			// textBoxQADataEntry
			//
			resources.ApplyResources(this.textBoxQADataEntry, "textBoxQADataEntry");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQADataEntry, resources.GetString("textBoxQADataEntry.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQADataEntry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQADataEntry.HelpNavigator"))));
			this.textBoxQADataEntry.Name = "textBoxQADataEntry";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQADataEntry, ((bool)(resources.GetObject("textBoxQADataEntry.ShowHelp"))));
			this.textBoxQADataEntry.TextChanged += new System.EventHandler(this.textBoxQADataEntry_TextChanged);
			//
			// textBoxQAAfter3
			//
			resources.ApplyResources(this.textBoxQAAfter3, "textBoxQAAfter3");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQAAfter3, resources.GetString("textBoxQAAfter3.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQAAfter3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQAAfter3.HelpNavigator"))));
			this.textBoxQAAfter3.Name = "textBoxQAAfter3";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQAAfter3, ((bool)(resources.GetObject("textBoxQAAfter3.ShowHelp"))));
			this.textBoxQAAfter3.TextChanged += new System.EventHandler(this.textBoxQAAfter3_TextChanged);
			//
			// textBoxQAAfter2
			//
			resources.ApplyResources(this.textBoxQAAfter2, "textBoxQAAfter2");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQAAfter2, resources.GetString("textBoxQAAfter2.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQAAfter2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQAAfter2.HelpNavigator"))));
			this.textBoxQAAfter2.Name = "textBoxQAAfter2";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQAAfter2, ((bool)(resources.GetObject("textBoxQAAfter2.ShowHelp"))));
			this.textBoxQAAfter2.TextChanged += new System.EventHandler(this.textBoxQAAfter2_TextChanged);
			//
			// textBoxQAAfter1
			//
			resources.ApplyResources(this.textBoxQAAfter1, "textBoxQAAfter1");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQAAfter1, resources.GetString("textBoxQAAfter1.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQAAfter1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQAAfter1.HelpNavigator"))));
			this.textBoxQAAfter1.Name = "textBoxQAAfter1";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQAAfter1, ((bool)(resources.GetObject("textBoxQAAfter1.ShowHelp"))));
			this.textBoxQAAfter1.TextChanged += new System.EventHandler(this.textBoxQAAfter1_TextChanged);
			//
			// textBoxQABefore3
			//
			resources.ApplyResources(this.textBoxQABefore3, "textBoxQABefore3");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQABefore3, resources.GetString("textBoxQABefore3.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQABefore3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQABefore3.HelpNavigator"))));
			this.textBoxQABefore3.Name = "textBoxQABefore3";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQABefore3, ((bool)(resources.GetObject("textBoxQABefore3.ShowHelp"))));
			this.textBoxQABefore3.TextChanged += new System.EventHandler(this.textBoxQABefore3_TextChanged);
			//
			// textBoxQABefore2
			//
			resources.ApplyResources(this.textBoxQABefore2, "textBoxQABefore2");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQABefore2, resources.GetString("textBoxQABefore2.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQABefore2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQABefore2.HelpNavigator"))));
			this.textBoxQABefore2.Name = "textBoxQABefore2";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQABefore2, ((bool)(resources.GetObject("textBoxQABefore2.ShowHelp"))));
			this.textBoxQABefore2.TextChanged += new System.EventHandler(this.textBoxQABefore2_TextChanged);
			//
			// textBoxQABefore1
			//
			resources.ApplyResources(this.textBoxQABefore1, "textBoxQABefore1");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxQABefore1, resources.GetString("textBoxQABefore1.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxQABefore1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxQABefore1.HelpNavigator"))));
			this.textBoxQABefore1.Name = "textBoxQABefore1";
			this.helpProviderCompanion.SetShowHelp(this.textBoxQABefore1, ((bool)(resources.GetObject("textBoxQABefore1.ShowHelp"))));
			this.textBoxQABefore1.TextChanged += new System.EventHandler(this.textBoxQABefore1_TextChanged);
			//
			// tabPageQuestionFilters
			//
			this.tabPageQuestionFilters.Controls.Add(this.listViewFiltersApplied);
			this.tabPageQuestionFilters.Controls.Add(this.splitterQF);
			this.tabPageQuestionFilters.Controls.Add(this.panelQFBase);
			this.tabPageQuestionFilters.Controls.Add(this.toolBarFiltersApplied);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageQuestionFilters, resources.GetString("tabPageQuestionFilters.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageQuestionFilters, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageQuestionFilters.HelpNavigator"))));
			resources.ApplyResources(this.tabPageQuestionFilters, "tabPageQuestionFilters");
			this.tabPageQuestionFilters.Name = "tabPageQuestionFilters";
			this.helpProviderCompanion.SetShowHelp(this.tabPageQuestionFilters, ((bool)(resources.GetObject("tabPageQuestionFilters.ShowHelp"))));
			this.tabPageQuestionFilters.UseVisualStyleBackColor = true;
			//
			// listViewFiltersApplied
			//
			this.listViewFiltersApplied.AllowColumnReorder = true;
			this.listViewFiltersApplied.AllowDrop = true;
			this.listViewFiltersApplied.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderEntryFilter,
			this.columnHeaderEntryFilterHow,
			this.columnHeaderEntryFiltertext});
			this.listViewFiltersApplied.ContextMenu = this.contextMenuQF;
			resources.ApplyResources(this.listViewFiltersApplied, "listViewFiltersApplied");
			this.listViewFiltersApplied.GridLines = true;
			this.listViewFiltersApplied.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProviderCompanion.SetHelpKeyword(this.listViewFiltersApplied, resources.GetString("listViewFiltersApplied.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewFiltersApplied, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewFiltersApplied.HelpNavigator"))));
			this.listViewFiltersApplied.HideSelection = false;
			this.listViewFiltersApplied.Name = "listViewFiltersApplied";
			this.helpProviderCompanion.SetShowHelp(this.listViewFiltersApplied, ((bool)(resources.GetObject("listViewFiltersApplied.ShowHelp"))));
			this.listViewFiltersApplied.StateImageList = this.imageListFiltersApplied;
			this.listViewFiltersApplied.UseCompatibleStateImageBehavior = false;
			this.listViewFiltersApplied.View = System.Windows.Forms.View.Details;
			this.listViewFiltersApplied.SelectedIndexChanged += new System.EventHandler(this.listViewFiltersApplied_SelectedIndexChanged);
			//
			// columnHeaderEntryFilter
			//
			resources.ApplyResources(this.columnHeaderEntryFilter, "columnHeaderEntryFilter");
			//
			// columnHeaderEntryFilterHow
			//
			resources.ApplyResources(this.columnHeaderEntryFilterHow, "columnHeaderEntryFilterHow");
			//
			// columnHeaderEntryFiltertext
			//
			resources.ApplyResources(this.columnHeaderEntryFiltertext, "columnHeaderEntryFiltertext");
			//
			// splitterQF
			//
			resources.ApplyResources(this.splitterQF, "splitterQF");
			this.helpProviderCompanion.SetHelpKeyword(this.splitterQF, resources.GetString("splitterQF.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.splitterQF, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitterQF.HelpNavigator"))));
			this.splitterQF.Name = "splitterQF";
			this.helpProviderCompanion.SetShowHelp(this.splitterQF, ((bool)(resources.GetObject("splitterQF.ShowHelp"))));
			this.splitterQF.TabStop = false;
			//
			// panelQFBase
			//
			this.panelQFBase.BackColor = System.Drawing.SystemColors.Control;
			this.panelQFBase.Controls.Add(this.labelBaseText);
			this.panelQFBase.Controls.Add(this.textBoxBaseText);
			resources.ApplyResources(this.panelQFBase, "panelQFBase");
			this.helpProviderCompanion.SetHelpKeyword(this.panelQFBase, resources.GetString("panelQFBase.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.panelQFBase, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelQFBase.HelpNavigator"))));
			this.panelQFBase.Name = "panelQFBase";
			this.helpProviderCompanion.SetShowHelp(this.panelQFBase, ((bool)(resources.GetObject("panelQFBase.ShowHelp"))));
			//
			// labelBaseText
			//
			resources.ApplyResources(this.labelBaseText, "labelBaseText");
			this.labelBaseText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelBaseText, resources.GetString("labelBaseText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelBaseText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelBaseText.HelpNavigator"))));
			this.labelBaseText.Name = "labelBaseText";
			this.helpProviderCompanion.SetShowHelp(this.labelBaseText, ((bool)(resources.GetObject("labelBaseText.ShowHelp"))));
			//
			// textBoxBaseText
			//
			resources.ApplyResources(this.textBoxBaseText, "textBoxBaseText");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxBaseText, resources.GetString("textBoxBaseText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxBaseText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxBaseText.HelpNavigator"))));
			this.textBoxBaseText.Name = "textBoxBaseText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxBaseText, ((bool)(resources.GetObject("textBoxBaseText.ShowHelp"))));
			this.textBoxBaseText.TextChanged += new System.EventHandler(this.textBoxBaseText_TextChanged);
			//
			// toolBarFiltersApplied
			//
			resources.ApplyResources(this.toolBarFiltersApplied, "toolBarFiltersApplied");
			this.toolBarFiltersApplied.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonAFSep0,
			this.toolBarButtonAFQuestion,
			this.toolBarButtonAFNotQuestion,
			this.toolBarButtonAFSep1,
			this.toolBarButtonAFResponse,
			this.toolBarButtonAFNotResponse,
			this.toolBarButtonAFSep2,
			this.toolBarButtonAFSelectAll,
			this.toolBarButtonAFSep3,
			this.toolBarButtonAFCut,
			this.toolBarButtonAFCopy,
			this.toolBarButtonAFSep4,
			this.toolBarButtonAFPaste});
			this.helpProviderCompanion.SetHelpKeyword(this.toolBarFiltersApplied, resources.GetString("toolBarFiltersApplied.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.toolBarFiltersApplied, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarFiltersApplied.HelpNavigator"))));
			this.toolBarFiltersApplied.ImageList = this.imageListFiltersApplied;
			this.toolBarFiltersApplied.Name = "toolBarFiltersApplied";
			this.helpProviderCompanion.SetShowHelp(this.toolBarFiltersApplied, ((bool)(resources.GetObject("toolBarFiltersApplied.ShowHelp"))));
			this.toolBarFiltersApplied.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFiltersApplied_ButtonClick);
			//
			// toolBarButtonAFSep0
			//
			this.toolBarButtonAFSep0.Name = "toolBarButtonAFSep0";
			this.toolBarButtonAFSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonAFQuestion
			//
			resources.ApplyResources(this.toolBarButtonAFQuestion, "toolBarButtonAFQuestion");
			this.toolBarButtonAFQuestion.Name = "toolBarButtonAFQuestion";
			//
			// toolBarButtonAFNotQuestion
			//
			resources.ApplyResources(this.toolBarButtonAFNotQuestion, "toolBarButtonAFNotQuestion");
			this.toolBarButtonAFNotQuestion.Name = "toolBarButtonAFNotQuestion";
			//
			// toolBarButtonAFSep1
			//
			this.toolBarButtonAFSep1.Name = "toolBarButtonAFSep1";
			this.toolBarButtonAFSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonAFResponse
			//
			resources.ApplyResources(this.toolBarButtonAFResponse, "toolBarButtonAFResponse");
			this.toolBarButtonAFResponse.Name = "toolBarButtonAFResponse";
			//
			// toolBarButtonAFNotResponse
			//
			resources.ApplyResources(this.toolBarButtonAFNotResponse, "toolBarButtonAFNotResponse");
			this.toolBarButtonAFNotResponse.Name = "toolBarButtonAFNotResponse";
			//
			// toolBarButtonAFSep2
			//
			this.toolBarButtonAFSep2.Name = "toolBarButtonAFSep2";
			this.toolBarButtonAFSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonAFSelectAll
			//
			resources.ApplyResources(this.toolBarButtonAFSelectAll, "toolBarButtonAFSelectAll");
			this.toolBarButtonAFSelectAll.Name = "toolBarButtonAFSelectAll";
			//
			// toolBarButtonAFSep3
			//
			this.toolBarButtonAFSep3.Name = "toolBarButtonAFSep3";
			this.toolBarButtonAFSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonAFCut
			//
			resources.ApplyResources(this.toolBarButtonAFCut, "toolBarButtonAFCut");
			this.toolBarButtonAFCut.Name = "toolBarButtonAFCut";
			//
			// toolBarButtonAFCopy
			//
			resources.ApplyResources(this.toolBarButtonAFCopy, "toolBarButtonAFCopy");
			this.toolBarButtonAFCopy.Name = "toolBarButtonAFCopy";
			//
			// toolBarButtonAFSep4
			//
			this.toolBarButtonAFSep4.Name = "toolBarButtonAFSep4";
			this.toolBarButtonAFSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonAFPaste
			//
			resources.ApplyResources(this.toolBarButtonAFPaste, "toolBarButtonAFPaste");
			this.toolBarButtonAFPaste.Name = "toolBarButtonAFPaste";
			//
			// tabPageQuestionSettings
			//
			this.tabPageQuestionSettings.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSCodeTo);
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSPreSelect);
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSImage);
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSRouting);
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSCATI);
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSResponses);
			this.tabPageQuestionSettings.Controls.Add(this.groupBoxQSAutomatic);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageQuestionSettings, resources.GetString("tabPageQuestionSettings.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageQuestionSettings, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageQuestionSettings.HelpNavigator"))));
			resources.ApplyResources(this.tabPageQuestionSettings, "tabPageQuestionSettings");
			this.tabPageQuestionSettings.Name = "tabPageQuestionSettings";
			this.helpProviderCompanion.SetShowHelp(this.tabPageQuestionSettings, ((bool)(resources.GetObject("tabPageQuestionSettings.ShowHelp"))));
			//
			// groupBoxQSCodeTo
			//
			resources.ApplyResources(this.groupBoxQSCodeTo, "groupBoxQSCodeTo");
			this.groupBoxQSCodeTo.Controls.Add(this.textBoxCodeToEntry);
			this.groupBoxQSCodeTo.Controls.Add(this.radioButtonCodeTo);
			this.groupBoxQSCodeTo.Controls.Add(this.radioButtonCodeToNone);
			this.groupBoxQSCodeTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxQSCodeTo, resources.GetString("groupBoxQSCodeTo.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxQSCodeTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxQSCodeTo.HelpNavigator"))));
			this.groupBoxQSCodeTo.Name = "groupBoxQSCodeTo";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxQSCodeTo, ((bool)(resources.GetObject("groupBoxQSCodeTo.ShowHelp"))));
			this.groupBoxQSCodeTo.TabStop = false;
			//
			// textBoxCodeToEntry
			//
			resources.ApplyResources(this.textBoxCodeToEntry, "textBoxCodeToEntry");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxCodeToEntry, resources.GetString("textBoxCodeToEntry.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxCodeToEntry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCodeToEntry.HelpNavigator"))));
			this.textBoxCodeToEntry.Name = "textBoxCodeToEntry";
			this.textBoxCodeToEntry.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxCodeToEntry, ((bool)(resources.GetObject("textBoxCodeToEntry.ShowHelp"))));
			//
			// radioButtonCodeTo
			//
			resources.ApplyResources(this.radioButtonCodeTo, "radioButtonCodeTo");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonCodeTo, resources.GetString("radioButtonCodeTo.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonCodeTo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonCodeTo.HelpNavigator"))));
			this.radioButtonCodeTo.Name = "radioButtonCodeTo";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonCodeTo, ((bool)(resources.GetObject("radioButtonCodeTo.ShowHelp"))));
			this.radioButtonCodeTo.CheckedChanged += new System.EventHandler(this.radioButtonCodeTo_CheckedChanged);
			//
			// radioButtonCodeToNone
			//
			resources.ApplyResources(this.radioButtonCodeToNone, "radioButtonCodeToNone");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonCodeToNone, resources.GetString("radioButtonCodeToNone.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonCodeToNone, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonCodeToNone.HelpNavigator"))));
			this.radioButtonCodeToNone.Name = "radioButtonCodeToNone";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonCodeToNone, ((bool)(resources.GetObject("radioButtonCodeToNone.ShowHelp"))));
			this.radioButtonCodeToNone.CheckedChanged += new System.EventHandler(this.radioButtonCodeToNone_CheckedChanged);
			//
			// tabPageQuestionResponses
			//
			this.tabPageQuestionResponses.Controls.Add(this.listViewQuestionResponsesFull);
			this.tabPageQuestionResponses.Controls.Add(this.splitterQR);
			this.tabPageQuestionResponses.Controls.Add(this.panelQRBottom);
			this.tabPageQuestionResponses.Controls.Add(this.toolBarQuestionResponses);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageQuestionResponses, resources.GetString("tabPageQuestionResponses.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageQuestionResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageQuestionResponses.HelpNavigator"))));
			resources.ApplyResources(this.tabPageQuestionResponses, "tabPageQuestionResponses");
			this.tabPageQuestionResponses.Name = "tabPageQuestionResponses";
			this.helpProviderCompanion.SetShowHelp(this.tabPageQuestionResponses, ((bool)(resources.GetObject("tabPageQuestionResponses.ShowHelp"))));
			this.tabPageQuestionResponses.UseVisualStyleBackColor = true;
			//
			// listViewQuestionResponsesFull
			//
			this.listViewQuestionResponsesFull.AllowColumnReorder = true;
			this.listViewQuestionResponsesFull.AllowDrop = true;
			this.listViewQuestionResponsesFull.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderQRResp,
			this.columnHeaderQRKey,
			this.columnHeaderQRText,
			this.columnHeaderQRFilter,
			this.columnHeaderQRInput,
			this.columnHeaderQRScore,
			this.columnHeaderQRAnalysis,
			this.columnHeaderQRLoc});
			this.listViewQuestionResponsesFull.ContextMenu = this.contextMenuQR;
			resources.ApplyResources(this.listViewQuestionResponsesFull, "listViewQuestionResponsesFull");
			this.listViewQuestionResponsesFull.GridLines = true;
			this.listViewQuestionResponsesFull.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.helpProviderCompanion.SetHelpKeyword(this.listViewQuestionResponsesFull, resources.GetString("listViewQuestionResponsesFull.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewQuestionResponsesFull, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewQuestionResponsesFull.HelpNavigator"))));
			this.listViewQuestionResponsesFull.HideSelection = false;
			this.listViewQuestionResponsesFull.Name = "listViewQuestionResponsesFull";
			this.helpProviderCompanion.SetShowHelp(this.listViewQuestionResponsesFull, ((bool)(resources.GetObject("listViewQuestionResponsesFull.ShowHelp"))));
			this.listViewQuestionResponsesFull.SmallImageList = this.imageListFiltersApplied;
			this.listViewQuestionResponsesFull.UseCompatibleStateImageBehavior = false;
			this.listViewQuestionResponsesFull.View = System.Windows.Forms.View.Details;
			this.listViewQuestionResponsesFull.SelectedIndexChanged += new System.EventHandler(this.listViewQuestionResponsesFull_SelectedIndexChanged);
			//
			// columnHeaderQRResp
			//
			resources.ApplyResources(this.columnHeaderQRResp, "columnHeaderQRResp");
			//
			// columnHeaderQRKey
			//
			resources.ApplyResources(this.columnHeaderQRKey, "columnHeaderQRKey");
			//
			// columnHeaderQRText
			//
			resources.ApplyResources(this.columnHeaderQRText, "columnHeaderQRText");
			//
			// columnHeaderQRFilter
			//
			resources.ApplyResources(this.columnHeaderQRFilter, "columnHeaderQRFilter");
			//
			// columnHeaderQRInput
			//
			resources.ApplyResources(this.columnHeaderQRInput, "columnHeaderQRInput");
			//
			// columnHeaderQRScore
			//
			resources.ApplyResources(this.columnHeaderQRScore, "columnHeaderQRScore");
			//
			// columnHeaderQRAnalysis
			//
			resources.ApplyResources(this.columnHeaderQRAnalysis, "columnHeaderQRAnalysis");
			//
			// columnHeaderQRLoc
			//
			resources.ApplyResources(this.columnHeaderQRLoc, "columnHeaderQRLoc");
			//
			// splitterQR
			//
			resources.ApplyResources(this.splitterQR, "splitterQR");
			this.helpProviderCompanion.SetHelpKeyword(this.splitterQR, resources.GetString("splitterQR.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.splitterQR, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitterQR.HelpNavigator"))));
			this.splitterQR.Name = "splitterQR";
			this.helpProviderCompanion.SetShowHelp(this.splitterQR, ((bool)(resources.GetObject("splitterQR.ShowHelp"))));
			this.splitterQR.TabStop = false;
			//
			// panelQRBottom
			//
			this.panelQRBottom.BackColor = System.Drawing.SystemColors.Control;
			this.panelQRBottom.Controls.Add(this.buttonQRAnalysis);
			this.panelQRBottom.Controls.Add(this.buttonQRInput);
			this.panelQRBottom.Controls.Add(this.label14);
			this.panelQRBottom.Controls.Add(this.textBoxResponseText);
			this.panelQRBottom.Controls.Add(this.textBoxResponseCode);
			this.panelQRBottom.Controls.Add(this.label3);
			this.panelQRBottom.Controls.Add(this.labelResponseLocation);
			this.panelQRBottom.Controls.Add(this.textBoxResponseLocation);
			this.panelQRBottom.Controls.Add(this.checkBoxSupplemental);
			resources.ApplyResources(this.panelQRBottom, "panelQRBottom");
			this.helpProviderCompanion.SetHelpKeyword(this.panelQRBottom, resources.GetString("panelQRBottom.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.panelQRBottom, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelQRBottom.HelpNavigator"))));
			this.panelQRBottom.Name = "panelQRBottom";
			this.helpProviderCompanion.SetShowHelp(this.panelQRBottom, ((bool)(resources.GetObject("panelQRBottom.ShowHelp"))));
			//
			// buttonQRAnalysis
			//
			resources.ApplyResources(this.buttonQRAnalysis, "buttonQRAnalysis");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonQRAnalysis, resources.GetString("buttonQRAnalysis.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonQRAnalysis, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonQRAnalysis.HelpNavigator"))));
			this.buttonQRAnalysis.ImageList = this.imageListToolResponses;
			this.buttonQRAnalysis.Name = "buttonQRAnalysis";
			this.helpProviderCompanion.SetShowHelp(this.buttonQRAnalysis, ((bool)(resources.GetObject("buttonQRAnalysis.ShowHelp"))));
			this.toolTipQuestion.SetToolTip(this.buttonQRAnalysis, resources.GetString("buttonQRAnalysis.ToolTip"));
			this.buttonQRAnalysis.Click += new System.EventHandler(this.buttonQRAnalysis_Click);
			//
			// buttonQRInput
			//
			resources.ApplyResources(this.buttonQRInput, "buttonQRInput");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonQRInput, resources.GetString("buttonQRInput.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonQRInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonQRInput.HelpNavigator"))));
			this.buttonQRInput.ImageList = this.imageListToolResponses;
			this.buttonQRInput.Name = "buttonQRInput";
			this.helpProviderCompanion.SetShowHelp(this.buttonQRInput, ((bool)(resources.GetObject("buttonQRInput.ShowHelp"))));
			this.toolTipQuestion.SetToolTip(this.buttonQRInput, resources.GetString("buttonQRInput.ToolTip"));
			this.buttonQRInput.Click += new System.EventHandler(this.buttonQRInput_Click);
			//
			// label14
			//
			this.label14.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label14, resources.GetString("label14.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label14, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label14.HelpNavigator"))));
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			this.helpProviderCompanion.SetShowHelp(this.label14, ((bool)(resources.GetObject("label14.ShowHelp"))));
			//
			// textBoxResponseText
			//
			resources.ApplyResources(this.textBoxResponseText, "textBoxResponseText");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseText, resources.GetString("textBoxResponseText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseText.HelpNavigator"))));
			this.textBoxResponseText.Name = "textBoxResponseText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxResponseText, ((bool)(resources.GetObject("textBoxResponseText.ShowHelp"))));
			this.textBoxResponseText.TextChanged += new System.EventHandler(this.textBoxResponseText_TextChanged);
			//
			// textBoxResponseCode
			//
			resources.ApplyResources(this.textBoxResponseCode, "textBoxResponseCode");
			this.textBoxResponseCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseCode, resources.GetString("textBoxResponseCode.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseCode, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseCode.HelpNavigator"))));
			this.textBoxResponseCode.Name = "textBoxResponseCode";
			this.helpProviderCompanion.SetShowHelp(this.textBoxResponseCode, ((bool)(resources.GetObject("textBoxResponseCode.ShowHelp"))));
			this.textBoxResponseCode.TextChanged += new System.EventHandler(this.textBoxResponseCode_TextChanged);
			//
			// label3
			//
			resources.ApplyResources(this.label3, "label3");
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
			this.label3.Name = "label3";
			this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
			//
			// labelResponseLocation
			//
			resources.ApplyResources(this.labelResponseLocation, "labelResponseLocation");
			this.labelResponseLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelResponseLocation, resources.GetString("labelResponseLocation.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelResponseLocation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelResponseLocation.HelpNavigator"))));
			this.labelResponseLocation.Name = "labelResponseLocation";
			this.helpProviderCompanion.SetShowHelp(this.labelResponseLocation, ((bool)(resources.GetObject("labelResponseLocation.ShowHelp"))));
			//
			// textBoxResponseLocation
			//
			resources.ApplyResources(this.textBoxResponseLocation, "textBoxResponseLocation");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxResponseLocation, resources.GetString("textBoxResponseLocation.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxResponseLocation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxResponseLocation.HelpNavigator"))));
			this.textBoxResponseLocation.Name = "textBoxResponseLocation";
			this.helpProviderCompanion.SetShowHelp(this.textBoxResponseLocation, ((bool)(resources.GetObject("textBoxResponseLocation.ShowHelp"))));
			this.textBoxResponseLocation.TextChanged += new System.EventHandler(this.textBoxResponseLocation_TextChanged);
			//
			// checkBoxSupplemental
			//
			resources.ApplyResources(this.checkBoxSupplemental, "checkBoxSupplemental");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSupplemental, resources.GetString("checkBoxSupplemental.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSupplemental, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxSupplemental.HelpNavigator"))));
			this.checkBoxSupplemental.Name = "checkBoxSupplemental";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSupplemental, ((bool)(resources.GetObject("checkBoxSupplemental.ShowHelp"))));
			this.checkBoxSupplemental.CheckedChanged += new System.EventHandler(this.checkBoxSupplemental_CheckedChanged);
			//
			// toolBarQuestionResponses
			//
			resources.ApplyResources(this.toolBarQuestionResponses, "toolBarQuestionResponses");
			this.toolBarQuestionResponses.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonQRSepB,
			this.toolBarButtonQRAdd,
			this.toolBarButtonQRSep0,
			this.toolBarButtonQRIns,
			this.toolBarButtonQRInsBefore,
			this.toolBarButtonQRSep1,
			this.toolBarButtonQRReserve,
			this.toolBarButtonQRSep2,
			this.toolBarButtonQRSelectAll,
			this.toolBarButtonQRSep3,
			this.toolBarButtonQRCut,
			this.toolBarButtonQRCopy,
			this.toolBarButtonQRSep4,
			this.toolBarButtonQRPaste,
			this.toolBarButtonQRSep5,
			this.toolBarButtonQRMoveUp,
			this.toolBarButtonQRMoveDown,
			this.toolBarButtonQRSep6,
			this.toolBarButtonQRFirst,
			this.toolBarButtonQRPrevious,
			this.toolBarButtonQRNext,
			this.toolBarButtonQRLast});
			this.helpProviderCompanion.SetHelpKeyword(this.toolBarQuestionResponses, resources.GetString("toolBarQuestionResponses.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.toolBarQuestionResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarQuestionResponses.HelpNavigator"))));
			this.toolBarQuestionResponses.ImageList = this.imageListToolResponses;
			this.toolBarQuestionResponses.Name = "toolBarQuestionResponses";
			this.helpProviderCompanion.SetShowHelp(this.toolBarQuestionResponses, ((bool)(resources.GetObject("toolBarQuestionResponses.ShowHelp"))));
			this.toolBarQuestionResponses.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarQuestionResponses_ButtonClick);
			//
			// toolBarButtonQRSepB
			//
			this.toolBarButtonQRSepB.Name = "toolBarButtonQRSepB";
			this.toolBarButtonQRSepB.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRAdd
			//
			resources.ApplyResources(this.toolBarButtonQRAdd, "toolBarButtonQRAdd");
			this.toolBarButtonQRAdd.Name = "toolBarButtonQRAdd";
			this.toolBarButtonQRAdd.Tag = "Add";
			//
			// toolBarButtonQRSep0
			//
			this.toolBarButtonQRSep0.Name = "toolBarButtonQRSep0";
			this.toolBarButtonQRSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRIns
			//
			resources.ApplyResources(this.toolBarButtonQRIns, "toolBarButtonQRIns");
			this.toolBarButtonQRIns.Name = "toolBarButtonQRIns";
			//
			// toolBarButtonQRInsBefore
			//
			resources.ApplyResources(this.toolBarButtonQRInsBefore, "toolBarButtonQRInsBefore");
			this.toolBarButtonQRInsBefore.Name = "toolBarButtonQRInsBefore";
			//
			// toolBarButtonQRSep1
			//
			this.toolBarButtonQRSep1.Name = "toolBarButtonQRSep1";
			this.toolBarButtonQRSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRReserve
			//
			resources.ApplyResources(this.toolBarButtonQRReserve, "toolBarButtonQRReserve");
			this.toolBarButtonQRReserve.Name = "toolBarButtonQRReserve";
			//
			// toolBarButtonQRSep2
			//
			this.toolBarButtonQRSep2.Name = "toolBarButtonQRSep2";
			this.toolBarButtonQRSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRSelectAll
			//
			resources.ApplyResources(this.toolBarButtonQRSelectAll, "toolBarButtonQRSelectAll");
			this.toolBarButtonQRSelectAll.Name = "toolBarButtonQRSelectAll";
			//
			// toolBarButtonQRSep3
			//
			this.toolBarButtonQRSep3.Name = "toolBarButtonQRSep3";
			this.toolBarButtonQRSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRCut
			//
			resources.ApplyResources(this.toolBarButtonQRCut, "toolBarButtonQRCut");
			this.toolBarButtonQRCut.Name = "toolBarButtonQRCut";
			//
			// toolBarButtonQRCopy
			//
			resources.ApplyResources(this.toolBarButtonQRCopy, "toolBarButtonQRCopy");
			this.toolBarButtonQRCopy.Name = "toolBarButtonQRCopy";
			//
			// toolBarButtonQRSep4
			//
			this.toolBarButtonQRSep4.Name = "toolBarButtonQRSep4";
			this.toolBarButtonQRSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRPaste
			//
			resources.ApplyResources(this.toolBarButtonQRPaste, "toolBarButtonQRPaste");
			this.toolBarButtonQRPaste.Name = "toolBarButtonQRPaste";
			//
			// toolBarButtonQRSep5
			//
			this.toolBarButtonQRSep5.Name = "toolBarButtonQRSep5";
			this.toolBarButtonQRSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRMoveUp
			//
			resources.ApplyResources(this.toolBarButtonQRMoveUp, "toolBarButtonQRMoveUp");
			this.toolBarButtonQRMoveUp.Name = "toolBarButtonQRMoveUp";
			//
			// toolBarButtonQRMoveDown
			//
			resources.ApplyResources(this.toolBarButtonQRMoveDown, "toolBarButtonQRMoveDown");
			this.toolBarButtonQRMoveDown.Name = "toolBarButtonQRMoveDown";
			//
			// toolBarButtonQRSep6
			//
			this.toolBarButtonQRSep6.Name = "toolBarButtonQRSep6";
			this.toolBarButtonQRSep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// toolBarButtonQRFirst
			//
			resources.ApplyResources(this.toolBarButtonQRFirst, "toolBarButtonQRFirst");
			this.toolBarButtonQRFirst.Name = "toolBarButtonQRFirst";
			//
			// toolBarButtonQRPrevious
			//
			resources.ApplyResources(this.toolBarButtonQRPrevious, "toolBarButtonQRPrevious");
			this.toolBarButtonQRPrevious.Name = "toolBarButtonQRPrevious";
			//
			// toolBarButtonQRNext
			//
			resources.ApplyResources(this.toolBarButtonQRNext, "toolBarButtonQRNext");
			this.toolBarButtonQRNext.Name = "toolBarButtonQRNext";
			//
			// toolBarButtonQRLast
			//
			resources.ApplyResources(this.toolBarButtonQRLast, "toolBarButtonQRLast");
			this.toolBarButtonQRLast.Name = "toolBarButtonQRLast";
			//
			// helpProviderCompanion
			//
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			//
			// timerResponse
			//
			this.timerResponse.Tick += new System.EventHandler(this.timerSelect_Tick);
			//
			// UserControlQuestion
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControlQuestion);
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "UserControlQuestion";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Load += new System.EventHandler(this.UserControlQuestion_Load);
			this.groupBoxQSAutomatic.ResumeLayout(false);
			this.groupBoxQSAutomatic.PerformLayout();
			this.groupBoxQSCATI.ResumeLayout(false);
			this.groupBoxQSCATI.PerformLayout();
			this.groupBoxQSImage.ResumeLayout(false);
			this.groupBoxQSImage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
			this.groupBoxQSPreSelect.ResumeLayout(false);
			this.groupBoxQSPreSelect.PerformLayout();
			this.groupBoxQSResponses.ResumeLayout(false);
			this.groupBoxQSResponses.PerformLayout();
			this.groupBoxQSRouting.ResumeLayout(false);
			this.groupBoxQSRouting.PerformLayout();
			this.tabControlQuestion.ResumeLayout(false);
			this.tabPageQuestionQuestion.ResumeLayout(false);
			this.panelQQTop.ResumeLayout(false);
			this.panelQQTop.PerformLayout();
			this.tabPageQuestionExtra.ResumeLayout(false);
			this.tabPageQuestionExtra.PerformLayout();
			this.tabPageQuestionFilters.ResumeLayout(false);
			this.tabPageQuestionFilters.PerformLayout();
			this.panelQFBase.ResumeLayout(false);
			this.panelQFBase.PerformLayout();
			this.tabPageQuestionSettings.ResumeLayout(false);
			this.groupBoxQSCodeTo.ResumeLayout(false);
			this.groupBoxQSCodeTo.PerformLayout();
			this.tabPageQuestionResponses.ResumeLayout(false);
			this.tabPageQuestionResponses.PerformLayout();
			this.panelQRBottom.ResumeLayout(false);
			this.panelQRBottom.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
