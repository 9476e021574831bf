/*
 * Edits the main project's entries for the form's commands: it letters list responses, strips
 * references to selected entries from other entries' definitions, copies and deletes the
 * selection, and pastes clipboard entries in several ways. Commands start with guards: a licence
 * number check in some, a check that the project has entries, and a call to SetSelectedList, whose
 * return is the selection count. Positions are base-1 throughout. EntryListInfo keeps each
 * selected entry with a last-known position, and EntryFindEntryBase1 uses that position as a hint
 * to find the entry again after the list shifts. Commands that change entries refresh data
 * locations, the selection display and the project's changed state, and show any gathered EntryLog
 * in an owned FormLog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Deployment.Application;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using HandleTripleS;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Program
{
    // Entries Stuff

    public partial class Companion : System.Windows.Forms.Form
    {
        /// <summary>
        /// Appends letter identifiers "(a)", "(b)" and so on to the list responses of each selected
        /// question or variable. It first strips any trailing identifier, so running it again
        /// relabels the responses instead of adding a second label.
        /// </summary>
        void EditAddIdentifiers()
        {
            if (HasNoEntries())
                return;

            if (SetSelectedList(true) <= 0)
                return;

            if (!AllowSelectedEntriesReflect())
                return;

            // Cancel stops. Yes starts the lettering at "a" for every group. No lets the letters
            // carry on across the groups of one entry.
            DialogResult dr = MessageBox.Show(AllTexts.QUE_Labels_Restart, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dr == System.Windows.Forms.DialogResult.Cancel)
                return;
            bool restart = dr == System.Windows.Forms.DialogResult.Yes;

            // Collects faults for groups too large to letter. The log is shown at the end only if
            // it has contents.
            EntryLog entryLog = new EntryLog("", "");
            try
            {
                for (int selBase0 = pdMain.Pdp.EntryListInfoSelected.Count - 1; selBase0 >= 0; selBase0--)
                {
                    Entry entry = pdMain.Pdp.EntryListInfoSelected[selBase0].EntryGet;
                    if (entry.IsQuestionOrVariable && entry.HasResponseFromList)
                    {
                        QueVarEntry qve = (QueVarEntry)entry;
                        if (qve.HasOnePlusResponses)
                        {
                            // remove "(" ")" from lin-ending off text
                            for (int cur = 0; cur < qve.ResponseList.Count; cur++)
                            {
                                Response resp = qve.ResponseList[cur];
                                if (!string.IsNullOrWhiteSpace(resp.Text))
                                {
                                    // Strips a trailing three-character mark that has '(' first
                                    // and ')' last, whatever the middle is, and then a newline
                                    // just before it. Example: "Yes" + NewLine + "(b)" becomes
                                    // "Yes", and "Size (m)" becomes "Size ".
                                    int length = resp.Text.Length;
                                    if ((length >= 3) && (resp.Text[length - 3] == '(') && (resp.Text[length - 1] == ')'))
                                    {
                                        resp.Text = resp.Text.Substring(0, length - 3);
                                        length -= 3;
                                        // The newline is checked only after the mark is cut, and
                                        // only when the remaining text is at least as long as
                                        // Environment.NewLine.
                                        int sLength = Environment.NewLine.Length;
                                        if ((length >= sLength) && ((resp.Text.Substring(length - sLength, sLength) == Environment.NewLine)))
                                            resp.Text = resp.Text.Substring(0, length - sLength);
                                    }
                                }
                            }

                            // The second pass splits the responses into groups. A group starts at
                            // the first non-blank response and at each later response whose text
                            // contains a backslash, and it takes in the non-blank responses up to
                            // the next one with a backslash. Blank responses are neither counted
                            // nor labelled, and they do not end a group. groupCount begins at 0
                            // for each entry.
                            int totCount = 0;
                            int groupCount = 0;
                            bool hasBreaks = false;
                            for (int cur = 0; cur < qve.ResponseList.Count; cur++)
                            {
                                Response resp = qve.ResponseList[cur];
                                if (!string.IsNullOrWhiteSpace(resp.Text))
                                {
                                    // Once hasBreaks is set, a response without a backslash
                                    // belongs to a group already labelled, so it is passed over
                                    // here.
                                    if (!hasBreaks || resp.Text.Contains("\\"))
                                    {
                                        hasBreaks = true;

                                        // how many breaks are we looking at
                                        int count = 1;
                                        // Counts the group's non-blank responses, the first one
                                        // included. Example: the texts "A\", "B", blank, "C", "D\"
                                        // give a count of 3 for the group that starts at "A".
                                        for (int cur2 = cur + 1; cur2 < qve.ResponseList.Count; cur2++)
                                        {
                                            Response resp2 = qve.ResponseList[cur2];
                                            if (!string.IsNullOrWhiteSpace(resp2.Text))
                                            {
                                                if (resp2.Text.Contains("\\"))
                                                    break;
                                                count++;
                                            }
                                        }

                                        // A group of one response gets no identifier. A group of
                                        // more than 26 cannot be lettered a to z, so it is logged
                                        // as a fault and left unlabelled.
                                        if (count > 1)
                                        {
                                            if (count > 26)
                                            {
                                                entryLog.AddFault(qve.Name, AllTexts.ERR_Identifier_TooMany);
                                                totCount += count;
                                            }
                                            else
                                            {
                                                // groupCount is the index of the next letter. It
                                                // goes back to "a" when restart was chosen or when
                                                // this group would run past "z". Example without
                                                // restart: groups of 3 and 4 get a–c and d–g. A
                                                // following group of 20 needs 7 + 20 = 27 letters,
                                                // which is more than 26, so it starts again at "a".
                                                if (restart || groupCount + count > 26)
                                                    groupCount = 0;

                                                // The first response of the group is not tested for
                                                // a backslash, because it may itself contain the one
                                                // that started the group. The next response with a
                                                // backslash ends the labelling.
                                                for (int cur2 = cur; cur2 < qve.ResponseList.Count; cur2++)
                                                {
                                                    Response resp2 = qve.ResponseList[cur2];
                                                    if (!string.IsNullOrWhiteSpace(resp2.Text))
                                                        if ((cur2 != cur) && resp2.Text.Contains("\\"))
                                                            break;
                                                        else
                                                        {
                                                            string s = "abcdefghijklmnopqrstuvwxyz";
                                                            // Puts each label on a new line after the text,
                                                            // which is the same shape the first pass strips.
                                                            resp2.Text += Environment.NewLine + "(" + s[groupCount++] + ")";
                                                        }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Marks the project changed once, after all selected entries are done, without
                // checking whether any text was altered.
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            catch (Exception problem)
            {
                // An exception stops the remaining entries from being processed. Edits already
                // made stay, and the project is not marked changed.
                MessageBox.Show(problem.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (entryLog.HasContents)
            {
                FormLog formLog = new FormLog(this, entryLog);
                AddOwnedForm(formLog);
                formLog.Show();
            }
        }

        /// <summary>
        /// Removes references to the selected entries from the test definitions of every entry in
        /// the project. It tidies each changed definition and logs it with its base-1 position.
        /// Question entries are only read, so that exceptions from their instruction, routing or
        /// response filters are logged as check failures. Licence 3008 is required.
        /// </summary>
        void EditRemoveReferences()
        {
            if (!LicensedNumber(3008))
                return;

            string errorLocation;
            EntryLog entryLog = new EntryLog(AllTexts.INF_Log_Update, pdMain.Pdp.FullPath);
            // The finally block restores the cursor, and it also runs on the early returns inside
            // the try. Those returns skip showing the log.
            Cursor cur = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (HasNoEntries())
                    return;

                if (SetSelectedList(true) <= 0)
                    return;

                // Walks every entry, not only the selected ones, because any entry may refer to a
                // selected one. The log takes entryIndex0 + 1 as the base-1 position.
                for (int entryIndex0 = 0; entryIndex0 < pdMain.Pdp.Entries.Count; entryIndex0++)
                {
                    bool changed = false;

                    Entry entry = pdMain.Pdp.Entries[entryIndex0];
                    // errorLocation is narrowed as the check goes deeper, so a fault names the
                    // entry, or the entry and response number, where it arose.
                    errorLocation = entry.Name;
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Filter:
                            {
                                try
                                {
                                    FilterEntry se = (FilterEntry)entry;
                                    // Acts only when TestDefinitionDeleteReferences returns true.
                                    // The definition is then tidied, its syntax is rebuilt when
                                    // TidyUpDefinition returns true, and its new spaced text is
                                    // logged as changed.
                                    if (pdMain.Pdp.EntryListInfoSelected.TestDefinitionDeleteReferences(se.dtc))
                                    {
                                        if (se.dtc.TidyUpDefinition())
                                            se.dtc.ReplaceSyntax();
                                        entryLog.AddInformation(entryIndex0 + 1, errorLocation, se.dtc.ToStringSpaced(), AllTexts.INF_Logic_Changed);
                                        changed = true;
                                    }
                                }
                                catch (Exception problem)
                                {
                                    entryLog.AddFault(entryIndex0 + 1, errorLocation, null, AllTexts.ERR_Check_Fail, problem);
                                }
                                break;
                            }


                        case EntryTypes.Question:
                            {
                                QuestionEntry qe = (QuestionEntry)entry;
                                errorLocation = qe.Name;
                                try
                                {
                                    // These reads discard their values. They let an exception
                                    // thrown by the getters reach the catch below, where it is
                                    // logged under the current location.
                                    _ = qe.Instruct;
                                    if (qe.RoutingAfter != null)
                                    {
                                        _ = qe.RoutingAfter.RoutingType;
                                    }

                                    if (qe.HasResponseFromList && qe.HasOnePlusResponses)
                                    {
                                        // respIndex1 is base-1 to match the location text, so the
                                        // list index is respIndex1 - 1.
                                        for (int respIndex1 = 1; respIndex1 <= qe.ResponseList.Count; respIndex1++)
                                        {
                                            errorLocation = qe.Name + '/' + respIndex1.ToString();
                                            QuestionResponse qr = (QuestionResponse)qe.ResponseList[respIndex1 - 1];

                                            if (qr.RoutingAfter != null)
                                            {
                                                _ = qr.RoutingAfter.RoutingType;
                                            }

                                            _ = qr.BaseFilter;
                                        }
                                    }
                                }
                                catch (Exception problem)
                                {
                                    entryLog.AddFault(entryIndex0 + 1, errorLocation, null, AllTexts.ERR_Check_Fail, problem);
                                }
                                break;
                            }
                        case EntryTypes.Variable:
                            {
                                VariableEntry ve = (VariableEntry)entry;
                                errorLocation = ve.Name;
                                // The arithmetic definition of a value variable is tidied as well.
                                // Only faults from this step are logged, as arithmetic syntax
                                // errors, and it does not mark the entry changed.
                                if (ve.HasResponseAsValue)
                                {
                                    try
                                    {
                                        if ((ve.dac != null) && ve.dac.TidyUpDefinition())
                                            ve.dac.ReplaceSyntax();
                                    }
                                    catch (Exception problem)
                                    {
                                        entryLog.AddFault(entryIndex0 + 1, errorLocation, null, AllTexts.ERR_Arith_Syntax, problem);
                                    }
                                }

                                if (ve.HasResponseFromList && ve.HasOnePlusResponses)
                                {
                                    for (int respIndex1 = 1; respIndex1 <= ve.ResponseList.Count; respIndex1++)
                                    {
                                        VariableResponse vr = (VariableResponse)ve.ResponseList[respIndex1 - 1];
                                        errorLocation = ve.ToString() + '/' + respIndex1.ToString();

                                        try
                                        {
                                            // The same rule as for filters, applied to each
                                            // response's definition. A fault is logged with the
                                            // entry and response number.
                                            if (pdMain.Pdp.EntryListInfoSelected.TestDefinitionDeleteReferences(vr.dtc))
                                            {
                                                if (vr.dtc.TidyUpDefinition())
                                                    vr.dtc.ReplaceSyntax();
                                                entryLog.AddInformation(entryIndex0 + 1, errorLocation, vr.dtc.ToStringSpaced(), AllTexts.INF_Logic_Changed);
                                                changed = true;
                                            }
                                        }
                                        catch (Exception problem)
                                        {
                                            entryLog.AddFault(entryIndex0 + 1, errorLocation, null, AllTexts.ERR_Definition_Syntax, problem);
                                        }
                                    }
                                }

                                break;
                            }
                    }

                    // Only entries whose filter or response definitions lost references are
                    // reported as changed.
                    if (changed)
                        CompanionTools.EntryHasBeenChanged(pdMain, this, entry);
                }
            }
            catch (Exception problem)
            {
                // An exception here stops the walk over the remaining entries.
                MessageBox.Show(problem.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = cur;
            }

            if (entryLog.HasContents)
            {
                FormLog formLog = new FormLog(this, entryLog);
                AddOwnedForm(formLog);
                formLog.Show();
            }
        }

        /// <summary>
        /// Copies the selected entries to the clipboard as text. The text is a header line, then
        /// each entry written by SaveEntryToQDF in selection order, then a closing "Z " line.
        /// Returns false when nothing is copied.
        /// </summary>
        bool EntryCopy()
        {
            if (HasNoEntries())
                return false;

            int previousBase1 = -1;
            bool someone = false;

            if (SetSelectedList(true) <= 0)
                return false;

            // Checks that the last-known positions of the selection never decrease. Example:
            // positions 3, 7, 5 set someone at 5, because the copy follows selection order rather
            // than list order.
            foreach (EntryListInfo qi in pdMain.Pdp.EntryListInfoSelected)
            {
                if (qi.LastKnownBase1 < previousBase1)
                {
                    someone = true;
                    break;
                }
                previousBase1 = qi.LastKnownBase1;
            }

            if (someone)
            {
                // Declining sets the clipboard to an empty string, so no earlier copy is left
                // there.
                if (MessageBox.Show(AllTexts.QUE_Selected_Order, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    Clipboard.SetDataObject("");
                    return false;
                }
            }

            StringWriter writer = new StringWriter();

            writer.WriteLine(AllTexts.CON_Clipboard_Entries);
            foreach (EntryListInfo qi in pdMain.Pdp.EntryListInfoSelected)
            {
                QDFParsingClass.SaveEntryToQDF(pdMain.Pdp, writer, qi.EntryGet);
            }
            writer.WriteLine("Z ");

            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(writer.ToString(), true);

            // Highlights the last entry of the selection at its last-known position.
            int highlightedBase1 = pdMain.Pdp.EntryListInfoSelected[pdMain.Pdp.EntryListInfoSelected.Count - 1].LastKnownBase1;
            SetHighlightedInEntryList(highlightedBase1, true, true);

            return true;
        }

        /// <summary>
        /// Removes the selected entries and highlights the entry just before the first of them.
        /// When doingCut is true, SetSelectedList gets false and no confirmation is asked. Licence
        /// 3006 is required.
        /// </summary>
        void EntryDelete(bool doingCut)
        {
            if (!LicensedNumber(3006))
                return;

            if (HasNoEntries())
                return;

            int selectedCount = SetSelectedList(!doingCut);
            // AllowSelectedEntriesReflect is consulted before the count is checked, so it runs
            // even for an empty selection.
            if (!AllowSelectedEntriesReflect())
                return;

            if (selectedCount <= 0)
                return;

            // Confirmation is asked only for a plain delete of more than one entry. A single entry
            // is removed without asking.
            if (!doingCut)
                if (selectedCount > 1)
                    if (MessageBox.Show(selectedCount.ToString() + ' ' + AllTexts.QUE_Delete_Go, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        return;

            Entry after = null;
            // after is the entry just before the first selected one. Example: a first selection at
            // position 5 gives afterPos 4 and after = Entries[3], the entry at position 4. At
            // position 1, afterPos is 0 and after stays null.
            int afterPos = pdMain.Pdp.EntryListInfoSelected[0].LastKnownBase1 - 1;
            if (afterPos > 0 && afterPos < pdMain.Pdp.Entries.Count)
            {
                after = pdMain.Pdp.Entries[afterPos - 1];
            }

            for (int n = pdMain.Pdp.EntryListInfoSelected.Count - 1; n >= 0; n--) // remove deleted ones
            {
                EntryListInfo qi = pdMain.Pdp.EntryListInfoSelected[n];
                // since we use the same names, we may have deleted another depending on how the previous deletion has impacted on the renumbering SO text info is also used
                int entryBase1 = pdMain.Pdp.EntryFindEntryBase1(qi.EntryGet, qi.LastKnownBase1);
                // A position of zero or less means the entry was not found, so nothing is removed
                // for it.
                if (entryBase1 > 0)
                {
                    pdMain.Pdp.RemoveEntryBase1(entryBase1);
                }
            }

            // The selection is cleared because its stored positions no longer match the list, and
            // the data locations are worked out again without the removed entries.
            pdMain.Pdp.EntryListInfoSelected = null;
            pdMain.Pdp.DataLocs.DataLocsChanged();
            SelectedHasChanged(false); // because of renumbering as well

            // Finds after by the entry alone, since the removals may have moved it.
            int lastKnown = pdMain.Pdp.EntryFindEntryBase1(after);
            SetHighlightedInEntryList(lastKnown, true, true);

            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }

        /// <summary>
        /// Returns the highlighted entry's current base-1 position. The position it had when
        /// highlighted serves as a hint for the search.
        /// </summary>
        internal int GetHighlightedEntryBase1()
        {
            return pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1);
        }

        /// <summary>
        /// Pastes the clipboard entries before or after the highlighted entry. When some names
        /// already exist, the user chooses: Yes replaces the existing entries in place, No hands
        /// the paste over to paste special, and Cancel stops.
        /// </summary>
        void EntryPaste(bool ifBefore)
        {
            if (!EntryPasteGetClip(out ProjectDistinct pdClip))
                return;

            if (!AllowClipEntriesReflect(pdClip.Pdp))
                return;

            int duplicateCount = 0;
            try
            {
                // Counts clipboard entries whose names are already used in the main project. A
                // failure here ends the paste before anything has changed.
                foreach (Entry entry in pdClip.Pdp.Entries)
                {
                    if ((pdMain.Pdp.EntryFindEntryBase1(entry.Name) > 0))
                        duplicateCount++;
                }
            }
            catch (Exception problem)
            {
                MessageBox.Show(problem.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (duplicateCount > 0)
            {
                DialogResult dr = MessageBox.Show(TextHandle.OccurrencesDot(duplicateCount) + AllTexts.QUE_Duplicate_Names, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == System.Windows.Forms.DialogResult.No)
                {
                    EntryPasteSpecial(ifBefore);
                    return;
                }
                else if (dr == System.Windows.Forms.DialogResult.Cancel)
                    return;
            }

            // A fresh selection is filled with each pasted entry and its position.
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

            // The paste position is the highlighted position, plus one when pasting after.
            // Anything out of range becomes 0, which means append. Example: with 10 entries and
            // entry 10 highlighted, pasting after gives 11, past the end, so the entries are
            // appended.
            int base1 = GetHighlightedEntryBase1();
            if (base1 > 0 && !ifBefore)
                base1++;
            if ((base1 < 0) || (base1 > pdMain.Pdp.Entries.Count))
                base1 = 0;

            // Under automatic locations the pasted entries follow the last location in use, as
            // paste special places them.
            EntryLog entryLog = new EntryLog(AllTexts.INF_Log_Locations, pdMain.Pdp.FullPath);
            if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None)
                pdClip.Pdp.DataLocationsAllocate(pdMain.Pdp.LocationLastUsed(), entryLog);

            foreach (Entry entryClip in pdClip.Pdp.Entries)
            {
                if (duplicateCount > 0)
                {
                    // When duplicates are being replaced, clipboard program entries are not
                    // pasted. If there is an insertion position, it still moves on by one for each
                    // of them.
                    if (entryClip is ProgramEntry)
                    {
                        if (base1 == 0)
                            continue; // cannot replace programs like this
                        base1++;
                        continue;
                    }
                    else
                    {
                        int pdMainIndex = pdMain.Pdp.EntryFindEntryBase1(entryClip.Name);
                        if (pdMainIndex > 0)
                        {
                            // A duplicate is removed and the clipboard entry goes into its old
                            // position, so a replaced entry keeps its place in the list, and under
                            // automatic locations its data location when it fits in its columns.
                            Entry entryOld = pdMain.Pdp.Entries[pdMainIndex - 1];
                            // Example: a clipboard entry spanning locations 10–12 (span 2) and an
                            // old entry at 40–43 (span 3) fit, so the clipboard entry takes
                            // location 40. An entry that is not a QueVarEntry counts as span 0.
                            if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None && entryOld.DataLocation > 0
                                && ((entryClip as QueVarEntry)?.DataLocationEnd ?? entryClip.DataLocation) - entryClip.DataLocation <= ((entryOld as QueVarEntry)?.DataLocationEnd ?? entryOld.DataLocation) - entryOld.DataLocation)
                                entryClip.DataLocation = entryOld.DataLocation;
                            pdMain.Pdp.RemoveEntryBase1(pdMainIndex);
                            // Later pastes continue right after the replaced entry's position,
                            // because base1 keeps advancing from there.
                            base1 = pdMainIndex;
                        }
                    }
                }

                if (base1 > 0)
                {
                    // InsertEntry takes a 0-based index, so base1 - 1 places the entry at position
                    // base1.
                    pdMain.Pdp.InsertEntry(base1 - 1, entryClip);
                    pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(base1, entryClip);
                    base1++;
                }
                else
                {
                    // When appending, AddEntry's result plus one is recorded as the entry's
                    // position. base1 then goes back to 0 so the next entry is appended too.
                    base1 = pdMain.Pdp.AddEntry(entryClip, true) + 1;
                    pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(base1, entryClip);
                    base1 = 0;
                }
            }

            // A card the pasted entries are placed on goes into the project's cards.
            if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None)
                pdMain.Pdp.CardsAddUsed(pdClip.Pdp);
            pdMain.Pdp.DataLocs.DataLocsChanged();
            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);

            // When a data location treatment is set, locations are extended into the same log
            // after the paste. The project is marked changed a second time only if that step
            // reports a change.
            if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.None)
            {
                if (CompanionTools.DataLocationsExtend(entryLog, pdMain, true))
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            if (entryLog.HasContents)
            {
                FormLog formLog = new FormLog(this, entryLog);
                AddOwnedForm(formLog);
                formLog.Show();
            }
        }

        /// <summary>
        /// Passes the main project, the clipboard project and the before or after choice to a modal
        /// FormPasteSpecial. Any exception that escapes it is shown in a message box.
        /// </summary>
        void EntryPasteSpecial(bool ifBefore)
        {
            if (!EntryPasteGetClip(out ProjectDistinct pdClip))
                return;

            if (!AllowClipEntriesReflect(pdClip.Pdp))
                return;

            try
            {
                FormPasteSpecial formPasteSpecial = new FormPasteSpecial(this, pdMain, pdClip, ifBefore);
                formPasteSpecial.ShowDialog();
            }
            catch (Exception problem)
            {
                MessageBox.Show(problem.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Converts each clipboard entry with MakeVariableFrom and pastes the result before or
        /// after the highlighted entry. An entry for which it returns null is skipped. Licence 3033
        /// is checked after the clipboard has been read.
        /// </summary>
        void EntryPasteAsVariables(bool ifBefore)
        {
            if (!EntryPasteGetClip(out ProjectDistinct pdClip))
                return;

            if (!LicensedNumber(3033))
                return;

            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

            // Uses the same position rule as EntryPaste: the highlighted position, plus one when
            // pasting after, and 0 (append) when out of range.
            int base1 = GetHighlightedEntryBase1();
            if (base1 > 0 && !ifBefore)
                base1++;
            if ((base1 < 0) || (base1 > pdMain.Pdp.Entries.Count))
                base1 = 0;

            // Both the appending and the inserting branch recalculate data locations.
            if (base1 <= 0)
            {
                foreach (Entry entryClip in pdClip.Pdp.Entries)
                {
                    VariableEntry ve = pdMain.Pdp.MakeVariableFrom(entryClip, false, false);
                    if (ve != null)
                    {
                        base1 = pdMain.Pdp.AddEntry(ve, true) + 1;
                        pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(base1, ve);
                    }
                }
                pdMain.Pdp.DataLocs.DataLocsChanged();
            }
            else
            {
                foreach (Entry entryClip in pdClip.Pdp.Entries)
                {
                    VariableEntry ve = pdMain.Pdp.MakeVariableFrom(entryClip, false, false);
                    if (ve != null)
                    {
                        // Inserted variables follow one another, with base1 advancing after each.
                        pdMain.Pdp.InsertEntry(base1 - 1, ve);
                        pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(base1, ve);
                        base1++;
                    }
                }
                pdMain.Pdp.DataLocs.DataLocsChanged();
            }

            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }

        /// <summary>
        /// Builds one new text variable from the clipboard entries and inserts it before or after
        /// the highlighted entry, or appends it. The clipboard entries themselves are not pasted.
        /// Licence 3033 is required.
        /// </summary>
        void EntryPasteCombine(bool ifBefore)
        {
            if (!EntryPasteGetClip(out ProjectDistinct pdClip))
                return;

            if (!LicensedNumber(3033))
                return;

            VariableEntry ve = new VariableEntry();
            ve.AnswerType = AnswerType.AsText;

            string newName = AllTexts.CON_Combined_Name;
            string prefix = AllTexts.CON_Variable_Prefix;
            if (pdMain.Pdp.NamesUpper)
            {
                newName = newName.ToUpper();
                prefix = prefix.ToUpper();
            }

            string nn = null;
            // Takes the first unused name made of prefix + newName + N, counting N from 1.
            // Example: if the names ending in 1 and 2 are taken, the variable ends in 3. The
            // chosen name is also used as its text.
            int count1 = 1;
            for (; ; )
            {
                nn = prefix + newName + count1.ToString();
                if (pdMain.Pdp.Entries.IsNameUsed(nn))
                {
                    count1++;
                    continue;
                }
                break;
            };

            ve.Name = nn;
            ve.Text = nn;

            ve.ResponseListMake();

            // Each clipboard entry that is a filter, or a question or variable with a response
            // list, a value answer or a currency answer, adds responses. Entries of any other kind
            // add nothing.
            foreach (Entry entryClip in pdClip.Pdp.Entries)
            {
                if (entryClip.EntryType == EntryTypes.Filter)
                {
                    // simple named add
                    FilterEntry fe = (FilterEntry)entryClip;
                    VariableResponse vr = new VariableResponse();
                    vr.Text = fe.Text;
                    // The response tests the filter's name as true, with the test made an integer
                    // one.
                    DefTestValue dtv = new DefTestValue(fe.Name, false, DefTestTypes.True, 1);
                    dtv.DefToInteger(); // force it to boolean in since that is what we want
                    vr.dtc = new DefTestCollection(dtv);
                    ve.ResponseList.Add(vr);
                }
                else if (entryClip.IsQuestionOrVariable)
                {
                    QueVarEntry qve = (QueVarEntry)entryClip;
                    if (qve.HasResponseFromList)
                    {
                        if (qve.HasOnePlusResponses)
                        {
                            bool firstOne = true;

                            // Only the first non-blank response carries the question's text,
                            // joined by the header text, unless it already contains that header.
                            // Later responses keep their own text.
                            foreach (Response response in qve.ResponseList)
                            {
                                if (!string.IsNullOrWhiteSpace(response.Text))
                                {
                                    VariableResponse vr = pdMain.Pdp.MakeVariableResponseFrom(entryClip, response);
                                    if (firstOne)
                                    {
                                        firstOne = false;
                                        if (!response.Text.Contains(AllTexts.CON_Text_Header))
                                            vr.Text = qve.Text + AllTexts.CON_Text_Header + response.Text;
                                    }

                                    ve.ResponseList.Add(vr);
                                }
                            }
                        }
                    }
                    else if (qve.HasResponseAsValue)
                    {
                        // simple named add
                        VariableResponse vr = new VariableResponse();
                        vr.Text = qve.Text;
                        // The OneValue test reads the entry's value. It is made an integer test
                        // unless the answer type is AsMontetary.
                        DefTestValue dtv = new DefTestValue(qve.Name, false, DefTestTypes.OneValue, 0);
                        if (qve.AnswerType != AnswerType.AsMontetary)
                            dtv.DefToInteger(); // force not text in the variable
                        vr.dtc = new DefTestCollection(dtv);
                        ve.ResponseList.Add(vr);
                    }
                    else if (qve.AnswerType == AnswerType.AsCurrency)
                    {
                        // simple named add
                        VariableResponse vr = new VariableResponse();
                        // Reached only for a currency answer that has neither a response list nor
                        // a value answer.
                        vr.Text = qve.Text;
                        vr.dtc = new DefTestCollection(new DefTestEntry(qve.Name, true, DefTestTypes.AsCurrency));
                        ve.ResponseList.Add(vr);
                    }
                }
            }

            // Numbers the gathered responses once all of them have been added.
            ve.AllocateResponseNumbers();

            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

            // Uses the same position rule as EntryPaste: the highlighted position, plus one when
            // pasting after, and 0 (append) when out of range.
            int base1 = GetHighlightedEntryBase1();
            if (base1 > 0 && !ifBefore)
                base1++;
            if ((base1 < 0) || (base1 > pdMain.Pdp.Entries.Count))
                base1 = 0;

            if (base1 <= 0)
            {
                base1 = pdMain.Pdp.AddEntry(ve, true) + 1;
                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(base1, ve);
            }
            else
            {
                pdMain.Pdp.InsertEntry(base1 - 1, ve);
                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(base1, ve);
            }

            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
            EntryUpdate(false, false);
        }
    }
}
