namespace VeldaTro.Britenix.Program
{
    partial class FormInputCombine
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInputCombine));
            this.buttonGetDataNames = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.listViewFileNames = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderNumber = new System.Windows.Forms.ColumnHeader();
            this.labelTotal = new System.Windows.Forms.Label();
            this.buttonScan = new System.Windows.Forms.Button();
            this.checkBoxAll = new System.Windows.Forms.CheckBox();
            this.numericUpDownAll = new System.Windows.Forms.NumericUpDown();
            this.labelAll = new System.Windows.Forms.Label();
            this.labelTotalCombined = new System.Windows.Forms.Label();
            this.buttonSaveAsRaw = new System.Windows.Forms.Button();
            this.buttonSaveAsCSV = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxDuplicates = new System.Windows.Forms.CheckBox();
            this.labelDuplicates = new System.Windows.Forms.Label();
            this.numericUpDownDuplicates = new System.Windows.Forms.NumericUpDown();
            this.openFileDialogInputCombine = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuplicates)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonGetDataNames
            // 
            this.buttonGetDataNames.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonGetDataNames, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonGetDataNames, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonGetDataNames.Location = new System.Drawing.Point(8, 10);
            this.buttonGetDataNames.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonGetDataNames.Name = "buttonGetDataNames";
            this.helpProviderCompanion.SetShowHelp(this.buttonGetDataNames, true);
            this.buttonGetDataNames.Size = new System.Drawing.Size(196, 21);
            this.buttonGetDataNames.TabIndex = 0;
            this.buttonGetDataNames.Text = "Choose additional files to combine";
            this.buttonGetDataNames.UseVisualStyleBackColor = true;
            this.buttonGetDataNames.Visible = false;
            this.buttonGetDataNames.Click += new System.EventHandler(this.buttonGetDataNames_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // listViewFileNames
            // 
            this.listViewFileNames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFileNames.CheckBoxes = true;
            this.listViewFileNames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderStatus,
            this.columnHeaderNumber});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewFileNames, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewFileNames, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewFileNames.HideSelection = false;
            this.listViewFileNames.Location = new System.Drawing.Point(8, 36);
            this.listViewFileNames.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.listViewFileNames.Name = "listViewFileNames";
            this.helpProviderCompanion.SetShowHelp(this.listViewFileNames, true);
            this.listViewFileNames.Size = new System.Drawing.Size(510, 196);
            this.listViewFileNames.TabIndex = 1;
            this.listViewFileNames.UseCompatibleStateImageBehavior = false;
            this.listViewFileNames.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Data file name";
            this.columnHeaderName.Width = 387;
            // 
            // columnHeaderStatus
            // 
            this.columnHeaderStatus.Text = "Status";
            this.columnHeaderStatus.Width = 80;
            // 
            // columnHeaderNumber
            // 
            this.columnHeaderNumber.Text = "Number";
            // 
            // labelTotal
            // 
            this.labelTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTotal.AutoSize = true;
            this.labelTotal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotal, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotal, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTotal.Location = new System.Drawing.Point(250, 286);
            this.labelTotal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTotal.Name = "labelTotal";
            this.helpProviderCompanion.SetShowHelp(this.labelTotal, true);
            this.labelTotal.Size = new System.Drawing.Size(198, 13);
            this.labelTotal.TabIndex = 8;
            this.labelTotal.Text = "Total records found in the selected files: ";
            this.labelTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelTotal.Visible = false;
            // 
            // buttonScan
            // 
            this.buttonScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonScan.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonScan, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonScan, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonScan.Location = new System.Drawing.Point(8, 284);
            this.buttonScan.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonScan.Name = "buttonScan";
            this.helpProviderCompanion.SetShowHelp(this.buttonScan, true);
            this.buttonScan.Size = new System.Drawing.Size(196, 21);
            this.buttonScan.TabIndex = 5;
            this.buttonScan.Text = "Scan and check the selected files";
            this.buttonScan.UseVisualStyleBackColor = true;
            this.buttonScan.Visible = false;
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // checkBoxAll
            // 
            this.checkBoxAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxAll.AutoSize = true;
            this.checkBoxAll.Checked = true;
            this.checkBoxAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAll, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAll, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxAll.Location = new System.Drawing.Point(8, 238);
            this.checkBoxAll.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.checkBoxAll.Name = "checkBoxAll";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxAll, true);
            this.checkBoxAll.Size = new System.Drawing.Size(155, 18);
            this.checkBoxAll.TabIndex = 2;
            this.checkBoxAll.Text = "Replace all serial numbers";
            this.checkBoxAll.UseVisualStyleBackColor = true;
            this.checkBoxAll.CheckedChanged += new System.EventHandler(this.checkBoxAll_CheckedChanged);
            // 
            // numericUpDownAll
            // 
            this.numericUpDownAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericUpDownAll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownAll, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownAll, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownAll.Location = new System.Drawing.Point(320, 238);
            this.numericUpDownAll.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.numericUpDownAll.Maximum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            0});
            this.numericUpDownAll.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownAll.Name = "numericUpDownAll";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownAll, true);
            this.numericUpDownAll.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownAll.TabIndex = 4;
            this.numericUpDownAll.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelAll
            // 
            this.labelAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelAll, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelAll, System.Windows.Forms.HelpNavigator.Topic);
            this.labelAll.Location = new System.Drawing.Point(224, 240);
            this.labelAll.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAll.Name = "labelAll";
            this.helpProviderCompanion.SetShowHelp(this.labelAll, true);
            this.labelAll.Size = new System.Drawing.Size(88, 14);
            this.labelAll.TabIndex = 3;
            this.labelAll.Text = "Starting with";
            this.labelAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTotalCombined
            // 
            this.labelTotalCombined.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTotalCombined.AutoSize = true;
            this.labelTotalCombined.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotalCombined, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotalCombined, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTotalCombined.Location = new System.Drawing.Point(250, 310);
            this.labelTotalCombined.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelTotalCombined.Name = "labelTotalCombined";
            this.helpProviderCompanion.SetShowHelp(this.labelTotalCombined, true);
            this.labelTotalCombined.Size = new System.Drawing.Size(169, 13);
            this.labelTotalCombined.TabIndex = 9;
            this.labelTotalCombined.Text = "Total records in the combined file: ";
            this.labelTotalCombined.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelTotalCombined.Visible = false;
            // 
            // buttonSaveAsRaw
            // 
            this.buttonSaveAsRaw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSaveAsRaw.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSaveAsRaw, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSaveAsRaw, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSaveAsRaw.Location = new System.Drawing.Point(8, 340);
            this.buttonSaveAsRaw.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonSaveAsRaw.Name = "buttonSaveAsRaw";
            this.helpProviderCompanion.SetShowHelp(this.buttonSaveAsRaw, true);
            this.buttonSaveAsRaw.Size = new System.Drawing.Size(196, 21);
            this.buttonSaveAsRaw.TabIndex = 7;
            this.buttonSaveAsRaw.Text = "Save as a raw data file";
            this.buttonSaveAsRaw.UseVisualStyleBackColor = true;
            this.buttonSaveAsRaw.Visible = false;
            this.buttonSaveAsRaw.Click += new System.EventHandler(this.buttonSaveAsRaw_Click);
            // 
            // buttonSaveAsCSV
            // 
            this.buttonSaveAsCSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSaveAsCSV.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSaveAsCSV, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSaveAsCSV, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSaveAsCSV.Location = new System.Drawing.Point(8, 315);
            this.buttonSaveAsCSV.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonSaveAsCSV.Name = "buttonSaveAsCSV";
            this.helpProviderCompanion.SetShowHelp(this.buttonSaveAsCSV, true);
            this.buttonSaveAsCSV.Size = new System.Drawing.Size(196, 21);
            this.buttonSaveAsCSV.TabIndex = 6;
            this.buttonSaveAsCSV.Text = "Save as a spreadsheet type file";
            this.buttonSaveAsCSV.UseVisualStyleBackColor = true;
            this.buttonSaveAsCSV.Visible = false;
            this.buttonSaveAsCSV.Click += new System.EventHandler(this.buttonSaveAsCSV_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.Location = new System.Drawing.Point(418, 340);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(100, 21);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // checkBoxDuplicates
            // 
            this.checkBoxDuplicates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxDuplicates.AutoSize = true;
            this.checkBoxDuplicates.Checked = true;
            this.checkBoxDuplicates.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDuplicates.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDuplicates, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDuplicates, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxDuplicates.Location = new System.Drawing.Point(8, 258);
            this.checkBoxDuplicates.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.checkBoxDuplicates.Name = "checkBoxDuplicates";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxDuplicates, true);
            this.checkBoxDuplicates.Size = new System.Drawing.Size(174, 18);
            this.checkBoxDuplicates.TabIndex = 11;
            this.checkBoxDuplicates.Text = "Keep duplicated serial records";
            this.checkBoxDuplicates.UseVisualStyleBackColor = true;
            this.checkBoxDuplicates.CheckedChanged += new System.EventHandler(this.checkBoxDuplicates_CheckedChanged);
            // 
            // labelDuplicates
            // 
            this.labelDuplicates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelDuplicates.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelDuplicates, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelDuplicates, System.Windows.Forms.HelpNavigator.Topic);
            this.labelDuplicates.Location = new System.Drawing.Point(224, 259);
            this.labelDuplicates.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDuplicates.Name = "labelDuplicates";
            this.helpProviderCompanion.SetShowHelp(this.labelDuplicates, true);
            this.labelDuplicates.Size = new System.Drawing.Size(88, 14);
            this.labelDuplicates.TabIndex = 12;
            this.labelDuplicates.Text = "Starting with";
            this.labelDuplicates.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownDuplicates
            // 
            this.numericUpDownDuplicates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericUpDownDuplicates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownDuplicates, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownDuplicates, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownDuplicates.Location = new System.Drawing.Point(320, 258);
            this.numericUpDownDuplicates.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.numericUpDownDuplicates.Maximum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            0});
            this.numericUpDownDuplicates.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDuplicates.Name = "numericUpDownDuplicates";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownDuplicates, true);
            this.numericUpDownDuplicates.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownDuplicates.TabIndex = 13;
            this.numericUpDownDuplicates.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // openFileDialogInputCombine
            // 
            this.openFileDialogInputCombine.AddExtension = false;
            this.openFileDialogInputCombine.DefaultExt = "qpsmrda";
            this.openFileDialogInputCombine.Filter = "Spreadsheet data|*.xls;*.xlsx;*.xlsm;*.xlsb;*.csv;*.qpsmrda|Raw data|*.asc;*.uni;*.cba;*.cbe;*.csi;*.qpsmrda|Simple XML data|*.xml|All files|*.*";
            this.openFileDialogInputCombine.Multiselect = true;
            this.openFileDialogInputCombine.RestoreDirectory = true;
            this.openFileDialogInputCombine.Title = "Select raw data files to merge";
            // 
            // saveFileDialogRawCharacter
            // 
            this.saveFileDialogRawCharacter.DefaultExt = "asc";
            this.saveFileDialogRawCharacter.Filter = "Character ASC|*.asc|Unicode UNI|*.uni";
            this.saveFileDialogRawCharacter.RestoreDirectory = true;
            this.saveFileDialogRawCharacter.Title = "Choose type and name for new character data file";
            // 
            // saveFileDialogRawBinary
            // 
            this.saveFileDialogRawBinary.Filter = "VeldaTro binary CBA|*.cba|Quantum binary CBE|*.cbe|IBM binary CSI|*.csi";
            this.saveFileDialogRawBinary.RestoreDirectory = true;
            this.saveFileDialogRawBinary.Title = "Choose type and name for new binary data file";
            // 
            // FormInputCombine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 368);
            this.Controls.Add(this.labelDuplicates);
            this.Controls.Add(this.numericUpDownDuplicates);
            this.Controls.Add(this.checkBoxDuplicates);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSaveAsCSV);
            this.Controls.Add(this.buttonSaveAsRaw);
            this.Controls.Add(this.labelTotalCombined);
            this.Controls.Add(this.labelAll);
            this.Controls.Add(this.numericUpDownAll);
            this.Controls.Add(this.checkBoxAll);
            this.Controls.Add(this.buttonScan);
            this.Controls.Add(this.labelTotal);
            this.Controls.Add(this.listViewFileNames);
            this.Controls.Add(this.buttonGetDataNames);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/combine_data_files.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FormInputCombine";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Text = "Combine data files";
            this.Load += new System.EventHandler(this.FormInputCombine_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuplicates)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonGetDataNames;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.OpenFileDialog openFileDialogInputCombine;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawCharacter;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawBinary;
        private System.Windows.Forms.ListView listViewFileNames;
        private System.Windows.Forms.ColumnHeader columnHeaderStatus;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderNumber;
        private System.Windows.Forms.Label labelTotal;
        private System.Windows.Forms.Button buttonScan;
        private System.Windows.Forms.CheckBox checkBoxAll;
        private System.Windows.Forms.NumericUpDown numericUpDownAll;
        private System.Windows.Forms.Label labelAll;
        private System.Windows.Forms.Label labelTotalCombined;
        private System.Windows.Forms.Button buttonSaveAsRaw;
        private System.Windows.Forms.Button buttonSaveAsCSV;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxDuplicates;
        private System.Windows.Forms.Label labelDuplicates;
        private System.Windows.Forms.NumericUpDown numericUpDownDuplicates;
    }
}
