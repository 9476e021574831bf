/*
 * Runs a dialog where the user builds an ordered list of logic tokens (entry ranges, And, Or and
 * brackets) and turns it into a batch of new variable responses, each with its own test condition.
 * Entry picks add Range tokens, and the operator and bracket buttons add the other token kinds.
 * After each change, EnableButtons allows only the tokens that may come next, judged from the last
 * token and the bracket balance, and RedrawList rebuilds the view from the list. The first range
 * chosen fixes howManyResponses, which later picks, the position label and generation all read. On
 * OK, MakeResponses builds one response per position into rcToAdd, which the caller reads once the
 * dialog has returned OK.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Results go back through rcToAdd together with DialogResult OK. Cancel closes with
    /// DialogResult Cancel and leaves whatever rcToAdd held.
    /// </summary>
    public class FormResponsesVAdd : Form
    {
        /// <summary>
        /// Supplies the project settings for fonts, the entry-type image list and the help provider
        /// for this dialog.
        /// </summary>
        private Companion mainClass;
        /// <summary>
        /// Project whose entry list is searched by name and passed on to the chooser and range
        /// dialogs.
        /// </summary>
        private VeldaTro.Britenix.Library.ProjectDistinct pdMain;
        /// <summary>
        /// The variable the responses are being added to. It is also passed to FormEntryChoose and
        /// is the chooser's first starting name.
        /// </summary>
        private string sVariableName;
        private int indexResponseFirst;
        /// <summary>
        /// Filled by MakeResponses and read after the dialog returns OK.
        /// </summary>
        internal ResponseCollection rcToAdd;
        /// <summary>
        /// This is 0 until the first range is chosen, and fixed afterwards.
        /// </summary>
        private long howManyResponses;
        /// <summary>
        /// Created on Load and appended to by the button handlers. EnableButtons, CountPriority,
        /// RedrawList and MakeResponses all read it. The only removal is the trailing-operator
        /// cleanup in SelectQuickEntry.
        /// </summary>
        private ResponseLogicCollection rlc;
        /// <summary>
        /// Set to the name of each entry found by a pick, so the next chooser opens at that entry.
        /// </summary>
        private string sNameUsedLast;
        /// <summary>
        /// InitializeComponent registers every control with the instance it creates here. The
        /// constructor then assigns the main class's provider to this field.
        /// </summary>
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Button buttonSelectEntry;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonAnd;
        private System.Windows.Forms.Button buttonOr;
        private System.Windows.Forms.ColumnHeader columnHeaderEntry;
        private System.Windows.Forms.ColumnHeader columnHeaderNot;
        private System.Windows.Forms.Label labelSetEntry;
        private System.Windows.Forms.Label labelLogic;
        private System.Windows.Forms.Label labelPriority;
        private System.Windows.Forms.ColumnHeader columnHeaderValues;
        private System.Windows.Forms.Button buttonEnd;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.ListView listViewVLogic;
        private System.Windows.Forms.Label labelWhich;
        private System.Windows.Forms.Button buttonQuickOr;
        private System.Windows.Forms.Button buttonQuickAnd;
        /// <summary>
        /// Stays null unless designer components are added. Dispose checks for that.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Start is never stored in the list. EnableButtons uses it to stand for an empty list.
        /// </summary>
        internal enum ResponseLogicTypes : short
        {
            None = 0,
            Start = 1,
            And = 2,
            Or = 3,
            Open = 4,
            Close = 5,
            /// <summary>
            /// The only token kind that carries an entry, a negation flag and bounds.
            /// </summary>
            Range = 6,
            By = 7
        }

        /// <summary>
        /// Ordered logic tokens as the user entered them. The order is the order of the generated
        /// condition.
        /// </summary>
        internal class ResponseLogicCollection : Collection<ResponseLogic>
        {
            public ResponseLogicCollection()
            {
            }
        }

        /// <summary>
        /// One token in the logic list. Entry, IsNot, From and To are used only by Range tokens.
        /// From and To are inclusive.
        /// </summary>
        internal class ResponseLogic
        {
            /// <summary>
            /// Decides which of the other fields mean anything. Operator and bracket tokens leave
            /// the entry null and From and To at 0.
            /// </summary>
            public ResponseLogicTypes rlt;
            public Entry entryToUse;
            public bool IsNot;
            public long From;
            public long To;

            /// <summary>
            /// Only the type is set here. Callers fill in the Range fields after construction.
            /// </summary>
            public ResponseLogic(ResponseLogicTypes rltNew)
            {
                this.rlt = rltNew;
            }
        }

        /// <summary>
        /// indexResponseFirst is the zero-based position where the new responses will begin. It is
        /// used only to label them.
        /// </summary>
        public FormResponsesVAdd(Companion mainClassIn, VeldaTro.Britenix.Library.ProjectDistinct pdMainIn, string sVariableNameIn, int indexResponseFirstIn)
        {
            // The controls must exist before the font and help provider are applied to the form.
            InitializeComponent();
            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;
            this.sVariableName = sVariableNameIn;
            this.indexResponseFirst = indexResponseFirstIn;
            // The general font comes from the main class's project settings.
            this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
            this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout. Every control and the form point their help at the same topic in the
        /// help file, which sits next to the executable.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormResponsesVAdd));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.listViewVLogic = new System.Windows.Forms.ListView();
            this.columnHeaderEntry = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderNot = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValues = new System.Windows.Forms.ColumnHeader();
            this.buttonSelectEntry = new System.Windows.Forms.Button();
            this.buttonAnd = new System.Windows.Forms.Button();
            this.buttonOr = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonEnd = new System.Windows.Forms.Button();
            this.labelSetEntry = new System.Windows.Forms.Label();
            this.labelLogic = new System.Windows.Forms.Label();
            this.labelPriority = new System.Windows.Forms.Label();
            this.labelWhich = new System.Windows.Forms.Label();
            this.buttonQuickOr = new System.Windows.Forms.Button();
            this.buttonQuickAnd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(500, 314);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(91, 35);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(500, 271);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(91, 35);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // listViewVLogic
            // 
            this.listViewVLogic.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listViewVLogic.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderEntry,
            this.columnHeaderNot,
            this.columnHeaderValues});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewVLogic, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewVLogic, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewVLogic.Location = new System.Drawing.Point(259, 3);
            this.listViewVLogic.Name = "listViewVLogic";
            this.helpProviderCompanion.SetShowHelp(this.listViewVLogic, true);
            this.listViewVLogic.Size = new System.Drawing.Size(333, 255);
            this.listViewVLogic.TabIndex = 10;
            this.listViewVLogic.UseCompatibleStateImageBehavior = false;
            this.listViewVLogic.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderEntry
            // 
            this.columnHeaderEntry.Text = "Entry";
            this.columnHeaderEntry.Width = 146;
            // 
            // columnHeaderNot
            // 
            this.columnHeaderNot.Text = "Not";
            this.columnHeaderNot.Width = 66;
            // 
            // columnHeaderValues
            // 
            this.columnHeaderValues.Text = "Values";
            this.columnHeaderValues.Width = 139;
            // 
            // buttonSelectEntry
            // 
            this.buttonSelectEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelectEntry, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelectEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelectEntry.Location = new System.Drawing.Point(47, 30);
            this.buttonSelectEntry.Name = "buttonSelectEntry";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelectEntry, true);
            this.buttonSelectEntry.Size = new System.Drawing.Size(205, 32);
            this.buttonSelectEntry.TabIndex = 1;
            this.buttonSelectEntry.Text = "Single entry";
            this.buttonSelectEntry.Click += new System.EventHandler(this.buttonSelectEntry_Click);
            // 
            // buttonAnd
            // 
            this.buttonAnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonAnd, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonAnd, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonAnd.Location = new System.Drawing.Point(161, 202);
            this.buttonAnd.Name = "buttonAnd";
            this.helpProviderCompanion.SetShowHelp(this.buttonAnd, true);
            this.buttonAnd.Size = new System.Drawing.Size(91, 32);
            this.buttonAnd.TabIndex = 6;
            this.buttonAnd.Text = "And";
            this.buttonAnd.Click += new System.EventHandler(this.buttonAnd_Click);
            // 
            // buttonOr
            // 
            this.buttonOr.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOr, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOr, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOr.Location = new System.Drawing.Point(47, 202);
            this.buttonOr.Name = "buttonOr";
            this.helpProviderCompanion.SetShowHelp(this.buttonOr, true);
            this.buttonOr.Size = new System.Drawing.Size(91, 32);
            this.buttonOr.TabIndex = 5;
            this.buttonOr.Text = "Or";
            this.buttonOr.Click += new System.EventHandler(this.buttonOr_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonStart, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonStart, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonStart.Location = new System.Drawing.Point(10, 304);
            this.buttonStart.Name = "buttonStart";
            this.helpProviderCompanion.SetShowHelp(this.buttonStart, true);
            this.buttonStart.Size = new System.Drawing.Size(116, 32);
            this.buttonStart.TabIndex = 8;
            this.buttonStart.Text = "Start priority = (";
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonEnd, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonEnd, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonEnd.Location = new System.Drawing.Point(140, 304);
            this.buttonEnd.Name = "buttonEnd";
            this.helpProviderCompanion.SetShowHelp(this.buttonEnd, true);
            this.buttonEnd.Size = new System.Drawing.Size(112, 32);
            this.buttonEnd.TabIndex = 9;
            this.buttonEnd.Text = "End priority = )";
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // labelSetEntry
            // 
            this.labelSetEntry.AutoSize = true;
            this.labelSetEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelSetEntry, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelSetEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.labelSetEntry.Location = new System.Drawing.Point(7, 6);
            this.labelSetEntry.Name = "labelSetEntry";
            this.helpProviderCompanion.SetShowHelp(this.labelSetEntry, true);
            this.labelSetEntry.Size = new System.Drawing.Size(210, 17);
            this.labelSetEntry.TabIndex = 0;
            this.labelSetEntry.Text = "Select the entry to be referred to";
            this.labelSetEntry.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelLogic
            // 
            this.labelLogic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelLogic, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelLogic, System.Windows.Forms.HelpNavigator.Topic);
            this.labelLogic.Location = new System.Drawing.Point(7, 156);
            this.labelLogic.Name = "labelLogic";
            this.helpProviderCompanion.SetShowHelp(this.labelLogic, true);
            this.labelLogic.Size = new System.Drawing.Size(245, 40);
            this.labelLogic.TabIndex = 4;
            this.labelLogic.Text = "Choose the logic operation to link with the next entry (if any)";
            this.labelLogic.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelPriority
            // 
            this.labelPriority.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelPriority, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelPriority, System.Windows.Forms.HelpNavigator.Topic);
            this.labelPriority.Location = new System.Drawing.Point(7, 240);
            this.labelPriority.Name = "labelPriority";
            this.helpProviderCompanion.SetShowHelp(this.labelPriority, true);
            this.labelPriority.Size = new System.Drawing.Size(245, 56);
            this.labelPriority.TabIndex = 7;
            this.labelPriority.Text = "You may use these buttons to control the order of processing the logic for each response";
            this.labelPriority.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelWhich
            // 
            this.labelWhich.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelWhich, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelWhich, System.Windows.Forms.HelpNavigator.Topic);
            this.labelWhich.Location = new System.Drawing.Point(269, 271);
            this.labelWhich.Name = "labelWhich";
            this.helpProviderCompanion.SetShowHelp(this.labelWhich, true);
            this.labelWhich.Size = new System.Drawing.Size(226, 80);
            this.labelWhich.TabIndex = 11;
            // 
            // buttonQuickOr
            // 
            this.buttonQuickOr.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonQuickOr, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonQuickOr, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonQuickOr.Location = new System.Drawing.Point(47, 80);
            this.buttonQuickOr.Name = "buttonQuickOr";
            this.helpProviderCompanion.SetShowHelp(this.buttonQuickOr, true);
            this.buttonQuickOr.Size = new System.Drawing.Size(205, 32);
            this.buttonQuickOr.TabIndex = 2;
            this.buttonQuickOr.Text = "Quick multiple Or";
            this.buttonQuickOr.Click += new System.EventHandler(this.buttonQuickOr_Click);
            // 
            // buttonQuickAnd
            // 
            this.buttonQuickAnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonQuickAnd, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonQuickAnd, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonQuickAnd.Location = new System.Drawing.Point(47, 118);
            this.buttonQuickAnd.Name = "buttonQuickAnd";
            this.helpProviderCompanion.SetShowHelp(this.buttonQuickAnd, true);
            this.buttonQuickAnd.Size = new System.Drawing.Size(205, 32);
            this.buttonQuickAnd.TabIndex = 3;
            this.buttonQuickAnd.Text = "Quick multiple And";
            this.buttonQuickAnd.Click += new System.EventHandler(this.buttonQuickAnd_Click);
            // 
            // FormResponsesVAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(602, 355);
            this.Controls.Add(this.buttonQuickAnd);
            this.Controls.Add(this.buttonQuickOr);
            this.Controls.Add(this.labelWhich);
            this.Controls.Add(this.labelPriority);
            this.Controls.Add(this.labelLogic);
            this.Controls.Add(this.labelSetEntry);
            this.Controls.Add(this.listViewVLogic);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonOr);
            this.Controls.Add(this.buttonAnd);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonSelectEntry);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/variable_responses_add.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(440, 300);
            this.Name = "FormResponsesVAdd";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Variable responses add";
            this.Load += new System.EventHandler(this.FormResponsesVAdd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Per-dialog state is reset on load. The last-used name starts at the target variable so
        /// the entry chooser opens there.
        /// </summary>
        private void FormResponsesVAdd_Load(System.Object sender, System.EventArgs e)
        {
            // A fresh collection on each load drops any result left from an earlier showing.
            this.rcToAdd = new ResponseCollection();
            this.rlc = new ResponseLogicCollection();
            this.sNameUsedLast = this.sVariableName;
            // Zero tells the range handlers that the next range fixes the count.
            this.howManyResponses = 0;
            // Range rows take their image from the entry type, and operator and bracket rows use
            // fixed indexes into this same list.
            this.listViewVLogic.SmallImageList = this.mainClass.imageListEntryType;
            this.listViewVLogic.Font = HandleProjectSettings.GetFontListView(this.mainClass.psMain);
            // With an empty list this shows the Start state: only the entry and open-bracket
            // buttons work. RedrawList is not called here, so the position label stays blank until
            // the first token is added.
            this.EnableButtons();
        }
        private void ButtonCancel_Click(System.Object sender, System.EventArgs e)
        {
            // The button's DialogResult property already gives Cancel. Setting it here as well
            // keeps the result explicit before Close.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// The dialog closes only when the responses were built. On error it stays open with the
        /// user's logic intact.
        /// </summary>
        private void ButtonOK_Click(System.Object sender, System.EventArgs e)
        {
            // MakeResponses shows its own error messages, so a false result needs no further
            // handling here.
            if (this.MakeResponses())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        private void buttonQuickOr_Click(System.Object sender, System.EventArgs e)
        {
            // false means the quick pick links entries with Or.
            this.SelectQuickEntry(false);
        }
        private void buttonQuickAnd_Click(System.Object sender, System.EventArgs e)
        {
            // true means the quick pick links entries with And.
            this.SelectQuickEntry(true);
        }
        private void buttonSelectEntry_Click(System.Object sender, System.EventArgs e)
        {
            this.SelectEntry();
        }
        private void buttonAnd_Click(System.Object sender, System.EventArgs e)
        {
            this.AddLogic(true);
        }
        private void buttonOr_Click(System.Object sender, System.EventArgs e)
        {
            // AddLogic takes true for And and false for Or.
            this.AddLogic(false);
        }
        private void buttonStart_Click(System.Object sender, System.EventArgs e)
        {
            // false adds an opening bracket and true adds a closing one.
            this.AddPriority(false);
        }
        private void buttonEnd_Click(System.Object sender, System.EventArgs e)
        {
            this.AddPriority(true);
        }
        /// <summary>
        /// Adds one Range token for an entry the user picks, with bounds chosen in a second dialog.
        /// Cancelling either dialog, or hitting any of the checks below, leaves the logic list
        /// unchanged.
        /// </summary>
        private void SelectEntry()
        {
            try
            {
                // WithRange mode is passed to the chooser for this single-entry pick.
                FormEntryChoose.EntryChooseTypes ectUse = FormEntryChoose.EntryChooseTypes.WithRange;
                FormEntryChoose fe = new FormEntryChoose(this.mainClass, this.pdMain, ectUse, this.sNameUsedLast, this.sVariableName);
                if (fe.ShowDialog() != DialogResult.OK)
                    return;

                // Only the first selected item is used. An empty selection makes this indexer
                // throw, and the catch below shows the message.
                String sNameSelected = fe.listViewEntryChoose.SelectedItems[0].Text;
                // The lookup is 1-based and returns 0 or less when the name is not found, hence
                // the - 1 when indexing.
                int iFound = this.pdMain.Pdp.Entries.EntryFindEntryBase1(sNameSelected, 0);
                if (iFound <= 0)
                    return;

                // The found entry is cast to QueVarEntry. An entry of another kind makes the cast
                // throw, which the catch reports.
                QueVarEntry qveUse = (QueVarEntry)this.pdMain.Pdp.Entries[iFound - 1];
                // This is updated before the response check, so even a refused entry becomes the
                // next starting point of the chooser.
                this.sNameUsedLast = qveUse.Name;

                // An entry with list responses but none defined cannot supply values, so it is
                // refused.
                if (qveUse.HasResponseFromList)
                {
                    if (!qveUse.HasOnePlusResponses)
                    {
                        MessageBox.Show(AllTexts.ERR_Response_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // Preset the range dialog with the settings of the last range already in the list.
                // With none, it opens as 0 to -1, an empty range, not negated.
                ResponseLogic rlModified = null;
                foreach (ResponseLogic rltt in this.rlc)
                {
                    if (rltt.rlt == ResponseLogicTypes.Range)
                        rlModified = rltt;
                }
                bool IsNot = false;
                long from = 0;
                long to = -1;
                if (rlModified != null)
                {
                    IsNot = rlModified.IsNot;
                    from = rlModified.From;
                    to = rlModified.To;
                }
                // The range dialog is given the entry, so it can offer that entry's responses for
                // the bounds.
                FormSelectRange fsr = new FormSelectRange(this.mainClass, this.pdMain, SelectRangeType.CompareResponseRange, IsNot, from, to, qveUse);
                if (fsr.ShowDialog() != DialogResult.OK)
                    return;

                ResponseLogic rlNew = null;
                // The token is built from the dialog's values now, but is added only after the
                // count checks pass.
                rlNew = new ResponseLogic(ResponseLogicTypes.Range);
                rlNew.entryToUse = qveUse;
                rlNew.IsNot = fsr.IsNot;
                rlNew.From = fsr.From;
                rlNew.To = fsr.To;

                // This is the number of values in the chosen range. Example: From 2 To 4 gives 3.
                // An empty or reversed range adds nothing.
                long howManyCurrent = fsr.To - fsr.From + 1;
                if (howManyCurrent <= 0)
                    return;
                // The first range fixes how many responses are generated. A later range with a
                // different length is only added if the user accepts. The count stays as it was.
                if (this.howManyResponses == 0)
                    this.howManyResponses = howManyCurrent;
                else if (howManyCurrent > this.howManyResponses)
                {
                    DialogResult dr = MessageBox.Show(AllTexts.QUE_Selection_TooMany, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (dr != DialogResult.Yes)
                        return;
                }
                else if (howManyCurrent < this.howManyResponses)
                {
                    DialogResult dr = MessageBox.Show(AllTexts.QUE_Selection_TooFew, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (dr != DialogResult.Yes)
                        return;
                }

                if (rlNew == null)
                    return;

                // The list changes first, then the buttons and the view are brought up to date
                // from it.
                this.rlc.Add(rlNew);
                this.EnableButtons();
                this.RedrawList();
            }
            catch (Exception ex)
            {
                // Any failure in this chain is reported, and the list stays as it was before the
                // failed step.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Adds a whole run of ranges at once, one per selected entry, joined by And when IsAnd is
        /// true or by Or otherwise.
        /// </summary>
        private void SelectQuickEntry(bool IsAnd)
        {
            try
            {
                FormEntryChoose.EntryChooseTypes ectUse = FormEntryChoose.EntryChooseTypes.Unknown;
                // This mode is passed to the chooser for the quick pick and allows several
                // selections.
                ectUse = FormEntryChoose.EntryChooseTypes.AnyWithSimilarResponses;
                FormEntryChoose fe = new FormEntryChoose(this.mainClass, this.pdMain, ectUse, this.sNameUsedLast, this.sVariableName);
                if (fe.ShowDialog() != DialogResult.OK)
                    return;

                // Each selected entry is added with its whole response list, 1 to Count, not
                // negated. A mismatch in length asks the user per entry, and a No skips only that
                // entry.
                bool bOpTrailing = false;
                // Entries are handled in the order of the selected-items collection.
                for (int i = 0; i < fe.listViewEntryChoose.SelectedItems.Count; i++)
                {
                    String sNameSelected = fe.listViewEntryChoose.SelectedItems[i].Text;
                    int iFound = this.pdMain.Pdp.Entries.EntryFindEntryBase1(sNameSelected, 0);
                    // A name that is not found is skipped without a message.
                    if (iFound <= 0)
                        continue;

                    QueVarEntry qveUse = (QueVarEntry)this.pdMain.Pdp.Entries[iFound - 1];
                    this.sNameUsedLast = qveUse.Name;

                    ResponseLogic rlNew = null;
                    rlNew = new ResponseLogic(ResponseLogicTypes.Range);
                    rlNew.entryToUse = qveUse;
                    rlNew.IsNot = false;
                    rlNew.From = 1;
                    // An entry with an empty response list gets To 0, so the count below is 0 and
                    // the entry is skipped. Example: five responses give 1 to 5, a count of 5.
                    rlNew.To = qveUse.ResponseList.Count;

                    long howManyCurrent = rlNew.To - rlNew.From + 1;
                    if (howManyCurrent <= 0)
                        continue;
                    if (this.howManyResponses == 0)
                        this.howManyResponses = howManyCurrent;
                    else if (howManyCurrent > this.howManyResponses)
                    {
                        DialogResult dr = MessageBox.Show(AllTexts.QUE_Selection_TooMany, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (dr != DialogResult.Yes)
                            continue;
                    }
                    else if (howManyCurrent < this.howManyResponses)
                    {
                        DialogResult dr = MessageBox.Show(AllTexts.QUE_Selection_TooFew, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (dr != DialogResult.Yes)
                            continue;
                    }

                    this.rlc.Add(rlNew);
                    // Cleared after each added range, so only an operator written after the last
                    // kept range is still marked.
                    bOpTrailing = false;

                    // The chosen And or Or is placed only between selected items, not after the
                    // last one.
                    if (i + 1 < fe.listViewEntryChoose.SelectedItems.Count)
                    {
                        ResponseLogic rlLogic = null;
                        if (IsAnd)
                            rlLogic = new ResponseLogic(ResponseLogicTypes.And);
                        else
                            rlLogic = new ResponseLogic(ResponseLogicTypes.Or);
                        this.rlc.Add(rlLogic);
                        bOpTrailing = true;
                    }
                }
                if (bOpTrailing)
                    this.rlc.RemoveAt(this.rlc.Count - 1);

                this.EnableButtons();
                this.RedrawList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reached only when EnableButtons has enabled And and Or, that is after a range or a
        /// closing bracket.
        /// </summary>
        private void AddLogic(bool IsAnd)
        {
            try
            {
                ResponseLogic rl = null;
                if (IsAnd)
                    rl = new ResponseLogic(ResponseLogicTypes.And);
                else
                    rl = new ResponseLogic(ResponseLogicTypes.Or);

                this.rlc.Add(rl);
                this.EnableButtons();
                this.RedrawList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// An opening bracket is offered only where an entry could start. A closing bracket is
        /// offered only after a range or a close, and only while an opening bracket is unmatched.
        /// </summary>
        private void AddPriority(bool IsEnd)
        {
            try
            {
                ResponseLogic rl = null;
                if (IsEnd)
                    rl = new ResponseLogic(ResponseLogicTypes.Close);
                else
                    rl = new ResponseLogic(ResponseLogicTypes.Open);

                this.rlc.Add(rl);
                this.EnableButtons();
                this.RedrawList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The buttons enforce the order of the logic list. After the start, And, Or or an opening
        /// bracket, only an entry or another opening bracket may follow. After a range or a closing
        /// bracket, only an operator may follow, or a close while an opening bracket is unmatched.
        /// </summary>
        private void EnableButtons()
        {
            try
            {
                // An empty list is treated as Start, so the first token must be an entry or an
                // opening bracket.
                ResponseLogicTypes rltAtEnd = ResponseLogicTypes.Start;
                if (this.rlc.Count > 0)
                    rltAtEnd = this.rlc[this.rlc.Count - 1].rlt;

                // Set when either the opening-bracket button or the closing-bracket button is
                // usable. It decides whether the priority hint shows.
                bool ListQATShow = false;
                if (rltAtEnd == ResponseLogicTypes.Start ||
                    rltAtEnd == ResponseLogicTypes.And ||
                    rltAtEnd == ResponseLogicTypes.Or ||
                    rltAtEnd == ResponseLogicTypes.Open)
                {
                    this.labelSetEntry.Visible = true;
                    this.buttonQuickOr.Enabled = true;
                    this.buttonQuickAnd.Enabled = true;
                    this.buttonSelectEntry.Enabled = true;
                    this.buttonStart.Enabled = true;
                    ListQATShow = true;
                }
                else
                {
                    this.labelSetEntry.Visible = false;
                    this.buttonQuickOr.Enabled = false;
                    this.buttonQuickAnd.Enabled = false;
                    this.buttonSelectEntry.Enabled = false;
                    this.buttonStart.Enabled = false;
                }
                if (rltAtEnd == ResponseLogicTypes.Range ||
                    rltAtEnd == ResponseLogicTypes.Close)
                {
                    this.labelLogic.Visible = true;
                    this.buttonAnd.Enabled = true;
                    this.buttonOr.Enabled = true;
                    // Close is offered only while more opens than closes exist, so brackets can
                    // never go negative.
                    if (this.CountPriority() > 0)
                    {
                        this.buttonEnd.Enabled = true;
                        ListQATShow = true;
                    }
                    else
                    {
                        this.buttonEnd.Enabled = false;
                    }
                }
                else
                {
                    this.labelLogic.Visible = false;
                    this.buttonAnd.Enabled = false;
                    this.buttonOr.Enabled = false;
                    this.buttonEnd.Enabled = false;
                }
                // The priority hint shows whenever either bracket button can be used.
                if (ListQATShow == true)
                    this.labelPriority.Visible = true;
                else
                    this.labelPriority.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The result is opens minus closes over the whole list. 0 means balanced, and positive
        /// means some opening brackets are still unclosed.
        /// </summary>
        private int CountPriority()
        {
            // Example: the tokens ( A And ( B ) give 2 - 1 = 1, so one bracket is still open.
            int PriorityCount = 0;
            foreach (ResponseLogic rlT in this.rlc)
            {
                if (rlT.rlt == ResponseLogicTypes.Open)
                    PriorityCount = PriorityCount + 1;
                else if (rlT.rlt == ResponseLogicTypes.Close)
                    PriorityCount = PriorityCount - 1;
            }
            return PriorityCount;
        }
        /// <summary>
        /// Rebuilds the whole list view from the logic list each time, so the view always mirrors
        /// the list exactly.
        /// </summary>
        private void RedrawList()
        {
            // Painting is suspended while every item is removed and added again, and EndUpdate
            // below resumes it.
            this.listViewVLogic.BeginUpdate();
            try
            {
                this.listViewVLogic.Items.Clear();
                foreach (ResponseLogic rltEntry in this.rlc)
                {
                    if (rltEntry.rlt == ResponseLogicTypes.And)
                    {
                        // Operator rows show only the localized word, with one shared image.
                        ListViewItem lviNew = new ListViewItem(AllTexts.CON_Filter_And, 24);
                        this.listViewVLogic.Items.Add(lviNew);
                    }
                    else if (rltEntry.rlt == ResponseLogicTypes.Or)
                    {
                        ListViewItem lviNew = new ListViewItem(AllTexts.CON_Filter_Or, 24);
                        this.listViewVLogic.Items.Add(lviNew);
                    }
                    else if (rltEntry.rlt == ResponseLogicTypes.Open)
                    {
                        // Bracket rows share a different image from the operator rows.
                        ListViewItem lviNew = new ListViewItem(AllTexts.CON_Filter_Open, 23);
                        this.listViewVLogic.Items.Add(lviNew);
                    }
                    else if (rltEntry.rlt == ResponseLogicTypes.Close)
                    {
                        ListViewItem lviNew = new ListViewItem(AllTexts.CON_Filter_Close, 23);
                        this.listViewVLogic.Items.Add(lviNew);
                    }
                    else if (rltEntry.rlt == ResponseLogicTypes.Range)
                    {
                        // The image index is the entry's type, cast to short.
                        ListViewItem lviNew = new ListViewItem(rltEntry.entryToUse.Name, (short)rltEntry.entryToUse.EntryType);
                        // An empty Not column keeps the range in the third column.
                        if (rltEntry.IsNot)
                            lviNew.SubItems.Add(AllTexts.CON_Filter_Not);
                        else
                            lviNew.SubItems.Add("");

                        // Example: From 2 and To 4 show as 2, then the range separator, then 4.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(rltEntry.From.ToString());
                        sb.Append(AllTexts.CON_Filter_Range);
                        sb.Append(rltEntry.To.ToString());
                        lviNew.SubItems.Add(sb.ToString());
                        this.listViewVLogic.Items.Add(lviNew);
                    }
                }
                // The label shows which response positions will be created. The first index is
                // zero-based. Example: indexResponseFirst 4 with three responses shows 5, the
                // separator, then 7.
                if (this.howManyResponses > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append((indexResponseFirst + 1).ToString());
                    sb.Append(AllTexts.INF_Separator_Thru);
                    sb.Append((indexResponseFirst + this.howManyResponses).ToString());
                    this.labelWhich.Text = sb.ToString();
                }
                else
                {
                    // With no range chosen yet, only the first position is shown.
                    this.labelWhich.Text = (indexResponseFirst + 1).ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.listViewVLogic.EndUpdate();
        }
        private bool MakeResponses()
        {
            // With no range chosen, howManyResponses is 0. The loop makes nothing, and OK succeeds
            // with an empty rcToAdd.
            try
            {
                // Rebuild the output on every OK attempt, so a failed earlier attempt leaves no
                // partial responses behind.
                this.rcToAdd = new ResponseCollection();

                // CountPriority is the number of opens minus closes. A positive value means at
                // least one bracket was left open, and nothing is generated.
                if (this.CountPriority() > 0)
                {
                    // Nothing is generated and the dialog stays open, so the user can add the
                    // missing close.
                    MessageBox.Show(AllTexts.ERR_Logic_Parens, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // This flag carries across range rows. It is set when an exhausted range could not
                // remove an operator before it. The next And or Or is then swallowed, so the
                // condition never has two operands with no operator between them, or a leading
                // operator.
                bool bUndoOp = false;
                // One response is generated per position ir. The count was fixed by the first
                // range chosen. Example: ranges 3..5 and 1..3 give three responses. Response 0
                // tests 3 and 1, response 1 tests 4 and 2, response 2 tests 5 and 3.
                for (long ir = 0; ir < this.howManyResponses; ir++)
                {
                    // Holds the response whose text and score come from the first range that is
                    // still in reach.
                    VariableResponse vrToUse = null;
                    // The first range that still has a value at this position supplies the
                    // response text. Later ranges only add conditions.
                    foreach (ResponseLogic rlT in this.rlc)
                    {
                        // Non-Range tokens keep From and To at 0. They are skipped either here,
                        // once ir is above 0, or by the type test below.
                        long rr = rlT.From + ir;
                        // A range shorter than the response count runs out. Example: From 1 To 2
                        // with three responses has no value at ir = 2.
                        if (rr > rlT.To)
                            continue;
                        if (rlT.rlt == ResponseLogicTypes.Range)
                        {
                            // Only question or variable entries are cast and checked for a
                            // response list. Any other entry kind uses the plain number.
                            if (rlT.entryToUse.IsQuestionOrVariable)
                            {
                                QueVarEntry qve = (QueVarEntry)rlT.entryToUse;
                                // When the list is missing or shorter than rr, the search moves on
                                // to the next range for text.
                                if (qve.HasResponseFromList)
                                {
                                    // The response list is indexed from 1 here, so list item rr
                                    // sits at index rr - 1.
                                    if (rr >= 0 && qve.ResponseList != null && qve.ResponseList.Count >= rr)
                                        vrToUse = qve.ResponseList[((int)rr) - 1].CloneAsVariableResponse();
                                    else
                                        continue;
                                }
                                else
                                {
                                    // Entries without a response list get the number itself as
                                    // both text and score.
                                    vrToUse = new VariableResponse();
                                    // Example: From 3 at ir 1 gives the text 3 and the score 3.
                                    vrToUse.Text = rr.ToString();
                                    vrToUse.Score = rr;
                                }
                            }
                            else
                            {
                                // Same numeric response as the no-list case above.
                                vrToUse = new VariableResponse();
                                vrToUse.Text = rr.ToString();
                                vrToUse.Score = rr;
                            }
                            // Stop at the first range that applies, so the text comes from the
                            // earliest usable range in the list.
                            break;
                        }
                    }
                    // If every range has run out at this position, the response is still added,
                    // with empty content.
                    if (vrToUse == null)
                        vrToUse = new VariableResponse();

                    // Each response gets its own condition, built from the same logic list with
                    // that response's position.
                    vrToUse.dtc = new DefTestCollection();
                    foreach (ResponseLogic rlT in this.rlc)
                    {
                        // An operator that follows an exhausted range with nothing to remove is
                        // swallowed here. The flag is then cleared.
                        if (rlT.rlt == ResponseLogicTypes.And)
                        {
                            if (!bUndoOp)
                            {
                                DefTest dt = new DefTest(DefTestTypes.And);
                                vrToUse.dtc.Add(dt);
                            }
                            bUndoOp = false;
                        }
                        else if (rlT.rlt == ResponseLogicTypes.Or)
                        {
                            if (!bUndoOp)
                            {
                                DefTest dt = new DefTest(DefTestTypes.Or);
                                vrToUse.dtc.Add(dt);
                            }
                            bUndoOp = false;
                        }
                        else if (rlT.rlt == ResponseLogicTypes.Open)
                        {
                            DefTest dt = new DefTest(DefTestTypes.Open);
                            vrToUse.dtc.Add(dt);
                        }
                        else if (rlT.rlt == ResponseLogicTypes.Close)
                        {
                            // A close also clears the flag, so an operator written after it is
                            // kept.
                            DefTest dt = new DefTest(DefTestTypes.Close);
                            vrToUse.dtc.Add(dt);
                            bUndoOp = false;
                        }
                        else if (rlT.rlt == ResponseLogicTypes.Range)
                        {
                            long rr = rlT.From + ir;
                            // An exhausted range drops out of this response's condition. If an
                            // operator was just written, it is removed. Otherwise the operator
                            // that follows is suppressed through the flag.
                            if (rr > rlT.To)
                            {
                                // Example: A And ( B Or C ), where B is shorter. At a position
                                // past B's end, the condition so far ends with the opening
                                // bracket, which is not an operator. The flag then stays set, the
                                // Or is swallowed, and the result is A And ( C ).
                                bUndoOp = true;
                                if (vrToUse.dtc.Count > 0)
                                {
                                    if (vrToUse.dtc[vrToUse.dtc.Count - 1].TestIsOperator)
                                    {
                                        vrToUse.dtc.RemoveAt(vrToUse.dtc.Count - 1);
                                        bUndoOp = false;
                                    }
                                }
                            }
                            else
                            {
                                // The response at position ir tests for equality with value From +
                                // ir of this entry, negated when IsNot is set.
                                DefTestValue dtv = new DefTestValue(rlT.entryToUse.Name, rlT.IsNot, DefTestTypes.Equal, rlT.From + ir);
                                dtv.DefToInteger();
                                vrToUse.dtc.Add(dtv);
                            }
                        }
                    }
                    vrToUse.dtc.ReplaceSyntax();
                    // Responses are added in position order, so response ir belongs at position
                    // indexResponseFirst + ir.
                    this.rcToAdd.Add(vrToUse);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning false keeps the dialog open. rcToAdd may then hold the responses built
                // before the failure.
                return false;
            }
            // Reached only when every position has been built without an exception.
            return true;
        }
    }
}
