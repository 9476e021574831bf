using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    partial class FormDataExport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataExport));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.statusStripDataExport = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusDoing = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusStop = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabelFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelRecordsUse = new System.Windows.Forms.Label();
            this.labelRecordsIn = new System.Windows.Forms.Label();
            this.labelEntriesOut = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelOutput = new System.Windows.Forms.Label();
            this.labelEntries = new System.Windows.Forms.Label();
            this.labelFilter = new System.Windows.Forms.Label();
            this.labelData = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonFinish = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrevious = new System.Windows.Forms.Button();
            this.tabControlExport = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.labelDetailsFile = new System.Windows.Forms.Label();
            this.labelDetailsFolder = new System.Windows.Forms.Label();
            this.buttonLoadList = new System.Windows.Forms.Button();
            this.userControlDataReadExport = new VeldaTro.Britenix.Program.UserControlDataRead();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.radioButtonFilter = new System.Windows.Forms.RadioButton();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.userControlFilterExport = new VeldaTro.Britenix.Program.UserControlFilter();
            this.tabPageOutput = new System.Windows.Forms.TabPage();
            this.radioButtonDataListingCSV = new System.Windows.Forms.RadioButton();
            this.checkBoxIncludeQuestions = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.radioButtonPortableOpenXML = new System.Windows.Forms.RadioButton();
            this.radioButtonReadableOpenXML = new System.Windows.Forms.RadioButton();
            this.radioButtonPortableCSV = new System.Windows.Forms.RadioButton();
            this.radioButtonReadableCSV = new System.Windows.Forms.RadioButton();
            this.labelOutputOverall = new System.Windows.Forms.Label();
            this.userControlExportTypeGlobal = new VeldaTro.Britenix.Program.UserControlExportType();
            this.tabPageEntries = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.labelMove = new System.Windows.Forms.Label();
            this.labelSelectedEntries = new System.Windows.Forms.Label();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonMainAdd = new System.Windows.Forms.Button();
            this.checkBoxAsText = new System.Windows.Forms.CheckBox();
            this.listViewExportEntries = new System.Windows.Forms.ListView();
            this.columnHeaderExpName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExpSequence = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExpText = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExpType = new System.Windows.Forms.ColumnHeader();
            this.buttonAll = new System.Windows.Forms.Button();
            this.buttonMainSelected = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.openFileDialogList = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogList = new System.Windows.Forms.SaveFileDialog();
            this.timerFilter = new System.Windows.Forms.Timer(this.components);
            this.timerReload = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogOpenXML = new System.Windows.Forms.SaveFileDialog();
            this.statusStripDataExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tabControlExport.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            this.tabPageEntries.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // statusStripDataExport
            // 
            this.statusStripDataExport.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.helpProviderCompanion.SetHelpKeyword(this.statusStripDataExport, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.statusStripDataExport, System.Windows.Forms.HelpNavigator.Topic);
            this.statusStripDataExport.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripDataExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusDoing,
            this.toolStripStatusStop,
            this.toolStripProgressBar,
            this.toolStripStatusLabelFile});
            this.statusStripDataExport.Location = new System.Drawing.Point(0, 406);
            this.statusStripDataExport.Name = "statusStripDataExport";
            this.statusStripDataExport.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.helpProviderCompanion.SetShowHelp(this.statusStripDataExport, true);
            this.statusStripDataExport.ShowItemToolTips = true;
            this.statusStripDataExport.Size = new System.Drawing.Size(556, 22);
            this.statusStripDataExport.TabIndex = 4;
            this.statusStripDataExport.Text = "statusStrip1";
            // 
            // toolStripStatusDoing
            // 
            this.toolStripStatusDoing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusDoing.ImageAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusDoing.Name = "toolStripStatusDoing";
            this.toolStripStatusDoing.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusDoing.Size = new System.Drawing.Size(16, 19);
            this.toolStripStatusDoing.Text = "   ";
            this.toolStripStatusDoing.ToolTipText = "Task in progress";
            this.toolStripStatusDoing.Visible = false;
            // 
            // toolStripStatusStop
            // 
            this.toolStripStatusStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.toolStripStatusStop.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusStop.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.toolStripStatusStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusStop.Name = "toolStripStatusStop";
            this.toolStripStatusStop.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusStop.Size = new System.Drawing.Size(35, 19);
            this.toolStripStatusStop.Text = "Stop";
            this.toolStripStatusStop.ToolTipText = "Stop this process";
            this.toolStripStatusStop.Visible = false;
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.AutoSize = false;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripProgressBar.Size = new System.Drawing.Size(150, 18);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBar.ToolTipText = "Progress of background task";
            this.toolStripProgressBar.Visible = false;
            // 
            // toolStripStatusLabelFile
            // 
            this.toolStripStatusLabelFile.Name = "toolStripStatusLabelFile";
            this.toolStripStatusLabelFile.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusLabelFile.Size = new System.Drawing.Size(545, 17);
            this.toolStripStatusLabelFile.Spring = true;
            this.toolStripStatusLabelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelFile.ToolTipText = "File being viewed";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.splitContainer1, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.splitContainer1, System.Windows.Forms.HelpNavigator.Topic);
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.labelRecordsUse);
            this.splitContainer1.Panel1.Controls.Add(this.labelRecordsIn);
            this.splitContainer1.Panel1.Controls.Add(this.labelEntriesOut);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.labelOutput);
            this.splitContainer1.Panel1.Controls.Add(this.labelEntries);
            this.splitContainer1.Panel1.Controls.Add(this.labelFilter);
            this.splitContainer1.Panel1.Controls.Add(this.labelData);
            this.splitContainer1.Panel1.Controls.Add(this.labelHeader);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelButtons);
            this.splitContainer1.Panel2.Controls.Add(this.tabControlExport);
            this.helpProviderCompanion.SetHelpKeyword(this.splitContainer1.Panel2, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.splitContainer1.Panel2, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProviderCompanion.SetShowHelp(this.splitContainer1.Panel2, true);
            this.helpProviderCompanion.SetShowHelp(this.splitContainer1, true);
            this.splitContainer1.Size = new System.Drawing.Size(556, 406);
            this.splitContainer1.SplitterDistance = 152;
            this.splitContainer1.TabIndex = 0;
            // 
            // labelRecordsUse
            // 
            this.labelRecordsUse.AutoSize = true;
            this.labelRecordsUse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelRecordsUse.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.labelRecordsUse, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelRecordsUse, System.Windows.Forms.HelpNavigator.Topic);
            this.labelRecordsUse.Location = new System.Drawing.Point(4, 168);
            this.labelRecordsUse.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelRecordsUse.Name = "labelRecordsUse";
            this.helpProviderCompanion.SetShowHelp(this.labelRecordsUse, true);
            this.labelRecordsUse.Size = new System.Drawing.Size(83, 13);
            this.labelRecordsUse.TabIndex = 8;
            this.labelRecordsUse.Text = "? records to use";
            // 
            // labelRecordsIn
            // 
            this.labelRecordsIn.AutoSize = true;
            this.labelRecordsIn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelRecordsIn.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.labelRecordsIn, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelRecordsIn, System.Windows.Forms.HelpNavigator.Topic);
            this.labelRecordsIn.Location = new System.Drawing.Point(4, 145);
            this.labelRecordsIn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelRecordsIn.Name = "labelRecordsIn";
            this.helpProviderCompanion.SetShowHelp(this.labelRecordsIn, true);
            this.labelRecordsIn.Size = new System.Drawing.Size(78, 13);
            this.labelRecordsIn.TabIndex = 5;
            this.labelRecordsIn.Text = "? records in file";
            // 
            // labelEntriesOut
            // 
            this.labelEntriesOut.AutoSize = true;
            this.labelEntriesOut.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelEntriesOut.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntriesOut, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntriesOut, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntriesOut.Location = new System.Drawing.Point(4, 189);
            this.labelEntriesOut.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEntriesOut.Name = "labelEntriesOut";
            this.helpProviderCompanion.SetShowHelp(this.labelEntriesOut, true);
            this.labelEntriesOut.Size = new System.Drawing.Size(47, 13);
            this.labelEntriesOut.TabIndex = 6;
            this.labelEntriesOut.Text = "? entries";
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label3, System.Windows.Forms.HelpNavigator.Topic);
            this.label3.Location = new System.Drawing.Point(2, 350);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, true);
            this.label3.Size = new System.Drawing.Size(148, 56);
            this.label3.TabIndex = 7;
            this.label3.Text = "Only the data is output here.  The entry details (meta data) are not exported.";
            // 
            // labelOutput
            // 
            this.labelOutput.AutoSize = true;
            this.labelOutput.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelOutput, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelOutput, System.Windows.Forms.HelpNavigator.Topic);
            this.labelOutput.Location = new System.Drawing.Point(11, 89);
            this.labelOutput.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelOutput.Name = "labelOutput";
            this.helpProviderCompanion.SetShowHelp(this.labelOutput, true);
            this.labelOutput.Size = new System.Drawing.Size(104, 13);
            this.labelOutput.TabIndex = 3;
            this.labelOutput.Text = "Choose output types";
            // 
            // labelEntries
            // 
            this.labelEntries.AutoSize = true;
            this.labelEntries.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntries, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntries, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntries.Location = new System.Drawing.Point(11, 114);
            this.labelEntries.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEntries.Name = "labelEntries";
            this.helpProviderCompanion.SetShowHelp(this.labelEntries, true);
            this.labelEntries.Size = new System.Drawing.Size(116, 13);
            this.labelEntries.TabIndex = 4;
            this.labelEntries.Text = "Select entries to output";
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFilter, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFilter.Location = new System.Drawing.Point(11, 65);
            this.labelFilter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelFilter.Name = "labelFilter";
            this.helpProviderCompanion.SetShowHelp(this.labelFilter, true);
            this.labelFilter.Size = new System.Drawing.Size(120, 13);
            this.labelFilter.TabIndex = 2;
            this.labelFilter.Text = "Select records to output";
            // 
            // labelData
            // 
            this.labelData.AutoSize = true;
            this.labelData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelData, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelData, System.Windows.Forms.HelpNavigator.Topic);
            this.labelData.Location = new System.Drawing.Point(11, 41);
            this.labelData.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelData.Name = "labelData";
            this.helpProviderCompanion.SetShowHelp(this.labelData, true);
            this.labelData.Size = new System.Drawing.Size(127, 13);
            this.labelData.TabIndex = 1;
            this.labelData.Text = "Choose data file to export";
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelHeader, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelHeader, System.Windows.Forms.HelpNavigator.Topic);
            this.labelHeader.Location = new System.Drawing.Point(2, 15);
            this.labelHeader.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelHeader.Name = "labelHeader";
            this.helpProviderCompanion.SetShowHelp(this.labelHeader, true);
            this.labelHeader.Size = new System.Drawing.Size(109, 13);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "Data exporting wizard";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonSave);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonFinish);
            this.panelButtons.Controls.Add(this.buttonNext);
            this.panelButtons.Controls.Add(this.buttonPrevious);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProviderCompanion.SetHelpKeyword(this.panelButtons, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.panelButtons, System.Windows.Forms.HelpNavigator.Topic);
            this.panelButtons.Location = new System.Drawing.Point(0, 376);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(2);
            this.panelButtons.Name = "panelButtons";
            this.helpProviderCompanion.SetShowHelp(this.panelButtons, true);
            this.panelButtons.Size = new System.Drawing.Size(396, 26);
            this.panelButtons.TabIndex = 0;
            // 
            // buttonSave
            // 
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSave, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSave, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSave.Location = new System.Drawing.Point(17, 4);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(2);
            this.buttonSave.Name = "buttonSave";
            this.helpProviderCompanion.SetShowHelp(this.buttonSave, true);
            this.buttonSave.Size = new System.Drawing.Size(95, 19);
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "&Save details";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.Location = new System.Drawing.Point(335, 4);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(58, 19);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonFinish
            // 
            this.buttonFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonFinish, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonFinish, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonFinish.Location = new System.Drawing.Point(268, 4);
            this.buttonFinish.Margin = new System.Windows.Forms.Padding(2);
            this.buttonFinish.Name = "buttonFinish";
            this.helpProviderCompanion.SetShowHelp(this.buttonFinish, true);
            this.buttonFinish.Size = new System.Drawing.Size(58, 19);
            this.buttonFinish.TabIndex = 3;
            this.buttonFinish.Text = "&Finish";
            this.buttonFinish.UseVisualStyleBackColor = true;
            this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonNext, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonNext, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonNext.Location = new System.Drawing.Point(200, 4);
            this.buttonNext.Margin = new System.Windows.Forms.Padding(2);
            this.buttonNext.Name = "buttonNext";
            this.helpProviderCompanion.SetShowHelp(this.buttonNext, true);
            this.buttonNext.Size = new System.Drawing.Size(58, 19);
            this.buttonNext.TabIndex = 2;
            this.buttonNext.Text = "&Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonPrevious, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonPrevious, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonPrevious.Location = new System.Drawing.Point(132, 4);
            this.buttonPrevious.Margin = new System.Windows.Forms.Padding(2);
            this.buttonPrevious.Name = "buttonPrevious";
            this.helpProviderCompanion.SetShowHelp(this.buttonPrevious, true);
            this.buttonPrevious.Size = new System.Drawing.Size(58, 19);
            this.buttonPrevious.TabIndex = 1;
            this.buttonPrevious.Text = "&Previous";
            this.buttonPrevious.UseVisualStyleBackColor = true;
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            // 
            // tabControlExport
            // 
            this.tabControlExport.Controls.Add(this.tabPageData);
            this.tabControlExport.Controls.Add(this.tabPageFilter);
            this.tabControlExport.Controls.Add(this.tabPageOutput);
            this.tabControlExport.Controls.Add(this.tabPageEntries);
            this.tabControlExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.tabControlExport, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabControlExport, System.Windows.Forms.HelpNavigator.Topic);
            this.tabControlExport.ItemSize = new System.Drawing.Size(50, 10);
            this.tabControlExport.Location = new System.Drawing.Point(0, 0);
            this.tabControlExport.Margin = new System.Windows.Forms.Padding(2);
            this.tabControlExport.Name = "tabControlExport";
            this.tabControlExport.SelectedIndex = 0;
            this.helpProviderCompanion.SetShowHelp(this.tabControlExport, true);
            this.tabControlExport.ShowToolTips = true;
            this.tabControlExport.Size = new System.Drawing.Size(396, 402);
            this.tabControlExport.TabIndex = 1;
            // 
            // tabPageData
            // 
            this.tabPageData.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageData.Controls.Add(this.labelDetailsFile);
            this.tabPageData.Controls.Add(this.labelDetailsFolder);
            this.tabPageData.Controls.Add(this.buttonLoadList);
            this.tabPageData.Controls.Add(this.userControlDataReadExport);
            this.tabPageData.Controls.Add(this.label4);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageData, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageData, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageData.Location = new System.Drawing.Point(4, 14);
            this.tabPageData.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Padding = new System.Windows.Forms.Padding(2);
            this.helpProviderCompanion.SetShowHelp(this.tabPageData, true);
            this.tabPageData.Size = new System.Drawing.Size(388, 384);
            this.tabPageData.TabIndex = 0;
            this.tabPageData.Tag = "";
            this.tabPageData.ToolTipText = "Select the data file to export";
            // 
            // labelDetailsFile
            // 
            this.labelDetailsFile.AutoSize = true;
            this.labelDetailsFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelDetailsFile, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelDetailsFile, System.Windows.Forms.HelpNavigator.Topic);
            this.labelDetailsFile.Location = new System.Drawing.Point(12, 284);
            this.labelDetailsFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDetailsFile.Name = "labelDetailsFile";
            this.helpProviderCompanion.SetShowHelp(this.labelDetailsFile, true);
            this.labelDetailsFile.Size = new System.Drawing.Size(32, 13);
            this.labelDetailsFile.TabIndex = 7;
            this.labelDetailsFile.Text = "File:  ";
            // 
            // labelDetailsFolder
            // 
            this.labelDetailsFolder.AutoSize = true;
            this.labelDetailsFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelDetailsFolder, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelDetailsFolder, System.Windows.Forms.HelpNavigator.Topic);
            this.labelDetailsFolder.Location = new System.Drawing.Point(12, 264);
            this.labelDetailsFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDetailsFolder.Name = "labelDetailsFolder";
            this.helpProviderCompanion.SetShowHelp(this.labelDetailsFolder, true);
            this.labelDetailsFolder.Size = new System.Drawing.Size(45, 13);
            this.labelDetailsFolder.TabIndex = 6;
            this.labelDetailsFolder.Text = "Folder:  ";
            // 
            // buttonLoadList
            // 
            this.buttonLoadList.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonLoadList, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonLoadList, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonLoadList.Location = new System.Drawing.Point(6, 223);
            this.buttonLoadList.Margin = new System.Windows.Forms.Padding(2);
            this.buttonLoadList.Name = "buttonLoadList";
            this.helpProviderCompanion.SetShowHelp(this.buttonLoadList, true);
            this.buttonLoadList.Size = new System.Drawing.Size(184, 25);
            this.buttonLoadList.TabIndex = 5;
            this.buttonLoadList.Text = "&Load an Export Details file";
            this.buttonLoadList.UseVisualStyleBackColor = true;
            this.buttonLoadList.Click += new System.EventHandler(this.buttonLoadList_Click);
            // 
            // userControlDataReadExport
            // 
            this.userControlDataReadExport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userControlDataReadExport.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.helpProviderCompanion.SetHelpKeyword(this.userControlDataReadExport, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.userControlDataReadExport, System.Windows.Forms.HelpNavigator.Topic);
            this.userControlDataReadExport.Location = new System.Drawing.Point(6, 35);
            this.userControlDataReadExport.Margin = new System.Windows.Forms.Padding(2);
            this.userControlDataReadExport.Name = "userControlDataReadExport";
            this.helpProviderCompanion.SetShowHelp(this.userControlDataReadExport, true);
            this.userControlDataReadExport.Size = new System.Drawing.Size(374, 163);
            this.userControlDataReadExport.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.label4, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label4, System.Windows.Forms.HelpNavigator.Topic);
            this.label4.Location = new System.Drawing.Point(12, 6);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.helpProviderCompanion.SetShowHelp(this.label4, true);
            this.label4.Size = new System.Drawing.Size(223, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Data: open the data file to export records from";
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageFilter.Controls.Add(this.radioButtonFilter);
            this.tabPageFilter.Controls.Add(this.radioButtonAll);
            this.tabPageFilter.Controls.Add(this.label1);
            this.tabPageFilter.Controls.Add(this.userControlFilterExport);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageFilter, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageFilter.Location = new System.Drawing.Point(4, 14);
            this.tabPageFilter.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Padding = new System.Windows.Forms.Padding(2);
            this.helpProviderCompanion.SetShowHelp(this.tabPageFilter, true);
            this.tabPageFilter.Size = new System.Drawing.Size(388, 384);
            this.tabPageFilter.TabIndex = 1;
            this.tabPageFilter.ToolTipText = "Select the records to export";
            // 
            // radioButtonFilter
            // 
            this.radioButtonFilter.AutoSize = true;
            this.radioButtonFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonFilter, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonFilter, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonFilter.Location = new System.Drawing.Point(14, 50);
            this.radioButtonFilter.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonFilter.Name = "radioButtonFilter";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonFilter, true);
            this.radioButtonFilter.Size = new System.Drawing.Size(111, 18);
            this.radioButtonFilter.TabIndex = 2;
            this.radioButtonFilter.Text = "&Selected records";
            this.radioButtonFilter.UseVisualStyleBackColor = true;
            this.radioButtonFilter.CheckedChanged += new System.EventHandler(this.radioButtonFilter_CheckedChanged);
            // 
            // radioButtonAll
            // 
            this.radioButtonAll.AutoSize = true;
            this.radioButtonAll.Checked = true;
            this.radioButtonAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAll, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAll, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonAll.Location = new System.Drawing.Point(14, 28);
            this.radioButtonAll.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonAll.Name = "radioButtonAll";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAll, true);
            this.radioButtonAll.Size = new System.Drawing.Size(149, 18);
            this.radioButtonAll.TabIndex = 1;
            this.radioButtonAll.TabStop = true;
            this.radioButtonAll.Text = "&All records in the data file";
            this.radioButtonAll.UseVisualStyleBackColor = true;
            this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonAll_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, System.Windows.Forms.HelpNavigator.Topic);
            this.label1.Location = new System.Drawing.Point(12, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new System.Drawing.Size(243, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Filter: set the definition for the records to be output";
            // 
            // userControlFilterExport
            // 
            this.userControlFilterExport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.userControlFilterExport, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.userControlFilterExport, System.Windows.Forms.HelpNavigator.Topic);
            this.userControlFilterExport.Location = new System.Drawing.Point(2, 114);
            this.userControlFilterExport.Margin = new System.Windows.Forms.Padding(2);
            this.userControlFilterExport.Name = "userControlFilterExport";
            this.helpProviderCompanion.SetShowHelp(this.userControlFilterExport, true);
            this.userControlFilterExport.Size = new System.Drawing.Size(384, 242);
            this.userControlFilterExport.TabIndex = 3;
            // 
            // tabPageOutput
            // 
            this.tabPageOutput.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageOutput.Controls.Add(this.radioButtonDataListingCSV);
            this.tabPageOutput.Controls.Add(this.checkBoxIncludeQuestions);
            this.tabPageOutput.Controls.Add(this.label7);
            this.tabPageOutput.Controls.Add(this.label6);
            this.tabPageOutput.Controls.Add(this.radioButtonPortableOpenXML);
            this.tabPageOutput.Controls.Add(this.radioButtonReadableOpenXML);
            this.tabPageOutput.Controls.Add(this.radioButtonPortableCSV);
            this.tabPageOutput.Controls.Add(this.radioButtonReadableCSV);
            this.tabPageOutput.Controls.Add(this.labelOutputOverall);
            this.tabPageOutput.Controls.Add(this.userControlExportTypeGlobal);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageOutput, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageOutput, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageOutput.Location = new System.Drawing.Point(4, 14);
            this.tabPageOutput.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageOutput.Name = "tabPageOutput";
            this.tabPageOutput.Padding = new System.Windows.Forms.Padding(2);
            this.helpProviderCompanion.SetShowHelp(this.tabPageOutput, true);
            this.tabPageOutput.Size = new System.Drawing.Size(388, 384);
            this.tabPageOutput.TabIndex = 3;
            this.tabPageOutput.ToolTipText = "Select the type of output required";
            // 
            // radioButtonDataListingCSV
            // 
            this.radioButtonDataListingCSV.AutoSize = true;
            this.radioButtonDataListingCSV.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonDataListingCSV, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonDataListingCSV, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonDataListingCSV.Location = new System.Drawing.Point(164, 117);
            this.radioButtonDataListingCSV.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonDataListingCSV.Name = "radioButtonDataListingCSV";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonDataListingCSV, true);
            this.radioButtonDataListingCSV.Size = new System.Drawing.Size(101, 18);
            this.radioButtonDataListingCSV.TabIndex = 9;
            this.radioButtonDataListingCSV.Text = "&Listing by entry";
            this.radioButtonDataListingCSV.UseVisualStyleBackColor = true;
            this.radioButtonDataListingCSV.CheckedChanged += new System.EventHandler(this.radioButtonDataListingCSV_CheckedChanged);
            // 
            // checkBoxIncludeQuestions
            // 
            this.checkBoxIncludeQuestions.AutoSize = true;
            this.checkBoxIncludeQuestions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIncludeQuestions, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIncludeQuestions, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxIncludeQuestions.Location = new System.Drawing.Point(39, 138);
            this.checkBoxIncludeQuestions.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxIncludeQuestions.Name = "checkBoxIncludeQuestions";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxIncludeQuestions, true);
            this.checkBoxIncludeQuestions.Size = new System.Drawing.Size(150, 18);
            this.checkBoxIncludeQuestions.TabIndex = 8;
            this.checkBoxIncludeQuestions.Text = "Include question text row";
            this.checkBoxIncludeQuestions.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label7, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label7, System.Windows.Forms.HelpNavigator.Topic);
            this.label7.Location = new System.Drawing.Point(40, 76);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.helpProviderCompanion.SetShowHelp(this.label7, true);
            this.label7.Size = new System.Drawing.Size(56, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "CSV view:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label6, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label6, System.Windows.Forms.HelpNavigator.Topic);
            this.label6.Location = new System.Drawing.Point(40, 29);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.helpProviderCompanion.SetShowHelp(this.label6, true);
            this.label6.Size = new System.Drawing.Size(111, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Excel / OpenXML file:";
            // 
            // radioButtonPortableOpenXML
            // 
            this.radioButtonPortableOpenXML.AutoSize = true;
            this.radioButtonPortableOpenXML.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPortableOpenXML, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPortableOpenXML, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonPortableOpenXML.Location = new System.Drawing.Point(164, 49);
            this.radioButtonPortableOpenXML.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonPortableOpenXML.Name = "radioButtonPortableOpenXML";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonPortableOpenXML, true);
            this.radioButtonPortableOpenXML.Size = new System.Drawing.Size(111, 18);
            this.radioButtonPortableOpenXML.TabIndex = 3;
            this.radioButtonPortableOpenXML.Text = "&QPSMR portable";
            this.radioButtonPortableOpenXML.UseVisualStyleBackColor = true;
            this.radioButtonPortableOpenXML.CheckedChanged += new System.EventHandler(this.radioButtonPortableOpenXML_CheckedChanged);
            // 
            // radioButtonReadableOpenXML
            // 
            this.radioButtonReadableOpenXML.AutoSize = true;
            this.radioButtonReadableOpenXML.Checked = true;
            this.radioButtonReadableOpenXML.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonReadableOpenXML, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonReadableOpenXML, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonReadableOpenXML.Location = new System.Drawing.Point(164, 28);
            this.radioButtonReadableOpenXML.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonReadableOpenXML.Name = "radioButtonReadableOpenXML";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonReadableOpenXML, true);
            this.radioButtonReadableOpenXML.Size = new System.Drawing.Size(110, 18);
            this.radioButtonReadableOpenXML.TabIndex = 2;
            this.radioButtonReadableOpenXML.TabStop = true;
            this.radioButtonReadableOpenXML.Text = "&Readable output";
            this.radioButtonReadableOpenXML.UseVisualStyleBackColor = true;
            this.radioButtonReadableOpenXML.CheckedChanged += new System.EventHandler(this.radioButtonReadableOpenXML_CheckedChanged);
            // 
            // radioButtonPortableCSV
            // 
            this.radioButtonPortableCSV.AutoSize = true;
            this.radioButtonPortableCSV.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPortableCSV, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPortableCSV, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonPortableCSV.Location = new System.Drawing.Point(164, 96);
            this.radioButtonPortableCSV.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonPortableCSV.Name = "radioButtonPortableCSV";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonPortableCSV, true);
            this.radioButtonPortableCSV.Size = new System.Drawing.Size(111, 18);
            this.radioButtonPortableCSV.TabIndex = 6;
            this.radioButtonPortableCSV.Text = "&QPSMR portable";
            this.radioButtonPortableCSV.UseVisualStyleBackColor = true;
            this.radioButtonPortableCSV.CheckedChanged += new System.EventHandler(this.radioButtonPortableCSV_CheckedChanged);
            // 
            // radioButtonReadableCSV
            // 
            this.radioButtonReadableCSV.AutoSize = true;
            this.radioButtonReadableCSV.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonReadableCSV, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonReadableCSV, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonReadableCSV.Location = new System.Drawing.Point(164, 75);
            this.radioButtonReadableCSV.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonReadableCSV.Name = "radioButtonReadableCSV";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonReadableCSV, true);
            this.radioButtonReadableCSV.Size = new System.Drawing.Size(110, 18);
            this.radioButtonReadableCSV.TabIndex = 5;
            this.radioButtonReadableCSV.Text = "&Readable output";
            this.radioButtonReadableCSV.UseVisualStyleBackColor = true;
            this.radioButtonReadableCSV.CheckedChanged += new System.EventHandler(this.radioButtonReadableCSV_CheckedChanged);
            // 
            // labelOutputOverall
            // 
            this.labelOutputOverall.AutoSize = true;
            this.labelOutputOverall.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelOutputOverall, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelOutputOverall, System.Windows.Forms.HelpNavigator.Topic);
            this.labelOutputOverall.Location = new System.Drawing.Point(11, 6);
            this.labelOutputOverall.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelOutputOverall.Name = "labelOutputOverall";
            this.helpProviderCompanion.SetShowHelp(this.labelOutputOverall, true);
            this.labelOutputOverall.Size = new System.Drawing.Size(232, 13);
            this.labelOutputOverall.TabIndex = 0;
            this.labelOutputOverall.Text = "Output: set the overall type of output required ...";
            // 
            // userControlExportTypeGlobal
            // 
            this.userControlExportTypeGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.userControlExportTypeGlobal, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.userControlExportTypeGlobal, System.Windows.Forms.HelpNavigator.Topic);
            this.userControlExportTypeGlobal.Location = new System.Drawing.Point(0, 158);
            this.userControlExportTypeGlobal.Margin = new System.Windows.Forms.Padding(2);
            this.userControlExportTypeGlobal.Name = "userControlExportTypeGlobal";
            this.helpProviderCompanion.SetShowHelp(this.userControlExportTypeGlobal, true);
            this.userControlExportTypeGlobal.Size = new System.Drawing.Size(386, 203);
            this.userControlExportTypeGlobal.TabIndex = 7;
            // 
            // tabPageEntries
            // 
            this.tabPageEntries.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageEntries.Controls.Add(this.label5);
            this.tabPageEntries.Controls.Add(this.labelMove);
            this.tabPageEntries.Controls.Add(this.labelSelectedEntries);
            this.tabPageEntries.Controls.Add(this.buttonMoveDown);
            this.tabPageEntries.Controls.Add(this.buttonMoveUp);
            this.tabPageEntries.Controls.Add(this.buttonRemove);
            this.tabPageEntries.Controls.Add(this.buttonMainAdd);
            this.tabPageEntries.Controls.Add(this.checkBoxAsText);
            this.tabPageEntries.Controls.Add(this.listViewExportEntries);
            this.tabPageEntries.Controls.Add(this.buttonAll);
            this.tabPageEntries.Controls.Add(this.buttonMainSelected);
            this.tabPageEntries.Controls.Add(this.label2);
            this.helpProviderCompanion.SetHelpKeyword(this.tabPageEntries, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.tabPageEntries, System.Windows.Forms.HelpNavigator.Topic);
            this.tabPageEntries.Location = new System.Drawing.Point(4, 14);
            this.tabPageEntries.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageEntries.Name = "tabPageEntries";
            this.tabPageEntries.Padding = new System.Windows.Forms.Padding(2);
            this.helpProviderCompanion.SetShowHelp(this.tabPageEntries, true);
            this.tabPageEntries.Size = new System.Drawing.Size(388, 384);
            this.tabPageEntries.TabIndex = 2;
            this.tabPageEntries.ToolTipText = "Select the entries to export";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label5.Location = new System.Drawing.Point(10, 26);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(124, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Replace whole list with...";
            // 
            // labelMove
            // 
            this.labelMove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMove, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMove, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMove.Location = new System.Drawing.Point(302, 228);
            this.labelMove.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMove.Name = "labelMove";
            this.helpProviderCompanion.SetShowHelp(this.labelMove, true);
            this.labelMove.Size = new System.Drawing.Size(68, 31);
            this.labelMove.TabIndex = 9;
            this.labelMove.Text = "Move selected";
            // 
            // labelSelectedEntries
            // 
            this.labelSelectedEntries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSelectedEntries.AutoSize = true;
            this.labelSelectedEntries.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelSelectedEntries.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.labelSelectedEntries, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelSelectedEntries, System.Windows.Forms.HelpNavigator.Topic);
            this.labelSelectedEntries.Location = new System.Drawing.Point(300, 129);
            this.labelSelectedEntries.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelSelectedEntries.Name = "labelSelectedEntries";
            this.helpProviderCompanion.SetShowHelp(this.labelSelectedEntries, true);
            this.labelSelectedEntries.Size = new System.Drawing.Size(59, 13);
            this.labelSelectedEntries.TabIndex = 6;
            this.labelSelectedEntries.Text = "? selected:";
            this.labelSelectedEntries.Visible = false;
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMoveDown, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMoveDown, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveDown.Image")));
            this.buttonMoveDown.Location = new System.Drawing.Point(354, 261);
            this.buttonMoveDown.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.helpProviderCompanion.SetShowHelp(this.buttonMoveDown, true);
            this.buttonMoveDown.Size = new System.Drawing.Size(30, 32);
            this.buttonMoveDown.TabIndex = 11;
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMoveUp, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMoveUp, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveUp.Image")));
            this.buttonMoveUp.Location = new System.Drawing.Point(302, 261);
            this.buttonMoveUp.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.helpProviderCompanion.SetShowHelp(this.buttonMoveUp, true);
            this.buttonMoveUp.Size = new System.Drawing.Size(30, 32);
            this.buttonMoveUp.TabIndex = 10;
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRemove, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonRemove.Location = new System.Drawing.Point(302, 198);
            this.buttonRemove.Margin = new System.Windows.Forms.Padding(2);
            this.buttonRemove.Name = "buttonRemove";
            this.helpProviderCompanion.SetShowHelp(this.buttonRemove, true);
            this.buttonRemove.Size = new System.Drawing.Size(80, 20);
            this.buttonRemove.TabIndex = 8;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonMainAdd
            // 
            this.buttonMainAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMainAdd, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMainAdd, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMainAdd.Location = new System.Drawing.Point(13, 83);
            this.buttonMainAdd.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMainAdd.Name = "buttonMainAdd";
            this.helpProviderCompanion.SetShowHelp(this.buttonMainAdd, true);
            this.buttonMainAdd.Size = new System.Drawing.Size(208, 20);
            this.buttonMainAdd.TabIndex = 4;
            this.buttonMainAdd.Text = "Add main window selected to list";
            this.buttonMainAdd.UseVisualStyleBackColor = true;
            this.buttonMainAdd.Click += new System.EventHandler(this.buttonMainAdd_Click);
            // 
            // checkBoxAsText
            // 
            this.checkBoxAsText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAsText.AutoSize = true;
            this.checkBoxAsText.CheckAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxAsText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAsText, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAsText, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxAsText.Location = new System.Drawing.Point(319, 163);
            this.checkBoxAsText.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxAsText.Name = "checkBoxAsText";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxAsText, true);
            this.checkBoxAsText.Size = new System.Drawing.Size(65, 18);
            this.checkBoxAsText.TabIndex = 7;
            this.checkBoxAsText.Text = "AsText";
            this.checkBoxAsText.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxAsText.UseVisualStyleBackColor = true;
            this.checkBoxAsText.CheckedChanged += new System.EventHandler(this.checkBoxAsText_CheckedChanged);
            // 
            // listViewExportEntries
            // 
            this.listViewExportEntries.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewExportEntries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderExpName,
            this.columnHeaderExpSequence,
            this.columnHeaderExpText,
            this.columnHeaderExpType});
            this.listViewExportEntries.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewExportEntries, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewExportEntries, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewExportEntries.HideSelection = false;
            this.listViewExportEntries.Location = new System.Drawing.Point(13, 107);
            this.listViewExportEntries.Margin = new System.Windows.Forms.Padding(2);
            this.listViewExportEntries.Name = "listViewExportEntries";
            this.helpProviderCompanion.SetShowHelp(this.listViewExportEntries, true);
            this.listViewExportEntries.Size = new System.Drawing.Size(280, 258);
            this.listViewExportEntries.TabIndex = 5;
            this.listViewExportEntries.UseCompatibleStateImageBehavior = false;
            this.listViewExportEntries.View = System.Windows.Forms.View.Details;
            this.listViewExportEntries.SelectedIndexChanged += new System.EventHandler(this.listViewExportEntries_SelectedIndexChanged);
            // 
            // columnHeaderExpName
            // 
            this.columnHeaderExpName.Text = "Name";
            this.columnHeaderExpName.Width = 90;
            // 
            // columnHeaderExpSequence
            // 
            this.columnHeaderExpSequence.Text = "Seq";
            this.columnHeaderExpSequence.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeaderExpSequence.Width = 42;
            // 
            // columnHeaderExpText
            // 
            this.columnHeaderExpText.Text = "Text";
            this.columnHeaderExpText.Width = 113;
            // 
            // columnHeaderExpType
            // 
            this.columnHeaderExpType.Text = "Type of Export";
            this.columnHeaderExpType.Width = 91;
            // 
            // buttonAll
            // 
            this.buttonAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonAll, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonAll, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonAll.Location = new System.Drawing.Point(148, 23);
            this.buttonAll.Margin = new System.Windows.Forms.Padding(2);
            this.buttonAll.Name = "buttonAll";
            this.helpProviderCompanion.SetShowHelp(this.buttonAll, true);
            this.buttonAll.Size = new System.Drawing.Size(236, 20);
            this.buttonAll.TabIndex = 2;
            this.buttonAll.Text = "All relevant entries in project";
            this.buttonAll.UseVisualStyleBackColor = true;
            this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
            // 
            // buttonMainSelected
            // 
            this.buttonMainSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMainSelected, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMainSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMainSelected.Location = new System.Drawing.Point(148, 46);
            this.buttonMainSelected.Margin = new System.Windows.Forms.Padding(2);
            this.buttonMainSelected.Name = "buttonMainSelected";
            this.helpProviderCompanion.SetShowHelp(this.buttonMainSelected, true);
            this.buttonMainSelected.Size = new System.Drawing.Size(236, 20);
            this.buttonMainSelected.TabIndex = 3;
            this.buttonMainSelected.Text = " Main window selected relevant entries";
            this.buttonMainSelected.UseVisualStyleBackColor = true;
            this.buttonMainSelected.Click += new System.EventHandler(this.buttonMainSelected_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label2, System.Windows.Forms.HelpNavigator.Topic);
            this.label2.Location = new System.Drawing.Point(10, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, true);
            this.label2.Size = new System.Drawing.Size(204, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Entries: choose the list of entries to output";
            // 
            // openFileDialogList
            // 
            this.openFileDialogList.DefaultExt = "xml";
            this.openFileDialogList.FileName = "Export details";
            this.openFileDialogList.Filter = "Export details (xml)|*.xml";
            this.openFileDialogList.Title = "Select an Export Details file";
            // 
            // saveFileDialogList
            // 
            this.saveFileDialogList.DefaultExt = "xml";
            this.saveFileDialogList.FileName = "Export details";
            this.saveFileDialogList.Filter = "Export details (xml)|*.xml";
            this.saveFileDialogList.Title = "Name the new Export Details file";
            // 
            // timerFilter
            // 
            this.timerFilter.Interval = 200;
            this.timerFilter.Tick += new System.EventHandler(this.timerFilter_Tick);
            // 
            // timerReload
            // 
            this.timerReload.Interval = 200;
            this.timerReload.Tick += new System.EventHandler(this.timerReload_Tick);
            // 
            // saveFileDialogOpenXML
            // 
            this.saveFileDialogOpenXML.DefaultExt = "xlsx";
            this.saveFileDialogOpenXML.Filter = "Excel / OpenXML spreadsheet (xlsx)|*.xlsx";
            this.saveFileDialogOpenXML.RestoreDirectory = true;
            this.saveFileDialogOpenXML.Title = "Choose name for new spreadsheet data file";
            // 
            // FormDataExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 428);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStripDataExport);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/data_export.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormDataExport";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Data export";
            this.Load += new System.EventHandler(this.FormDataExport_Load);
            this.statusStripDataExport.ResumeLayout(false);
            this.statusStripDataExport.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.tabControlExport.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.tabPageData.PerformLayout();
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageFilter.PerformLayout();
            this.tabPageOutput.ResumeLayout(false);
            this.tabPageOutput.PerformLayout();
            this.tabPageEntries.ResumeLayout(false);
            this.tabPageEntries.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private HelpProvider helpProviderCompanion;
        private SplitContainer splitContainer1;
        private Panel panelButtons;
        private TabControl tabControlExport;
        private TabPage tabPageData;
        private TabPage tabPageFilter;
        private ToolStripStatusLabel toolStripStatusDoing;
        private ToolStripStatusLabel toolStripStatusStop;
        private ToolStripProgressBar toolStripProgressBar;
        private ToolStripStatusLabel toolStripStatusLabelFile;
        private StatusStrip statusStripDataExport;
        private TabPage tabPageEntries;
        private TabPage tabPageOutput;
        private Label labelHeader;
        private Label labelFilter;
        private Label labelData;
        private Label labelOutput;
        private Label labelEntries;
        private Button buttonCancel;
        private Button buttonFinish;
        private Button buttonNext;
        private Button buttonPrevious;
        private Label label1;
        private UserControlFilter userControlFilterExport;
        private RadioButton radioButtonFilter;
        private RadioButton radioButtonAll;
        private Label label2;
        private Label label3;
        private Label label4;
        private UserControlDataRead userControlDataReadExport;
        private Button buttonMainSelected;
        private UserControlExportType userControlExportTypeGlobal;
        private RadioButton radioButtonPortableCSV;
        private RadioButton radioButtonReadableCSV;
        private Label labelOutputOverall;
        private Label labelEntriesOut;
        private Button buttonSave;
        private OpenFileDialog openFileDialogList;
        private SaveFileDialog saveFileDialogList;
        private Button buttonLoadList;
        private Label labelRecordsIn;
        private Label labelRecordsUse;
        private Timer timerFilter;
        private Button buttonAll;
        internal ListView listViewExportEntries;
        private ColumnHeader columnHeaderExpName;
        private ColumnHeader columnHeaderExpSequence;
        private ColumnHeader columnHeaderExpText;
        private ColumnHeader columnHeaderExpType;
        private CheckBox checkBoxAsText;
        private Button buttonMainAdd;
        private Button buttonRemove;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Label labelMove;
        private Label labelSelectedEntries;
        private Label labelDetailsFolder;
        private Label labelDetailsFile;
        private Label label5;
        private Timer timerReload;
        private Label label7;
        private Label label6;
        private RadioButton radioButtonPortableOpenXML;
        private RadioButton radioButtonReadableOpenXML;
        private SaveFileDialog saveFileDialogOpenXML;
        private CheckBox checkBoxIncludeQuestions;
        private RadioButton radioButtonDataListingCSV;
    }
}
