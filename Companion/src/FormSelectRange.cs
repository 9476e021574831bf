/*
 * Dialog that lets the user pick a contiguous range of responses, From through To, optionally
 * negated by IsNot; the caller reads those three fields after the dialog returns OK. The range can
 * be set from two numeric boxes (by committed value or by typed text) or by selecting rows in the
 * response list, and each path writes From/To and then updates the other view and the count label.
 * The shared flag showing is raised whenever code itself changes a control, so the control's
 * change handlers return at once instead of feeding the change back into From/To. When the
 * question has no response list, the list is disabled and only the numeric boxes apply.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>The defines the form that allows selection of a range of responses</summary>
    public partial class FormSelectRange : Form
    {
        /// <summary>Link to Companion</summary>
        private Companion mainClass;

        /// <summary>Link to project</summary>
        private ProjectDistinct pdMain;

        /// <summary>Link to the question</summary>
        private QueVarEntry qve;

        /// <summary>Param from Companion</summary>
        private SelectRangeType srt;

        /// <summary>Param ordered</summary>
        internal bool IsNot;

        /// <summary>Param ordered</summary>
        internal long From;

        /// <summary>Param ordered</summary>
        internal long To;

        /// <summary>True if and only if the form is showing</summary>
        private bool showing;

        /// <summary>
        /// Only stores the starting values and sets the form font; checking and clamping From/To
        /// against the response list happens later, in ShowStart during Load.
        /// </summary>
        public FormSelectRange(Companion mainClassIn,
                               ProjectDistinct pdMainIn,
                               SelectRangeType srtIn,
                               bool IsNotAtStartIn,
                               long FromAtStartIn,
                               long ToAtStartIn,
                               QueVarEntry qveIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;
            pdMain = pdMainIn;
            srt = srtIn;

            IsNot = IsNotAtStartIn;
            From = FromAtStartIn;
            To = ToAtStartIn;
            qve = qveIn;
            pdMain.Pdp.Entries.GetAllSpecialResponseNumbers();

            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>Sets up the form when it loads</summary>
        private void FormSelectRange_Load(object sender, System.EventArgs e)
        {
            listViewResponses.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

            if (srt != SelectRangeType.EPortable_Library_02_Names)
            {
                // Negative not relevant when it is and
                checkBoxNegative.Visible = false;
            }

            ShowStart();
            SelectResponses(false);
            ShowNumberSelected();
            // Attached only after ShowStart has set the numeric values, so the text changes made
            // during setup never reach these handlers.
            numericUpDownFrom.TextChanged += new System.EventHandler(numericUpDownFrom_TextChanged);
            numericUpDownTo.TextChanged += new System.EventHandler(numericUpDownTo_TextChanged);
        }

        /// <summary>Event handler for typed text in the start box; reads the text without committing it</summary>
        private void numericUpDownFrom_TextChanged(object sender, System.EventArgs e)
        {
            decimal typed;
            // Reacts to each keystroke before the box commits its Value, accepting the text only
            // if it parses as a number within the box's current Minimum and Maximum; partial input
            // such as "-" fails the parse and is ignored.
            if (showing == false && decimal.TryParse(numericUpDownFrom.Text, out typed)
                && typed >= numericUpDownFrom.Minimum && typed <= numericUpDownFrom.Maximum)
            {
                // The decimal-to-long cast drops any fraction, so typing 3.7 gives From = 3.
                From = (long)typed;
                SelectResponses(true);
                ShowNumberSelected();
            }
        }

        /// <summary>Event handler for typed text in the end box; reads the text without committing it</summary>
        private void numericUpDownTo_TextChanged(object sender, System.EventArgs e)
        {
            decimal typed;
            if (showing == false && decimal.TryParse(numericUpDownTo.Text, out typed)
                && typed >= numericUpDownTo.Minimum && typed <= numericUpDownTo.Maximum)
            {
                To = (long)typed;
                SelectResponses(true);
                ShowNumberSelected();
            }
        }

        /// <summary>Clean up any resources being used</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Validate data then close the form</summary>
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // Re-applies the From..To selection to the list first, so the list matches the numbers
            // the user sees even if the last change came from typed text.
            SelectResponses(true);
            listViewResponses.Update();
            // A reversed range leaves the dialog open with an error; DialogResult stays unset, so
            // the form does not close.
            if (To < From)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>Close the form without doing anything</summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>Change checkbox "not"</summary>
        private void checkBoxNegative_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only the row labels change; the selected range stays as it is.
            if (showing == false)
            {
                IsNot = checkBoxNegative.Checked;
                SetNotInList();
            }
        }

        /// <summary>Event handler for code</summary>
        private void numericUpDownFrom_ValueChanged(object sender, System.EventArgs e)
        {
            if (showing == false)
            {
                From = (long)numericUpDownFrom.Value;
                SelectResponses(true);
                ShowNumberSelected();
                try
                {
                    if (qve.HasResponseFromList)
                    {
                        // Row indexes are 0-based while From is the 1-based response position, so
                        // position 1 is row 0; any failure here, such as an index outside the
                        // list, is swallowed and only the scroll is lost.
                        listViewResponses.EnsureVisible((int)From - 1);
                    }
                }
                catch { }
            }
        }

        /// <summary>Event handler for code</summary>
        private void numericUpDownTo_ValueChanged(object sender, System.EventArgs e)
        {
            if (showing == false)
            {
                To = (long)numericUpDownTo.Value;
                SelectResponses(true);
                ShowNumberSelected();
                try
                {
                    if (qve.HasResponseFromList)
                    {
                        listViewResponses.EnsureVisible((int)To - 1);
                    }
                }
                catch { }
            }
        }

        /// <summary>Event handler for selection</summary>
        private void listViewResponses_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (showing == false)
            {
                // Rebuilds From/To from the rows now selected, then refreshes the count.
                GetSelectedResponses();
                ShowNumberSelected();
            }
        }

        /// <summary>Start form showing</summary>
        private void ShowStart()
        {
            // Raised for the whole setup because setting the checkbox, the numeric Minimum/Maximum
            // and their Values all raise change events that must not write back into IsNot, From
            // or To.
            showing = true;
            try
            {
                labelName.Text = qve.Name;
                if (srt == SelectRangeType.EPortable_Library_04_Appointments)
                {
                    labelText.Text = AllTexts.INF_Range_Appointments;
                }
                else if (srt == SelectRangeType.EPortable_Library_05_Dead)
                {
                    labelText.Text = AllTexts.INF_Range_Dead;
                }
                else
                {
                    labelText.Text = qve.Text;
                }
                checkBoxNegative.Checked = IsNot;

                listViewResponses.Enabled = qve.HasResponseFromList;
                if (qve.HasResponseFromList)
                {
                    // Outside the name-selection type the first response can never be part of the
                    // range, so both boxes start at position 2; the same rule is applied to list
                    // clicks in GetSelectedResponses.
                    if (srt != SelectRangeType.EPortable_Library_02_Names)
                    {
                        // Should not be negative
                        numericUpDownFrom.Minimum = 2;
                        numericUpDownTo.Minimum = 2;
                    }
                    else
                    {
                        // Can be negative if it is all
                        numericUpDownFrom.Minimum = 1;
                        numericUpDownTo.Minimum = 1;
                    }
                    numericUpDownFrom.Maximum = qve.ResponseList.Count;
                    numericUpDownTo.Maximum = qve.ResponseList.Count;

                    // Example with 5 responses, not names: From = 0 becomes 2, and To = 9 (past
                    // the end) then becomes From, giving the range 2..2.
                    if (srt != SelectRangeType.EPortable_Library_02_Names)
                    {
                        if (From <= 1 || From > qve.ResponseList.Count)
                        {
                            From = 2;
                        }
                        if (To > qve.ResponseList.Count || To < From)
                        {
                            To = From;
                        }
                    }
                    else
                    {
                        // Example with 5 responses, names: From = 0 becomes 1 and To = 9 becomes
                        // 5; if the question has a supplemental reject as its last response and 5
                        // > 1, To drops to 4 so that row is left out of the default range.
                        if (From <= 0 || From > qve.ResponseList.Count)
                        {
                            From = 1;
                        }
                        if (To > qve.ResponseList.Count || To < From)
                        {
                            To = qve.ResponseList.Count;
                            if (qve.HasSupplementalRejectLast && To > From)
                            {
                                // In cases when this is a separate category, nd OK is clicked before it is selected,
                                // then it is easy to end up with the final rejcted a s part of the ranger. Rejected cases are always added
                                // at the end. avoid this.
                                To--;
                            }
                        }
                    }
                    // Place all responses in the list
                    listViewResponses.BeginUpdate();
                    try
                    {
                        long Count = 0;
                        foreach (Response response in qve.ResponseList)
                        {
                            ListViewItem lvi = null;
                            if (IsNot == true)
                            {
                                // Each row shows the response number after "/" or, when negated,
                                // after "/n"; SetNotInList rewrites the same text when the
                                // checkbox changes.
                                lvi = new ListViewItem("/n" + response.ResponseNumber.ToString());
                            }
                            else
                            {
                                lvi = new ListViewItem("/" + response.ResponseNumber.ToString());
                            }
                            lvi.SubItems.Add(CompanionTools.TextToDisplay(response.Text));
                            Count++;
                            // Count is the 1-based position of the response, so rows From..To are
                            // preselected here, and SelectResponses(false) in Load keeps this
                            // selection instead of clearing it.
                            if (Count >= From && Count <= To)
                            {
                                lvi.Selected = true;
                            }
                            listViewResponses.Items.Add(lvi);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    listViewResponses.EndUpdate();
                }
                else
                {
                    // With no response list any long is accepted; decimal can hold the full long
                    // range, so these bounds are exact.
                    numericUpDownFrom.Minimum = long.MinValue;
                    numericUpDownTo.Minimum = long.MinValue;
                    numericUpDownFrom.Maximum = long.MaxValue;
                    numericUpDownTo.Maximum = long.MaxValue;
                    if (From > To)
                    {
                        From = 1;
                        To = 1;
                    }
                }
                // Assigning a Value outside Minimum..Maximum throws, which is why From/To are
                // clamped above before this point; any exception lands in the catch below and is
                // shown as a message.
                numericUpDownFrom.Value = From;
                numericUpDownTo.Value = To;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            showing = false;
        }

        /// <summary>Display existing values with N prefix</summary>
        private void SetNotInList()
        {
            // See if there is a list of responses
            if (qve.HasResponseFromList)
            {
                // Place all responses in the list
                listViewResponses.BeginUpdate();
                try
                {
                    // Rows are matched by position, relying on the list having been filled from
                    // qve.ResponseList in the same order by ShowStart.
                    int indx = 0;
                    foreach (Response response in qve.ResponseList)
                    {
                        if (IsNot == true)
                        {
                            listViewResponses.Items[indx].Text = "/n" + response.ResponseNumber.ToString();
                        }
                        else
                        {
                            listViewResponses.Items[indx].Text = "/" + response.ResponseNumber.ToString();
                        }
                        indx++;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                listViewResponses.EndUpdate();
            }
        }

        /// <summary>Selected rows to match values</summary>
        private void SelectResponses(bool RefreshAll)
        {
            if (qve.HasResponseFromList)
            {
                // Selecting rows raises SelectedIndexChanged; with showing raised those events do
                // not call GetSelectedResponses and overwrite From/To.
                showing = true;
                listViewResponses.BeginUpdate();
                try
                {
                    // Clear current selection
                    if (RefreshAll == true)
                    {
                        // Called with true after any numeric change, so rows from an older range
                        // are cleared; Load passes false to keep the selection already made while
                        // filling the list.
                        listViewResponses.SelectedItems.Clear();
                    }

                    // Select the chose range
                    for (long Counter = From; Counter <= To; Counter++)
                    {
                        // From and To are 1-based positions, so row Counter - 1 is selected; when
                        // To < From the loop does not run, and a position past the end throws and
                        // is reported in the catch.
                        if (listViewResponses.Items[(int)Counter - 1].Selected == false)
                        {
                            listViewResponses.Items[(int)Counter - 1].Selected = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                listViewResponses.EndUpdate();
                showing = false;
            }
        }

        /// <summary>Show the number of rows selected</summary>
        private void ShowNumberSelected()
        {
            showing = true;
            try
            {
                // Display the number of items selected in the list
                long Selected = 0;
                if (To >= From)
                {
                    // The count is the span of the range, not the number of highlighted rows: From
                    // = 3 and To = 7 gives 5, and a reversed range gives 0.
                    Selected = To - From + 1;
                }
                labelSelected.Text = Selected.ToString() + " " + AllTexts.INF_List_Selected;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            showing = false;
        }

        /// <summary>Get the start and end from the list</summary>
        private void GetSelectedResponses()
        {
            showing = true;
            try
            {
                bool HasStart = false;
                bool HasEnd = false;

                // Handle option not including the first item
                if (srt != SelectRangeType.EPortable_Library_02_Names)
                {
                    // If first is selected, de-select it
                    if (listViewResponses.Items[0].Selected)
                    {
                        // Deselecting row 0 raises SelectedIndexChanged again, which the raised
                        // showing flag ignores; From and To are seeded at 2 so the range stays at
                        // position 2 or later even when the first row was the only one picked.
                        listViewResponses.Items[0].Selected = false;
                        From = 2;
                        HasStart = true;
                        To = 2;
                        HasEnd = true;
                    }
                }

                // Get the range of responses selected
                foreach (ListViewItem item in listViewResponses.Items)
                {
                    // From becomes the lowest and To the highest selected 1-based position, so
                    // rows at indexes 2, 4 and 5 give From = 3 and To = 6, including the
                    // unselected position 5 between them; with nothing selected From and To keep
                    // their previous values.
                    if (item.Selected == true)
                    {
                        if ((HasStart == false) || ((item.Index + 1) < From))
                        {
                            From = item.Index + 1;
                            HasStart = true;
                        }
                        if ((HasEnd == false) || ((item.Index + 1) > To))
                        {
                            To = item.Index + 1;
                            HasEnd = true;
                        }
                    }
                }
                // Writing the Values while showing is raised updates the boxes without re-running
                // their ValueChanged handlers, so the list selection made by the user is not
                // reset.
                numericUpDownFrom.Value = From;
                numericUpDownTo.Value = To;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            showing = false;
        }
    }
}
