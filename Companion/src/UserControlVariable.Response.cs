/*
 * Manages the response list of the variable being shown (eui.euib.VeShowing). It fills a row of
 * the front list, reads the selection from the list views into rcSelected, and tracks and
 * highlights the response with focus. It also adds, inserts, reverses, copies and deletes
 * responses. The methods share indexResponseWithFocus, indexResponseWithFocusDisplay, rcSelected,
 * lviResponseSelected, lviResponseSelectedFront and eui.euib.ResponseActive, and they assume that
 * list view row N and ResponseList entry N are the same response. Methods that edit the list call
 * EntryUpdateVariable(EntryParts.LR, null) before changing ResponseList, then VResponsesTidy,
 * EntryUpdateShowVariable and CompanionTools.EntryHasBeenChanged.
 */
namespace VeldaTro.Britenix.Program {
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    
    
    public partial class UserControlVariable : UserControl {

        /// <summary>
        /// Rebuilds one front-list row from a response. Sub-items are cleared first so that reusing
        /// an existing row does not append a second set of columns. The row text is "/" plus the
        /// response number, and the Tag keeps the bare number. The columns that follow are text,
        /// score, analysis settings and the spaced test list, in that order.
        /// </summary>
        private void SetResponseLineFront(VariableResponse vr, ListViewItem lviToChange) {
            if ((vr == null) || (lviToChange == null))
                return;

            lviToChange.SubItems.Clear();

            lviToChange.Text = "/" + vr.ResponseNumber;
            lviToChange.Tag = vr.ResponseNumber;

            // Icon 16 is used only when the response has exactly one data test and that test is
            // Multiple, so a response with two tests falls through. Icon 15 is used for a variable
            // whose answer type is Number, and icon 14 for everything else.
            if ((vr.dtc != null) && (vr.dtc.Count == 1) && (vr.dtc[0].TestType == DefTestTypes.Multiple))
                lviToChange.ImageIndex = 16;
            else if (eui.euib.VeShowing.AnswerType == AnswerType.Number)
                lviToChange.ImageIndex = 15;
            else
                lviToChange.ImageIndex = 14;

            lviToChange.SubItems.Add(vr.Text);
            // Response_Analysis
            lviToChange.SubItems.Add(vr.ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(vr, false));
            // As at the top of this method, vr.dtc is tested for null before it is used here.
            lviToChange.SubItems.Add((vr.dtc != null) ? vr.dtc.ToStringSpaced() : string.Empty);
        }

        /// <summary>
        /// Resets all selection state to "nothing selected", with focus index -1 and no active
        /// response. Any exception is swallowed. Callers that go on to read the list view's
        /// selection pass false, so the selection they are about to read is kept.
        /// </summary>
        internal void ClearVResponsesSelected(bool clearFromList) {
            try {
                this.indexResponseWithFocus = -1;

                this.eui.euib.ResponseActive = null;

                this.rcSelected = null;
                this.lviResponseSelected = null;
                this.lviResponseSelectedFront = null;

                if (clearFromList)
                    this.listViewVariableResponsesFull.SelectedItems.Clear();
            }
            catch {
            }
        }

