/*
 * Shows a dialog that confirms how a loaded spreadsheet or delimited text file is read: which
 * table, the header row, the first data row and, for CSV, the separator and the combine-short
 * option. On Load, values are copied from the SpreadFileDetails passed in, and only the controls
 * that suit its file type are enabled. OK checks the choices and writes them back into that same
 * object, including DtInUse, then closes with DialogResult.OK. Cancel writes nothing, so the
 * caller reads its results from the object it passed in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Is this a spreadsheet or CSV (or other text type) and
    /// also, if to be interpreted as Spreadsheet, which worksheet?
    ///
    /// The overall header row is actually only needed in those cases
    /// where we need to find the header line in a csv or spreadsheet
    /// that has header information in the file.
    /// 
    /// The data start row though needs to be both set, and accessible,
    /// even if there is never a header.
    /// </summary>
    public class FormRawCSVType : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private SpreadFileDetails sfd;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelWorksheet;
        private System.Windows.Forms.ComboBox comboBoxWorksheet;
        private System.Windows.Forms.GroupBox groupBoxSeparator;
        private System.Windows.Forms.RadioButton radioButtonOther;
        private System.Windows.Forms.RadioButton radioButtonTab;
        private System.Windows.Forms.RadioButton radioButtonComma;
        private System.Windows.Forms.TextBox textBoxSeparator;
        private System.Windows.Forms.CheckBox checkBoxCombineShort;
        private System.Windows.Forms.Label labelHeaderRow;
        private System.Windows.Forms.NumericUpDown numericUpDownHeader;
        private System.Windows.Forms.NumericUpDown numericUpDownStartRow;
        private System.Windows.Forms.Label labelStartRow;

        public FormRawCSVType(Companion mainClassIn, 
            ProjectDistinct pdMainIn,
            SpreadFileDetails sfdIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            sfd = sfdIn;

            // The font comes from the project settings held by mainClass.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormRawCSVType_Load(object sender, EventArgs e)
        {
            if (sfd.DsSpread.Tables.Count > 0)
            {
                // labelWorksheet is made visible inside the loop, so it only appears when there is
                // at least one table.
                foreach (System.Data.DataTable dt in 
                    sfd.DsSpread.Tables)
                {
                    comboBoxWorksheet.Items.Add(dt.TableName);
                    labelWorksheet.Visible = true;
                }

                // WhichWorksheet must be a valid index into the tables added above; a ComboBox
                // throws ArgumentOutOfRangeException otherwise.
                comboBoxWorksheet.SelectedIndex = sfd.WhichWorksheet;
            }
            // With zero or one table the choice is fixed, so the combo is disabled.
            comboBoxWorksheet.Enabled = sfd.DsSpread.Tables.Count > 1;

            // NumericUpDown throws if Value is outside its range, so HeaderLine must be 0 to 9999
            // and DataStartRow 1 to 9999, as set in InitializeComponent.
            numericUpDownHeader.Value = sfd.HeaderLine;
            numericUpDownStartRow.Value = sfd.DataStartRow;

            // Row numbers can only be edited for CSV and TxtOrBits; for other types they are shown
            // disabled, and OK writes them back unchanged.
            if ((sfd.CftSpread == CSVFileType.CSV) ||
                (sfd.CftSpread == CSVFileType.TxtOrBits))
            {
                labelHeaderRow.Enabled = true;
                numericUpDownHeader.Enabled = true;
                labelStartRow.Enabled = true;
                numericUpDownStartRow.Enabled = true;
            }
            else
            {
                labelHeaderRow.Enabled = false;
                numericUpDownHeader.Enabled = false;
                labelStartRow.Enabled = false;
                numericUpDownStartRow.Enabled = false;
            }

            if (sfd.CftSpread == 
                CSVFileType.CSV)
            {
                checkBoxCombineShort.Checked = sfd.CombineShort;
                checkBoxCombineShort.Enabled = true;
                groupBoxSeparator.Enabled = true;
                textBoxSeparator.Text = sfd.StrSeparator;
                // Comma and tab map to their own radio buttons; any other string, for example ";",
                // selects Other and enables the text box.
                if (sfd.StrSeparator == ",")
                {
                    radioButtonComma.Checked = true;
                }
                else if (sfd.StrSeparator == "\t")
                {
                    radioButtonTab.Checked = true;
                }
                else
                {
                    radioButtonOther.Checked = true;
                    textBoxSeparator.Text = sfd.StrSeparator;
                    textBoxSeparator.Enabled = true;
                }
            }
            else
            {
                groupBoxSeparator.Enabled = false;
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The combo is only read when there is more than one table; otherwise WhichWorksheet
            // keeps its incoming value.
            if (sfd.DsSpread.Tables.Count > 1)
            {
                // With nothing selected, the dialog stays open with focus on the combo, and
                // nothing is written back yet.
                if (comboBoxWorksheet.SelectedIndex < 0)
                {
                    comboBoxWorksheet.Focus();
                    return;
                }
                else
                {
                    sfd.WhichWorksheet = 
                        comboBoxWorksheet.SelectedIndex;
                }
            }

            // This needs at least one table in DsSpread, since it indexes the tables by
            // WhichWorksheet.
            sfd.DtInUse = sfd.DsSpread.Tables[sfd.WhichWorksheet];
            sfd.HeaderLine = (int)numericUpDownHeader.Value;
            sfd.DataStartRow = (int)numericUpDownStartRow.Value;

            if (sfd.CftSpread == CSVFileType.CSV)
            {
                sfd.CombineShort = checkBoxCombineShort.Checked;
                // If no radio button is checked, the separator falls back to a comma.
                string strSeparator = ",";
                if (radioButtonComma.Checked)
                {
                    strSeparator = ",";
                }
                else if (radioButtonTab.Checked)
                {
                    strSeparator = "\t";
                }
                else if (radioButtonOther.Checked)
                {
                    strSeparator = textBoxSeparator.Text;
                    // An empty Other separator keeps the dialog open; by this point sfd has
                    // already been given the worksheet, row and CombineShort values.
                    if (strSeparator == "")
                    {
                        textBoxSeparator.Focus();
                        return;
                    }
                }
                sfd.StrSeparator = strSeparator;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void radioButtonOther_CheckedChanged(object sender, EventArgs e)
        {
            // The custom separator box is only visible while Other is checked.
            textBoxSeparator.Visible = radioButtonOther.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton are set further down, so Enter and Esc run the OK and
        /// Cancel handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRawCSVType));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelWorksheet = new System.Windows.Forms.Label();
            this.comboBoxWorksheet = new System.Windows.Forms.ComboBox();
            this.groupBoxSeparator = new System.Windows.Forms.GroupBox();
            this.textBoxSeparator = new System.Windows.Forms.TextBox();
            this.radioButtonOther = new System.Windows.Forms.RadioButton();
            this.radioButtonTab = new System.Windows.Forms.RadioButton();
            this.radioButtonComma = new System.Windows.Forms.RadioButton();
            this.checkBoxCombineShort = new System.Windows.Forms.CheckBox();
            this.numericUpDownStartRow = new System.Windows.Forms.NumericUpDown();
            this.labelStartRow = new System.Windows.Forms.Label();
            this.labelHeaderRow = new System.Windows.Forms.Label();
            this.numericUpDownHeader = new System.Windows.Forms.NumericUpDown();
            this.groupBoxSeparator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // labelWorksheet
            // 
            resources.ApplyResources(this.labelWorksheet, "labelWorksheet");
            this.labelWorksheet.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelWorksheet, resources.GetString("labelWorksheet.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelWorksheet, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelWorksheet.HelpNavigator"))));
            this.labelWorksheet.Name = "labelWorksheet";
            this.helpProviderCompanion.SetShowHelp(this.labelWorksheet, ((bool)(resources.GetObject("labelWorksheet.ShowHelp"))));
            // 
            // comboBoxWorksheet
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxWorksheet, resources.GetString("comboBoxWorksheet.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxWorksheet, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("comboBoxWorksheet.HelpNavigator"))));
            resources.ApplyResources(this.comboBoxWorksheet, "comboBoxWorksheet");
            this.comboBoxWorksheet.Name = "comboBoxWorksheet";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxWorksheet, ((bool)(resources.GetObject("comboBoxWorksheet.ShowHelp"))));
            // 
            // groupBoxSeparator
            // 
            this.groupBoxSeparator.Controls.Add(this.textBoxSeparator);
            this.groupBoxSeparator.Controls.Add(this.radioButtonOther);
            this.groupBoxSeparator.Controls.Add(this.radioButtonTab);
            this.groupBoxSeparator.Controls.Add(this.radioButtonComma);
            this.groupBoxSeparator.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.groupBoxSeparator, resources.GetString("groupBoxSeparator.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.groupBoxSeparator, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxSeparator.HelpNavigator"))));
            resources.ApplyResources(this.groupBoxSeparator, "groupBoxSeparator");
            this.groupBoxSeparator.Name = "groupBoxSeparator";
            this.helpProviderCompanion.SetShowHelp(this.groupBoxSeparator, ((bool)(resources.GetObject("groupBoxSeparator.ShowHelp"))));
            this.groupBoxSeparator.TabStop = false;
            // 
            // textBoxSeparator
            // 
            resources.ApplyResources(this.textBoxSeparator, "textBoxSeparator");
            this.textBoxSeparator.Name = "textBoxSeparator";
            // 
            // radioButtonOther
            // 
            resources.ApplyResources(this.radioButtonOther, "radioButtonOther");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonOther, resources.GetString("radioButtonOther.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonOther, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonOther.HelpNavigator"))));
            this.radioButtonOther.Name = "radioButtonOther";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonOther, ((bool)(resources.GetObject("radioButtonOther.ShowHelp"))));
            this.radioButtonOther.TabStop = true;
            this.radioButtonOther.UseVisualStyleBackColor = true;
            this.radioButtonOther.CheckedChanged += new System.EventHandler(this.radioButtonOther_CheckedChanged);
            // 
            // radioButtonTab
            // 
            resources.ApplyResources(this.radioButtonTab, "radioButtonTab");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTab, resources.GetString("radioButtonTab.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTab, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonTab.HelpNavigator"))));
            this.radioButtonTab.Name = "radioButtonTab";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonTab, ((bool)(resources.GetObject("radioButtonTab.ShowHelp"))));
            this.radioButtonTab.TabStop = true;
            this.radioButtonTab.UseVisualStyleBackColor = true;
            // 
            // radioButtonComma
            // 
            resources.ApplyResources(this.radioButtonComma, "radioButtonComma");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonComma, resources.GetString("radioButtonComma.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonComma, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonComma.HelpNavigator"))));
            this.radioButtonComma.Name = "radioButtonComma";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonComma, ((bool)(resources.GetObject("radioButtonComma.ShowHelp"))));
            this.radioButtonComma.TabStop = true;
            this.radioButtonComma.UseVisualStyleBackColor = true;
            // 
            // checkBoxCombineShort
            // 
            resources.ApplyResources(this.checkBoxCombineShort, "checkBoxCombineShort");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxCombineShort, resources.GetString("checkBoxCombineShort.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxCombineShort, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxCombineShort.HelpNavigator"))));
            this.checkBoxCombineShort.Name = "checkBoxCombineShort";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxCombineShort, ((bool)(resources.GetObject("checkBoxCombineShort.ShowHelp"))));
            this.checkBoxCombineShort.UseVisualStyleBackColor = true;
            // 
            // numericUpDownStartRow
            // 
            this.numericUpDownStartRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownStartRow, "numericUpDownStartRow");
            this.numericUpDownStartRow.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownStartRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartRow.Name = "numericUpDownStartRow";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownStartRow, ((bool)(resources.GetObject("numericUpDownStartRow.ShowHelp"))));
            this.numericUpDownStartRow.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // labelStartRow
            // 
            resources.ApplyResources(this.labelStartRow, "labelStartRow");
            this.labelStartRow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelStartRow.Name = "labelStartRow";
            this.helpProviderCompanion.SetShowHelp(this.labelStartRow, ((bool)(resources.GetObject("labelStartRow.ShowHelp"))));
            // 
            // labelHeaderRow
            // 
            resources.ApplyResources(this.labelHeaderRow, "labelHeaderRow");
            this.labelHeaderRow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelHeaderRow.Name = "labelHeaderRow";
            // 
            // numericUpDownHeader
            // 
            this.numericUpDownHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numericUpDownHeader, "numericUpDownHeader");
            this.numericUpDownHeader.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownHeader.Name = "numericUpDownHeader";
            this.numericUpDownHeader.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // FormRawCSVType
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.numericUpDownStartRow);
            this.Controls.Add(this.labelStartRow);
            this.Controls.Add(this.numericUpDownHeader);
            this.Controls.Add(this.labelHeaderRow);
            this.Controls.Add(this.checkBoxCombineShort);
            this.Controls.Add(this.groupBoxSeparator);
            this.Controls.Add(this.comboBoxWorksheet);
            this.Controls.Add(this.labelWorksheet);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRawCSVType";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.FormRawCSVType_Load);
            this.groupBoxSeparator.ResumeLayout(false);
            this.groupBoxSeparator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
