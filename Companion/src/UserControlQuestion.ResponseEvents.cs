/*
 * Handles the user events of the question's response area. Text edits are passed to ChangeExtra or
 * ChangeResponse with the part of the entry that changed. Toolbar buttons and context menu items
 * are dispatched to the response list operations. Dropping a FilterEntry, or an EntryCollection
 * made only of responses, onto the full response list sets the base question filter of the
 * targeted responses. Each drop then refreshes the display and registers the change on QeShowing.
 * InsertInListOK decides whether a response may be inserted, given the data settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {

        /// <summary>
        /// Any edit of the data entry box is handled as a change to the extra data.
        /// </summary>
        private void textBoxQADataEntry_TextChanged(object sender, EventArgs e)
        {
            ChangeExtra();
        }

        private void listViewQuestionResponsesFull_DragEnter(object sender, DragEventArgs dea)
        {
            listViewQuestionResponsesFull_DragEnterAndOver(dea);
        }

        private void listViewQuestionResponsesFull_DragOver(object sender, DragEventArgs dea)
        {
            listViewQuestionResponsesFull_DragEnterAndOver(dea);
        }

        /// <summary>
        /// Shared by DragEnter and DragOver so both give the same answer. Copy is offered only
        /// while the pointer is over a list item: for a FilterEntry, over any item; for an
        /// EntryCollection, only over a selected item and only if every entry is a response. An
        /// empty collection leaves AllResponse true, so it is accepted.
        /// </summary>
        private void listViewQuestionResponsesFull_DragEnterAndOver(DragEventArgs dea)
        {
            DragDropEffects dde = DragDropEffects.None;
            // dea.X and dea.Y are screen coordinates and must be converted to client coordinates
            // before GetItemAt can find the item under the pointer.
            Point pt = listViewQuestionResponsesFull.PointToClient(new Point(dea.X, dea.Y));
            var LVI = listViewQuestionResponsesFull.GetItemAt(pt.X, pt.Y);

            // Data formats are looked up by the full type name string, so the drag source must
            // store its data under that same string.
            if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString()) && LVI != null)
            {
                dde = DragDropEffects.Copy;
            }

            if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString()) && LVI != null)
            {
                if (LVI.Selected)
                {
                    EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString());
                    bool AllResponse = true;
                    foreach (Entry e in ec)
                    {
                        if (e.EntryType != EntryTypes.Response) { AllResponse = false; break; }
                    }
                    if (AllResponse)
                    {
                        dde = DragDropEffects.Copy;
                    }
                }
            }

            // An effect of None refuses the drop, so DragDrop is not raised for this position.
            dea.Effect = dde;
        }

        
        /// <summary>
        /// The FilterEntry and EntryCollection branches are tested separately, so both run if the
        /// data carries both formats. The outer catch reports any failure the inner ones do not
        /// handle, such as a failed cast of the dragged data.
        /// </summary>
        private void listViewQuestionResponsesFull_DragDrop(object sender, DragEventArgs dea)
        {
            try
            {
                // Which one at drop position.
                Point pt = listViewQuestionResponsesFull.PointToClient(new Point(dea.X, dea.Y));
                ListViewItem lviDrop = listViewQuestionResponsesFull.GetItemAt(pt.X, pt.Y);
                if (lviDrop != null)
                {
                    if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString()))
                    {
                        FilterEntry fe = (FilterEntry)dea.Data.GetData(typeof(FilterEntry).ToString());

                        // A drop on a selected row applies the filter name to every selected
                        // response. A drop on an unselected row first makes that row the only
                        // selection and changes only the active response.
                        if (lviDrop.Selected)
                        {
                            // Ensure loaded collection is reused and not replaced.
                            Cursor cs = this.Cursor;
                            // The previous cursor is kept in cs and put back after the inner
                            // catch, so it is restored whether or not the update succeeds.
                            this.Cursor = Cursors.WaitCursor;
                            try
                            {
                                // The loops below read rcSelected, so this call must come before
                                // them.
                                GetResponsesSelected(true, true);

                                // Collect selected locations.
                                int[] Indexes = new int[listViewQuestionResponsesFull.SelectedIndices.Count];
                                // The positions are copied before any display update and are later
                                // used directly as indexes into ResponseList. This relies on the
                                // list view rows being in ResponseList order.
                                listViewQuestionResponsesFull.SelectedIndices.CopyTo(Indexes, 0);

                                // Remove from display so that display updates are only executed once.
                                EntryUpdateQuestion(EntryParts.QuestionResponses);  // Forces change on use.

                                // Change base questions for the responses selected.
                                for (int i = 0; i < eui.euib.QeShowing.ResponseList.Count; i++)
                                {
                                    // Compares by reference. Each matching selected response is
                                    // cloned, and the clone is put into both rcSelected and
                                    // ResponseList, so both still point at the same new object.
                                    for (int j = 0; j < rcSelected.Count; j++)
                                    {
                                        if (rcSelected[j] == eui.euib.QeShowing.ResponseList[i])
                                        {
                                            // Clone to ensure its replaced in display.
                                            rcSelected[j] = rcSelected[j].Clone();
                                            eui.euib.QeShowing.ResponseList[i] = rcSelected[j];
                                        }
                                    }
                                }
                                // Set the base question of each selected response.
                                for (int i = 0; i < Indexes.Length; i++)
                                {
                                    // For example, if rows 1 and 3 are selected and fe.Name is Q5,
                                    // then ResponseList[1] and ResponseList[3] each get a Question
                                    // filter named Q5. A response that is not a QuestionResponse
                                    // makes the cast throw, and the catch below reports it.
                                    int Index = Indexes[i];
                                    ((QuestionResponse)eui.euib.QeShowing.ResponseList[Index]).BaseFilter 
                                        = new BaseFilter(FilterTypes.Question, fe.Name);
                                }

                                // Refresh displays in base question order.
                                EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);

                                // Register change to entry.
                                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                            }
                            catch (Exception ex)
                            {
                                // An exception skips EntryHasBeenChanged, so a failed update is
                                // not registered as a change.
                                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            this.Cursor = cs;
                        }
                        else
                        {
                            // Not on a currently selected item.
                            eui.euib.InEntryShow = true;
                            // InEntryShow is true while the selection is reset to the drop row, so
                            // the SelectedIndexChanged handler ignores these changes. The response
                            // is then loaded once, below.
                            listViewQuestionResponsesFull.SelectedItems.Clear();
                            lviDrop.Selected = true;
                            eui.euib.InEntryShow = false;

                            // Display new list.
                            GetResponsesSelected(true, false);
                            // The dropped-on row is now the only one selected, so ResponseActive
                            // is that row's response when its filter is set below.
                            EntryUpdateShowResponse();

                            // Remove from display so that display updates are only executed once.
                            EntryUpdateQuestion(EntryParts.QuestionResponseSelection);  // Forces change on use.

                            ((QuestionResponse)eui.euib.ResponseActive).BaseFilter = new BaseFilter(FilterTypes.Question, fe.Name);

                            // Refresh displays in base question order.
                            EntryUpdateShowQuestion(EntryParts.QuestionResponseSelection, true, false);

                            // Register change to entry.
                            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                        }
                    }

                    // A drop of entries is accepted only on a selected row, the same rule as in
                    // DragEnterAndOver.
                    if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString()) && lviDrop.Selected)
                    {
                        EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString());
                        bool AllResponse = true;
                        foreach (Entry e in ec)
                        {
                            if (e.EntryType != EntryTypes.Response) { AllResponse = false; break; }
                        }
                        // A collection that holds any non-response entry is ignored without a
                        // message.
                        if (!AllResponse)
                        {
                            return;
                        }

                        // Must be the same number.
                        if (ec.Count != listViewQuestionResponsesFull.SelectedIndices.Count)
                        {
                            MessageBox.Show(AllTexts.ERR_Drop_Number, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        // Ensure loaded collection is reused and not replaced.
                        Cursor cs = this.Cursor;
                        this.Cursor = Cursors.WaitCursor;
                        try
                        {
                            GetResponsesSelected(true, true);

                            // Collect selected locations.
                            int[] Indexes = new int[listViewQuestionResponsesFull.SelectedIndices.Count];
                            listViewQuestionResponsesFull.SelectedIndices.CopyTo(Indexes, 0);

                            // Remove from display so that display updates are only executed once.
                            EntryUpdateQuestion(EntryParts.QuestionResponses);  // Forces change on use.

                            // Change base questions for the responses selected.
                            for (int i = 0; i < eui.euib.QeShowing.ResponseList.Count; i++)
                            {
                                for (int j = 0; j < rcSelected.Count; j++)
                                {
                                    if (rcSelected[j] == eui.euib.QeShowing.ResponseList[i])
                                    {
                                        // Clone to ensure its replaced in display.
                                        rcSelected[j] = rcSelected[j].Clone();
                                        eui.euib.QeShowing.ResponseList[i] = rcSelected[j];
                                    }
                                }
                            }
                            // Set the base question of each selected response.
                            for (int i = 0; i < Indexes.Length; i++)
                            {
                                // The i-th dropped entry names the base question of the i-th
                                // selected row. For example, with rows 2, 4 and 5 selected and
                                // entries A, B and C dropped, row 2 gets A, row 4 gets B and row 5
                                // gets C.
                                int Index = Indexes[i];
                                ((QuestionResponse)eui.euib.QeShowing.ResponseList[Index]).BaseFilter
                                    = new BaseFilter(FilterTypes.Question, ec[i].Name);
                            }

                            // Refresh displays in base question order.
                            EntryUpdateShowQuestion(EntryParts.QuestionResponses, true, false);

                            // Register change to entry.
                            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        this.Cursor = cs;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are reported with the same screen banner as the inner catches.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Matches the clicked button by reference, and only the first match runs.
        /// </summary>
        private void toolBarQuestionResponses_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == toolBarButtonQRAdd) { ResponsesAdd(null); return; }
            if (e.Button == toolBarButtonQRIns) { ResponseInsert(false); return; }
            if (e.Button == toolBarButtonQRInsBefore) { ResponseInsert(true); return; }
            if (e.Button == toolBarButtonQRReserve) { ResponsesReserve(); return; }
            if (e.Button == toolBarButtonQRSelectAll) { ResponseSelectAll(); return; }
            // Cut deletes only when ResponsesCopy returns true, so a failed copy never loses
            // responses.
            if (e.Button == toolBarButtonQRCut) { if (ResponsesCopy()) ResponsesDelete(); return; }
            if (e.Button == toolBarButtonQRCopy) { ResponsesCopy(); return; }
            if (e.Button == toolBarButtonQRPaste) { ResponsesPaste(false); return; }
            if (e.Button == toolBarButtonQRFirst) { ResponseFirst(); return; }
            if (e.Button == toolBarButtonQRPrevious) { ResponsePrevious(); return; }
            if (e.Button == toolBarButtonQRNext) { ResponseNext(); return; }
            if (e.Button == toolBarButtonQRLast) { ResponseLast(); return; }
            if (e.Button == toolBarButtonQRMoveUp) { ResponseMoveUp(); return; }
            if (e.Button == toolBarButtonQRMoveDown) { ResponseMoveDown(); return; }
        }

        private void menuContextQRInsert_Click(object sender, EventArgs e)
        {
            ResponseInsert(false);
        }

        private void menuContextQRCut_Click(object sender, EventArgs e)
        {
            // Same rule as the toolbar Cut: delete only after a successful copy.
            if(ResponsesCopy())
                ResponsesDelete();
        }

        private void menuContextQRCopy_Click(object sender, EventArgs e)
        {
            ResponsesCopy();
        }

        private void menuContextQRPaste_Click(object sender, EventArgs e)
        {
            ResponsesPaste(false);
        }

        private void menuContextQRDelete_Click(object sender, EventArgs e)
        {
            ResponsesDelete();
        }

        /// <summary>
        /// Ignored while InEntryShow is set, so selection changes made by code do not reload the
        /// response.
        /// </summary>
        private void listViewQuestionResponsesFull_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                try
                {
                    // Selecting a block is usually problematic display wise lets give a break
                    if (timerResponse.Enabled) timerResponse.Stop();
                    // Every change stops the timer first. One or two selected rows are loaded at
                    // once. A larger selection restarts the timer and leaves the refresh to
                    // timerResponse. For example, extending a selection to ten rows raises many
                    // events, but each one pushes the timer back, so no immediate reload runs for
                    // each row.
                    if (listViewQuestionResponsesFull.SelectedItems.Count <= 2)
                    {
                        GetResponsesSelected(true, false);
                        EntryUpdateShowResponse();
                    }
                    else
                    {
                        // Start a timer if the selection is more than 2
                        timerResponse.Start();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Selection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void checkBoxSupplemental_CheckedChanged(object sender, EventArgs e)
        {
            ChangeResponse(EntryParts.QuestionResponseSupplemental);
        }

        private void textBoxResponseText_TextChanged(object sender, EventArgs e)
        {
            ChangeResponse(EntryParts.QuestionResponseText);
        }

        private void textBoxResponseLocation_TextChanged(object sender, EventArgs e)
        {
            ChangeResponse(EntryParts.QuestionResponseLocation);
        }

        private void textBoxResponseCode_TextChanged(object sender, EventArgs e)
        {
            ChangeResponse(EntryParts.QuestionResponseLocation);
        }

        private void buttonQRInput_Click(object sender, EventArgs e)
        {
            // If formOwner is not a FormEntryUpdate or the tool fails to open, the exception is
            // swallowed and the click does nothing.
            try
            {
                ((FormEntryUpdate)eui.formOwner).ShowToolResponseInput();
            }
            catch { }
        }

        private void buttonQRAnalysis_Click(object sender, EventArgs e)
        {
            // Same rule as the input tool: any failure is swallowed silently.
            try
            {
                ((FormEntryUpdate)eui.formOwner).ShowToolResponseAnalysis();
            }
            catch { }
        }

        /// <summary>
        /// Returns false, after an error message, if the project has CSV data. If the question does
        /// not use individual locations, it also returns false, after an error message, when the
        /// data location treatment is Exclude. When that treatment is Unmodified, it asks the user
        /// and returns false unless they answer Yes.
        /// </summary>
        bool InsertInListOK()
        {
            if (Pdp.HasCSVData)
            {
                MessageBox.Show(AllTexts.ERR_Response_Insert, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Questions with individual locations skip the data location treatment checks
            // entirely.
            if (!eui.euib.QeShowing.IndividualLocations)
            {
                if (Pdp.DataLocationTreatment == DataLocationTreatments.Exclude)
                {
                    MessageBox.Show(AllTexts.ERR_Response_Insert, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (Pdp.DataLocationTreatment == DataLocationTreatments.Unmodified)
                {
                    // Only an explicit Yes lets the insert go ahead. No, or closing the box,
                    // refuses it.
                    if (MessageBox.Show(AllTexts.QUE_Response_Insert, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return false;
                }
            }
            return true;
        }
    }
}
