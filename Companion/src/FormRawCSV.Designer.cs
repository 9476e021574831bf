namespace VeldaTro.Britenix.Program
{
    partial class FormRawCSV
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRawCSV));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.statusStripCSVView = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusRawSave = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusDoing = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusStop = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabelLines = new System.Windows.Forms.ToolStripStatusLabel();
            this.dataGridViewCSVView = new System.Windows.Forms.DataGridView();
            this.openFileDialogCSV = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorkerCSVView = new System.ComponentModel.BackgroundWorker();
            this.menuStripCSVView = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSelectWorksheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileTreatmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editRenameColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.editOvertypingAllowedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editInsertAllowedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.editCopyWholeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.editWholeExtractToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editExtractPartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialogRawCSV = new System.Windows.Forms.SaveFileDialog();
            this.statusStripCSVView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCSVView)).BeginInit();
            this.menuStripCSVView.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // statusStripCSVView
            // 
            this.statusStripCSVView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.helpProviderCompanion.SetHelpKeyword(this.statusStripCSVView, "Context_Help/raw_csv_view.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.statusStripCSVView, System.Windows.Forms.HelpNavigator.Topic);
            this.statusStripCSVView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripCSVView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusRawSave,
            this.toolStripStatusDoing,
            this.toolStripStatusStop,
            this.toolStripStatusLabelFile,
            this.toolStripProgressBar,
            this.toolStripStatusLabelLines});
            this.statusStripCSVView.Location = new System.Drawing.Point(0, 406);
            this.statusStripCSVView.Name = "statusStripCSVView";
            this.statusStripCSVView.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.helpProviderCompanion.SetShowHelp(this.statusStripCSVView, true);
            this.statusStripCSVView.ShowItemToolTips = true;
            this.statusStripCSVView.Size = new System.Drawing.Size(556, 22);
            this.statusStripCSVView.TabIndex = 4;
            // 
            // toolStripStatusRawSave
            // 
            this.toolStripStatusRawSave.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusRawSave.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.toolStripStatusRawSave.Image = Properties.Resources.FileSaveRed;
            this.toolStripStatusRawSave.Name = "toolStripStatusRawSave";
            this.toolStripStatusRawSave.Size = new System.Drawing.Size(117, 24);
            this.toolStripStatusRawSave.Text = "Save and unlock";
            this.toolStripStatusRawSave.ToolTipText = "This shows that you have locked the data file.  You must save before others can access this file.";
            this.toolStripStatusRawSave.Visible = false;
            this.toolStripStatusRawSave.Click += new System.EventHandler(this.ToolStripStatusRawSave_Click);
            // 
            // toolStripStatusDoing
            // 
            this.toolStripStatusDoing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusDoing.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusDoing.Name = "toolStripStatusDoing";
            this.toolStripStatusDoing.Size = new System.Drawing.Size(16, 24);
            this.toolStripStatusDoing.Text = "   ";
            this.toolStripStatusDoing.ToolTipText = "Task in progress";
            this.toolStripStatusDoing.Visible = false;
            // 
            // toolStripStatusStop
            // 
            this.toolStripStatusStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.toolStripStatusStop.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusStop.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.toolStripStatusStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusStop.Name = "toolStripStatusStop";
            this.toolStripStatusStop.Size = new System.Drawing.Size(35, 24);
            this.toolStripStatusStop.Text = "Stop";
            this.toolStripStatusStop.ToolTipText = "Stop this process";
            this.toolStripStatusStop.Visible = false;
            this.toolStripStatusStop.Click += new System.EventHandler(this.ToolStripStatusRawStop_Click);
            // 
            // toolStripStatusLabelFile
            // 
            this.toolStripStatusLabelFile.Name = "toolStripStatusLabelFile";
            this.toolStripStatusLabelFile.Size = new System.Drawing.Size(545, 17);
            this.toolStripStatusLabelFile.Spring = true;
            this.toolStripStatusLabelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelFile.ToolTipText = "File used for display";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.AutoSize = false;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(150, 23);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBar.ToolTipText = "Progress of background task";
            this.toolStripProgressBar.Visible = false;
            // 
            // toolStripStatusLabelLines
            // 
            this.toolStripStatusLabelLines.Name = "toolStripStatusLabelLines";
            this.toolStripStatusLabelLines.Size = new System.Drawing.Size(16, 17);
            this.toolStripStatusLabelLines.Text = "   ";
            this.toolStripStatusLabelLines.ToolTipText = "Rows of data";
            this.toolStripStatusLabelLines.Visible = false;
            // 
            // dataGridViewCSVView
            // 
            this.dataGridViewCSVView.AllowUserToAddRows = false;
            this.dataGridViewCSVView.AllowUserToDeleteRows = false;
            this.dataGridViewCSVView.AllowUserToOrderColumns = true;
            this.dataGridViewCSVView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewCSVView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.dataGridViewCSVView, "Context_Help/raw_csv_view.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.dataGridViewCSVView, System.Windows.Forms.HelpNavigator.Topic);
            this.dataGridViewCSVView.Location = new System.Drawing.Point(0, 24);
            this.dataGridViewCSVView.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dataGridViewCSVView.Name = "dataGridViewCSVView";
            this.dataGridViewCSVView.RowTemplate.Height = 24;
            this.helpProviderCompanion.SetShowHelp(this.dataGridViewCSVView, true);
            this.dataGridViewCSVView.Size = new System.Drawing.Size(556, 382);
            this.dataGridViewCSVView.TabIndex = 5;
            // 
            // openFileDialogCSV
            // 
            this.openFileDialogCSV.AddExtension = false;
            this.openFileDialogCSV.CheckFileExists = false;
            this.openFileDialogCSV.DefaultExt = "csv";
            this.openFileDialogCSV.Filter = "Spreadsheet files (xls, xlsx, csv, qpsmrda)|*.xls;*.xlsx;*.xlsm;*.xlsb;*.csv;*.qpsmrda|Unicode tab delimited (txt)|*.txt|Simple XML data (xml)|*.xml|All files|*.*";
            this.openFileDialogCSV.RestoreDirectory = true;
            this.openFileDialogCSV.Title = "Select CSV file to open";
            // 
            // backgroundWorkerCSVView
            // 
            this.backgroundWorkerCSVView.WorkerReportsProgress = true;
            this.backgroundWorkerCSVView.WorkerSupportsCancellation = true;
            this.backgroundWorkerCSVView.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerCSVView_DoWork);
            // 
            // menuStripCSVView
            // 
            this.menuStripCSVView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripCSVView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem});
            this.menuStripCSVView.Location = new System.Drawing.Point(0, 0);
            this.menuStripCSVView.Name = "menuStripCSVView";
            this.menuStripCSVView.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.menuStripCSVView.Size = new System.Drawing.Size(556, 24);
            this.menuStripCSVView.TabIndex = 6;
            this.menuStripCSVView.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileOpenToolStripMenuItem,
            this.fileSelectWorksheetToolStripMenuItem,
            this.fileTreatmentToolStripMenuItem,
            this.toolStripSeparator1,
            this.fileSaveToolStripMenuItem,
            this.fileSaveAsToolStripMenuItem,
            this.toolStripSeparator3,
            this.fileExitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // fileOpenToolStripMenuItem
            // 
            this.fileOpenToolStripMenuItem.Name = "fileOpenToolStripMenuItem";
            this.fileOpenToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.fileOpenToolStripMenuItem.Text = "&Open";
            this.fileOpenToolStripMenuItem.Click += new System.EventHandler(this.FileOpenToolStripMenuItem_Click);
            // 
            // fileSelectWorksheetToolStripMenuItem
            // 
            this.fileSelectWorksheetToolStripMenuItem.Name = "fileSelectWorksheetToolStripMenuItem";
            this.fileSelectWorksheetToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.fileSelectWorksheetToolStripMenuItem.Text = "&Worksheet select";
            this.fileSelectWorksheetToolStripMenuItem.Click += new System.EventHandler(this.FileSelectWorksheetToolStripMenuItem_Click);
            // 
            // fileTreatmentToolStripMenuItem
            // 
            this.fileTreatmentToolStripMenuItem.Name = "fileTreatmentToolStripMenuItem";
            this.fileTreatmentToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.fileTreatmentToolStripMenuItem.Text = "&Treatment and separator select...";
            this.fileTreatmentToolStripMenuItem.Click += new System.EventHandler(this.FileTreatmentToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(241, 6);
            // 
            // fileSaveToolStripMenuItem
            // 
            this.fileSaveToolStripMenuItem.Name = "fileSaveToolStripMenuItem";
            this.fileSaveToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.fileSaveToolStripMenuItem.Text = "&Save";
            this.fileSaveToolStripMenuItem.Click += new System.EventHandler(this.FileSaveToolStripMenuItem_Click);
            // 
            // fileSaveAsToolStripMenuItem
            // 
            this.fileSaveAsToolStripMenuItem.Name = "fileSaveAsToolStripMenuItem";
            this.fileSaveAsToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.fileSaveAsToolStripMenuItem.Text = "Save as...";
            this.fileSaveAsToolStripMenuItem.Click += new System.EventHandler(this.FileSaveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(241, 6);
            // 
            // fileExitToolStripMenuItem
            // 
            this.fileExitToolStripMenuItem.Name = "fileExitToolStripMenuItem";
            this.fileExitToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.fileExitToolStripMenuItem.Text = "E&xit";
            this.fileExitToolStripMenuItem.Click += new System.EventHandler(this.FileExitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editRenameColumnsToolStripMenuItem,
            this.deleteColumnsToolStripMenuItem,
            this.toolStripSeparator2,
            this.editOvertypingAllowedToolStripMenuItem,
            this.editInsertAllowedToolStripMenuItem,
            this.toolStripSeparator4,
            this.editCopyWholeToolStripMenuItem,
            this.toolStripSeparator5,
            this.editWholeExtractToolStripMenuItem,
            this.editExtractPartToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // editRenameColumnsToolStripMenuItem
            // 
            this.editRenameColumnsToolStripMenuItem.Name = "editRenameColumnsToolStripMenuItem";
            this.editRenameColumnsToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.editRenameColumnsToolStripMenuItem.Text = "&Rename columns ...";
            this.editRenameColumnsToolStripMenuItem.Click += new System.EventHandler(this.EditRenameColumnsToolStripMenuItem_Click);
            // 
            // deleteColumnsToolStripMenuItem
            // 
            this.deleteColumnsToolStripMenuItem.Name = "deleteColumnsToolStripMenuItem";
            this.deleteColumnsToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.deleteColumnsToolStripMenuItem.Text = "Delete columns ...";
            this.deleteColumnsToolStripMenuItem.Click += new System.EventHandler(this.DeleteColumnsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(270, 6);
            // 
            // editOvertypingAllowedToolStripMenuItem
            // 
            this.editOvertypingAllowedToolStripMenuItem.Name = "editOvertypingAllowedToolStripMenuItem";
            this.editOvertypingAllowedToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.editOvertypingAllowedToolStripMenuItem.Text = "&Over-typing allowed";
            this.editOvertypingAllowedToolStripMenuItem.Click += new System.EventHandler(this.EditOvertypingAllowedToolStripMenuItem_Click);
            // 
            // editInsertAllowedToolStripMenuItem
            // 
            this.editInsertAllowedToolStripMenuItem.Name = "editInsertAllowedToolStripMenuItem";
            this.editInsertAllowedToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.editInsertAllowedToolStripMenuItem.Text = "&Insert and delete line allowed";
            this.editInsertAllowedToolStripMenuItem.Click += new System.EventHandler(this.EditInsertAllowedToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(270, 6);
            // 
            // editCopyWholeToolStripMenuItem
            // 
            this.editCopyWholeToolStripMenuItem.Name = "editCopyWholeToolStripMenuItem";
            this.editCopyWholeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.editCopyWholeToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.editCopyWholeToolStripMenuItem.Text = "&Copy whole view to clipboard";
            this.editCopyWholeToolStripMenuItem.Click += new System.EventHandler(this.EditCopyWholeToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(270, 6);
            // 
            // editWholeExtractToolStripMenuItem
            // 
            this.editWholeExtractToolStripMenuItem.Name = "editWholeExtractToolStripMenuItem";
            this.editWholeExtractToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.editWholeExtractToolStripMenuItem.Text = "&Whole view extract";
            this.editWholeExtractToolStripMenuItem.Click += new System.EventHandler(this.EditWholeExtractToolStripMenuItem_Click);
            // 
            // editExtractPartToolStripMenuItem
            // 
            this.editExtractPartToolStripMenuItem.Name = "editExtractPartToolStripMenuItem";
            this.editExtractPartToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.editExtractPartToolStripMenuItem.Text = "&Extract part of view ...";
            this.editExtractPartToolStripMenuItem.Click += new System.EventHandler(this.EditExtractPartToolStripMenuItem_Click);
            // 
            // saveFileDialogRawCSV
            // 
            this.saveFileDialogRawCSV.Filter = "Comma delimitted UTF8 with BOM file |*.csv|As XML data|*.xml";
            this.saveFileDialogRawCSV.RestoreDirectory = true;
            this.saveFileDialogRawCSV.Title = "Choose type and name for the new file";
            // 
            // FormRawCSV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 428);
            this.Controls.Add(this.dataGridViewCSVView);
            this.Controls.Add(this.statusStripCSVView);
            this.Controls.Add(this.menuStripCSVView);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/raw_csv_view.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripCSVView;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FormRawCSV";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Raw CSV file view";
            this.Load += new System.EventHandler(this.FormRawCSV_Load);
            this.statusStripCSVView.ResumeLayout(false);
            this.statusStripCSVView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCSVView)).EndInit();
            this.menuStripCSVView.ResumeLayout(false);
            this.menuStripCSVView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.StatusStrip statusStripCSVView;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusRawSave;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusDoing;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusStop;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFile;
        private System.Windows.Forms.DataGridView dataGridViewCSVView;
        private System.Windows.Forms.OpenFileDialog openFileDialogCSV;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCSVView;
        private System.Windows.Forms.MenuStrip menuStripCSVView;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileSelectWorksheetToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem fileTreatmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editRenameColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileSaveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileSaveAsToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialogRawCSV;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem editOvertypingAllowedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editInsertAllowedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem fileExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem editWholeExtractToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editCopyWholeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem editExtractPartToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLines;
        private System.Windows.Forms.ToolStripMenuItem deleteColumnsToolStripMenuItem;
    }
}
