/*
 * Wires the Edit menu, Insert menu and context-menu items of the Companion form to helper methods,
 * and implements the edit actions that work on the selected entries of pdMain.Pdp. Most handlers
 * forward to an Edit*, Entry* or Insert* method. Each Edit* wrapper catches any exception and
 * reports it in a message box, so a failed action never escapes the click handler. Several actions
 * first return when LicensedNumber(…) is false, when HasNoEntries() is true, or when
 * SetSelectedList(true) reports no selected entries, and only then open a dialog or owned form.
 * EditMultiToSingles rewrites the project directly: it replaces each usable Multi question with
 * Single question copies followed by a variable, then refreshes data locations, the selection and
 * the project-changed state.
 */
using System;
using System.Windows.Forms;
using HandleOpenXML;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System.Text;
namespace VeldaTro.Britenix.Program
{
    public partial class Companion : System.Windows.Forms.Form
    {
        #region Entry Menu Edit Items
        /// <summary>
        /// Each Edit menu handler only forwards to a helper, so the menu item and its context-menu
        /// twin further down behave identically.
        /// </summary>
        private void menuEditCut_Click(object sender, EventArgs e)
        {
            EditCut();
        }
        private void menuEditCopy_Click(object sender, EventArgs e)
        {
            EditCopy();
        }
        private void menuEditPaste_Click(object sender, EventArgs e)
        {
            // false is passed as ifBefore here; the matching "Before" handlers below call the same
            // helper with true.
            EditPaste(false);
        }
        private void menuEditPasteSpecial_Click(object sender, EventArgs e)
        {
            EditPasteSpecial(false);
        }
        private void menuEditPasteVariable_Click(object sender, EventArgs e)
        {
            EditPasteVariable(false);
        }
        private void menuEditPasteCombined_Click(object sender, EventArgs e)
        {
            EditPasteCombine(false);
        }
        private void menuEditPasteBefore_Click(object sender, EventArgs e)
        {
            EditPaste(true);
        }
        private void menuEditPasteSpecialBefore_Click(object sender, EventArgs e)
        {
            EditPasteSpecial(true);
        }
        private void menuEditPasteVariableBefore_Click(object sender, EventArgs e)
        {
            EditPasteVariable(true);
        }
        private void menuEditPasteCombineBefore_Click(object sender, EventArgs e)
        {
            EditPasteCombine(true);
        }
        private void menuEditDelete_Click(object sender, EventArgs e)
        {
            EditDelete();
        }
        private void menuEditUpdate_Click(object sender, EventArgs e)
        {
            EditUpdate();
        }
        private void menuEditMoveUp_Click(object sender, EventArgs e)
        {
            EntryMoveUp();
        }
        private void menuEditMoveDown_Click(object sender, EventArgs e)
        {
            EntryMoveDown();
        }
        private void menuEditToTop_Click(object sender, EventArgs e)
        {
            EntryMoveToTop();
        }
        private void menuEditToBottom_Click(object sender, EventArgs e)
        {
            EntryMoveToBottom();
        }
        private void menuEditRename_Click(object sender, EventArgs e)
        {
            EditRename();
        }
        private void menuItemEditConvertVtoQ_Click(object sender, EventArgs e)
        {
            EntryConvertVtoQ();
        }
        private void menuEditSelectAll_Click(object sender, EventArgs e)
        {
            // inEntryList is held true for the whole selection loop and the status update, and is
            // cleared only after focus returns to the list.
            inEntryList = true;
            // BeginUpdate and EndUpdate suspend repainting, so selecting every item causes one
            // redraw instead of one per item.
            listViewEntries.BeginUpdate();
            foreach (ListViewItem lvi in listViewEntries.Items)
            {
                lvi.Selected = true;
            }
            listViewEntries.EndUpdate();
            // The count of all project entries is passed here, because after the loop every list
            // item is selected.
            SetHighlightedInEntryList(pdMain.Pdp.Entries.Count, false, false);
            SelectedToStatus();
            listViewEntries.Focus();
            inEntryList = false;
        }
        private void menuEditSelectChoose_Click(object sender, System.EventArgs e)
        {
            EditSelectChoose();
        }
        private void menuEditTextReplace_Click(object sender, System.EventArgs e)
        {
            EditTextReplace();
        }
        private void menuEditBlockResponses_Click(object sender, EventArgs e)
        {
            EditBlockResponses();
        }
        private void menuEditMultiToSingles_Click(object sender, EventArgs e)
        {
            EditMultiToSingles();
        }
        private void menuEditBlockFilters_Click(object sender, EventArgs e)
        {
            EditBlockFilters();
        }
        private void menuEditRandomize_Click(object sender, EventArgs e)
        {
            EditRandomize();
        }
        private void menuEditGroup_Click(object sender, EventArgs e)
        {
            EditGroup();
        }
        private void menuEditHideGroups_Click(object sender, EventArgs e)
        {
            EditHideGroups();
        }
        private void menuEditRemoveReferences_Click(object sender, System.EventArgs e)
        {
            EditRemoveReferences();
        }
        private void menuItemEditAddMarkers_Click(object sender, System.EventArgs e)
        {
            EditAddIdentifiers();
        }
        #endregion
        #region Entry Menu Insert Items
        /// <summary>
        /// The first argument of InsertQuestion is the same before/after choice as in paste; "From
        /// Text" is the only caller passing true for the second argument.
        /// </summary>
        private void menuInsertQuestion_Click(object sender, EventArgs e)
        {
            InsertQuestion(false, false);
        }
        private void menuInsertQuestionBefore_Click(object sender, EventArgs e)
        {
            InsertQuestion(true, false);
        }
        private void menuInsertFromText_Click(object sender, EventArgs e)
        {
            InsertQuestion(true, true);
        }
        private void menuInsertFilter_Click(object sender, EventArgs e)
        {
            InsertFilter();
        }
        private void menuItemInsertCreateFilters_Click(object sender, EventArgs e)
        {
            CreateFilters();
        }
        private void menuInsertVariable_Click(object sender, EventArgs e)
        {
            InsertVariable();
        }
        private void menuItemInsertGrid_Click(object sender, EventArgs e)
        {
            MakeGridVariables();
        }
        #endregion
        #region Context Menu
        /// <summary>
        /// The context menu reuses the main-menu helpers, so its actions share their checks and
        /// error handling.
        /// </summary>
        private void menuContextView_Click(object sender, EventArgs e)
        {
            EditView();
        }

