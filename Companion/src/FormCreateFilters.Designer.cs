using System.Drawing;
using System.Windows.Forms;
using System;

namespace VeldaTro.Britenix.Program
{
    partial class FormCreateFilters

    // FormCreateFilters creates filter entries from a response or responses
    // in a Response Target Question _qve.
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateFilters));
            this.labelFromEntry = new System.Windows.Forms.Label();
            this.numericUpDownIgnore = new System.Windows.Forms.NumericUpDown();
            this.labelIgnore = new System.Windows.Forms.Label();
            this.radioButtonSelected = new System.Windows.Forms.RadioButton();
            this.radioButtonOneOnly = new System.Windows.Forms.RadioButton();
            this.textBoxAfter = new System.Windows.Forms.TextBox();
            this.labelAfter = new System.Windows.Forms.Label();
            this.textBoxCombined = new System.Windows.Forms.TextBox();
            this.labelText = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelSuffix = new System.Windows.Forms.Label();
            this.buttonEntry = new System.Windows.Forms.Button();
            this.labelBefore = new System.Windows.Forms.Label();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.listViewResponses = new System.Windows.Forms.ListView();
            this.ColumnHeaderResponse = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.checkBoxNegative = new System.Windows.Forms.CheckBox();
            this.checkBoxRefused = new System.Windows.Forms.CheckBox();
            this.buttonCreateOne = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIgnore)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFromEntry
            // 
            this.labelFromEntry.AutoSize = true;
            this.labelFromEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFromEntry, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFromEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFromEntry.Location = new System.Drawing.Point(202, 10);
            this.labelFromEntry.Name = "labelFromEntry";
            this.helpProviderCompanion.SetShowHelp(this.labelFromEntry, true);
            this.labelFromEntry.Size = new System.Drawing.Size(196, 17);
            this.labelFromEntry.TabIndex = 1;
            this.labelFromEntry.Text = "Create filter entries from entry:";
            // 
            // numericUpDownIgnore
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownIgnore, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownIgnore, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownIgnore.Location = new System.Drawing.Point(8, 71);
            this.numericUpDownIgnore.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownIgnore.Name = "numericUpDownIgnore";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownIgnore, true);
            this.numericUpDownIgnore.Size = new System.Drawing.Size(45, 24);
            this.numericUpDownIgnore.TabIndex = 4;
            this.numericUpDownIgnore.ValueChanged += new System.EventHandler(this.numericUpDownIgnore_ValueChanged);
            // 
            // labelIgnore
            // 
            this.labelIgnore.AutoSize = true;
            this.labelIgnore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelIgnore, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelIgnore, System.Windows.Forms.HelpNavigator.Topic);
            this.labelIgnore.Location = new System.Drawing.Point(58, 73);
            this.labelIgnore.Name = "labelIgnore";
            this.helpProviderCompanion.SetShowHelp(this.labelIgnore, true);
            this.labelIgnore.Size = new System.Drawing.Size(199, 17);
            this.labelIgnore.TabIndex = 5;
            this.labelIgnore.Text = "Responses at the end to ignore";
            // 
            // radioButtonSelected
            // 
            this.radioButtonSelected.AutoSize = true;
            this.radioButtonSelected.Checked = true;
            this.radioButtonSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonSelected, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonSelected.Location = new System.Drawing.Point(8, 110);
            this.radioButtonSelected.Name = "radioButtonSelected";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonSelected, true);
            this.radioButtonSelected.Size = new System.Drawing.Size(241, 22);
            this.radioButtonSelected.TabIndex = 6;
            this.radioButtonSelected.TabStop = true;
            this.radioButtonSelected.Text = "A filter for every selected response";
            this.radioButtonSelected.UseVisualStyleBackColor = true;
            this.radioButtonSelected.CheckedChanged += new System.EventHandler(this.radioButtonSelected_CheckedChanged);
            // 
            // radioButtonOneOnly
            // 
            this.radioButtonOneOnly.AutoSize = true;
            this.radioButtonOneOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonOneOnly, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonOneOnly, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonOneOnly.Location = new System.Drawing.Point(8, 140);
            this.radioButtonOneOnly.Name = "radioButtonOneOnly";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonOneOnly, true);
            this.radioButtonOneOnly.Size = new System.Drawing.Size(343, 22);
            this.radioButtonOneOnly.TabIndex = 7;
            this.radioButtonOneOnly.Text = "One filter only for the selected responses combined";
            this.radioButtonOneOnly.UseVisualStyleBackColor = true;
            this.radioButtonOneOnly.CheckedChanged += new System.EventHandler(this.radioButtonOneOnly_CheckedChanged);
            // 
            // textBoxAfter
            // 
            this.textBoxAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxAfter, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxAfter, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxAfter.Location = new System.Drawing.Point(91, 377);
            this.textBoxAfter.Multiline = true;
            this.textBoxAfter.Name = "textBoxAfter";
            this.helpProviderCompanion.SetShowHelp(this.textBoxAfter, true);
            this.textBoxAfter.Size = new System.Drawing.Size(231, 64);
            this.textBoxAfter.TabIndex = 15;
            // 
            // labelAfter
            // 
            this.labelAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelAfter, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelAfter, System.Windows.Forms.HelpNavigator.Topic);
            this.labelAfter.Location = new System.Drawing.Point(2, 377);
            this.labelAfter.Name = "labelAfter";
            this.helpProviderCompanion.SetShowHelp(this.labelAfter, true);
            this.labelAfter.Size = new System.Drawing.Size(83, 17);
            this.labelAfter.TabIndex = 14;
            this.labelAfter.Text = "Text after";
            this.labelAfter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxCombined
            // 
            this.textBoxCombined.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxCombined, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxCombined, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxCombined.Location = new System.Drawing.Point(91, 209);
            this.textBoxCombined.Multiline = true;
            this.textBoxCombined.Name = "textBoxCombined";
            this.helpProviderCompanion.SetShowHelp(this.textBoxCombined, true);
            this.textBoxCombined.Size = new System.Drawing.Size(231, 162);
            this.textBoxCombined.TabIndex = 13;
            // 
            // labelText
            // 
            this.labelText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelText, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelText.Location = new System.Drawing.Point(2, 226);
            this.labelText.Name = "labelText";
            this.helpProviderCompanion.SetShowHelp(this.labelText, true);
            this.labelText.Size = new System.Drawing.Size(83, 17);
            this.labelText.TabIndex = 12;
            this.labelText.Text = "Filter text";
            this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelName
            // 
            this.labelName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelName, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelName.Location = new System.Drawing.Point(2, 184);
            this.labelName.Name = "labelName";
            this.helpProviderCompanion.SetShowHelp(this.labelName, true);
            this.labelName.Size = new System.Drawing.Size(83, 17);
            this.labelName.TabIndex = 8;
            this.labelName.Text = "Filter name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxName
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxName, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxName, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxName.Location = new System.Drawing.Point(91, 181);
            this.textBoxName.Name = "textBoxName";
            this.helpProviderCompanion.SetShowHelp(this.textBoxName, true);
            this.textBoxName.Size = new System.Drawing.Size(197, 24);
            this.textBoxName.TabIndex = 9;
            // 
            // labelSuffix
            // 
            this.labelSuffix.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelSuffix, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelSuffix, System.Windows.Forms.HelpNavigator.Topic);
            this.labelSuffix.Location = new System.Drawing.Point(293, 181);
            this.labelSuffix.Name = "labelSuffix";
            this.helpProviderCompanion.SetShowHelp(this.labelSuffix, true);
            this.labelSuffix.Size = new System.Drawing.Size(32, 17);
            this.labelSuffix.TabIndex = 10;
            this.labelSuffix.Text = "... n";
            // 
            // buttonEntry
            // 
            this.buttonEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonEntry, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonEntry.Location = new System.Drawing.Point(8, 4);
            this.buttonEntry.Name = "buttonEntry";
            this.helpProviderCompanion.SetShowHelp(this.buttonEntry, true);
            this.buttonEntry.Size = new System.Drawing.Size(190, 28);
            this.buttonEntry.TabIndex = 0;
            this.buttonEntry.Text = "Choose entry to refer to";
            this.buttonEntry.UseVisualStyleBackColor = true;
            this.buttonEntry.Click += new System.EventHandler(this.buttonEntry_Click);
            // 
            // labelBefore
            // 
            this.labelBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelBefore, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelBefore, System.Windows.Forms.HelpNavigator.Topic);
            this.labelBefore.Location = new System.Drawing.Point(2, 209);
            this.labelBefore.Name = "labelBefore";
            this.helpProviderCompanion.SetShowHelp(this.labelBefore, true);
            this.labelBefore.Size = new System.Drawing.Size(83, 17);
            this.labelBefore.TabIndex = 11;
            this.labelBefore.Text = "Text before";
            this.labelBefore.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCreate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCreate, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCreate, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCreate.Location = new System.Drawing.Point(510, 377);
            this.buttonCreate.Name = "buttonCreate";
            this.helpProviderCompanion.SetShowHelp(this.buttonCreate, true);
            this.buttonCreate.Size = new System.Drawing.Size(149, 28);
            this.buttonCreate.TabIndex = 18;
            this.buttonCreate.Text = "Create filters";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.Location = new System.Drawing.Point(510, 413);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(149, 28);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // listViewResponses
            // 
            this.listViewResponses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewResponses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderResponse,
            this.columnHeaderText});
            this.listViewResponses.FullRowSelect = true;
            this.listViewResponses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewResponses, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewResponses.HideSelection = false;
            this.listViewResponses.Location = new System.Drawing.Point(348, 38);
            this.listViewResponses.Name = "listViewResponses";
            this.helpProviderCompanion.SetShowHelp(this.listViewResponses, true);
            this.listViewResponses.Size = new System.Drawing.Size(311, 333);
            this.listViewResponses.TabIndex = 16;
            this.listViewResponses.UseCompatibleStateImageBehavior = false;
            this.listViewResponses.View = System.Windows.Forms.View.Details;
            this.listViewResponses.SelectedIndexChanged += new System.EventHandler(this.listViewResponses_SelectedIndexChanged);
            // 
            // ColumnHeaderResponse
            // 
            this.ColumnHeaderResponse.Text = "Response";
            this.ColumnHeaderResponse.Width = 80;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Response text";
            this.columnHeaderText.Width = 250;
            // 
            // checkBoxNegative
            // 
            this.checkBoxNegative.AutoSize = true;
            this.checkBoxNegative.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNegative, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNegative, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxNegative.Location = new System.Drawing.Point(203, 40);
            this.checkBoxNegative.Name = "checkBoxNegative";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNegative, true);
            this.checkBoxNegative.Size = new System.Drawing.Size(121, 22);
            this.checkBoxNegative.TabIndex = 3;
            this.checkBoxNegative.Text = "Negative filters";
            this.checkBoxNegative.UseVisualStyleBackColor = true;
            this.checkBoxNegative.CheckedChanged += new System.EventHandler(this.checkBoxNegative_CheckedChanged);
            // 
            // checkBoxRefused
            // 
            this.checkBoxRefused.AutoSize = true;
            this.checkBoxRefused.Checked = true;
            this.checkBoxRefused.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRefused.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRefused, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRefused, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxRefused.Location = new System.Drawing.Point(8, 40);
            this.checkBoxRefused.Name = "checkBoxRefused";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxRefused, true);
            this.checkBoxRefused.Size = new System.Drawing.Size(122, 22);
            this.checkBoxRefused.TabIndex = 2;
            this.checkBoxRefused.Text = "Ignore refused";
            this.checkBoxRefused.UseVisualStyleBackColor = true;
            this.checkBoxRefused.CheckedChanged += new System.EventHandler(this.checkBoxRefused_CheckedChanged);
            // 
            // buttonCreateOne
            // 
            this.buttonCreateOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateOne.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCreateOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCreateOne, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCreateOne, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCreateOne.Location = new System.Drawing.Point(348, 377);
            this.buttonCreateOne.Name = "buttonCreateOne";
            this.helpProviderCompanion.SetShowHelp(this.buttonCreateOne, true);
            this.buttonCreateOne.Size = new System.Drawing.Size(149, 28);
            this.buttonCreateOne.TabIndex = 17;
            this.buttonCreateOne.Text = "Create filter";
            this.buttonCreateOne.UseVisualStyleBackColor = true;
            this.buttonCreateOne.Click += new System.EventHandler(this.buttonCreateOne_Click);
            // 
            // FormCreateFilters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(662, 453);
            this.Controls.Add(this.buttonCreateOne);
            this.Controls.Add(this.checkBoxRefused);
            this.Controls.Add(this.listViewResponses);
            this.Controls.Add(this.checkBoxNegative);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.labelBefore);
            this.Controls.Add(this.buttonEntry);
            this.Controls.Add(this.labelSuffix);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBoxCombined);
            this.Controls.Add(this.labelAfter);
            this.Controls.Add(this.textBoxAfter);
            this.Controls.Add(this.radioButtonOneOnly);
            this.Controls.Add(this.radioButtonSelected);
            this.Controls.Add(this.labelIgnore);
            this.Controls.Add(this.numericUpDownIgnore);
            this.Controls.Add(this.labelFromEntry);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/create_filters.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCreateFilters";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Create filters from entry";
            this.Load += new System.EventHandler(this.FormCreateFilters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownIgnore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label labelFromEntry;
        private NumericUpDown numericUpDownIgnore;
        private Label labelIgnore;
        private RadioButton radioButtonSelected;
        private RadioButton radioButtonOneOnly;
        private TextBox textBoxAfter;
        private Label labelAfter;
        private TextBox textBoxCombined;
        private Label labelText;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelSuffix;
        private Button buttonEntry;
        private Label labelBefore;
        private Button buttonCreate;
        private Button buttonCancel;
        private HelpProvider helpProviderCompanion;
        private CheckBox checkBoxNegative;
        private ListView listViewResponses;
        private ColumnHeader ColumnHeaderResponse;
        private ColumnHeader columnHeaderText;
        private CheckBox checkBoxRefused;
        private Button buttonCreateOne;
    }
}
