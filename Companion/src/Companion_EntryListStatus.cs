/*
 * Builds and maintains the rows of the main entry list, tracks the one highlighted row, fills the
 * status-bar panels, checks a project before an action, collects the current selection, and opens
 * an input or analysis file in place of the current project. EntryListItem puts the entry in each
 * row's Tag and its base-1 number in column 1, and the highlight, sort-reminder and selection code
 * all rely on that layout. The highlight state is held in three fields that
 * SetHighlightedInEntryList sets and clears together and that EnsureVisibleHighlighted reads. Both
 * open methods build the new project first and only then swap pdMain, moving the four project
 * event handlers from the old object to the new one.
 */
using System;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Xml.Serialization;

using VeldaTro.Britenix;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rebuilds one list row from an entry, so an existing row can be refilled after the entry
        /// changes. The row always ends with the same twelve cells: name, base-1 number, text,
        /// usage, categories, three data-location cells, filters, syntax, instructions, and then
        /// either the program's random name or the settings text. Every branch below adds exactly
        /// its share of cells, so a column never shifts between entry types.
        /// </summary>
        internal void EntryListItem(Portable.Library.Entry entry, int indexEntryBase1, ListViewItem lviEntry)
        {
            // when an entry is hidden, show it greyed in the list
            bool blHidden = pdMain.Pdp.IsEntryHidden(entry);

            // extract first group colour, if any
            Color colorGroup = Color.Empty;
            // Only the first group that has a colour string counts; later groups are ignored even
            // if they also carry a colour.
            if (entry.EntryGroupCollection != null)  foreach (Portable.Library.EntryGroup egg in entry.EntryGroupCollection)
            {
                if (egg.GroupColourARGB != null)
                {
                    // The colour is stored as hex text holding alpha, red, green and blue;
                    // "FF00FF00", for example, parses to the int -16711936, which FromArgb reads
                    // as opaque green.
                    colorGroup = Color.FromArgb(int.Parse(egg.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                    break;
                }
            }
            // Clearing first drops every cell from an earlier fill, so the Add calls below always
            // start from the first column.
            lviEntry.SubItems.Clear();
            lviEntry.Tag = entry;
            lviEntry.Text = entry.Name;
            lviEntry.ImageIndex = CompanionTools.GetImageIndexForEntry(entry);
            if (entry.EntryType == Portable.Library.EntryTypes.Program)
            {
                lviEntry.ForeColor = HandleProjectSettings.GetColourProgram(psMain);
            }

            // Column 1 holds the entry's base-1 position in the project. SetHighlightedInEntryList
            // reads this text back to find the row, and RemindSortedOK treats sorting on this
            // column as the list's sequence order.
            lviEntry.SubItems.Add(indexEntryBase1.ToString());

            // add entry text
            lviEntry.SubItems.Add(CompanionTools.TextToDisplay(entry.Text));

            // add usage
            if (entry.EntryType == Portable.Library.EntryTypes.Variable || entry.EntryType == Portable.Library.EntryTypes.Question)
            {
                // Questions and variables show their answer type, filters show their filter kind,
                // and every other entry shows its entry type.
                lviEntry.SubItems.Add(Portable.Library.EnumNames.FirstName(entry.AnswerType));
            }
            else if (entry.EntryType == Portable.Library.EntryTypes.Filter)
            {
                lviEntry.SubItems.Add(Portable.Library.EnumNames.FirstName(((Portable.Library.FilterEntry)entry).FilterEntryType));
            }
            else
            {
                lviEntry.SubItems.Add(Portable.Library.EnumNames.FirstName(entry.EntryType));
            }

            // add categories
            if (entry.IsQuestionOrVariable)
            {
                Portable.Library.QueVarEntry qve = (Portable.Library.QueVarEntry)entry;
                lviEntry.SubItems.Add(qve.ShowResponses());
            }

            // not data-storing
            else
            {
                lviEntry.SubItems.Add("");
            }

            // for programs color all the columns
            if (entry.EntryType == Portable.Library.EntryTypes.Program)
            {
                // At this point the row holds only the first five cells, so these are the ones
                // given the program colour here.
                foreach (ListViewItem.ListViewSubItem lvi in lviEntry.SubItems)
                {
                    lvi.ForeColor = HandleProjectSettings.GetColourProgram(psMain);
                }
            }

            // data-storing
            // add location extension
            if (entry.EntryType == Portable.Library.EntryTypes.Filter)
            {
                // Filters have no width or repeats, so the first two of the three location cells
                // stay blank, and the location is shown only for filters stored in data while
                // locations are not suppressed.
                lviEntry.SubItems.Add("");
                lviEntry.SubItems.Add("");
                Portable.Library.FilterEntry fe = (Portable.Library.FilterEntry)entry;
                if (fe.StoreInData && pdMain.Pdp.DataLocationTreatment != Portable.Library.DataLocationTreatments.Suppress)
                {
                    lviEntry.SubItems.Add(entry.DataLocation.ToString());
                }
                else
                {
                    lviEntry.SubItems.Add("");
                }
            }
            else if (entry.EntryType == Portable.Library.EntryTypes.Question)
            {
                Portable.Library.QuestionEntry qe = (Portable.Library.QuestionEntry)entry;
                // With individual locations a single width or repeat count would not describe the
                // question, so the width cell says not applicable and the repeats cell stays
                // blank.
                if (qe.IndividualLocations)
                {
                    lviEntry.SubItems.Add(Portable.Library.AllTexts.INF_List_NotApplicable);
                    lviEntry.SubItems.Add("");
                }
                else
                {
                    // A width or repeat count of zero or less is shown as an empty cell, not as a
                    // number.
                    if (qe.DataWidth > 0)
                    {
                        lviEntry.SubItems.Add(qe.DataWidth.ToString());
                    }
                    else
                    {
                        lviEntry.SubItems.Add("");
                    }

                    if (qe.DataRepeats > 0)
                    {
                        lviEntry.SubItems.Add(qe.DataRepeats.ToString());
                    }
                    else
                    {
                        lviEntry.SubItems.Add("");
                    }
                }
                // The location is left blank when locations are suppressed for the project or when
                // the answer holds several or orthogonal categories.
                if (pdMain.Pdp.DataLocationTreatment == Portable.Library.DataLocationTreatments.Suppress || qe.AnswerType == Portable.Library.AnswerType.CategoriesMultiple || qe.AnswerType == Portable.Library.AnswerType.CategoriesOrthogonal)
                {
                    lviEntry.SubItems.Add("");
                }
                else
                {
                    lviEntry.SubItems.Add(entry.DataLocation.ToString());
                }
            }
            else if (entry.EntryType == Portable.Library.EntryTypes.Variable)
            {
                Portable.Library.VariableEntry ve = (Portable.Library.VariableEntry)entry;
                // A variable stored in data shows width, repeats and location like a question. A
                // date variable not stored in data still shows its width, and any other variable
                // shows three blanks.
                if (ve.StoreInData)
                {
                    if (ve.DataWidth > 0)
                    {
                        lviEntry.SubItems.Add(ve.DataWidth.ToString());
                    }
                    else
                    {
                        lviEntry.SubItems.Add("");
                    }

                    if (ve.DataRepeats > 0)
                    {
                        lviEntry.SubItems.Add(ve.DataRepeats.ToString());
                    }
                    else
                    {
                        lviEntry.SubItems.Add("");
                    }
                    if (pdMain.Pdp.DataLocationTreatment == Portable.Library.DataLocationTreatments.Suppress)
                    {
                        lviEntry.SubItems.Add("");
                    }
                    else
                    {
                        lviEntry.SubItems.Add(entry.DataLocation.ToString());
                    }
                }
                else if (entry.AnswerType == Portable.Library.AnswerType.Date)
                {
                    // This branch is reached only when the variable is not stored in data.
                    lviEntry.SubItems.Add(ve.DataWidth.ToString());
                    lviEntry.SubItems.Add("");
                    lviEntry.SubItems.Add("");
                }
                else
                {
                    lviEntry.SubItems.Add("");
                    lviEntry.SubItems.Add("");
                    lviEntry.SubItems.Add("");
                }
            }
            else
            {
                lviEntry.SubItems.Add("");
                lviEntry.SubItems.Add("");
                lviEntry.SubItems.Add("");
            }

            // add filters
            if (entry.IsQuestionOrVariable)
            {
                lviEntry.SubItems.Add(((Portable.Library.QueVarEntry)entry).ShowBaseFilters());
            }
            else
            {
                lviEntry.SubItems.Add("");
            }

            // add compute any syntax
            if (entry.EntryType == Portable.Library.EntryTypes.Variable && (entry.AnswerType == Portable.Library.AnswerType.NumericAbsolute || entry.AnswerType == Portable.Library.AnswerType.NumericRelative))
            {
                // Only numeric variables show their arithmetic definition; filters show their test
                // definition, and every other entry gets an empty cell.
                Portable.Library.VariableEntry ve = (Portable.Library.VariableEntry)entry;
                lviEntry.SubItems.Add(ve.DefinitionArithSyntaxSpaced);
            }

            // add test syntax
            else if (entry.EntryType == Portable.Library.EntryTypes.Filter)
            {
                lviEntry.SubItems.Add(((Portable.Library.FilterEntry)entry).DefinitionTestSyntaxSpaced);
            }
            else
            {
                lviEntry.SubItems.Add("");
            }

            // add instructions
            if (entry.EntryType == Portable.Library.EntryTypes.Question && ((Portable.Library.QuestionEntry)entry).Instruct != null)
            {
                lviEntry.SubItems.Add(CompanionTools.TextToDisplay(((Portable.Library.QuestionEntry)entry).Instruct.Text));
            }
            else
            {
                lviEntry.SubItems.Add("");
            }
            // for programs add random name
            Portable.Library.ProgramEntry pe = entry as Portable.Library.ProgramEntry;
            // Programs take the random name cell, and all other entries take the settings text, so
            // both kinds still end with the same number of cells.
            if (pe != null)
            {
                if (!string.IsNullOrWhiteSpace(pe.RandomName))
                {
                    lviEntry.SubItems.Add(pe.RandomName);
                }
                else
                {
                    lviEntry.SubItems.Add("");
                }
            }
            else
            {
                // add settings
                lviEntry.SubItems.Add(CompanionTools.EntrySettingsAsText(pdMain, entry));
                // Turning off the item style lets the group colour show as the background of the
                // number cell alone.
                if (!colorGroup.IsEmpty)
                {
                    lviEntry.UseItemStyleForSubItems = false;
                    lviEntry.SubItems[1].BackColor = colorGroup;
                }
            }

            // This runs last because turning the item style back on makes every cell use the
            // item's grey text and drops the group background set above.
            if (blHidden)
            {
                // force display to be grey
                lviEntry.UseItemStyleForSubItems = true;
                lviEntry.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        /// <summary>
        /// Returns true only when the list is sorted on the base-1 number column, or when the user,
        /// reminded that the list is sorted, chooses to carry on anyway. Any other outcome returns
        /// false, so the caller should stop.
        /// </summary>
        private bool RemindSortedOK(bool MustBeSequence)
        {
            if (lveis.ListViewSortColumn != 1)
            {
                if (MustBeSequence)
                {
                    if (MessageBox.Show(Portable.Library.AllTexts.QUE_List_NotSequence, Portable.Library.AllTexts.INF_Banner_Question, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        // The list is sorted back into sequence order, but false is still
                        // returned, so the user repeats the action on the re-sorted list.
                        lveis.ListViewSortColumn = 1;
                        lveis.ListViewIsNumeric = false;
                        listViewEntries.Sort();
                        EnsureVisibleHighlighted();
                    }
                    // When sequence order is required, an unsorted list never lets the action go
                    // ahead, whatever the answer.
                    return false;
                }
                else
                {
                    // might be okay - remind if sorted
                    DialogResult dr = MessageBox.Show(Portable.Library.AllTexts.QUE_List_Sorted, Portable.Library.AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Cancel stops the action, Yes re-sorts and stops it, and No falls through to
                    // return true, so the action runs on the list as it is sorted.
                    if (dr == DialogResult.Cancel)
                    {
                        return false;
                    }
                    if (dr == DialogResult.Yes)
                    {
                        lveis.ListViewSortColumn = 1;
                        lveis.ListViewIsNumeric = false;
                        listViewEntries.Sort();
                        EnsureVisibleHighlighted();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// put a highlight on a specific entry row
        /// </summary>
        /// <param name="newBase1">the row containing the entry</param>
        /// <param name="makeVisible">whether to ensure the row is visible</param>
        /// <param name="mustDo">whether to always do the highlight even if its already on</param>
        internal void SetHighlightedInEntryList(int newBase1, bool makeVisible, bool mustDo)
        {
            // An empty list resets all three highlight fields together, so
            // EnsureVisibleHighlighted and later calls see no highlighted row.
            if (listViewEntries.Items.Count == 0)
            {
                entryInListViewHighlighted = null;
                entryInListViewHighlightedBase1 = 0;
                lviEntryInListViewHighlighted = null;
                return;
            }
            // The wait cursor is restored at the end, and any exception is swallowed so that this
            // restore is still reached.
            Cursor c = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                bool blChanging = false;
                // An existing highlight is cleared when mustDo is set or when its entry is no
                // longer at newBase1. The project search starts from the stored position as a
                // hint, so an entry that moved after an insert or delete is still found under its
                // new number.
                if (entryInListViewHighlightedBase1 > 0)
                {
                    blChanging = mustDo;
                    if (newBase1 != pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1))
                    {
                        blChanging = true;
                    }
                }
                // A new highlight is set when mustDo is set, when the old one is being cleared, or
                // when nothing is highlighted. When the same row is already highlighted and mustDo
                // is false, nothing changes at all.
                bool blSetting = mustDo | blChanging;
                if (entryInListViewHighlightedBase1 <= 0)
                {
                    blSetting = true;
                }

                // mustDo forces a clear and a re-highlight of the same row, which restores its
                // colour after EntryListItem has rebuilt that row's cells.
                if (blChanging)
                {
                    lviEntryInListViewHighlighted.UseItemStyleForSubItems = false;
                    lviEntryInListViewHighlighted.BackColor = listViewEntries.BackColor;
                    // Cells from index 2 onward get the list background back; the number cell at
                    // index 1 is left alone, so its group colour stays.
                    for (int j = 2; j < lviEntryInListViewHighlighted.SubItems.Count; j++)
                    {
                        lviEntryInListViewHighlighted.SubItems[j].BackColor = listViewEntries.BackColor;
                    }
                    entryInListViewHighlighted = null;
                    entryInListViewHighlightedBase1 = 0;
                    lviEntryInListViewHighlighted = null;
                }

                // A newBase1 of zero, or one beyond either the project or the list, clears any
                // highlight and sets none.
                if (blSetting && newBase1 > 0 && newBase1 <= pdMain.Pdp.Entries.Count && newBase1 <= listViewEntries.Items.Count)
                {
                    Portable.Library.Entry entry = pdMain.Pdp.Entries[newBase1 - 1];
                    // find position on list - base1 - is NOT same as display position required because the entries can be sorted on different keys
                    foreach (ListViewItem lvi in listViewEntries.Items)
                    {
                        // The row is found by its number column, not its display position. With
                        // the list sorted by name, for example, entry 5 can be the first row on
                        // screen.
                        if (Convert.ToInt32(lvi.SubItems[1].Text) == newBase1)
                        {
                            lviEntryInListViewHighlighted = lvi;
                            break;
                        }
                    }
                    // If no row carries that number, the three fields stay cleared, so the
                    // highlight state never points at a missing row.
                    if (lviEntryInListViewHighlighted != null)
                    {
                        entryInListViewHighlighted = entry;
                        entryInListViewHighlightedBase1 = newBase1;
                        lviEntryInListViewHighlighted.UseItemStyleForSubItems = false;
                        lviEntryInListViewHighlighted.BackColor = HandleProjectSettings.GetColorHighlight(psMain);
                        for (int j = 2; j < lviEntryInListViewHighlighted.SubItems.Count; j++)
                        {
                            lviEntryInListViewHighlighted.SubItems[j].BackColor = HandleProjectSettings.GetColorHighlight(psMain);
                        }
                    }
                }
                // Scrolling happens even when no row is highlighted; EnsureVisibleHighlighted then
                // does nothing.
                if (makeVisible)
                {
                    EnsureVisibleHighlighted();
                }
            }
            catch
            {
                ;
            }
            this.Cursor = c;
        }

        /// <summary>
        /// Scrolls the list to the highlighted row, if there is one. This call is also made after a
        /// re-sort, because sorting moves the row.
        /// </summary>
        private void EnsureVisibleHighlighted()
        {
            if (lviEntryInListViewHighlighted != null)
            {
                lviEntryInListViewHighlighted.EnsureVisible();
            }
        }

        /// <summary>
        /// get the directory of the project
        /// </summary>
        /// <returns>directory for the project</returns>
        public string GetProjectDirectory()
        {
            // The folder from the settings is used unless a project is loaded and has a directory
            // of its own.
            string strBank = psMain.ProjectFolder;
            if (pdMain != null)
            {
                if (pdMain.Pdp.ProjectDirectory != null)
                {
                    strBank = pdMain.Pdp.ProjectDirectory;
                }
            }
            return strBank;
        }

        /// <summary>
        /// Shows an error and returns true when the project has no entries, so the caller can stop.
        /// </summary>
        public bool HasNoEntries()
        {
            if (pdMain.Pdp.IsProjectEmpty())
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Entry_None, Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A project that has never been saved has no directory; the user is asked to save first,
        /// and true tells the caller to stop.
        /// </summary>
        public bool HasNoName()
        {
            // see if have a directory
            if (pdMain.Pdp.ProjectDirectory == null)
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Save_Please, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        /// <summary>
        /// check that the project is correct for creating user data applications, data analysis libraries and/or checking programs
        /// </summary>
        /// <returns>true if project has errors</returns>
        private bool NotFitForData()
        {
            // Each flag below picks one kind of finding for the log: errors are always included,
            // while duplicates and warnings are included only if the user answers Yes to their
            // question.
            bool blDoWarnings = false;
            bool blDoErrors = false;
            bool blDoDuplicates = false;

            // Errors always make this method return true, so the caller stops after the log is
            // shown.
            if (pdMain.Pdp.HasErrors)
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Project_HasErrors, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                blDoErrors = true;
            }
            if (pdMain.Pdp.HasDuplicates)
            {
                DialogResult drDuplicates = MessageBox.Show(Portable.Library.AllTexts.QUE_Project_HasDuplicates, Portable.Library.AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Any answer other than No includes duplicates in the log. A No leaves the flag
                // off and, with nothing else found, lets the caller go ahead.
                if (drDuplicates != DialogResult.No)
                {
                    blDoDuplicates = true;
                }
            }
            // Warnings are raised only once per project and never for data-entry-only projects.
            // Once they have been raised, later calls go ahead without asking, even if the
            // warnings remain.
            if (pdMain.Pdp.HasWarnings && !pdMain.Pdp.DataEntryOnly && !pdMain.Pdp.WarnedProjectErrors)
            {
                // The flag is set before the question, so even an answer of No counts as having
                // been warned.
                pdMain.Pdp.WarnedProjectErrors = true;
                DialogResult dr = MessageBox.Show(Portable.Library.AllTexts.QUE_Project_HasWarnings, Portable.Library.AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr != DialogResult.No)
                {
                    blDoWarnings = true;
                }
            }
            // For example, a first call on a project with warnings only, answered No, leaves all
            // three flags false and returns false.
            if (blDoErrors || blDoDuplicates || blDoWarnings)
            {
                Cursor c = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // must recheck all for this - could have been an unsaved program that was corrected
                    Portable.Library.EntryLog lr = new Portable.Library.EntryLog(Portable.Library.AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath) { ShowInfos = false, ShowWarnings = blDoWarnings, ShowErrors = blDoErrors, ShowDuplicates = blDoDuplicates };
                    // All entries are checked again because the stored error state may be out of
                    // date, and the log shows only the kinds the flags select.
                    VeldaTro.Britenix.Library.CheckEntryClass.CheckBuildAll(false, lr, pdMain.Pdp, null);
                    if (lr.HasContents)
                    {
                        // The log window is modeless and owned by this form, so the user can keep
                        // it open next to the project.
                        FormLog fl = new FormLog(this, lr, null);
                        this.AddOwnedForm(fl);
                        fl.Show();
                    }
                    else
                    {
                        MessageBox.Show(Portable.Library.AllTexts.INF_Log_Empty, Portable.Library.AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.Cursor = c;
                }
                // True is returned here even when the log turns out empty or the check throws,
                // because the user chose to look at the findings instead of going on.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Upload needs a study name first, and then a URL, user and password, none of them blank
        /// or whitespace only.
        /// </summary>
        private bool HasNoUpload()
        {
            if (HasNoStudy())
            {
                return true;
            }
            if (string.IsNullOrWhiteSpace(pdMain.Pdp.StrUploadURL) || string.IsNullOrWhiteSpace(pdMain.Pdp.StrUploadPassword) || string.IsNullOrWhiteSpace(pdMain.Pdp.StrUploadUser))
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Global_UploadFTP, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        private bool HasNoStudy()
        {
            if (string.IsNullOrWhiteSpace(pdMain.Pdp.strStudyName))
            {
                MessageBox.Show(Portable.Library.AllTexts.ERR_Study_Missing, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restarts the delayed selection event and shows the selected-row count on the status bar.
        /// </summary>
        private void SelectedToStatus()
        {
            try
            {
                // Passing true only restarts the countdown, so fast selection changes do not each
                // raise the project event.
                SelectedHasChanged(true);

                // For 3 selected rows, for example, the panel reads two spaces, "3", a space and
                // the selected-text label.
                StringBuilder sb = new StringBuilder("  ");
                int iSelected = listViewEntries.SelectedItems.Count;
                sb.Append(iSelected.ToString());
                sb.Append(" ");
                sb.Append(Portable.Library.AllTexts.INF_List_Selected);
                statusBarPanelSelected.Text = sb.ToString();
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Screen, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Fills the status-bar panels from the project's global settings. The long text goes to
        /// the global panel, and a short code per setting goes to the letters panel.
        /// </summary>
        private void GlobalToStatus()
        {
            StringBuilder sb = new StringBuilder();
            // Each code is added with a leading space. A project with data, fixed locations,
            // binary, card format and record length 80, for example, gives " DAT U B M 80".
            string lettersToShow = "";
            // LOCATION EXTENSION
            if (pdMain.Pdp.HasCSVData)
            {
                statusBarPanelLocations.Text = Portable.Library.AllTexts.INF_Global_HasData;
                lettersToShow += " DAT";
            }
            // Exactly one of the three location treatments is shown, so the locations panel always
            // ends with one of these texts.
            if (pdMain.Pdp.DataLocationTreatment == Portable.Library.DataLocationTreatments.Exists)
            {
                statusBarPanelLocations.Text = Portable.Library.AllTexts.INF_Global_Exist;
                lettersToShow += " F";
            }
            else if (pdMain.Pdp.DataLocationTreatment == Portable.Library.DataLocationTreatments.Fixed)
            {
                statusBarPanelLocations.Text = Portable.Library.AllTexts.INF_Global_Fixed;
                lettersToShow += " U";
            }
            else
            {
                statusBarPanelLocations.Text = Portable.Library.AllTexts.INF_Global_Automatic;
                lettersToShow += " P";
            }

            // BINARY/CHARACTER
            if (pdMain.Pdp.BinaryDataFormat)
            {
                sb.Append(Portable.Library.AllTexts.INF_Global_Binary);
                lettersToShow += " B";
            }
            else
            {
                sb.Append(Portable.Library.AllTexts.INF_Global_Character);
                lettersToShow += " C";
            }

            // add separator
            sb.Append(Portable.Library.AllTexts.INF_Separator_Bar);

            // CARDS/LONG
            if (pdMain.Pdp.CardDataFormat)
            {
                sb.Append(Portable.Library.AllTexts.INF_Global_Cards);
                lettersToShow += " M";
            }
            else
            {
                sb.Append(Portable.Library.AllTexts.INF_Global_Long);
                lettersToShow += " O";
            }

            // Record length, serial range and card range are added only when their values are
            // positive, and the card range only in card format, each after its own separator.
            if (pdMain.Pdp.RecordLength > 0)
            {
                // add separator
                sb.Append(Portable.Library.AllTexts.INF_Separator_Bar);
                sb.Append(Portable.Library.AllTexts.INF_Global_Length);
                sb.Append(" ");
                sb.Append(pdMain.Pdp.RecordLength.ToString());
                lettersToShow += " " + pdMain.Pdp.RecordLength.ToString();
            }

            // add separator
            sb.Append(Portable.Library.AllTexts.INF_Separator_Bar);

            sb.Append(Portable.Library.AllTexts.INF_Global_Order);
            sb.Append(" ");
            sb.Append(pdMain.Pdp.DataCodeOrder);

            // The serial range is shown as start, the thru separator, then end.
            if (pdMain.Pdp.LocationSerial > 0)
            {
                // add separator
                sb.Append(Portable.Library.AllTexts.INF_Separator_Bar);

                sb.Append(Portable.Library.AllTexts.INF_Global_Serial);
                sb.Append(" ");
                sb.Append(pdMain.Pdp.LocationSerial.ToString());
                sb.Append(Portable.Library.AllTexts.INF_Separator_Thru);
                sb.Append(pdMain.Pdp.LocationSerialEnd.ToString());
            }

            if (pdMain.Pdp.CardDataFormat && pdMain.Pdp.LocationCard > 0)
            {
                // add separator
                sb.Append(Portable.Library.AllTexts.INF_Separator_Bar);

                sb.Append(Portable.Library.AllTexts.INF_Global_Card);
                sb.Append(" ");
                sb.Append(pdMain.Pdp.LocationCard.ToString());
                sb.Append(Portable.Library.AllTexts.INF_Separator_Thru);
                sb.Append(pdMain.Pdp.LocationCardEnd.ToString());
            }

            // The project title is passed through the same display conversion used for entry text
            // in the list.
            statusBarPanelLetters.Text = lettersToShow;
            statusBarPanelGlobal.Text = sb.ToString();

            statusBarPanelTitle.Text = CompanionTools.TextToDisplay(pdMain.Pdp.ProjectTitle);
        }

        /// <summary>
        /// Shows whether the project has unsaved changes, both on the save button's image and in
        /// the changed panel.
        /// </summary>
        internal void ChangedToStatus()
        {
            try
            {
                if (pdMain.Pdp.HasChanged)
                {
                    // Image 2 marks unsaved changes and image 1 marks a saved project.
                    toolBarFileSave.ImageIndex = 2;
                    statusBarPanelChanged.Text = Portable.Library.AllTexts.INF_Project_Changed;
                    statusBarPanelChanged.AutoSize = StatusBarPanelAutoSize.Contents;
                }
                else
                {
                    toolBarFileSave.ImageIndex = 1;
                    // Auto-size is turned off before the text is cleared and the width is set, so
                    // the panel shrinks to one pixel and stays there.
                    statusBarPanelChanged.AutoSize = StatusBarPanelAutoSize.None;
                    statusBarPanelChanged.Text = "";
                    statusBarPanelChanged.Width = 1;
                }
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Screen, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
        }

        // ListView must have HideSelection=false
        // make a list of the selected base 1 entries numbers from the main entry list that are show selected
        public int SetSelectedList(bool messageIfNone)
        {
            // The shared selection is cleared first, so if collecting it fails, the project is
            // left with no selection instead of an old one.
            pdMain.Pdp.EntryListInfoSelected = null;

            try
            {
                Portable.Library.EntryListInfoCollection elicSelected;
                // The collected selection becomes the project's current selection, and the count
                // of selected rows is returned.
                int iResult = SetSelectedList(messageIfNone, out elicSelected);
                pdMain.Pdp.EntryListInfoSelected = elicSelected;
                return iResult;
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Selection, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 0;
            }
        }

        /// <summary>
        /// Collects the selected rows into a new collection, keyed by each entry's base-1 position,
        /// and returns how many rows are selected. It returns 0, and optionally shows an error,
        /// when nothing is selected or an exception occurs.
        /// </summary>
        public int SetSelectedList(bool messageIfNone, out Portable.Library.EntryListInfoCollection elicSelected)
        {
            elicSelected = new Portable.Library.EntryListInfoCollection();

            try
            {
                int iCount = listViewEntries.SelectedItems.Count;

                // With nothing selected, the collection is returned empty.
                if (iCount <= 0)
                {
                    if (messageIfNone)
                    {
                        MessageBox.Show(Portable.Library.AllTexts.ERR_Selected_None, Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return 0;
                }

                int iLimit = 0;

                // must limit the results to the maximum entries, because could sort out of order when duplicates
                foreach (ListViewItem lvi in listViewEntries.SelectedItems)
                {
                    if (iLimit >= iCount)
                    {
                        break;
                    }
                    // The Tag was set by EntryListItem. The position is found in the project, not
                    // read from the number column, so it is current even if the row has not been
                    // refreshed.
                    Portable.Library.Entry entry = (Portable.Library.Entry)lvi.Tag;
                    elicSelected.AddKnownBase1(pdMain.Pdp.EntryFindEntryBase1(entry), entry);
                }

                // The result is the number of selected rows, not the number of items that went
                // into the collection.
                return iCount;
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Selection, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 0;
            }
        }

        /// <summary>
        /// to trigger programs that are dependent on selected entries, or to start a delay before such a trigger
        /// </summary>
        /// <param name="delayEvent">whether to impose a (possibly long?) delay before initiating trigger, e.g. on or off</param>
        internal void SelectedHasChanged(bool delayEvent)
        {
            // Calls the project's selection event now, or delays it by restarting the timer.
            try
            {
                // The timer is stopped first, so each delayed call restarts the countdown from
                // zero and a series of quick calls ends in a single later event.
                timerSelected.Stop();

                if (delayEvent)
                {
                    // restart countdown
                    timerSelected.Start();
                }
                else
                {
                    // no delay required, so initiate change event
                    pdMain.Pdp.SelectedChangedPostEvent();
                }
            }
            catch (System.Exception x)
            {
                System.Windows.Forms.MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Selection, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Reads an input file (.qpsmrinp) as the project, marked for data entry only, so that data
        /// entry starts with the file's options once it is open. The current project stays
        /// untouched unless the whole file reads.
        /// </summary>
        private bool OpenQPSMRinp(string sProjectToOpen, out bool OptionsCancelled)
        {
            // OptionsCancelled is always false when this method returns.
            OptionsCancelled = false;
            bool blOpenOK = false;

            Cursor c = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                Portable.Library.ProjectDetailsPortable pdpLoaded;
                System.Collections.Generic.List<Portable.Library.PackagePartInfo> ppiList;
                Portable.Library.InputFileDefinition ifd;
                Portable.Library.InputFileCheck ifc;
                Portable.Library.InputFileOptions ifo;
                // If the read fails, the method returns false and pdMain is left untouched.
                if (Library.PackageHandling.ReadQPSMRinp(sProjectToOpen, out pdpLoaded, out ppiList, out ifd, out ifc, out ifo))
                {
                    // the plain input window shows no pictures, so their copies go at once
                    Library.PackageHandling.DeletePackageTempFiles(ppiList);
                    // The loaded project is wrapped and prepared completely—definitions rebuilt,
                    // full path set, group list made—before it replaces pdMain.
                    Library.ProjectDistinct pdTemp = new Library.ProjectDistinct() { Pdp = pdpLoaded };
                    RebuildDefinitions(pdTemp.Pdp, sProjectToOpen);
                    Portable.Library.GeneralProject.SetProjectFullPath(pdTemp.Pdp, sProjectToOpen);
                    pdTemp.Pdp.MakeEntryGroupList();

                    // The four handlers are removed from the old project before the swap, so it
                    // can no longer call into this form, and then they are added to the new one.
                    pdMain.Pdp.EhEntryChanged -= new Portable.Library.EventHandlerEntryChanged(this.pdMain_ehEntryChanged);
                    pdMain.Pdp.EhReloadRequested -= new Portable.Library.ProjectDetailsPortable.EventHandlerReloadRequested(this.pdMain_ehReloadRequested);
                    pdMain.Pdp.EhProjectChanged -= new EventHandler(this.pdMain_ehProjectChanged);
                    pdMain.Pdp.EhHelpCall -= new Portable.Library.ProjectDetailsPortable.EventHandlerHelpCall(this.pdp_ehHelpCall);
                    pdMain = pdTemp;
                    pdMain.Pdp.EhEntryChanged += new Portable.Library.EventHandlerEntryChanged(this.pdMain_ehEntryChanged);
                    pdMain.Pdp.EhReloadRequested += new Portable.Library.ProjectDetailsPortable.EventHandlerReloadRequested(this.pdMain_ehReloadRequested);
                    pdMain.Pdp.EhProjectChanged += new EventHandler(this.pdMain_ehProjectChanged);
                    pdMain.Pdp.EhHelpCall += new Portable.Library.ProjectDetailsPortable.EventHandlerHelpCall(this.pdp_ehHelpCall);
                    blOpenOK = true;
                }
                // The cursor is restored on both the success and the exception path, before
                // returning.
                this.Cursor = c;
            }
            catch (System.Exception x)
            {
                this.Cursor = c;
                MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return blOpenOK;
        }

        /// <summary>
        /// Opens an analysis file as a read-only project, with its data table loaded into
        /// drbAnalysis. It returns true only when the whole file was read and swapped in;
        /// OptionsCancelled is always false.
        /// </summary>
        private bool OpenQPSMRan(string sProjectToOpen, out bool OptionsCancelled)
        {
            OptionsCancelled = false;
            bool blOpenOK = false;

            Cursor c = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                XmlTextReader textReader = new XmlTextReader(sProjectToOpen);
                // With no resolver, the reader does not fetch any external resource that the file
                // names.
                textReader.XmlResolver = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (Portable.Library.AnalysisFileHeader));
                Portable.Library.AnalysisFileHeader aer = (Portable.Library.AnalysisFileHeader)xmlSerializer.Deserialize(textReader);
                textReader.Close();

                Portable.Library.AnalysisFileOptions ao;
                Library.ProjectDistinct pdTemp;
                DataSet dsTemp;
                // The header is split into the analysis options, a new project and the data set
                // saved with it.
                CompanionTools.GetAnalysisFileHeader(aer, out ao, out pdTemp, out dsTemp);

                // note that can have an analysis file with NO questions in the full project
                RebuildDefinitions(pdTemp.Pdp, sProjectToOpen);

                Portable.Library.GeneralProject.SetProjectFullPath(pdTemp.Pdp, sProjectToOpen);

                pdTemp.Pdp.MakeEntryGroupList();

                // The block is built on the new project and makes its own data set, which is then
                // replaced by the loaded set and its first table. The loaded set must therefore
                // hold at least one table.
                drbAnalysis = new Portable.Library.DataRecordBlock(pdTemp.Pdp);
                drbAnalysis.MakeDataSet();
                drbAnalysis.DataSet = dsTemp;
                // tables
                drbAnalysis.DataTable = dsTemp.Tables[0];

                // this is why it is read only
                pdTemp.Pdp.AnalysisOnly = true;

                // swap all events over first
                pdMain.Pdp.EhEntryChanged -= new Portable.Library.EventHandlerEntryChanged(this.pdMain_ehEntryChanged);
                pdMain.Pdp.EhReloadRequested -= new Portable.Library.ProjectDetailsPortable.EventHandlerReloadRequested(this.pdMain_ehReloadRequested);
                pdMain.Pdp.EhProjectChanged -= new EventHandler(this.pdMain_ehProjectChanged);
                pdMain.Pdp.EhHelpCall -= new Portable.Library.ProjectDetailsPortable.EventHandlerHelpCall(this.pdp_ehHelpCall);
                // switchperoo!
                pdMain = pdTemp;
                // As in OpenQPSMRinp, the handlers are moved from the old project object to the
                // new one, so the form responds only to events from the project it shows.
                pdMain.Pdp.EhEntryChanged += new Portable.Library.EventHandlerEntryChanged(this.pdMain_ehEntryChanged);
                pdMain.Pdp.EhReloadRequested += new Portable.Library.ProjectDetailsPortable.EventHandlerReloadRequested(this.pdMain_ehReloadRequested);
                pdMain.Pdp.EhProjectChanged += new EventHandler(this.pdMain_ehProjectChanged);
                pdMain.Pdp.EhHelpCall += new Portable.Library.ProjectDetailsPortable.EventHandlerHelpCall(this.pdp_ehHelpCall);
                blOpenOK = true;

                this.Cursor = c;
            }
            catch (System.Exception x)
            {
                // Any exception before the swap leaves pdMain as it was, so the current project
                // stays open.
                this.Cursor = c;
                MessageBoxButtons mbb = MessageBoxButtons.OK;
                MessageBoxIcon mbi = MessageBoxIcon.Error;
                MessageBox.Show(x.Message, Portable.Library.AllTexts.INF_Banner_Request, mbb, mbi);
            }

            return blOpenOK;
        }
    }
}