        private void menuContextUpdate_Click(object sender, EventArgs e)
        {
            EditUpdate();
        }
        private void menuContextCut_Click(object sender, EventArgs e)
        {
            EditCut();
        }
        private void menuContextCopy_Click(object sender, EventArgs e)
        {
            EditCopy();
        }
        private void menuContextPaste_Click(object sender, EventArgs e)
        {
            EditPaste(false);
        }
        private void menuContextPasteSpecial_Click(object sender, EventArgs e)
        {
            EditPasteSpecial(false);
        }
        private void menuContextPasteVariables_Click(object sender, EventArgs e)
        {
            EditPasteVariable(false);
        }
        private void menuContextPasteCombine_Click(object sender, EventArgs e)
        {
            EditPasteCombine(false);
        }
        private void menuContextPasteBefore_Click(object sender, EventArgs e)
        {
            EditPaste(true);
        }
        private void menuContextDelete_Click(object sender, EventArgs e)
        {
            EditDelete();
        }
        private void menuContextRename_Click(object sender, EventArgs e)
        {
            EditRename();
        }
        private void menuContextQuestion_Click(object sender, EventArgs e)
        {
            InsertQuestion(false, false);
        }
        private void menuContextFilter_Click(object sender, EventArgs e)
        {
            InsertFilter();
        }
        private void menuContextVariable_Click(object sender, EventArgs e)
        {
            InsertVariable();
        }
        #endregion
               
