/*
 * Lets the user pick up to five entries, each with a value range, and builds one variable response
 * for every combination of their values. Each Select button runs SelectEntry to fill one of five
 * ResponseLogic slots held in rlc (slot 0 is the outermost, 4 the innermost). ShowSelected then
 * refreshes that slot's label, the header radio buttons and the combination count. OK calls
 * MakeResponses, which walks every combination in nested loops and has AddResponse build each
 * response's text and its And-joined range conditions into rcToAdd. The slots are created in the
 * Load handler, so the Select and OK handlers depend on it having run first.
 */
using System;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormResponsesVBy : Form
    {
        #region -------- Constructor

        /// <summary>
        /// Keeps the caller's main class, project and variable name for the chooser dialogs, then
        /// takes the general font from project settings and the main class's help provider.
        /// </summary>
        public FormResponsesVBy(Companion mainClassIn,
            ProjectDistinct pdMainIn, string sVariableNameIn,
            int indexResponseFirstIn)
        {
            InitializeComponent();

            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;
            this.sVariableName = sVariableNameIn;
            this.indexResponseFirst = indexResponseFirstIn;
            this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
            this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
        }

        #endregion

        #region -------- Events – Load

        /// <summary>
        /// Creates the five slots, each starting as unused (None), and adds them to rlc in order A
        /// to E, so rlc[0] is rlA and rlc[4] is rlE. SelectEntry writes through rlc while
        /// MakeResponses reads rlA to rlE, so both must reach the same objects.
        /// </summary>
        private void FormResponsesVBy_Load(object sender, EventArgs e)
        {
            // Remember original text for empty entry labels.
            this.strNotSelected = this.labelEntryA.Text;
            // The designer's count text is kept too, so ShowHowMany can restore it when no slot is
            // in use.
            this.strNoneSelected = this.labelHowMany.Text;

            this.rcToAdd = new ResponseCollection();
            this.rlc = new FormResponsesVAdd.ResponseLogicCollection();

            this.rlA = new FormResponsesVAdd.ResponseLogic(FormResponsesVAdd.ResponseLogicTypes.None);
            this.rlc.Add(this.rlA);

            this.rlB = new FormResponsesVAdd.ResponseLogic(FormResponsesVAdd.ResponseLogicTypes.None);
            this.rlc.Add(this.rlB);

            this.rlC = new FormResponsesVAdd.ResponseLogic(FormResponsesVAdd.ResponseLogicTypes.None);
            this.rlc.Add(this.rlC);

            this.rlD = new FormResponsesVAdd.ResponseLogic(FormResponsesVAdd.ResponseLogicTypes.None);
            this.rlc.Add(this.rlD);

            this.rlE = new FormResponsesVAdd.ResponseLogic(FormResponsesVAdd.ResponseLogicTypes.None);
            this.rlc.Add(this.rlE);

            // The chooser starts on the variable being edited until an entry has been picked.
            this.sNameUsedLast = sVariableName;
        }

        #endregion

        #region -------- Events – Cancel and OK

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The dialog closes only when MakeResponses succeeds; with no slot in use, or after a
        /// caught error, it stays open and keeps the selections.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (MakeResponses() == true)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            return;
        }

        #endregion

        #region -------- Events – Select

        /// <summary>
        /// Each Select button passes its slot index, A = 0 through E = 4, and always refreshes the
        /// display afterwards, because a cancelled or refused choice clears the slot.
        /// </summary>
        private void buttonSelectA_Click(object sender, EventArgs e)
        {
            SelectEntry(0);
            ShowSelected(0);
        }

        private void buttonSelectB_Click(object sender, EventArgs e)
        {
            SelectEntry(1);
            ShowSelected(1);
        }

        private void buttonSelectC_Click(object sender, EventArgs e)
        {
            SelectEntry(2);
            ShowSelected(2);
        }

        private void buttonSelectD_Click(object sender, EventArgs e)
        {
            SelectEntry(3);
            ShowSelected(3);
        }

        private void buttonSelectE_Click(object sender, EventArgs e)
        {
            SelectEntry(4);
            ShowSelected(4);
        }

        /// <summary>
        /// Fills one slot with an entry and a range through two dialogs. Cancelling either dialog,
        /// an unknown name or an entry without responses marks the slot as None, clearing any
        /// earlier choice. An exception, such as from the cast to QueVarEntry or an empty selection
        /// list, is shown and leaves the slot as it was.
        /// </summary>
        private void SelectEntry(int WhichOne)
        {
            // Select the entry wanted.
            try
            {
                // Get to the one we're changing.
                FormResponsesVAdd.ResponseLogic rl = this.rlc[WhichOne];

                // Show and select entry to use.
                // Irregular response entries only.
                FormEntryChoose.EntryChooseTypes ContextIn = FormEntryChoose.EntryChooseTypes.WithRange;
                FormEntryChoose dlgChoose = new FormEntryChoose(
                    this.mainClass, this.pdMain,
                    ContextIn,
                    this.sNameUsedLast, sVariableName);
                // Exit, if cancelled.
                if (dlgChoose.ShowDialog() != DialogResult.OK)
                {
                    rl.rlt = FormResponsesVAdd.ResponseLogicTypes.None;
                    return;
                }

                // Get entry chosen.
                string stEntryNameChosen = dlgChoose.listViewEntryChoose.SelectedItems[0].Text;
                // The lookup returns a 1-based position, so zero or less means not found, and a
                // found entry is read at that position minus one.
                Int32 indexInProject = this.pdMain.Pdp.Entries.EntryFindEntryBase1(
                    stEntryNameChosen, 0);
                if (indexInProject <= 0)
                {
                    // Unrecognised variable - quit.
                    rl.rlt = FormResponsesVAdd.ResponseLogicTypes.None;
                    return;
                }

                Entry enThis = this.pdMain.Pdp.Entries[indexInProject - 1];
                QueVarEntry qvThis = (QueVarEntry)enThis;

                // Remember for next time.
                this.sNameUsedLast = enThis.Name;

                // Check entry has value (cancelled Auto Fill, for example).
                if (enThis.HasResponseFromList &&
                    !qvThis.HasOnePlusResponses)
                {
                    MessageBox.Show(AllTexts.ERR_Response_None,
                        AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Unrecognised name - quit.
                    rl.rlt = FormResponsesVAdd.ResponseLogicTypes.None;
                    return;
                }

                // Now get range to use for entry.
                bool setNot = false;
                Int64 setFrom = 0;
                Int64 setTo = -1;

                // The range dialog gets these starting values; only its IsNot, From and To results
                // are stored, and only when it returns OK.
                FormSelectRange dlgRange = new FormSelectRange(this.mainClass,
                    this.pdMain,
                    SelectRangeType.EditMatrix, setNot, setFrom, setTo,
                    qvThis);
                // Exit, if cancelled.
                if (dlgRange.ShowDialog() != DialogResult.OK)
                {
                    rl.rlt = FormResponsesVAdd.ResponseLogicTypes.None;
                    return;
                }

                // Save entry and range to use.
                rl.rlt = FormResponsesVAdd.ResponseLogicTypes.By;
                // The slot now counts as used everywhere that tests for By, and its From and To
                // bound its nested loop in MakeResponses.
                rl.entryToUse = qvThis;
                rl.IsNot = dlgRange.IsNot;
                rl.From = dlgRange.From;
                rl.To = dlgRange.To;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Labels a slot as its entry name, a slash and its range; for example, entry Q with From 1
        /// and To 3 gives "Q / 1", the range text, then "3". An unused slot gets back the
        /// designer's placeholder. SetHeader and ShowHowMany are rerun after every change because
        /// both depend on all five slots.
        /// </summary>
        private void ShowSelected(Int32 WhichOne)
        {
            // Show the entry and range chosen.
            string stLabelText = this.strNotSelected;
            FormResponsesVAdd.ResponseLogic rl = this.rlc[WhichOne];
            if (rl.rlt == FormResponsesVAdd.ResponseLogicTypes.By)
            {
                StringBuilder sb = new StringBuilder(rl.entryToUse.Name);
                sb.Append(" / ");
                sb.Append(rl.From.ToString());
                sb.Append(AllTexts.CON_Filter_Range);
                sb.Append(rl.To.ToString());
                stLabelText = sb.ToString();
            }
            switch (WhichOne)
            {
                case 0:
                    this.labelEntryA.Text = stLabelText;
                    break;
                case 1:
                    this.labelEntryB.Text = stLabelText;
                    break;
                case 2:
                    this.labelEntryC.Text = stLabelText;
                    break;
                case 3:
                    this.labelEntryD.Text = stLabelText;
                    break;
                case 4:
                    this.labelEntryE.Text = stLabelText;
                    break;
                default:
                    break;
            }
            this.SetHeader();
            this.ShowHowMany();
        }

        #endregion

        #region -------- Methods

        /// <summary>
        /// Enables header buttons only for slots that can head a block. Walking from slot E
        /// outward, unused slots are disabled and unchecked, the innermost used slot is disabled,
        /// the next used slot is enabled and checked, and any further used slots are enabled. Slot
        /// E has no button, so when it is the innermost used slot it only counts. For example, with
        /// A, C and E used, C is checked and A enabled while B and D are disabled. Each call moves
        /// the check back to the second innermost used slot.
        /// </summary>
        private void SetHeader()
        {
            // Count which entries selected.
            Int32 WhichCount = 0;

            // Loop from inner (over) to outer (across).
            for (Int32 loops = 4; loops >= 0; loops -= 1)
            {
                RadioButton rbPointer = null;
                switch (loops)
                {
                    case 0:
                        rbPointer = this.radioButtonA;
                        break;
                    case 1:
                        rbPointer = this.radioButtonB;
                        break;
                    case 2:
                        rbPointer = this.radioButtonC;
                        break;
                    case 3:
                        rbPointer = this.radioButtonD;
                        break;
                    case 4:
                        // Do nothing.
                        break;
                    default:
                        // We never come here.
                        break;
                }

                // Treat unused entries neatly.
                if (this.rlc[loops].rlt != FormResponsesVAdd.ResponseLogicTypes.By)
                {
                    // We don't exit earlier with older radio buttons, 
                    // because we are uncertain which button WAS checked.
                    if (rbPointer != null)
                    {
                        rbPointer.Enabled = false;
                        if (rbPointer.Checked == true)
                        {
                            rbPointer.Checked = false;
                        }
                    }
                    continue;
                }

                // Count selected entry.
                WhichCount += 1;

                // Disable innermost selected,
                // then – once more than one selected ... 
                if (rbPointer != null)
                {
                    if (WhichCount == 1)
                    {
                        rbPointer.Enabled = false;
                        if (rbPointer.Checked == true)
                        {
                            rbPointer.Checked = false;
                        }
                        continue;
                    }

                    // .... well we need one header,  
                    // even if user nested ones to inner one.

                    rbPointer.Enabled = true;
                    if (WhichCount == 2)
                    {
                        rbPointer.Checked = true;
                    }
                }
            }

            // Turn off header if entry count dropped below two.
            if (WhichCount < 2)
            {
                // With fewer than two used slots no header can apply, so None is checked.
                this.radioButtonNoHeader.Checked = true;
            }
        }

        /// <summary>
        /// Multiplies the range sizes of used slots to give the number of responses MakeResponses
        /// would build; for example, A from 1 to 3 and C from 1 to 4 give 3 × 4 = 12. The count
        /// starts at zero and becomes one at the first used slot, so with no slot used the
        /// placeholder text is shown instead.
        /// </summary>
        private void ShowHowMany()
        {
            // Show how many entries we'd make.
            Int64 WhichCount = 0;
            // Loop from inner (over) to outer (across).
            for (Int32 loops = 4; loops >= 0; loops -= 1)
            {
                FormResponsesVAdd.ResponseLogic rl = this.rlc[loops];
                if (rl.rlt != FormResponsesVAdd.ResponseLogicTypes.By)
                {
                    continue;
                }
                if (WhichCount == 0)
                {
                    WhichCount = 1;
                }
                WhichCount *= rl.To - rl.From + 1;
            }
            if (WhichCount > 0)
            {
                this.labelHowMany.Text =
                    AllTexts.INF_Response_HowMany
                    + WhichCount.ToString();
                return;
            }

            this.labelHowMany.Text = this.strNoneSelected;
        }

        /// <summary>
        /// Returns true after building every combination into a fresh rcToAdd; recreating it on
        /// each call stops an earlier attempt that failed partway from leaving responses behind.
        /// </summary>
        private bool MakeResponses()
        {
            try
            {
                this.rcToAdd = new ResponseCollection();

                // Get header level (0 .. 3, or -1 for none).
                if (this.radioButtonA.Checked == true)
                {
                    this.headerLevel = 0;
                }
                else if (this.radioButtonB.Checked == true)
                {
                    this.headerLevel = 1;
                }
                else if (this.radioButtonC.Checked == true)
                {
                    this.headerLevel = 2;
                }
                else if (this.radioButtonD.Checked == true)
                {
                    this.headerLevel = 3;
                }
                else
                {
                    // -1 means no header; since every slot index is above -1, AddResponse then
                    // joins the values of all used slots.
                    this.headerLevel = -1;
                }

                // Step over unused cells.
                Int32 usedCount = 0;
                for (Int32 idx = 4; idx >= 0; idx -= 1)
                {
                    FormResponsesVAdd.ResponseLogic rl = this.rlc[idx];
                    if (rl.rlt != FormResponsesVAdd.ResponseLogicTypes.By)
                    {
                        // Unused slots get the range 1 to 1, so their nested loop runs exactly
                        // once and does not multiply the number of responses.
                        rl.From = 1;
                        rl.To = 1;
                        continue;
                    }
                    usedCount += 1;
                }

                // Nothing selected, so nothing to build; the dialog stays open.
                if (usedCount == 0)
                {
                    // No message is shown; the dialog simply stays open.
                    return false;
                }

                // Make loop array.
                long[] loops = new Int64[5];
                // Slot A is the outermost loop and E the innermost, and loops[i] holds slot i's
                // current value. With A from 1 to 2 and B from 1 to 3, the six calls see (A, B) as
                // (1,1), (1,2), (1,3), (2,1), (2,2), (2,3).
                for (loops[0] = this.rlA.From; loops[0] <= this.rlA.To; loops[0] += 1)
                {
                    for (loops[1] = this.rlB.From; loops[1] <= this.rlB.To; loops[1] += 1)
                    {
                        for (loops[2] = this.rlC.From; loops[2] <= this.rlC.To; loops[2] += 1)
                        {
                            for (loops[3] = this.rlD.From; loops[3] <= this.rlD.To; loops[3] += 1)
                            {
                                for (loops[4] = this.rlE.From; loops[4] <= this.rlE.To; loops[4] += 1)
                                {
                                    this.AddResponse(loops);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one response for the current combination: its text from the slot values, and its
        /// conditions as one IsWithRange test per used slot.
        /// </summary>
        void AddResponse(Int64[] loops)
        {
            // Add a response based on loops.
            var vrNew = new VariableResponse();
            vrNew.dtc = new DefTestCollection();

            // Make text of response.
            StringBuilder sbText = new StringBuilder();
            Boolean blIncludeHeader = false;
            Boolean blIncludeHeaderNow = true;
            // Walks from slot E outward and inserts at the front, so the text reads outer to
            // inner. Slots inner than the header are always written. The header value, followed by
            // a backslash, is written only while every inner value is at the start of its range,
            // and outer slots are written only when the header was. For example, numeric entries A
            // from 1 to 2 as header and C from 5 to 6 give "1\5", "6", "2\5", "6".
            for (Int32 idx = 4; idx >= 0; idx -= 1)
            {
                FormResponsesVAdd.ResponseLogic rl = this.rlc[idx];
                if (rl.rlt != FormResponsesVAdd.ResponseLogicTypes.By)
                {
                    continue;
                }

                Int32 rgbaseIndex = (Int32)loops[idx];
                // Entries with a response list show the response text for the value; others show
                // the number itself.
                String rgbaseText = rl.entryToUse.HasResponseFromList ? ((QueVarEntry)rl.entryToUse).
                    ResponseList.GetResponseNumber(rgbaseIndex).Text : rgbaseIndex.ToString();

                if (idx > this.headerLevel)
                {
                    // Any inner value past its first suppresses the header for this combination.
                    if (rgbaseIndex != rl.From)
                    {
                        blIncludeHeaderNow = false;
                    }
                    if (sbText.Length > 0)
                    {
                        sbText.Insert(0, AllTexts.INF_Separator_Text);
                    }
                    sbText.Insert(0, rgbaseText);
                    continue;
                }
                if (idx == this.headerLevel
                    & blIncludeHeaderNow == true)
                {
                    blIncludeHeader = true;
                    sbText.Insert(0, "\\");
                    sbText.Insert(0, rgbaseText);
                    continue;
                }

                // Slots outer than the header, and the header slot itself when suppressed, reach
                // here; they add text only once the header has been written.
                if (blIncludeHeader == true)
                {
                    sbText.Insert(0, AllTexts.INF_Separator_Text);
                    sbText.Insert(0, rgbaseText);
                }
            }
            vrNew.Text = sbText.ToString();

            // Make conditions of response.
            for (Int32 idx = 0; idx <= 4; idx += 1)
            {
                FormResponsesVAdd.ResponseLogic rl = this.rlc[idx];
                if (rl.rlt != FormResponsesVAdd.ResponseLogicTypes.By)
                {
                    continue;
                }

                Int64 rgbase = loops[idx];

                // Conditions run from A to E with an And test between consecutive value tests, so
                // with A and C used the list is A test, And, C test.
                if (vrNew.dtc.Count > 0)
                {
                    var dtRelation = new DefTest(DefTestTypes.And);
                    vrNew.dtc.Add(dtRelation);
                }

                // Each test compares the slot's entry against the current loop value and carries
                // the slot's IsNot flag.
                var dtBand = new DefTestValue(rl.entryToUse.Name,
                    rl.IsNot, DefTestTypes.IsWithRange, rgbase);
                dtBand.DefToInteger();
                vrNew.dtc.Add(dtBand);
            }

            // Tidy up and add.
            vrNew.dtc.ReplaceSyntax();

            // rcToAdd collects responses in loop order, so outer slot values change slowest.
            this.rcToAdd.Add(vrNew);
        }

        #endregion

        #region    -------- Definitions

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private string sVariableName;
        private Int32 indexResponseFirst;
        /// <summary>
        /// Responses built by the last successful MakeResponses; internal, so code in the same
        /// assembly can read it.
        /// </summary>
        internal ResponseCollection rcToAdd;
        /// <summary>
        /// The five slots by index 0 to 4; the same objects as rlA to rlE.
        /// </summary>
        private FormResponsesVAdd.ResponseLogicCollection rlc;
        private FormResponsesVAdd.ResponseLogic rlA;
        private FormResponsesVAdd.ResponseLogic rlB;
        private FormResponsesVAdd.ResponseLogic rlC;
        private FormResponsesVAdd.ResponseLogic rlD;
        private FormResponsesVAdd.ResponseLogic rlE;
        /// <summary>
        /// 0 to 3 for the header slot, or -1 for none; set by MakeResponses and read by
        /// AddResponse.
        /// </summary>
        private Int32 headerLevel;
        /// <summary>
        /// Name handed to the entry chooser as its last-used entry; starts as sVariableName.
        /// </summary>
        private string sNameUsedLast;
        /// <summary>
        /// Placeholder texts taken from the designer labels in the Load handler.
        /// </summary>
        private string strNotSelected;
        private string strNoneSelected;

        #endregion
    }
}
