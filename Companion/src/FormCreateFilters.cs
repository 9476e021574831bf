/*
 * Builds filter entries that test the response numbers of one chosen entry, and inserts them into
 * the project's entry list just after that entry. On load the entry comes from the main window's
 * single selection or, failing that, from a chooser dialog; SetEntryStart then counts, lists and
 * preselects its responses and fills in the name and text. The event handlers re-run parts of that
 * chain, and the drawing flag is raised while the code itself changes controls so the events this
 * causes are ignored. CreateFilters makes either one filter per selected response or a single
 * filter whose definition CreateDefinition builds from runs of consecutive selected responses.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System.Text;

namespace VeldaTro.Britenix.Program

{
    public partial class FormCreateFilters : Form

    // FormCreateFilters creates filter entries from a response or responses
    // in a Response Target Question _qve.

    // The effect is to create a filter for the responses you selected in a target entry _qve,
    // either one filter per response or one filter for the selected responses combined.

    {
        /// <summary>
        /// Main window: supplies the font settings, help provider, image list, and the entry
        /// selection and highlighting.
        /// </summary>
        private Companion mainClass;
        private ProjectDistinct pdMain;
        /// <summary>
        /// Source entry; null until one is chosen. Most methods below read it without a null check,
        /// so they must run only after it is set.
        /// </summary>
        private QueVarEntry qve;
        /// <summary>
        /// Name of the last chosen entry, handed to the chooser dialog on the next choice.
        /// </summary>
        private string strLast;
        /// <summary>
        /// Designer text of labelFromEntry, kept so the entry name can be appended to it afresh on
        /// each display instead of piling up.
        /// </summary>
        private string strFromEntryKeep;
        /// <summary>
        /// Number of responses listed, which leaves out refused ones while checkBoxRefused is
        /// checked. It must equal the list view's item count, because SelectResponses indexes items
        /// up to it.
        /// </summary>
        private int responsesToShow;
        /// <summary>
        /// One-based position, among the shown responses, of the last one that is not SingleOnly;
        /// shown responses after it are ignored by default.
        /// </summary>
        private int responsesToSelect;
        /// <summary>
        /// One-based entry position where the next created filter goes; it starts just after the
        /// source entry and moves on after each insertion.
        /// </summary>
        private int newBase1;
        /// <summary>
        /// True while the code itself updates controls; every handler that reacts to control
        /// changes checks it first.
        /// </summary>
        private bool drawing;

        public FormCreateFilters(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;
            pdMain = pdMainIn;
            // Font and help provider come from the main window after InitializeComponent, so the
            // project's font setting replaces the designer's.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormCreateFilters_Load(object sender, EventArgs e)
        {
            // A Load form event
            strFromEntryKeep = labelFromEntry.Text;
            // Cleared so that only an entry accepted during this load counts.
            qve = null;
            strLast = null;
            listViewResponses.SmallImageList = mainClass.imageListEntryType;
            // The chooser dialog is shown only when the main window does not already hold exactly
            // one entry with a response list.
            if (!CheckChosen())
                GetEntryFrom();
            // Still null if the chooser was cancelled or the chosen name was not found, so the
            // form closes without showing anything.
            if (qve == null)
                Close();  // have to do this from within Load
            else
            {
                // True resets the mode to one filter per response and turns on ignoring refused
                // responses before anything is counted.
                SetEntryStart(true);
                SetDisplayForEntry();
            }
        }

        private void buttonEntry_Click(object sender, EventArgs e)
        {
            // A Click event
            if (!drawing)
                GetEntryFrom();
            SetEntryStart(true);
            SetDisplayForEntry();
        }

        private void checkBoxRefused_CheckedChanged(object sender, EventArgs e)
        {
            // A CheckedChanged event
            if (!drawing)
            {
                // Counting comes first because it sets responsesToShow and the ignore value, which
                // DisplayResponses and SelectResponses rely on.
                CountResponses();
                DisplayResponses();
                SelectResponses();
                SetFilterText();
            }
        }

        private void checkBoxNegative_CheckedChanged(object sender, EventArgs e)
        {
            // A CheckedChanged event
            if (!drawing)
            {
                // Negative mode changes both the name suffix and the Is/IsNot wording, so both are
                // rebuilt.
                SetFilterName();
                SetFilterText();
            }
        }

        private void radioButtonSelected_CheckedChanged(object sender, EventArgs e)
        {
            // A CheckedChanged event
            if (!drawing && radioButtonSelected.Checked)
            {
                SetFilterName();
                SetFilterText();
                // Also switches which labels, text boxes and create buttons are available for the
                // new mode.
                SetDisplayForEntry();
            }
        }

        private void radioButtonOneOnly_CheckedChanged(object sender, EventArgs e)
        {
            // A CheckedChanged event
            if (!drawing && radioButtonOneOnly.Checked)
            {
                SetFilterName();
                SetFilterText();
                SetDisplayForEntry();
            }
        }

        private void numericUpDownIgnore_ValueChanged(object sender, EventArgs e)
        {
            // A ValueChanged event
            if (!drawing)
                SelectResponses();
        }

        private void listViewResponses_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A SelectedIndexChanged event
            if (!drawing && radioButtonOneOnly.Checked)
                SetFilterText();
        }

        private void buttonCreateOne_Click(object sender, EventArgs e)
        {
            // A Click event
            if (!drawing)
            {
                // The designer gives this button DialogResult OK, so when the form is shown with
                // ShowDialog the click also closes it. The project is marked changed even when
                // CreateFilters stopped on a validation error.
                CreateFilters();
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
        }

        private void buttonCreate_Click(object sender, EventArgs e)
        {
            // A Click event
            if (!drawing)
            {
                // Per-response counterpart of buttonCreateOne_Click; CreateFilters picks the mode
                // from the radio buttons, not from which button was clicked.
                CreateFilters();
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // A Click event

            Close();
        }

        private bool CheckChosen()

        // See if there is a chosen response Entry and try to accept it

        {
            try
            {
                // Anything other than exactly one selected entry, including none, is refused.
                if (mainClass.SetSelectedList(false) != 1)
                    return false;

                Entry eh = pdMain.Pdp.EntryListInfoSelected[0].EntryGet;
                if (!eh.HasResponseFromList)
                    return false;

                // An entry with a response list is cast to QueVarEntry; any exception here,
                // including a failed cast, is reported and the method returns false.
                qve = (QueVarEntry)eh;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private void GetEntryFrom()

        // Choose a new Response entry qve to create filters for

        {

            try
            {
                // The chooser offers only entries with responses and starts at the previously
                // chosen name.
                FormEntryChoose.EntryChooseTypes ect = FormEntryChoose.EntryChooseTypes.WithResponses;
                FormEntryChoose f = new FormEntryChoose(mainClass, pdMain, ect, strLast, null);
                if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;

                // Cleared only once the dialog returns OK, so a name that is then not found leaves
                // no entry at all.
                qve = null;
                string strName = f.listViewEntryChoose.SelectedItems[0].Text;
                // Don't use an Active Entry
                int ixFrom = pdMain.Pdp.Entries.EntryFindEntryBase1(strName, 0);
                // The lookup returns a one-based position, so zero or less means the name was not
                // found.
                if (ixFrom <= 0)
                    return;

                qve = (QueVarEntry)pdMain.Pdp.Entries[ixFrom - 1];

                strLast = qve.Name;
                // The chosen entry becomes the main window's sole selection and is highlighted
                // there, which keeps CheckChosen consistent with this choice.
                pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(ixFrom, qve);
                mainClass.SetHighlightedInEntryList(ixFrom, true, true);
                mainClass.SelectedHasChanged(false);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetEntryStart(bool firstEntry)

        // Action for a start for a new entry qve

        {
            // firstEntry restores the default mode and turns ignoring refused responses back on.
            if (firstEntry)
            {
                radioButtonSelected.Checked = true;
                checkBoxRefused.Checked = true;
            }
            CountResponses();
            try
            {
                // IndexOf gives a zero-based index; adding one makes it one-based and adding
                // another points just past the source entry. For a source at index 4, newBase1 is
                // 6 and the first filter is inserted at index 5.
                newBase1 = pdMain.Pdp.Entries.IndexOf(qve) + 2;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DisplayResponses();
            SelectResponses();
            SetFilterName();
            SetFilterText();
        }

        private void CountResponses()

        // Count the entries to show and entries to select in each one and reset the 'ignore' NumericUpDown

        {
            drawing = true; // Indicates that we are drawing
            try
            {
                responsesToSelect = 0;
                responsesToShow = 0;
                // responsesToSelect takes the running count each time a shown response is not
                // SingleOnly, so it ends at the last such position. With five shown responses
                // where only the last two are SingleOnly it ends at 3, and the ignore value
                // becomes 2.
                for (int ix = 0; ix < qve.ResponseList.Count; ix++)
                {
                    Response re = qve.ResponseList[ix];
                    if (!checkBoxRefused.Checked || !re.RefuseInput)
                    {
                        responsesToShow++;
                        if (!re.SingleOnly)
                            responsesToSelect = responsesToShow;
                    }
                }
                // Maximum is set before Value so the new value is always in range; Value is never
                // negative, since responsesToSelect cannot exceed responsesToShow. If every shown
                // response is SingleOnly, all of them are ignored.
                numericUpDownIgnore.Maximum = responsesToShow;
                numericUpDownIgnore.Value = responsesToShow - responsesToSelect;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            drawing = false;    // Finished with drawing
        }

        private void DisplayResponses()

        // Display the responses (according to checkBoxRefused.Checked)

        {
            // Uses the same refused test as CountResponses, so the item count matches
            // responsesToShow.
            listViewResponses.Items.Clear();
            listViewResponses.BeginUpdate();
            drawing = true; // Indicates that we are drawing
            try
            {
                foreach (Response re in qve.ResponseList)
                {
                    if (!checkBoxRefused.Checked || !re.RefuseInput)
                    {

                        ListViewItem lvi = new ListViewItem();
                        lvi.Text = @"/" + re.ResponseNumber.ToString();
                        // Tag keeps the response number, used later as a one-based index into the
                        // response list and as the tested value.
                        lvi.Tag = re.ResponseNumber;
                        // Image choice takes the first match in this order: RejectSupplemental,
                        // then suspended or refused, then a QueEC entry or SingleOnly response,
                        // then the rest.
                        if (re.RejectSupplemental)
                            lvi.ImageIndex = 16;
                        else if (re.SuspendInput || re.RefuseInput)
                            lvi.ImageIndex = 17;
                        else if (qve.AnswerType == AnswerType.QueEC ||
                            re.SingleOnly)
                            lvi.ImageIndex = 15;
                        else
                            lvi.ImageIndex = 14;

                        lvi.SubItems.Add(CompanionTools.TextToDisplay(re.Text));
                        listViewResponses.Items.Add(lvi);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            listViewResponses.EndUpdate();
            drawing = false;    // Finished with drawing
        }

        private void SelectResponses()

        // Select responses in the listViewResponses based on the responses to show and the value for ignore
        // The ignored responses are those at the end of the list.

        {
            drawing = true; // Indicates that we are drawing
            listViewResponses.BeginUpdate();
            try
            {
                // Each item is selected only if its position is below the shown count minus the
                // ignore value. With 5 shown and 2 ignored, items 0 to 2 are selected and items 3
                // and 4 are not; the decimal casts match the NumericUpDown value type.
                for (int ix = 0; ix < responsesToShow; ix++)
                {
                    listViewResponses.Items[ix].Selected = (decimal)ix < ((decimal)responsesToShow - numericUpDownIgnore.Value);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            listViewResponses.EndUpdate();
            drawing = false;    // Finished with drawing
        }

        private void SetDisplayForEntry()

        // Do the remainder of the display after Entry changed

        {
            drawing = true; // Indicates that we are drawing

            try
            {
                if (qve != null)
                {
                    // Rebuilt from the kept designer text, so repeated calls do not repeat the
                    // entry name.
                    labelFromEntry.Text = strFromEntryKeep + @" " + qve.Name;
                    labelFromEntry.Visible = true;
                    // The ignore count is offered only in per-response mode.
                    SetIgnore(radioButtonSelected.Checked);
                    radioButtonSelected.Enabled = true;
                    radioButtonOneOnly.Enabled = true;
                    checkBoxNegative.Enabled = true;
                    textBoxName.Enabled = true;
                    // In per-response mode textBoxCombined holds the text put before each
                    // response's text, textBoxAfter the text after it, and labelSuffix marks that
                    // the response number is added to the name.
                    if (radioButtonSelected.Checked)
                    {
                        labelSuffix.Visible = true;
                        labelBefore.Visible = true;
                        labelText.Visible = false;
                        labelAfter.Visible = true;
                        textBoxAfter.Enabled = true;
                        buttonCreateOne.Enabled = false;
                        buttonCreate.Enabled = true;
                    }
                    else if (radioButtonOneOnly.Checked)
                    {
                        labelSuffix.Visible = false;
                        labelBefore.Visible = false;
                        labelText.Visible = true;
                        textBoxAfter.Enabled = false;
                        buttonCreateOne.Enabled = true;
                        buttonCreate.Enabled = false;
                    }
                    else
                    {
                        labelSuffix.Visible = false;
                        labelBefore.Visible = false;
                        labelText.Visible = false;
                        textBoxAfter.Enabled = false;
                        buttonCreateOne.Enabled = false;
                        buttonCreate.Enabled = false;
                    }
                    textBoxCombined.Enabled = true;
                }
                else
                {
                    // With no entry everything that would act on an entry is disabled and the list
                    // emptied, while the labels still follow the current mode.
                    labelFromEntry.Text = "";
                    labelFromEntry.Visible = false;
                    SetIgnore(false);
                    radioButtonSelected.Enabled = false;
                    radioButtonOneOnly.Enabled = false;
                    checkBoxNegative.Enabled = false;
                    textBoxName.Enabled = false;
                    labelSuffix.Visible = false;
                    textBoxName.Text = "";
                    if (radioButtonSelected.Checked)
                    {
                        labelSuffix.Visible = true;
                        labelBefore.Visible = true;
                        labelText.Visible = false;
                        labelAfter.Visible = true;
                    }
                    else
                    {
                        labelSuffix.Visible = false;
                        labelBefore.Visible = false;
                        labelText.Visible = true;
                    }
                    textBoxAfter.Enabled = false;
                    textBoxCombined.Enabled = false;
                    listViewResponses.Items.Clear();
                    buttonCreateOne.Enabled = false;
                    buttonCreate.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            drawing = false;    // Finished with drawing
        }

        private void SetIgnore(bool wanted)

        // Set the availability of ignore numericUpDownIgnore and labelIgnore

        {
            // The && skips reading qve when wanted is false, which is how the no-entry branch
            // calls it. The count is taken from the whole response list, not just the shown ones.
            if (wanted && qve.ResponseList.Count > 1)
            {
                numericUpDownIgnore.Enabled = true;
                labelIgnore.Enabled = true;
            }
            else
            {
                numericUpDownIgnore.Enabled = false;
                labelIgnore.Enabled = false;
            }
        }

        private void SetFilterName()

        // Set the filter name from the current state

        {
            drawing = true; // Indicates that we are drawing

            try
            {
                // For an entry named Q5 this gives FQ5_ or FQ5_N in per-response mode, where
                // CreateFilters appends each response number, giving FQ5_3 or FQ5_N3. In
                // one-filter mode the text, ending in ?, is used unchanged as the name unless the
                // user edits it.
                if (checkBoxNegative.Checked)
                {
                    if (radioButtonOneOnly.Checked)
                        textBoxName.Text = @"F" + qve.Name + @"_N?";
                    else
                        textBoxName.Text = @"F" + qve.Name + @"_N";
                }
                else
                {
                    if (radioButtonOneOnly.Checked)
                        textBoxName.Text = @"F" + qve.Name + @"_?";
                    else
                        textBoxName.Text = @"F" + qve.Name + @"_";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            drawing = false;    // Finished with drawing
        }

        private void SetFilterText()

        // Set the filter text from the current state

        {
            drawing = true; // Indicates that we are drawing

            try
            {
                // In per-response mode, or with nothing selected, the text is only the entry name
                // and the Is or IsNot word; CreateFilters appends each response's text directly
                // after it, adding no separator of its own.
                if (radioButtonSelected.Checked || listViewResponses.SelectedItems.Count == 0)
                {
                    StringBuilder strB = new StringBuilder();
                    strB.Append(qve.Name);
                    if (checkBoxNegative.Checked)
                        strB.Append(@" " + AllTexts.CON_Filter_IsNot);
                    else
                        strB.Append(@" " + AllTexts.CON_Filter_Is);
                    textBoxCombined.Text = strB.ToString();
                }
                else
                {
                    // Otherwise the text is the selection's definition rendered back to text by
                    // the project.
                    DefTestCollection dtc = CreateDefinition();
                    textBoxCombined.Text = pdMain.Pdp.TestDefinitionToText(dtc);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            drawing = false;    // Finished with drawing
        }

        private void CreateFilters()

        // Create the filter(s)

        {
            int nCreated = 0;
            try
            {
                // Nothing is created without a selection, and the count message at the end is
                // skipped too, since return leaves the method.
                if (listViewResponses.SelectedItems.Count == 0)
                {
                    MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Per-response mode checks every name in a first pass so that a clash or bad
                // character stops the run before any filter is added.
                if (radioButtonSelected.Checked)
                {
                    // Check for duplicate filter names
                    foreach (ListViewItem lvi in listViewResponses.SelectedItems)
                    {
                        int resNum = (int)lvi.Tag;
                        // Numbers outside 1 to the response count are skipped in both passes.
                        if (resNum > 0 && resNum <= qve.ResponseList.Count)
                        {
                            string filterName = textBoxName.Text + resNum.ToString();
                            // Don't use an Active Entry
                            if (pdMain.Pdp.Entries.EntryFindEntryBase1(filterName, 0) > 0)
                            {
                                MessageBox.Show(AllTexts.ERR_Duplicate_Name + @" " + filterName,
                                    AllTexts.INF_Banner_Request,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            if (filterName.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
                            {
                                MessageBox.Show(AllTexts.ERR_Name_Chars,
                                    AllTexts.INF_Banner_Request,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                    // Construct the filters
                    foreach (ListViewItem lvi in listViewResponses.SelectedItems)
                    {
                        int resNum = (int)lvi.Tag;
                        if (resNum > 0 && resNum <= qve.ResponseList.Count)
                        {
                            Response re = qve.ResponseList[resNum - 1];
                            string filterName = textBoxName.Text + resNum.ToString();
                            FilterEntry fe = new FilterEntry()
                            {
                                Name = filterName
                            };
                            // A response with no text contributes its number to the filter text
                            // instead.
                            string strResponse = re.Text;
                            if (string.IsNullOrEmpty(strResponse))
                                strResponse = resNum.ToString();
                            fe.Text = textBoxCombined.Text + strResponse + textBoxAfter.Text;
                            fe.Text = fe.Text.Trim();
                            fe.dtc = new DefTestCollection();
                            // Each filter tests the single response number, negated when
                            // checkBoxNegative is checked.
                            DefTestValue dtv = new DefTestValue(qve.Name, checkBoxNegative.Checked,
                                DefTestTypes.Single, resNum);
                            dtv.DefToInteger();
                            fe.dtc.Add(dtv);
                            fe.dtc.DefinitionStatus = DefStatus.Loaded;
                            fe.dtc.ReplaceSyntax();
                            // Add or insert
                            if (newBase1 > pdMain.Pdp.Entries.Count)
                                pdMain.Pdp.AddEntry(fe, false);
                            else
                                pdMain.Pdp.InsertEntry(newBase1 - 1, fe);
                            // Advancing after each insertion keeps the filters in list order:
                            // starting at 6 with three selected responses, they go to zero-based
                            // indexes 5, 6 and 7.
                            newBase1++;
                            nCreated++;
                        }
                    }
                }
                else if (radioButtonOneOnly.Checked)
                {
                    // The name is taken as typed, with no response number added.
                    string filterName = textBoxName.Text;
                    // Don't use an Active Entry
                    if (pdMain.Pdp.Entries.EntryFindEntryBase1(filterName, 0) > 0)
                    {
                        textBoxName.Focus();
                        MessageBox.Show(AllTexts.ERR_Duplicate_Name + @" " + filterName,
                            AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if (filterName.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
                    {
                        textBoxName.Focus();
                        MessageBox.Show(AllTexts.ERR_Name_Chars,
                            AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Only an empty text is refused; the name is checked only for clashes and
                    // illegal characters.
                    if (string.IsNullOrEmpty(textBoxCombined.Text))
                    {
                        textBoxCombined.Focus();
                        MessageBox.Show(AllTexts.ERR_Text_None,
                            AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Construct the filter
                    FilterEntry fe = new FilterEntry()
                    {
                        Name = filterName,
                        Text = textBoxCombined.Text
                    };
                    fe.Text = fe.Text.Trim();
                    fe.dtc = CreateDefinition();
                    // Add or insert
                    if (newBase1 > pdMain.Pdp.Entries.Count)
                    {
                        pdMain.Pdp.AddEntry(fe, false);
                        // After an append the position is reset to the list end, and the increment
                        // below makes the next filter go after it.
                        newBase1 = pdMain.Pdp.Entries.Count;
                    }
                    else
                        pdMain.Pdp.InsertEntry(newBase1 - 1, fe);
                    newBase1++;
                    nCreated++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The count is shown only in per-response mode; after an exception it reports the
            // filters already added.
            if (radioButtonSelected.Checked)
                MessageBox.Show((nCreated).ToString() + @" " + AllTexts.INF_Filters_Created,
                    AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private DefTestCollection CreateDefinition()

        // Create a DefTestCollection from the responses selected in listViewResponses

        {
            DefTestCollection dtc = new DefTestCollection();

            // ixStart of zero means no run is pending; ixLast starts at -999 so the first item can
            // never extend a run.
            int ixStart = 0;
            int ixLast = -999;
            // The loop runs one step past the last selected item, with resNum left at zero, so the
            // final run is written out.
            for (int ix = 0; ix <= listViewResponses.SelectedItems.Count; ix++)
            {
                int resNum = 0;
                if (ix < listViewResponses.SelectedItems.Count)
                {
                    resNum = (int)listViewResponses.SelectedItems[ix].Tag;
                    // A response number one above the previous one extends the current run without
                    // writing anything.
                    if (resNum > 0 && resNum <= qve.ResponseList.Count && resNum == ixLast + 1)
                    {
                        ixLast = resNum;
                        continue;
                    }
                }
                // Any break in the sequence writes out the pending run, joined to earlier parts
                // with Or or And. Selecting 1, 2, 3 and 5 in positive mode yields the range 1 to
                // 3, then Or, then the single value 5.
                if (ixStart > 0)
                {
                    if (dtc.Count > 0)
                    {
                        // A positive filter joins its parts with Or (any of the responses, as a
                        // range is) and a negative one with And; each part is itself negated when
                        // the box is checked.
                        if (checkBoxNegative.Checked)
                        {
                            DefTest dt = new DefTest(DefTestTypes.And);
                            dtc.Add(dt);
                        }
                        else
                        {
                            DefTest dt = new DefTest(DefTestTypes.Or);
                            dtc.Add(dt);
                        }
                    }
                    // A range of one response becomes a single test
                    if (ixStart == ixLast)
                    {
                        // Add the start to the arguments 
                        DefTestValue dtv = new DefTestValue(qve.Name, checkBoxNegative.Checked,
                            DefTestTypes.Single, ixStart);
                        dtv.DefToInteger();
                        dtc.Add(dtv);
                    }
                    else
                    {
                        // Add the range to the arguments 
                        DefTestValue dtv = new DefTestValue(qve.Name, checkBoxNegative.Checked,
                            ixStart, ixLast);
                        dtv.DefToInteger();
                        dtc.Add(dtv);
                    }
                }
                // Starts a new run at the current number; on the final step this sets ixStart to
                // zero.
                ixStart = resNum;
                ixLast = ixStart;
            }
            // Marked loaded and passed through ReplaceSyntax, as the per-response filters are,
            // before being stored or shown as text.
            dtc.DefinitionStatus = DefStatus.Loaded;
            dtc.ReplaceSyntax();
            return dtc;
        }
    }
}