        /// <summary>
        /// Rebuilds the selection from the front list (listViewVariableResponses) instead of the
        /// full list. The front item's index is used for both list views and for ResponseList.
        /// InEntryShow is forced true while this runs and is restored afterwards, even after an
        /// error, because the catch does not rethrow.
        /// </summary>
        private void GetVResponsesSelectedFront() {
            bool tempInEntryShow = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;

            this.indexResponseWithFocus = -1;

            try {
                ClearVResponsesSelected(false);

                if ((eui.euib.VeShowing.HasResponseFromList) && (eui.euib.VeShowing.ResponseList != null)) {
                    foreach (ListViewItem lviToFind in this.listViewVariableResponses.SelectedItems) {
                        int indexFound = lviToFind.Index;

                        if ((indexFound >= 0) && (indexFound < eui.euib.VeShowing.ResponseList.Count)) {
                            // Only the first valid selected row sets the remembered ListViewItems,
                            // taken from both lists at the same index.
                            if (this.rcSelected == null) {
                                this.rcSelected = new ResponseCollection();

                                lviResponseSelected = this.listViewVariableResponsesFull.Items[indexFound];
                                lviResponseSelectedFront = this.listViewVariableResponses.Items[indexFound];
                            }

                            this.rcSelected.Add(eui.euib.VeShowing.ResponseList[indexFound]);

                            // ResponseActive is always the first collected response, and the focus
                            // index ends on the last row visited in the loop.
                            this.eui.euib.ResponseActive = this.rcSelected[0];

                            this.indexResponseWithFocus = indexFound;
                        }
                    }
                }
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            eui.euib.InEntryShow = tempInEntryShow;

            VariableToolResponseAnalysisSet();
        }

        /// <summary>
        /// Sets Def Variables Screen with information on selected Response or multiple Responses
        /// </summary>
        /// <param name="setFocus">set focus to first selected Response</param>
        /// <param name="ensureVisible">set focus to first selected Response and ensure it is visible in Window</param>
        /// <param name="focusToDef"></param>
        /// <returns>number of Responses selected</returns>
        internal int GetVResponsesSelected(bool setFocus, bool ensureVisible, bool focusToDef) {
            // Rebuilds rcSelected from the full list's selected indices and returns how many valid
            // rows were found. If an exception occurs partway, the count so far is returned after
            // the error message. When setFocus is false, the focus index goes back to its earlier
            // value, so callers that only need the selection (reverse, copy, delete) do not move
            // the focus.
            int t = 0;

            try {
                // Saved here because ClearVResponsesSelected sets the focus index to -1.
                int indexResponseWithFocusOld = this.indexResponseWithFocus;

                ClearVResponsesSelected(false);

                if ((eui.euib.VeShowing.HasResponseFromList) && (eui.euib.VeShowing.ResponseList != null)) {
                    foreach (int indexFound in this.listViewVariableResponsesFull.SelectedIndices) {
                        if ((indexFound >= 0) && (indexFound < eui.euib.VeShowing.ResponseList.Count)) {
                            if (this.rcSelected == null) {
                                this.rcSelected = new ResponseCollection();

                                lviResponseSelected = this.listViewVariableResponsesFull.Items[indexFound];
                                lviResponseSelectedFront = this.listViewVariableResponses.Items[indexFound];
                            }

                            this.rcSelected.Add(eui.euib.VeShowing.ResponseList[indexFound]);

                            t++;

                            // The clear step left the index at -1, so the focus ends on the
                            // highest selected index. For example, selected indices 2, 5 and 3
                            // give a focus of 5.
                            if (indexFound > this.indexResponseWithFocus)
                                this.indexResponseWithFocus = indexFound;
                        }
                    }
                }

                if (setFocus) {
                    SetVResponseFocus(ensureVisible, focusToDef);
                    SetVResponseFocusHighlight();
                }
                else
                    this.indexResponseWithFocus = indexResponseWithFocusOld;

                // ResponseActive is set only for a single selection. With several selected it
                // stays null from the clear step.
                if (t == 1)
                    this.eui.euib.ResponseActive = this.rcSelected[0];
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            VariableToolResponseAnalysisSet();
            return t;
        }

        /// <summary>
        /// Makes one response the sole selection and the focus, and returns true only if the focus
        /// index changed. If the found index equals the current focus, nothing is touched and false
        /// is returned. Any exception is swallowed and false is returned.
        /// </summary>
        internal bool MoveToVResponse(VariableResponse responseNeeded) {
            try {
                int indexFound = eui.euib.VeShowing.ResponseFindIndexOf(responseNeeded);

                if (indexFound != this.indexResponseWithFocus) {
                    this.indexResponseWithFocus = indexFound;

                    this.eui.euib.ResponseActive = responseNeeded;

                    this.rcSelected = new ResponseCollection();
                    this.rcSelected.Add(responseNeeded);

                    this.lviResponseSelected = this.listViewVariableResponsesFull.Items[this.indexResponseWithFocus];
                    this.lviResponseSelectedFront = this.listViewVariableResponses.Items[this.indexResponseWithFocus];

                    VariableToolResponseAnalysisSet();

                    return true;
                }
            }
            catch {
            }

            return false;
        }

        /// <summary>
        /// Moves the keyboard focus of the full list to the focused response. The last row is the
        /// default. The focus index is used only when it is valid against ResponseList's count. For
        /// example, with 4 rows and a focus of -1, row 3 gets the focus.
        /// </summary>
        private void SetVResponseFocus(bool ensureVisible, bool focusToDef) {
            try {
                if (this.listViewVariableResponsesFull.Items.Count > 0) {
                    int indexOfLineToFocus = this.listViewVariableResponsesFull.Items.Count - 1;

                    // focus on last Response in List:
                    if ((eui.euib.VeShowing.ResponseList != null) && (this.indexResponseWithFocus >= 0) && (this.indexResponseWithFocus < eui.euib.VeShowing.ResponseList.Count))
                        indexOfLineToFocus = this.indexResponseWithFocus;

                    this.listViewVariableResponsesFull.Items[indexOfLineToFocus].Focused = true;
                    if (ensureVisible)
                        this.listViewVariableResponsesFull.EnsureVisible(indexOfLineToFocus);

                    // Optionally hands the input focus on to the definition field of the filter
                    // control.
                    if (focusToDef)
                        this.userControlFilterVR.SetFocusToDefinition();
                }
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Repaints the highlight so that only the focused row carries the project highlight
        /// colour. indexResponseWithFocusDisplay records which row is currently painted, and
        /// nothing is done when it already matches the focus.
        /// </summary>
        private void SetVResponseFocusHighlight() {
            bool tempInEntryShow = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;

            try {
                int n = this.listViewVariableResponsesFull.Items.Count;

                if ((n > 0) && (this.indexResponseWithFocus != this.indexResponseWithFocusDisplay)) {
                    ListViewItem lviTemp = null;

                    // A display index of -1 or one out of range means the last row was painted, so
                    // that row is the one reset.
                    if ((this.indexResponseWithFocusDisplay >= 0) && (this.indexResponseWithFocusDisplay < n))
                        lviTemp = this.listViewVariableResponsesFull.Items[this.indexResponseWithFocusDisplay];
                    else
                        lviTemp = this.listViewVariableResponsesFull.Items[n - 1];

                    if (lviTemp != null) {
                        lviTemp.BackColor = this.listViewVariableResponsesFull.BackColor;

                        foreach (ListViewItem.ListViewSubItem lvsi in lviTemp.SubItems)
                            lvsi.BackColor = this.listViewVariableResponsesFull.BackColor;
                    }

                    lviTemp = null;
                    // When there is no valid focus, the last row is painted and the display index
                    // is set to -1, which matches the reset rule above. For example, with display
                    // 2 and focus 4, row 2 is reset, row 4 is painted and the display index
                    // becomes 4.
                    if ((this.indexResponseWithFocus >= 0) && (this.indexResponseWithFocus < n)) {
                        lviTemp = this.listViewVariableResponsesFull.Items[this.indexResponseWithFocus];
                        this.indexResponseWithFocusDisplay = this.indexResponseWithFocus;
                    }
                    else {
                        lviTemp = this.listViewVariableResponsesFull.Items[n - 1];
                        this.indexResponseWithFocusDisplay = -1;
                    }

                    if (lviTemp != null) {
                        // Without this, the sub-items would take the item's style and their own
                        // BackColor would not show.
                        lviTemp.UseItemStyleForSubItems = false;
                        lviTemp.BackColor = HandleProjectSettings.GetColorHighlight(this.mainClass.psMain);

                        foreach (ListViewItem.ListViewSubItem lvsi in lviTemp.SubItems)
                            lvsi.BackColor = HandleProjectSettings.GetColorHighlight(this.mainClass.psMain);
                    }
                }
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            eui.euib.InEntryShow = tempInEntryShow;
        }

        /// <summary>
        /// Lets the user add responses through FormResponsesVAdd. Returns false if the dialog is
        /// cancelled or an error occurs, and true once the responses are added.
        /// </summary>
        internal bool VResponsesAdd() {
            try {
                IsDefinitionFaulty(true);

                this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

                int indexInsertAt = -1;
                bool doInsert = false;

                // New responses go right after the focused row unless that row is the last one.
                // For example, with 5 rows and focus 1, they are inserted at 2. With focus 4 or
                // -1, they are appended at ResponseList.Count.
                if ((this.indexResponseWithFocus >= 0) && (this.indexResponseWithFocus < this.listViewVariableResponsesFull.Items.Count - 1)) {
                    indexInsertAt = this.indexResponseWithFocus + 1;
                    doInsert = true;
                }
                else
                    eui.euib.VeShowing.ResponseListMake();

                if (indexInsertAt < 0)
                    indexInsertAt = eui.euib.VeShowing.ResponseList.Count;

                FormResponsesVAdd formResponsesAdd = new FormResponsesVAdd(this.mainClass, this.pdMain, eui.euib.VeShowing.Name, indexInsertAt);

                // ResponseList is changed only after OK, and EntryUpdateVariable is called first.
                if (formResponsesAdd.ShowDialog() == DialogResult.OK) {
                    EntryUpdateVariable(EntryParts.LR, null);
                    this.rcSelected = new ResponseCollection();

                    foreach (VariableResponse vr in formResponsesAdd.rcToAdd) {
                        // indexInsertAt moves forward after each insert so the dialog's responses
                        // keep their order.
                        if (doInsert)
                            eui.euib.VeShowing.ResponseList.Insert(indexInsertAt++, vr);
                        else
                            eui.euib.VeShowing.ResponseList.Add(vr);

                        this.rcSelected.Add(vr);
                    }

                    // After inserting, indexInsertAt is one past the last inserted response. For
                    // example, three responses inserted at 2 fill 2 to 4 and set the focus to 5.
                    // When appending, the focus goes to the last entry.
                    if (doInsert)
                        this.indexResponseWithFocus = indexInsertAt;
                    else
                        this.indexResponseWithFocus = eui.euib.VeShowing.ResponseList.Count - 1;

                    VResponsesTidy();

                    EntryUpdateShowVariable(EntryParts.LR, true, false);

                    SetVResponseFocus(true, true);
                    CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
                }
                else
                    return false;
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works the same way as VResponsesAdd, with the position rule, OK handling and focus rule
        /// unchanged, but the responses come from the FormResponsesVBy dialog.
        /// </summary>
        internal bool VResponsesAddBy() {
            try {
                IsDefinitionFaulty(true);

                this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

                int indexInsertAt = -1;
                bool doInsert = false;

                // The same insert-or-append rule as in VResponsesAdd: insert after the focused row
                // unless it is the last row or there is no focus.
                if ((this.indexResponseWithFocus >= 0) && (this.indexResponseWithFocus < this.listViewVariableResponsesFull.Items.Count - 1)) {
                    indexInsertAt = this.indexResponseWithFocus + 1;
                    doInsert = true;
                }
                else
                    eui.euib.VeShowing.ResponseListMake();

                if (indexInsertAt < 0)
                    indexInsertAt = eui.euib.VeShowing.ResponseList.Count;

                FormResponsesVBy formResponseByAdd = new FormResponsesVBy(this.mainClass, this.pdMain, eui.euib.VeShowing.Name, indexInsertAt);

                if (formResponseByAdd.ShowDialog() == DialogResult.OK) {
                    EntryUpdateVariable(EntryParts.LR, null);
                    this.rcSelected = new ResponseCollection();

                    foreach (VariableResponse vr in formResponseByAdd.rcToAdd) {
                        if (doInsert)
                            eui.euib.VeShowing.ResponseList.Insert(indexInsertAt++, vr);
                        else
                            eui.euib.VeShowing.ResponseList.Add(vr);

                        this.rcSelected.Add(vr);
                    }

                    // As in VResponsesAdd, the focus ends one past the inserted block, or on the
                    // last entry when appending.
                    if (doInsert)
                        this.indexResponseWithFocus = indexInsertAt;
                    else
                        this.indexResponseWithFocus = eui.euib.VeShowing.ResponseList.Count - 1;

                    VResponsesTidy();

                    EntryUpdateShowVariable(EntryParts.LR, true, false);

                    SetVResponseFocus(true, true);
                    CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
                }
                else
                    return false;
            }
            // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one blank VariableResponse before or after the focused row, with no dialog, and
        /// makes it the focus and the only selected response. Returns false only when an exception
        /// occurs.
        /// </summary>
        internal bool VResponseInsert(bool ifBefore) {
            try {
                IsDefinitionFaulty(true);

                this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

                if (eui.euib.VeShowing.ResponseList == null)
                    eui.euib.VeShowing.ResponseListMake();

                int indexInsertAt = -1;

                // With no focus, indexInsertAt stays -1 and the new response is appended.
                if (this.indexResponseWithFocus >= 0) {
                    indexInsertAt = this.indexResponseWithFocus;

                    if (!ifBefore)
                        indexInsertAt++;
                }

                bool doInsert = false;
                // A target equal to the row count, such as "after" on the last row, means
                // appending. For example, with 3 rows, focus 2 and ifBefore false, the target is
                // 3, so the response is appended and the focus becomes 3.
                if ((indexInsertAt >= 0) && (indexInsertAt < this.listViewVariableResponsesFull.Items.Count))
                    doInsert = true;

                // create new Response:
                EntryUpdateVariable(EntryParts.LR, null);
                this.rcSelected = new ResponseCollection();

                VariableResponse vrNew = new VariableResponse();

                if (doInsert) {
                    eui.euib.VeShowing.ResponseList.Insert(indexInsertAt, vrNew);
                    this.indexResponseWithFocus = indexInsertAt;
                }
                else {
                    eui.euib.VeShowing.ResponseList.Add(vrNew);
                    this.indexResponseWithFocus = eui.euib.VeShowing.ResponseList.Count - 1; ;
                }

                this.rcSelected.Add(vrNew);

                VResponsesTidy();

                EntryUpdateShowVariable(EntryParts.LR, true, false);
                // EntryUpdateShowVResponse rather than High - then DataTestCollection will also empty:
                EntryUpdateShowVResponse();

                SetVResponseFocus(true, true);
                CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);

                return true;
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Reverses the order of the selected responses in place and leaves unselected rows where
        /// they are. It needs at least two selected responses and shows the no-selection error
        /// otherwise. The selection is read without moving the focus.
        /// </summary>
        internal void VResponsesReverse() {
            int t = GetVResponsesSelected(false, false, false);
            if (t < 2) {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try {
                IsDefinitionFaulty(true);

                // we will update changed even if symbol invalid!
                EntryUpdateVariable(EntryParts.LR, null);

                int indexStart = 0;
                int indexEnd = t - 1;

                // Pairs are swapped from the outside in, in rcSelected order, and the loop stops
                // at the middle. For example, selected rows 1, 3 and 6 give one swap of rows 1 and
                // 6, and row 3 stays. Positions are looked up each time, and a pair is skipped if
                // either response is not found.
                while (indexStart < indexEnd) {
                    // not guaranteed to be directly next to one-another:
                    int l = VResponseFindOne((VariableResponse)this.rcSelected[indexStart]);
                    int r = VResponseFindOne((VariableResponse)this.rcSelected[indexEnd]);

                    if ((l >= 0) && (r >= 0)) {
                        VariableResponse vrSwap = (VariableResponse)eui.euib.VeShowing.ResponseList[l];

                        eui.euib.VeShowing.ResponseList[l] = eui.euib.VeShowing.ResponseList[r];
                        eui.euib.VeShowing.ResponseList[r] = vrSwap;
                    }

                    indexStart++;
                    indexEnd--;
                }

                VResponsesTidy();

                EntryUpdateShowVariable(EntryParts.LR, true, false);

                CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
            }
                // general error:
            catch (Exception exc) {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the position of the first ResponseList entry that is == to vrFind, or -1 if
        /// there is none.
        /// </summary>
        private int VResponseFindOne(VariableResponse vrFind) {
            int indexCount = 0;

            foreach (VariableResponse vrMain in eui.euib.VeShowing.ResponseList) {
                if (vrMain == vrFind)
                    return indexCount;

                indexCount++;
            }

            return -1;
        }

        /// <summary>
        /// Selects every row of the full list. BeginUpdate and EndUpdate batch the repaint, and
        /// InEntryShow is held true while selecting. After that, GetVResponsesSelected with
        /// setFocus true puts the focus and highlight on the highest index, which is the last row.
        /// </summary>
        internal void VResponseSelectAll() {
            IsDefinitionFaulty(true);

            bool tempInEntryShow = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;

            this.listViewVariableResponsesFull.BeginUpdate();

            foreach (ListViewItem lvi in this.listViewVariableResponsesFull.Items)
                lvi.Selected = true;

            this.listViewVariableResponsesFull.EndUpdate();

            eui.euib.InEntryShow = tempInEntryShow;

            GetVResponsesSelected(true, false, false);
            EntryUpdateShowVResponse();
        }

        /// <summary>
        /// Copies the selected responses, together with the variable's name, to the clipboard as a
        /// ClipboardResponses object, and returns ClipboardObjectOut's result. Shows an error and
        /// returns false when nothing is selected. The focus is not moved.
        /// </summary>
        internal bool VResponsesCopy() {
            if (GetVResponsesSelected(false, false, false) <= 0) {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            IsDefinitionFaulty(true);

            return CompanionTools.ClipboardObjectOut(new ClipboardResponses(eui.euib.VeShowing.Name, this.rcSelected), General.GetExtraTypes());
        }

        /// <summary>
        /// Deletes the selected responses. Unlike the other editing methods, it has no catch block.
        /// </summary>
        internal void VResponsesDelete() {
            if (GetVResponsesSelected(false, false, false) <= 0) {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            EntryUpdateVariable(EntryParts.LR, null);

            // set indexResponseWithFocus to point at Line one down from Response with Focus
            this.indexResponseWithFocus = -1;

            // The new focus starts at the position of the last response in rcSelected and goes
            // down by one for each removed response. For example, with 6 rows and rows 1, 2 and 4
            // selected, it starts at 4 and ends at 1, which after deletion is the old row 3.
            VariableResponse vrDownOne = (VariableResponse)this.rcSelected[this.rcSelected.Count - 1];

            for (int i = eui.euib.VeShowing.ResponseList.Count - 1; i >= 0; i--) {
                if (eui.euib.VeShowing.ResponseList[i] == vrDownOne) {
                    this.indexResponseWithFocus = i;
                    break;
                }
            }

            // Each selected response is removed once, searching from the end of the list.
            foreach (VariableResponse vrDel in this.rcSelected) {
                for (int i = eui.euib.VeShowing.ResponseList.Count - 1; i >= 0; i--) {
                    if (eui.euib.VeShowing.ResponseList[i] == vrDel) {
                        eui.euib.VeShowing.ResponseList.RemoveAt(i);
                        this.indexResponseWithFocus--;
                        break;
                    }
                }
            }

            // A focus that ends out of range becomes -1, so later focus code falls back to the
            // last row.
            if ((this.indexResponseWithFocus < 0) || (this.indexResponseWithFocus >= eui.euib.VeShowing.ResponseList.Count))
                this.indexResponseWithFocus = -1;

            // An emptied list is set to null, not left as an empty list.
            if (eui.euib.VeShowing.ResponseList.Count == 0)
                eui.euib.VeShowing.ResponseList = null;

            this.rcSelected = null;

            VResponsesTidy();

            EntryUpdateShowVariable(EntryParts.LR, true, false);

            CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
        }
    }
}
