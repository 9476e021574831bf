/*
 * Lays out a three-tab editor for a variable, its filters and its responses.
 */
namespace VeldaTro.Britenix.Program
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    public partial class UserControlVariable : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Layout stays suspended until every control, event handler and help topic is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlVariable));
            this.userControlFilterVR = new VeldaTro.Britenix.Program.UserControlFilter();
            this.tabPageVariableVariable = new System.Windows.Forms.TabPage();
            this.panelVVBottom = new System.Windows.Forms.Panel();
            this.listViewVariableResponses = new System.Windows.Forms.ListView();
            this.columnHeaderResponse = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderText = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderScore = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderAnalysis = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderDef = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.splitterVV = new System.Windows.Forms.Splitter();
            this.panelVVTop = new System.Windows.Forms.Panel();
            this.checkBoxAllowForward = new System.Windows.Forms.CheckBox();
            this.textBoxDecimalPlaces = new System.Windows.Forms.TextBox();
            this.labelDecimalPlaces = new System.Windows.Forms.Label();
            this.labelLocation = new System.Windows.Forms.Label();
            this.textBoxDataLocation = new System.Windows.Forms.TextBox();
            this.labelWidth = new System.Windows.Forms.Label();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.labelRepeats = new System.Windows.Forms.Label();
            this.textBoxRepeats = new System.Windows.Forms.TextBox();
            this.checkBoxDataLocation = new System.Windows.Forms.CheckBox();
            this.checkBoxIgnoreCase = new System.Windows.Forms.CheckBox();
            this.checkBoxVariableQuota = new System.Windows.Forms.CheckBox();
            this.checkBoxVariableSample = new System.Windows.Forms.CheckBox();
            this.labelVariableName = new System.Windows.Forms.Label();
            this.textBoxVariableName = new System.Windows.Forms.TextBox();
            this.labelVariableResponseType = new System.Windows.Forms.Label();
            this.comboBoxVariableResponseType = new System.Windows.Forms.ComboBox();
            this.labelVariableText = new System.Windows.Forms.Label();
            this.textBoxVariableText = new System.Windows.Forms.TextBox();
            this.tabPageVariableFilters = new System.Windows.Forms.TabPage();
            this.listViewFiltersApplied = new System.Windows.Forms.ListView();
            this.columnHeaderEntryFilter = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderEntryFilterHow = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderEntryFiltertext = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.contextMenuVF = new System.Windows.Forms.ContextMenu();
            this.menuContextVFAdd = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuContextVFSelectAll = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuContextVFCut = new System.Windows.Forms.MenuItem();
            this.menuContextVFCopy = new System.Windows.Forms.MenuItem();
            this.menuContextVFPaste = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuContextVFDelete = new System.Windows.Forms.MenuItem();
            this.splitterVF = new System.Windows.Forms.Splitter();
            this.panelVFBaseText = new System.Windows.Forms.Panel();
            this.labelBaseText = new System.Windows.Forms.Label();
            this.textBoxBaseText = new System.Windows.Forms.TextBox();
            this.toolBarFiltersApplied = new System.Windows.Forms.ToolBar();
            this.toolBarAFSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFQuestion = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFNotQuestion = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFSelectAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFCut = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarAFSep4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAFPaste = new System.Windows.Forms.ToolBarButton();
            this.imageListFiltersApplied = new System.Windows.Forms.ImageList(this.components);
            this.tabPageVariableResponses = new System.Windows.Forms.TabPage();
            this.listViewVariableResponsesFull = new System.Windows.Forms.ListView();
            this.columnHeaderQRResp = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderQRText = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderQRScore = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderQRAnalysis = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderQRDef = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.contextMenuVR = new System.Windows.Forms.ContextMenu();
            this.menuContextVRInsertBefore = new System.Windows.Forms.MenuItem();
            this.menuContextVRInsertAfter = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuContextVRSelectAll = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuContextVRCut = new System.Windows.Forms.MenuItem();
            this.menuContextVRCopy = new System.Windows.Forms.MenuItem();
            this.menuContextVRDelete = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuContextVRPasteBefore = new System.Windows.Forms.MenuItem();
            this.menuContextVRPasteAfter = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.splitterVR = new System.Windows.Forms.Splitter();
            this.panelVRDefinition = new System.Windows.Forms.Panel();
            this.toolBarVariableResponses = new System.Windows.Forms.ToolBar();
            this.toolBarButtonVRSepB = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRAdd = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep0 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRIns = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRInsBefore = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRReverse = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSelectAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRCut = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRPaste = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep6 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRMoveUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRMoveDown = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRSep7 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRFirst = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRPrevious = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRNext = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVRLast = new System.Windows.Forms.ToolBarButton();
            this.imageListToolResponses = new System.Windows.Forms.ImageList(this.components);
            this.tabControlVariable = new System.Windows.Forms.TabControl();
            this.imageListTabVariable = new System.Windows.Forms.ImageList(this.components);
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.tabPageVariableVariable.SuspendLayout();
            this.panelVVBottom.SuspendLayout();
            this.panelVVTop.SuspendLayout();
            this.tabPageVariableFilters.SuspendLayout();
            this.panelVFBaseText.SuspendLayout();
            this.tabPageVariableResponses.SuspendLayout();
            this.panelVRDefinition.SuspendLayout();
            this.tabControlVariable.SuspendLayout();
            this.SuspendLayout();
            // 
            // userControlFilterVR
            // 
            this.userControlFilterVR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlFilterVR.Location = new System.Drawing.Point(0, 0);
            this.userControlFilterVR.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.userControlFilterVR.Name = "userControlFilterVR";
            this.userControlFilterVR.Size = new System.Drawing.Size(520, 169);
            this.userControlFilterVR.TabIndex = 0;
            // 
            // tabPageVariableVariable
            // 
            this.tabPageVariableVariable.Controls.Add(this.panelVVBottom);
            this.tabPageVariableVariable.Controls.Add(this.splitterVV);
            this.tabPageVariableVariable.Controls.Add(this.panelVVTop);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageVariableVariable, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageVariableVariable, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageVariableVariable.ImageIndex = 3;
            this.tabPageVariableVariable.Location = new System.Drawing.Point(4, 25);
            this.tabPageVariableVariable.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPageVariableVariable.Name = "tabPageVariableVariable";
            this.helpProviderCompanion.SetShowHelp(this.tabPageVariableVariable, true);
            this.tabPageVariableVariable.Size = new System.Drawing.Size(520, 296);
            this.tabPageVariableVariable.TabIndex = 0;
            this.tabPageVariableVariable.Text = "Variable";
            this.tabPageVariableVariable.ToolTipText = "Variable and basic information";
            // 
            // panelVVBottom
            // 
            this.panelVVBottom.Controls.Add(this.listViewVariableResponses);
            this.panelVVBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.panelVVBottom, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.panelVVBottom, System.Windows.Forms.HelpNavigator.Topic);
            this.panelVVBottom.Location = new System.Drawing.Point(0, 154);
            this.panelVVBottom.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelVVBottom.Name = "panelVVBottom";
            this.helpProviderCompanion.SetShowHelp(this.panelVVBottom, true);
            this.panelVVBottom.Size = new System.Drawing.Size(520, 142);
            this.panelVVBottom.TabIndex = 2;
            // 
            // listViewVariableResponses
            // 
            this.listViewVariableResponses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeaderResponse,
                        this.columnHeaderText,
                        this.columnHeaderScore,
                        this.columnHeaderAnalysis,
                        this.columnHeaderDef});
            this.listViewVariableResponses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewVariableResponses.FullRowSelect = true;
            this.listViewVariableResponses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewVariableResponses, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewVariableResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewVariableResponses.HideSelection = false;
            this.listViewVariableResponses.Location = new System.Drawing.Point(0, 0);
            this.listViewVariableResponses.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewVariableResponses.MultiSelect = false;
            this.listViewVariableResponses.Name = "listViewVariableResponses";
            this.helpProviderCompanion.SetShowHelp(this.listViewVariableResponses, true);
            this.listViewVariableResponses.Size = new System.Drawing.Size(520, 142);
            this.listViewVariableResponses.TabIndex = 3;
            this.listViewVariableResponses.UseCompatibleStateImageBehavior = false;
            this.listViewVariableResponses.View = System.Windows.Forms.View.Details;
            this.listViewVariableResponses.SelectedIndexChanged += new System.EventHandler(this.listViewVariableResponses_SelectedIndexChanged);
            // 
            // columnHeaderResponse
            // 
            this.columnHeaderResponse.Text = "Response";
            this.columnHeaderResponse.Width = 94;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Response text";
            this.columnHeaderText.Width = 201;
            // 
            // columnHeaderScore
            // 
            this.columnHeaderScore.Text = "Score";
            // 
            // columnHeaderAnalysis
            // 
            this.columnHeaderAnalysis.Text = "Analysis";
            this.columnHeaderAnalysis.Width = 70;
            // 
            // columnHeaderDef
            // 
            this.columnHeaderDef.Text = "Logic definition";
            this.columnHeaderDef.Width = 200;
            // 
            // splitterVV
            // 
            this.splitterVV.BackColor = System.Drawing.SystemColors.Control;
            this.splitterVV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterVV.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpProviderCompanion.SetHelpKeyword(this.splitterVV, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.splitterVV, System.Windows.Forms.HelpNavigator.Topic);
            this.splitterVV.Location = new System.Drawing.Point(0, 150);
            this.splitterVV.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitterVV.Name = "splitterVV";
            this.helpProviderCompanion.SetShowHelp(this.splitterVV, true);
            this.splitterVV.Size = new System.Drawing.Size(520, 4);
            this.splitterVV.TabIndex = 1;
            this.splitterVV.TabStop = false;
            // 
            // panelVVTop
            // 
            this.panelVVTop.Controls.Add(this.checkBoxAllowForward);
            this.panelVVTop.Controls.Add(this.textBoxDecimalPlaces);
            this.panelVVTop.Controls.Add(this.labelDecimalPlaces);
            this.panelVVTop.Controls.Add(this.labelLocation);
            this.panelVVTop.Controls.Add(this.textBoxDataLocation);
            this.panelVVTop.Controls.Add(this.labelWidth);
            this.panelVVTop.Controls.Add(this.textBoxWidth);
            this.panelVVTop.Controls.Add(this.labelRepeats);
            this.panelVVTop.Controls.Add(this.textBoxRepeats);
            this.panelVVTop.Controls.Add(this.checkBoxDataLocation);
            this.panelVVTop.Controls.Add(this.checkBoxIgnoreCase);
            this.panelVVTop.Controls.Add(this.checkBoxVariableQuota);
            this.panelVVTop.Controls.Add(this.checkBoxVariableSample);
            this.panelVVTop.Controls.Add(this.labelVariableName);
            this.panelVVTop.Controls.Add(this.textBoxVariableName);
            this.panelVVTop.Controls.Add(this.labelVariableResponseType);
            this.panelVVTop.Controls.Add(this.comboBoxVariableResponseType);
            this.panelVVTop.Controls.Add(this.labelVariableText);
            this.panelVVTop.Controls.Add(this.textBoxVariableText);
            this.panelVVTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpProviderCompanion.SetHelpKeyword(this.panelVVTop, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.panelVVTop, System.Windows.Forms.HelpNavigator.Topic);
            this.panelVVTop.Location = new System.Drawing.Point(0, 0);
            this.panelVVTop.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelVVTop.Name = "panelVVTop";
            this.helpProviderCompanion.SetShowHelp(this.panelVVTop, true);
            this.panelVVTop.Size = new System.Drawing.Size(520, 150);
            this.panelVVTop.TabIndex = 0;
            // 
            // checkBoxAllowForward
            // 
            this.checkBoxAllowForward.AutoSize = true;
            this.checkBoxAllowForward.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAllowForward, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAllowForward, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxAllowForward.Location = new System.Drawing.Point(289, 41);
            this.checkBoxAllowForward.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxAllowForward.Name = "checkBoxAllowForward";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxAllowForward, true);
            this.checkBoxAllowForward.Size = new System.Drawing.Size(148, 18);
            this.checkBoxAllowForward.TabIndex = 22;
            this.checkBoxAllowForward.Text = "Allow forward references";
            this.checkBoxAllowForward.CheckedChanged += new System.EventHandler(this.checkBoxAllowForward_CheckedChanged);
            // 
            // textBoxDecimalPlaces
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxDecimalPlaces, "Context_Help/Entry_details/entry_details_question.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxDecimalPlaces, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxDecimalPlaces.Location = new System.Drawing.Point(231, 65);
            this.textBoxDecimalPlaces.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxDecimalPlaces.Name = "textBoxDecimalPlaces";
            this.helpProviderCompanion.SetShowHelp(this.textBoxDecimalPlaces, true);
            this.textBoxDecimalPlaces.Size = new System.Drawing.Size(35, 20);
            this.textBoxDecimalPlaces.TabIndex = 20;
            this.textBoxDecimalPlaces.Visible = false;
            this.textBoxDecimalPlaces.TextChanged += new System.EventHandler(this.textBoxDecimalPlaces_TextChanged);
            // 
            // labelDecimalPlaces
            // 
            this.labelDecimalPlaces.AutoSize = true;
            this.labelDecimalPlaces.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelDecimalPlaces, "Context_Help/Entry_details/entry_details_question.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelDecimalPlaces, System.Windows.Forms.HelpNavigator.Topic);
            this.labelDecimalPlaces.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelDecimalPlaces.Location = new System.Drawing.Point(276, 67);
            this.labelDecimalPlaces.Name = "labelDecimalPlaces";
            this.helpProviderCompanion.SetShowHelp(this.labelDecimalPlaces, true);
            this.labelDecimalPlaces.Size = new System.Drawing.Size(79, 13);
            this.labelDecimalPlaces.TabIndex = 21;
            this.labelDecimalPlaces.Text = "Decimal places";
            this.labelDecimalPlaces.Visible = false;
            // 
            // labelLocation
            // 
            this.labelLocation.AutoSize = true;
            this.labelLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelLocation, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelLocation, System.Windows.Forms.HelpNavigator.Topic);
            this.labelLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelLocation.Location = new System.Drawing.Point(435, 67);
            this.labelLocation.Name = "labelLocation";
            this.helpProviderCompanion.SetShowHelp(this.labelLocation, true);
            this.labelLocation.Size = new System.Drawing.Size(66, 13);
            this.labelLocation.TabIndex = 12;
            this.labelLocation.Text = "First location";
            // 
            // textBoxDataLocation
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxDataLocation, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxDataLocation, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxDataLocation.Location = new System.Drawing.Point(384, 64);
            this.textBoxDataLocation.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxDataLocation.Name = "textBoxDataLocation";
            this.helpProviderCompanion.SetShowHelp(this.textBoxDataLocation, true);
            this.textBoxDataLocation.Size = new System.Drawing.Size(49, 20);
            this.textBoxDataLocation.TabIndex = 13;
            this.textBoxDataLocation.TextChanged += new System.EventHandler(this.textBoxDataLocation_TextChanged);
            // 
            // labelWidth
            // 
            this.labelWidth.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelWidth, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelWidth, System.Windows.Forms.HelpNavigator.Topic);
            this.labelWidth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelWidth.Location = new System.Drawing.Point(131, 67);
            this.labelWidth.Name = "labelWidth";
            this.helpProviderCompanion.SetShowHelp(this.labelWidth, true);
            this.labelWidth.Size = new System.Drawing.Size(41, 14);
            this.labelWidth.TabIndex = 8;
            this.labelWidth.Text = "Width";
            this.labelWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxWidth
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxWidth, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxWidth, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxWidth.Location = new System.Drawing.Point(177, 65);
            this.textBoxWidth.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxWidth.Name = "textBoxWidth";
            this.helpProviderCompanion.SetShowHelp(this.textBoxWidth, true);
            this.textBoxWidth.Size = new System.Drawing.Size(37, 20);
            this.textBoxWidth.TabIndex = 9;
            this.textBoxWidth.TextChanged += new System.EventHandler(this.textBoxWidth_TextChanged);
            // 
            // labelRepeats
            // 
            this.labelRepeats.AutoSize = true;
            this.labelRepeats.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelRepeats, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelRepeats, System.Windows.Forms.HelpNavigator.Topic);
            this.labelRepeats.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelRepeats.Location = new System.Drawing.Point(255, 67);
            this.labelRepeats.Name = "labelRepeats";
            this.helpProviderCompanion.SetShowHelp(this.labelRepeats, true);
            this.labelRepeats.Size = new System.Drawing.Size(117, 13);
            this.labelRepeats.TabIndex = 11;
            this.labelRepeats.Text = "Max responses allowed";
            // 
            // textBoxRepeats
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxRepeats, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxRepeats, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxRepeats.Location = new System.Drawing.Point(219, 65);
            this.textBoxRepeats.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxRepeats.Name = "textBoxRepeats";
            this.helpProviderCompanion.SetShowHelp(this.textBoxRepeats, true);
            this.textBoxRepeats.Size = new System.Drawing.Size(35, 20);
            this.textBoxRepeats.TabIndex = 10;
            this.textBoxRepeats.TextChanged += new System.EventHandler(this.textBoxRepeats_TextChanged);
            // 
            // checkBoxDataLocation
            // 
            this.checkBoxDataLocation.AutoSize = true;
            this.checkBoxDataLocation.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxDataLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDataLocation, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDataLocation, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxDataLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxDataLocation.Location = new System.Drawing.Point(31, 64);
            this.checkBoxDataLocation.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxDataLocation.Name = "checkBoxDataLocation";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxDataLocation, true);
            this.checkBoxDataLocation.Size = new System.Drawing.Size(92, 18);
            this.checkBoxDataLocation.TabIndex = 7;
            this.checkBoxDataLocation.Text = "&Store in data";
            this.checkBoxDataLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxDataLocation.CheckedChanged += new System.EventHandler(this.checkBoxDataLocation_CheckedChanged);
            // 
            // checkBoxIgnoreCase
            // 
            this.checkBoxIgnoreCase.AutoSize = true;
            this.checkBoxIgnoreCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreCase, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreCase, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxIgnoreCase.Location = new System.Drawing.Point(48, 41);
            this.checkBoxIgnoreCase.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxIgnoreCase.Name = "checkBoxIgnoreCase";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreCase, true);
            this.checkBoxIgnoreCase.Size = new System.Drawing.Size(204, 18);
            this.checkBoxIgnoreCase.TabIndex = 6;
            this.checkBoxIgnoreCase.Text = "&Ignore case when testing characters";
            this.checkBoxIgnoreCase.CheckedChanged += new System.EventHandler(this.checkBoxIgnoreCase_CheckedChanged);
            // 
            // checkBoxVariableQuota
            // 
            this.checkBoxVariableQuota.AutoSize = true;
            this.checkBoxVariableQuota.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxVariableQuota, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxVariableQuota, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxVariableQuota.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxVariableQuota.Location = new System.Drawing.Point(414, 24);
            this.checkBoxVariableQuota.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxVariableQuota.Name = "checkBoxVariableQuota";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxVariableQuota, true);
            this.checkBoxVariableQuota.Size = new System.Drawing.Size(87, 18);
            this.checkBoxVariableQuota.TabIndex = 5;
            this.checkBoxVariableQuota.Text = "Quota entry";
            this.checkBoxVariableQuota.CheckedChanged += new System.EventHandler(this.checkBoxVariableQuota_CheckedChanged);
            // 
            // checkBoxVariableSample
            // 
            this.checkBoxVariableSample.AutoSize = true;
            this.checkBoxVariableSample.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxVariableSample, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxVariableSample, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxVariableSample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxVariableSample.Location = new System.Drawing.Point(414, 4);
            this.checkBoxVariableSample.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBoxVariableSample.Name = "checkBoxVariableSample";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxVariableSample, true);
            this.checkBoxVariableSample.Size = new System.Drawing.Size(93, 18);
            this.checkBoxVariableSample.TabIndex = 4;
            this.checkBoxVariableSample.Text = "Sample point";
            this.checkBoxVariableSample.CheckedChanged += new System.EventHandler(this.checkBoxVariableSample_CheckedChanged);
            // 
            // labelVariableName
            // 
            this.labelVariableName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelVariableName, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelVariableName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelVariableName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelVariableName.Location = new System.Drawing.Point(3, 12);
            this.labelVariableName.Name = "labelVariableName";
            this.helpProviderCompanion.SetShowHelp(this.labelVariableName, true);
            this.labelVariableName.Size = new System.Drawing.Size(39, 14);
            this.labelVariableName.TabIndex = 0;
            this.labelVariableName.Text = "Name";
            this.labelVariableName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxVariableName
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxVariableName, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxVariableName, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxVariableName.Location = new System.Drawing.Point(48, 10);
            this.textBoxVariableName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxVariableName.Name = "textBoxVariableName";
            this.helpProviderCompanion.SetShowHelp(this.textBoxVariableName, true);
            this.textBoxVariableName.Size = new System.Drawing.Size(103, 20);
            this.textBoxVariableName.TabIndex = 1;
            this.textBoxVariableName.TextChanged += new System.EventHandler(this.textBoxVariableName_TextChanged);
            // 
            // labelVariableResponseType
            // 
            this.labelVariableResponseType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelVariableResponseType, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelVariableResponseType, System.Windows.Forms.HelpNavigator.Topic);
            this.labelVariableResponseType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelVariableResponseType.Location = new System.Drawing.Point(156, 12);
            this.labelVariableResponseType.Name = "labelVariableResponseType";
            this.helpProviderCompanion.SetShowHelp(this.labelVariableResponseType, true);
            this.labelVariableResponseType.Size = new System.Drawing.Size(35, 14);
            this.labelVariableResponseType.TabIndex = 2;
            this.labelVariableResponseType.Text = "Type";
            this.labelVariableResponseType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxVariableResponseType
            // 
            this.comboBoxVariableResponseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxVariableResponseType, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxVariableResponseType, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxVariableResponseType.ItemHeight = 13;
            this.comboBoxVariableResponseType.Items.AddRange(new object[] {
                        "Single-coded response only",
                        "Multi-coded responses allowed",
                        "Integer (whole number)",
                        "Floating point (weight number)",
                        "Character text"});
            this.comboBoxVariableResponseType.Location = new System.Drawing.Point(196, 10);
            this.comboBoxVariableResponseType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboBoxVariableResponseType.MaxDropDownItems = 9;
            this.comboBoxVariableResponseType.Name = "comboBoxVariableResponseType";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxVariableResponseType, true);
            this.comboBoxVariableResponseType.Size = new System.Drawing.Size(187, 21);
            this.comboBoxVariableResponseType.TabIndex = 3;
            this.comboBoxVariableResponseType.SelectedIndexChanged += new System.EventHandler(this.comboBoxVariableResponseType_SelectedIndexChanged);
            // 
            // labelVariableText
            // 
            this.labelVariableText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelVariableText, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelVariableText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelVariableText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelVariableText.Location = new System.Drawing.Point(3, 89);
            this.labelVariableText.Name = "labelVariableText";
            this.helpProviderCompanion.SetShowHelp(this.labelVariableText, true);
            this.labelVariableText.Size = new System.Drawing.Size(42, 14);
            this.labelVariableText.TabIndex = 14;
            this.labelVariableText.Text = "Text";
            this.labelVariableText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxVariableText
            // 
            this.textBoxVariableText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxVariableText, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxVariableText, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxVariableText.Location = new System.Drawing.Point(48, 90);
            this.textBoxVariableText.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxVariableText.Multiline = true;
            this.textBoxVariableText.Name = "textBoxVariableText";
            this.helpProviderCompanion.SetShowHelp(this.textBoxVariableText, true);
            this.textBoxVariableText.Size = new System.Drawing.Size(467, 54);
            this.textBoxVariableText.TabIndex = 15;
            this.textBoxVariableText.TextChanged += new System.EventHandler(this.textBoxVariableText_TextChanged);
            // 
            // tabPageVariableFilters
            // 
            this.tabPageVariableFilters.Controls.Add(this.listViewFiltersApplied);
            this.tabPageVariableFilters.Controls.Add(this.splitterVF);
            this.tabPageVariableFilters.Controls.Add(this.panelVFBaseText);
            this.tabPageVariableFilters.Controls.Add(this.toolBarFiltersApplied);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageVariableFilters, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageVariableFilters, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageVariableFilters.ImageIndex = 0;
            this.tabPageVariableFilters.Location = new System.Drawing.Point(4, 25);
            this.tabPageVariableFilters.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPageVariableFilters.Name = "tabPageVariableFilters";
            this.helpProviderCompanion.SetShowHelp(this.tabPageVariableFilters, true);
            this.tabPageVariableFilters.Size = new System.Drawing.Size(520, 296);
            this.tabPageVariableFilters.TabIndex = 2;
            this.tabPageVariableFilters.Text = "Filters";
            this.tabPageVariableFilters.ToolTipText = "Filters applied to the variable";
            this.tabPageVariableFilters.Visible = false;
            // 
            // listViewFiltersApplied
            // 
            this.listViewFiltersApplied.AllowColumnReorder = true;
            this.listViewFiltersApplied.AllowDrop = true;
            this.listViewFiltersApplied.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeaderEntryFilter,
                        this.columnHeaderEntryFilterHow,
                        this.columnHeaderEntryFiltertext});
            this.listViewFiltersApplied.ContextMenu = this.contextMenuVF;
            this.listViewFiltersApplied.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewFiltersApplied.GridLines = true;
            this.listViewFiltersApplied.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewFiltersApplied, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewFiltersApplied, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewFiltersApplied.HideSelection = false;
            this.listViewFiltersApplied.Location = new System.Drawing.Point(0, 28);
            this.listViewFiltersApplied.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewFiltersApplied.Name = "listViewFiltersApplied";
            this.helpProviderCompanion.SetShowHelp(this.listViewFiltersApplied, true);
            this.listViewFiltersApplied.Size = new System.Drawing.Size(520, 162);
            this.listViewFiltersApplied.TabIndex = 4;
            this.listViewFiltersApplied.UseCompatibleStateImageBehavior = false;
            this.listViewFiltersApplied.View = System.Windows.Forms.View.Details;
            this.listViewFiltersApplied.SelectedIndexChanged += new System.EventHandler(this.listViewFiltersApplied_SelectedIndexChanged);
            // 
            // columnHeaderEntryFilter
            // 
            this.columnHeaderEntryFilter.Text = "Filter applied";
            this.columnHeaderEntryFilter.Width = 120;
            // 
            // columnHeaderEntryFilterHow
            // 
            this.columnHeaderEntryFilterHow.Text = "How applied";
            this.columnHeaderEntryFilterHow.Width = 120;
            // 
            // columnHeaderEntryFiltertext
            // 
            this.columnHeaderEntryFiltertext.Text = "Filter text";
            this.columnHeaderEntryFiltertext.Width = 405;
            // 
            // contextMenuVF
            // 
            this.contextMenuVF.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuContextVFAdd,
                        this.menuItem5,
                        this.menuContextVFSelectAll,
                        this.menuItem2,
                        this.menuContextVFCut,
                        this.menuContextVFCopy,
                        this.menuContextVFPaste,
                        this.menuItem9,
                        this.menuContextVFDelete});
            // 
            // menuContextVFAdd
            // 
            this.menuContextVFAdd.Index = 0;
            this.menuContextVFAdd.Text = "&Filter add";
            this.menuContextVFAdd.Click += new System.EventHandler(this.menuContextVFAdd_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 1;
            this.menuItem5.Text = "-";
            // 
            // menuContextVFSelectAll
            // 
            this.menuContextVFSelectAll.Index = 2;
            this.menuContextVFSelectAll.Text = "&Select all";
            this.menuContextVFSelectAll.Click += new System.EventHandler(this.menuContextVFSelectAll_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 3;
            this.menuItem2.Text = "-";
            // 
            // menuContextVFCut
            // 
            this.menuContextVFCut.Index = 4;
            this.menuContextVFCut.Text = "Cu&t";
            this.menuContextVFCut.Click += new System.EventHandler(this.menuContextVFCut_Click);
            // 
            // menuContextVFCopy
            // 
            this.menuContextVFCopy.Index = 5;
            this.menuContextVFCopy.Text = "&Copy";
            this.menuContextVFCopy.Click += new System.EventHandler(this.menuContextVFCopy_Click);
            // 
            // menuContextVFPaste
            // 
            this.menuContextVFPaste.Index = 6;
            this.menuContextVFPaste.Text = "&Paste";
            this.menuContextVFPaste.Click += new System.EventHandler(this.menuContextVFPaste_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 7;
            this.menuItem9.Text = "-";
            // 
            // menuContextVFDelete
            // 
            this.menuContextVFDelete.Index = 8;
            this.menuContextVFDelete.Text = "&Delete";
            this.menuContextVFDelete.Click += new System.EventHandler(this.menuContextVFDelete_Click);
            // 
            // splitterVF
            // 
            this.splitterVF.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProviderCompanion.SetHelpKeyword(this.splitterVF, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.splitterVF, System.Windows.Forms.HelpNavigator.Topic);
            this.splitterVF.Location = new System.Drawing.Point(0, 190);
            this.splitterVF.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitterVF.Name = "splitterVF";
            this.helpProviderCompanion.SetShowHelp(this.splitterVF, true);
            this.splitterVF.Size = new System.Drawing.Size(520, 2);
            this.splitterVF.TabIndex = 2;
            this.splitterVF.TabStop = false;
            // 
            // panelVFBaseText
            // 
            this.panelVFBaseText.Controls.Add(this.labelBaseText);
            this.panelVFBaseText.Controls.Add(this.textBoxBaseText);
            this.panelVFBaseText.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProviderCompanion.SetHelpKeyword(this.panelVFBaseText, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.panelVFBaseText, System.Windows.Forms.HelpNavigator.Topic);
            this.panelVFBaseText.Location = new System.Drawing.Point(0, 192);
            this.panelVFBaseText.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelVFBaseText.Name = "panelVFBaseText";
            this.helpProviderCompanion.SetShowHelp(this.panelVFBaseText, true);
            this.panelVFBaseText.Size = new System.Drawing.Size(520, 104);
            this.panelVFBaseText.TabIndex = 1;
            // 
            // labelBaseText
            // 
            this.labelBaseText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelBaseText.AutoSize = true;
            this.labelBaseText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelBaseText, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelBaseText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelBaseText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelBaseText.Location = new System.Drawing.Point(6, 6);
            this.labelBaseText.Name = "labelBaseText";
            this.helpProviderCompanion.SetShowHelp(this.labelBaseText, true);
            this.labelBaseText.Size = new System.Drawing.Size(51, 13);
            this.labelBaseText.TabIndex = 0;
            this.labelBaseText.Text = "Base text";
            this.labelBaseText.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // textBoxBaseText
            // 
            this.textBoxBaseText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxBaseText, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxBaseText, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxBaseText.Location = new System.Drawing.Point(6, 32);
            this.textBoxBaseText.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBoxBaseText.Multiline = true;
            this.textBoxBaseText.Name = "textBoxBaseText";
            this.helpProviderCompanion.SetShowHelp(this.textBoxBaseText, true);
            this.textBoxBaseText.Size = new System.Drawing.Size(510, 66);
            this.textBoxBaseText.TabIndex = 1;
            this.textBoxBaseText.TextChanged += new System.EventHandler(this.textBoxBaseText_TextChanged);
            // 
            // toolBarFiltersApplied
            // 
            this.toolBarFiltersApplied.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarFiltersApplied.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.toolBarAFSep1,
                        this.toolBarButtonAFQuestion,
                        this.toolBarButtonAFNotQuestion,
                        this.toolBarButtonAFSep3,
                        this.toolBarButtonAFSelectAll,
                        this.toolBarButtonAFSep2,
                        this.toolBarButtonAFCut,
                        this.toolBarButtonAFCopy,
                        this.toolBarAFSep4,
                        this.toolBarButtonAFPaste});
            this.toolBarFiltersApplied.ButtonSize = new System.Drawing.Size(23, 22);
            this.toolBarFiltersApplied.DropDownArrows = true;
            this.helpProviderCompanion.SetHelpKeyword(this.toolBarFiltersApplied, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.toolBarFiltersApplied, System.Windows.Forms.HelpNavigator.Topic);
            this.toolBarFiltersApplied.ImageList = this.imageListFiltersApplied;
            this.toolBarFiltersApplied.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBarFiltersApplied.Location = new System.Drawing.Point(0, 0);
            this.toolBarFiltersApplied.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.toolBarFiltersApplied.Name = "toolBarFiltersApplied";
            this.helpProviderCompanion.SetShowHelp(this.toolBarFiltersApplied, true);
            this.toolBarFiltersApplied.ShowToolTips = true;
            this.toolBarFiltersApplied.Size = new System.Drawing.Size(520, 28);
            this.toolBarFiltersApplied.TabIndex = 0;
            this.toolBarFiltersApplied.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFiltersApplied_ButtonClick);
            // 
            // toolBarAFSep1
            // 
            this.toolBarAFSep1.Name = "toolBarAFSep1";
            this.toolBarAFSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonAFQuestion
            // 
            this.toolBarButtonAFQuestion.ImageIndex = 1;
            this.toolBarButtonAFQuestion.Name = "toolBarButtonAFQuestion";
            this.toolBarButtonAFQuestion.ToolTipText = "Apply a filter to the whole entry";
            // 
            // toolBarButtonAFNotQuestion
            // 
            this.toolBarButtonAFNotQuestion.ImageIndex = 2;
            this.toolBarButtonAFNotQuestion.Name = "toolBarButtonAFNotQuestion";
            this.toolBarButtonAFNotQuestion.ToolTipText = "Apply negative (NOT) a filter to the whole entry";
            // 
            // toolBarButtonAFSep3
            // 
            this.toolBarButtonAFSep3.Name = "toolBarButtonAFSep3";
            this.toolBarButtonAFSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonAFSelectAll
            // 
            this.toolBarButtonAFSelectAll.ImageIndex = 3;
            this.toolBarButtonAFSelectAll.Name = "toolBarButtonAFSelectAll";
            this.toolBarButtonAFSelectAll.ToolTipText = "Select all the filter applications";
            // 
            // toolBarButtonAFSep2
            // 
            this.toolBarButtonAFSep2.Name = "toolBarButtonAFSep2";
            this.toolBarButtonAFSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonAFCut
            // 
            this.toolBarButtonAFCut.ImageIndex = 4;
            this.toolBarButtonAFCut.Name = "toolBarButtonAFCut";
            this.toolBarButtonAFCut.ToolTipText = "Cut selected filter application to clipboard";
            // 
            // toolBarButtonAFCopy
            // 
            this.toolBarButtonAFCopy.ImageIndex = 5;
            this.toolBarButtonAFCopy.Name = "toolBarButtonAFCopy";
            this.toolBarButtonAFCopy.ToolTipText = "Copy selected filter application to clipboard";
            // 
            // toolBarAFSep4
            // 
            this.toolBarAFSep4.Name = "toolBarAFSep4";
            this.toolBarAFSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonAFPaste
            // 
            this.toolBarButtonAFPaste.ImageIndex = 6;
            this.toolBarButtonAFPaste.Name = "toolBarButtonAFPaste";
            this.toolBarButtonAFPaste.ToolTipText = "Paste filter applications from clipboard";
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
            // 
            // tabPageVariableResponses
            // 
            this.tabPageVariableResponses.Controls.Add(this.listViewVariableResponsesFull);
            this.tabPageVariableResponses.Controls.Add(this.splitterVR);
            this.tabPageVariableResponses.Controls.Add(this.panelVRDefinition);
            this.tabPageVariableResponses.Controls.Add(this.toolBarVariableResponses);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageVariableResponses, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageVariableResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageVariableResponses.ImageIndex = 0;
            this.tabPageVariableResponses.Location = new System.Drawing.Point(4, 25);
            this.tabPageVariableResponses.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPageVariableResponses.Name = "tabPageVariableResponses";
            this.helpProviderCompanion.SetShowHelp(this.tabPageVariableResponses, true);
            this.tabPageVariableResponses.Size = new System.Drawing.Size(520, 296);
            this.tabPageVariableResponses.TabIndex = 3;
            this.tabPageVariableResponses.Text = "Responses";
            this.tabPageVariableResponses.ToolTipText = "Full vr list";
            this.tabPageVariableResponses.Visible = false;
            // 
            // listViewVariableResponsesFull
            // 
            this.listViewVariableResponsesFull.AllowColumnReorder = true;
            this.listViewVariableResponsesFull.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeaderQRResp,
                        this.columnHeaderQRText,
                        this.columnHeaderQRScore,
                        this.columnHeaderQRAnalysis,
                        this.columnHeaderQRDef});
            this.listViewVariableResponsesFull.ContextMenu = this.contextMenuVR;
            this.listViewVariableResponsesFull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewVariableResponsesFull.GridLines = true;
            this.listViewVariableResponsesFull.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewVariableResponsesFull, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewVariableResponsesFull, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewVariableResponsesFull.HideSelection = false;
            this.listViewVariableResponsesFull.Location = new System.Drawing.Point(0, 28);
            this.listViewVariableResponsesFull.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listViewVariableResponsesFull.Name = "listViewVariableResponsesFull";
            this.helpProviderCompanion.SetShowHelp(this.listViewVariableResponsesFull, true);
            this.listViewVariableResponsesFull.Size = new System.Drawing.Size(520, 97);
            this.listViewVariableResponsesFull.TabIndex = 4;
            this.listViewVariableResponsesFull.UseCompatibleStateImageBehavior = false;
            this.listViewVariableResponsesFull.View = System.Windows.Forms.View.Details;
            this.listViewVariableResponsesFull.SelectedIndexChanged += new System.EventHandler(this.listViewVariableResponsesFull_SelectedIndexChanged);
            // 
            // columnHeaderQRResp
            // 
            this.columnHeaderQRResp.Text = "Response";
            this.columnHeaderQRResp.Width = 80;
            // 
            // columnHeaderQRText
            // 
            this.columnHeaderQRText.Text = "Response text";
            this.columnHeaderQRText.Width = 220;
            // 
            // columnHeaderQRScore
            // 
            this.columnHeaderQRScore.Text = "Score";
            // 
            // columnHeaderQRAnalysis
            // 
            this.columnHeaderQRAnalysis.Text = "Analysis";
            this.columnHeaderQRAnalysis.Width = 70;
            // 
            // columnHeaderQRDef
            // 
            this.columnHeaderQRDef.Text = "Logic definition";
            this.columnHeaderQRDef.Width = 220;
            // 
            // contextMenuVR
            // 
            this.contextMenuVR.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuContextVRInsertBefore,
                        this.menuContextVRInsertAfter,
                        this.menuItem4,
                        this.menuContextVRSelectAll,
                        this.menuItem7,
                        this.menuContextVRCut,
                        this.menuContextVRCopy,
                        this.menuContextVRDelete,
                        this.menuItem6,
                        this.menuContextVRPasteBefore,
                        this.menuContextVRPasteAfter,
                        this.menuItem1});
            // 
            // menuContextVRInsertBefore
            // 
            this.menuContextVRInsertBefore.Index = 0;
            this.menuContextVRInsertBefore.Text = "Insert a response &before";
            this.menuContextVRInsertBefore.Click += new System.EventHandler(this.menuContextVRInsertBefore_Click);
            // 
            // menuContextVRInsertAfter
            // 
            this.menuContextVRInsertAfter.Index = 1;
            this.menuContextVRInsertAfter.Text = "&Insert a response after";
            this.menuContextVRInsertAfter.Click += new System.EventHandler(this.menuContextVRInsertAfter_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "-";
            // 
            // menuContextVRSelectAll
            // 
            this.menuContextVRSelectAll.Index = 3;
            this.menuContextVRSelectAll.Text = "&Select all";
            this.menuContextVRSelectAll.Click += new System.EventHandler(this.menuContextVRSelectAll_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 4;
            this.menuItem7.Text = "-";
            // 
            // menuContextVRCut
            // 
            this.menuContextVRCut.Index = 5;
            this.menuContextVRCut.Text = "Cu&t";
            this.menuContextVRCut.Click += new System.EventHandler(this.menuContextVRCut_Click);
            // 
            // menuContextVRCopy
            // 
            this.menuContextVRCopy.Index = 6;
            this.menuContextVRCopy.Text = "&Copy";
            this.menuContextVRCopy.Click += new System.EventHandler(this.menuContextVRCopy_Click);
            // 
            // menuContextVRDelete
            // 
            this.menuContextVRDelete.Index = 7;
            this.menuContextVRDelete.Text = "&Delete";
            this.menuContextVRDelete.Click += new System.EventHandler(this.menuContextVRDelete_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 8;
            this.menuItem6.Text = "-";
            // 
            // menuContextVRPasteBefore
            // 
            this.menuContextVRPasteBefore.Index = 9;
            this.menuContextVRPasteBefore.Text = "Paste before";
            this.menuContextVRPasteBefore.Click += new System.EventHandler(this.menuContextVRPasteBefore_Click);
            // 
            // menuContextVRPasteAfter
            // 
            this.menuContextVRPasteAfter.Index = 10;
            this.menuContextVRPasteAfter.Text = "&Paste after";
            this.menuContextVRPasteAfter.Click += new System.EventHandler(this.menuContextVRPasteAfter_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 11;
            this.menuItem1.Text = "-";
            // 
            // splitterVR
            // 
            this.splitterVR.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProviderCompanion.SetHelpKeyword(this.splitterVR, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.splitterVR, System.Windows.Forms.HelpNavigator.Topic);
            this.splitterVR.Location = new System.Drawing.Point(0, 125);
            this.splitterVR.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitterVR.Name = "splitterVR";
            this.helpProviderCompanion.SetShowHelp(this.splitterVR, true);
            this.splitterVR.Size = new System.Drawing.Size(520, 2);
            this.splitterVR.TabIndex = 2;
            this.splitterVR.TabStop = false;
            // 
            // panelVRDefinition
            // 
            this.panelVRDefinition.Controls.Add(this.userControlFilterVR);
            this.panelVRDefinition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProviderCompanion.SetHelpKeyword(this.panelVRDefinition, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.panelVRDefinition, System.Windows.Forms.HelpNavigator.Topic);
            this.panelVRDefinition.Location = new System.Drawing.Point(0, 127);
            this.panelVRDefinition.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelVRDefinition.Name = "panelVRDefinition";
            this.helpProviderCompanion.SetShowHelp(this.panelVRDefinition, true);
            this.panelVRDefinition.Size = new System.Drawing.Size(520, 169);
            this.panelVRDefinition.TabIndex = 1;
            // 
            // toolBarVariableResponses
            // 
            this.toolBarVariableResponses.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarVariableResponses.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.toolBarButtonVRSepB,
                        this.toolBarButtonVRAdd,
                        this.toolBarButtonVRSep0,
                        this.toolBarButtonVRIns,
                        this.toolBarButtonVRInsBefore,
                        this.toolBarButtonVRSep1,
                        this.toolBarButtonVRReverse,
                        this.toolBarButtonVRSep3,
                        this.toolBarButtonVRSelectAll,
                        this.toolBarButtonVRSep4,
                        this.toolBarButtonVRCut,
                        this.toolBarButtonVRCopy,
                        this.toolBarButtonVRSep5,
                        this.toolBarButtonVRPaste,
                        this.toolBarButtonVRSep6,
                        this.toolBarButtonVRMoveUp,
                        this.toolBarButtonVRMoveDown,
                        this.toolBarButtonVRSep7,
                        this.toolBarButtonVRFirst,
                        this.toolBarButtonVRPrevious,
                        this.toolBarButtonVRNext,
                        this.toolBarButtonVRLast});
            this.toolBarVariableResponses.ButtonSize = new System.Drawing.Size(23, 22);
            this.toolBarVariableResponses.DropDownArrows = true;
            this.helpProviderCompanion.SetHelpKeyword(this.toolBarVariableResponses, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.toolBarVariableResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.toolBarVariableResponses.ImageList = this.imageListToolResponses;
            this.toolBarVariableResponses.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBarVariableResponses.Location = new System.Drawing.Point(0, 0);
            this.toolBarVariableResponses.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.toolBarVariableResponses.Name = "toolBarVariableResponses";
            this.helpProviderCompanion.SetShowHelp(this.toolBarVariableResponses, true);
            this.toolBarVariableResponses.ShowToolTips = true;
            this.toolBarVariableResponses.Size = new System.Drawing.Size(520, 28);
            this.toolBarVariableResponses.TabIndex = 0;
            this.toolBarVariableResponses.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarVariableResponses_ButtonClick);
            // 
            // toolBarButtonVRSepB
            // 
            this.toolBarButtonVRSepB.Name = "toolBarButtonVRSepB";
            this.toolBarButtonVRSepB.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRAdd
            // 
            this.toolBarButtonVRAdd.ImageIndex = 0;
            this.toolBarButtonVRAdd.Name = "toolBarButtonVRAdd";
            this.toolBarButtonVRAdd.Tag = "Add";
            this.toolBarButtonVRAdd.ToolTipText = "Add responses after response with focus";
            // 
            // toolBarButtonVRSep0
            // 
            this.toolBarButtonVRSep0.Name = "toolBarButtonVRSep0";
            this.toolBarButtonVRSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRIns
            // 
            this.toolBarButtonVRIns.ImageIndex = 1;
            this.toolBarButtonVRIns.Name = "toolBarButtonVRIns";
            this.toolBarButtonVRIns.ToolTipText = "Insert new response after response with focus";
            // 
            // toolBarButtonVRInsBefore
            // 
            this.toolBarButtonVRInsBefore.ImageIndex = 2;
            this.toolBarButtonVRInsBefore.Name = "toolBarButtonVRInsBefore";
            this.toolBarButtonVRInsBefore.ToolTipText = "Insert new response before response with focus";
            // 
            // toolBarButtonVRSep1
            // 
            this.toolBarButtonVRSep1.Name = "toolBarButtonVRSep1";
            this.toolBarButtonVRSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRReverse
            // 
            this.toolBarButtonVRReverse.ImageIndex = 3;
            this.toolBarButtonVRReverse.Name = "toolBarButtonVRReverse";
            this.toolBarButtonVRReverse.ToolTipText = "Reverse the selected responses";
            // 
            // toolBarButtonVRSep3
            // 
            this.toolBarButtonVRSep3.Name = "toolBarButtonVRSep3";
            this.toolBarButtonVRSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRSelectAll
            // 
            this.toolBarButtonVRSelectAll.ImageIndex = 4;
            this.toolBarButtonVRSelectAll.Name = "toolBarButtonVRSelectAll";
            this.toolBarButtonVRSelectAll.ToolTipText = "Select all responses";
            // 
            // toolBarButtonVRSep4
            // 
            this.toolBarButtonVRSep4.Name = "toolBarButtonVRSep4";
            this.toolBarButtonVRSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRCut
            // 
            this.toolBarButtonVRCut.ImageIndex = 5;
            this.toolBarButtonVRCut.Name = "toolBarButtonVRCut";
            this.toolBarButtonVRCut.ToolTipText = "Cut selected responses to clipboard";
            // 
            // toolBarButtonVRCopy
            // 
            this.toolBarButtonVRCopy.ImageIndex = 6;
            this.toolBarButtonVRCopy.Name = "toolBarButtonVRCopy";
            this.toolBarButtonVRCopy.ToolTipText = "Copy selected responses to the clipboard";
            // 
            // toolBarButtonVRSep5
            // 
            this.toolBarButtonVRSep5.Name = "toolBarButtonVRSep5";
            this.toolBarButtonVRSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRPaste
            // 
            this.toolBarButtonVRPaste.ImageIndex = 7;
            this.toolBarButtonVRPaste.Name = "toolBarButtonVRPaste";
            this.toolBarButtonVRPaste.ToolTipText = "Paste responses from the clipboard after the response with focus";
            // 
            // toolBarButtonVRSep6
            // 
            this.toolBarButtonVRSep6.Name = "toolBarButtonVRSep6";
            this.toolBarButtonVRSep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRMoveUp
            // 
            this.toolBarButtonVRMoveUp.ImageIndex = 12;
            this.toolBarButtonVRMoveUp.Name = "toolBarButtonVRMoveUp";
            this.toolBarButtonVRMoveUp.ToolTipText = "Move selected responses up the list";
            // 
            // toolBarButtonVRMoveDown
            // 
            this.toolBarButtonVRMoveDown.ImageIndex = 13;
            this.toolBarButtonVRMoveDown.Name = "toolBarButtonVRMoveDown";
            this.toolBarButtonVRMoveDown.ToolTipText = "Move selected responses down the list";
            // 
            // toolBarButtonVRSep7
            // 
            this.toolBarButtonVRSep7.Name = "toolBarButtonVRSep7";
            this.toolBarButtonVRSep7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonVRFirst
            // 
            this.toolBarButtonVRFirst.ImageIndex = 8;
            this.toolBarButtonVRFirst.Name = "toolBarButtonVRFirst";
            this.toolBarButtonVRFirst.ToolTipText = "Select first response";
            // 
            // toolBarButtonVRPrevious
            // 
            this.toolBarButtonVRPrevious.ImageIndex = 9;
            this.toolBarButtonVRPrevious.Name = "toolBarButtonVRPrevious";
            this.toolBarButtonVRPrevious.ToolTipText = "Select the previous response";
            // 
            // toolBarButtonVRNext
            // 
            this.toolBarButtonVRNext.ImageIndex = 10;
            this.toolBarButtonVRNext.Name = "toolBarButtonVRNext";
            this.toolBarButtonVRNext.ToolTipText = "Select the next response";
            // 
            // toolBarButtonVRLast
            // 
            this.toolBarButtonVRLast.ImageIndex = 11;
            this.toolBarButtonVRLast.Name = "toolBarButtonVRLast";
            this.toolBarButtonVRLast.ToolTipText = "Select last response";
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
            this.imageListToolResponses.Images.SetKeyName(12, "MoveUp.ico");
            this.imageListToolResponses.Images.SetKeyName(13, "MoveDown.ico");
            // 
            // tabControlVariable
            // 
            this.tabControlVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlVariable.Controls.Add(this.tabPageVariableVariable);
            this.tabControlVariable.Controls.Add(this.tabPageVariableFilters);
            this.tabControlVariable.Controls.Add(this.tabPageVariableResponses);
            this.helpProviderCompanion.SetHelpKeyword(this.tabControlVariable, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabControlVariable, System.Windows.Forms.HelpNavigator.Topic);
            this.tabControlVariable.ImageList = this.imageListTabVariable;
            this.tabControlVariable.ItemSize = new System.Drawing.Size(94, 21);
            this.tabControlVariable.Location = new System.Drawing.Point(0, 0);
            this.tabControlVariable.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabControlVariable.Name = "tabControlVariable";
            this.tabControlVariable.SelectedIndex = 0;
            this.helpProviderCompanion.SetShowHelp(this.tabControlVariable, true);
            this.tabControlVariable.ShowToolTips = true;
            this.tabControlVariable.Size = new System.Drawing.Size(528, 325);
            this.tabControlVariable.TabIndex = 0;
            this.tabControlVariable.SelectedIndexChanged += new System.EventHandler(this.tabControlVariable_SelectedIndexChanged);
            // 
            // imageListTabVariable
            // 
            this.imageListTabVariable.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabVariable.ImageStream")));
            this.imageListTabVariable.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabVariable.Images.SetKeyName(0, "");
            this.imageListTabVariable.Images.SetKeyName(1, "");
            this.imageListTabVariable.Images.SetKeyName(2, "");
            this.imageListTabVariable.Images.SetKeyName(3, "");
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // UserControlVariable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlVariable);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/Entry_details/entry_details_variable.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "UserControlVariable";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(528, 325);
            this.Load += new System.EventHandler(this.UserControlVariable_Load);
            this.tabPageVariableVariable.ResumeLayout(false);
            this.panelVVBottom.ResumeLayout(false);
            this.panelVVTop.ResumeLayout(false);
            this.panelVVTop.PerformLayout();
            this.tabPageVariableFilters.ResumeLayout(false);
            this.tabPageVariableFilters.PerformLayout();
            this.panelVFBaseText.ResumeLayout(false);
            this.panelVFBaseText.PerformLayout();
            this.tabPageVariableResponses.ResumeLayout(false);
            this.tabPageVariableResponses.PerformLayout();
            this.panelVRDefinition.ResumeLayout(false);
            this.tabControlVariable.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
