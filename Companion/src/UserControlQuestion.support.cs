/*
 * Keeps the question editor's tab icons and its two response list views (the short front list and
 * the full list) in step with the shown question, eui.euib.QeShowing, and adds or inserts
 * responses into that question's ResponseList. Selection state is shared through
 * indexResponseWithFocus, indexResponseWithFocusDisplay, rcSelected, lviResponseSelected,
 * lviResponseSelectedFront and eui.euib.ResponseActive. The selection and highlight methods save
 * InEntryShow, set it to true and restore the saved value, so ChangeResponse does nothing while
 * they run. Adding and inserting take the data location and code of the response before the
 * insertion point and pass them to Pdp.NextFreeDataCode. They then place the new responses and
 * finish with ResponsesTidy, EntryUpdateShowQuestion, SetResponseFocus and EntryHasBeenChanged, in
 * that order.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        #region able to update so much

        /// <summary>
        /// A bit too much?
        /// </summary>
        /// <param name="entryPart"></param>
        /// <param name="objectChanged"></param>
        private void ChangeResponse(EntryParts entryPart, Object objectChanged = null)
        {
            // Returns without updating while InEntryShow is set, because the selection methods
            // below set it while they change the lists. It also returns when no question is shown,
            // so EntryUpdateQuestion never runs with a null QeShowing.
            if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
                return;
            //
            EntryUpdateQuestion(entryPart, objectChanged);
        }
        #endregion
        #region functions concerning the images and TabPages

        /// <summary>
        /// Given part that may have changed the image/asset named
        /// </summary>
        /// <param name="entryPart"></param>
        private void TabsQuestionImages(EntryParts entryPart)
        {
            // The Question part sets the question tab's image to 3 before and apart from the
            // per-tab checks below.
            if (entryPart == EntryParts.Question)
                tabPageQuestionQuestion.ImageIndex = 3;
            //
            int i = TabsQuestionWhichTab(entryPart);
            // i is the tab index that TabsQuestionWhichTab maps entryPart to. When it is -1, every
            // one of the four blocks below runs and all four icons are refreshed.
            // EntryParts.Question, for example, is not in that switch, so it gives -1.
            Boolean b;
            //Filters -----------------------
            if (i == -1 || i == tabControlQuestion.TabPages.IndexOf(tabPageQuestionFilters))
            {
                // Image 1 when any filter object is attached, 0 when FiltersApplied is null.
                if (eui.euib.QeShowing.FiltersApplied != null)
                    tabPageQuestionFilters.ImageIndex = 1;
                else
                    tabPageQuestionFilters.ImageIndex = 0;
            }
            //Settings ----------------------
            if (i == -1 || i == tabControlQuestion.TabPages.IndexOf(tabPageQuestionSettings))
            {
                // The settings icon depends only on whether the settings summary text is
                // non-empty; an empty string gives image 0.
                if (CompanionTools.EntrySettingsAsText(pdMain, eui.euib.QeShowing).Length > 0)
                    tabPageQuestionSettings.ImageIndex = 1;
                else
                    tabPageQuestionSettings.ImageIndex = 0;
            }
            //Extra ----------------------
            if (i == -1 || i == tabControlQuestion.TabPages.IndexOf(tabPageQuestionExtra))
            {
                b = false;
                // Image 1 only when the list exists and holds at least one item; a null list and
                // an empty list both give image 0.
                if (eui.euib.QeShowing.AdditionalTextList != null && eui.euib.QeShowing.AdditionalTextList.Count > 0)
                    b = true;
                //
                if (b)
                    tabPageQuestionExtra.ImageIndex = 1;
                else
                    tabPageQuestionExtra.ImageIndex = 0;
            }
            //Responses ---------------------
            if (i == -1 || i == tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses))
            {
                // Three states: 0 when the question does not take responses from a list, 1 when it
                // does and HasOnePlusResponses is true, and 2 when it does but that is false.
                if (eui.euib.QeShowing.HasResponseFromList)
                {
                    b = false;
                    if (eui.euib.QeShowing.HasOnePlusResponses)
                        b = true;
                    //
                    if (b)
                        tabPageQuestionResponses.ImageIndex = 1;
                    else
                        tabPageQuestionResponses.ImageIndex = 2;
                }
                else
                    tabPageQuestionResponses.ImageIndex = 0;
            }
        }

        /// <summary>
        /// Which tabs are involved with a changing the 'entryPart'?
        /// Either the index of the tab page or '-1'
        /// </summary>
        /// <param name="entryPart"></param>
        /// <returns></returns>
        internal int TabsQuestionWhichTab(EntryParts entryPart)
        {
            // Stays -1 for any part not listed in the switch, and TabsQuestionImages reads -1 as a
            // request to refresh every tab.
            int i = -1;
            //
            switch (entryPart)
            {
                // These parts all map to the question tab. If a page has been removed from
                // TabPages, IndexOf gives -1 and the caller then refreshes all tabs.
                case EntryParts.Week6:
                case EntryParts.ResponseVisibleMax:
                case EntryParts.ResponseTextLengthMax:
                case EntryParts.ResponseMinOneAnswerPerUser:
                case EntryParts.TextFilter:
                case EntryParts.TimeInputNumberAttempts:
                case EntryParts.TimeInputNumberAttemptsPerUser:
                case EntryParts.AnswerNumeric:
                    i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionQuestion);
                    break;
                case EntryParts.FiltersApplied:
                case EntryParts.FiltersLink:
                    i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionFilters);
                    break;
                case EntryParts.PageBreak:
                case EntryParts.Week2:
                case EntryParts.GraphIsHistogram:
                case EntryParts.UserLocationRequest:
                case EntryParts.TimePeriodToProcess:
                case EntryParts.TimeGap:
                case EntryParts.TimeHardEnd:
                    i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionSettings);
                    break;
                case EntryParts.AnswerType:
                case EntryParts.AnswerConnect:
                case EntryParts.AnswerConnectWait:
                case EntryParts.AnswerConnectGuess:
                case EntryParts.ResponseAnalysis:
                case EntryParts.ResponseScore:
                    i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
                    break;
                case EntryParts.Responses:
                    // Responses belong to the settings tab when the question takes its response as
                    // a value, and to the responses tab otherwise.
                    if (eui.euib.QeShowing.HasResponseAsValue)
                        i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionSettings);
                    else
                        i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
                    break;
                case EntryParts.AdditionalText:
                    i = tabControlQuestion.TabPages.IndexOf(tabPageQuestionExtra);
                    break;
                default:
                    break;
            }
            return i;
        }
        #endregion
        #region functions concerning listView Front and Full --------------------------------------

        /// <summary>
        /// Set a line with intro stuff (texts that may not be code text)
        /// </summary>
        /// <param name="qr"></param>
        /// <param name="lviToChange"></param>
        private void SetResponseLine(QuestionResponse qr, ListViewItem lviToChange)
        {
            // A null response or item leaves the row untouched.
            if (qr == null || lviToChange == null)
                return;
            //
            if (lviToChange.Focused)
                lviToChange.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
            else
                lviToChange.BackColor = listViewQuestionResponsesFull.BackColor;
            //
            lviToChange.SubItems.Clear();
            // Must be false, or the per-subitem BackColor set at the end would be ignored and the
            // subitems would follow the item's style.
            lviToChange.UseItemStyleForSubItems = false;
            // The first column shows the response number after a slash, so response 4 shows "/4".
            lviToChange.Text = "/" + qr.ResponseNumber.ToString();
            // Tag keeps the bare number. The image is chosen by the first match: 16 for
            // RejectSupplemental, 17 for SuspendInput or RefuseInput, 15 for a single-choice
            // question or a SingleOnly response, and 14 otherwise.
            lviToChange.Tag = qr.ResponseNumber;
            //
            if (qr.RejectSupplemental)
                lviToChange.ImageIndex = 16;
            else if (qr.SuspendInput || qr.RefuseInput)
                lviToChange.ImageIndex = 17;
            else if (eui.euib.QeShowing.AnswerType == AnswerType.SingleChoice || qr.SingleOnly)
                lviToChange.ImageIndex = 15;
            else
                lviToChange.ImageIndex = 14;
            //
            lviToChange.SubItems.Add(qr.InputKey);
            // The columns after the number are, in order: input key, display text, filter base
            // name, input settings, score, analysis settings and data location.
            lviToChange.SubItems.Add(CompanionTools.TextToDisplay(qr.Text));
            // The base name is shown only for a WordListRepeat filter. An empty string is still
            // added otherwise, so later columns stay aligned.
            if (qr.BaseFilter != null && qr.BaseFilter.FilterType == FilterTypes.WordListRepeat)
                lviToChange.SubItems.Add(qr.BaseFilter.BaseName);
            else
                lviToChange.SubItems.Add("");
            // The full view passes false here; the front view passes true.
            lviToChange.SubItems.Add(CompanionTools.ResponseInputSettingsAsText(qr, false));
            lviToChange.SubItems.Add(qr.ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(qr, false));
            // The data location column is filled only when the question uses individual locations
            // and this response needs one.
            if (eui.euib.QeShowing.IndividualLocations && qr.NeedsDataLocation)
                lviToChange.SubItems.Add(qr.DataLocationDisplay(eui.euib.QeShowing.DataLocation));
            else
                lviToChange.SubItems.Add("");
            //
            if (lviToChange.Focused)
            {
                // Every subitem gets the same colour as the item, either the project highlight
                // colour when the item is focused or the list's own background.
                foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems)
                {
                    lvsi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
                }
            }
            else
            {
                foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems)
                {
                    lvsi.BackColor = listViewQuestionResponsesFull.BackColor;
                }
            }
        }

        /// <summary>
        /// 'Front' version. Set a line with intro stuff (texts that may not be code text)
        /// </summary>
        /// <param name="qr"></param>
        /// <param name="lviToChange"></param>
        private void SetResponseLineFront(QuestionResponse qr, ListViewItem lviToChange)
        {
            // Front rows have five columns after the number, with no filter base name, no data
            // location and no colouring, and they pass true for the input settings text.
            if (qr == null || lviToChange == null)
                return;
            //
            lviToChange.SubItems.Clear();
            lviToChange.Text = "/" + qr.ResponseNumber.ToString();
            lviToChange.Tag = qr.ResponseNumber;
            //
            if (qr.RejectSupplemental)
                lviToChange.ImageIndex = 16;
            else if (qr.SuspendInput || qr.RefuseInput)
                lviToChange.ImageIndex = 17;
            else if (eui.euib.QeShowing.AnswerType == AnswerType.SingleChoice || qr.SingleOnly)
                lviToChange.ImageIndex = 15;
            else
                lviToChange.ImageIndex = 14;
            //
            lviToChange.SubItems.Add(qr.InputKey);
            lviToChange.SubItems.Add(CompanionTools.TextToDisplay(qr.Text));
            lviToChange.SubItems.Add(CompanionTools.ResponseInputSettingsAsText(qr, true));
            lviToChange.SubItems.Add(qr.ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(qr, false));
        }
        #endregion
        #region functions updating list View Full if responses selected

        /// <summary>
        /// Remove the ListView section(s) from the full view (stops changes being made) and remove any focus
        /// </summary>
        /// <param name="clearFromList"></param>
        internal void ClearResponsesSelected(Boolean clearFromList)
        {
            // The previous flag is saved, and restored after the try, so the caller's value comes
            // back even though the catch swallows every exception.
            Boolean b = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            try
            {
                // Every selection field is reset, so afterwards nothing is focused, active or
                // selected.
                indexResponseWithFocus = -1;
                eui.euib.ResponseActive = null;
                rcSelected = null;
                lviResponseSelected = null;
                lviResponseSelectedFront = null;
                //
                if (clearFromList)
                    listViewQuestionResponsesFull.SelectedItems.Clear();
            }
            catch
            {
            }
            // The saved value is restored rather than false, so a caller that had already set the
            // flag, such as GetResponsesSelected, keeps it set.
            eui.euib.InEntryShow = b;
        }

        /// <summary>
        /// Work out the selected responses. Set up highlighting.
        /// This is called when the front table is clicked on and the data needs to be transferred to the back
        /// </summary>
        private void GetResponsesSelectedFront()
        {
            // The same save-and-restore of InEntryShow as the other selection methods, so list
            // changes made here do not reach ChangeResponse.
            Boolean b = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            indexResponseWithFocus = -1;
            try
            {
                // Passing false clears the stored selection but leaves the full list's selected
                // items as they are.
                ClearResponsesSelected(false);
                //
                if (eui.euib.QeShowing.HasResponseFromList && eui.euib.QeShowing.ResponseList != null)
                {
                    // A front row's index is taken as the position in ResponseList, and rows
                    // outside that range are skipped.
                    foreach (ListViewItem lvi in listViewQuestionResponses.SelectedItems)
                    {
                        int i = lvi.Index;
                        if (i >= 0 && i < eui.euib.QeShowing.ResponseList.Count)
                        {
                            // The first row kept becomes lviResponseSelectedFront, and the focus
                            // index ends as the last row visited.
                            if (rcSelected == null)
                            {
                                rcSelected = new ResponseCollection();
                                lviResponseSelectedFront = listViewQuestionResponses.Items[i];
                            }
                            rcSelected.Add(eui.euib.QeShowing.ResponseList[i]);
                            indexResponseWithFocus = i;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An error is shown to the user, and the flag below is still restored.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            eui.euib.InEntryShow = b;
        }

        /// <summary>
        /// Work out the selected responses. Set up highlighting.
        /// This is called when the back table is clicked on and the data needs to be transferred to front (if any)
        /// or when the back listview is updating
        /// </summary>
        /// <param name="setFocus"></param>
        /// <param name="ensureVisible"></param>
        /// <returns></returns>
        internal int GetResponsesSelected(Boolean setFocus, Boolean ensureVisible)
        {
            // Unlike the front version, this counts the selected responses and can move focus and
            // highlight in the full list.
            Boolean b = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            int r = 0;
            try
            {
                if (setFocus)
                    indexResponseWithFocus = -1;
                ClearResponsesSelected(false);
                //
                if (eui.euib.QeShowing.HasResponseFromList && eui.euib.QeShowing.ResponseList != null)
                {
                    // The focus index becomes the highest selected index. For example, selecting
                    // rows 2 and 5 gives r = 2, rcSelected holding both responses and focus 5, and
                    // ResponseActive stays null because it is set only when exactly one response
                    // is selected.
                    foreach (ListViewItem lvi in listViewQuestionResponsesFull.SelectedItems)
                    {
                        int i = lvi.Index;
                        if (i >= 0 && i < eui.euib.QeShowing.ResponseList.Count)
                        {
                            if (rcSelected == null)
                            {
                                rcSelected = new ResponseCollection();
                                lviResponseSelected = listViewQuestionResponsesFull.Items[i];
                            }
                            rcSelected.Add(eui.euib.QeShowing.ResponseList[i]);
                            r++;
                            if (setFocus)
                            {
                                if (i > indexResponseWithFocus)
                                    indexResponseWithFocus = i;
                            }
                        }
                    }
                }
                // Focus is set before the highlight, because SetResponseFocusHighlight reads
                // indexResponseWithFocus and compares it with the row it last highlighted.
                if (setFocus)
                {
                    SetResponseFocus(ensureVisible);
                    SetResponseFocusHighlight();
                }
                //
                if (r == 1)
                    eui.euib.ResponseActive = rcSelected[0];
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The flag is restored before the tool setters run, so they run with the caller's
            // InEntryShow value.
            eui.euib.InEntryShow = b;
            QuestionToolResponseInputSet();
            QuestionToolResponseAnalysisSet();
            // The count is 0 when the question has no list-based responses, or when an error came
            // before the first count.
            return r;
        }
        #endregion
        #region other functions --------------------------------------------------------------

        /// <summary>
        /// Given a response in the list displayed, +/- move to it.
        /// </summary>
        /// <param name="responseNeeded"></param>
        /// <returns></returns>
        internal Boolean MoveToResponse(QuestionResponse responseNeeded)
        {
            // Returns false, changing nothing, when the response's index is already the focused
            // one.
            try
            {
                Int32 i = eui.euib.QeShowing.ResponseFindIndexOf(responseNeeded);
                if (i != indexResponseWithFocus)
                {
                    rcSelected = new ResponseCollection();
                    rcSelected.Add(responseNeeded);
                    eui.euib.ResponseActive = responseNeeded;
                    indexResponseWithFocus = i;
                    // Both list views are indexed by the same position as ResponseList. If the
                    // index is outside either list, Items throws and the catch returns false, but
                    // the fields assigned before that keep their new values.
                    lviResponseSelected = listViewQuestionResponsesFull.Items[indexResponseWithFocus];
                    lviResponseSelectedFront = listViewQuestionResponses.Items[indexResponseWithFocus];
                    QuestionToolResponseInputSet();
                    QuestionToolResponseAnalysisSet();
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Focus the response with focus in the full view, or the last item there
        /// </summary>
        /// <param name="ensureVisible"></param>
        private void SetResponseFocus(Boolean ensureVisible)
        {
            try
            {
                // Focus falls back to the last row when the focus index is not valid. For example,
                // with 6 rows and focus -1, row 5 gets focus.
                if (listViewQuestionResponsesFull.Items.Count > 0)
                {
                    Int32 i = listViewQuestionResponsesFull.Items.Count - 1;
                    // The focus index is checked against ResponseList.Count, not against the
                    // number of rows.
                    if (eui.euib.QeShowing.ResponseList != null)
                        if (indexResponseWithFocus >= 0 && indexResponseWithFocus < eui.euib.QeShowing.ResponseList.Count)
                            i = indexResponseWithFocus;
                    listViewQuestionResponsesFull.Items[i].Focused = true;
                    if (ensureVisible)
                        listViewQuestionResponsesFull.EnsureVisible(i);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Highlight the focused response
        /// </summary>
        private void SetResponseFocusHighlight()
        {
            // Moves the highlight from the row last highlighted (indexResponseWithFocusDisplay) to
            // the focused row, and does nothing when the two indexes are already equal.
            Boolean b = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            //
            try
            {
                Int32 j = listViewQuestionResponsesFull.Items.Count;
                if (j > 0 && indexResponseWithFocus != indexResponseWithFocusDisplay)
                {
                    ListViewItem lvi = null;
                    // The old highlight is cleared from the stored row, or from the last row when
                    // the stored index is out of range (-1 records that the last row was
                    // highlighted as a fallback).
                    if (indexResponseWithFocusDisplay >= 0 && indexResponseWithFocusDisplay < j)
                        lvi = listViewQuestionResponsesFull.Items[indexResponseWithFocusDisplay];
                    else
                        lvi = listViewQuestionResponsesFull.Items[j - 1];
                    if (lvi != null)
                    {
                        lvi.UseItemStyleForSubItems = false;
                        lvi.BackColor = listViewQuestionResponsesFull.BackColor;
                        foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
                        {
                            lvsi.BackColor = listViewQuestionResponsesFull.BackColor;
                        }
                    }
                    //
                    lvi = null;
                    // For example, with 4 rows, focus -1 and display 2, row 2 is cleared, row 3 is
                    // highlighted and display becomes -1. A later call with focus still -1 then
                    // does nothing.
                    if (indexResponseWithFocus >= 0 && indexResponseWithFocus < j)
                    {
                        lvi = listViewQuestionResponsesFull.Items[indexResponseWithFocus];
                        indexResponseWithFocusDisplay = indexResponseWithFocus;
                    }
                    else
                    {
                        lvi = listViewQuestionResponsesFull.Items[j - 1];
                        indexResponseWithFocusDisplay = -1;
                    }
                    if (lvi != null)
                    {
                        lvi.UseItemStyleForSubItems = false;
                        lvi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
                        foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
                        {
                            lvsi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            eui.euib.InEntryShow = b;
        }
        #endregion
        #region responses add or insert or edit

        /// <summary>
        /// Add blocks of responses.
        /// Call up another window
        /// Put these into 'this'
        /// </summary>
        /// <param name="TextToUse">
        /// If 'null' or empty - merely add from scratch
        /// If some text - use this one in the add screen
        /// </param>
        /// <returns></returns>
        internal Boolean ResponsesAdd(String TextToUse)
        {
            // The responses tab is shown first so the user sees the list being changed.
            try
            {
                tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
                // i and j start from the question's location and 0, then take the location and
                // code of the responses up to and including the focused one. With focus 2 the
                // values come from response 2. With focus 0 or -1 the break never triggers, so
                // they come from the last response.
                Int32 i = eui.euib.QeShowing.DataLocation;
                Int32 j = 0;
                if (eui.euib.QeShowing.ResponseList != null)
                {
                    for (Int32 x = 0; x < eui.euib.QeShowing.ResponseList.Count; x++)
                    {
                        QuestionResponse qr = (QuestionResponse)eui.euib.QeShowing.ResponseList[x];
                        //
                        i = qr.DataLocationGet(eui.euib.QeShowing.DataLocation);
                        j = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
                        if (indexResponseWithFocus > 0 && x >= indexResponseWithFocus)
                            break;
                    }
                }
                Int32 k = -1;
                Boolean b = false;
                // New responses go after the focused row only when it is not the last row. For
                // example, with 5 rows, focus 2 gives k = 3, while focus 4 appends. Otherwise
                // ResponseListMake is called and the responses are appended.
                if (indexResponseWithFocus >= 0 && indexResponseWithFocus < listViewQuestionResponsesFull.Items.Count - 1)
                {
                    k = indexResponseWithFocus + 1;
                    b = true;
                }
                else
                    eui.euib.QeShowing.ResponseListMake();
                // When inserting and InsertInListOK returns false, nothing is added and false is
                // returned.
                if (b && !InsertInListOK())
                    return false;
                // When appending, k is the current count, which is passed to the add form.
                if (k < 0)
                    k = eui.euib.QeShowing.ResponseList.Count;
                FormResponsesAdd frm = new FormResponsesAdd(mainClass, k);
                // Non-empty text prefills the add form; null or "" leaves it empty.
                if (TextToUse != null && TextToUse.Length > 0)
                    frm.richTextBoxResponsesAdd.Text = TextToUse;
                // Nothing changes unless the dialog returns OK. EntryUpdateQuestion runs before
                // the list is modified.
                if (DialogResult.OK == frm.ShowDialog())
                {
                    EntryUpdateQuestion(EntryParts.Responses, null);
                    //
                    rcSelected = new ResponseCollection();
                    // Each line of the form's text becomes one response. Blank lines are skipped
                    // unless the add-empty box is checked, and then they become a response with
                    // null Text.
                    foreach (String s in frm.richTextBoxResponsesAdd.Lines)
                    {
                        String s2 = s;
                        Double d = Double.NaN;
                        Boolean bb = false;
                        if (s2.Trim().Length == 0)
                        {
                            if (!frm.checkBoxAddResponsesEmpty.Checked)
                                continue;
                            s2 = null;
                        }
                        else if (frm.checkBoxScoreAtEnd.Checked)
                        {
                            // Split(null) splits on whitespace, and the last token is tried as a
                            // number in the current culture. "Very good 5" becomes text "Very
                            // good" with score 5, a line of just "5" becomes text "" with score 5,
                            // and a trailing space leaves an empty last token, so no score is
                            // taken.
                            String[] ss = s2.Split(null);
                            String sss = ss[ss.Length - 1];
                            try
                            {
                                Double g;
                                if (Double.TryParse(sss, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out g))
                                {
                                    d = g;
                                    bb = true;
                                    Int32 l = s2.Length - sss.Length;
                                    s2 = s2.Substring(0, l).Trim();
                                }
                            }
                            catch
                            {
                            }
                        }
                        QuestionResponse qr = new QuestionResponse { Text = s2 };
                        if (bb)
                            qr.Score = d;
                        //
                        if (eui.euib.QeShowing.IndividualLocations)
                        {
                            // i and j are passed by ref, so the values NextFreeDataCode leaves in
                            // them become the start for the next line.
                            Pdp.NextFreeDataCode(eui.euib.QeShowing, ref i, ref j);
                            qr.DataLocationSet(eui.euib.QeShowing.DataLocation, i);
                            qr.SetDataCodeAsIntBase1(Pdp.DataCodeOrder, j);
                        }
                        //
                        if (b)
                            eui.euib.QeShowing.ResponseList.Insert(k++, qr);
                        else
                            eui.euib.QeShowing.ResponseList.Add(qr);
                        rcSelected.Add(qr);
                    }
                    // k was advanced past each inserted line. For example, two lines inserted at 3
                    // leave k = 5, so focus moves to the row that now follows the new block; when
                    // appending, focus goes to the last row.
                    if (b)
                        indexResponseWithFocus = k;
                    else
                        indexResponseWithFocus = eui.euib.QeShowing.ResponseList.Count - 1;
                    //
                    ResponsesTidy();
                    // The order is tidy, then redisplay, then focus and mark the entry changed, so
                    // focus is set on the refreshed rows.
                    EntryUpdateShowQuestion(EntryParts.Responses, true, false);
                    SetResponseFocus(true);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                }
                else
                    return false;
            }
            catch (Exception exc)
            {
                // Errors are shown with the request banner and reported as false.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Insert single responses.
        /// Put this into 'this'
        /// </summary>
        /// <param name="ifBefore"></param>
        /// <returns></returns>
        internal Boolean ResponseInsert(Boolean ifBefore)
        {
            try
            {
                tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
                // i and j are seeded only when the question uses individual locations. Inserting
                // before focus 3 scans responses 0 to 2, so the values come from response 2, while
                // inserting after scans 0 to 3. With no focus, the last response is used.
                Int32 i = eui.euib.QeShowing.DataLocation;
                Int32 j = 0;
                if (eui.euib.QeShowing.ResponseList != null)
                {
                    //if there is no set it starts as 0 anyway....
                    if (eui.euib.QeShowing.IndividualLocations)
                    {
                        for (Int32 x = 0; x < eui.euib.QeShowing.ResponseList.Count; x++)
                        {
                            if (indexResponseWithFocus >= 0)
                                if (ifBefore)
                                {
                                    if (x >= indexResponseWithFocus)
                                        break;
                                }
                                else
                                {
                                    if (x > indexResponseWithFocus)
                                        break;
                                }
                            QuestionResponse qr = (QuestionResponse)eui.euib.QeShowing.ResponseList[x];
                            //
                            i = qr.DataLocationGet(eui.euib.QeShowing.DataLocation);
                            j = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
                        }
                    }
                }
                else
                    eui.euib.QeShowing.ResponseListMake();
                //
                Int32 k = -1;
                // With a focus, the new response goes at the focus position, or one after it when
                // inserting after.
                if (indexResponseWithFocus >= 0)
                {
                    k = indexResponseWithFocus;
                    if (!ifBefore)
                        k++;
                }
                Boolean b = false;
                // It is an insertion only when k falls within the existing rows. For example, with
                // 5 rows, inserting after focus 4 gives k = 5, which appends.
                if (k >= 0 && k < listViewQuestionResponsesFull.Items.Count)
                    b = true;
                if (b && !InsertInListOK())
                    return false;
                // The question is updated before the list changes, as in ResponsesAdd.
                EntryUpdateQuestion(EntryParts.Responses, null);
                rcSelected = new ResponseCollection();
                // A single blank response is created; it gets a location and code only under
                // individual locations.
                QuestionResponse qr2 = new QuestionResponse();
                if (eui.euib.QeShowing.IndividualLocations)
                {
                    Pdp.NextFreeDataCode(eui.euib.QeShowing, ref i, ref j);
                    qr2.DataLocationSet(eui.euib.QeShowing.DataLocation, i);
                    qr2.SetDataCodeAsIntBase1(Pdp.DataCodeOrder, j);
                }
                if (b)
                {
                    eui.euib.QeShowing.ResponseList.Insert(k, qr2);
                    indexResponseWithFocus = k;
                }
                else
                {
                    eui.euib.QeShowing.ResponseList.Add(qr2);
                    indexResponseWithFocus = eui.euib.QeShowing.ResponseList.Count - 1;
                }
                rcSelected.Add(qr2);
                ResponsesTidy();
                EntryUpdateShowQuestion(EntryParts.Responses, true, false);
                SetResponseFocus(true);
                // The text box gets keyboard focus so the new response's text can be typed
                // straight away.
                textBoxResponseText.Focus();
                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion
    }
}
