/*
 * Pastes, moves and renumbers the responses of the shown variable (eui.euib.VeShowing) on the
 * variable editor's responses tab, and moves the selection between them. It also sends the
 * combined state of the selected responses to the response-analysis tool. Editing actions first
 * save pending screen edits with EntryUpdateVariable, then change ResponseList. They finish by
 * renumbering through VResponsesTidy, redrawing with EntryUpdateShowVariable and marking the entry
 * changed. Row i of listViewVariableResponsesFull is treated as ResponseList[i] throughout.
 * rcSelected is shared state: a full paste rebuilds it from the inserted responses, text paste
 * reads it by position, and VariableToolResponseAnalysisSet combines its flags.
 */
using System;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlVariable : UserControl
    {
        #region Pasting
        /// <summary>
        /// Paste type responses
        /// </summary>
        /// <param name="ifBefore"></param>
        internal void VResponsesPaste(Boolean ifBefore)
        {
            // Inserts the clipboard responses next to the focused row, before it when ifBefore is
            // true and after it otherwise, or appends them when no row is in range. Each one is
            // converted to a VariableResponse. Any exception, including one from the helpers, ends
            // in a message box instead of reaching the caller.
            try
            {
                IsDefinitionFaulty(true);
                tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
                // -1 means no target position; it stays -1 when no row has focus, which forces the
                // append path below.
                int iDisplayIndex = -1;
                if (indexResponseWithFocus >= 0)
                {
                    iDisplayIndex = indexResponseWithFocus;
                    // Must insert after so as to affect what gave the right-click
                    if (!ifBefore)
                    {
                        // Example: focus on row 2 with ifBefore false gives 3, so the pasted
                        // responses start just below row 2.
                        iDisplayIndex++;
                    }
                }
                else
                {
                    eui.euib.VeShowing.ResponseListMake();
                }
                Boolean ifSpecific = false;
                // A position equal to the row count (just after the last row) is not specific and
                // takes the append path, which puts the responses in the same place. Example: 5
                // rows, focus on row 4, pasting after gives 5, which fails 5 < 5.
                if (iDisplayIndex >= 0 && iDisplayIndex < listViewVariableResponsesFull.Items.Count)
                {
                    ifSpecific = true;
                }
                // A fresh collection for each paste, filled below with the inserted responses;
                // VResponsesTidy then passes it to the analysis tool through
                // VariableToolResponseAnalysisSet.
                rcSelected = new ResponseCollection();
                if (CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses)))
                {
                    // Get text from the clipboard
                    ClipboardResponses cbr = (ClipboardResponses)CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes());

                    // Extract the type details
                    ResponseCollection rcClip = cbr.rc;
                    // A clipboard object with no collection is rejected like missing clipboard
                    // data. An empty collection passes here, pastes nothing, and still runs the
                    // tidy and redraw steps.
                    if (rcClip == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Update this so we don't lose anything and it's ready for testing
                    EntryUpdateVariable(EntryParts.Responses, null);

                    // Deal with the response list being null
                    if (eui.euib.VeShowing.ResponseList == null)
                    {
                        // Created here so that the Insert and Add calls below have a list to work
                        // on.
                        eui.euib.VeShowing.ResponseList = new ResponseCollection();
                    }

                    // Check first
                    EntryLog elFormula = new EntryLog("", "");
                    // First pass only validates. Each response is converted the same way as in the
                    // placing pass and its definition is checked into elFormula, so every problem
                    // shows in one log before anything is inserted.
                    foreach (Response rTemp in rcClip)
                    {
                        VariableResponse vr = rTemp.CloneAsVariableResponse();
                        // Question responses are replaced by a conversion that uses the
                        // clipboard's entry name, instead of the plain clone made just above.
                        if (rTemp.EntryType == EntryTypes.Question)
                        {
                            vr = ((QuestionResponse)rTemp).TurnIntoVariableResponse(cbr.EntryName);
                        }
                        VResponseCheckDefinition(vr.dtc, elFormula);
                    }
                    // The log window opens without blocking and the paste carries on, so responses
                    // whose definitions produced log entries are still inserted.
                    if (elFormula.HasContents)
                    {
                        // Show the errors
                        FormLog fl = new FormLog(mainClass, elFormula, null);
                        eui.formOwner.AddOwnedForm(fl);
                        fl.Show();
                    }

                    // Now place them
                    if (ifSpecific)
                    {
                        // Each response is converted again here, so the objects inserted are not
                        // the ones checked in the first pass.
                        foreach (Response rTemp in rcClip)
                        {
                            VariableResponse vr = rTemp.CloneAsVariableResponse();
                            if (rTemp.EntryType == EntryTypes.Question)
                            {
                                vr = ((QuestionResponse)rTemp).TurnIntoVariableResponse(cbr.EntryName);
                            }

                            // Possibly explode
                            VResponseCheckDefinition(vr.dtc, elFormula);

                            // Insert into the specified place
                            eui.euib.VeShowing.ResponseList.Insert(iDisplayIndex++, vr);
                            // Inserting at a rising index keeps clipboard order. Example: starting
                            // at 3 with two responses, they go to 3 and 4 and iDisplayIndex ends
                            // at 5, so the focus set below is 4, the last pasted response.
                            rcSelected.Add(vr);
                        }

                        // Put selection to before last
                        indexResponseWithFocus = iDisplayIndex - 1;
                    }
                    else
                    {
                        // Appending keeps clipboard order, and the focus set below lands on the
                        // final row, which is the last response pasted.
                        foreach (Response rTemp in rcClip)
                        {
                            VariableResponse vr = rTemp.CloneAsVariableResponse();
                            if (rTemp.EntryType == EntryTypes.Question)
                            {
                                vr = ((QuestionResponse)rTemp).TurnIntoVariableResponse(cbr.EntryName);
                            }

                            // Possibly explode
                            VResponseCheckDefinition(vr.dtc, elFormula);

                            // Put it at the end
                            eui.euib.VeShowing.ResponseList.Add(vr);
                            rcSelected.Add(vr);
                        }

                        // Put selection at end - 1
                        indexResponseWithFocus = eui.euib.VeShowing.ResponseList.Count - 1;
                    }

                    // Renumbering has to follow the insertions; after it the screen is redrawn
                    // from the list and the entry is flagged as changed.
                    VResponsesTidy();
                    EntryUpdateShowVariable(EntryParts.Responses, true, false);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                    return;
                }
                // Reached when the clipboard holds no ClipboardResponses object.
                MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Covers failures such as the direct cast of the clipboard object or a helper
                // throwing; the user sees the message and nothing propagates.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Paste but only the text
        /// </summary>
        internal void VResponsesPasteText()
        {
            // Overwrites only the Text of the selected responses with the clipboard texts, pairing
            // them by position. The order, the count and every other setting of the responses stay
            // as they were.
            try
            {
                IsDefinitionFaulty(true);

                // Save
                eui.euib.VeShowing.ResponseListMake();

                tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
                // Counts the selected rows without applying settings. The copy loop reads
                // rcSelected by this count, so it relies on rcSelected holding at least that many
                // responses.
                int iCountSelected = GetVResponsesSelected(false, false, false);
                if (CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses)))
                {
                    // Get text from the clipboard
                    ClipboardResponses cbr = (ClipboardResponses)CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes());

                    // Extract the type details
                    ResponseCollection rcClip = cbr.rc;
                    // Unlike a full paste, an empty clipboard collection is rejected here, since
                    // there would be no texts to copy.
                    if (rcClip == null || rcClip.Count == 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    Int32 iLenClip = rcClip.Count;

                    // If there are differing amounts, the reason could simply be that we
                    // want all of them
                    if (iLenClip != iCountSelected && iCountSelected == 0 && iLenClip == eui.euib.VeShowing.ResponseList.Count)
                    {
                        // With nothing selected, and as many clipboard responses as the whole list
                        // holds, every response becomes a target. Example: 4 clipboard responses,
                        // 0 selected and 4 in the list: all 4 rows are selected and the recount
                        // gives 4.
                        VResponseSelectAll();
                        iCountSelected = GetVResponsesSelected(false, false, false);
                    }

                    // Check the numbers
                    if (iLenClip != iCountSelected)
                    {
                        // Any remaining mismatch stops the paste before anything changes. Example:
                        // 3 clipboard texts and 2 selected rows copy nothing.
                        MessageBox.Show(AllTexts.ERR_Clipboard_Number, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Update this so we don't lose anything and it's ready for testing
                    EntryUpdateVariable(EntryParts.Responses, null);

                    // Paste across
                    for (Int32 i = 0; i < iCountSelected; i++)
                    {
                        // The i-th response in rcSelected gets the text of the i-th clipboard
                        // response.
                        rcSelected[i].Text = rcClip[i].Text;
                    }

                    // Order and count are unchanged, so no renumbering is done before the redraw.
                    EntryUpdateShowVariable(EntryParts.Responses, true, false);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                    return;
                }
                MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Moving amongst them
        /// <summary>
        /// Clears the selection, then selects the first row and scrolls to it. With no ResponseList
        /// or no rows, the selection is left empty. GetVResponsesSelected(true, true, true) runs in
        /// both cases to refresh the selection-dependent settings.
        /// </summary>
        internal void VResponseFirst()
        {
            IsDefinitionFaulty(true);
            tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
            ClearVResponsesSelected(true);
            if (eui.euib.VeShowing.ResponseList != null && listViewVariableResponsesFull.Items.Count > 0)
            {
                listViewVariableResponsesFull.Items[0].Selected = true;
                listViewVariableResponsesFull.EnsureVisible(0);
            }

            // Settings
            GetVResponsesSelected(true, true, true);
        }

        /// <summary>
        /// Moves to the single row above the first selected row, stopping at row 0, and selects row
        /// 0 when nothing is selected. The index is read before ClearVResponsesSelected, since
        /// clearing would empty SelectedIndices. Example: rows 3 and 5 selected give row 2.
        /// </summary>
        internal void VResponsePrevious()
        {
            IsDefinitionFaulty(true);
            tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
            if (eui.euib.VeShowing.ResponseList != null && listViewVariableResponsesFull.Items.Count > 0)
            {
                int iNdx = 0;
                if (listViewVariableResponsesFull.SelectedIndices.Count > 0)
                {
                    iNdx = listViewVariableResponsesFull.SelectedIndices[0] - 1;
                    if (iNdx < 0)
                    {
                        iNdx = 0;
                    }
                }
                ClearVResponsesSelected(true);
                listViewVariableResponsesFull.Items[iNdx].Selected = true;
                listViewVariableResponsesFull.EnsureVisible(iNdx);
            }

            // Settings
            GetVResponsesSelected(true, true, true);
        }

        /// <summary>
        /// Moves to the single row below the last selected row, stopping at the final row, and
        /// selects the final row when nothing is selected. Example: in 8 rows, rows 3 and 5
        /// selected give row 6, and row 7 selected gives row 7 again.
        /// </summary>
        internal void VResponseNext()
        {
            IsDefinitionFaulty(true);
            tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
            if (eui.euib.VeShowing.ResponseList != null && listViewVariableResponsesFull.Items.Count > 0)
            {
                int iNdx = listViewVariableResponsesFull.Items.Count - 1;
                if (listViewVariableResponsesFull.SelectedIndices.Count > 0)
                {
                    iNdx = listViewVariableResponsesFull.SelectedIndices[listViewVariableResponsesFull.SelectedIndices.Count - 1] + 1;
                    if (iNdx >= listViewVariableResponsesFull.Items.Count)
                    {
                        iNdx = listViewVariableResponsesFull.Items.Count - 1;
                    }
                }
                ClearVResponsesSelected(true);
                listViewVariableResponsesFull.Items[iNdx].Selected = true;
                listViewVariableResponsesFull.EnsureVisible(iNdx);
            }

            // Settings
            GetVResponsesSelected(true, true, true);
        }

        /// <summary>
        /// Clears the selection, then selects the final row. The guard and the index come from
        /// listViewVariableResponses, which must hold more than one item, while the row is selected
        /// in listViewVariableResponsesFull. With a single item, the selection stays empty.
        /// </summary>
        internal void VResponseLast()
        {
            IsDefinitionFaulty(true);
            tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
            ClearVResponsesSelected(true);
            if (eui.euib.VeShowing.ResponseList != null && listViewVariableResponses.Items.Count > 1)
            {
                int iNdx = listViewVariableResponses.Items.Count - 1;
                listViewVariableResponsesFull.Items[iNdx].Selected = true;
                listViewVariableResponsesFull.EnsureVisible(iNdx);
            }

            // Settings
            GetVResponsesSelected(true, true, true);
        }

        /// <summary>
        /// Move responses up one in the order
        /// </summary>
        internal void VResponseMoveUp()
        {
            // Check if there's anything to do
            if (GetVResponsesSelected(false, false, false) <= 0)
            {
                // With nothing selected the user is told and the method stops before the entry is
                // saved or changed.
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IsDefinitionFaulty(true);

            // Update this so we don't lose anything and it's ready for testing
            EntryUpdateVariable(EntryParts.Responses, null);

            // Do it
            bool ifMoved = false;
            try
            {
                // firstIndex skips the selected block at the top, which can't move higher, and
                // also the unselected row after it. A leading block of k rows gives k + 1.
                // Example: rows 0 and 1 selected and row 2 not: firstIndex becomes 2, then 3, then
                // the loop stops.
                int firstIndex = 1;
                for (int i = 0; i < listViewVariableResponsesFull.Items.Count; i++)
                {
                    if (!listViewVariableResponsesFull.Items[i].Selected)
                    {
                        break;
                    }
                    firstIndex = i + 2;
                }
                // In rising index order, each selected response moves up one place by RemoveAt
                // then Insert. Selected flags come from the list view, which isn't redrawn until
                // later, so they still describe the old positions and adjacent selected rows move
                // as a block. Example: [a,b,c,d] with b and c selected becomes [b,a,c,d], then
                // [b,c,a,d].
                for (int i = firstIndex; i < listViewVariableResponsesFull.Items.Count; i++)
                {
                    if (listViewVariableResponsesFull.Items[i].Selected)
                    {
                        Response r = eui.euib.VeShowing.ResponseList[i];
                        eui.euib.VeShowing.ResponseList.RemoveAt(i);
                        eui.euib.VeShowing.ResponseList.Insert(i - 1, r);
                        ifMoved = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the scan part way through. Responses already moved keep
                // ifMoved true, so the renumber and redraw below still run.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Do something if there was a change made
            if (ifMoved)
            {
                VResponsesTidy();
                EntryUpdateShowVariable(EntryParts.Responses, true, false);
                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                return;
            }
            // Nothing moved, for example because every selected row was already in the top block;
            // a beep is the only feedback.
            System.Media.SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Move responses down one in the order
        /// </summary>
        internal void VResponseMoveDown()
        {
            // Check if there's anything to do
            if (GetVResponsesSelected(false, false, false) <= 0)
            {
                // With nothing selected the user is told and the method stops before the entry is
                // saved or changed.
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IsDefinitionFaulty(true);

            // Update this so we don't lose anything and it's ready for testing
            EntryUpdateVariable(EntryParts.Responses, null);

            // Do it
            bool ifMoved = false;
            try
            {
                // The mirror of moving up: firstIndex skips the selected block at the bottom and
                // the unselected row above it. A trailing block of k rows out of n gives n - k -
                // 2. Example: 5 rows with rows 3 and 4 selected: firstIndex becomes 2, then 1, and
                // the loop stops at row 2.
                int firstIndex = listViewVariableResponsesFull.Items.Count - 2;
                for (int i = listViewVariableResponsesFull.Items.Count - 1; i >= 0; i--)
                {
                    if (!listViewVariableResponsesFull.Items[i].Selected)
                    {
                        break;
                    }
                    firstIndex = i - 2;
                }
                // In falling index order, each selected response moves down one place, so adjacent
                // selected rows move as a block. Example: [a,b,c,d] with a and b selected becomes
                // [a,c,b,d], then [c,a,b,d].
                for (int i = firstIndex; i >= 0; i--)
                {
                    if (listViewVariableResponsesFull.Items[i].Selected)
                    {
                        Response r = eui.euib.VeShowing.ResponseList[i];
                        eui.euib.VeShowing.ResponseList.RemoveAt(i);
                        eui.euib.VeShowing.ResponseList.Insert(i + 1, r);
                        ifMoved = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the scan part way through. Responses already moved keep
                // ifMoved true, so the renumber and redraw below still run.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Do something if there was a change made
            if (ifMoved)
            {
                VResponsesTidy();
                EntryUpdateShowVariable(EntryParts.Responses, true, false);
                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                return;
            }
            // Nothing moved, for example because every selected row was already in the bottom
            // block; a beep is the only feedback.
            System.Media.SystemSounds.Beep.Play();
        }
        #endregion

        #region Tidy and definition
        /// <summary>
        /// At any minor change, we need to tidy up
        /// </summary>
        internal void VResponsesTidy()
        {
            // Renumbers through AllocateResponseNumbers after an insert or reorder. A missing or
            // empty list is skipped, but the analysis tool is refreshed either way.
            if (eui.euib.VeShowing.ResponseList != null && eui.euib.VeShowing.ResponseList.Count > 0)
            {
                eui.euib.VeShowing.AllocateResponseNumbers();
            }

            // Settings
            VariableToolResponseAnalysisSet();
        }

        /// <summary>
        /// Check that all syntax is correct but don't throw
        /// </summary>
        /// <param name="dtc"></param>
        /// <param name="elFilter"></param>
        private void VResponseCheckDefinition(DefTestCollection dtc, EntryLog elFilter)
        {
            try
            {
                // Problems found by CheckBuildFilter are added to elFilter for the caller to show.
                // An exception is shown at once and swallowed, so one bad definition doesn't stop
                // a paste loop.
                CheckFilterClass.CheckBuildFilter(elFilter, pdMain.Pdp, dtc);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Variable Tool Response Analysis setting
        /// <summary>
        /// Called when Variable Tool Response Analysis is turned on: could be from anywhere
        /// </summary>
        internal void VariableToolResponseAnalysisSet()
        {
            try
            {
                // Nothing happens while the analysis form is not open, that is, while eui.formTRA
                // is null.
                if (eui.formTRA != null)
                {
                    ToolResponseAnalysis tra = eui.tra;
                    // Cleared first, so that with no shown variable or no rcSelected the form
                    // still gets emptied settings from NewSettings below.
                    tra.ClearAll();
                    Boolean ifDone = false;
                    if (eui.euib.VeShowing != null && rcSelected != null)
                    {
                        tra.isInUse = true;
                        // Example: a variable named Q1 with 3 responses in rcSelected gives "Q1
                        // 3".
                        tra.sAppliesTo = eui.euib.VeShowing.Name + " " + rcSelected.Count.ToString();
                        tra.howMany = rcSelected.Count;
                        Boolean ifVaryingScore = false;
                        // The foreach cast expects rcSelected to hold VariableResponse items, as
                        // the full paste adds.
                        foreach (VariableResponse vr in rcSelected)
                        {
                            if (!ifDone)
                            { // Start statuses here
                                // The first response sets every state to Checked or Unchecked and
                                // gives ResponseAppliesTo. Later responses can only turn a state
                                // Indeterminate, and it then stays so, because the branches below
                                // test only Checked and Unchecked.
                                tra.ResponseAppliesTo = vr.ResponseNumber;
                                if (vr.ScoreAsText != null && vr.ScoreAsText.Length > 0)
                                {
                                    tra.csScore = CheckState.Checked;
                                    tra.sScoreAsText = vr.ScoreAsText;
                                }
                                else
                                {
                                    tra.csScore = CheckState.Unchecked;
                                    tra.sScoreAsText = null;
                                }
                                if (vr.Suppress)
                                {
                                    tra.csSuppress = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csSuppress = CheckState.Unchecked;
                                }
                                if (vr.ZeroSuppress)
                                {
                                    tra.csZero = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csZero = CheckState.Unchecked;
                                }
                                if (vr.RankBegin)
                                {
                                    tra.csRankStart = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csRankStart = CheckState.Unchecked;
                                }
                                if (vr.RankEnd)
                                {
                                    tra.csRankFinish = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csRankFinish = CheckState.Unchecked;
                                }
                                if (vr.PageThrow)
                                {
                                    tra.csNewPage = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csNewPage = CheckState.Unchecked;
                                }
                                if (vr.BaseForFollowing)
                                {
                                    tra.csBase = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csBase = CheckState.Unchecked;
                                }
                                if (vr.NoFigures)
                                {
                                    tra.csNoFigures = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csNoFigures = CheckState.Unchecked;
                                }
                                if (vr.Sum)
                                {
                                    tra.csSum = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csSum = CheckState.Unchecked;
                                }
                                if (vr.Ignore)
                                {
                                    tra.csIgnore = CheckState.Checked;
                                }
                                else
                                {
                                    tra.csIgnore = CheckState.Unchecked;
                                }
                                ifDone = true;
                            }
                            else
                            { // Check against statuses
                                // A scored response after an unscored first one makes the state
                                // Indeterminate and takes on its text. Texts that differ, ignoring
                                // case, clear the text and end comparisons through ifVaryingScore.
                                // Example: scores "1", "1", none give Indeterminate with text "1";
                                // "1" then "2" give Indeterminate with no text.
                                if (vr.ScoreAsText != null && vr.ScoreAsText.Length > 0)
                                {
                                    if (tra.csScore == CheckState.Unchecked)
                                    {
                                        tra.csScore = CheckState.Indeterminate;
                                    }
                                    if (!ifVaryingScore)
                                    {
                                        if (tra.sScoreAsText == null)
                                        {
                                            tra.sScoreAsText = vr.ScoreAsText;
                                        }
                                        else if (String.Compare(vr.ScoreAsText, tra.sScoreAsText, true) != 0)
                                        {
                                            tra.csScore = CheckState.Indeterminate;
                                            tra.sScoreAsText = null;
                                            ifVaryingScore = true;
                                        }
                                    }
                                }
                                else if (tra.csScore == CheckState.Checked)
                                {
                                    tra.csScore = CheckState.Indeterminate;
                                }
                                // Each flag below follows one rule: a response that disagrees with
                                // a Checked or Unchecked state turns it Indeterminate. Example:
                                // Suppress true, false, true gives Checked, then Indeterminate,
                                // and the third response leaves it unchanged.
                                if (tra.csSuppress == CheckState.Checked && !vr.Suppress)
                                {
                                    tra.csSuppress = CheckState.Indeterminate;
                                }
                                else if (tra.csSuppress == CheckState.Unchecked && vr.Suppress)
                                {
                                    tra.csSuppress = CheckState.Indeterminate;
                                }
                                if (tra.csZero == CheckState.Checked && !vr.ZeroSuppress)
                                {
                                    tra.csZero = CheckState.Indeterminate;
                                }
                                else if (tra.csZero == CheckState.Unchecked && vr.ZeroSuppress)
                                {
                                    tra.csZero = CheckState.Indeterminate;
                                }
                                if (tra.csRankStart == CheckState.Checked && !vr.RankBegin)
                                {
                                    tra.csRankStart = CheckState.Indeterminate;
                                }
                                else if (tra.csRankStart == CheckState.Unchecked && vr.RankBegin)
                                {
                                    tra.csRankStart = CheckState.Indeterminate;
                                }
                                if (tra.csRankFinish == CheckState.Checked && !vr.RankEnd)
                                {
                                    tra.csRankFinish = CheckState.Indeterminate;
                                }
                                else if (tra.csRankFinish == CheckState.Unchecked && vr.RankEnd)
                                {
                                    tra.csRankFinish = CheckState.Indeterminate;
                                }
                                if (tra.csNewPage == CheckState.Checked && !vr.PageThrow)
                                {
                                    tra.csNewPage = CheckState.Indeterminate;
                                }
                                else if (tra.csNewPage == CheckState.Unchecked && vr.PageThrow)
                                {
                                    tra.csNewPage = CheckState.Indeterminate;
                                }
                                if (tra.csBase == CheckState.Checked && !vr.BaseForFollowing)
                                {
                                    tra.csBase = CheckState.Indeterminate;
                                }
                                else if (tra.csBase == CheckState.Unchecked && vr.BaseForFollowing)
                                {
                                    tra.csBase = CheckState.Indeterminate;
                                }
                                if (tra.csNoFigures == CheckState.Checked && !vr.NoFigures)
                                {
                                    tra.csNoFigures = CheckState.Indeterminate;
                                }
                                else if (tra.csNoFigures == CheckState.Unchecked && vr.NoFigures)
                                {
                                    tra.csNoFigures = CheckState.Indeterminate;
                                }
                                if (tra.csSum == CheckState.Checked && !vr.Sum)
                                {
                                    tra.csSum = CheckState.Indeterminate;
                                }
                                else if (tra.csSum == CheckState.Unchecked && vr.Sum)
                                {
                                    tra.csSum = CheckState.Indeterminate;
                                }
                                if (tra.csIgnore == CheckState.Checked && !vr.Ignore)
                                {
                                    tra.csIgnore = CheckState.Indeterminate;
                                }
                                else if (tra.csIgnore == CheckState.Unchecked && vr.Ignore)
                                {
                                    tra.csIgnore = CheckState.Indeterminate;
                                }
                            }
                        }
                    }
                    // Runs also when the block above was skipped, so the open form is updated even
                    // when nothing is selected.
                    eui.formTRA.NewSettings(eui.tra);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
