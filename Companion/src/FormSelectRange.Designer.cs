namespace VeldaTro.Britenix.Program
{
    public partial class FormSelectRange
    {
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.CheckBox checkBoxNegative;
        private System.Windows.Forms.NumericUpDown numericUpDownFrom;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.NumericUpDown numericUpDownTo;
        private System.Windows.Forms.ColumnHeader columnHeaderValue;
        private System.Windows.Forms.ColumnHeader columnHeaderText;
        private System.Windows.Forms.ListView listViewResponses;
        private System.Windows.Forms.Label labelSelected;

        /// <summary>Required designer variable</summary>
        private System.ComponentModel.Container components = null;

        /// <summary>Required method for designer support</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectRange));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.labelText = new System.Windows.Forms.Label();
            this.listViewResponses = new System.Windows.Forms.ListView();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.labelName = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxNegative = new System.Windows.Forms.CheckBox();
            this.numericUpDownFrom = new System.Windows.Forms.NumericUpDown();
            this.labelFrom = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.numericUpDownTo = new System.Windows.Forms.NumericUpDown();
            this.labelSelected = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTo)).BeginInit();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // labelText
            // 
            this.labelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelText, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelText.Location = new System.Drawing.Point(7, 32);
            this.labelText.Name = "labelText";
            this.helpProviderCompanion.SetShowHelp(this.labelText, true);
            this.labelText.Size = new System.Drawing.Size(564, 40);
            this.labelText.TabIndex = 1;
            // 
            // listViewResponses
            // 
            this.listViewResponses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewResponses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderValue,
            this.columnHeaderText});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewResponses, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewResponses.HideSelection = false;
            this.listViewResponses.Location = new System.Drawing.Point(196, 88);
            this.listViewResponses.Name = "listViewResponses";
            this.helpProviderCompanion.SetShowHelp(this.listViewResponses, true);
            this.listViewResponses.Size = new System.Drawing.Size(270, 224);
            this.listViewResponses.TabIndex = 8;
            this.listViewResponses.UseCompatibleStateImageBehavior = false;
            this.listViewResponses.View = System.Windows.Forms.View.Details;
            this.listViewResponses.SelectedIndexChanged += new System.EventHandler(this.listViewResponses_SelectedIndexChanged);
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Response";
            this.columnHeaderValue.Width = 79;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Text";
            this.columnHeaderText.Width = 149;
            // 
            // labelName
            // 
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelName, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelName.Location = new System.Drawing.Point(7, 8);
            this.labelName.Name = "labelName";
            this.helpProviderCompanion.SetShowHelp(this.labelName, true);
            this.labelName.Size = new System.Drawing.Size(564, 23);
            this.labelName.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(480, 276);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(91, 32);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(480, 228);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(91, 32);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // checkBoxNegative
            // 
            this.checkBoxNegative.AutoSize = true;
            this.checkBoxNegative.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNegative, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNegative, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxNegative.Location = new System.Drawing.Point(7, 104);
            this.checkBoxNegative.Name = "checkBoxNegative";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNegative, true);
            this.checkBoxNegative.Size = new System.Drawing.Size(183, 22);
            this.checkBoxNegative.TabIndex = 2;
            this.checkBoxNegative.Text = "&Negative (not answered)";
            this.checkBoxNegative.CheckedChanged += new System.EventHandler(this.checkBoxNegative_CheckedChanged);
            // 
            // numericUpDownFrom
            // 
            this.numericUpDownFrom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownFrom, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownFrom, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownFrom.Location = new System.Drawing.Point(77, 152);
            this.numericUpDownFrom.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDownFrom.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDownFrom.Name = "numericUpDownFrom";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownFrom, true);
            this.numericUpDownFrom.Size = new System.Drawing.Size(84, 24);
            this.numericUpDownFrom.TabIndex = 4;
            this.numericUpDownFrom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownFrom.ValueChanged += new System.EventHandler(this.numericUpDownFrom_ValueChanged);
            // 
            // labelFrom
            // 
            this.labelFrom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFrom, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFrom, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFrom.Location = new System.Drawing.Point(10, 154);
            this.labelFrom.Name = "labelFrom";
            this.helpProviderCompanion.SetShowHelp(this.labelFrom, true);
            this.labelFrom.Size = new System.Drawing.Size(60, 17);
            this.labelFrom.TabIndex = 3;
            this.labelFrom.Text = "From";
            this.labelFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTo
            // 
            this.labelTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTo, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTo, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTo.Location = new System.Drawing.Point(8, 186);
            this.labelTo.Name = "labelTo";
            this.helpProviderCompanion.SetShowHelp(this.labelTo, true);
            this.labelTo.Size = new System.Drawing.Size(61, 17);
            this.labelTo.TabIndex = 5;
            this.labelTo.Text = "To";
            this.labelTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numericUpDownTo
            // 
            this.numericUpDownTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownTo, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownTo, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownTo.Location = new System.Drawing.Point(77, 184);
            this.numericUpDownTo.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDownTo.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDownTo.Name = "numericUpDownTo";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownTo, true);
            this.numericUpDownTo.Size = new System.Drawing.Size(84, 24);
            this.numericUpDownTo.TabIndex = 6;
            this.numericUpDownTo.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTo.ValueChanged += new System.EventHandler(this.numericUpDownTo_ValueChanged);
            // 
            // labelSelected
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.labelSelected, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.labelSelected.Location = new System.Drawing.Point(14, 256);
            this.labelSelected.Name = "labelSelected";
            this.helpProviderCompanion.SetShowHelp(this.labelSelected, true);
            this.labelSelected.Size = new System.Drawing.Size(147, 23);
            this.labelSelected.TabIndex = 7;
            // 
            // FormSelectRange
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(578, 323);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.numericUpDownTo);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.numericUpDownFrom);
            this.Controls.Add(this.checkBoxNegative);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.listViewResponses);
            this.Controls.Add(this.labelText);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/select_range.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FormSelectRange";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select range";
            this.Load += new System.EventHandler(this.FormSelectRange_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
