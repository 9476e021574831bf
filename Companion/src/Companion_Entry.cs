using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Companion program that handles entries
    /// </summary>
    public partial class Companion : Form
    {

        /// <summary>
        /// See if the clipboard holds any entries. Usable projects will have a variable number of lines, each with
        /// a certain number of tab separated fields. Such a project will have been carried as plain text
        /// </summary>
        /// <returns>True if all OK to proceed</returns>
#pragma warning disable CC0068 // Conditional expression is constant
        private bool EntryPasteGetClip(out ProjectDistinct pdClip)
        {
            // The clone carries the main project's global settings into the clipboard copy, so the
            // pasted entries are parsed and checked under the same rules. Its selection is cleared
            // because none of it applies to the pasted entries.
            pdClip = pdMain.CloneGlobal();
            pdClip.Pdp.EntryListInfoSelected = null;

            /* ---------------------------------------------------------------------------- */

            if (!LicensedNumber(3006)) { return false; }
            if (!RemindSortedOK(true)) { return false; }

            // Unicode text is preferred over plain text. Any other clipboard format is refused,
            // since a project can only be carried as tab separated text lines.
            DataObject dataObject = (DataObject)Clipboard.GetDataObject();
            StringReader sr = null;

            if (dataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                sr = new StringReader(dataObject.GetData(DataFormats.UnicodeText).ToString());
            }
            else if (dataObject.GetDataPresent(DataFormats.Text))
            {
                sr = new StringReader(dataObject.GetData(DataFormats.Text).ToString());
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, 
                    AllTexts.INF_Banner_User, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //
            // read the project_safe contents
            //

            string project_safe = AllTexts.CON_Clipboard_Name;
            EntryLog log = new EntryLog(AllTexts.INF_Log_Load, project_safe);

            // A parse failure is logged instead of thrown, so the check below still runs. The user
            // then sees every fault in one log.
            try
            {
                pdClip.Pdp.IsClipboard = true;
                QDFParsingClass.LoadFromProjectFile(log, sr, pdClip);
            }
            catch (Exception ex)
            {
                log.AddFault(project_safe, AllTexts.ERR_Scan_Fail, ex);
            }
            // The reader is closed whether or not parsing failed, because the exception is caught
            // above.
            sr.Close();

            //
            // apply check to all
            //

            try
            {
                // Each pasted entry is checked against the main project as well as the clipboard
                // project.
                CheckEntryClass.CheckBuildAll(true, log, pdClip.Pdp, pdMain.Pdp);
            }
            catch (Exception ex)
            {
                log.AddFault(project_safe, AllTexts.ERR_Check_Fail, ex);
            }

            //
            // get ready for user to view any errors
            //

            if (log.HasContents)
            {
                // The user may accept a log that shows faults and go on with the paste. Cancelling
                // the dialog abandons it.
                FormLog checkForm = new FormLog(this, log, AllTexts.QUE_Paste_Go);

                if (checkForm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            // This is tested after the log, so a paste whose entries all failed to load is still
            // refused even if the user accepted the log.
            if (pdClip.Pdp.Entries.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, 
                    AllTexts.INF_Banner_User, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //
            // finish: give the all clear
            //

            return true;
        }
#pragma warning restore CC0068


        /// <summary>Select View applied to selected entries</summary>
        private void EntryView()
        {
            try
            {
                if (HasNoEntries()) { return; }
                SetSelectedList(true);
                if (pdMain.Pdp.EntryListInfoSelected?.Count > 0) ProjectViewSelected();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Select Details applied to selected entries</summary>
        private void EntryUpdate(bool newEntry, bool fromText)
        {
            if (!LicensedNumber(3006)) { return; }

            try
            {
                if (HasNoEntries()) { return; }
                if (SetSelectedList(true) <= 0) { return; }
                if (!AllowSelectedEntriesReflect()) { return; }

                var ei = new FormEntryUpdate.EntryUpdateInfo();

                // do the update
                FormEntryUpdate fm = new FormEntryUpdate(this, pdMain, ei, newEntry, fromText);
                AddOwnedForm(fm);
                fm.Show();

                // if we were asked to insert a question/instruction, then it will have been placed where
                // we wanted, woth a default text. Force a rewrite the list so we can see a change
                if (newEntry) { EntryList(); }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Select Rename applied to selected entries</summary>
        private void EntryRename()
        {
            if (!LicensedNumber(3006)) { return; }

            try
            {
                if (HasNoEntries()) { return; }
                if (SetSelectedList(true) <= 0) { return; }
                if (!AllowSelectedEntriesReflect()) { return; }

                // do the work
                FormRenameEntries fm = new FormRenameEntries(this, pdMain);
                fm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Move select entries up in the project entry list
        /// </summary>
        private void EntryMoveUp()
        {
            // This guard stops a second move from starting while the entry list is being rebuilt
            // or reordered. The flag is cleared after the try block, so an exception never leaves
            // it set.
            if (inEntryList) { return; }

            if (!LicensedNumber(3006)) { return; }
            if (HasNoEntries()) { return; }
            if (!RemindSortedOK(true)) { return; }

            //
            // first we need to know what records are selected
            //

            if (SetSelectedList(true) <= 0) { return; }
            inEntryList = true;

            bool doneMove = false;

            //
            // actually change the entry order if we can
            //

            try
            {
                // A run of selected entries at the very top cannot move up, so scanning starts
                // below that run. For example, if items 0 and 1 are selected and item 2 is not,
                // scanning starts at 3. If item 0 is not selected, scanning starts at 1.
                int indexAbove = 1; // correct if nothing to move

                for (int i = 0; i < listViewEntries.Items.Count; i++)
                {
                    if (!listViewEntries.Items[i].Selected)
                    {
                        break;
                    }
                    indexAbove = i + 2;
                }

                for (int i = indexAbove; i < listViewEntries.Items.Count; i++)
                {
                    if (listViewEntries.Items[i].Selected)
                    {
                        Entry entryMoved = (Entry)listViewEntries.Items[i].Tag;

                        // Column 1 of the list view holds the entry's 1-based position in the
                        // project. The list view is not rebuilt during the loop, so these
                        // positions are the ones shown before the move.
                        int from = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);
                        int to = Convert.ToInt32(listViewEntries.Items[i - 1].SubItems[1].Text);

                        // The entry is removed and then reinserted at the position of the item
                        // above it, which swaps the two entries.
                        pdMain.Pdp.Entries.RemoveAt(from - 1);
                        pdMain.Pdp.Entries.Insert(to - 1, entryMoved);
                        doneMove = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            inEntryList = false;

            // If nothing moved, for example because every selected entry was already at the top,
            // the user hears a beep and the project is not marked as changed.
            if (doneMove)
            {
                SelectedHasChanged(true);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Move select entries down in the project entry list
        /// </summary>
        private void EntryMoveDown()
        {
            if (inEntryList) { return; }

            if (!LicensedNumber(3006)) { return; }
            if (HasNoEntries()) { return; }
            if (!RemindSortedOK(true)) { return; }

            //
            // first we need to know what records are selected
            //

            if (SetSelectedList(true) <= 0) { return; }
            inEntryList = true;

            bool doneMove = false;

            //
            // actually change the entry order if we can
            //

            try
            {
                // This mirrors EntryMoveUp. A run of selected entries at the bottom cannot move
                // down, so scanning starts above that run. If the last item is not selected,
                // scanning starts at Count - 2.
                int indexBelow = listViewEntries.Items.Count - 2;

                for (int i = listViewEntries.Items.Count - 1; i >= 0; i--)
                {
                    if (!listViewEntries.Items[i].Selected)
                    {
                        break;
                    }
                    indexBelow = i - 2;
                }

                // Scanning runs upward so that each selected entry swaps with the item below it.
                for (int i = indexBelow; i >= 0; i--)
                {
                    if (listViewEntries.Items[i].Selected)
                    {
                        Entry entryMoved = (Entry)listViewEntries.Items[i].Tag;

                        int from = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);
                        int to = Convert.ToInt32(listViewEntries.Items[i + 1].SubItems[1].Text);

                        pdMain.Pdp.Entries.RemoveAt(from - 1);
                        pdMain.Pdp.Entries.Insert(to - 1, entryMoved);
                        doneMove = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            inEntryList = false;

            if (doneMove)
            {
                SelectedHasChanged(true);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Move select entries in the project entry list to top
        /// </summary>
        private void EntryMoveToTop()
        {
            if (inEntryList) { return; }

            if (!LicensedNumber(3006)) { return; }
            if (HasNoEntries()) { return; }
            if (!RemindSortedOK(true)) { return; }

            //
            // first we need to know what records are selected
            //

            if (SetSelectedList(true) <= 0) { return; }
            inEntryList = true;

            //
            // actually change the entry order if we can
            //

            try
            {
                var moveNow = new EntryCollection();

                // Scanning runs from the bottom so that removing by position never shifts the
                // positions of selected entries not yet removed.
                for (int i = listViewEntries.Items.Count - 1; i >= 0; i--)
                {
                    if (listViewEntries.Items[i].Selected)
                    {
                        Entry entryMoved = (Entry)listViewEntries.Items[i].Tag;

                        int from = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);

                        moveNow.Add(entryMoved);
                        pdMain.Pdp.Entries.RemoveAt(from - 1);
                    }
                }

                // moveNow holds the entries bottom first, so inserting each one at index 0
                // restores their original order. For example, with entries selected at 2 and 5,
                // moveNow is [e5, e2]. Inserting e5 and then e2 at 0 leaves e2, e5 at the top.
                for (int i = 0; i < moveNow.Count; i++)
                {
                    pdMain.Pdp.Entries.Insert(0, moveNow[i]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            inEntryList = false;

            SelectedHasChanged(true);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);

            try
            {
                listViewEntries.Items[0].EnsureVisible();
            }
            catch { }
        }

        /// <summary>
        /// Move select entries to bottom in the project entry list
        /// </summary>
        private void EntryMoveToBottom()
        {
            if (inEntryList) { return; }

            if (!LicensedNumber(3006)) { return; }
            if (HasNoEntries()) { return; }
            if (!RemindSortedOK(true)) { return; }

            //
            // first we need to know what records are selected
            //

            if (SetSelectedList(true) <= 0) { return; }
            inEntryList = true;

            //
            // actually change the entry order if we can
            //

            try
            {
                var moveNow = new EntryCollection();

                // Removal runs from the bottom for the same reason as in EntryMoveToTop.
                for (int i = listViewEntries.Items.Count - 1; i >= 0; i--)
                {
                    if (listViewEntries.Items[i].Selected)
                    {
                        Entry entryMoved = (Entry)listViewEntries.Items[i].Tag;

                        int from = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);

                        moveNow.Add(entryMoved);
                        pdMain.Pdp.Entries.RemoveAt(from - 1);
                    }
                }

                // moveNow was filled bottom first. Reversing it puts the entries back in top first
                // order before they are appended.
                moveNow.Reverse();
                pdMain.Pdp.Entries.AddRange(moveNow);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            inEntryList = false;

            SelectedHasChanged(true);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);

            try
            {
                listViewEntries.Items[pdMain.Pdp.Entries.Count - 1].EnsureVisible();
            }
            catch { }
        }

        /// <summary>
        /// Convert selected variable entries to question entries (not when variables are plain text strings)
        /// </summary>
        private void EntryConvertVtoQ()
        {
            if (inEntryList) { return; }

            if (HasNoEntries()) { return; }
            if (!RemindSortedOK(true)) { return; }

            //
            // first we need to know what records are selected
            //

            if (SetSelectedList(true) <= 0) { return; }
            inEntryList = true;

            //
            // actually change the entry type if we can
            //

            try
            {
                int problemCount = 0;

                // The selection is walked from its end. Each entry is then located by its last
                // known position, which serves as a hint for the search.
                for (int at = pdMain.Pdp.EntryListInfoSelected.Count - 1; at >= 0; at--)
                {
                    EntryListInfo eli = pdMain.Pdp.EntryListInfoSelected[at];

                    int b1 = pdMain.Pdp.EntryFindEntryBase1(eli.EntryGet, eli.LastKnownBase1);
                    // A value of 0 or less means the entry could not be found in the project, so
                    // it is skipped.
                    if (b1 > 0)
                    {
                        Entry entry = eli.EntryGet;
                        if (entry.EntryType == EntryTypes.VariableChange)
                        {
                            VariableEntry ve = (VariableEntry)entry;

                            // Only variables stored in the data are converted. Every other
                            // variable adds to a running count, and that count is shown in an
                            // error message, one message per entry.
                            if (ve.StoreInData) // remove numeric assignments
                            {
                                QuestionEntry qe = ve.ConvertToQuestion();

                                if (qe.ResponseList != null && qe.ResponseList.Count > 0)
                                {
                                    // we do not use this response set with a list of tied in numbers,
                                    //  so get rid of any tieds that were there
                                    qe.AllocateResponseNumbers();
                                    qe.AllocateResponseKeys(pdMain.Pdp.UseAllDigits);
                                }

                                // The entry is removed and the question is inserted at b1 - 1,
                                // which puts the question in exactly the same 1-based position the
                                // variable held.
                                pdMain.Pdp.RemoveEntryBase1(b1);
                                pdMain.Pdp.InsertEntry(b1 - 1, qe);

                                 // so we continue to have an accurate idea where this entry is
                                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(b1, qe);
                            }
                            else
                            {
                                problemCount++;
                                MessageBox.Show(AllTexts.ERR_Entry_VtoQ + " " + problemCount.ToString(),
                                    AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            inEntryList = false;

            SelectedHasChanged(true);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);

            try
            {
                listViewEntries.Items[pdMain.Pdp.Entries.Count - 1].EnsureVisible();
            }
            catch { }
        }

        /// <summary>Add a new question entry to insert in the project entries</summary>
        private void InsertQuestion(bool ifBefore, bool fromText)
        {
            if (!LicensedNumber(3009)) { return; }

            try
            {
                // if there are no entries then we first need a entries list
                if (pdMain.Pdp.Entries.Count <= 0) { EntryList(); }
                if (!RemindSortedOK(true)) { return; }

                // we cannot use entries for questions in a reflect survey
                if (pdMain.Pdp.ProjectIsReflect)
                {
                    MessageBox.Show(AllTexts.ERR_Reflect_NotQuestions, 
                        AllTexts.INF_Banner_User, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                QuestionEntry qe = new QuestionEntry();
                if (pdMain.Pdp.IndividualForNew) { qe.IndividualLocations = true; }

                // The search for a location starts just past the last used location.
                // NextFreeDataLocation may move it further, to a free slot one location wide.
                int loc = pdMain.Pdp.LocationLastUsed() + 1;
                pdMain.Pdp.NextFreeDataLocation(1, ref loc); // find an empty space
                qe.DataLocation = loc;
                if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Automatic) pdMain.Pdp.CardAddAfterLast(loc);

                PlaceNewEntry(ifBefore, qe);
                EntryUpdate(true, fromText);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Add a new filter entry to insert in the project entries</summary>
        private void InsertFilter()
        {
            if (!LicensedNumber(3029))
            {
                return;
            }

            try
            {
                var filter = new FilterEntry();

                PlaceNewEntry(false, filter);
                EntryUpdate(true, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CreateFilters()
        {
            if (HasNoEntries())
            {
                return;
            }

            try
            {
                FormCreateFilters fm = new FormCreateFilters(this, pdMain);
                AddOwnedForm(fm);
                fm.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Add a new variable entry to insert in the project entries</summary>
        private void InsertVariable()
        {
            bool ifBefore = false;

            if (!LicensedNumber(3033)) { return; }

            try
            {
                // if there are no entries then we first need a entries list
                if (pdMain.Pdp.Entries.Count <= 0) { EntryList(); }
                if (!RemindSortedOK(true)) { return; }

                VariableEntry ve = new VariableEntry();

                PlaceNewEntry(ifBefore, ve);
                EntryUpdate(true, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Called to place a new entry just before or after an exiting entry. Called after a user has
        /// requested a new question, instruction or variable, with one of those highlighted (ie where
        /// they want the new entry to go)</summary>
        private void PlaceNewEntry(bool ifBefore, Entry entryNew)
        {
            // where to put the new entry (default 1 later)
            int b1 = pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1);
            // If the highlighted entry cannot be found, b1 becomes Count + 1. The range test below
            // then turns that into an append.
            if (b1 <= 0)
            {
                b1 = (pdMain.Pdp.Entries.Count + 1);
            }
            else if (!ifBefore)
            {
                // By default the new entry goes after the highlighted one, which is one position
                // later in 1-based terms.
                b1++;
            }

            // questions must not be placed after break codes
            if (entryNew.EntryType == EntryTypes.Question)
            {
                b1 = pdMain.Pdp.Entries.WhereToPutQuestionBase1(b1);
            }
            // Any position outside 1..Count is handled by appending. b1 is then set to Count so
            // that it refers to the appended entry.
            if (b1 < 0 || b1 > pdMain.Pdp.Entries.Count)
            {
                pdMain.Pdp.AddEntry(entryNew, false);
                b1 = pdMain.Pdp.Entries.Count;
            }
            else
            {
                // InsertEntry takes a 0-based index, so 1 is subtracted from b1.
                pdMain.Pdp.InsertEntry(b1 - 1, entryNew);
            }

            // The selection is replaced by the new entry alone, so that EntryUpdate, which
            // follows, acts on this entry only.
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(b1, entryNew);

            SetHighlightedInEntryList(b1, true, true); // select only this
            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }

    }
}
