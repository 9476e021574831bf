using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    partial class FormWeighting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWeighting));
            this.statusStripWeight = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusRawSave = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusDoing = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusStart = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusStop = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabelIteration = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.checkBoxConstrainHalt = new System.Windows.Forms.CheckBox();
            this.labelMaxReached = new System.Windows.Forms.Label();
            this.labelMinReached = new System.Windows.Forms.Label();
            this.labelMaxAllowed = new System.Windows.Forms.Label();
            this.numericUpDownMaxAllowed = new System.Windows.Forms.NumericUpDown();
            this.labelMinAllowed = new System.Windows.Forms.Label();
            this.checkBoxConstrain = new System.Windows.Forms.CheckBox();
            this.numericUpDownMinAllowed = new System.Windows.Forms.NumericUpDown();
            this.labelAverage = new System.Windows.Forms.Label();
            this.textBoxAveragePrecision = new System.Windows.Forms.TextBox();
            this.labelWorst = new System.Windows.Forms.Label();
            this.labelPrecisionSoFar = new System.Windows.Forms.Label();
            this.textBoxWorstPrecision = new System.Windows.Forms.TextBox();
            this.labelPrecision = new System.Windows.Forms.Label();
            this.numericUpDownPrecision = new System.Windows.Forms.NumericUpDown();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewWeight = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderResponse = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderActual = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUsable = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTarget = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderProgress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderWeighted = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderESS = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderEfficiency = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMin = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAve = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMax = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.dataGridRaw = new System.Windows.Forms.DataGridView();
            this.menuStripWeight = new System.Windows.Forms.MenuStrip();
            this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openDataFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDataFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.entriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.entriesForTargetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.questionToStoreWeightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useExistingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.saveWeightingFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadFromWeightingFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prepareDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startWithExistingWeightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.calculateWeightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oneIterationOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.showStoredWeightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extractWeightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.progressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copySummaryToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.imageListTargets = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialogWeight = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogWeight = new System.Windows.Forms.SaveFileDialog();
            this.timerReload = new System.Windows.Forms.Timer(this.components);
            this.timerShowData = new System.Windows.Forms.Timer(this.components);
            this.timerShowEntries = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerCalculate = new System.ComponentModel.BackgroundWorker();
            this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogCSV = new System.Windows.Forms.SaveFileDialog();
            this.statusStripWeight.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxAllowed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinAllowed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrecision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridRaw)).BeginInit();
            this.menuStripWeight.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.statusStripWeight, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.statusStripWeight, System.Windows.Forms.HelpNavigator.Topic);
            // 
            // statusStripWeight
            // 
            this.statusStripWeight.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStripWeight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusRawSave,
            this.toolStripStatusDoing,
            this.toolStripStatusStart,
            this.toolStripStatusStop,
            this.toolStripProgressBar,
            this.toolStripStatusLabelIteration,
            this.toolStripStatusLabelFile});
            this.statusStripWeight.Location = new System.Drawing.Point(0, 505);
            this.statusStripWeight.Name = "statusStripWeight";
            this.helpProviderCompanion.SetShowHelp(this.statusStripWeight, true);
            this.statusStripWeight.Size = new System.Drawing.Size(782, 22);
            this.statusStripWeight.TabIndex = 2;
            this.statusStripWeight.Text = "statusStrip1";
            // 
            // toolStripStatusRawSave
            // 
            this.toolStripStatusRawSave.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusRawSave.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.toolStripStatusRawSave.Image = global::VeldaTro.Britenix.Program.Properties.Resources.FileSaveRed;
            this.toolStripStatusRawSave.Name = "toolStripStatusRawSave";
            this.toolStripStatusRawSave.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusRawSave.Size = new System.Drawing.Size(140, 24);
            this.toolStripStatusRawSave.Text = "Save and unlock";
            this.toolStripStatusRawSave.ToolTipText = "This shows that you have locked the data file.  You must save before others can a" +
    "ccess this file.";
            this.toolStripStatusRawSave.Visible = false;
            this.toolStripStatusRawSave.Click += new System.EventHandler(this.toolStripStatusRawSave_Click);
            // 
            // toolStripStatusDoing
            // 
            this.toolStripStatusDoing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusDoing.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusDoing.Name = "toolStripStatusDoing";
            this.toolStripStatusDoing.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusDoing.Size = new System.Drawing.Size(21, 24);
            this.toolStripStatusDoing.Text = "   ";
            this.toolStripStatusDoing.ToolTipText = "Task in progress";
            this.toolStripStatusDoing.Visible = false;
            // 
            // toolStripStatusStart
            // 
            this.toolStripStatusStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.toolStripStatusStart.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusStart.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.toolStripStatusStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusStart.Name = "toolStripStatusStart";
            this.toolStripStatusStart.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusStart.Size = new System.Drawing.Size(72, 24);
            this.toolStripStatusStart.Text = "Continue";
            this.toolStripStatusStart.ToolTipText = "Stop this process";
            this.toolStripStatusStart.Visible = false;
            this.toolStripStatusStart.Click += new System.EventHandler(this.toolStripStatusStart_Click);
            // 
            // toolStripStatusStop
            // 
            this.toolStripStatusStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.toolStripStatusStop.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusStop.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.toolStripStatusStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusStop.Name = "toolStripStatusStop";
            this.toolStripStatusStop.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusStop.Size = new System.Drawing.Size(44, 24);
            this.toolStripStatusStop.Text = "Stop";
            this.toolStripStatusStop.ToolTipText = "Stop this process";
            this.toolStripStatusStop.Visible = false;
            this.toolStripStatusStop.Click += new System.EventHandler(this.toolStripStatusStop_Click);
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.AutoSize = false;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripProgressBar.Size = new System.Drawing.Size(200, 23);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBar.ToolTipText = "Progress of background task";
            this.toolStripProgressBar.Visible = false;
            // 
            // toolStripStatusLabelIteration
            // 
            this.toolStripStatusLabelIteration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabelIteration.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelIteration.Name = "toolStripStatusLabelIteration";
            this.toolStripStatusLabelIteration.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusLabelIteration.Size = new System.Drawing.Size(75, 20);
            this.toolStripStatusLabelIteration.Text = "Iterations ";
            this.toolStripStatusLabelIteration.ToolTipText = "Iterations completed";
            this.toolStripStatusLabelIteration.Visible = false;
            // 
            // toolStripStatusLabelFile
            // 
            this.toolStripStatusLabelFile.Name = "toolStripStatusLabelFile";
            this.toolStripStatusLabelFile.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusLabelFile.Size = new System.Drawing.Size(767, 17);
            this.toolStripStatusLabelFile.Spring = true;
            this.toolStripStatusLabelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabelFile.ToolTipText = "File being viewed";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.checkBoxConstrainHalt);
            this.panelBottom.Controls.Add(this.labelMaxReached);
            this.panelBottom.Controls.Add(this.labelMinReached);
            this.panelBottom.Controls.Add(this.labelMaxAllowed);
            this.panelBottom.Controls.Add(this.numericUpDownMaxAllowed);
            this.panelBottom.Controls.Add(this.labelMinAllowed);
            this.panelBottom.Controls.Add(this.checkBoxConstrain);
            this.panelBottom.Controls.Add(this.numericUpDownMinAllowed);
            this.panelBottom.Controls.Add(this.labelAverage);
            this.panelBottom.Controls.Add(this.textBoxAveragePrecision);
            this.panelBottom.Controls.Add(this.labelWorst);
            this.panelBottom.Controls.Add(this.labelPrecisionSoFar);
            this.panelBottom.Controls.Add(this.textBoxWorstPrecision);
            this.panelBottom.Controls.Add(this.labelPrecision);
            this.panelBottom.Controls.Add(this.numericUpDownPrecision);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProviderCompanion.SetHelpKeyword(this.panelBottom, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.panelBottom, System.Windows.Forms.HelpNavigator.Topic);
            this.panelBottom.Location = new System.Drawing.Point(0, 424);
            this.panelBottom.Name = "panelBottom";
            this.helpProviderCompanion.SetShowHelp(this.panelBottom, true);
            this.panelBottom.Size = new System.Drawing.Size(782, 81);
            this.panelBottom.TabIndex = 1;
            // 
            // checkBoxConstrainHalt
            // 
            this.checkBoxConstrainHalt.AutoSize = true;
            this.checkBoxConstrainHalt.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxConstrainHalt, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxConstrainHalt, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxConstrainHalt.Location = new System.Drawing.Point(537, 6);
            this.checkBoxConstrainHalt.Name = "checkBoxConstrainHalt";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxConstrainHalt, true);
            this.checkBoxConstrainHalt.Size = new System.Drawing.Size(173, 22);
            this.checkBoxConstrainHalt.TabIndex = 14;
            this.checkBoxConstrainHalt.Text = "Halt when constrained";
            this.checkBoxConstrainHalt.UseVisualStyleBackColor = true;
            this.checkBoxConstrainHalt.CheckedChanged += new System.EventHandler(this.checkBoxConstrainHalt_CheckedChanged);
            // 
            // labelMaxReached
            // 
            this.labelMaxReached.AutoSize = true;
            this.labelMaxReached.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMaxReached, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMaxReached, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMaxReached.Location = new System.Drawing.Point(555, 59);
            this.labelMaxReached.Name = "labelMaxReached";
            this.helpProviderCompanion.SetShowHelp(this.labelMaxReached, true);
            this.labelMaxReached.Size = new System.Drawing.Size(142, 17);
            this.labelMaxReached.TabIndex = 13;
            this.labelMaxReached.Text = "constrained records  ";
            // 
            // labelMinReached
            // 
            this.labelMinReached.AutoSize = true;
            this.labelMinReached.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMinReached, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMinReached, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMinReached.Location = new System.Drawing.Point(555, 30);
            this.labelMinReached.Name = "labelMinReached";
            this.helpProviderCompanion.SetShowHelp(this.labelMinReached, true);
            this.labelMinReached.Size = new System.Drawing.Size(142, 17);
            this.labelMinReached.TabIndex = 12;
            this.labelMinReached.Text = "constrained records  ";
            // 
            // labelMaxAllowed
            // 
            this.labelMaxAllowed.AutoSize = true;
            this.labelMaxAllowed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMaxAllowed, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMaxAllowed, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMaxAllowed.Location = new System.Drawing.Point(445, 59);
            this.labelMaxAllowed.Name = "labelMaxAllowed";
            this.helpProviderCompanion.SetShowHelp(this.labelMaxAllowed, true);
            this.labelMaxAllowed.Size = new System.Drawing.Size(84, 17);
            this.labelMaxAllowed.TabIndex = 11;
            this.labelMaxAllowed.Text = "Max allowed";
            // 
            // numericUpDownMaxAllowed
            // 
            this.numericUpDownMaxAllowed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownMaxAllowed.DecimalPlaces = 2;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownMaxAllowed, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownMaxAllowed, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownMaxAllowed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownMaxAllowed.Location = new System.Drawing.Point(342, 56);
            this.numericUpDownMaxAllowed.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownMaxAllowed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            this.numericUpDownMaxAllowed.Name = "numericUpDownMaxAllowed";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownMaxAllowed, true);
            this.numericUpDownMaxAllowed.Size = new System.Drawing.Size(102, 22);
            this.numericUpDownMaxAllowed.TabIndex = 10;
            this.numericUpDownMaxAllowed.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownMaxAllowed.ValueChanged += new System.EventHandler(this.numericUpDownMaxAllowed_ValueChanged);
            // 
            // labelMinAllowed
            // 
            this.labelMinAllowed.AutoSize = true;
            this.labelMinAllowed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelMinAllowed, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelMinAllowed, System.Windows.Forms.HelpNavigator.Topic);
            this.labelMinAllowed.Location = new System.Drawing.Point(447, 30);
            this.labelMinAllowed.Name = "labelMinAllowed";
            this.helpProviderCompanion.SetShowHelp(this.labelMinAllowed, true);
            this.labelMinAllowed.Size = new System.Drawing.Size(81, 17);
            this.labelMinAllowed.TabIndex = 9;
            this.labelMinAllowed.Text = "Min allowed";
            // 
            // checkBoxConstrain
            // 
            this.checkBoxConstrain.AutoSize = true;
            this.checkBoxConstrain.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxConstrain, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxConstrain, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxConstrain.Location = new System.Drawing.Point(342, 6);
            this.checkBoxConstrain.Name = "checkBoxConstrain";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxConstrain, true);
            this.checkBoxConstrain.Size = new System.Drawing.Size(144, 22);
            this.checkBoxConstrain.TabIndex = 7;
            this.checkBoxConstrain.Text = "Constrain weights";
            this.checkBoxConstrain.UseVisualStyleBackColor = true;
            this.checkBoxConstrain.CheckedChanged += new System.EventHandler(this.checkBoxConstrain_CheckedChanged);
            // 
            // numericUpDownMinAllowed
            // 
            this.numericUpDownMinAllowed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericUpDownMinAllowed.DecimalPlaces = 2;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownMinAllowed, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownMinAllowed, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownMinAllowed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownMinAllowed.Location = new System.Drawing.Point(342, 30);
            this.numericUpDownMinAllowed.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownMinAllowed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            this.numericUpDownMinAllowed.Name = "numericUpDownMinAllowed";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownMinAllowed, true);
            this.numericUpDownMinAllowed.Size = new System.Drawing.Size(102, 22);
            this.numericUpDownMinAllowed.TabIndex = 8;
            this.numericUpDownMinAllowed.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownMinAllowed.ValueChanged += new System.EventHandler(this.numericUpDownMinAllowed_ValueChanged);
            // 
            // labelAverage
            // 
            this.labelAverage.AutoSize = true;
            this.labelAverage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelAverage, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelAverage, System.Windows.Forms.HelpNavigator.Topic);
            this.labelAverage.Location = new System.Drawing.Point(218, 30);
            this.labelAverage.Name = "labelAverage";
            this.helpProviderCompanion.SetShowHelp(this.labelAverage, true);
            this.labelAverage.Size = new System.Drawing.Size(61, 17);
            this.labelAverage.TabIndex = 4;
            this.labelAverage.Text = "Average";
            this.labelAverage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxAveragePrecision
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxAveragePrecision, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxAveragePrecision, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxAveragePrecision.Location = new System.Drawing.Point(157, 27);
            this.textBoxAveragePrecision.Name = "textBoxAveragePrecision";
            this.textBoxAveragePrecision.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxAveragePrecision, true);
            this.textBoxAveragePrecision.Size = new System.Drawing.Size(58, 22);
            this.textBoxAveragePrecision.TabIndex = 3;
            // 
            // labelWorst
            // 
            this.labelWorst.AutoSize = true;
            this.labelWorst.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelWorst, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelWorst, System.Windows.Forms.HelpNavigator.Topic);
            this.labelWorst.Location = new System.Drawing.Point(218, 59);
            this.labelWorst.Name = "labelWorst";
            this.helpProviderCompanion.SetShowHelp(this.labelWorst, true);
            this.labelWorst.Size = new System.Drawing.Size(45, 17);
            this.labelWorst.TabIndex = 6;
            this.labelWorst.Text = "Worst";
            this.labelWorst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPrecisionSoFar
            // 
            this.labelPrecisionSoFar.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelPrecisionSoFar, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelPrecisionSoFar, System.Windows.Forms.HelpNavigator.Topic);
            this.labelPrecisionSoFar.Location = new System.Drawing.Point(14, 31);
            this.labelPrecisionSoFar.Name = "labelPrecisionSoFar";
            this.helpProviderCompanion.SetShowHelp(this.labelPrecisionSoFar, true);
            this.labelPrecisionSoFar.Size = new System.Drawing.Size(130, 17);
            this.labelPrecisionSoFar.TabIndex = 2;
            this.labelPrecisionSoFar.Text = "Achieved:";
            this.labelPrecisionSoFar.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxWorstPrecision
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxWorstPrecision, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxWorstPrecision, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxWorstPrecision.Location = new System.Drawing.Point(157, 56);
            this.textBoxWorstPrecision.Name = "textBoxWorstPrecision";
            this.textBoxWorstPrecision.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.textBoxWorstPrecision, true);
            this.textBoxWorstPrecision.Size = new System.Drawing.Size(58, 22);
            this.textBoxWorstPrecision.TabIndex = 5;
            // 
            // labelPrecision
            // 
            this.labelPrecision.AutoSize = true;
            this.labelPrecision.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelPrecision, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelPrecision, System.Windows.Forms.HelpNavigator.Topic);
            this.labelPrecision.Location = new System.Drawing.Point(59, 6);
            this.labelPrecision.Name = "labelPrecision";
            this.helpProviderCompanion.SetShowHelp(this.labelPrecision, true);
            this.labelPrecision.Size = new System.Drawing.Size(167, 17);
            this.labelPrecision.TabIndex = 1;
            this.labelPrecision.Text = "Significant digits required";
            this.labelPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericUpDownPrecision
            // 
            this.numericUpDownPrecision.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownPrecision, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownPrecision, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownPrecision.Location = new System.Drawing.Point(11, 4);
            this.numericUpDownPrecision.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.numericUpDownPrecision.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownPrecision.Name = "numericUpDownPrecision";
            this.numericUpDownPrecision.ReadOnly = true;
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownPrecision, true);
            this.numericUpDownPrecision.Size = new System.Drawing.Size(41, 22);
            this.numericUpDownPrecision.TabIndex = 0;
            this.numericUpDownPrecision.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownPrecision.ValueChanged += new System.EventHandler(this.numericUpDownPrecision_ValueChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.splitContainer1, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.splitContainer1, System.Windows.Forms.HelpNavigator.Topic);
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewWeight);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridRaw);
            this.helpProviderCompanion.SetShowHelp(this.splitContainer1, true);
            this.splitContainer1.Size = new System.Drawing.Size(782, 400);
            this.splitContainer1.SplitterDistance = 201;
            this.splitContainer1.TabIndex = 3;
            // 
            // listViewWeight
            // 
            this.listViewWeight.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderResponse,
            this.columnHeaderType,
            this.columnHeaderActual,
            this.columnHeaderUsable,
            this.columnHeaderTarget,
            this.columnHeaderProgress,
            this.columnHeaderWeighted,
            this.columnHeaderESS,
            this.columnHeaderEfficiency,
            this.columnHeaderMin,
            this.columnHeaderAve,
            this.columnHeaderMax,
            this.columnHeaderText});
            this.listViewWeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewWeight, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewWeight, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewWeight.Location = new System.Drawing.Point(0, 0);
            this.listViewWeight.Name = "listViewWeight";
            this.helpProviderCompanion.SetShowHelp(this.listViewWeight, true);
            this.listViewWeight.Size = new System.Drawing.Size(782, 201);
            this.listViewWeight.TabIndex = 0;
            this.listViewWeight.UseCompatibleStateImageBehavior = false;
            this.listViewWeight.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 100;
            // 
            // columnHeaderResponse
            // 
            this.columnHeaderResponse.Text = "Response";
            this.columnHeaderResponse.Width = 75;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            // 
            // columnHeaderActual
            // 
            this.columnHeaderActual.Text = "Actual";
            this.columnHeaderActual.Width = 55;
            // 
            // columnHeaderUsable
            // 
            this.columnHeaderUsable.Text = "Usable";
            // 
            // columnHeaderTarget
            // 
            this.columnHeaderTarget.Text = "Target";
            this.columnHeaderTarget.Width = 55;
            // 
            // columnHeaderProgress
            // 
            this.columnHeaderProgress.Text = "Progress";
            this.columnHeaderProgress.Width = 70;
            // 
            // columnHeaderWeighted
            // 
            this.columnHeaderWeighted.Text = "Weighted";
            this.columnHeaderWeighted.Width = 70;
            // 
            // columnHeaderESS
            // 
            this.columnHeaderESS.Text = "ESS";
            this.columnHeaderESS.Width = 55;
            // 
            // columnHeaderEfficiency
            // 
            this.columnHeaderEfficiency.Text = "Efficiency";
            this.columnHeaderEfficiency.Width = 70;
            // 
            // columnHeaderMin
            // 
            this.columnHeaderMin.Text = "Min";
            this.columnHeaderMin.Width = 50;
            // 
            // columnHeaderAve
            // 
            this.columnHeaderAve.Text = "Ave";
            this.columnHeaderAve.Width = 50;
            // 
            // columnHeaderMax
            // 
            this.columnHeaderMax.Text = "Max";
            this.columnHeaderMax.Width = 50;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Text";
            this.columnHeaderText.Width = 300;
            // 
            // dataGridRaw
            // 
            this.dataGridRaw.AllowUserToAddRows = false;
            this.dataGridRaw.AllowUserToDeleteRows = false;
            this.dataGridRaw.AllowUserToOrderColumns = true;
            this.dataGridRaw.AllowUserToResizeRows = false;
            this.dataGridRaw.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridRaw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProviderCompanion.SetHelpKeyword(this.dataGridRaw, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.dataGridRaw, System.Windows.Forms.HelpNavigator.Topic);
            this.dataGridRaw.Location = new System.Drawing.Point(0, 0);
            this.dataGridRaw.Name = "dataGridRaw";
            this.dataGridRaw.RowTemplate.Height = 24;
            this.helpProviderCompanion.SetShowHelp(this.dataGridRaw, true);
            this.dataGridRaw.Size = new System.Drawing.Size(782, 195);
            this.dataGridRaw.TabIndex = 0;
            // 
            // menuStripWeight
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.menuStripWeight, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.menuStripWeight, System.Windows.Forms.HelpNavigator.Topic);
            this.menuStripWeight.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripWeight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataToolStripMenuItem,
            this.entriesToolStripMenuItem,
            this.calculateToolStripMenuItem,
            this.reportsToolStripMenuItem});
            this.menuStripWeight.Location = new System.Drawing.Point(0, 0);
            this.menuStripWeight.Name = "menuStripWeight";
            this.menuStripWeight.Padding = new System.Windows.Forms.Padding(0);
            this.menuStripWeight.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.helpProviderCompanion.SetShowHelp(this.menuStripWeight, true);
            this.menuStripWeight.Size = new System.Drawing.Size(782, 24);
            this.menuStripWeight.TabIndex = 0;
            this.menuStripWeight.Text = "menuStrip1";
            // 
            // dataToolStripMenuItem
            // 
            this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openDataFileToolStripMenuItem,
            this.saveDataFileToolStripMenuItem,
            this.saveasToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            this.dataToolStripMenuItem.Size = new System.Drawing.Size(53, 24);
            this.dataToolStripMenuItem.Text = "&Data";
            // 
            // openDataFileToolStripMenuItem
            // 
            this.openDataFileToolStripMenuItem.Name = "openDataFileToolStripMenuItem";
            this.openDataFileToolStripMenuItem.Size = new System.Drawing.Size(142, 26);
            this.openDataFileToolStripMenuItem.Text = "&Open...";
            this.openDataFileToolStripMenuItem.Click += new System.EventHandler(this.openDataFileToolStripMenuItem_Click);
            // 
            // saveDataFileToolStripMenuItem
            // 
            this.saveDataFileToolStripMenuItem.Name = "saveDataFileToolStripMenuItem";
            this.saveDataFileToolStripMenuItem.Size = new System.Drawing.Size(142, 26);
            this.saveDataFileToolStripMenuItem.Text = "&Save";
            this.saveDataFileToolStripMenuItem.Click += new System.EventHandler(this.saveDataFileToolStripMenuItem_Click);
            // 
            // saveasToolStripMenuItem
            // 
            this.saveasToolStripMenuItem.Name = "saveasToolStripMenuItem";
            this.saveasToolStripMenuItem.Size = new System.Drawing.Size(142, 26);
            this.saveasToolStripMenuItem.Text = "Save &as...";
            this.saveasToolStripMenuItem.Click += new System.EventHandler(this.saveasToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(139, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(142, 26);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // entriesToolStripMenuItem
            // 
            this.entriesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.entriesForTargetsToolStripMenuItem,
            this.toolStripSeparator1,
            this.questionToStoreWeightsToolStripMenuItem,
            this.toolStripSeparator4,
            this.saveWeightingFileToolStripMenuItem,
            this.loadFromWeightingFileToolStripMenuItem});
            this.entriesToolStripMenuItem.Name = "entriesToolStripMenuItem";
            this.entriesToolStripMenuItem.Size = new System.Drawing.Size(68, 24);
            this.entriesToolStripMenuItem.Text = "&Targets";
            // 
            // entriesForTargetsToolStripMenuItem
            // 
            this.entriesForTargetsToolStripMenuItem.Name = "entriesForTargetsToolStripMenuItem";
            this.entriesForTargetsToolStripMenuItem.Size = new System.Drawing.Size(257, 26);
            this.entriesForTargetsToolStripMenuItem.Text = "&Targets set...";
            this.entriesForTargetsToolStripMenuItem.Click += new System.EventHandler(this.variablesForTargetsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(254, 6);
            // 
            // questionToStoreWeightsToolStripMenuItem
            // 
            this.questionToStoreWeightsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNewToolStripMenuItem,
            this.useExistingToolStripMenuItem});
            this.questionToStoreWeightsToolStripMenuItem.Name = "questionToStoreWeightsToolStripMenuItem";
            this.questionToStoreWeightsToolStripMenuItem.Size = new System.Drawing.Size(257, 26);
            this.questionToStoreWeightsToolStripMenuItem.Text = "&Question to store weights";
            // 
            // createNewToolStripMenuItem
            // 
            this.createNewToolStripMenuItem.Name = "createNewToolStripMenuItem";
            this.createNewToolStripMenuItem.Size = new System.Drawing.Size(172, 26);
            this.createNewToolStripMenuItem.Text = "&Create new...";
            this.createNewToolStripMenuItem.Click += new System.EventHandler(this.createNewToolStripMenuItem_Click);
            // 
            // useExistingToolStripMenuItem
            // 
            this.useExistingToolStripMenuItem.Name = "useExistingToolStripMenuItem";
            this.useExistingToolStripMenuItem.Size = new System.Drawing.Size(172, 26);
            this.useExistingToolStripMenuItem.Text = "&Use existing...";
            this.useExistingToolStripMenuItem.Click += new System.EventHandler(this.useExistingToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(254, 6);
            // 
            // saveWeightingFileToolStripMenuItem
            // 
            this.saveWeightingFileToolStripMenuItem.Name = "saveWeightingFileToolStripMenuItem";
            this.saveWeightingFileToolStripMenuItem.Size = new System.Drawing.Size(257, 26);
            this.saveWeightingFileToolStripMenuItem.Text = "&Save to weighting file...";
            this.saveWeightingFileToolStripMenuItem.Click += new System.EventHandler(this.saveWeightingFileToolStripMenuItem_Click);
            // 
            // loadFromWeightingFileToolStripMenuItem
            // 
            this.loadFromWeightingFileToolStripMenuItem.Name = "loadFromWeightingFileToolStripMenuItem";
            this.loadFromWeightingFileToolStripMenuItem.Size = new System.Drawing.Size(257, 26);
            this.loadFromWeightingFileToolStripMenuItem.Text = "&Load from weighting file...";
            this.loadFromWeightingFileToolStripMenuItem.Click += new System.EventHandler(this.loadFromWeightingFileToolStripMenuItem_Click);
            // 
            // calculateToolStripMenuItem
            // 
            this.calculateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prepareDataToolStripMenuItem,
            this.startWithExistingWeightsToolStripMenuItem,
            this.toolStripSeparator3,
            this.calculateWeightsToolStripMenuItem,
            this.oneIterationOnlyToolStripMenuItem,
            this.toolStripSeparator5,
            this.showStoredWeightsToolStripMenuItem});
            this.calculateToolStripMenuItem.Name = "calculateToolStripMenuItem";
            this.calculateToolStripMenuItem.Size = new System.Drawing.Size(82, 24);
            this.calculateToolStripMenuItem.Text = "Calculate";
            // 
            // prepareDataToolStripMenuItem
            // 
            this.prepareDataToolStripMenuItem.Name = "prepareDataToolStripMenuItem";
            this.prepareDataToolStripMenuItem.Size = new System.Drawing.Size(331, 26);
            this.prepareDataToolStripMenuItem.Text = "&Prepare and check data";
            this.prepareDataToolStripMenuItem.Click += new System.EventHandler(this.prepareDataToolStripMenuItem_Click);
            // 
            // startWithExistingWeightsToolStripMenuItem
            // 
            this.startWithExistingWeightsToolStripMenuItem.Name = "startWithExistingWeightsToolStripMenuItem";
            this.startWithExistingWeightsToolStripMenuItem.Size = new System.Drawing.Size(331, 26);
            this.startWithExistingWeightsToolStripMenuItem.Text = "Prepare starting with existing weights";
            this.startWithExistingWeightsToolStripMenuItem.Click += new System.EventHandler(this.startWithExistingWeightsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(328, 6);
            // 
            // calculateWeightsToolStripMenuItem
            // 
            this.calculateWeightsToolStripMenuItem.Name = "calculateWeightsToolStripMenuItem";
            this.calculateWeightsToolStripMenuItem.Size = new System.Drawing.Size(331, 26);
            this.calculateWeightsToolStripMenuItem.Text = "&Calculate weights";
            this.calculateWeightsToolStripMenuItem.Click += new System.EventHandler(this.calculateWeightsToolStripMenuItem_Click);
            // 
            // oneIterationOnlyToolStripMenuItem
            // 
            this.oneIterationOnlyToolStripMenuItem.Name = "oneIterationOnlyToolStripMenuItem";
            this.oneIterationOnlyToolStripMenuItem.Size = new System.Drawing.Size(331, 26);
            this.oneIterationOnlyToolStripMenuItem.Text = "&One iteration only";
            this.oneIterationOnlyToolStripMenuItem.Click += new System.EventHandler(this.oneIterationOnlyToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(328, 6);
            // 
            // showStoredWeightsToolStripMenuItem
            // 
            this.showStoredWeightsToolStripMenuItem.Name = "showStoredWeightsToolStripMenuItem";
            this.showStoredWeightsToolStripMenuItem.Size = new System.Drawing.Size(331, 26);
            this.showStoredWeightsToolStripMenuItem.Text = "&Show stored weights";
            this.showStoredWeightsToolStripMenuItem.Click += new System.EventHandler(this.showStoredWeightsToolStripMenuItem_Click);
            // 
            // reportsToolStripMenuItem
            // 
            this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.weightsToolStripMenuItem,
            this.progressToolStripMenuItem});
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            this.reportsToolStripMenuItem.Size = new System.Drawing.Size(72, 24);
            this.reportsToolStripMenuItem.Text = "&Reports";
            // 
            // weightsToolStripMenuItem
            // 
            this.weightsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.extractWeightsToolStripMenuItem,
            this.copyToClipboardToolStripMenuItem});
            this.weightsToolStripMenuItem.Name = "weightsToolStripMenuItem";
            this.weightsToolStripMenuItem.Size = new System.Drawing.Size(146, 26);
            this.weightsToolStripMenuItem.Text = "Weights";
            // 
            // extractWeightsToolStripMenuItem
            // 
            this.extractWeightsToolStripMenuItem.Name = "extractWeightsToolStripMenuItem";
            this.extractWeightsToolStripMenuItem.Size = new System.Drawing.Size(259, 26);
            this.extractWeightsToolStripMenuItem.Text = "&View weights";
            this.extractWeightsToolStripMenuItem.Click += new System.EventHandler(this.extractWeightsToolStripMenuItem_Click);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(259, 26);
            this.copyToClipboardToolStripMenuItem.Text = "&Copy weights to clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // progressToolStripMenuItem
            // 
            this.progressToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewSummaryToolStripMenuItem,
            this.copySummaryToClipboardToolStripMenuItem});
            this.progressToolStripMenuItem.Name = "progressToolStripMenuItem";
            this.progressToolStripMenuItem.Size = new System.Drawing.Size(146, 26);
            this.progressToolStripMenuItem.Text = "&Summary";
            // 
            // viewSummaryToolStripMenuItem
            // 
            this.viewSummaryToolStripMenuItem.Name = "viewSummaryToolStripMenuItem";
            this.viewSummaryToolStripMenuItem.Size = new System.Drawing.Size(268, 26);
            this.viewSummaryToolStripMenuItem.Text = "&View summary";
            this.viewSummaryToolStripMenuItem.Click += new System.EventHandler(this.viewSummaryToolStripMenuItem_Click);
            // 
            // copySummaryToClipboardToolStripMenuItem
            // 
            this.copySummaryToClipboardToolStripMenuItem.Name = "copySummaryToClipboardToolStripMenuItem";
            this.copySummaryToClipboardToolStripMenuItem.Size = new System.Drawing.Size(268, 26);
            this.copySummaryToClipboardToolStripMenuItem.Text = "&Copy summary to clipboard";
            this.copySummaryToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copySummaryToClipboardToolStripMenuItem_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // imageListTargets
            // 
            this.imageListTargets.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTargets.ImageStream")));
            this.imageListTargets.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTargets.Images.SetKeyName(0, "EntryUnknown.ico");
            this.imageListTargets.Images.SetKeyName(1, "WeightAllFinal.ico");
            this.imageListTargets.Images.SetKeyName(2, "AppliedWholeNot.ico");
            this.imageListTargets.Images.SetKeyName(3, "AppliedWhole.ico");
            this.imageListTargets.Images.SetKeyName(4, "EntryResponseSingle.ico");
            this.imageListTargets.Images.SetKeyName(5, "EntryResponseMulti.ico");
            this.imageListTargets.Images.SetKeyName(6, "EntryResponseSupplemental.ico");
            this.imageListTargets.Images.SetKeyName(7, "EntryQuestionValue.ico");
            // 
            // openFileDialogWeight
            // 
            this.openFileDialogWeight.DefaultExt = "xml";
            this.openFileDialogWeight.FileName = "Weighting";
            this.openFileDialogWeight.Filter = "Weighting (xml)|*.xml";
            this.openFileDialogWeight.Title = "Select a Weighting file";
            // 
            // saveFileDialogWeight
            // 
            this.saveFileDialogWeight.DefaultExt = "xml";
            this.saveFileDialogWeight.FileName = "Weighting";
            this.saveFileDialogWeight.Filter = "Weighting (xml)|*.xml";
            this.saveFileDialogWeight.Title = "Name the new Weighting file";
            // 
            // timerReload
            // 
            this.timerReload.Tick += new System.EventHandler(this.timerReload_Tick);
            // 
            // timerShowData
            // 
            this.timerShowData.Tick += new System.EventHandler(this.timerShowData_Tick);
            // 
            // timerShowEntries
            // 
            this.timerShowEntries.Interval = 200;
            this.timerShowEntries.Tick += new System.EventHandler(this.timerShowEntries_Tick);
            // 
            // backgroundWorkerCalculate
            // 
            this.backgroundWorkerCalculate.WorkerReportsProgress = true;
            this.backgroundWorkerCalculate.WorkerSupportsCancellation = true;
            this.backgroundWorkerCalculate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCalculate_DoWork);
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
            this.saveFileDialogCSV.Filter = "Comma separated value CSV|*.csv|Compressed  data (qpsmrda)|*.qpsmrda";
            this.saveFileDialogCSV.RestoreDirectory = true;
            this.saveFileDialogCSV.Title = "Choose name for new CSV data file";
            // 
            // FormWeighting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 527);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.statusStripWeight);
            this.Controls.Add(this.menuStripWeight);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/weight_data.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripWeight;
            this.Name = "FormWeighting";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Weight data";
            this.Load += new System.EventHandler(this.FormWeighting_Load);
            this.statusStripWeight.ResumeLayout(false);
            this.statusStripWeight.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxAllowed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinAllowed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrecision)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridRaw)).EndInit();
            this.menuStripWeight.ResumeLayout(false);
            this.menuStripWeight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
