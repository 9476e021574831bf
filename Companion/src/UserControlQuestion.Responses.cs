/*
 * Holds the response-list commands of the question editor: reserving a number of responses,
 * selecting all, copying, deleting, pasting whole responses or only their text, moving selected
 * responses up or down, and selecting the first or previous one. Most commands first call
 * GetResponsesSelected, which fills the shared rcSelected collection from the list view, and call
 * EntryUpdateQuestion before changing QeShowing.ResponseList. Commands that change the list then
 * call ResponsesTidy and EntryUpdateShowQuestion, in that order, and report the change through
 * CompanionTools.EntryHasBeenChanged. Index-based commands rely on list view rows lining up one to
 * one with ResponseList positions, and indexResponseWithFocus is shared state between them.
 */
using System;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// Grows or shrinks the response list to the count the user enters (1 to 30000). A trailing
        /// RejectSupplemental response is kept out of that count and is put back at the end
        /// afterwards. Growing appends blank responses and leaves only the new ones in rcSelected.
        /// Shrinking removes only responses from the end that have no text, so the list can end up
        /// longer than asked.
        /// </summary>
        internal void ResponsesReserve()
        {
            // Brings the responses tab to the front before the dialog opens.
            this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);

            FormResponsesReserve formresponsesreserve = new FormResponsesReserve(this.mainClass);
            int quantity;

            // ValueFromTextBox must succeed before quantity is used, and short-circuit evaluation
            // makes sure of that; nothing happens on Cancel or on a value that will not parse.
            if ((formresponsesreserve.ShowDialog() == DialogResult.OK) && (CompanionTools.ValueFromTextBox(this.mainClass.psMain, formresponsesreserve.textBoxReserve, true, 1, 30000, out quantity, false)) && (quantity > 0))
            {
                this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);

                // The removal, growth and re-append steps below all need a list object to work on.
                if (this.eui.euib.QeShowing.ResponseList == null)
                {
                    this.eui.euib.QeShowing.ResponseListMake();
                }

                // These two carry a trailing RejectSupplemental response across the resize so it
                // stays last and does not count toward quantity.
                bool retainSupplementalReject = false;
                QuestionResponse qr = null;

                try
                {
                    // Only the last response is checked. If reading it throws, the empty catch
                    // leaves retainSupplementalReject false and the list as it was.
                    if (this.eui.euib.QeShowing.ResponseList.Count > 0)
                    {
                        qr = (QuestionResponse)this.eui.euib.QeShowing.ResponseList[this.eui.euib.QeShowing.ResponseList.Count - 1];

                        if (qr.RejectSupplemental)
                        {
                            retainSupplementalReject = true;
                            this.eui.euib.QeShowing.ResponseList.RemoveAt(this.eui.euib.QeShowing.ResponseList.Count - 1);
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // With 3 responses and quantity 5, this branch adds 2. With quantity 3 or
                    // less, the else branch trims instead.
                    if (quantity > this.eui.euib.QeShowing.ResponseList.Count)
                    {
                        // Seeds the location and code from which NextFreeDataCode searches. The
                        // scan keeps the values of the last response it reads.
                        int dataLocationTest = this.eui.euib.QeShowing.DataLocation;
                        int dataCodeTest = 0;
                        for (int rit = 0; rit < this.eui.euib.QeShowing.ResponseList.Count; rit++)
                        {
                            QuestionResponse qrTest = (QuestionResponse)this.eui.euib.QeShowing.ResponseList[rit];
                            dataLocationTest = qrTest.DataLocationGet(this.eui.euib.QeShowing.DataLocation);
                            dataCodeTest = qrTest.DataCodeAsIntBase1(this.Pdp.DataCodeOrder);

                            // With a focused response at index 1 or higher, the scan stops after
                            // reading that response, so new codes follow the focused one. With
                            // focus at 0 or -1, the scan reads every response.
                            if ((this.indexResponseWithFocus > 0) && (rit >= this.indexResponseWithFocus))
                            {
                                break;
                            }
                        }

                        // rcSelected is replaced here so that only the newly added responses are
                        // in it.
                        this.rcSelected = new ResponseCollection();
                        // c counts 1-based positions, so it runs from Count + 1 up to quantity.
                        // For example, Count 3 and quantity 5 gives c = 4 and 5.
                        for (int c = this.eui.euib.QeShowing.ResponseList.Count + 1; c <= quantity; c++)
                        {
                            QuestionResponse qrNew = new QuestionResponse();

                            if (this.eui.euib.QeShowing.IndividualLocations)
                            {
                                // dataLocationTest and dataCodeTest are passed by ref, so each new
                                // response starts its search from the values handed to the one
                                // before it.
                                this.Pdp.NextFreeDataCode(this.eui.euib.QeShowing, ref dataLocationTest, ref dataCodeTest);
                                qrNew.DataLocationSet(this.eui.euib.QeShowing.DataLocation, dataLocationTest);
                                qrNew.SetDataCodeAsIntBase1(this.Pdp.DataCodeOrder, dataCodeTest);
                            }

                            qrNew.RefuseInput = formresponsesreserve.checkBoxRefuseNew.Checked;

                            this.eui.euib.QeShowing.ResponseList.Add(qrNew);
                            this.rcSelected.Add(qrNew); //reuse to select new
                        }
                    }
                    else
                    {
                        // Works from the end back to index quantity and stops at the first
                        // response with text. For example, with 6 responses, quantity 4, and text
                        // on index 4, only index 5 is removed, leaving 5.
                        for (int rit = this.eui.euib.QeShowing.ResponseList.Count - 1; rit >= quantity; rit--)
                        {
                            QuestionResponse qrTest = (QuestionResponse)this.eui.euib.QeShowing.ResponseList[rit];
                            if ((qrTest.Text != null) && (qrTest.Text != ""))
                            {
                                break;
                            }
                            this.eui.euib.QeShowing.ResponseList.RemoveAt(rit);
                        }
                    }
                }
                catch (Exception erf)
                {
                    MessageBox.Show(erf.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                try
                {
                    // Re-appending after the resize puts the RejectSupplemental response back in
                    // last place.
                    if (retainSupplementalReject)
                    {
                        this.eui.euib.QeShowing.ResponseList.Add(qr);
                    }
                }
                catch
                {
                }

                this.ResponsesTidy();
                this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
                CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
            }
        }

        /// <summary>
        /// Selects every row and then reads the selection into rcSelected and shows it.
        /// </summary>
        internal void ResponseSelectAll()
        {
            // The earlier InEntryShow value is saved and restored, not cleared, so a caller that
            // already had it set keeps it set.
            bool alreadyInEntryShow = this.eui.euib.InEntryShow;
            this.eui.euib.InEntryShow = true;

            // BeginUpdate and EndUpdate wrap the loop so the list view redraws once, not once per
            // row.
            this.listViewQuestionResponsesFull.BeginUpdate();
            foreach (ListViewItem lvi in this.listViewQuestionResponsesFull.Items)
            {
                lvi.Selected = true;
            }
            this.listViewQuestionResponsesFull.EndUpdate();

            this.eui.euib.InEntryShow = alreadyInEntryShow;

            this.GetResponsesSelected(true, false);
            this.EntryUpdateShowResponse();
        }

        /// <summary>
        /// Puts the selected responses on the clipboard and returns the clipboard call's result.
        /// Returns false with a message when nothing is selected.
        /// </summary>
        internal bool ResponsesCopy()
        {
            if (this.GetResponsesSelected(false, false) <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // When the selection covers the whole list, the question's own list is handed over, so
            // the clipboard gets the responses in list order.
            if (this.rcSelected.Count == this.eui.euib.QeShowing.ResponseList.Count)
            {
                return CompanionTools.ClipboardObjectOut(new ClipboardResponses(this.eui.euib.QeShowing.Name, this.eui.euib.QeShowing.ResponseList), General.GetExtraTypes());
            }

            return CompanionTools.ClipboardObjectOut(new ClipboardResponses(this.eui.euib.QeShowing.Name, this.rcSelected), General.GetExtraTypes());
        }

        /// <summary>
        /// Removes the selected responses and works out which response keeps focus afterwards.
        /// </summary>
        internal void ResponsesDelete()
        {
            if (this.GetResponsesSelected(false, false) <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);

            bool doNotConfirm = false;
            // A lone RejectSupplemental selection is deleted without any prompt.
            if ((this.rcSelected.Count == 1) && ((QuestionResponse)this.rcSelected[0]).RejectSupplemental)
            {
                doNotConfirm = true;
            }

            if (!doNotConfirm)
            {
                // The prompt appears only when the data has CSV data or uses Area location
                // treatment. The braced return belongs to the inner if, so only an answer other
                // than Yes cancels.
                if ((this.Pdp.HasCSVData) || (this.Pdp.DataLocationTreatment == DataLocationTreatments.Area))
                    if (MessageBox.Show(AllTexts.QUE_Response_Delete, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }

            // Deleting every response sets the list to null instead of leaving it empty.
            if (this.rcSelected.Count == this.eui.euib.QeShowing.ResponseList.Count)
            {
                this.eui.euib.QeShowing.ResponseList = null;
                this.indexResponseWithFocus = -1;
            }
            else
            {
                this.indexResponseWithFocus = -1;
                // Focus starts at the list index of the last item in rcSelected, and each removal
                // below lowers it by one. For example, with 5 responses and indices 1 and 3
                // selected, focus goes from 3 to 1, the response that was at index 2.
                QuestionResponse qrSelected = (QuestionResponse)this.rcSelected[this.rcSelected.Count - 1];

                for (int rit = this.eui.euib.QeShowing.ResponseList.Count - 1; rit >= 0; rit--)
                {
                    if (this.eui.euib.QeShowing.ResponseList[rit] == qrSelected)
                    {
                        this.indexResponseWithFocus = rit;
                        break;
                    }
                }

                foreach (QuestionResponse qrItem in this.rcSelected)
                {
                    // Responses are matched by reference, so equal but separate objects are not
                    // removed by mistake.
                    for (int rit = this.eui.euib.QeShowing.ResponseList.Count - 1; rit >= 0; rit--)
                    {
                        if (this.eui.euib.QeShowing.ResponseList[rit] == qrItem)
                        {
                            this.eui.euib.QeShowing.ResponseList.RemoveAt(rit);
                            this.indexResponseWithFocus--;
                            break;
                        }
                    }
                }

                // A focus that lands outside the shortened list is reset to -1, meaning no focus.
                if ((this.indexResponseWithFocus < 0) || (this.indexResponseWithFocus >= this.eui.euib.QeShowing.ResponseList.Count))
                {
                    this.indexResponseWithFocus = -1;
                }

                if (this.eui.euib.QeShowing.ResponseList.Count == 0)
                {
                    this.eui.euib.QeShowing.ResponseList = null;
                }
            }

            // rcSelected is cleared because its items are no longer in the list.
            this.rcSelected = null;
            this.ResponsesTidy();
            this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
            CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
        }

        /// <summary>
        /// Pastes clipboard responses after the focused response, or before it when ifBefore is
        /// true, or at the end when nothing has focus. Falls back to adding plain clipboard text as
        /// new responses.
        /// </summary>
        internal void ResponsesPaste(bool ifBefore)
        {
            try
            {
                this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);

                // For example, with focus 2, ifBefore true gives insert index 2 and ifBefore false
                // gives 3.
                int insertIndex = -1;
                if (this.indexResponseWithFocus >= 0)
                {
                    insertIndex = this.indexResponseWithFocus;
                    if (!ifBefore)
                    {
                        insertIndex++;
                    }
                }
                else
                {
                    this.eui.euib.QeShowing.ResponseListMake();
                }

                bool doInsert = false;
                // An insert index equal to the row count is not an insert. It falls through to
                // appending at the end, and InsertInListOK is not asked.
                if ((insertIndex >= 0) && (insertIndex < this.listViewQuestionResponsesFull.Items.Count))
                {
                    if (!this.InsertInListOK())
                    {
                        return;
                    }

                    doInsert = true;
                }

                // rcSelected is reset before either clipboard path runs. In the response path it
                // collects the pasted items.
                this.rcSelected = new ResponseCollection();
                if (CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses)))
                {
                    ResponseCollection rc = ((ClipboardResponses)CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes())).rc;

                    if (rc == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);

                    if (this.eui.euib.QeShowing.ResponseList == null)
                    {
                        this.eui.euib.QeShowing.ResponseList = new ResponseCollection();
                    }

                    if (doInsert)
                    {
                        // The index goes up after each insert, so the pasted responses keep their
                        // clipboard order. For example, pasting 2 at index 3 fills 3 and 4 and
                        // leaves focus on 4.
                        foreach (Response r in rc)
                        {
                            // Each clipboard Response goes through CloneAsQuestionResponse before
                            // it enters the list.
                            QuestionResponse qrPaste = r.CloneAsQuestionResponse();
                            this.eui.euib.QeShowing.ResponseList.Insert(insertIndex++, qrPaste);
                            this.rcSelected.Add(qrPaste);
                        }

                        this.indexResponseWithFocus = insertIndex - 1;
                    }
                    else
                    {
                        foreach (Response r in rc)
                        {
                            QuestionResponse qrPaste = r.CloneAsQuestionResponse();
                            this.eui.euib.QeShowing.ResponseList.Add(qrPaste);
                            this.rcSelected.Add(qrPaste);
                        }

                        this.indexResponseWithFocus = this.eui.euib.QeShowing.ResponseList.Count - 1;
                    }

                    this.ResponsesTidy();
                    this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
                    CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
                    return;
                }

                // This point is reached only when the clipboard has no ClipboardResponses object.
                DataObject rawClip = (DataObject)Clipboard.GetDataObject();

                if (rawClip.GetDataPresent(DataFormats.UnicodeText))
                {
                    string textInClipboard = (string)rawClip.GetData(DataFormats.UnicodeText);
                    rawClip = null;
                    if ((textInClipboard != null) && (textInClipboard.Trim().Length > 0))
                    {
                        // Trimmed text goes to ResponsesAdd, which handles parsing and adding it.
                        this.ResponsesAdd(textInClipboard.Trim());
                    }
                    else
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception errp)
            {
                MessageBox.Show(errp.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Replaces only the Text of the selected responses with clipboard content. Position, codes
        /// and other fields are left unchanged.
        /// </summary>
        internal void ResponsesPasteText()
        {
            try
            {
                this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);
                this.eui.euib.QeShowing.ResponseListMake();

                int selectedResponses = this.GetResponsesSelected(false, false);

                if (CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses)))
                {
                    ResponseCollection rc = ((ClipboardResponses)CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes())).rc;

                    if ((rc == null) || (rc.Count == 0))
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // With nothing selected and a clipboard count equal to the list length, every
                    // response is selected automatically so the whole list can be overwritten.
                    if ((rc.Count != selectedResponses) && (selectedResponses == 0) && (rc.Count == this.eui.euib.QeShowing.ResponseList.Count))
                    {
                        this.ResponseSelectAll();
                        selectedResponses = this.GetResponsesSelected(false, false);
                    }

                    if (rc.Count != selectedResponses)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Number, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);
                    // Texts are copied by position, so rcSelected[c] takes rc[c].Text. For
                    // example, 3 selected and 3 on the clipboard gives three pairwise copies.
                    for (int c = 0; c < selectedResponses; c++)
                    {
                        this.rcSelected[c].Text = rc[c].Text;
                    }

                    this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
                    CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
                    return;
                }

                // Plain text fills exactly one response, so any selection count other than one is
                // refused.
                if (selectedResponses != 1)
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Number, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                DataObject rawClip = (DataObject)Clipboard.GetDataObject();

                if (rawClip.GetDataPresent(DataFormats.UnicodeText))
                {
                    string textInClipboard = (string)rawClip.GetData(DataFormats.UnicodeText);
                    rawClip = null;
                    if ((textInClipboard != null) && (textInClipboard.Trim().Length > 0))
                    {
                        this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);
                        this.rcSelected[0].Text = textInClipboard.Trim();
                        this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
                        CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
                    }
                    else
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception errp)
            {
                MessageBox.Show(errp.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Moves each selected response up one place, shifting a block of selected responses as a
        /// unit. Refused when the data has CSV data or uses Area location treatment.
        /// </summary>
        internal void ResponseMoveUp()
        {
            if (this.GetResponsesSelected(false, false) <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if ((this.Pdp.HasCSVData) || (this.Pdp.DataLocationTreatment == DataLocationTreatments.Area))
            {
                MessageBox.Show(AllTexts.ERR_Response_Move, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);

            bool alreadyUpdated = false;
            try
            {
                // first ends up as the length of the selected run at the top plus one. That run
                // cannot move, and the row just below it is unselected. For example, with rows 0
                // and 1 selected and row 2 not, first becomes 3.
                int first = 1; //NO, not 0, as still need to move up

                for (int rit = 0; rit < this.listViewQuestionResponsesFull.Items.Count; rit++)
                {
                    if (!this.listViewQuestionResponsesFull.Items[rit].Selected)
                    {
                        break;
                    }

                    first = rit + 2;
                }

                // Selection is read from list view rows, which are not refreshed during the loop,
                // so the flags keep their original positions. For example, with rows 3 and 4
                // selected, row 3 moves to 2 and then row 4 moves to 3, so the block moves up as a
                // whole.
                for (int rit = first; rit < this.listViewQuestionResponsesFull.Items.Count; rit++)
                {
                    if (this.listViewQuestionResponsesFull.Items[rit].Selected)
                    {
                        Response resp = this.eui.euib.QeShowing.ResponseList[rit];
                        this.eui.euib.QeShowing.ResponseList.RemoveAt(rit);
                        this.eui.euib.QeShowing.ResponseList.Insert(rit - 1, resp);

                        alreadyUpdated = true;
                    }
                }
            }
            catch (Exception erk)
            {
                MessageBox.Show(erk.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // A beep instead of a refresh means nothing moved. For example, when every row is
            // selected, first passes the end and the loop never runs.
            if (alreadyUpdated)
            {
                this.ResponsesTidy();
                this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
                CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Moves each selected response down one place, working from the bottom so a selected block
        /// moves as a unit. It has the same CSV and Area restriction as moving up.
        /// </summary>
        internal void ResponseMoveDown()
        {
            if (this.GetResponsesSelected(false, false) <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if ((this.Pdp.HasCSVData) || (this.Pdp.DataLocationTreatment == DataLocationTreatments.Area))
            {
                MessageBox.Show(AllTexts.ERR_Response_Move, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.EntryUpdateQuestion(EntryParts.QuestionResponses, null);

            bool alreadyUpdated = false;
            try
            {
                // last ends up as Count minus the length of the selected run at the bottom minus
                // two. For example, with 5 rows and rows 3 and 4 selected, last becomes 1, because
                // row 2 is unselected and needs no check.
                int last = this.listViewQuestionResponsesFull.Items.Count - 2; //NO, not LENGTH-1 or LENGTH, as still need to move down

                for (int rit = this.listViewQuestionResponsesFull.Items.Count - 1; rit >= 0; rit--)
                {
                    if (!this.listViewQuestionResponsesFull.Items[rit].Selected)
                    {
                        break;
                    }

                    last = rit - 2;
                }

                // Going from bottom to top moves the lower response of a selected pair first, so
                // the one above it can then take its old place.
                for (int rit = last; rit >= 0; rit--)
                {
                    if (this.listViewQuestionResponsesFull.Items[rit].Selected)
                    {
                        Response resp = this.eui.euib.QeShowing.ResponseList[rit];
                        this.eui.euib.QeShowing.ResponseList.RemoveAt(rit);
                        this.eui.euib.QeShowing.ResponseList.Insert(rit + 1, resp);

                        alreadyUpdated = true;
                    }
                }
            }
            catch (Exception erk)
            {
                MessageBox.Show(erk.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (alreadyUpdated)
            {
                this.ResponsesTidy();
                this.EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);
                CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Clears the selection, selects and scrolls to the first row if there is one, and then
        /// reads the selection back.
        /// </summary>
        internal void ResponseFirst()
        {
            this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);
            this.ClearResponsesSelected(true);

            if ((this.eui.euib.QeShowing.ResponseList != null) && (this.listViewQuestionResponsesFull.Items.Count > 0))
            {
                this.listViewQuestionResponsesFull.Items[0].Selected = true;
                this.listViewQuestionResponsesFull.EnsureVisible(0);
            }

            this.GetResponsesSelected(true, true);
        }

        /// <summary>
        /// Moves the selection to the row before the first selected one, clamping at row 0. With no
        /// selection, row 0 is selected.
        /// </summary>
        internal void ResponsePrevious()
        {
            this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);

            if ((this.eui.euib.QeShowing.ResponseList != null) && (this.listViewQuestionResponsesFull.Items.Count > 0))
            {
                int previous = 0;
                if (this.listViewQuestionResponsesFull.SelectedIndices.Count > 0)
                {
                    // Only the lowest selected index counts. For example, with rows 4 and 6
                    // selected, row 3 becomes the only selected row.
                    previous = this.listViewQuestionResponsesFull.SelectedIndices[0] - 1;
                    if (previous < 0)
                    {
                        previous = 0;
                    }
                }

                this.ClearResponsesSelected(true);

                this.listViewQuestionResponsesFull.Items[previous].Selected = true;
                this.listViewQuestionResponsesFull.EnsureVisible(previous);
            }

            this.GetResponsesSelected(true, true);
        }
    }
}