        /// <summary>
        /// The delete runs only when EntryCopy returns true, so entries are not removed if the copy
        /// step did not succeed; EntryDelete gets true here, whereas a plain delete passes false.
        /// </summary>
        private void EditCut()
        {
            try
            {
                if (EntryCopy())
                {
                    EntryDelete(true);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either the copy or the delete end up here as a hand-icon box
                // titled with INF_Banner_Request; every wrapper below uses the same pattern.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditCopy()
        {
            try
            {
                EntryCopy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// ifBefore is passed through unchanged; the menu handlers choose true or false.
        /// </summary>
        private void EditPaste(bool ifBefore)
        {
            try
            {
                EntryPaste(ifBefore);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditPasteSpecial(bool ifBefore)
        {
            try
            {
                EntryPasteSpecial(ifBefore);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        // Paste as variables
        private void EditPasteVariable(bool ifBefore)
        {
            try
            {
                EntryPasteAsVariables(ifBefore);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        // Combine
        private void EditPasteCombine(bool ifBefore)
        {
            try
            {
                EntryPasteCombine(ifBefore);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditView()
        {
            try
            {
                EntryView();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditUpdate()
        {
            try
            {
                EntryUpdate(false, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditDelete()
        {
            try
            {
                EntryDelete(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditRename()
        {
            try
            {
                EntryRename();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// escMain is created on first use and then kept, so the dialog opens with the criteria
        /// from the previous successful run.
        /// </summary>
        private void EditSelectChoose()
        {
            try
            {
                if (HasNoEntries()) { return; }
                if (escMain == null)
                {
                    escMain = new EntrySelectionCriteria();
                }
                // The dialog receives the current criteria object; only an OK result copies its
                // esc back, and Cancel leaves escMain, the selection and the list untouched.
                FormEntrySelect feSelect = new FormEntrySelect(this, pdMain, escMain);
                if (feSelect.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    escMain = feSelect.esc;
                    // The selection list is rebuilt first, the new criteria are applied to
                    // pdMain.Pdp, and EntryList then redraws with the result.
                    SetSelectedList(false);
                    escMain.ChangeSelectedList(pdMain.Pdp);
                    EntryList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditTextReplace()
        {
            // The license check runs before the try block, and when it fails the method returns
            // before the entry and selection checks.
            if (!LicensedNumber(3036)) { return; }
            try
            {
                if (HasNoEntries()) { return; }
                // SetSelectedList(true) returns how many entries are selected; zero or fewer ends
                // the action silently.
                int count = SetSelectedList(true);
                if (count <= 0) { return; }
                FormTextReplace ftr = new FormTextReplace(this, pdMain, briText);
                // The form is owned by this one and shown modeless, so Show returns at once and
                // the user can keep working in the main window.
                AddOwnedForm(ftr);
                ftr.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditBlockResponses()
        {
            if (!LicensedNumber(3007)) { return; }
            try
            {
                if (HasNoEntries()) { return; }
                int count = SetSelectedList(true);
                if (count <= 0) { return; }
                FormBlockResponses fbr = new FormBlockResponses(this, pdMain);
                // Unlike text replace and block filters, this form is modal: the method waits here
                // until it closes.
                fbr.ShowDialog();
             }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// The checks for entries and selection run outside the try block. After that, the method
        /// makes two counting passes over the selected list, asks for a mode and for confirmation,
        /// and then makes a final conversion pass.
        /// </summary>
        void EditMultiToSingles()
        {
            if (HasNoEntries()) { return; }
            int count = SetSelectedList(true);
            if (count <= 0) { return; }
            // Shared by both counting passes, so only the first unusable question is reported and
            // later ones are skipped without a message.
            bool outputWarnOnce = false;
            int changes = 0;
            int numberProcessable = 0;
            // Collects messages from CheckBuildFilter for each variable response; the log form is
            // shown at the end only if something was written.
            EntryLog log = new EntryLog("", "");
            try
            {
                bool perResponse = false;
                // First pass: counts Question entries that are Multi and have non-zero DataWidth
                // and DataRepeats; other entry types are ignored.
                for (int i = pdMain.Pdp.EntryListInfoSelected.Count - 1; i >= 0; i--)
                {
                    Entry e1 = pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
                    if (e1.EntryType == EntryTypes.Question)
                    {
                        if (e1.AnswerType == AnswerType.Multi)
                        {
                            QuestionEntry qe1 = (QuestionEntry)e1;
                            if ((qe1.DataWidth == 0) || (qe1.DataRepeats == 0))
                            {
                                if (!outputWarnOnce)
                                {
                                    MessageBox.Show(AllTexts.ERR_Entry_Unusable + " $" + qe1.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    outputWarnOnce = true;
                                }
                                continue;
                            }
                            numberProcessable++;
                        }
                    }
                }
                if (numberProcessable > 0)
                {
                    // Yes chooses one single per response, No keeps per-instance mode and the
                    // count from the first pass, and Cancel aborts. Button2 (No) is the default.
                    DialogResult ret = MessageBox.Show(AllTexts.QUE_Entry_PerResponse, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (ret == DialogResult.Cancel) { return; }
                    if (ret == System.Windows.Forms.DialogResult.Yes)
                    {
                        perResponse = true;
                        // Recount for per-response mode: a question also needs at least one
                        // response that is not PrintOnly and has non-whitespace text. For example,
                        // responses "Red", "  " and a PrintOnly "Heading" give respNonBlank = 1.
                        numberProcessable = 0;
                        for (int i = pdMain.Pdp.EntryListInfoSelected.Count - 1; i >= 0; i--)
                        {
                            Entry e1 = pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
                            if (e1.EntryType == EntryTypes.Question)
                            {
                                QuestionEntry q1 = (QuestionEntry)e1;
                                if (q1.AnswerType == AnswerType.Multi)
                                {
                                    if ((q1.DataWidth == 0) || (q1.DataRepeats == 0))
                                    {
                                        continue;
                                    }
                                    int respNonBlank = 0;
                                    foreach (QuestionResponse qr in q1.ResponseList)
                                    {
                                        if ((!qr.PrintOnly) && (!string.IsNullOrWhiteSpace(qr.Text)))
                                        {
                                            respNonBlank++;
                                        }
                                    }
                                    if (respNonBlank <= 0)
                                    {
                                        // A question with no usable responses is warned about only
                                        // if no warning has appeared yet; it is skipped either
                                        // way.
                                        if (outputWarnOnce) { continue; }
                                        MessageBox.Show(AllTexts.ERR_Entry_Unusable + " $" + q1.Name , AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        outputWarnOnce = true;
                                        continue;
                                    }
                                    numberProcessable++;
                                }
                            }
                        }
                    }
                }
                // Reached when neither pass found a convertible question, for example when every
                // selected Multi has DataWidth 0.
                if (numberProcessable <= 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // The user must confirm that the change cannot be undone; any answer other than
                // Yes ends the method before anything is modified.
                DialogResult yesno = MessageBox.Show(AllTexts.QUE_Ask_NoUndo, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (yesno != System.Windows.Forms.DialogResult.Yes) { return; }

                // The conversion pass re-applies the same filters, because the counting passes
                // only counted and did not record which entries qualified.
                for (int i = pdMain.Pdp.EntryListInfoSelected.Count - 1; i >= 0; i--)
                {
                    EntryListInfo eli = pdMain.Pdp.EntryListInfoSelected[i];
                    Entry ent1 = eli.EntryGet;
                    if (ent1.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry qeFrom = (QuestionEntry)ent1;
                        if (qeFrom.AnswerType != AnswerType.Multi) { continue; }
                        if ((qeFrom.DataWidth == 0) || (qeFrom.DataRepeats == 0)) { continue; }
                        if (perResponse)
                        {
                            int respNonBlank = 0;
                            foreach (QuestionResponse qr in qeFrom.ResponseList)
                            {
                                if ((!qr.PrintOnly) && (!string.IsNullOrWhiteSpace(qr.Text)))
                                {
                                    respNonBlank++;
                                }
                            }
                            // More usable responses than DataRepeats: the user decides for each
                            // such question, and No skips only that question.
                            if (respNonBlank > qeFrom.DataRepeats)
                            {
                                if (MessageBox.Show(AllTexts.ERR_Data_RespTooMany + " $" + qeFrom.Name + " " + AllTexts.QUE_Ask_Proceed, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    // proceed
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            // A question with no usable responses is skipped silently here, since
                            // any warning was already given while counting.
                            if (respNonBlank <= 0) { continue; }
                        }

                        // Finds the question's current base-1 position, using LastKnownBase1 as a
                        // hint; a result of 0 or less skips the question without counting it as a
                        // change.
                        int kb1now = pdMain.Pdp.EntryFindEntryBase1(qeFrom, eli.LastKnownBase1);
                        if (kb1now <= 0) { continue; }          // not found - should not be possible
                        int atKb1 = kb1now;
                        changes++;
                        // Location and width are read before removal; each new single takes the
                        // next slot. For example, DataLocation 10 and width 2 with three singles
                        // give locations 10, 12 and 14.
                        int location = qeFrom.DataLocation;
                        int width = qeFrom.DataWidth;
                        // The multi question is removed first, so inserting at atKb1 - 1 (the
                        // base-1 position turned into InsertEntry's index) puts the first single
                        // exactly where the multi stood. Each increment of atKb1 keeps the singles
                        // in order.
                        pdMain.Pdp.RemoveEntryBase1(kb1now);
                        // Holds the number suffix of each single created, in creation order, for
                        // building the variable's expressions later.
                        int[] responseNumberUsed = null;
                        int howMany = 0;
                        if (perResponse)
                        {
                            // First count the usable responses to size the array, then walk the
                            // list again to fill it and create the singles.
                            foreach (QuestionResponse qr in qeFrom.ResponseList)
                            {
                                if ((!qr.PrintOnly) && (!string.IsNullOrWhiteSpace(qr.Text)))
                                {
                                    howMany++;
                                }
                            }
                            responseNumberUsed = new int[howMany];
                            howMany = 0;
                            foreach (QuestionResponse qr in qeFrom.ResponseList)
                            {
                                if ((!qr.PrintOnly) && (!string.IsNullOrWhiteSpace(qr.Text)))
                                {
                                    responseNumberUsed[howMany++] = qr.ResponseNumber;

                                    // Each single is a clone of the multi renamed with a
                                    // response-number suffix, with responses numbered 1 and 3 on
                                    // question Q giving Q_1 and Q_3. It is set to Single, with its
                                    // own DataLocation and DataRepeats 0.
                                    QuestionEntry qeSingle = (QuestionEntry)qeFrom.Clone();
                                    qeSingle.Name = qeFrom.Name + "_" + qr.ResponseNumber.ToString();
                                    qeSingle.AnswerType = AnswerType.Single;
                                    qeSingle.DataLocation = location;
                                    qeSingle.DataRepeats = 0;
                                    location += width;
                                    pdMain.Pdp.InsertEntry(atKb1 - 1, qeSingle);
                                    pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(atKb1, qeSingle);
                                    atKb1++;
                                }
                            }
                        }
                        else
                        { // per instance
                            // Per-instance mode ignores the responses and makes one single per
                            // repeat, numbered from 1, so DataRepeats 3 gives Q_1, Q_2 and Q_3.
                            responseNumberUsed = new int[qeFrom.DataRepeats];
                            for (int j = 0; j < qeFrom.DataRepeats; j++)
                            {
                                responseNumberUsed[j] = (j + 1);
                                QuestionEntry qeSingle = (QuestionEntry)qeFrom.Clone();
                                qeSingle.Name = qeFrom.Name + "_" + (j + 1).ToString();
                                qeSingle.AnswerType = AnswerType.Single;
                                qeSingle.DataLocation = location;
                                qeSingle.DataRepeats = 0;
                                location += width;
                                pdMain.Pdp.InsertEntry(atKb1 - 1, qeSingle);
                                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(atKb1, qeSingle);
                                atKb1++;
                            }
                        }
                        // the single questions now stand where the multi question was
                        // make the replacement variable
                        VariableEntry veSingle = pdMain.Pdp.MakeVariableFrom(qeFrom, false, false);
                        // The variable is built from the removed multi question and takes its
                        // name, so that name stays in the project, now on the variable placed
                        // after the singles.
                        veSingle.Name = ent1.Name;

                        // build dtc

                        foreach (VariableResponse vr in veSingle.ResponseList)
                        {
                            // One expression is built per variable response, joining a term for
                            // each single with '+'. For singles Q_1 and Q_2 and response number 4,
                            // the text is "$Q_1/4+$Q_2/4".
                            StringBuilder sb = new StringBuilder();
                            foreach (int respNum in responseNumberUsed)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append('+');
                                }
                                sb.Append('$' + qeFrom.Name + "_" + respNum.ToString() + '/' + vr.ResponseNumber.ToString());
                            }
                            vr.dtc = new DefTestCollection(sb.ToString());
                            // The expression is checked against the project with the singles
                            // already inserted; any messages go into log rather than stopping the
                            // loop.
                            CheckFilterClass.CheckBuildFilter(log, pdMain.Pdp, vr.dtc);
                        }

                        // The variable goes directly after the last single, and it is also added
                        // to the selection like the singles.
                        pdMain.Pdp.InsertEntry(atKb1 - 1, veSingle);
                        pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(atKb1, veSingle);
                        atKb1++;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Reached after the conversion loop or after a caught exception; the earlier returns
            // inside the try block skip this summary and the refresh below.
            if (changes > 0)
            {
                MessageBox.Show(changes.ToString() + " " + AllTexts.INF_Changes_Entries, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (log.HasContents)
            {
                // The log form is modeless and owned by this form, so it stays open next to the
                // main window.
                FormLog flog = new FormLog(this, log, null);
                AddOwnedForm(flog);
                flog.Show();
            }
            // The location list, the selection and the project changed flag are refreshed even
            // when nothing was converted or an exception was caught.
            pdMain.Pdp.DataLocs.DataLocsChanged();
            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }
        void EditRandomize()
        {
            try
            {
                // Here the license check sits inside the try block. RemindSortedOK(true) must also
                // return true before the form is opened.
                if (!LicensedNumber(3034)) { return; }
                if (!RemindSortedOK(true)) { return; }
                FormRandomizeQuestions frq = new FormRandomizeQuestions(this, pdMain);
                AddOwnedForm(frq);
                frq.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private void EditBlockFilters()
        {
            if (!LicensedNumber(3049)) { return; }
            try
            {
                if (HasNoEntries()) { return; }
                int count = SetSelectedList(true);
                if (count <= 0) { return; }
                // Opened modeless as an owned form, after the same license, entry and selection
                // checks as the other block actions.
                FormBlockFilters fbf = new FormBlockFilters(this, pdMain);
                AddOwnedForm(fbf);
                fbf.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        void EditGroup()
        {
            try
            {
                // No license, entry or selection check is made before the group form opens.
                FormGroupEntries fge = new FormGroupEntries(this, pdMain);
                AddOwnedForm(fge);
                fge.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        void EditHideGroups()
        {
            try
            {
                if (HasNoEntries()) { return; }
                // A WPF window opened from this WinForms form; it receives the project, psMain and
                // the project's egc.
                WpfHideGroups whg = new WpfHideGroups(pdMain.Pdp, psMain, pdMain.Pdp.egc);
                System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(whg);
                // WindowInteropHelper sets this form's window handle as the WPF window's owner, so
                // the modal dialog stays tied to this form.
                wih.Owner = this.Handle;
                bool? ret = whg.ShowDialog();
                // ShowDialog returns bool?; only true marks the project as changed, while false or
                // null leaves it unchanged.
                if (ret == true)
                {
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
