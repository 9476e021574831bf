namespace VeldaTro.Britenix.Program
{
  public partial class FormProjectGlobal : global::System.Windows.Forms.Form
  {
    private void InitializeComponent()
    {
      this.components = new global::System.ComponentModel.Container();
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::VeldaTro.Britenix.Program.FormProjectGlobal));
      this.buttonOK = new global::System.Windows.Forms.Button();
      this.buttonCancel = new global::System.Windows.Forms.Button();
      this.imageListCardTypes = new global::System.Windows.Forms.ImageList(this.components);
      this.helpProviderCompanion = new global::System.Windows.Forms.HelpProvider();
      this.tabPageTexts = new global::System.Windows.Forms.TabPage();
      this.labelDescription = new global::System.Windows.Forms.Label();
      this.textBoxDescription = new global::System.Windows.Forms.TextBox();
      this.textBoxTitle = new global::System.Windows.Forms.TextBox();
      this.textBoxFooter = new global::System.Windows.Forms.TextBox();
      this.labelTitle = new global::System.Windows.Forms.Label();
      this.labelFooter = new global::System.Windows.Forms.Label();
      this.tabPageCards = new global::System.Windows.Forms.TabPage();
      this.labelHowManyDigits = new global::System.Windows.Forms.Label();
      this.radioButton3Digit = new global::System.Windows.Forms.RadioButton();
      this.radioButton2Digit = new global::System.Windows.Forms.RadioButton();
      this.listViewCardTypes = new global::System.Windows.Forms.ListView();
      this.columnHeaderCards = ((global::System.Windows.Forms.ColumnHeader)(new global::System.Windows.Forms.ColumnHeader()));
      this.textBoxCardLength = new global::System.Windows.Forms.TextBox();
      this.textBoxCardNew = new global::System.Windows.Forms.TextBox();
      this.checkBoxFixed = new global::System.Windows.Forms.CheckBox();
      this.labelNotCardTypes = new global::System.Windows.Forms.Label();
      this.labelCardLength = new global::System.Windows.Forms.Label();
      this.buttonAddCard = new global::System.Windows.Forms.Button();
      this.labelCardNew = new global::System.Windows.Forms.Label();
      this.buttonDeleteCard = new global::System.Windows.Forms.Button();
      this.tabPageData = new global::System.Windows.Forms.TabPage();
      this.checkBoxHasCSVData = new global::System.Windows.Forms.CheckBox();
      this.groupBoxRawStructure = new global::System.Windows.Forms.GroupBox();
      this.radioButtonMultiple = new global::System.Windows.Forms.RadioButton();
      this.radioButtonOne = new global::System.Windows.Forms.RadioButton();
      this.label3 = new global::System.Windows.Forms.Label();
      this.checkBoxHasJob = new global::System.Windows.Forms.CheckBox();
      this.labelLocationJob = new global::System.Windows.Forms.Label();
      this.textBoxLocationJob = new global::System.Windows.Forms.TextBox();
      this.textBoxTotal = new global::System.Windows.Forms.TextBox();
      this.textBoxJobName = new global::System.Windows.Forms.TextBox();
      this.textBoxSerialWidth = new global::System.Windows.Forms.TextBox();
      this.textBoxCardWidth = new global::System.Windows.Forms.TextBox();
      this.textBoxCodeOrder = new global::System.Windows.Forms.TextBox();
      this.textBoxLocationSerial = new global::System.Windows.Forms.TextBox();
      this.textBoxLocationCard = new global::System.Windows.Forms.TextBox();
      this.labelTotal = new global::System.Windows.Forms.Label();
      this.groupBoxRawData = new global::System.Windows.Forms.GroupBox();
      this.radioButtonCharacter = new global::System.Windows.Forms.RadioButton();
      this.radioButtonBinary = new global::System.Windows.Forms.RadioButton();
      this.groupBoxLocations = new global::System.Windows.Forms.GroupBox();
      this.radioButtonLocationsAutomatic = new global::System.Windows.Forms.RadioButton();
      this.radioButtonLocationsManual = new global::System.Windows.Forms.RadioButton();
      this.radioButtonLocationsFrozen = new global::System.Windows.Forms.RadioButton();
      this.labelJobName = new global::System.Windows.Forms.Label();
      this.labelSerialWidth = new global::System.Windows.Forms.Label();
      this.labelCardWidth = new global::System.Windows.Forms.Label();
      this.labelCodeOrder = new global::System.Windows.Forms.Label();
      this.labelLocationSerial = new global::System.Windows.Forms.Label();
      this.labelLocationCard = new global::System.Windows.Forms.Label();
      this.tabPageInput = new global::System.Windows.Forms.TabPage();
      this.checkBoxBackupEveryRecord = new global::System.Windows.Forms.CheckBox();
      this.checkBoxUseExecute = new global::System.Windows.Forms.CheckBox();
      this.labelExecuteFile = new global::System.Windows.Forms.Label();
      this.textBoxExecuteFile = new global::System.Windows.Forms.TextBox();
      this.labelReserveLeave = new global::System.Windows.Forms.Label();
      this.labelReserveUser = new global::System.Windows.Forms.Label();
      this.labelReserveProgram = new global::System.Windows.Forms.Label();
      this.labelReserveSample = new global::System.Windows.Forms.Label();
      this.checkBoxReserve = new global::System.Windows.Forms.CheckBox();
      this.label5 = new global::System.Windows.Forms.Label();
      this.label4 = new global::System.Windows.Forms.Label();
      this.label2 = new global::System.Windows.Forms.Label();
      this.textBoxUserTo = new global::System.Windows.Forms.TextBox();
      this.textBoxUserFrom = new global::System.Windows.Forms.TextBox();
      this.textBoxProgramTo = new global::System.Windows.Forms.TextBox();
      this.textBoxProgramFrom = new global::System.Windows.Forms.TextBox();
      this.labelSerialTo = new global::System.Windows.Forms.Label();
      this.textBoxSampleTo = new global::System.Windows.Forms.TextBox();
      this.labelSerialFrom = new global::System.Windows.Forms.Label();
      this.textBoxSampleFrom = new global::System.Windows.Forms.TextBox();
      this.checkBoxUseAllDigits = new global::System.Windows.Forms.CheckBox();
      this.labelInput = new global::System.Windows.Forms.Label();
      this.checkBoxClassicInput = new global::System.Windows.Forms.CheckBox();
      this.checkBoxUnallocated = new global::System.Windows.Forms.CheckBox();
      this.checkBoxShowLocations = new global::System.Windows.Forms.CheckBox();
      this.tabPageGeneral = new global::System.Windows.Forms.TabPage();
      this.checkBoxOldLabelsCL = new global::System.Windows.Forms.CheckBox();
      this.checkBoxNoExportEmpty = new global::System.Windows.Forms.CheckBox();
      this.checkBoxIgnoreAmbiguous = new global::System.Windows.Forms.CheckBox();
      this.checkBoxIgnoreCarry = new global::System.Windows.Forms.CheckBox();
      this.checkBoxAllowEmptyTexts = new global::System.Windows.Forms.CheckBox();
      this.checkBoxMultiFixed = new global::System.Windows.Forms.CheckBox();
      this.checkBoxZeroFillResponses = new global::System.Windows.Forms.CheckBox();
      this.labelData = new global::System.Windows.Forms.Label();
      this.textBoxStudyName = new global::System.Windows.Forms.TextBox();
      this.labelStudyName = new global::System.Windows.Forms.Label();
      this.labelTable = new global::System.Windows.Forms.Label();
      this.labelExport = new global::System.Windows.Forms.Label();
      this.labelProject = new global::System.Windows.Forms.Label();
      this.checkBoxPasteAsMulti = new global::System.Windows.Forms.CheckBox();
      this.checkBoxIndividualNew = new global::System.Windows.Forms.CheckBox();
      this.checkBoxNoScanBeforeSave = new global::System.Windows.Forms.CheckBox();
      this.checkBoxNoExportUnallocated = new global::System.Windows.Forms.CheckBox();
      this.checkBoxUpperNames = new global::System.Windows.Forms.CheckBox();
      this.labelEntryLength = new global::System.Windows.Forms.Label();
      this.comboBoxEntryLength = new global::System.Windows.Forms.ComboBox();
      this.textBoxMinimum = new global::System.Windows.Forms.TextBox();
      this.checkBoxMinimum = new global::System.Windows.Forms.CheckBox();
      this.checkBoxQuestionNames = new global::System.Windows.Forms.CheckBox();
      this.checkBoxAveragesAsQuestion = new global::System.Windows.Forms.CheckBox();
      this.tabControlGlobal = new global::System.Windows.Forms.TabControl();
      this.tabPageFTP = new global::System.Windows.Forms.TabPage();
      this.label6 = new global::System.Windows.Forms.Label();
      this.labelDownloadExtra = new global::System.Windows.Forms.Label();
      this.labelPasswordForFTPDown = new global::System.Windows.Forms.Label();
      this.textBoxPasswordForFTPDown = new global::System.Windows.Forms.TextBox();
      this.labelUserForFTPDown = new global::System.Windows.Forms.Label();
      this.textBoxUserForFTPDown = new global::System.Windows.Forms.TextBox();
      this.labelURLforFTPDown = new global::System.Windows.Forms.Label();
      this.textBoxURLForFTPDown = new global::System.Windows.Forms.TextBox();
      this.checkBoxUseDownload = new global::System.Windows.Forms.CheckBox();
      this.labelPasswordForFTP = new global::System.Windows.Forms.Label();
      this.textBoxPasswordForFTP = new global::System.Windows.Forms.TextBox();
      this.labelUserForFTP = new global::System.Windows.Forms.Label();
      this.textBoxUserForFTP = new global::System.Windows.Forms.TextBox();
      this.labelURLforFTP = new global::System.Windows.Forms.Label();
      this.textBoxURLForFTP = new global::System.Windows.Forms.TextBox();
      this.checkBoxUseUpload = new global::System.Windows.Forms.CheckBox();
      this.tabPageCATI = new global::System.Windows.Forms.TabPage();
      this.radioButtonInvadePDS = new global::System.Windows.Forms.RadioButton();
      this.radioButtonNativePDS = new global::System.Windows.Forms.RadioButton();
      this.checkBoxAvailableNotTried = new global::System.Windows.Forms.CheckBox();
      this.checkBoxPrivateApps = new global::System.Windows.Forms.CheckBox();
      this.labelRangeDead = new global::System.Windows.Forms.Label();
      this.labelRangeApp = new global::System.Windows.Forms.Label();
      this.labelSetRanges = new global::System.Windows.Forms.Label();
      this.buttonRangeDead = new global::System.Windows.Forms.Button();
      this.buttonRangeApp = new global::System.Windows.Forms.Button();
      this.textBoxHours = new global::System.Windows.Forms.TextBox();
      this.labelHoursWait = new global::System.Windows.Forms.Label();
      this.textBoxSecondsWait = new global::System.Windows.Forms.TextBox();
      this.labelSecondsWait = new global::System.Windows.Forms.Label();
      this.checkBoxAvailableSample = new global::System.Windows.Forms.CheckBox();
      this.checkBoxAvailablePDS = new global::System.Windows.Forms.CheckBox();
      this.checkBoxAvailableAddSerial = new global::System.Windows.Forms.CheckBox();
      this.label1 = new global::System.Windows.Forms.Label();
      this.checkBoxInputCallEnd = new global::System.Windows.Forms.CheckBox();
      this.textBoxDiallerPort = new global::System.Windows.Forms.TextBox();
      this.textBoxDiallerAddress = new global::System.Windows.Forms.TextBox();
      this.checkBoxPhoneHide = new global::System.Windows.Forms.CheckBox();
      this.labelDiallerPort = new global::System.Windows.Forms.Label();
      this.labelDiallerAddress = new global::System.Windows.Forms.Label();
      this.checkBoxDialler = new global::System.Windows.Forms.CheckBox();
      this.tabPageTexts.SuspendLayout();
      this.tabPageCards.SuspendLayout();
      this.tabPageData.SuspendLayout();
      this.groupBoxRawStructure.SuspendLayout();
      this.groupBoxRawData.SuspendLayout();
      this.groupBoxLocations.SuspendLayout();
      this.tabPageInput.SuspendLayout();
      this.tabPageGeneral.SuspendLayout();
      this.tabControlGlobal.SuspendLayout();
      this.tabPageFTP.SuspendLayout();
      this.tabPageCATI.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, ((string)(resources.GetObject("buttonOK.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
      this.buttonOK.Name = "buttonOK";
      this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
      this.buttonOK.Click += new global::System.EventHandler(this.ButtonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, ((string)(resources.GetObject("buttonCancel.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
      this.buttonCancel.Name = "buttonCancel";
      this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
      this.buttonCancel.Click += new global::System.EventHandler(this.ButtonCancel_Click);
      // 
      // imageListCardTypes
      // 
      this.imageListCardTypes.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCardTypes.ImageStream")));
      this.imageListCardTypes.TransparentColor = global::System.Drawing.Color.Transparent;
      this.imageListCardTypes.Images.SetKeyName(0, "");
      this.imageListCardTypes.Images.SetKeyName(1, "");
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // tabPageTexts
      // 
      this.tabPageTexts.Controls.Add(this.labelDescription);
      this.tabPageTexts.Controls.Add(this.textBoxDescription);
      this.tabPageTexts.Controls.Add(this.textBoxTitle);
      this.tabPageTexts.Controls.Add(this.textBoxFooter);
      this.tabPageTexts.Controls.Add(this.labelTitle);
      this.tabPageTexts.Controls.Add(this.labelFooter);
      this.helpProviderCompanion.SetHelpKeyword(this.tabPageTexts, ((string)(resources.GetObject("tabPageTexts.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.tabPageTexts, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageTexts.HelpNavigator"))));
      resources.ApplyResources(this.tabPageTexts, "tabPageTexts");
      this.tabPageTexts.Name = "tabPageTexts";
      this.helpProviderCompanion.SetShowHelp(this.tabPageTexts, ((bool)(resources.GetObject("tabPageTexts.ShowHelp"))));
      // 
      // labelDescription
      // 
      this.labelDescription.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelDescription, ((string)(resources.GetObject("labelDescription.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelDescription, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDescription.HelpNavigator"))));
      resources.ApplyResources(this.labelDescription, "labelDescription");
      this.labelDescription.Name = "labelDescription";
      this.helpProviderCompanion.SetShowHelp(this.labelDescription, ((bool)(resources.GetObject("labelDescription.ShowHelp"))));
      // 
      // textBoxDescription
      // 
      resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxDescription, ((string)(resources.GetObject("textBoxDescription.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxDescription, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDescription.HelpNavigator"))));
      this.textBoxDescription.Name = "textBoxDescription";
      this.helpProviderCompanion.SetShowHelp(this.textBoxDescription, ((bool)(resources.GetObject("textBoxDescription.ShowHelp"))));
      this.textBoxDescription.TextChanged += new global::System.EventHandler(this.textBoxDescription_TextChanged);
      // 
      // textBoxTitle
      // 
      resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxTitle, ((string)(resources.GetObject("textBoxTitle.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxTitle, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxTitle.HelpNavigator"))));
      this.textBoxTitle.Name = "textBoxTitle";
      this.helpProviderCompanion.SetShowHelp(this.textBoxTitle, ((bool)(resources.GetObject("textBoxTitle.ShowHelp"))));
      this.textBoxTitle.TextChanged += new global::System.EventHandler(this.textBoxTitle_TextChanged);
      // 
      // textBoxFooter
      // 
      resources.ApplyResources(this.textBoxFooter, "textBoxFooter");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxFooter, ((string)(resources.GetObject("textBoxFooter.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxFooter, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFooter.HelpNavigator"))));
      this.textBoxFooter.Name = "textBoxFooter";
      this.helpProviderCompanion.SetShowHelp(this.textBoxFooter, ((bool)(resources.GetObject("textBoxFooter.ShowHelp"))));
      this.textBoxFooter.TextChanged += new global::System.EventHandler(this.textBoxFooter_TextChanged);
      // 
      // labelTitle
      // 
      this.labelTitle.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelTitle, ((string)(resources.GetObject("labelTitle.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelTitle, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelTitle.HelpNavigator"))));
      resources.ApplyResources(this.labelTitle, "labelTitle");
      this.labelTitle.Name = "labelTitle";
      this.helpProviderCompanion.SetShowHelp(this.labelTitle, ((bool)(resources.GetObject("labelTitle.ShowHelp"))));
      // 
      // labelFooter
      // 
      this.labelFooter.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelFooter, ((string)(resources.GetObject("labelFooter.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelFooter, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFooter.HelpNavigator"))));
      resources.ApplyResources(this.labelFooter, "labelFooter");
      this.labelFooter.Name = "labelFooter";
      this.helpProviderCompanion.SetShowHelp(this.labelFooter, ((bool)(resources.GetObject("labelFooter.ShowHelp"))));
      // 
      // tabPageCards
      // 
      this.tabPageCards.Controls.Add(this.labelHowManyDigits);
      this.tabPageCards.Controls.Add(this.radioButton3Digit);
      this.tabPageCards.Controls.Add(this.radioButton2Digit);
      this.tabPageCards.Controls.Add(this.listViewCardTypes);
      this.tabPageCards.Controls.Add(this.textBoxCardLength);
      this.tabPageCards.Controls.Add(this.textBoxCardNew);
      this.tabPageCards.Controls.Add(this.checkBoxFixed);
      this.tabPageCards.Controls.Add(this.labelNotCardTypes);
      this.tabPageCards.Controls.Add(this.labelCardLength);
      this.tabPageCards.Controls.Add(this.buttonAddCard);
      this.tabPageCards.Controls.Add(this.labelCardNew);
      this.tabPageCards.Controls.Add(this.buttonDeleteCard);
      this.helpProviderCompanion.SetHelpKeyword(this.tabPageCards, ((string)(resources.GetObject("tabPageCards.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.tabPageCards, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageCards.HelpNavigator"))));
      resources.ApplyResources(this.tabPageCards, "tabPageCards");
      this.tabPageCards.Name = "tabPageCards";
      this.helpProviderCompanion.SetShowHelp(this.tabPageCards, ((bool)(resources.GetObject("tabPageCards.ShowHelp"))));
      // 
      // labelHowManyDigits
      // 
      this.labelHowManyDigits.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.labelHowManyDigits, "labelHowManyDigits");
      this.labelHowManyDigits.Name = "labelHowManyDigits";
      this.helpProviderCompanion.SetShowHelp(this.labelHowManyDigits, ((bool)(resources.GetObject("labelHowManyDigits.ShowHelp"))));
      // 
      // radioButton3Digit
      // 
      resources.ApplyResources(this.radioButton3Digit, "radioButton3Digit");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButton3Digit, ((string)(resources.GetObject("radioButton3Digit.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButton3Digit, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButton3Digit.HelpNavigator"))));
      this.radioButton3Digit.Name = "radioButton3Digit";
      this.helpProviderCompanion.SetShowHelp(this.radioButton3Digit, ((bool)(resources.GetObject("radioButton3Digit.ShowHelp"))));
      this.radioButton3Digit.TabStop = true;
      this.radioButton3Digit.UseVisualStyleBackColor = true;
      this.radioButton3Digit.CheckedChanged += new global::System.EventHandler(this.radioButton3Digit_CheckedChanged);
      // 
      // radioButton2Digit
      // 
      resources.ApplyResources(this.radioButton2Digit, "radioButton2Digit");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButton2Digit, ((string)(resources.GetObject("radioButton2Digit.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButton2Digit, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButton2Digit.HelpNavigator"))));
      this.radioButton2Digit.Name = "radioButton2Digit";
      this.helpProviderCompanion.SetShowHelp(this.radioButton2Digit, ((bool)(resources.GetObject("radioButton2Digit.ShowHelp"))));
      this.radioButton2Digit.TabStop = true;
      this.radioButton2Digit.UseVisualStyleBackColor = true;
      this.radioButton2Digit.CheckedChanged += new global::System.EventHandler(this.radioButton2Digit_CheckedChanged);
      // 
      // listViewCardTypes
      // 
      resources.ApplyResources(this.listViewCardTypes, "listViewCardTypes");
      this.listViewCardTypes.Columns.AddRange(new global::System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderCards});
      this.listViewCardTypes.FullRowSelect = true;
      this.listViewCardTypes.HeaderStyle = global::System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.helpProviderCompanion.SetHelpKeyword(this.listViewCardTypes, ((string)(resources.GetObject("listViewCardTypes.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.listViewCardTypes, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewCardTypes.HelpNavigator"))));
      this.listViewCardTypes.HideSelection = false;
      this.listViewCardTypes.MultiSelect = false;
      this.listViewCardTypes.Name = "listViewCardTypes";
      this.helpProviderCompanion.SetShowHelp(this.listViewCardTypes, ((bool)(resources.GetObject("listViewCardTypes.ShowHelp"))));
      this.listViewCardTypes.UseCompatibleStateImageBehavior = false;
      this.listViewCardTypes.View = global::System.Windows.Forms.View.Details;
      this.listViewCardTypes.SelectedIndexChanged += new global::System.EventHandler(this.listViewCardTypes_SelectedIndexChanged);
      // 
      // columnHeaderCards
      // 
      resources.ApplyResources(this.columnHeaderCards, "columnHeaderCards");
      // 
      // textBoxCardLength
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxCardLength, ((string)(resources.GetObject("textBoxCardLength.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxCardLength, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCardLength.HelpNavigator"))));
      resources.ApplyResources(this.textBoxCardLength, "textBoxCardLength");
      this.textBoxCardLength.Name = "textBoxCardLength";
      this.helpProviderCompanion.SetShowHelp(this.textBoxCardLength, ((bool)(resources.GetObject("textBoxCardLength.ShowHelp"))));
      this.textBoxCardLength.TextChanged += new global::System.EventHandler(this.textBoxCardLength_TextChanged);
      // 
      // textBoxCardNew
      // 
      resources.ApplyResources(this.textBoxCardNew, "textBoxCardNew");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxCardNew, ((string)(resources.GetObject("textBoxCardNew.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxCardNew, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCardNew.HelpNavigator"))));
      this.textBoxCardNew.Name = "textBoxCardNew";
      this.helpProviderCompanion.SetShowHelp(this.textBoxCardNew, ((bool)(resources.GetObject("textBoxCardNew.ShowHelp"))));
      this.textBoxCardNew.TextChanged += new global::System.EventHandler(this.textBoxCardNew_TextChanged);
      // 
      // checkBoxFixed
      // 
      resources.ApplyResources(this.checkBoxFixed, "checkBoxFixed");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFixed, ((string)(resources.GetObject("checkBoxFixed.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFixed, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxFixed.HelpNavigator"))));
      this.checkBoxFixed.Name = "checkBoxFixed";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxFixed, ((bool)(resources.GetObject("checkBoxFixed.ShowHelp"))));
      this.checkBoxFixed.CheckedChanged += new global::System.EventHandler(this.checkBoxFixed_CheckedChanged);
      // 
      // labelNotCardTypes
      // 
      resources.ApplyResources(this.labelNotCardTypes, "labelNotCardTypes");
      this.labelNotCardTypes.BackColor = global::System.Drawing.SystemColors.Control;
      this.labelNotCardTypes.ForeColor = global::System.Drawing.SystemColors.Highlight;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNotCardTypes, ((string)(resources.GetObject("labelNotCardTypes.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNotCardTypes, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNotCardTypes.HelpNavigator"))));
      this.labelNotCardTypes.Name = "labelNotCardTypes";
      this.helpProviderCompanion.SetShowHelp(this.labelNotCardTypes, ((bool)(resources.GetObject("labelNotCardTypes.ShowHelp"))));
      // 
      // labelCardLength
      // 
      resources.ApplyResources(this.labelCardLength, "labelCardLength");
      this.labelCardLength.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelCardLength, ((string)(resources.GetObject("labelCardLength.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelCardLength, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCardLength.HelpNavigator"))));
      this.labelCardLength.Name = "labelCardLength";
      this.helpProviderCompanion.SetShowHelp(this.labelCardLength, ((bool)(resources.GetObject("labelCardLength.ShowHelp"))));
      // 
      // buttonAddCard
      // 
      resources.ApplyResources(this.buttonAddCard, "buttonAddCard");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonAddCard, ((string)(resources.GetObject("buttonAddCard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonAddCard, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAddCard.HelpNavigator"))));
      this.buttonAddCard.Name = "buttonAddCard";
      this.helpProviderCompanion.SetShowHelp(this.buttonAddCard, ((bool)(resources.GetObject("buttonAddCard.ShowHelp"))));
      this.buttonAddCard.Click += new global::System.EventHandler(this.buttonAddCard_Click);
      // 
      // labelCardNew
      // 
      resources.ApplyResources(this.labelCardNew, "labelCardNew");
      this.labelCardNew.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelCardNew, ((string)(resources.GetObject("labelCardNew.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelCardNew, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCardNew.HelpNavigator"))));
      this.labelCardNew.Name = "labelCardNew";
      this.helpProviderCompanion.SetShowHelp(this.labelCardNew, ((bool)(resources.GetObject("labelCardNew.ShowHelp"))));
      // 
      // buttonDeleteCard
      // 
      resources.ApplyResources(this.buttonDeleteCard, "buttonDeleteCard");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonDeleteCard, ((string)(resources.GetObject("buttonDeleteCard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonDeleteCard, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDeleteCard.HelpNavigator"))));
      this.buttonDeleteCard.Name = "buttonDeleteCard";
      this.helpProviderCompanion.SetShowHelp(this.buttonDeleteCard, ((bool)(resources.GetObject("buttonDeleteCard.ShowHelp"))));
      this.buttonDeleteCard.Click += new global::System.EventHandler(this.buttonDeleteCard_Click);
      // 
      // tabPageData
      // 
      this.tabPageData.Controls.Add(this.checkBoxHasCSVData);
      this.tabPageData.Controls.Add(this.groupBoxRawStructure);
      this.tabPageData.Controls.Add(this.checkBoxHasJob);
      this.tabPageData.Controls.Add(this.labelLocationJob);
      this.tabPageData.Controls.Add(this.textBoxLocationJob);
      this.tabPageData.Controls.Add(this.textBoxTotal);
      this.tabPageData.Controls.Add(this.textBoxJobName);
      this.tabPageData.Controls.Add(this.textBoxSerialWidth);
      this.tabPageData.Controls.Add(this.textBoxCardWidth);
      this.tabPageData.Controls.Add(this.textBoxCodeOrder);
      this.tabPageData.Controls.Add(this.textBoxLocationSerial);
      this.tabPageData.Controls.Add(this.textBoxLocationCard);
      this.tabPageData.Controls.Add(this.labelTotal);
      this.tabPageData.Controls.Add(this.groupBoxRawData);
      this.tabPageData.Controls.Add(this.groupBoxLocations);
      this.tabPageData.Controls.Add(this.labelJobName);
      this.tabPageData.Controls.Add(this.labelSerialWidth);
      this.tabPageData.Controls.Add(this.labelCardWidth);
      this.tabPageData.Controls.Add(this.labelCodeOrder);
      this.tabPageData.Controls.Add(this.labelLocationSerial);
      this.tabPageData.Controls.Add(this.labelLocationCard);
      this.helpProviderCompanion.SetHelpKeyword(this.tabPageData, ((string)(resources.GetObject("tabPageData.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.tabPageData, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageData.HelpNavigator"))));
      resources.ApplyResources(this.tabPageData, "tabPageData");
      this.tabPageData.Name = "tabPageData";
      this.helpProviderCompanion.SetShowHelp(this.tabPageData, ((bool)(resources.GetObject("tabPageData.ShowHelp"))));
      // 
      // checkBoxHasCSVData
      // 
      resources.ApplyResources(this.checkBoxHasCSVData, "checkBoxHasCSVData");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxHasCSVData, ((string)(resources.GetObject("checkBoxHasCSVData.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxHasCSVData, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxHasCSVData.HelpNavigator"))));
      this.checkBoxHasCSVData.Name = "checkBoxHasCSVData";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxHasCSVData, ((bool)(resources.GetObject("checkBoxHasCSVData.ShowHelp"))));
      this.checkBoxHasCSVData.CheckedChanged += new global::System.EventHandler(this.checkBoxHasData_CheckedChanged);
      // 
      // groupBoxRawStructure
      // 
      this.groupBoxRawStructure.Controls.Add(this.radioButtonMultiple);
      this.groupBoxRawStructure.Controls.Add(this.radioButtonOne);
      this.groupBoxRawStructure.Controls.Add(this.label3);
      this.groupBoxRawStructure.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxRawStructure, ((string)(resources.GetObject("groupBoxRawStructure.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxRawStructure, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxRawStructure.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxRawStructure, "groupBoxRawStructure");
      this.groupBoxRawStructure.Name = "groupBoxRawStructure";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxRawStructure, ((bool)(resources.GetObject("groupBoxRawStructure.ShowHelp"))));
      this.groupBoxRawStructure.TabStop = false;
      // 
      // radioButtonMultiple
      // 
      resources.ApplyResources(this.radioButtonMultiple, "radioButtonMultiple");
      this.radioButtonMultiple.Name = "radioButtonMultiple";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonMultiple, ((bool)(resources.GetObject("radioButtonMultiple.ShowHelp"))));
      this.radioButtonMultiple.CheckedChanged += new global::System.EventHandler(this.radioButtonMultiple_CheckedChanged);
      // 
      // radioButtonOne
      // 
      resources.ApplyResources(this.radioButtonOne, "radioButtonOne");
      this.radioButtonOne.Name = "radioButtonOne";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonOne, ((bool)(resources.GetObject("radioButtonOne.ShowHelp"))));
      this.radioButtonOne.CheckedChanged += new global::System.EventHandler(this.radioButtonOne_CheckedChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.label3.Name = "label3";
      this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
      // 
      // checkBoxHasJob
      // 
      resources.ApplyResources(this.checkBoxHasJob, "checkBoxHasJob");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxHasJob, ((string)(resources.GetObject("checkBoxHasJob.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxHasJob, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxHasJob.HelpNavigator"))));
      this.checkBoxHasJob.Name = "checkBoxHasJob";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxHasJob, ((bool)(resources.GetObject("checkBoxHasJob.ShowHelp"))));
      this.checkBoxHasJob.CheckedChanged += new global::System.EventHandler(this.checkBoxHasJob_CheckedChanged);
      // 
      // labelLocationJob
      // 
      this.labelLocationJob.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelLocationJob, ((string)(resources.GetObject("labelLocationJob.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelLocationJob, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocationJob.HelpNavigator"))));
      resources.ApplyResources(this.labelLocationJob, "labelLocationJob");
      this.labelLocationJob.Name = "labelLocationJob";
      this.helpProviderCompanion.SetShowHelp(this.labelLocationJob, ((bool)(resources.GetObject("labelLocationJob.ShowHelp"))));
      // 
      // textBoxLocationJob
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocationJob, ((string)(resources.GetObject("textBoxLocationJob.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocationJob, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocationJob.HelpNavigator"))));
      resources.ApplyResources(this.textBoxLocationJob, "textBoxLocationJob");
      this.textBoxLocationJob.Name = "textBoxLocationJob";
      this.helpProviderCompanion.SetShowHelp(this.textBoxLocationJob, ((bool)(resources.GetObject("textBoxLocationJob.ShowHelp"))));
      this.textBoxLocationJob.TextChanged += new global::System.EventHandler(this.textBoxLocationJob_TextChanged);
      // 
      // textBoxTotal
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxTotal, ((string)(resources.GetObject("textBoxTotal.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxTotal, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxTotal.HelpNavigator"))));
      resources.ApplyResources(this.textBoxTotal, "textBoxTotal");
      this.textBoxTotal.Name = "textBoxTotal";
      this.helpProviderCompanion.SetShowHelp(this.textBoxTotal, ((bool)(resources.GetObject("textBoxTotal.ShowHelp"))));
      this.textBoxTotal.TextChanged += new global::System.EventHandler(this.textBoxTotal_TextChanged);
      // 
      // textBoxJobName
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxJobName, ((string)(resources.GetObject("textBoxJobName.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxJobName, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxJobName.HelpNavigator"))));
      resources.ApplyResources(this.textBoxJobName, "textBoxJobName");
      this.textBoxJobName.Name = "textBoxJobName";
      this.helpProviderCompanion.SetShowHelp(this.textBoxJobName, ((bool)(resources.GetObject("textBoxJobName.ShowHelp"))));
      this.textBoxJobName.TextChanged += new global::System.EventHandler(this.textBoxJobName_TextChanged);
      // 
      // textBoxSerialWidth
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxSerialWidth, ((string)(resources.GetObject("textBoxSerialWidth.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxSerialWidth, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSerialWidth.HelpNavigator"))));
      resources.ApplyResources(this.textBoxSerialWidth, "textBoxSerialWidth");
      this.textBoxSerialWidth.Name = "textBoxSerialWidth";
      this.helpProviderCompanion.SetShowHelp(this.textBoxSerialWidth, ((bool)(resources.GetObject("textBoxSerialWidth.ShowHelp"))));
      this.textBoxSerialWidth.TextChanged += new global::System.EventHandler(this.textBoxSerialWidth_TextChanged);
      // 
      // textBoxCardWidth
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxCardWidth, ((string)(resources.GetObject("textBoxCardWidth.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxCardWidth, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCardWidth.HelpNavigator"))));
      resources.ApplyResources(this.textBoxCardWidth, "textBoxCardWidth");
      this.textBoxCardWidth.Name = "textBoxCardWidth";
      this.helpProviderCompanion.SetShowHelp(this.textBoxCardWidth, ((bool)(resources.GetObject("textBoxCardWidth.ShowHelp"))));
      this.textBoxCardWidth.TextChanged += new global::System.EventHandler(this.textBoxCardWidth_TextChanged);
      // 
      // textBoxCodeOrder
      // 
      this.textBoxCodeOrder.CharacterCasing = global::System.Windows.Forms.CharacterCasing.Upper;
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxCodeOrder, ((string)(resources.GetObject("textBoxCodeOrder.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxCodeOrder, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCodeOrder.HelpNavigator"))));
      resources.ApplyResources(this.textBoxCodeOrder, "textBoxCodeOrder");
      this.textBoxCodeOrder.Name = "textBoxCodeOrder";
      this.helpProviderCompanion.SetShowHelp(this.textBoxCodeOrder, ((bool)(resources.GetObject("textBoxCodeOrder.ShowHelp"))));
      this.textBoxCodeOrder.TextChanged += new global::System.EventHandler(this.textBoxCodeOrder_TextChanged);
      // 
      // textBoxLocationSerial
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocationSerial, ((string)(resources.GetObject("textBoxLocationSerial.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocationSerial, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocationSerial.HelpNavigator"))));
      resources.ApplyResources(this.textBoxLocationSerial, "textBoxLocationSerial");
      this.textBoxLocationSerial.Name = "textBoxLocationSerial";
      this.helpProviderCompanion.SetShowHelp(this.textBoxLocationSerial, ((bool)(resources.GetObject("textBoxLocationSerial.ShowHelp"))));
      this.textBoxLocationSerial.TextChanged += new global::System.EventHandler(this.textBoxLocationSerial_TextChanged);
      // 
      // textBoxLocationCard
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxLocationCard, ((string)(resources.GetObject("textBoxLocationCard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxLocationCard, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxLocationCard.HelpNavigator"))));
      resources.ApplyResources(this.textBoxLocationCard, "textBoxLocationCard");
      this.textBoxLocationCard.Name = "textBoxLocationCard";
      this.helpProviderCompanion.SetShowHelp(this.textBoxLocationCard, ((bool)(resources.GetObject("textBoxLocationCard.ShowHelp"))));
      this.textBoxLocationCard.TextChanged += new global::System.EventHandler(this.textBoxLocationCard_TextChanged);
      // 
      // labelTotal
      // 
      this.labelTotal.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelTotal, ((string)(resources.GetObject("labelTotal.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelTotal, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelTotal.HelpNavigator"))));
      resources.ApplyResources(this.labelTotal, "labelTotal");
      this.labelTotal.Name = "labelTotal";
      this.helpProviderCompanion.SetShowHelp(this.labelTotal, ((bool)(resources.GetObject("labelTotal.ShowHelp"))));
      // 
      // groupBoxRawData
      // 
      this.groupBoxRawData.Controls.Add(this.radioButtonCharacter);
      this.groupBoxRawData.Controls.Add(this.radioButtonBinary);
      this.groupBoxRawData.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxRawData, ((string)(resources.GetObject("groupBoxRawData.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxRawData, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxRawData.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxRawData, "groupBoxRawData");
      this.groupBoxRawData.Name = "groupBoxRawData";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxRawData, ((bool)(resources.GetObject("groupBoxRawData.ShowHelp"))));
      this.groupBoxRawData.TabStop = false;
      // 
      // radioButtonCharacter
      // 
      resources.ApplyResources(this.radioButtonCharacter, "radioButtonCharacter");
      this.radioButtonCharacter.Name = "radioButtonCharacter";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonCharacter, ((bool)(resources.GetObject("radioButtonCharacter.ShowHelp"))));
      this.radioButtonCharacter.CheckedChanged += new global::System.EventHandler(this.radioButtonCharacter_CheckedChanged);
      // 
      // radioButtonBinary
      // 
      resources.ApplyResources(this.radioButtonBinary, "radioButtonBinary");
      this.radioButtonBinary.Name = "radioButtonBinary";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonBinary, ((bool)(resources.GetObject("radioButtonBinary.ShowHelp"))));
      this.radioButtonBinary.CheckedChanged += new global::System.EventHandler(this.radioButtonBinary_CheckedChanged);
      // 
      // groupBoxLocations
      // 
      this.groupBoxLocations.Controls.Add(this.radioButtonLocationsAutomatic);
      this.groupBoxLocations.Controls.Add(this.radioButtonLocationsManual);
      this.groupBoxLocations.Controls.Add(this.radioButtonLocationsFrozen);
      this.groupBoxLocations.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxLocations, ((string)(resources.GetObject("groupBoxLocations.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxLocations, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxLocations.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxLocations, "groupBoxLocations");
      this.groupBoxLocations.Name = "groupBoxLocations";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxLocations, ((bool)(resources.GetObject("groupBoxLocations.ShowHelp"))));
      this.groupBoxLocations.TabStop = false;
      // 
      // radioButtonLocationsAutomatic
      // 
      resources.ApplyResources(this.radioButtonLocationsAutomatic, "radioButtonLocationsAutomatic");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLocationsAutomatic, ((string)(resources.GetObject("radioButtonLocationsAutomatic.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLocationsAutomatic, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLocationsAutomatic.HelpNavigator"))));
      this.radioButtonLocationsAutomatic.Name = "radioButtonLocationsAutomatic";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonLocationsAutomatic, ((bool)(resources.GetObject("radioButtonLocationsAutomatic.ShowHelp"))));
      this.radioButtonLocationsAutomatic.CheckedChanged += new global::System.EventHandler(this.radioButtonLocationsAutomatic_CheckedChanged);
      // 
      // radioButtonLocationsManual
      // 
      resources.ApplyResources(this.radioButtonLocationsManual, "radioButtonLocationsManual");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLocationsManual, ((string)(resources.GetObject("radioButtonLocationsManual.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLocationsManual, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLocationsManual.HelpNavigator"))));
      this.radioButtonLocationsManual.Name = "radioButtonLocationsManual";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonLocationsManual, ((bool)(resources.GetObject("radioButtonLocationsManual.ShowHelp"))));
      this.radioButtonLocationsManual.CheckedChanged += new global::System.EventHandler(this.radioButtonLocationsManual_CheckedChanged);
      // 
      // radioButtonLocationsFrozen
      // 
      resources.ApplyResources(this.radioButtonLocationsFrozen, "radioButtonLocationsFrozen");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLocationsFrozen, ((string)(resources.GetObject("radioButtonLocationsFrozen.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLocationsFrozen, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLocationsFrozen.HelpNavigator"))));
      this.radioButtonLocationsFrozen.Name = "radioButtonLocationsFrozen";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonLocationsFrozen, ((bool)(resources.GetObject("radioButtonLocationsFrozen.ShowHelp"))));
      this.radioButtonLocationsFrozen.CheckedChanged += new global::System.EventHandler(this.radioButtonLocationsFrozen_CheckedChanged);
      // 
      // labelJobName
      // 
      this.labelJobName.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelJobName, ((string)(resources.GetObject("labelJobName.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelJobName, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelJobName.HelpNavigator"))));
      resources.ApplyResources(this.labelJobName, "labelJobName");
      this.labelJobName.Name = "labelJobName";
      this.helpProviderCompanion.SetShowHelp(this.labelJobName, ((bool)(resources.GetObject("labelJobName.ShowHelp"))));
      // 
      // labelSerialWidth
      // 
      this.labelSerialWidth.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSerialWidth, ((string)(resources.GetObject("labelSerialWidth.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSerialWidth, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSerialWidth.HelpNavigator"))));
      resources.ApplyResources(this.labelSerialWidth, "labelSerialWidth");
      this.labelSerialWidth.Name = "labelSerialWidth";
      this.helpProviderCompanion.SetShowHelp(this.labelSerialWidth, ((bool)(resources.GetObject("labelSerialWidth.ShowHelp"))));
      // 
      // labelCardWidth
      // 
      this.labelCardWidth.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelCardWidth, ((string)(resources.GetObject("labelCardWidth.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelCardWidth, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCardWidth.HelpNavigator"))));
      resources.ApplyResources(this.labelCardWidth, "labelCardWidth");
      this.labelCardWidth.Name = "labelCardWidth";
      this.helpProviderCompanion.SetShowHelp(this.labelCardWidth, ((bool)(resources.GetObject("labelCardWidth.ShowHelp"))));
      // 
      // labelCodeOrder
      // 
      this.labelCodeOrder.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelCodeOrder, ((string)(resources.GetObject("labelCodeOrder.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelCodeOrder, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCodeOrder.HelpNavigator"))));
      resources.ApplyResources(this.labelCodeOrder, "labelCodeOrder");
      this.labelCodeOrder.Name = "labelCodeOrder";
      this.helpProviderCompanion.SetShowHelp(this.labelCodeOrder, ((bool)(resources.GetObject("labelCodeOrder.ShowHelp"))));
      // 
      // labelLocationSerial
      // 
      this.labelLocationSerial.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelLocationSerial, ((string)(resources.GetObject("labelLocationSerial.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelLocationSerial, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocationSerial.HelpNavigator"))));
      resources.ApplyResources(this.labelLocationSerial, "labelLocationSerial");
      this.labelLocationSerial.Name = "labelLocationSerial";
      this.helpProviderCompanion.SetShowHelp(this.labelLocationSerial, ((bool)(resources.GetObject("labelLocationSerial.ShowHelp"))));
      // 
      // labelLocationCard
      // 
      this.labelLocationCard.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelLocationCard, ((string)(resources.GetObject("labelLocationCard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelLocationCard, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLocationCard.HelpNavigator"))));
      resources.ApplyResources(this.labelLocationCard, "labelLocationCard");
      this.labelLocationCard.Name = "labelLocationCard";
      this.helpProviderCompanion.SetShowHelp(this.labelLocationCard, ((bool)(resources.GetObject("labelLocationCard.ShowHelp"))));
      // 
      // tabPageInput
      // 
      this.tabPageInput.BackColor = global::System.Drawing.SystemColors.Control;
      this.tabPageInput.Controls.Add(this.checkBoxBackupEveryRecord);
      this.tabPageInput.Controls.Add(this.checkBoxUseExecute);
      this.tabPageInput.Controls.Add(this.labelExecuteFile);
      this.tabPageInput.Controls.Add(this.textBoxExecuteFile);
      this.tabPageInput.Controls.Add(this.labelReserveLeave);
      this.tabPageInput.Controls.Add(this.labelReserveUser);
      this.tabPageInput.Controls.Add(this.labelReserveProgram);
      this.tabPageInput.Controls.Add(this.labelReserveSample);
      this.tabPageInput.Controls.Add(this.checkBoxReserve);
      this.tabPageInput.Controls.Add(this.label5);
      this.tabPageInput.Controls.Add(this.label4);
      this.tabPageInput.Controls.Add(this.label2);
      this.tabPageInput.Controls.Add(this.textBoxUserTo);
      this.tabPageInput.Controls.Add(this.textBoxUserFrom);
      this.tabPageInput.Controls.Add(this.textBoxProgramTo);
      this.tabPageInput.Controls.Add(this.textBoxProgramFrom);
      this.tabPageInput.Controls.Add(this.labelSerialTo);
      this.tabPageInput.Controls.Add(this.textBoxSampleTo);
      this.tabPageInput.Controls.Add(this.labelSerialFrom);
      this.tabPageInput.Controls.Add(this.textBoxSampleFrom);
      this.tabPageInput.Controls.Add(this.checkBoxUseAllDigits);
      this.tabPageInput.Controls.Add(this.labelInput);
      this.tabPageInput.Controls.Add(this.checkBoxClassicInput);
      this.tabPageInput.Controls.Add(this.checkBoxUnallocated);
      this.tabPageInput.Controls.Add(this.checkBoxShowLocations);
      resources.ApplyResources(this.tabPageInput, "tabPageInput");
      this.tabPageInput.Name = "tabPageInput";
      this.helpProviderCompanion.SetShowHelp(this.tabPageInput, ((bool)(resources.GetObject("tabPageInput.ShowHelp"))));
      // 
      // checkBoxBackupEveryRecord
      // 
      resources.ApplyResources(this.checkBoxBackupEveryRecord, "checkBoxBackupEveryRecord");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxBackupEveryRecord, ((string)(resources.GetObject("checkBoxBackupEveryRecord.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxBackupEveryRecord, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxBackupEveryRecord.HelpNavigator"))));
      this.checkBoxBackupEveryRecord.Name = "checkBoxBackupEveryRecord";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxBackupEveryRecord, ((bool)(resources.GetObject("checkBoxBackupEveryRecord.ShowHelp"))));
      this.checkBoxBackupEveryRecord.CheckedChanged += new global::System.EventHandler(this.checkBoxBackupEveryRecord_CheckedChanged);
      // 
      // checkBoxUseExecute
      // 
      resources.ApplyResources(this.checkBoxUseExecute, "checkBoxUseExecute");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseExecute, ((string)(resources.GetObject("checkBoxUseExecute.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseExecute, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseExecute.HelpNavigator"))));
      this.checkBoxUseExecute.Name = "checkBoxUseExecute";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxUseExecute, ((bool)(resources.GetObject("checkBoxUseExecute.ShowHelp"))));
      this.checkBoxUseExecute.CheckedChanged += new global::System.EventHandler(this.checkBoxUseExecute_CheckedChanged);
      // 
      // labelExecuteFile
      // 
      resources.ApplyResources(this.labelExecuteFile, "labelExecuteFile");
      this.labelExecuteFile.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelExecuteFile, ((string)(resources.GetObject("labelExecuteFile.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelExecuteFile, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelExecuteFile.HelpNavigator"))));
      this.labelExecuteFile.Name = "labelExecuteFile";
      this.helpProviderCompanion.SetShowHelp(this.labelExecuteFile, ((bool)(resources.GetObject("labelExecuteFile.ShowHelp"))));
      // 
      // textBoxExecuteFile
      // 
      resources.ApplyResources(this.textBoxExecuteFile, "textBoxExecuteFile");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxExecuteFile, ((string)(resources.GetObject("textBoxExecuteFile.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxExecuteFile, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxExecuteFile.HelpNavigator"))));
      this.textBoxExecuteFile.Name = "textBoxExecuteFile";
      this.helpProviderCompanion.SetShowHelp(this.textBoxExecuteFile, ((bool)(resources.GetObject("textBoxExecuteFile.ShowHelp"))));
      this.textBoxExecuteFile.TextChanged += new global::System.EventHandler(this.textBoxExecuteFile_TextChanged);
      // 
      // labelReserveLeave
      // 
      resources.ApplyResources(this.labelReserveLeave, "labelReserveLeave");
      this.labelReserveLeave.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelReserveLeave, ((string)(resources.GetObject("labelReserveLeave.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelReserveLeave, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveLeave.HelpNavigator"))));
      this.labelReserveLeave.Name = "labelReserveLeave";
      this.helpProviderCompanion.SetShowHelp(this.labelReserveLeave, ((bool)(resources.GetObject("labelReserveLeave.ShowHelp"))));
      // 
      // labelReserveUser
      // 
      resources.ApplyResources(this.labelReserveUser, "labelReserveUser");
      this.labelReserveUser.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelReserveUser, ((string)(resources.GetObject("labelReserveUser.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelReserveUser, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveUser.HelpNavigator"))));
      this.labelReserveUser.Name = "labelReserveUser";
      this.helpProviderCompanion.SetShowHelp(this.labelReserveUser, ((bool)(resources.GetObject("labelReserveUser.ShowHelp"))));
      // 
      // labelReserveProgram
      // 
      resources.ApplyResources(this.labelReserveProgram, "labelReserveProgram");
      this.labelReserveProgram.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelReserveProgram, ((string)(resources.GetObject("labelReserveProgram.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelReserveProgram, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveProgram.HelpNavigator"))));
      this.labelReserveProgram.Name = "labelReserveProgram";
      this.helpProviderCompanion.SetShowHelp(this.labelReserveProgram, ((bool)(resources.GetObject("labelReserveProgram.ShowHelp"))));
      // 
      // labelReserveSample
      // 
      resources.ApplyResources(this.labelReserveSample, "labelReserveSample");
      this.labelReserveSample.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelReserveSample, ((string)(resources.GetObject("labelReserveSample.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelReserveSample, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelReserveSample.HelpNavigator"))));
      this.labelReserveSample.Name = "labelReserveSample";
      this.helpProviderCompanion.SetShowHelp(this.labelReserveSample, ((bool)(resources.GetObject("labelReserveSample.ShowHelp"))));
      // 
      // checkBoxReserve
      // 
      resources.ApplyResources(this.checkBoxReserve, "checkBoxReserve");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxReserve, ((string)(resources.GetObject("checkBoxReserve.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxReserve, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxReserve.HelpNavigator"))));
      this.checkBoxReserve.Name = "checkBoxReserve";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxReserve, ((bool)(resources.GetObject("checkBoxReserve.ShowHelp"))));
      this.checkBoxReserve.CheckedChanged += new global::System.EventHandler(this.checkBoxReserve_CheckedChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label5, ((string)(resources.GetObject("label5.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label5, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("label5.HelpNavigator"))));
      this.label5.Name = "label5";
      this.helpProviderCompanion.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label4, ((string)(resources.GetObject("label4.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label4, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("label4.HelpNavigator"))));
      this.label4.Name = "label4";
      this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label2, ((string)(resources.GetObject("label2.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label2, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
      this.label2.Name = "label2";
      this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
      // 
      // textBoxUserTo
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserTo, ((string)(resources.GetObject("textBoxUserTo.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserTo, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserTo.HelpNavigator"))));
      resources.ApplyResources(this.textBoxUserTo, "textBoxUserTo");
      this.textBoxUserTo.Name = "textBoxUserTo";
      this.helpProviderCompanion.SetShowHelp(this.textBoxUserTo, ((bool)(resources.GetObject("textBoxUserTo.ShowHelp"))));
      this.textBoxUserTo.TextChanged += new global::System.EventHandler(this.textBoxUserTo_TextChanged);
      // 
      // textBoxUserFrom
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserFrom, ((string)(resources.GetObject("textBoxUserFrom.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserFrom, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserFrom.HelpNavigator"))));
      resources.ApplyResources(this.textBoxUserFrom, "textBoxUserFrom");
      this.textBoxUserFrom.Name = "textBoxUserFrom";
      this.helpProviderCompanion.SetShowHelp(this.textBoxUserFrom, ((bool)(resources.GetObject("textBoxUserFrom.ShowHelp"))));
      this.textBoxUserFrom.TextChanged += new global::System.EventHandler(this.textBoxUserFrom_TextChanged);
      // 
      // textBoxProgramTo
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxProgramTo, ((string)(resources.GetObject("textBoxProgramTo.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxProgramTo, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxProgramTo.HelpNavigator"))));
      resources.ApplyResources(this.textBoxProgramTo, "textBoxProgramTo");
      this.textBoxProgramTo.Name = "textBoxProgramTo";
      this.helpProviderCompanion.SetShowHelp(this.textBoxProgramTo, ((bool)(resources.GetObject("textBoxProgramTo.ShowHelp"))));
      this.textBoxProgramTo.TextChanged += new global::System.EventHandler(this.textBoxProgramTo_TextChanged);
      // 
      // textBoxProgramFrom
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxProgramFrom, ((string)(resources.GetObject("textBoxProgramFrom.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxProgramFrom, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxProgramFrom.HelpNavigator"))));
      resources.ApplyResources(this.textBoxProgramFrom, "textBoxProgramFrom");
      this.textBoxProgramFrom.Name = "textBoxProgramFrom";
      this.helpProviderCompanion.SetShowHelp(this.textBoxProgramFrom, ((bool)(resources.GetObject("textBoxProgramFrom.ShowHelp"))));
      this.textBoxProgramFrom.TextChanged += new global::System.EventHandler(this.textBoxProgramFrom_TextChanged);
      // 
      // labelSerialTo
      // 
      resources.ApplyResources(this.labelSerialTo, "labelSerialTo");
      this.labelSerialTo.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSerialTo, ((string)(resources.GetObject("labelSerialTo.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSerialTo, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSerialTo.HelpNavigator"))));
      this.labelSerialTo.Name = "labelSerialTo";
      this.helpProviderCompanion.SetShowHelp(this.labelSerialTo, ((bool)(resources.GetObject("labelSerialTo.ShowHelp"))));
      // 
      // textBoxSampleTo
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxSampleTo, ((string)(resources.GetObject("textBoxSampleTo.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxSampleTo, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSampleTo.HelpNavigator"))));
      resources.ApplyResources(this.textBoxSampleTo, "textBoxSampleTo");
      this.textBoxSampleTo.Name = "textBoxSampleTo";
      this.helpProviderCompanion.SetShowHelp(this.textBoxSampleTo, ((bool)(resources.GetObject("textBoxSampleTo.ShowHelp"))));
      this.textBoxSampleTo.TextChanged += new global::System.EventHandler(this.textBoxSampleTo_TextChanged);
      // 
      // labelSerialFrom
      // 
      resources.ApplyResources(this.labelSerialFrom, "labelSerialFrom");
      this.labelSerialFrom.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSerialFrom, ((string)(resources.GetObject("labelSerialFrom.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSerialFrom, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSerialFrom.HelpNavigator"))));
      this.labelSerialFrom.Name = "labelSerialFrom";
      this.helpProviderCompanion.SetShowHelp(this.labelSerialFrom, ((bool)(resources.GetObject("labelSerialFrom.ShowHelp"))));
      // 
      // textBoxSampleFrom
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxSampleFrom, ((string)(resources.GetObject("textBoxSampleFrom.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxSampleFrom, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSampleFrom.HelpNavigator"))));
      resources.ApplyResources(this.textBoxSampleFrom, "textBoxSampleFrom");
      this.textBoxSampleFrom.Name = "textBoxSampleFrom";
      this.helpProviderCompanion.SetShowHelp(this.textBoxSampleFrom, ((bool)(resources.GetObject("textBoxSampleFrom.ShowHelp"))));
      this.textBoxSampleFrom.TextChanged += new global::System.EventHandler(this.textBoxSampleFrom_TextChanged);
      // 
      // checkBoxUseAllDigits
      // 
      resources.ApplyResources(this.checkBoxUseAllDigits, "checkBoxUseAllDigits");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseAllDigits, ((string)(resources.GetObject("checkBoxUseAllDigits.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseAllDigits, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseAllDigits.HelpNavigator"))));
      this.checkBoxUseAllDigits.Name = "checkBoxUseAllDigits";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxUseAllDigits, ((bool)(resources.GetObject("checkBoxUseAllDigits.ShowHelp"))));
      this.checkBoxUseAllDigits.CheckedChanged += new global::System.EventHandler(this.checkBoxUseAllDigits_CheckedChanged);
      // 
      // labelInput
      // 
      resources.ApplyResources(this.labelInput, "labelInput");
      this.helpProviderCompanion.SetHelpKeyword(this.labelInput, ((string)(resources.GetObject("labelInput.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelInput, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelInput.HelpNavigator"))));
      this.labelInput.Name = "labelInput";
      this.helpProviderCompanion.SetShowHelp(this.labelInput, ((bool)(resources.GetObject("labelInput.ShowHelp"))));
      // 
      // checkBoxClassicInput
      // 
      resources.ApplyResources(this.checkBoxClassicInput, "checkBoxClassicInput");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxClassicInput, ((string)(resources.GetObject("checkBoxClassicInput.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxClassicInput, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxClassicInput.HelpNavigator"))));
      this.checkBoxClassicInput.Name = "checkBoxClassicInput";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxClassicInput, ((bool)(resources.GetObject("checkBoxClassicInput.ShowHelp"))));
      this.checkBoxClassicInput.CheckedChanged += new global::System.EventHandler(this.checkBoxClassicInput_CheckedChanged);
      // 
      // checkBoxUnallocated
      // 
      resources.ApplyResources(this.checkBoxUnallocated, "checkBoxUnallocated");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUnallocated, ((string)(resources.GetObject("checkBoxUnallocated.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUnallocated, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUnallocated.HelpNavigator"))));
      this.checkBoxUnallocated.Name = "checkBoxUnallocated";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxUnallocated, ((bool)(resources.GetObject("checkBoxUnallocated.ShowHelp"))));
      this.checkBoxUnallocated.CheckedChanged += new global::System.EventHandler(this.checkBoxUnallocated_CheckedChanged);
      // 
      // checkBoxShowLocations
      // 
      resources.ApplyResources(this.checkBoxShowLocations, "checkBoxShowLocations");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxShowLocations, ((string)(resources.GetObject("checkBoxShowLocations.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxShowLocations, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxShowLocations.HelpNavigator"))));
      this.checkBoxShowLocations.Name = "checkBoxShowLocations";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxShowLocations, ((bool)(resources.GetObject("checkBoxShowLocations.ShowHelp"))));
      this.checkBoxShowLocations.CheckedChanged += new global::System.EventHandler(this.checkBoxShowLocations_CheckedChanged);
      // 
      // tabPageGeneral
      // 
      this.tabPageGeneral.Controls.Add(this.checkBoxOldLabelsCL);
      this.tabPageGeneral.Controls.Add(this.checkBoxNoExportEmpty);
      this.tabPageGeneral.Controls.Add(this.checkBoxIgnoreAmbiguous);
      this.tabPageGeneral.Controls.Add(this.checkBoxIgnoreCarry);
      this.tabPageGeneral.Controls.Add(this.checkBoxAllowEmptyTexts);
      this.tabPageGeneral.Controls.Add(this.checkBoxMultiFixed);
      this.tabPageGeneral.Controls.Add(this.checkBoxZeroFillResponses);
      this.tabPageGeneral.Controls.Add(this.labelData);
      this.tabPageGeneral.Controls.Add(this.textBoxStudyName);
      this.tabPageGeneral.Controls.Add(this.labelStudyName);
      this.tabPageGeneral.Controls.Add(this.labelTable);
      this.tabPageGeneral.Controls.Add(this.labelExport);
      this.tabPageGeneral.Controls.Add(this.labelProject);
      this.tabPageGeneral.Controls.Add(this.checkBoxPasteAsMulti);
      this.tabPageGeneral.Controls.Add(this.checkBoxIndividualNew);
      this.tabPageGeneral.Controls.Add(this.checkBoxNoScanBeforeSave);
      this.tabPageGeneral.Controls.Add(this.checkBoxNoExportUnallocated);
      this.tabPageGeneral.Controls.Add(this.checkBoxUpperNames);
      this.tabPageGeneral.Controls.Add(this.labelEntryLength);
      this.tabPageGeneral.Controls.Add(this.comboBoxEntryLength);
      this.tabPageGeneral.Controls.Add(this.textBoxMinimum);
      this.tabPageGeneral.Controls.Add(this.checkBoxMinimum);
      this.tabPageGeneral.Controls.Add(this.checkBoxQuestionNames);
      this.tabPageGeneral.Controls.Add(this.checkBoxAveragesAsQuestion);
      this.helpProviderCompanion.SetHelpKeyword(this.tabPageGeneral, ((string)(resources.GetObject("tabPageGeneral.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.tabPageGeneral, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageGeneral.HelpNavigator"))));
      resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
      this.tabPageGeneral.Name = "tabPageGeneral";
      this.helpProviderCompanion.SetShowHelp(this.tabPageGeneral, ((bool)(resources.GetObject("tabPageGeneral.ShowHelp"))));
      // 
      // checkBoxOldLabelsCL
      // 
      resources.ApplyResources(this.checkBoxOldLabelsCL, "checkBoxOldLabelsCL");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxOldLabelsCL, ((string)(resources.GetObject("checkBoxOldLabelsCL.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxOldLabelsCL, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxOldLabelsCL.HelpNavigator"))));
      this.checkBoxOldLabelsCL.Name = "checkBoxOldLabelsCL";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxOldLabelsCL, ((bool)(resources.GetObject("checkBoxOldLabelsCL.ShowHelp"))));
      this.checkBoxOldLabelsCL.CheckedChanged += new global::System.EventHandler(this.checkBoxOldLabelsCL_CheckedChanged);
      // 
      // checkBoxNoExportEmpty
      // 
      resources.ApplyResources(this.checkBoxNoExportEmpty, "checkBoxNoExportEmpty");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoExportEmpty, ((string)(resources.GetObject("checkBoxNoExportEmpty.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoExportEmpty, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoExportEmpty.HelpNavigator"))));
      this.checkBoxNoExportEmpty.Name = "checkBoxNoExportEmpty";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxNoExportEmpty, ((bool)(resources.GetObject("checkBoxNoExportEmpty.ShowHelp"))));
      this.checkBoxNoExportEmpty.CheckedChanged += new global::System.EventHandler(this.checkBoxNoExportEmpty_CheckedChanged);
      // 
      // checkBoxIgnoreAmbiguous
      // 
      resources.ApplyResources(this.checkBoxIgnoreAmbiguous, "checkBoxIgnoreAmbiguous");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreAmbiguous, ((string)(resources.GetObject("checkBoxIgnoreAmbiguous.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreAmbiguous, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIgnoreAmbiguous.HelpNavigator"))));
      this.checkBoxIgnoreAmbiguous.Name = "checkBoxIgnoreAmbiguous";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreAmbiguous, ((bool)(resources.GetObject("checkBoxIgnoreAmbiguous.ShowHelp"))));
      this.checkBoxIgnoreAmbiguous.CheckedChanged += new global::System.EventHandler(this.checkBoxIgnoreAmbiguous_CheckedChanged);
      // 
      // checkBoxIgnoreCarry
      // 
      resources.ApplyResources(this.checkBoxIgnoreCarry, "checkBoxIgnoreCarry");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreCarry, ((string)(resources.GetObject("checkBoxIgnoreCarry.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreCarry, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIgnoreCarry.HelpNavigator"))));
      this.checkBoxIgnoreCarry.Name = "checkBoxIgnoreCarry";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreCarry, ((bool)(resources.GetObject("checkBoxIgnoreCarry.ShowHelp"))));
      this.checkBoxIgnoreCarry.CheckedChanged += new global::System.EventHandler(this.checkBoxIgnoreCarry_CheckedChanged);
      // 
      // checkBoxAllowEmptyTexts
      // 
      resources.ApplyResources(this.checkBoxAllowEmptyTexts, "checkBoxAllowEmptyTexts");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAllowEmptyTexts, ((string)(resources.GetObject("checkBoxAllowEmptyTexts.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAllowEmptyTexts, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAllowEmptyTexts.HelpNavigator"))));
      this.checkBoxAllowEmptyTexts.Name = "checkBoxAllowEmptyTexts";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAllowEmptyTexts, ((bool)(resources.GetObject("checkBoxAllowEmptyTexts.ShowHelp"))));
      this.checkBoxAllowEmptyTexts.CheckedChanged += new global::System.EventHandler(this.checkBoxAllowEmptyTexts_CheckedChanged);
      // 
      // checkBoxMultiFixed
      // 
      resources.ApplyResources(this.checkBoxMultiFixed, "checkBoxMultiFixed");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMultiFixed, ((string)(resources.GetObject("checkBoxMultiFixed.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMultiFixed, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxMultiFixed.HelpNavigator"))));
      this.checkBoxMultiFixed.Name = "checkBoxMultiFixed";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxMultiFixed, ((bool)(resources.GetObject("checkBoxMultiFixed.ShowHelp"))));
      this.checkBoxMultiFixed.CheckedChanged += new global::System.EventHandler(this.checkBoxMultiFixed_CheckedChanged);
      // 
      // checkBoxZeroFillResponses
      // 
      resources.ApplyResources(this.checkBoxZeroFillResponses, "checkBoxZeroFillResponses");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxZeroFillResponses, ((string)(resources.GetObject("checkBoxZeroFillResponses.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxZeroFillResponses, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxZeroFillResponses.HelpNavigator"))));
      this.checkBoxZeroFillResponses.Name = "checkBoxZeroFillResponses";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxZeroFillResponses, ((bool)(resources.GetObject("checkBoxZeroFillResponses.ShowHelp"))));
      this.checkBoxZeroFillResponses.CheckedChanged += new global::System.EventHandler(this.checkBoxZeroFillResponses_CheckedChanged);
      // 
      // labelData
      // 
      resources.ApplyResources(this.labelData, "labelData");
      this.labelData.Name = "labelData";
      this.helpProviderCompanion.SetShowHelp(this.labelData, ((bool)(resources.GetObject("labelData.ShowHelp"))));
      // 
      // textBoxStudyName
      // 
      resources.ApplyResources(this.textBoxStudyName, "textBoxStudyName");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxStudyName, ((string)(resources.GetObject("textBoxStudyName.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxStudyName, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxStudyName.HelpNavigator"))));
      this.textBoxStudyName.Name = "textBoxStudyName";
      this.helpProviderCompanion.SetShowHelp(this.textBoxStudyName, ((bool)(resources.GetObject("textBoxStudyName.ShowHelp"))));
      this.textBoxStudyName.TextChanged += new global::System.EventHandler(this.textBoxStudyName_TextChanged);
      // 
      // labelStudyName
      // 
      this.labelStudyName.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelStudyName, ((string)(resources.GetObject("labelStudyName.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelStudyName, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelStudyName.HelpNavigator"))));
      resources.ApplyResources(this.labelStudyName, "labelStudyName");
      this.labelStudyName.Name = "labelStudyName";
      this.helpProviderCompanion.SetShowHelp(this.labelStudyName, ((bool)(resources.GetObject("labelStudyName.ShowHelp"))));
      // 
      // labelTable
      // 
      resources.ApplyResources(this.labelTable, "labelTable");
      this.labelTable.Name = "labelTable";
      this.helpProviderCompanion.SetShowHelp(this.labelTable, ((bool)(resources.GetObject("labelTable.ShowHelp"))));
      // 
      // labelExport
      // 
      resources.ApplyResources(this.labelExport, "labelExport");
      this.labelExport.Name = "labelExport";
      this.helpProviderCompanion.SetShowHelp(this.labelExport, ((bool)(resources.GetObject("labelExport.ShowHelp"))));
      // 
      // labelProject
      // 
      resources.ApplyResources(this.labelProject, "labelProject");
      this.labelProject.Name = "labelProject";
      this.helpProviderCompanion.SetShowHelp(this.labelProject, ((bool)(resources.GetObject("labelProject.ShowHelp"))));
      // 
      // checkBoxPasteAsMulti
      // 
      resources.ApplyResources(this.checkBoxPasteAsMulti, "checkBoxPasteAsMulti");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPasteAsMulti, ((string)(resources.GetObject("checkBoxPasteAsMulti.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPasteAsMulti, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPasteAsMulti.HelpNavigator"))));
      this.checkBoxPasteAsMulti.Name = "checkBoxPasteAsMulti";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxPasteAsMulti, ((bool)(resources.GetObject("checkBoxPasteAsMulti.ShowHelp"))));
      this.checkBoxPasteAsMulti.CheckedChanged += new global::System.EventHandler(this.checkBoxPasteAsMulti_CheckedChanged);
      // 
      // checkBoxIndividualNew
      // 
      resources.ApplyResources(this.checkBoxIndividualNew, "checkBoxIndividualNew");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIndividualNew, ((string)(resources.GetObject("checkBoxIndividualNew.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIndividualNew, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxIndividualNew.HelpNavigator"))));
      this.checkBoxIndividualNew.Name = "checkBoxIndividualNew";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxIndividualNew, ((bool)(resources.GetObject("checkBoxIndividualNew.ShowHelp"))));
      this.checkBoxIndividualNew.CheckedChanged += new global::System.EventHandler(this.checkBoxIndividualNew_CheckedChanged);
      // 
      // checkBoxNoScanBeforeSave
      // 
      resources.ApplyResources(this.checkBoxNoScanBeforeSave, "checkBoxNoScanBeforeSave");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoScanBeforeSave, ((string)(resources.GetObject("checkBoxNoScanBeforeSave.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoScanBeforeSave, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoScanBeforeSave.HelpNavigator"))));
      this.checkBoxNoScanBeforeSave.Name = "checkBoxNoScanBeforeSave";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxNoScanBeforeSave, ((bool)(resources.GetObject("checkBoxNoScanBeforeSave.ShowHelp"))));
      this.checkBoxNoScanBeforeSave.CheckedChanged += new global::System.EventHandler(this.checkBoxNoScanBeforeSave_CheckedChanged);
      // 
      // checkBoxNoExportUnallocated
      // 
      resources.ApplyResources(this.checkBoxNoExportUnallocated, "checkBoxNoExportUnallocated");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNoExportUnallocated, ((string)(resources.GetObject("checkBoxNoExportUnallocated.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNoExportUnallocated, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxNoExportUnallocated.HelpNavigator"))));
      this.checkBoxNoExportUnallocated.Name = "checkBoxNoExportUnallocated";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxNoExportUnallocated, ((bool)(resources.GetObject("checkBoxNoExportUnallocated.ShowHelp"))));
      this.checkBoxNoExportUnallocated.CheckedChanged += new global::System.EventHandler(this.checkBoxNoExportUnallocated_CheckedChanged);
      // 
      // checkBoxUpperNames
      // 
      resources.ApplyResources(this.checkBoxUpperNames, "checkBoxUpperNames");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUpperNames, ((string)(resources.GetObject("checkBoxUpperNames.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUpperNames, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUpperNames.HelpNavigator"))));
      this.checkBoxUpperNames.Name = "checkBoxUpperNames";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxUpperNames, ((bool)(resources.GetObject("checkBoxUpperNames.ShowHelp"))));
      this.checkBoxUpperNames.CheckedChanged += new global::System.EventHandler(this.checkBoxUpperNames_CheckedChanged);
      // 
      // labelEntryLength
      // 
      this.labelEntryLength.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelEntryLength, ((string)(resources.GetObject("labelEntryLength.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelEntryLength, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelEntryLength.HelpNavigator"))));
      resources.ApplyResources(this.labelEntryLength, "labelEntryLength");
      this.labelEntryLength.Name = "labelEntryLength";
      this.helpProviderCompanion.SetShowHelp(this.labelEntryLength, ((bool)(resources.GetObject("labelEntryLength.ShowHelp"))));
      // 
      // comboBoxEntryLength
      // 
      this.comboBoxEntryLength.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.helpProviderCompanion.SetHelpKeyword(this.comboBoxEntryLength, ((string)(resources.GetObject("comboBoxEntryLength.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.comboBoxEntryLength, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxEntryLength.HelpNavigator"))));
      resources.ApplyResources(this.comboBoxEntryLength, "comboBoxEntryLength");
      this.comboBoxEntryLength.Items.AddRange(new object[] {
            resources.GetString("comboBoxEntryLength.Items"),
            resources.GetString("comboBoxEntryLength.Items1"),
            resources.GetString("comboBoxEntryLength.Items2"),
            resources.GetString("comboBoxEntryLength.Items3"),
            resources.GetString("comboBoxEntryLength.Items4")});
      this.comboBoxEntryLength.Name = "comboBoxEntryLength";
      this.helpProviderCompanion.SetShowHelp(this.comboBoxEntryLength, ((bool)(resources.GetObject("comboBoxEntryLength.ShowHelp"))));
      this.comboBoxEntryLength.SelectedIndexChanged += new global::System.EventHandler(this.comboBoxEntryLength_SelectedIndexChanged);
      // 
      // textBoxMinimum
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxMinimum, ((string)(resources.GetObject("textBoxMinimum.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxMinimum, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxMinimum.HelpNavigator"))));
      resources.ApplyResources(this.textBoxMinimum, "textBoxMinimum");
      this.textBoxMinimum.Name = "textBoxMinimum";
      this.helpProviderCompanion.SetShowHelp(this.textBoxMinimum, ((bool)(resources.GetObject("textBoxMinimum.ShowHelp"))));
      this.textBoxMinimum.TextChanged += new global::System.EventHandler(this.textBoxMinimum_TextChanged);
      // 
      // checkBoxMinimum
      // 
      resources.ApplyResources(this.checkBoxMinimum, "checkBoxMinimum");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMinimum, ((string)(resources.GetObject("checkBoxMinimum.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMinimum, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxMinimum.HelpNavigator"))));
      this.checkBoxMinimum.Name = "checkBoxMinimum";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxMinimum, ((bool)(resources.GetObject("checkBoxMinimum.ShowHelp"))));
      this.checkBoxMinimum.CheckedChanged += new global::System.EventHandler(this.checkBoxMinimum_CheckedChanged);
      // 
      // checkBoxQuestionNames
      // 
      resources.ApplyResources(this.checkBoxQuestionNames, "checkBoxQuestionNames");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxQuestionNames, ((string)(resources.GetObject("checkBoxQuestionNames.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxQuestionNames, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxQuestionNames.HelpNavigator"))));
      this.checkBoxQuestionNames.Name = "checkBoxQuestionNames";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxQuestionNames, ((bool)(resources.GetObject("checkBoxQuestionNames.ShowHelp"))));
      this.checkBoxQuestionNames.CheckedChanged += new global::System.EventHandler(this.checkBoxQuestionNames_CheckedChanged);
      // 
      // checkBoxAveragesAsQuestion
      // 
      resources.ApplyResources(this.checkBoxAveragesAsQuestion, "checkBoxAveragesAsQuestion");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAveragesAsQuestion, ((string)(resources.GetObject("checkBoxAveragesAsQuestion.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAveragesAsQuestion, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAveragesAsQuestion.HelpNavigator"))));
      this.checkBoxAveragesAsQuestion.Name = "checkBoxAveragesAsQuestion";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAveragesAsQuestion, ((bool)(resources.GetObject("checkBoxAveragesAsQuestion.ShowHelp"))));
      this.checkBoxAveragesAsQuestion.CheckedChanged += new global::System.EventHandler(this.checkBoxAveragesAsQuestion_CheckedChanged);
      // 
      // tabControlGlobal
      // 
      resources.ApplyResources(this.tabControlGlobal, "tabControlGlobal");
      this.tabControlGlobal.Controls.Add(this.tabPageGeneral);
      this.tabControlGlobal.Controls.Add(this.tabPageData);
      this.tabControlGlobal.Controls.Add(this.tabPageInput);
      this.tabControlGlobal.Controls.Add(this.tabPageFTP);
      this.tabControlGlobal.Controls.Add(this.tabPageCATI);
      this.tabControlGlobal.Controls.Add(this.tabPageCards);
      this.tabControlGlobal.Controls.Add(this.tabPageTexts);
      this.helpProviderCompanion.SetHelpKeyword(this.tabControlGlobal, ((string)(resources.GetObject("tabControlGlobal.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.tabControlGlobal, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("tabControlGlobal.HelpNavigator"))));
      this.tabControlGlobal.Name = "tabControlGlobal";
      this.tabControlGlobal.SelectedIndex = 0;
      this.helpProviderCompanion.SetShowHelp(this.tabControlGlobal, ((bool)(resources.GetObject("tabControlGlobal.ShowHelp"))));
      this.tabControlGlobal.SelectedIndexChanged += new global::System.EventHandler(this.tabControlGlobal_SelectedIndexChanged);
      // 
      // tabPageFTP
      // 
      this.tabPageFTP.BackColor = global::System.Drawing.SystemColors.Control;
      this.tabPageFTP.Controls.Add(this.label6);
      this.tabPageFTP.Controls.Add(this.labelDownloadExtra);
      this.tabPageFTP.Controls.Add(this.labelPasswordForFTPDown);
      this.tabPageFTP.Controls.Add(this.textBoxPasswordForFTPDown);
      this.tabPageFTP.Controls.Add(this.labelUserForFTPDown);
      this.tabPageFTP.Controls.Add(this.textBoxUserForFTPDown);
      this.tabPageFTP.Controls.Add(this.labelURLforFTPDown);
      this.tabPageFTP.Controls.Add(this.textBoxURLForFTPDown);
      this.tabPageFTP.Controls.Add(this.checkBoxUseDownload);
      this.tabPageFTP.Controls.Add(this.labelPasswordForFTP);
      this.tabPageFTP.Controls.Add(this.textBoxPasswordForFTP);
      this.tabPageFTP.Controls.Add(this.labelUserForFTP);
      this.tabPageFTP.Controls.Add(this.textBoxUserForFTP);
      this.tabPageFTP.Controls.Add(this.labelURLforFTP);
      this.tabPageFTP.Controls.Add(this.textBoxURLForFTP);
      this.tabPageFTP.Controls.Add(this.checkBoxUseUpload);
      resources.ApplyResources(this.tabPageFTP, "tabPageFTP");
      this.tabPageFTP.Name = "tabPageFTP";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      this.helpProviderCompanion.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
      // 
      // labelDownloadExtra
      // 
      resources.ApplyResources(this.labelDownloadExtra, "labelDownloadExtra");
      this.labelDownloadExtra.Name = "labelDownloadExtra";
      this.helpProviderCompanion.SetShowHelp(this.labelDownloadExtra, ((bool)(resources.GetObject("labelDownloadExtra.ShowHelp"))));
      // 
      // labelPasswordForFTPDown
      // 
      resources.ApplyResources(this.labelPasswordForFTPDown, "labelPasswordForFTPDown");
      this.labelPasswordForFTPDown.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelPasswordForFTPDown, ((string)(resources.GetObject("labelPasswordForFTPDown.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelPasswordForFTPDown, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPasswordForFTPDown.HelpNavigator"))));
      this.labelPasswordForFTPDown.Name = "labelPasswordForFTPDown";
      this.helpProviderCompanion.SetShowHelp(this.labelPasswordForFTPDown, ((bool)(resources.GetObject("labelPasswordForFTPDown.ShowHelp"))));
      // 
      // textBoxPasswordForFTPDown
      // 
      resources.ApplyResources(this.textBoxPasswordForFTPDown, "textBoxPasswordForFTPDown");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxPasswordForFTPDown, ((string)(resources.GetObject("textBoxPasswordForFTPDown.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxPasswordForFTPDown, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPasswordForFTPDown.HelpNavigator"))));
      this.textBoxPasswordForFTPDown.Name = "textBoxPasswordForFTPDown";
      this.helpProviderCompanion.SetShowHelp(this.textBoxPasswordForFTPDown, ((bool)(resources.GetObject("textBoxPasswordForFTPDown.ShowHelp"))));
      this.textBoxPasswordForFTPDown.TextChanged += new global::System.EventHandler(this.textBoxPasswordForFTPDown_TextChanged);
      // 
      // labelUserForFTPDown
      // 
      resources.ApplyResources(this.labelUserForFTPDown, "labelUserForFTPDown");
      this.labelUserForFTPDown.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelUserForFTPDown, ((string)(resources.GetObject("labelUserForFTPDown.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelUserForFTPDown, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelUserForFTPDown.HelpNavigator"))));
      this.labelUserForFTPDown.Name = "labelUserForFTPDown";
      this.helpProviderCompanion.SetShowHelp(this.labelUserForFTPDown, ((bool)(resources.GetObject("labelUserForFTPDown.ShowHelp"))));
      // 
      // textBoxUserForFTPDown
      // 
      resources.ApplyResources(this.textBoxUserForFTPDown, "textBoxUserForFTPDown");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserForFTPDown, ((string)(resources.GetObject("textBoxUserForFTPDown.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserForFTPDown, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserForFTPDown.HelpNavigator"))));
      this.textBoxUserForFTPDown.Name = "textBoxUserForFTPDown";
      this.helpProviderCompanion.SetShowHelp(this.textBoxUserForFTPDown, ((bool)(resources.GetObject("textBoxUserForFTPDown.ShowHelp"))));
      this.textBoxUserForFTPDown.TextChanged += new global::System.EventHandler(this.textBoxUserForFTPDown_TextChanged);
      // 
      // labelURLforFTPDown
      // 
      resources.ApplyResources(this.labelURLforFTPDown, "labelURLforFTPDown");
      this.labelURLforFTPDown.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelURLforFTPDown, ((string)(resources.GetObject("labelURLforFTPDown.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelURLforFTPDown, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelURLforFTPDown.HelpNavigator"))));
      this.labelURLforFTPDown.Name = "labelURLforFTPDown";
      this.helpProviderCompanion.SetShowHelp(this.labelURLforFTPDown, ((bool)(resources.GetObject("labelURLforFTPDown.ShowHelp"))));
      // 
      // textBoxURLForFTPDown
      // 
      resources.ApplyResources(this.textBoxURLForFTPDown, "textBoxURLForFTPDown");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxURLForFTPDown, ((string)(resources.GetObject("textBoxURLForFTPDown.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxURLForFTPDown, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxURLForFTPDown.HelpNavigator"))));
      this.textBoxURLForFTPDown.Name = "textBoxURLForFTPDown";
      this.helpProviderCompanion.SetShowHelp(this.textBoxURLForFTPDown, ((bool)(resources.GetObject("textBoxURLForFTPDown.ShowHelp"))));
      this.textBoxURLForFTPDown.TextChanged += new global::System.EventHandler(this.textBoxURLForFTPDown_TextChanged);
      // 
      // checkBoxUseDownload
      // 
      resources.ApplyResources(this.checkBoxUseDownload, "checkBoxUseDownload");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseDownload, ((string)(resources.GetObject("checkBoxUseDownload.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseDownload, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseDownload.HelpNavigator"))));
      this.checkBoxUseDownload.Name = "checkBoxUseDownload";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxUseDownload, ((bool)(resources.GetObject("checkBoxUseDownload.ShowHelp"))));
      this.checkBoxUseDownload.CheckedChanged += new global::System.EventHandler(this.checkBoxUseDownload_CheckedChanged);
      // 
      // labelPasswordForFTP
      // 
      resources.ApplyResources(this.labelPasswordForFTP, "labelPasswordForFTP");
      this.labelPasswordForFTP.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelPasswordForFTP, ((string)(resources.GetObject("labelPasswordForFTP.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelPasswordForFTP, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPasswordForFTP.HelpNavigator"))));
      this.labelPasswordForFTP.Name = "labelPasswordForFTP";
      this.helpProviderCompanion.SetShowHelp(this.labelPasswordForFTP, ((bool)(resources.GetObject("labelPasswordForFTP.ShowHelp"))));
      // 
      // textBoxPasswordForFTP
      // 
      resources.ApplyResources(this.textBoxPasswordForFTP, "textBoxPasswordForFTP");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxPasswordForFTP, ((string)(resources.GetObject("textBoxPasswordForFTP.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxPasswordForFTP, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPasswordForFTP.HelpNavigator"))));
      this.textBoxPasswordForFTP.Name = "textBoxPasswordForFTP";
      this.helpProviderCompanion.SetShowHelp(this.textBoxPasswordForFTP, ((bool)(resources.GetObject("textBoxPasswordForFTP.ShowHelp"))));
      // 
      // labelUserForFTP
      // 
      resources.ApplyResources(this.labelUserForFTP, "labelUserForFTP");
      this.labelUserForFTP.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelUserForFTP, ((string)(resources.GetObject("labelUserForFTP.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelUserForFTP, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelUserForFTP.HelpNavigator"))));
      this.labelUserForFTP.Name = "labelUserForFTP";
      this.helpProviderCompanion.SetShowHelp(this.labelUserForFTP, ((bool)(resources.GetObject("labelUserForFTP.ShowHelp"))));
      // 
      // textBoxUserForFTP
      // 
      resources.ApplyResources(this.textBoxUserForFTP, "textBoxUserForFTP");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxUserForFTP, ((string)(resources.GetObject("textBoxUserForFTP.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxUserForFTP, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxUserForFTP.HelpNavigator"))));
      this.textBoxUserForFTP.Name = "textBoxUserForFTP";
      this.helpProviderCompanion.SetShowHelp(this.textBoxUserForFTP, ((bool)(resources.GetObject("textBoxUserForFTP.ShowHelp"))));
      // 
      // labelURLforFTP
      // 
      resources.ApplyResources(this.labelURLforFTP, "labelURLforFTP");
      this.labelURLforFTP.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelURLforFTP, ((string)(resources.GetObject("labelURLforFTP.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelURLforFTP, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelURLforFTP.HelpNavigator"))));
      this.labelURLforFTP.Name = "labelURLforFTP";
      this.helpProviderCompanion.SetShowHelp(this.labelURLforFTP, ((bool)(resources.GetObject("labelURLforFTP.ShowHelp"))));
      // 
      // textBoxURLForFTP
      // 
      resources.ApplyResources(this.textBoxURLForFTP, "textBoxURLForFTP");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxURLForFTP, ((string)(resources.GetObject("textBoxURLForFTP.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxURLForFTP, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxURLForFTP.HelpNavigator"))));
      this.textBoxURLForFTP.Name = "textBoxURLForFTP";
      this.helpProviderCompanion.SetShowHelp(this.textBoxURLForFTP, ((bool)(resources.GetObject("textBoxURLForFTP.ShowHelp"))));
      // 
      // checkBoxUseUpload
      // 
      resources.ApplyResources(this.checkBoxUseUpload, "checkBoxUseUpload");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxUseUpload, ((string)(resources.GetObject("checkBoxUseUpload.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxUseUpload, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseUpload.HelpNavigator"))));
      this.checkBoxUseUpload.Name = "checkBoxUseUpload";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxUseUpload, ((bool)(resources.GetObject("checkBoxUseUpload.ShowHelp"))));
      this.checkBoxUseUpload.CheckedChanged += new global::System.EventHandler(this.checkBoxUseUpload_CheckedChanged);
      // 
      // tabPageCATI
      // 
      this.tabPageCATI.BackColor = global::System.Drawing.SystemColors.Control;
      this.tabPageCATI.Controls.Add(this.radioButtonInvadePDS);
      this.tabPageCATI.Controls.Add(this.radioButtonNativePDS);
      this.tabPageCATI.Controls.Add(this.checkBoxAvailableNotTried);
      this.tabPageCATI.Controls.Add(this.checkBoxPrivateApps);
      this.tabPageCATI.Controls.Add(this.labelRangeDead);
      this.tabPageCATI.Controls.Add(this.labelRangeApp);
      this.tabPageCATI.Controls.Add(this.labelSetRanges);
      this.tabPageCATI.Controls.Add(this.buttonRangeDead);
      this.tabPageCATI.Controls.Add(this.buttonRangeApp);
      this.tabPageCATI.Controls.Add(this.textBoxHours);
      this.tabPageCATI.Controls.Add(this.labelHoursWait);
      this.tabPageCATI.Controls.Add(this.textBoxSecondsWait);
      this.tabPageCATI.Controls.Add(this.labelSecondsWait);
      this.tabPageCATI.Controls.Add(this.checkBoxAvailableSample);
      this.tabPageCATI.Controls.Add(this.checkBoxAvailablePDS);
      this.tabPageCATI.Controls.Add(this.checkBoxAvailableAddSerial);
      this.tabPageCATI.Controls.Add(this.label1);
      this.tabPageCATI.Controls.Add(this.checkBoxInputCallEnd);
      this.tabPageCATI.Controls.Add(this.textBoxDiallerPort);
      this.tabPageCATI.Controls.Add(this.textBoxDiallerAddress);
      this.tabPageCATI.Controls.Add(this.checkBoxPhoneHide);
      this.tabPageCATI.Controls.Add(this.labelDiallerPort);
      this.tabPageCATI.Controls.Add(this.labelDiallerAddress);
      this.tabPageCATI.Controls.Add(this.checkBoxDialler);
      resources.ApplyResources(this.tabPageCATI, "tabPageCATI");
      this.tabPageCATI.Name = "tabPageCATI";
      // 
      // radioButtonInvadePDS
      // 
      resources.ApplyResources(this.radioButtonInvadePDS, "radioButtonInvadePDS");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonInvadePDS, ((string)(resources.GetObject("radioButtonInvadePDS.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonInvadePDS, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonInvadePDS.HelpNavigator"))));
      this.radioButtonInvadePDS.Name = "radioButtonInvadePDS";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonInvadePDS, ((bool)(resources.GetObject("radioButtonInvadePDS.ShowHelp"))));
      this.radioButtonInvadePDS.UseVisualStyleBackColor = true;
      this.radioButtonInvadePDS.CheckedChanged += new global::System.EventHandler(this.radioButtonInvadePDS_CheckedChanged);
      // 
      // radioButtonNativePDS
      // 
      resources.ApplyResources(this.radioButtonNativePDS, "radioButtonNativePDS");
      this.radioButtonNativePDS.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNativePDS, ((string)(resources.GetObject("radioButtonNativePDS.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNativePDS, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonNativePDS.HelpNavigator"))));
      this.radioButtonNativePDS.Name = "radioButtonNativePDS";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonNativePDS, ((bool)(resources.GetObject("radioButtonNativePDS.ShowHelp"))));
      this.radioButtonNativePDS.TabStop = true;
      this.radioButtonNativePDS.UseVisualStyleBackColor = true;
      this.radioButtonNativePDS.CheckedChanged += new global::System.EventHandler(this.radioButtonNativePDS_CheckedChanged);
      // 
      // checkBoxAvailableNotTried
      // 
      resources.ApplyResources(this.checkBoxAvailableNotTried, "checkBoxAvailableNotTried");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailableNotTried, ((string)(resources.GetObject("checkBoxAvailableNotTried.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailableNotTried, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailableNotTried.HelpNavigator"))));
      this.checkBoxAvailableNotTried.Name = "checkBoxAvailableNotTried";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailableNotTried, ((bool)(resources.GetObject("checkBoxAvailableNotTried.ShowHelp"))));
      this.checkBoxAvailableNotTried.CheckedChanged += new global::System.EventHandler(this.checkBoxAvailableNotTried_CheckedChanged);
      // 
      // checkBoxPrivateApps
      // 
      resources.ApplyResources(this.checkBoxPrivateApps, "checkBoxPrivateApps");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPrivateApps, ((string)(resources.GetObject("checkBoxPrivateApps.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPrivateApps, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPrivateApps.HelpNavigator"))));
      this.checkBoxPrivateApps.Name = "checkBoxPrivateApps";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxPrivateApps, ((bool)(resources.GetObject("checkBoxPrivateApps.ShowHelp"))));
      this.checkBoxPrivateApps.CheckedChanged += new global::System.EventHandler(this.checkBoxPrivateApps_CheckedChanged);
      // 
      // labelRangeDead
      // 
      this.labelRangeDead.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelRangeDead, ((string)(resources.GetObject("labelRangeDead.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelRangeDead, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRangeDead.HelpNavigator"))));
      resources.ApplyResources(this.labelRangeDead, "labelRangeDead");
      this.labelRangeDead.Name = "labelRangeDead";
      this.helpProviderCompanion.SetShowHelp(this.labelRangeDead, ((bool)(resources.GetObject("labelRangeDead.ShowHelp"))));
      // 
      // labelRangeApp
      // 
      this.labelRangeApp.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelRangeApp, ((string)(resources.GetObject("labelRangeApp.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelRangeApp, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRangeApp.HelpNavigator"))));
      resources.ApplyResources(this.labelRangeApp, "labelRangeApp");
      this.labelRangeApp.Name = "labelRangeApp";
      this.helpProviderCompanion.SetShowHelp(this.labelRangeApp, ((bool)(resources.GetObject("labelRangeApp.ShowHelp"))));
      // 
      // labelSetRanges
      // 
      resources.ApplyResources(this.labelSetRanges, "labelSetRanges");
      this.labelSetRanges.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSetRanges, ((string)(resources.GetObject("labelSetRanges.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSetRanges, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSetRanges.HelpNavigator"))));
      this.labelSetRanges.Name = "labelSetRanges";
      this.helpProviderCompanion.SetShowHelp(this.labelSetRanges, ((bool)(resources.GetObject("labelSetRanges.ShowHelp"))));
      // 
      // buttonRangeDead
      // 
      resources.ApplyResources(this.buttonRangeDead, "buttonRangeDead");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonRangeDead, ((string)(resources.GetObject("buttonRangeDead.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonRangeDead, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRangeDead.HelpNavigator"))));
      this.buttonRangeDead.Name = "buttonRangeDead";
      this.helpProviderCompanion.SetShowHelp(this.buttonRangeDead, ((bool)(resources.GetObject("buttonRangeDead.ShowHelp"))));
      this.buttonRangeDead.UseVisualStyleBackColor = true;
      this.buttonRangeDead.Click += new global::System.EventHandler(this.buttonRangeDead_Click);
      // 
      // buttonRangeApp
      // 
      resources.ApplyResources(this.buttonRangeApp, "buttonRangeApp");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonRangeApp, ((string)(resources.GetObject("buttonRangeApp.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonRangeApp, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRangeApp.HelpNavigator"))));
      this.buttonRangeApp.Name = "buttonRangeApp";
      this.helpProviderCompanion.SetShowHelp(this.buttonRangeApp, ((bool)(resources.GetObject("buttonRangeApp.ShowHelp"))));
      this.buttonRangeApp.UseVisualStyleBackColor = true;
      this.buttonRangeApp.Click += new global::System.EventHandler(this.buttonRangeApp_Click);
      // 
      // textBoxHours
      // 
      resources.ApplyResources(this.textBoxHours, "textBoxHours");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxHours, ((string)(resources.GetObject("textBoxHours.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxHours, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxHours.HelpNavigator"))));
      this.textBoxHours.Name = "textBoxHours";
      this.helpProviderCompanion.SetShowHelp(this.textBoxHours, ((bool)(resources.GetObject("textBoxHours.ShowHelp"))));
      this.textBoxHours.TextChanged += new global::System.EventHandler(this.textBoxHours_TextChanged);
      // 
      // labelHoursWait
      // 
      resources.ApplyResources(this.labelHoursWait, "labelHoursWait");
      this.labelHoursWait.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelHoursWait, ((string)(resources.GetObject("labelHoursWait.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelHoursWait, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelHoursWait.HelpNavigator"))));
      this.labelHoursWait.Name = "labelHoursWait";
      this.helpProviderCompanion.SetShowHelp(this.labelHoursWait, ((bool)(resources.GetObject("labelHoursWait.ShowHelp"))));
      // 
      // textBoxSecondsWait
      // 
      resources.ApplyResources(this.textBoxSecondsWait, "textBoxSecondsWait");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxSecondsWait, ((string)(resources.GetObject("textBoxSecondsWait.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxSecondsWait, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxSecondsWait.HelpNavigator"))));
      this.textBoxSecondsWait.Name = "textBoxSecondsWait";
      this.helpProviderCompanion.SetShowHelp(this.textBoxSecondsWait, ((bool)(resources.GetObject("textBoxSecondsWait.ShowHelp"))));
      this.textBoxSecondsWait.TextChanged += new global::System.EventHandler(this.textBoxSecondsWait_TextChanged);
      // 
      // labelSecondsWait
      // 
      resources.ApplyResources(this.labelSecondsWait, "labelSecondsWait");
      this.labelSecondsWait.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSecondsWait, ((string)(resources.GetObject("labelSecondsWait.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSecondsWait, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSecondsWait.HelpNavigator"))));
      this.labelSecondsWait.Name = "labelSecondsWait";
      this.helpProviderCompanion.SetShowHelp(this.labelSecondsWait, ((bool)(resources.GetObject("labelSecondsWait.ShowHelp"))));
      // 
      // checkBoxAvailableSample
      // 
      resources.ApplyResources(this.checkBoxAvailableSample, "checkBoxAvailableSample");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailableSample, ((string)(resources.GetObject("checkBoxAvailableSample.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailableSample, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailableSample.HelpNavigator"))));
      this.checkBoxAvailableSample.Name = "checkBoxAvailableSample";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailableSample, ((bool)(resources.GetObject("checkBoxAvailableSample.ShowHelp"))));
      this.checkBoxAvailableSample.CheckedChanged += new global::System.EventHandler(this.checkBoxAvailableSample_CheckedChanged);
      // 
      // checkBoxAvailablePDS
      // 
      resources.ApplyResources(this.checkBoxAvailablePDS, "checkBoxAvailablePDS");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailablePDS, ((string)(resources.GetObject("checkBoxAvailablePDS.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailablePDS, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailablePDS.HelpNavigator"))));
      this.checkBoxAvailablePDS.Name = "checkBoxAvailablePDS";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailablePDS, ((bool)(resources.GetObject("checkBoxAvailablePDS.ShowHelp"))));
      this.checkBoxAvailablePDS.CheckedChanged += new global::System.EventHandler(this.checkBoxAvailablePDS_CheckedChanged);
      // 
      // checkBoxAvailableAddSerial
      // 
      resources.ApplyResources(this.checkBoxAvailableAddSerial, "checkBoxAvailableAddSerial");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAvailableAddSerial, ((string)(resources.GetObject("checkBoxAvailableAddSerial.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAvailableAddSerial, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAvailableAddSerial.HelpNavigator"))));
      this.checkBoxAvailableAddSerial.Name = "checkBoxAvailableAddSerial";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAvailableAddSerial, ((bool)(resources.GetObject("checkBoxAvailableAddSerial.ShowHelp"))));
      this.checkBoxAvailableAddSerial.CheckedChanged += new global::System.EventHandler(this.checkBoxAvailableAddSerial_CheckedChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.helpProviderCompanion.SetHelpKeyword(this.label1, ((string)(resources.GetObject("label1.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label1, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
      this.label1.Name = "label1";
      this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
      // 
      // checkBoxInputCallEnd
      // 
      resources.ApplyResources(this.checkBoxInputCallEnd, "checkBoxInputCallEnd");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxInputCallEnd, ((string)(resources.GetObject("checkBoxInputCallEnd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxInputCallEnd, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxInputCallEnd.HelpNavigator"))));
      this.checkBoxInputCallEnd.Name = "checkBoxInputCallEnd";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxInputCallEnd, ((bool)(resources.GetObject("checkBoxInputCallEnd.ShowHelp"))));
      this.checkBoxInputCallEnd.CheckedChanged += new global::System.EventHandler(this.checkBoxInputCallEnd_CheckedChanged);
      // 
      // textBoxDiallerPort
      // 
      resources.ApplyResources(this.textBoxDiallerPort, "textBoxDiallerPort");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxDiallerPort, ((string)(resources.GetObject("textBoxDiallerPort.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxDiallerPort, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDiallerPort.HelpNavigator"))));
      this.textBoxDiallerPort.Name = "textBoxDiallerPort";
      this.helpProviderCompanion.SetShowHelp(this.textBoxDiallerPort, ((bool)(resources.GetObject("textBoxDiallerPort.ShowHelp"))));
      this.textBoxDiallerPort.TextChanged += new global::System.EventHandler(this.textBoxDiallerPort_TextChanged);
      // 
      // textBoxDiallerAddress
      // 
      resources.ApplyResources(this.textBoxDiallerAddress, "textBoxDiallerAddress");
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxDiallerAddress, ((string)(resources.GetObject("textBoxDiallerAddress.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxDiallerAddress, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDiallerAddress.HelpNavigator"))));
      this.textBoxDiallerAddress.Name = "textBoxDiallerAddress";
      this.helpProviderCompanion.SetShowHelp(this.textBoxDiallerAddress, ((bool)(resources.GetObject("textBoxDiallerAddress.ShowHelp"))));
      this.textBoxDiallerAddress.TextChanged += new global::System.EventHandler(this.textBoxDiallerAddress_TextChanged);
      // 
      // checkBoxPhoneHide
      // 
      resources.ApplyResources(this.checkBoxPhoneHide, "checkBoxPhoneHide");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPhoneHide, ((string)(resources.GetObject("checkBoxPhoneHide.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPhoneHide, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxPhoneHide.HelpNavigator"))));
      this.checkBoxPhoneHide.Name = "checkBoxPhoneHide";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxPhoneHide, ((bool)(resources.GetObject("checkBoxPhoneHide.ShowHelp"))));
      this.checkBoxPhoneHide.CheckedChanged += new global::System.EventHandler(this.checkBoxPhoneHide_CheckedChanged);
      // 
      // labelDiallerPort
      // 
      resources.ApplyResources(this.labelDiallerPort, "labelDiallerPort");
      this.labelDiallerPort.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelDiallerPort, ((string)(resources.GetObject("labelDiallerPort.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelDiallerPort, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDiallerPort.HelpNavigator"))));
      this.labelDiallerPort.Name = "labelDiallerPort";
      this.helpProviderCompanion.SetShowHelp(this.labelDiallerPort, ((bool)(resources.GetObject("labelDiallerPort.ShowHelp"))));
      // 
      // labelDiallerAddress
      // 
      resources.ApplyResources(this.labelDiallerAddress, "labelDiallerAddress");
      this.labelDiallerAddress.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelDiallerAddress, ((string)(resources.GetObject("labelDiallerAddress.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelDiallerAddress, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDiallerAddress.HelpNavigator"))));
      this.labelDiallerAddress.Name = "labelDiallerAddress";
      this.helpProviderCompanion.SetShowHelp(this.labelDiallerAddress, ((bool)(resources.GetObject("labelDiallerAddress.ShowHelp"))));
      // 
      // checkBoxDialler
      // 
      resources.ApplyResources(this.checkBoxDialler, "checkBoxDialler");
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDialler, ((string)(resources.GetObject("checkBoxDialler.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDialler, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxDialler.HelpNavigator"))));
      this.checkBoxDialler.Name = "checkBoxDialler";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxDialler, ((bool)(resources.GetObject("checkBoxDialler.ShowHelp"))));
      this.checkBoxDialler.CheckedChanged += new global::System.EventHandler(this.checkBoxDialler_CheckedChanged);
      // 
      // FormProjectGlobal
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.tabControlGlobal);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.helpProviderCompanion.SetHelpKeyword(this, ((string)(resources.GetObject("$this.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this, ((global::System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MinimizeBox = false;
      this.Name = "FormProjectGlobal";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new global::System.EventHandler(this.FormProjectGlobal_Load);
      this.tabPageTexts.ResumeLayout(false);
      this.tabPageTexts.PerformLayout();
      this.tabPageCards.ResumeLayout(false);
      this.tabPageCards.PerformLayout();
      this.tabPageData.ResumeLayout(false);
      this.tabPageData.PerformLayout();
      this.groupBoxRawStructure.ResumeLayout(false);
      this.groupBoxRawStructure.PerformLayout();
      this.groupBoxRawData.ResumeLayout(false);
      this.groupBoxRawData.PerformLayout();
      this.groupBoxLocations.ResumeLayout(false);
      this.groupBoxLocations.PerformLayout();
      this.tabPageInput.ResumeLayout(false);
      this.tabPageInput.PerformLayout();
      this.tabPageGeneral.ResumeLayout(false);
      this.tabPageGeneral.PerformLayout();
      this.tabControlGlobal.ResumeLayout(false);
      this.tabPageFTP.ResumeLayout(false);
      this.tabPageFTP.PerformLayout();
      this.tabPageCATI.ResumeLayout(false);
      this.tabPageCATI.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
