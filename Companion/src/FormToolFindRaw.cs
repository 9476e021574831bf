/*
 * A tool window that searches the raw data of a FormRawData for text between two 1-based locations
 * and, when replace mode is on, swaps matches for text of equal length. Each button converts the
 * range to 0-based and passes it, with the texts and one shared FindRawSelected, to formRD, which
 * fills in the found and replaced counts that ShowHowmany then displays. Editing the search text
 * or either bound drops that object, so the next search starts fresh. The inShow flag mutes the
 * change handlers while the form sets its own controls or a formRD call is running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class FormToolFindRaw : Form
    {
        Companion mainClass;
        FormRawData formRD;

        /// <summary>
        /// Whether the replace controls are enabled; taken from the constructor, then from the
        /// check box.
        /// </summary>
        private bool replace;
        /// <summary>
        /// Search state kept between clicks and handed to every formRD call; null means the next
        /// Find or Replace starts a new search, and CheckRawFind creates it on demand.
        /// </summary>
        FindRawSelected frs;
        /// <summary>
        /// Label captions captured at load and reused as the suffix after each count.
        /// </summary>
        string sFound;
        string sReplaced;

        /// <summary>
        /// Guard against re-entry: while true, the value and text handlers leave frs and the range
        /// alone, and the buttons do nothing.
        /// </summary>
        private bool inShow;

        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.TextBox textBoxWhat;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonFind;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.NumericUpDown numericUpDownFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownTo;
        private System.Windows.Forms.CheckBox checkBoxReplace;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxWith;
        private System.Windows.Forms.Button buttonReplace;
        private System.Windows.Forms.Button buttonReplaceAll;
        private System.Windows.Forms.Label labelFound;
        private System.Windows.Forms.Label labelReplaced;
        private System.ComponentModel.Container components;

        #region CONSTRUCTOR
        public FormToolFindRaw(Companion mainClassIn, FormRawData formRDIn, bool ReplaceIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;
            formRD = formRDIn;

            replace = ReplaceIn;

            // Runs after InitializeComponent, so the SetShowHelp registrations made there stay on
            // the provider created in that method, not on this shared one.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            this.helpProviderCompanion = mainClass.helpProviderCompanion;
        }
        #endregion CONSTRUCTOR

        #region DISPOSE
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion DISPOSE


        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormToolFindRaw));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.textBoxWhat = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonFind = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.numericUpDownFrom = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownTo = new System.Windows.Forms.NumericUpDown();
            this.checkBoxReplace = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxWith = new System.Windows.Forms.TextBox();
            this.buttonReplace = new System.Windows.Forms.Button();
            this.buttonReplaceAll = new System.Windows.Forms.Button();
            this.labelFound = new System.Windows.Forms.Label();
            this.labelReplaced = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTo)).BeginInit();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // textBoxWhat
            // 
            resources.ApplyResources(this.textBoxWhat, "textBoxWhat");
            this.textBoxWhat.Name = "textBoxWhat";
            this.helpProviderCompanion.SetShowHelp(this.textBoxWhat, ((bool)(resources.GetObject("textBoxWhat.ShowHelp"))));
            this.textBoxWhat.TextChanged += new System.EventHandler(this.textBoxWhat_TextChanged);
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // buttonFind
            // 
            resources.ApplyResources(this.buttonFind, "buttonFind");
            this.buttonFind.Name = "buttonFind";
            this.helpProviderCompanion.SetShowHelp(this.buttonFind, ((bool)(resources.GetObject("buttonFind.ShowHelp"))));
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderCompanion.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // numericUpDownFrom
            // 
            resources.ApplyResources(this.numericUpDownFrom, "numericUpDownFrom");
            this.numericUpDownFrom.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownFrom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownFrom.Name = "numericUpDownFrom";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownFrom, ((bool)(resources.GetObject("numericUpDownFrom.ShowHelp"))));
            this.numericUpDownFrom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownFrom.ValueChanged += new System.EventHandler(this.numericUpDownFrom_ValueChanged);
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // numericUpDownTo
            // 
            resources.ApplyResources(this.numericUpDownTo, "numericUpDownTo");
            this.numericUpDownTo.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownTo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTo.Name = "numericUpDownTo";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownTo, ((bool)(resources.GetObject("numericUpDownTo.ShowHelp"))));
            this.numericUpDownTo.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownTo.ValueChanged += new System.EventHandler(this.numericUpDownTo_ValueChanged);
            // 
            // checkBoxReplace
            // 
            resources.ApplyResources(this.checkBoxReplace, "checkBoxReplace");
            this.checkBoxReplace.Name = "checkBoxReplace";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxReplace, ((bool)(resources.GetObject("checkBoxReplace.ShowHelp"))));
            this.checkBoxReplace.CheckedChanged += new System.EventHandler(this.checkBoxReplace_CheckedChanged);
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
            // 
            // textBoxWith
            // 
            resources.ApplyResources(this.textBoxWith, "textBoxWith");
            this.textBoxWith.Name = "textBoxWith";
            this.helpProviderCompanion.SetShowHelp(this.textBoxWith, ((bool)(resources.GetObject("textBoxWith.ShowHelp"))));
            // 
            // buttonReplace
            // 
            resources.ApplyResources(this.buttonReplace, "buttonReplace");
            this.buttonReplace.Name = "buttonReplace";
            this.helpProviderCompanion.SetShowHelp(this.buttonReplace, ((bool)(resources.GetObject("buttonReplace.ShowHelp"))));
            this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
            // 
            // buttonReplaceAll
            // 
            resources.ApplyResources(this.buttonReplaceAll, "buttonReplaceAll");
            this.buttonReplaceAll.Name = "buttonReplaceAll";
            this.helpProviderCompanion.SetShowHelp(this.buttonReplaceAll, ((bool)(resources.GetObject("buttonReplaceAll.ShowHelp"))));
            this.buttonReplaceAll.Click += new System.EventHandler(this.buttonReplaceAll_Click);
            // 
            // labelFound
            // 
            resources.ApplyResources(this.labelFound, "labelFound");
            this.labelFound.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelFound.Name = "labelFound";
            this.helpProviderCompanion.SetShowHelp(this.labelFound, ((bool)(resources.GetObject("labelFound.ShowHelp"))));
            // 
            // labelReplaced
            // 
            resources.ApplyResources(this.labelReplaced, "labelReplaced");
            this.labelReplaced.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelReplaced.Name = "labelReplaced";
            this.helpProviderCompanion.SetShowHelp(this.labelReplaced, ((bool)(resources.GetObject("labelReplaced.ShowHelp"))));
            // 
            // FormToolFindRaw
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.labelReplaced);
            this.Controls.Add(this.labelFound);
            this.Controls.Add(this.buttonReplaceAll);
            this.Controls.Add(this.buttonReplace);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxWith);
            this.Controls.Add(this.checkBoxReplace);
            this.Controls.Add(this.numericUpDownTo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDownFrom);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonFind);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxWhat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.Name = "FormToolFindRaw";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormToolFindRaw_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region EVENTS

        private void FormToolFindRaw_Load(object sender, EventArgs e)
        {
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Closing_Click);
            frs = null;
            // Read before ShowHowmany blanks the labels, so the designer captions survive as
            // suffixes, e.g. "3 " + sFound.
            sFound = labelFound.Text;
            sReplaced = labelReplaced.Text;
            ShowHowmany();
            ShowFindRaw();
        }
        #endregion EVENTS

        #region SETTINGS
        /// <summary>
        /// Hands focus back to the owning window as this one closes.
        /// </summary>
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
        }


        #endregion SETTINGS

        #region CHECKS

        /// <summary>
        /// Clamps both bounds to 1..MaxLocation, with values below 1 raised to 1. When the limit
        /// changes, From resets to 1 and To to the limit, so the whole span is selected. Example:
        /// MaxLocation 50 on the initial 1..100000 gives 1..50. inShow keeps frs alive, and any
        /// exception is swallowed.
        /// </summary>
        internal void SetMaxLocation(int MaxLocation)
        {
            // The previous flag is restored rather than cleared, so a call made while another
            // action holds inShow leaves it held.
            bool inShowLast = inShow;
            inShow = true;
            try
            {
                int MaxLocationL = MaxLocation;
                if (MaxLocationL < 1)
                {
                    MaxLocationL = 1;
                }
                if (numericUpDownFrom.Value > MaxLocationL)
                {
                    numericUpDownFrom.Value = MaxLocationL;
                }
                if (numericUpDownFrom.Maximum != MaxLocationL)
                {
                    numericUpDownFrom.Maximum = MaxLocationL;
                    numericUpDownFrom.Value = 1;
                }
                if (numericUpDownTo.Value > MaxLocationL)
                {
                    numericUpDownTo.Value = MaxLocationL;
                }
                if (numericUpDownTo.Maximum != MaxLocationL)
                {
                    numericUpDownTo.Maximum = MaxLocationL;
                    numericUpDownTo.Value = MaxLocationL;
                }
            }
            catch
            {
            }
            inShow = inShowLast;
        }


        #endregion CHECKS

        #region EVENT

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps From &lt;= To by raising To. The change event this raises on To finds To &gt;=
        /// From and stops there.
        /// </summary>
        private void numericUpDownFrom_ValueChanged(object sender, EventArgs e)
        {
            if (!(inShow))
            {
                frs = null;
                if (numericUpDownFrom.Value > numericUpDownTo.Value)
                {
                    numericUpDownTo.Value = numericUpDownFrom.Value;
                }
            }
        }

        /// <summary>
        /// Mirror of the From handler: lowering To below From pulls From down with it.
        /// </summary>
        private void numericUpDownTo_ValueChanged(object sender, EventArgs e)
        {
            if (!(inShow))
            {
                frs = null;
                if (numericUpDownTo.Value < numericUpDownFrom.Value)
                {
                    numericUpDownFrom.Value = numericUpDownTo.Value;
                }
            }
        }
        private void textBoxWhat_TextChanged(object sender, EventArgs e)
        {
            if (!(inShow))
            {
                frs = null;
            }
        }
        /// <summary>
        /// Ignored while formRD reports it is busy. Bounds 1..10 are sent as 0..9. Holding inShow
        /// during the call stops the change handlers from dropping frs, so repeated clicks continue
        /// the same search.
        /// </summary>
        private void buttonFind_Click(object sender, EventArgs e)
        {
            if (!(inShow) && !(formRD.IsRawBusy()))
            {
                inShow = true;
                if (CheckRawFind())
                {
                    formRD.EditFindNext((int)numericUpDownFrom.Value - 1, (int)numericUpDownTo.Value - 1, textBoxWhat.Text, frs, true);
                }
                inShow = false;
                ShowHowmany();
            }
        }

        private void buttonReplace_Click(object sender, EventArgs e)
        {
            // Refused with a message when the raw data is collated, before the busy check, so the
            // refusal shows even while formRD is busy.
            if (formRD.collated)
            {
                MessageBox.Show(AllTexts.ERR_Raw_Collated, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!(inShow) && !(formRD.IsRawBusy()))
            {
                inShow = true;
                if (CheckRawReplace())
                {
                    formRD.EditReplace((int)numericUpDownFrom.Value - 1, (int)numericUpDownTo.Value - 1, textBoxWhat.Text, textBoxWith.Text, frs);
                }
                inShow = false;
                ShowHowmany();
            }
        }
        /// <summary>
        /// Same guards and checks as a single Replace, but calls EditReplaceAll.
        /// </summary>
        private void buttonReplaceAll_Click(object sender, EventArgs e)
        {
            if (formRD.collated)
            {
                MessageBox.Show(AllTexts.ERR_Raw_Collated, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!(inShow) && !(formRD.IsRawBusy()))
            {
                inShow = true;
                if (CheckRawReplace())
                {
                    formRD.EditReplaceAll((int)numericUpDownFrom.Value - 1, (int)numericUpDownTo.Value - 1, textBoxWhat.Text, textBoxWith.Text, frs);
                }
                inShow = false;
                ShowHowmany();
            }
        }

        /// <summary>
        /// Ignored while ShowFindRaw sets the box itself, so only user clicks change the mode.
        /// </summary>
        private void checkBoxReplace_CheckedChanged(object sender, EventArgs e)
        {
            if (!(inShow))
            {
                replace = checkBoxReplace.Checked;
                ShowFindRaw();
            }
        }
        #endregion EVENT

        #region SHOWS

        /// <summary>
        /// Setting Checked raises CheckedChanged; because inShow is already true, that handler
        /// returns without calling back here.
        /// </summary>
        private void ShowFindRaw()
        {
            if (inShow)
            {
                return;
            }
            inShow = true;
            try
            {
                if (replace)
                {
                    checkBoxReplace.Checked = true;
                    textBoxWith.Enabled = true;
                    buttonReplace.Enabled = true;
                    buttonReplaceAll.Enabled = true;
                }
                else
                {
                    checkBoxReplace.Checked = false;
                    textBoxWith.Enabled = false;
                    buttonReplace.Enabled = false;
                    buttonReplaceAll.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            inShow = false;
        }

        /// <summary>
        /// Counts of zero, or no search state, leave the label blank instead of showing "0".
        /// </summary>
        private void ShowHowmany()
        {
            try
            {
                if (frs != null && frs.howManyFound > 0)
                {
                    labelFound.Text = frs.howManyFound.ToString() + " " + sFound;
                }
                else
                {
                    labelFound.Text = "";
                }
                if (frs != null && frs.howManyReplaced > 0)
                {
                    labelReplaced.Text = frs.howManyReplaced.ToString() + " " + sReplaced;
                }
                else
                {
                    labelReplaced.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        #endregion SHOWS


        #region Check
        /// <summary>
        /// Rejects an empty search text and moves focus to that box. Otherwise it creates frs only
        /// when none exists, so it survives between clicks until an edit clears it.
        /// </summary>
        private bool CheckRawFind()
        {
            if (textBoxWhat.Text.Length <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Text_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxWhat.Focus();
                return false;
            }
            if (frs == null)
            {
                frs = new FindRawSelected();
            }
            return true;
        }

        /// <summary>
        /// The replacement must be non-empty and the same length as the search text: "abc" to "xyz"
        /// passes, "abc" to "xy" is refused. Since CheckRawFind runs first, frs is created even
        /// when the replacement is then rejected.
        /// </summary>
        private bool CheckRawReplace()
        {
            if (!(CheckRawFind()))
            {
                return false;
            }
            if (textBoxWith.Text.Length <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Text_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxWith.Focus();
                return false;
            }
            if (textBoxWith.Text.Length != textBoxWhat.Text.Length)
            {
                MessageBox.Show(AllTexts.ERR_Replace_Length, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxWith.Focus();
                return false;
            }
            return true;
        }
        #endregion Check
    }
}
