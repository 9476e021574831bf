namespace VeldaTro.Britenix.Program
{
    partial class FormWeightTargets
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWeightTargets));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listViewWeight = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderResponse = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTarget = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.radioButtonAllZero = new System.Windows.Forms.RadioButton();
            this.radioButtonKeep = new System.Windows.Forms.RadioButton();
            this.radioButtonTarget = new System.Windows.Forms.RadioButton();
            this.radioButtonIgnore = new System.Windows.Forms.RadioButton();
            this.groupBoxTarget = new System.Windows.Forms.GroupBox();
            this.labelPriority = new System.Windows.Forms.Label();
            this.textBoxPriority = new System.Windows.Forms.TextBox();
            this.checkBoxMaxEfficiency = new System.Windows.Forms.CheckBox();
            this.checkBoxBase = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPercent = new System.Windows.Forms.TextBox();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.radioButtonUnweighted = new System.Windows.Forms.RadioButton();
            this.radioButtonPercent = new System.Windows.Forms.RadioButton();
            this.radioButtonValue = new System.Windows.Forms.RadioButton();
            this.menuStripTargets = new System.Windows.Forms.MenuStrip();
            this.entriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.includeAnotheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromTheListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.abandonChangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.targetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelTotalValue = new System.Windows.Forms.Label();
            this.labelTotalPercentage = new System.Windows.Forms.Label();
            this.labelTotalSelected = new System.Windows.Forms.Label();
            this.radioButtonFixed = new System.Windows.Forms.RadioButton();
            this.textBoxFixed = new System.Windows.Forms.TextBox();
            this.groupBoxTarget.SuspendLayout();
            this.menuStripTargets.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(602, 473);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(128, 32);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(602, 425);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(128, 32);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // listViewWeight
            // 
            this.listViewWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewWeight.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderResponse,
            this.columnHeaderType,
            this.columnHeaderTarget,
            this.columnHeaderText});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewWeight, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewWeight, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewWeight.HideSelection = false;
            this.listViewWeight.Location = new System.Drawing.Point(0, 31);
            this.listViewWeight.Name = "listViewWeight";
            this.helpProviderCompanion.SetShowHelp(this.listViewWeight, true);
            this.listViewWeight.Size = new System.Drawing.Size(444, 443);
            this.listViewWeight.TabIndex = 1;
            this.listViewWeight.UseCompatibleStateImageBehavior = false;
            this.listViewWeight.View = System.Windows.Forms.View.Details;
            this.listViewWeight.SelectedIndexChanged += new System.EventHandler(this.listViewWeight_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 100;
            // 
            // columnHeaderResponse
            // 
            this.columnHeaderResponse.Text = "Response";
            this.columnHeaderResponse.Width = 64;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 123;
            // 
            // columnHeaderTarget
            // 
            this.columnHeaderTarget.Text = "Target";
            this.columnHeaderTarget.Width = 101;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Text";
            this.columnHeaderText.Width = 300;
            // 
            // radioButtonAllZero
            // 
            this.radioButtonAllZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonAllZero.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAllZero, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAllZero, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonAllZero.Location = new System.Drawing.Point(469, 104);
            this.radioButtonAllZero.Name = "radioButtonAllZero";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAllZero, true);
            this.radioButtonAllZero.Size = new System.Drawing.Size(247, 21);
            this.radioButtonAllZero.TabIndex = 7;
            this.radioButtonAllZero.TabStop = true;
            this.radioButtonAllZero.Text = "Zero weights";
            this.radioButtonAllZero.UseVisualStyleBackColor = true;
            this.radioButtonAllZero.CheckedChanged += new System.EventHandler(this.radioButtonAllZero_CheckedChanged);
            // 
            // radioButtonKeep
            // 
            this.radioButtonKeep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonKeep.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonKeep, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonKeep, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonKeep.Location = new System.Drawing.Point(469, 76);
            this.radioButtonKeep.Name = "radioButtonKeep";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonKeep, true);
            this.radioButtonKeep.Size = new System.Drawing.Size(247, 21);
            this.radioButtonKeep.TabIndex = 6;
            this.radioButtonKeep.TabStop = true;
            this.radioButtonKeep.Text = "Keep existing weights";
            this.radioButtonKeep.UseVisualStyleBackColor = true;
            this.radioButtonKeep.CheckedChanged += new System.EventHandler(this.radioButtonKeep_CheckedChanged);
            // 
            // radioButtonTarget
            // 
            this.radioButtonTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonTarget.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTarget, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTarget, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonTarget.Location = new System.Drawing.Point(469, 160);
            this.radioButtonTarget.Name = "radioButtonTarget";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonTarget, true);
            this.radioButtonTarget.Size = new System.Drawing.Size(247, 21);
            this.radioButtonTarget.TabIndex = 8;
            this.radioButtonTarget.TabStop = true;
            this.radioButtonTarget.Text = "Target";
            this.radioButtonTarget.UseVisualStyleBackColor = true;
            this.radioButtonTarget.CheckedChanged += new System.EventHandler(this.radioButtonTarget_CheckedChanged);
            // 
            // radioButtonIgnore
            // 
            this.radioButtonIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonIgnore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonIgnore, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonIgnore, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonIgnore.Location = new System.Drawing.Point(469, 48);
            this.radioButtonIgnore.Name = "radioButtonIgnore";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonIgnore, true);
            this.radioButtonIgnore.Size = new System.Drawing.Size(247, 21);
            this.radioButtonIgnore.TabIndex = 5;
            this.radioButtonIgnore.TabStop = true;
            this.radioButtonIgnore.Text = "Ignore";
            this.radioButtonIgnore.UseVisualStyleBackColor = true;
            this.radioButtonIgnore.CheckedChanged += new System.EventHandler(this.radioButtonIgnore_CheckedChanged);
            // 
            // groupBoxTarget
            // 
            this.groupBoxTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTarget.Controls.Add(this.labelPriority);
            this.groupBoxTarget.Controls.Add(this.textBoxPriority);
            this.groupBoxTarget.Controls.Add(this.checkBoxMaxEfficiency);
            this.groupBoxTarget.Controls.Add(this.checkBoxBase);
            this.groupBoxTarget.Controls.Add(this.label2);
            this.groupBoxTarget.Controls.Add(this.textBoxPercent);
            this.groupBoxTarget.Controls.Add(this.textBoxValue);
            this.groupBoxTarget.Controls.Add(this.radioButtonUnweighted);
            this.groupBoxTarget.Controls.Add(this.radioButtonPercent);
            this.groupBoxTarget.Controls.Add(this.radioButtonValue);
            this.groupBoxTarget.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.groupBoxTarget, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.groupBoxTarget, System.Windows.Forms.HelpNavigator.Topic);
            this.groupBoxTarget.Location = new System.Drawing.Point(450, 187);
            this.groupBoxTarget.Name = "groupBoxTarget";
            this.helpProviderCompanion.SetShowHelp(this.groupBoxTarget, true);
            this.groupBoxTarget.Size = new System.Drawing.Size(280, 223);
            this.groupBoxTarget.TabIndex = 9;
            this.groupBoxTarget.TabStop = false;
            this.groupBoxTarget.Text = "Details for target";
            // 
            // labelPriority
            // 
            this.labelPriority.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.labelPriority, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelPriority, System.Windows.Forms.HelpNavigator.Topic);
            this.labelPriority.Location = new System.Drawing.Point(7, 197);
            this.labelPriority.Name = "labelPriority";
            this.helpProviderCompanion.SetShowHelp(this.labelPriority, true);
            this.labelPriority.Size = new System.Drawing.Size(202, 17);
            this.labelPriority.TabIndex = 8;
            this.labelPriority.Text = "Efficiency priority";
            this.labelPriority.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxPriority
            // 
            this.textBoxPriority.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxPriority, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxPriority, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxPriority.Location = new System.Drawing.Point(218, 194);
            this.textBoxPriority.Name = "textBoxPriority";
            this.helpProviderCompanion.SetShowHelp(this.textBoxPriority, true);
            this.textBoxPriority.Size = new System.Drawing.Size(54, 22);
            this.textBoxPriority.TabIndex = 9;
            this.textBoxPriority.TextChanged += new System.EventHandler(this.textBoxPriority_TextChanged);
            // 
            // checkBoxMaxEfficiency
            // 
            this.checkBoxMaxEfficiency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxMaxEfficiency.AutoSize = true;
            this.checkBoxMaxEfficiency.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMaxEfficiency, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMaxEfficiency, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxMaxEfficiency.Location = new System.Drawing.Point(24, 167);
            this.checkBoxMaxEfficiency.Name = "checkBoxMaxEfficiency";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxMaxEfficiency, true);
            this.checkBoxMaxEfficiency.Size = new System.Drawing.Size(248, 21);
            this.checkBoxMaxEfficiency.TabIndex = 7;
            this.checkBoxMaxEfficiency.Text = "Maximum efficiency (use with care)";
            this.checkBoxMaxEfficiency.ThreeState = true;
            this.checkBoxMaxEfficiency.UseVisualStyleBackColor = true;
            this.checkBoxMaxEfficiency.CheckedChanged += new System.EventHandler(this.checkBoxMaxEfficiency_CheckedChanged);
            // 
            // checkBoxBase
            // 
            this.checkBoxBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxBase.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxBase, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxBase, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxBase.Location = new System.Drawing.Point(60, 93);
            this.checkBoxBase.Name = "checkBoxBase";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxBase, true);
            this.checkBoxBase.Size = new System.Drawing.Size(190, 21);
            this.checkBoxBase.TabIndex = 5;
            this.checkBoxBase.Text = "Percentage of entry base";
            this.checkBoxBase.ThreeState = true;
            this.checkBoxBase.UseVisualStyleBackColor = true;
            this.checkBoxBase.CheckedChanged += new System.EventHandler(this.checkBoxBase_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, "Context_Help/weight_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label2, System.Windows.Forms.HelpNavigator.Topic);
            this.label2.Location = new System.Drawing.Point(251, 65);
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, true);
            this.label2.Size = new System.Drawing.Size(20, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "%";
            // 
            // textBoxPercent
            // 
            this.textBoxPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxPercent, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxPercent, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxPercent.Location = new System.Drawing.Point(171, 62);
            this.textBoxPercent.Name = "textBoxPercent";
            this.helpProviderCompanion.SetShowHelp(this.textBoxPercent, true);
            this.textBoxPercent.Size = new System.Drawing.Size(78, 22);
            this.textBoxPercent.TabIndex = 3;
            this.textBoxPercent.TextChanged += new System.EventHandler(this.textBoxPercent_TextChanged);
            // 
            // textBoxValue
            // 
            this.textBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxValue, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxValue, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxValue.Location = new System.Drawing.Point(171, 25);
            this.textBoxValue.Name = "textBoxValue";
            this.helpProviderCompanion.SetShowHelp(this.textBoxValue, true);
            this.textBoxValue.Size = new System.Drawing.Size(100, 22);
            this.textBoxValue.TabIndex = 1;
            this.textBoxValue.TextChanged += new System.EventHandler(this.textBoxValue_TextChanged);
            // 
            // radioButtonUnweighted
            // 
            this.radioButtonUnweighted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonUnweighted.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonUnweighted, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonUnweighted, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonUnweighted.Location = new System.Drawing.Point(19, 122);
            this.radioButtonUnweighted.Name = "radioButtonUnweighted";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonUnweighted, true);
            this.radioButtonUnweighted.Size = new System.Drawing.Size(121, 21);
            this.radioButtonUnweighted.TabIndex = 6;
            this.radioButtonUnweighted.TabStop = true;
            this.radioButtonUnweighted.Text = "As unweighted";
            this.radioButtonUnweighted.UseVisualStyleBackColor = true;
            this.radioButtonUnweighted.CheckedChanged += new System.EventHandler(this.radioButtonUnweighted_CheckedChanged);
            // 
            // radioButtonPercent
            // 
            this.radioButtonPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonPercent.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPercent, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPercent, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonPercent.Location = new System.Drawing.Point(19, 62);
            this.radioButtonPercent.Name = "radioButtonPercent";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonPercent, true);
            this.radioButtonPercent.Size = new System.Drawing.Size(102, 21);
            this.radioButtonPercent.TabIndex = 2;
            this.radioButtonPercent.TabStop = true;
            this.radioButtonPercent.Text = "Percentage";
            this.radioButtonPercent.UseVisualStyleBackColor = true;
            this.radioButtonPercent.CheckedChanged += new System.EventHandler(this.radioButtonPercent_CheckedChanged);
            // 
            // radioButtonValue
            // 
            this.radioButtonValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonValue.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonValue, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonValue, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonValue.Location = new System.Drawing.Point(19, 25);
            this.radioButtonValue.Name = "radioButtonValue";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonValue, true);
            this.radioButtonValue.Size = new System.Drawing.Size(65, 21);
            this.radioButtonValue.TabIndex = 0;
            this.radioButtonValue.TabStop = true;
            this.radioButtonValue.Text = "Value";
            this.radioButtonValue.UseVisualStyleBackColor = true;
            this.radioButtonValue.CheckedChanged += new System.EventHandler(this.radioButtonValue_CheckedChanged);
            // 
            // menuStripTargets
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.menuStripTargets, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.menuStripTargets, System.Windows.Forms.HelpNavigator.Topic);
            this.menuStripTargets.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripTargets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.entriesToolStripMenuItem,
            this.targetsToolStripMenuItem});
            this.menuStripTargets.Location = new System.Drawing.Point(0, 0);
            this.menuStripTargets.Name = "menuStripTargets";
            this.helpProviderCompanion.SetShowHelp(this.menuStripTargets, true);
            this.menuStripTargets.Size = new System.Drawing.Size(742, 28);
            this.menuStripTargets.TabIndex = 0;
            this.menuStripTargets.Text = "menuStrip1";
            // 
            // entriesToolStripMenuItem
            // 
            this.entriesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.includeAnotheToolStripMenuItem,
            this.removeFromTheListToolStripMenuItem,
            this.toolStripSeparator1,
            this.abandonChangesToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.entriesToolStripMenuItem.Name = "entriesToolStripMenuItem";
            this.entriesToolStripMenuItem.Size = new System.Drawing.Size(65, 24);
            this.entriesToolStripMenuItem.Text = "&Entries";
            // 
            // includeAnotheToolStripMenuItem
            // 
            this.includeAnotheToolStripMenuItem.Name = "includeAnotheToolStripMenuItem";
            this.includeAnotheToolStripMenuItem.Size = new System.Drawing.Size(281, 26);
            this.includeAnotheToolStripMenuItem.Text = "&Add an entry to the list";
            this.includeAnotheToolStripMenuItem.Click += new System.EventHandler(this.includeAnotheToolStripMenuItem_Click);
            // 
            // removeFromTheListToolStripMenuItem
            // 
            this.removeFromTheListToolStripMenuItem.Name = "removeFromTheListToolStripMenuItem";
            this.removeFromTheListToolStripMenuItem.Size = new System.Drawing.Size(281, 26);
            this.removeFromTheListToolStripMenuItem.Text = "&Remove selected from the list";
            this.removeFromTheListToolStripMenuItem.Click += new System.EventHandler(this.removeAnEntryFromTheListToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(278, 6);
            // 
            // abandonChangesToolStripMenuItem
            // 
            this.abandonChangesToolStripMenuItem.Name = "abandonChangesToolStripMenuItem";
            this.abandonChangesToolStripMenuItem.Size = new System.Drawing.Size(281, 26);
            this.abandonChangesToolStripMenuItem.Text = "Abandon changes made";
            this.abandonChangesToolStripMenuItem.Click += new System.EventHandler(this.abandonChangesToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(278, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(281, 26);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // targetsToolStripMenuItem
            // 
            this.targetsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteToolStripMenuItem});
            this.targetsToolStripMenuItem.Name = "targetsToolStripMenuItem";
            this.targetsToolStripMenuItem.Size = new System.Drawing.Size(68, 24);
            this.targetsToolStripMenuItem.Text = "&Targets";
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(118, 26);
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // labelTotalValue
            // 
            this.labelTotalValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTotalValue.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalValue, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalValue, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTotalValue.Location = new System.Drawing.Point(143, 488);
            this.labelTotalValue.Name = "labelTotalValue";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalValue, true);
            this.labelTotalValue.Size = new System.Drawing.Size(28, 17);
            this.labelTotalValue.TabIndex = 3;
            this.labelTotalValue.Text = "     ";
            this.labelTotalValue.Visible = false;
            // 
            // labelTotalPercentage
            // 
            this.labelTotalPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTotalPercentage.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalPercentage, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalPercentage, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTotalPercentage.Location = new System.Drawing.Point(327, 488);
            this.labelTotalPercentage.Name = "labelTotalPercentage";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalPercentage, true);
            this.labelTotalPercentage.Size = new System.Drawing.Size(28, 17);
            this.labelTotalPercentage.TabIndex = 4;
            this.labelTotalPercentage.Text = "     ";
            this.labelTotalPercentage.Visible = false;
            // 
            // labelTotalSelected
            // 
            this.labelTotalSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTotalSelected.AutoSize = true;
            this.labelTotalSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalSelected, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTotalSelected.Location = new System.Drawing.Point(11, 488);
            this.labelTotalSelected.Name = "labelTotalSelected";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalSelected, true);
            this.labelTotalSelected.Size = new System.Drawing.Size(28, 17);
            this.labelTotalSelected.TabIndex = 2;
            this.labelTotalSelected.Text = "     ";
            this.labelTotalSelected.Visible = false;
            // 
            // radioButtonFixed
            // 
            this.radioButtonFixed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonFixed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonFixed, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonFixed, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonFixed.Location = new System.Drawing.Point(469, 132);
            this.radioButtonFixed.Name = "radioButtonFixed";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonFixed, true);
            this.radioButtonFixed.Size = new System.Drawing.Size(135, 21);
            this.radioButtonFixed.TabIndex = 12;
            this.radioButtonFixed.TabStop = true;
            this.radioButtonFixed.Text = "Fixed weights";
            this.radioButtonFixed.UseVisualStyleBackColor = true;
            this.radioButtonFixed.CheckedChanged += new System.EventHandler(this.radioButtonFixed_CheckedChanged);
            // 
            // textBoxFixed
            // 
            this.textBoxFixed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxFixed, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxFixed, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxFixed.Location = new System.Drawing.Point(622, 131);
            this.textBoxFixed.Name = "textBoxFixed";
            this.helpProviderCompanion.SetShowHelp(this.textBoxFixed, true);
            this.textBoxFixed.Size = new System.Drawing.Size(100, 22);
            this.textBoxFixed.TabIndex = 13;
            this.textBoxFixed.TextChanged += new System.EventHandler(this.textBoxFixed_TextChanged);
            // 
            // FormWeightTargets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 517);
            this.Controls.Add(this.textBoxFixed);
            this.Controls.Add(this.radioButtonFixed);
            this.Controls.Add(this.labelTotalSelected);
            this.Controls.Add(this.labelTotalPercentage);
            this.Controls.Add(this.labelTotalValue);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxTarget);
            this.Controls.Add(this.radioButtonAllZero);
            this.Controls.Add(this.radioButtonKeep);
            this.Controls.Add(this.radioButtonTarget);
            this.Controls.Add(this.radioButtonIgnore);
            this.Controls.Add(this.listViewWeight);
            this.Controls.Add(this.menuStripTargets);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/weight_targets.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormWeightTargets";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Weight targets";
            this.Load += new System.EventHandler(this.FormWeightTargets_Load);
            this.groupBoxTarget.ResumeLayout(false);
            this.groupBoxTarget.PerformLayout();
            this.menuStripTargets.ResumeLayout(false);
            this.menuStripTargets.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.ListView listViewWeight;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderResponse;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderTarget;
        private System.Windows.Forms.ColumnHeader columnHeaderText;
        private System.Windows.Forms.RadioButton radioButtonAllZero;
        private System.Windows.Forms.RadioButton radioButtonKeep;
        private System.Windows.Forms.RadioButton radioButtonTarget;
        private System.Windows.Forms.RadioButton radioButtonIgnore;
        private System.Windows.Forms.GroupBox groupBoxTarget;
        private System.Windows.Forms.RadioButton radioButtonPercent;
        private System.Windows.Forms.RadioButton radioButtonValue;
        private System.Windows.Forms.RadioButton radioButtonUnweighted;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxPercent;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.CheckBox checkBoxBase;
        private System.Windows.Forms.CheckBox checkBoxMaxEfficiency;
        private System.Windows.Forms.Label labelPriority;
        private System.Windows.Forms.TextBox textBoxPriority;
        private System.Windows.Forms.ToolStripMenuItem entriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem includeAnotheToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeFromTheListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStripTargets;
        private System.Windows.Forms.ToolStripMenuItem abandonChangesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelTotalValue;
        private System.Windows.Forms.Label labelTotalPercentage;
        private System.Windows.Forms.ToolStripMenuItem targetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.Label labelTotalSelected;
        private System.Windows.Forms.RadioButton radioButtonFixed;
        private System.Windows.Forms.TextBox textBoxFixed;
    }
}
