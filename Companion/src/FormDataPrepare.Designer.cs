namespace VeldaTro.Britenix.Program
    {
    partial class FormDataPrepare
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataPrepare));
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonUse = new System.Windows.Forms.Button();
            this.listViewPrepareFiles = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRecords = new System.Windows.Forms.ColumnHeader();
            this.textBoxTotalSelected = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.textBoxFilesSelected = new System.Windows.Forms.TextBox();
            this.textBoxRecordsSelected = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.userControlFilterPrepare = new UserControlFilter();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.timerFilter = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogCSV = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label2, System.Windows.Forms.HelpNavigator.Topic);
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(8, 15);
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, true);
            this.label2.Size = new System.Drawing.Size(168, 17);
            this.label2.TabIndex = 18;
            this.label2.Text = "&Title for prepared data";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxTitle, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxTitle, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxTitle.Location = new System.Drawing.Point(183, 9);
            this.textBoxTitle.Multiline = true;
            this.textBoxTitle.Name = "textBoxTitle";
            this.helpProviderCompanion.SetShowHelp(this.textBoxTitle, true);
            this.textBoxTitle.Size = new System.Drawing.Size(463, 31);
            this.textBoxTitle.TabIndex = 19;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label3, System.Windows.Forms.HelpNavigator.Topic);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(-2, 491);
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, true);
            this.label3.Size = new System.Drawing.Size(124, 17);
            this.label3.TabIndex = 27;
            this.label3.Text = "Prepared records";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonUse
            // 
            this.buttonUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonUse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonUse, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonUse, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonUse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonUse.Location = new System.Drawing.Point(403, 480);
            this.buttonUse.Name = "buttonUse";
            this.helpProviderCompanion.SetShowHelp(this.buttonUse, true);
            this.buttonUse.Size = new System.Drawing.Size(96, 32);
            this.buttonUse.TabIndex = 26;
            this.buttonUse.Text = "&Use now";
            this.buttonUse.Click += new System.EventHandler(this.buttonUse_Click);
            // 
            // listViewPrepareFiles
            // 
            this.listViewPrepareFiles.AllowColumnReorder = true;
            this.listViewPrepareFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewPrepareFiles.CheckBoxes = true;
            this.listViewPrepareFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderPath,
            this.columnHeaderRecords});
            this.listViewPrepareFiles.FullRowSelect = true;
            this.listViewPrepareFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewPrepareFiles, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewPrepareFiles, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewPrepareFiles.Location = new System.Drawing.Point(8, 96);
            this.listViewPrepareFiles.MultiSelect = false;
            this.listViewPrepareFiles.Name = "listViewPrepareFiles";
            this.helpProviderCompanion.SetShowHelp(this.listViewPrepareFiles, true);
            this.listViewPrepareFiles.Size = new System.Drawing.Size(638, 131);
            this.listViewPrepareFiles.TabIndex = 21;
            this.listViewPrepareFiles.UseCompatibleStateImageBehavior = false;
            this.listViewPrepareFiles.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 303;
            // 
            // columnHeaderPath
            // 
            this.columnHeaderPath.Text = "Path";
            this.columnHeaderPath.Width = 207;
            // 
            // columnHeaderRecords
            // 
            this.columnHeaderRecords.Text = "Records";
            this.columnHeaderRecords.Width = 77;
            // 
            // textBoxTotalSelected
            // 
            this.textBoxTotalSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxTotalSelected, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxTotalSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxTotalSelected.Location = new System.Drawing.Point(128, 488);
            this.textBoxTotalSelected.Name = "textBoxTotalSelected";
            this.textBoxTotalSelected.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxTotalSelected, true);
            this.textBoxTotalSelected.Size = new System.Drawing.Size(106, 24);
            this.textBoxTotalSelected.TabIndex = 28;
            this.textBoxTotalSelected.Text = "0";
            // 
            // buttonAdd
            // 
            this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonAdd, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonAdd, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonAdd.Location = new System.Drawing.Point(8, 59);
            this.buttonAdd.Name = "buttonAdd";
            this.helpProviderCompanion.SetShowHelp(this.buttonAdd, true);
            this.buttonAdd.Size = new System.Drawing.Size(151, 32);
            this.buttonAdd.TabIndex = 31;
            this.buttonAdd.Text = "&Add data file...";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // textBoxFilesSelected
            // 
            this.textBoxFilesSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxFilesSelected, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxFilesSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxFilesSelected.Location = new System.Drawing.Point(332, 236);
            this.textBoxFilesSelected.Name = "textBoxFilesSelected";
            this.textBoxFilesSelected.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxFilesSelected, true);
            this.textBoxFilesSelected.Size = new System.Drawing.Size(36, 24);
            this.textBoxFilesSelected.TabIndex = 34;
            this.textBoxFilesSelected.Text = "0";
            // 
            // textBoxRecordsSelected
            // 
            this.textBoxRecordsSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxRecordsSelected, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxRecordsSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxRecordsSelected.Location = new System.Drawing.Point(541, 236);
            this.textBoxRecordsSelected.Name = "textBoxRecordsSelected";
            this.textBoxRecordsSelected.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxRecordsSelected, true);
            this.textBoxRecordsSelected.Size = new System.Drawing.Size(106, 24);
            this.textBoxRecordsSelected.TabIndex = 36;
            this.textBoxRecordsSelected.Text = "0";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, System.Windows.Forms.HelpNavigator.Topic);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(190, 239);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new System.Drawing.Size(135, 17);
            this.label1.TabIndex = 33;
            this.label1.Text = "Files selected";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label5, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label5, System.Windows.Forms.HelpNavigator.Topic);
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(368, 239);
            this.label5.Name = "label5";
            this.helpProviderCompanion.SetShowHelp(this.label5, true);
            this.label5.Size = new System.Drawing.Size(166, 17);
            this.label5.TabIndex = 35;
            this.label5.Text = "Records selected";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSaveAs, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSaveAs, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSaveAs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonSaveAs.Location = new System.Drawing.Point(266, 480);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.helpProviderCompanion.SetShowHelp(this.buttonSaveAs, true);
            this.buttonSaveAs.Size = new System.Drawing.Size(96, 32);
            this.buttonSaveAs.TabIndex = 37;
            this.buttonSaveAs.Text = "&Save as...";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // userControlFilterPrepare
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.userControlFilterPrepare, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.userControlFilterPrepare, System.Windows.Forms.HelpNavigator.Topic);
            this.userControlFilterPrepare.Location = new System.Drawing.Point(8, 264);
            this.userControlFilterPrepare.Name = "userControlFilterPrepare";
            this.helpProviderCompanion.SetShowHelp(this.userControlFilterPrepare, true);
            this.userControlFilterPrepare.Size = new System.Drawing.Size(638, 210);
            this.userControlFilterPrepare.TabIndex = 32;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(541, 480);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(96, 32);
            this.buttonCancel.TabIndex = 38;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // timerFilter
            // 
            this.timerFilter.Interval = 200;
            this.timerFilter.Tick += new System.EventHandler(this.timerFilter_Tick);
            // 
            // saveFileDialogRawCharacter
            // 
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
            // saveFileDialogCSV
            // 
            this.saveFileDialogCSV.Filter = "Comma separated value CSV|*.csv";
            this.saveFileDialogCSV.RestoreDirectory = true;
            this.saveFileDialogCSV.Title = "Choose name for new CSV data file";
            // 
            // FormDataPrepare
            // 
            this.AcceptButton = this.buttonUse;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(649, 527);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.textBoxFilesSelected);
            this.Controls.Add(this.textBoxRecordsSelected);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.userControlFilterPrepare);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.textBoxTotalSelected);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonUse);
            this.Controls.Add(this.listViewPrepareFiles);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/data_prepare.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDataPrepare";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Text = "Data Prepare";
            this.Load += new System.EventHandler(this.FormDataPrepare_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonUse;
        private System.Windows.Forms.ListView listViewPrepareFiles;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderPath;
        private System.Windows.Forms.ColumnHeader columnHeaderRecords;
        private System.Windows.Forms.TextBox textBoxTotalSelected;
        private System.Windows.Forms.Button buttonAdd;
        private UserControlFilter userControlFilterPrepare;
        private System.Windows.Forms.TextBox textBoxFilesSelected;
        private System.Windows.Forms.TextBox textBoxRecordsSelected;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Timer timerFilter;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawCharacter;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawBinary;
        private System.Windows.Forms.SaveFileDialog saveFileDialogCSV;
        private System.Windows.Forms.Button buttonCancel;
        }
    }
