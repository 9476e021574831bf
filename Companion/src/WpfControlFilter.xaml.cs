/*
 * Edits a filter's logic definition, held in euib.Dtc, and keeps its views in step: the syntax
 * text box, a list view with one row per test, a panel showing the bracket levels, and a free
 * description text. Typing, the insert, edit, bracket, delete and And/Or controls, and the F, T
 * and R buttons all end in EntryUpdateFilter. That method validates through CheckDefinition,
 * rebuilds the views, rewrites the description unless it is locked and raises the update events.
 * The owner pushes state back in through EntryUpdateShowFilter and EntryUpdateUndoFilter.
 * euib.InEntryShow is the shared guard: while it is set, the change handlers of the text boxes and
 * radio buttons return at once instead of re-entering. WpfControlFilterStart must run before any
 * handler, because it fills the fields every other method reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfControlFilter : UserControl
    {
        /// <summary>
        /// Project settings, used for the font and handed to every dialog this control opens.
        /// </summary>
        ProjectSettings psMain;
        /// <summary>
        /// Project details: the entry list that tests are looked up in by base-1 number, the source
        /// for the checks in CheckDefinition and for turning a definition into text.
        /// </summary>
        ProjectDetailsPortable Pdp;

        /// <summary>
        /// State shared with the owner: the definition being edited (Dtc), its description
        /// (DefinitionText), the InEntryShow guard, the filter kind flags and the entry on show.
        /// </summary>
        EntryUpdateInfoBasic euib;

        /// <summary>
        /// Raised by ShowFilterLog, only when the check log has content, so the subscriber can
        /// display it.
        /// </summary>
        public event EventHandlerFilterShowLog ehFilterShowLog;

        /// <summary>
        /// Raised at the end of EntryUpdateFilter for each accepted change; a typed syntax that
        /// fails the checks returns before it is raised.
        /// </summary>
        public event EventHandlerFilterHasChanged ehFilterHasChanged;

        /// <summary>
        /// Raised by EntryUpdateFilter with a FilterWhatChanged value that says which part the
        /// subscriber should refresh.
        /// </summary>
        public event EventHandlerFilterUpdated ehFilterUpdated;

        /// <summary>
        /// Previous and Next only forward the click as events; nothing in this control changes.
        /// Both buttons are hidden unless the filter is a response filter.
        /// </summary>
        public event EventHandlerPreviousResponse ehPreviousResponse;

        public event EventHandlerNextResponse ehNextResponse;

        /// <summary>
        /// Row data for listViewTests. FilterTestsShow rebuilds it with exactly one row per test of
        /// euib.Dtc, in the same order, so a row index is also a Dtc index.
        /// </summary>
        public ObservableCollection<ListViewTestsData> lvtds;

        /// <summary>
        /// Tests behind the selected rows, in list order, or null when no row is selected. Insert
        /// and edit replace it with the tests they have just added.
        /// </summary>
        DefTestCollection dtcSelected;

        /// <summary>
        /// Filled by FilterTestsGetSelected with the test of every row, selected or not.
        /// </summary>
        DefTestCollection dtcFocused;

        /// <summary>
        /// Log restarted by each CheckDefinition call and shown through ehFilterShowLog.
        /// </summary>
        EntryLog elFilter;

        /// <summary>
        /// Deepest order level of the definition, set by FilterLevelShow; it numbers the top row of
        /// the level panel.
        /// </summary>
        int maxLevelFilter;

        /// <summary>
        /// Result of the last CheckDefinition. It is also true for an empty syntax and is set true
        /// when a new entry is first shown. IsDefinitionOK and IsDefinitionFaulty read it.
        /// </summary>
        bool isValidDefinition;

        /// <summary>
        /// When true, the description keeps the text as typed and is not regenerated from the
        /// definition. The lock button toggles it.
        /// </summary>
        bool textIsLocked;

        public WpfControlFilter()
        {
            InitializeComponent();

            // Double-click is hooked here in code. It either edits the single selected test or
            // toggles its operator, through FilterTestsDouble.
            listViewTests.MouseDoubleClick += new MouseButtonEventHandler(listViewTests_MouseDoubleClick);
        }

        /// <summary>
        /// Stores the shared objects and sets up the view. Every other method reads these fields,
        /// so this must be called before the control receives any input.
        /// </summary>
        public void WpfControlFilterStart(ProjectSettings psMainIn, ProjectDetailsPortable pdpMainIn, EntryUpdateInfoBasic euibIn, EntryLog elFilterIn)
        {
            psMain = psMainIn;
            Pdp = pdpMainIn;
            euib = euibIn;
            elFilter = elFilterIn;

            // Fresh row collection; FilterTestsShow clears and refills this same instance.
            lvtds = new ObservableCollection<ListViewTestsData>();

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // Previous, Next and R apply only to a response filter. F, T and undo apply to an
            // entry filter or a response filter.
            if (!euib.FilterIsResponse)
            {
                buttonPrevious.Visibility = Visibility.Hidden;
                buttonNext.Visibility = Visibility.Hidden;
                buttonR.Visibility = Visibility.Hidden;
            }
            if (!euib.FilterIsEntry && !euib.FilterIsResponse)
            {
                buttonF.Visibility = Visibility.Hidden;
                buttonT.Visibility = Visibility.Hidden;
                buttonUndoText.Visibility = Visibility.Hidden;
            }

            // A start name skips the entry chooser and opens the test dialog directly. dtcSelected
            // is still null here, so the new test is appended after an And operator, and
            // EntryUpdateFilter then tidies the definition.
            if (!String.IsNullOrWhiteSpace(euib.StrNameForFirstTest))
            {
                FilterUpdateInsert(false, euib.StrNameForFirstTest);
            }
        }

        private void buttonF_Click(object sender, RoutedEventArgs e)
        {
            // The guard makes textBoxFilterSyntax_TextChanged return, so the explicit
            // EntryUpdateFilter call below parses the new syntax exactly once.
            euib.InEntryShow = true;
            textBoxFilterSyntax.Text = "F";
            euib.InEntryShow = false;

            EntryUpdateFilter(EntryParts.PartAll, true);
        }

        private void buttonT_Click(object sender, RoutedEventArgs e)
        {
            // Same guarded write as for F, followed by one explicit syntax update.
            euib.InEntryShow = true;
            textBoxFilterSyntax.Text = "T";
            euib.InEntryShow = false;

            EntryUpdateFilter(EntryParts.PartAll, true);
        }

        private void buttonR_Click(object sender, RoutedEventArgs e)
        {
            // Same guarded write as for F, followed by one explicit syntax update.
            euib.InEntryShow = true;
            textBoxFilterSyntax.Text = "R";
            euib.InEntryShow = false;

            EntryUpdateFilter(EntryParts.PartAll, true);
        }

        private void buttonPrevious_Click(object sender, RoutedEventArgs e)
        {
            ehPreviousResponse?.Invoke(this, new EventArgs());
        }

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            ehNextResponse?.Invoke(this, new EventArgs());
        }

        private void textBoxFilterSyntax_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke and on every programmatic write; the InEntryShow check in
            // EntryUpdateFilter stops the programmatic writes. An incomplete syntax fails the
            // checks and leaves euib.Dtc as it was.
            EntryUpdateFilter(EntryParts.PartAll, true);
        }

        private void textBoxFilterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A description edit only stores the text; the definition is not touched.
            EntryUpdateFilter(EntryParts.PartText, false);
        }

        private void buttonFilterDef_Click(object sender, RoutedEventArgs e)
        {
            ShowFilterLog();
        }

        private void buttonUndoText_Click(object sender, RoutedEventArgs e)
        {
            FilterUndoText();
        }

        private void buttonLock_Click(object sender, RoutedEventArgs e)
        {
            // Locking changes only the flag and the icon. The current description stays until the
            // next valid update made while unlocked overwrites it.
            textIsLocked = !textIsLocked;
            if (textIsLocked)
            {
                buttonLockImage.Source = (BitmapImage)FindResource("ImageEditLockOn");
            }
            else
            {
                buttonLockImage.Source = (BitmapImage)FindResource("ImageEditLockOff");
            }

        }

        private void listViewTests_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Ignores clicks that arrive while the control is writing its own state.
            if (euib.InEntryShow)
            {
                return;
            }
            // The selection is read first, because both the button state and FilterTestsDouble
            // work from dtcSelected.
            FilterTestsGetSelected();
            FilterTestsButtons();
            FilterTestsDouble();
        }

        private void listViewTests_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps dtcSelected and the enabled buttons in step with the list. Every editing
            // method relies on this having run.
            FilterTestsGetSelected();
            FilterTestsButtons();
        }

        private void buttonInsertBefore_Click(object sender, RoutedEventArgs e)
        {
            // Inserts before the first selected test, or at the start when nothing is selected,
            // after the entry chooser has run.
            FilterUpdateInsert(true, null);
        }

        private void buttonInsert_Click(object sender, RoutedEventArgs e)
        {
            FilterUpdateInsert(false, null);
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            FilterUpdateEdit();
        }

        /// <summary>
        /// Checked events also fire when FilterTestsButtons sets IsChecked. Those arrive under
        /// InEntryShow, and FilterUpdateAndOr ignores them.
        /// </summary>
        private void radioButtonAnd_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (radioButtonAnd.IsChecked == true)
            {
                FilterUpdateAndOr(true);
            }
        }

        private void radioButtonOr_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (radioButtonOr.IsChecked == true)
            {
                FilterUpdateAndOr(false);
            }
        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            FilterTestsUp();
        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            FilterTestsDown();
        }

        private void buttonHigher_Click(object sender, RoutedEventArgs e)
        {
            FilterTestsHigher();
        }

        private void buttonLower_Click(object sender, RoutedEventArgs e)
        {
            FilterTestsLower();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            FilterTestsDelete();
        }

        /// <summary>
        /// Central update path, in three modes. PartAll with ChangedSyntax parses the syntax box.
        /// PartAll without it takes euib.Dtc as already edited by a button. PartText only stores
        /// the description. Example: typing an incomplete syntax parses to a faulty collection,
        /// euib.Dtc keeps the last valid one, the list is not redrawn and the method returns before
        /// ehFilterHasChanged.
        /// </summary>
        private void EntryUpdateFilter(EntryParts entryPart, bool ChangedSyntax)
        {
            // The control's own writes to the syntax box, the description and the radio buttons
            // come back here through change handlers and stop at this check.
            if (euib.InEntryShow)
            {
                return;
            }

            try
            {
                // The entry is marked as edited before any check, so even a faulty syntax counts
                // as a change.
                euib.ChangedThisEntry = true;

                switch (entryPart)
                {
                    case EntryParts.PartAll:
                        {
                            if (ChangedSyntax)
                            {
                                DefTestCollection dtc;
                                // An empty or blank syntax means an empty definition, which counts
                                // as valid without running the checks.
                                if (String.IsNullOrWhiteSpace(textBoxFilterSyntax.Text))
                                {
                                    dtc = new DefTestCollection();
                                    isValidDefinition = true;
                                }
                                else
                                {
                                    dtc = new DefTestCollection(textBoxFilterSyntax.Text);
                                    CheckDefinition(dtc, true);
                                }

                                // Only a valid parse replaces the shared definition. Otherwise the
                                // views keep showing the last valid definition while the box keeps
                                // the faulty text.
                                if (isValidDefinition)
                                {
                                    euib.Dtc = dtc;
                                }
                            }
                            else
                            {
                                // Button edits can leave the collection untidy. It is tidied and
                                // checked, then the syntax is rebuilt and written back under the
                                // guard so that this method is not re-entered.
                                euib.Dtc.TidyUpDefinition();
                                CheckDefinition(euib.Dtc, false);
                                euib.Dtc.ReplaceSyntax();

                                bool saveInEntryShow = euib.InEntryShow;
                                euib.InEntryShow = true;
                                textBoxFilterSyntax.Text = euib.Dtc.ToString();
                                euib.InEntryShow = saveInEntryShow;
                            }
                            // The list, buttons and level panel are redrawn after any button edit
                            // and after a valid typed syntax, but never after a faulty typed one.
                            if (!ChangedSyntax || isValidDefinition)
                            {
                                FilterTestsShow();
                                FilterTestsButtons();
                                FilterLevelShow();
                            }

                            // The description follows the definition unless it is locked. It comes
                            // from Pdp.TestDefinitionToText and is written under the guard, so
                            // textBoxFilterText_TextChanged does not treat it as a user edit.
                            if (isValidDefinition && !textIsLocked)
                            {
                                euib.DefinitionText = Pdp.TestDefinitionToText(euib.Dtc);

                                bool saveInEntryShow = euib.InEntryShow;
                                euib.InEntryShow = true;
                                textBoxFilterText.Text = euib.DefinitionText;
                                euib.InEntryShow = saveInEntryShow;
                            }

                            // The subscriber is told which part to refresh: Text when locked,
                            // otherwise All. This event fires even for a faulty typed syntax.
                            if (ehFilterUpdated != null)
                            {
                                FilterWhatChanged fuic;
                                if (textIsLocked)
                                {
                                    fuic = FilterWhatChanged.Text;
                                }
                                else
                                {
                                    fuic = FilterWhatChanged.All;
                                }
                                ehFilterUpdated(this, new EventArgsFilterUpdated(fuic));
                            }

                            // A faulty typed syntax stops here, so ehFilterHasChanged is not
                            // raised for it.
                            if (ChangedSyntax && !isValidDefinition)
                            {
                                return;
                            }
                        }
                        break;

                    case EntryParts.PartText:
                        {
                            // The typed description goes straight into euib.DefinitionText, and
                            // the subscriber is told with FilterWhatChanged.Syntax.
                            euib.DefinitionText = textBoxFilterText.Text;

                            if (ehFilterUpdated != null)
                            {
                                FilterWhatChanged fuic;
                                fuic = FilterWhatChanged.Syntax;
                                ehFilterUpdated(this, new EventArgsFilterUpdated(fuic));
                            }
                        }
                        break;
                }

                // Reached after each accepted change of either part.
                if (ehFilterHasChanged != null)
                {
                    ehFilterHasChanged(this, new EventArgs());
                }
            }
            catch (Exception Ex)
            {
                // Any failure is shown in a message box and swallowed, so the control stays
                // usable.
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs the checks on dtc, logging into elFilter, then sets isValidDefinition and the
        /// definition icon. With FromSyntax, the syntax check also runs, for a collection parsed
        /// from text; a collection built by buttons starts at DefOK instead. The definition counts
        /// as valid only when its status is DefActive after the checks.
        /// </summary>
        private void CheckDefinition(DefTestCollection dtc, bool FromSyntax)
        {
            try
            {
                // Cleared first, so an exception inside the checks leaves the definition marked
                // invalid.
                isValidDefinition = false;
                elFilter.StartNewLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
                if (FromSyntax)
                {
                    // Pdp.Entries.Count + 1 is one past the last base-1 entry number; every check
                    // receives it.
                    CheckFilterClass.CheckBuildFilterSyntax(elFilter, Pdp, "", Pdp.Entries.Count + 1, dtc);
                }
                else
                {
                    dtc.DefinitionStatus = DefStatus.DefOK;
                }
                // The references, order and tidy checks run in this order for both sources, and
                // the status read afterwards decides validity.
                CheckFilterClass.CheckBuildFilterRefs(elFilter, Pdp, "", Pdp.Entries.Count + 1, dtc, Pdp);
                CheckFilterClass.CheckBuildFilterOrder(elFilter, Pdp, "", Pdp.Entries.Count + 1, false, dtc);
                CheckFilterClass.CheckBuildFilterTidy(elFilter, Pdp, "", Pdp.Entries.Count + 1, dtc);
                if (dtc.DefinitionStatus == DefStatus.DefActive)
                {
                    isValidDefinition = true;
                    buttonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
                }
                else
                {
                    buttonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The log event is raised only when the last check wrote something. A missing or empty log
        /// gives an information box instead.
        /// </summary>
        private void ShowFilterLog()
        {
            try
            {
                if (elFilter != null && elFilter.HasContents)
                {
                    ehFilterShowLog?.Invoke(this, new System.EventArgs());
                }
                else
                {
                    _ = MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Lets the user pick an earlier description from the undo history. For an entry filter,
        /// the choices are the reversed text undo list plus the entry's current text. For a
        /// response filter, they are the response undo items that belong to euib.ResponseActive
        /// plus euib.DefinitionText. The chosen text is written to the description box, which then
        /// updates through textBoxFilterText_TextChanged.
        /// </summary>
        private void FilterUndoText()
        {
            try
            {
                if (euib.FilterIsEntry)
                {
                    FilterEntry fe = (FilterEntry)euib.EntryShowing;
                    List<UpdateDetails> ud = fe.GetUndoList(EntryParts.PartText);
                    // No history gives an error box, and nothing changes.
                    if (ud == null || ud.Count == 0)
                    {
                        _ = MessageBox.Show(AllTexts.ERR_Undo_None, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    ud.Reverse();

                    // One slot per undo item plus one for the current text, which always goes
                    // last.
                    string[] titles = new string[ud.Count + 1];
                    int t = 0;
                    foreach (UpdateDetails update in ud)
                    {
                        UpdateDetails itemUpdateDetails = update;
                        titles[t++] = itemUpdateDetails.AsString;
                    }
                    titles[t++] = fe.Text;

                    WpfTextChoose wtcd = new WpfTextChoose(Pdp, psMain, null, titles)
                    {
                        Owner = Window.GetWindow(this)
                    };
                    wtcd.ShowDialog();

                    // A null NewText means the dialog closed without a choice. Otherwise trailing
                    // white space is trimmed, since TrimEnd with an empty array trims white space.
                    if (wtcd.NewText != null)
                    {
                        textBoxFilterText.Text = wtcd.NewText.TrimEnd(Array.Empty<Char>());
                    }
                    wtcd = null;
                }
                else if (euib.FilterIsResponse)
                {
                    List<UpdateDetails> ud = euib.EntryShowing.GetUndoList(EntryParts.PartQuestionResponse);
                    if (ud == null || ud.Count == 0)
                    {
                        _ = MessageBox.Show(AllTexts.ERR_Undo_None, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    ud.Reverse();

                    string[] titles = new string[ud.Count + 1];
                    int t = 0;
                    foreach (UpdateDetails update in ud)
                    {
                        ResponseOne ro = (ResponseOne)update.AsObject;
                        // Only items for the response that is now active are offered; the others
                        // are skipped.
                        if (ro != null && ro.ResponseReal == euib.ResponseActive)
                        {
                            titles[t++] = ro.ResponseClone.Text;
                        }
                    }
                    // Here the current description, not an entry text, closes the list.
                    titles[t++] = euib.DefinitionText;

                    WpfTextChoose wtcd = new WpfTextChoose(Pdp, psMain, null, titles)
                    {
                        Owner = Window.GetWindow(this)
                    };
                    wtcd.ShowDialog();

                    if (wtcd.NewText != null)
                    {
                        textBoxFilterText.Text = wtcd.NewText.TrimEnd(Array.Empty<Char>());
                    }
                    wtcd = null;
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds one entry test plus an And or Or operator next to the selection. The test's entry
        /// comes from strNameForFirstTest or from the entry chooser, and the test itself comes from
        /// WpfSelectTest. Cancelling either dialog, or a name that Pdp cannot find, leaves the
        /// definition unchanged. The selected test that has an entry presets both dialogs.
        /// </summary>
        private void FilterUpdateInsert(bool IfBefore, string strNameForFirstTest)
        {
            try
            {
                string strNew = null;
                string str;
                string strEntry = null;

                // Insert before uses the first entry test of the selection and Insert uses the
                // last. Its name presets the chooser, and its clone presets the test dialog.
                DefTestEntry dteOld = null;
                if (dtcSelected != null)
                {
                    if (IfBefore)
                    {
                        dteOld = dtcSelected.GetFirstWithEntry();
                    }
                    else
                    {
                        dteOld = dtcSelected.GetLastWithEntry();
                    }
                }

                if (String.IsNullOrWhiteSpace(strNameForFirstTest))
                {
                    str = null;
                    // The chooser preselects the selected test's entry when there is one,
                    // otherwise the entry on show. strEntry is the entry on show whenever one
                    // exists.
                    if (euib.EntryShowing != null)
                    {
                        str = euib.EntryShowing.Name;
                        strEntry = euib.EntryShowing.Name;
                    }
                    if (dteOld != null)
                    {
                        str = dteOld.EntryName;
                    }

                    WpfEntryChoose.EntryChooseTypes ec = WpfEntryChoose.EntryChooseTypes.AnyUsableInLogic;
                    WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, ec, 0, str, strEntry)
                    {
                        Owner = Window.GetWindow(this)
                    };
                    bool? dr = wec.ShowDialog();
                    if (dr != true)
                    {
                        return;
                    }

                    // Only the first selected row of the chooser counts.
                    ListViewEntryChooseData lvecd = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];
                    strNew = lvecd.Entry_Name;
                }
                else
                {
                    strNew = strNameForFirstTest;
                }

                // EntryFindEntryBase1 returns a base-1 number; zero or less means not found, and
                // the insert is dropped without a message.
                int entry_base1 = Pdp.EntryFindEntryBase1(strNew);
                if (entry_base1 <= 0)
                {
                    return;
                }
                Entry e = Pdp.Entries[entry_base1 - 1];

                DefTestEntry dteNew = null;
                if (dteOld != null)
                {
                    // A clone is passed, so cancelling the test dialog leaves the selected test as
                    // it was.
                    dteNew = dteOld.Clone();
                }

                WpfSelectTest wfst = new WpfSelectTest(psMain, Pdp, strEntry, e, dteNew)
                {
                    Owner = Window.GetWindow(this)
                };
                bool? dr2 = wfst.ShowDialog();
                if (dr2 != true)
                {
                    return;
                }

                // j is the Dtc index to insert at, with -1 meaning append. dtt is the operator
                // type, and before says whether the new test goes in front of its operator. The
                // operator copies Or from a selected Or operator; otherwise it is And.
                dteNew = wfst.dteNew;
                int j;
                DefTestTypes dtt = DefTestTypes.DefAnd;
                j = -1;
                bool before = false;
                // Insert before: next to a close bracket or an operator, the operator goes first,
                // so it stands between the previous test and the new one. Example: [A, OR, B] with
                // OR selected gives j = 1 and [A, OR, NEW, OR, B]. With A selected, before stays
                // true and the result is [NEW, AND, A, OR, B].
                if (IfBefore)
                {
                    before = true;
                    if (dtcSelected != null)
                    {
                        DefTest dt = dtcSelected[0];
                        j = euib.Dtc.IndexOf(dt);
                        // A selected test that is not in Dtc falls back to the start.
                        if (j < 0)
                        {
                            j = 0;
                        }

                        if (dt.TestIsClose)
                        {
                            before = false;
                        }
                        else if (dt.TestIsOperator)
                        {
                            before = false;
                            if (dt.TestType == DefTestTypes.DefOr)
                            {
                                dtt = DefTestTypes.DefOr;
                            }
                        }
                    }
                    else
                    {
                        // No selection: insert at the very start.
                        j = 0;
                    }
                }
                else if (dtcSelected != null)
                {
                    // Insert after: j is just past the last selected test. After an open bracket
                    // or an operator, the new test comes first and its operator follows it.
                    // Example: [A, AND, B] with B selected gives j = 3, which equals Count, so
                    // both are appended as [A, AND, B, AND, NEW].
                    DefTest dt = dtcSelected[dtcSelected.Count - 1];
                    j = euib.Dtc.IndexOf(dt);
                    // A test that is not found keeps j at -1, which appends.
                    if (j >= 0)
                    {
                        j++;
                    }


                    if (dt.TestIsOpen)
                    {
                        before = true;
                    }
                    else if (dt.TestIsOperator)
                    {
                        before = true;
                        if (dt.TestType == DefTestTypes.DefOr)
                        {
                            dtt = DefTestTypes.DefOr;
                        }
                    }
                }


                // An index past the end becomes an append, and there the operator comes before the
                // test whatever before says.
                if (j >= euib.Dtc.Count)
                {
                    j = -1;
                }

                // The selection is replaced by the new operator and test. EntryUpdateFilter
                // redraws the rows, but the list's own selection is not set here.
                dtcSelected = new DefTestCollection();
                DefTest dtOperator = new DefTest(dtt);
                if (j >= 0)
                {
                    if (!before)
                    {
                        // j++ after each insert keeps the next item directly behind the one just
                        // placed.
                        euib.Dtc.Insert(j++, dtOperator);
                        dtcSelected.Add(dtOperator);
                    }

                    euib.Dtc.Insert(j++, dteNew);
                    dtcSelected.Add(dteNew);

                    if (before)
                    {
                        euib.Dtc.Insert(j++, dtOperator);
                        dtcSelected.Add(dtOperator);
                    }
                }
                else
                {
                    euib.Dtc.Add(dtOperator);
                    dtcSelected.Add(dtOperator);
                    euib.Dtc.Add(dteNew);
                    dtcSelected.Add(dteNew);
                }
                // ChangedSyntax false means the edited collection is tidied and checked, and the
                // syntax box is rewritten from it.
                EntryUpdateFilter(EntryParts.PartAll, false);
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected. An operator flips between And and Or, an
        /// entry test opens the edit dialogs, and brackets and special tests do nothing.
        /// </summary>
        private void FilterTestsDouble()
        {
            if (dtcSelected == null || dtcSelected.Count != 1)
            {
                return;
            }

            try
            {
                DefTest dt = dtcSelected[0];
                if (dt.TestIsOperator)
                {
                    // Passing !(is And) turns And into Or and Or into And.
                    FilterUpdateAndOr(!(dt.TestType == DefTestTypes.DefAnd));
                }
                else if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
                {
                    FilterUpdateEdit();
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the last entry test of the selection with a new one made in WpfSelectTest. When
        /// its entry name no longer resolves in Pdp, the entry chooser opens first so another entry
        /// can be picked. Cancelling any dialog changes nothing.
        /// </summary>
        private void FilterUpdateEdit()
        {
            try
            {
                DefTestEntry dte = null;
                if (dtcSelected != null)
                {
                    dte = dtcSelected.GetLastWithEntry();
                }
                if (dte == null)
                {
                    return;
                }

                string strEntry;
                string str;
                strEntry = null;
                str = null;
                if (euib.EntryShowing != null)
                {
                    str = euib.EntryShowing.Name;
                    strEntry = euib.EntryShowing.Name;
                }
                if (dte != null)
                {
                    str = dte.EntryName;
                }

                int entry_base1;
                // A name that is found goes straight to the test dialog with its entry.
                entry_base1 = Pdp.EntryFindEntryBase1(str);
                if (entry_base1 <= 0)
                {
                    WpfEntryChoose.EntryChooseTypes ec;
                    ec = WpfEntryChoose.EntryChooseTypes.AnyUsableInLogic;
                    WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, ec, 0, str, strEntry)
                    {
                        Owner = Window.GetWindow(this)
                    };
                    bool? dr = wec.ShowDialog();
                    if (dr != true)
                    {
                        return;
                    }

                    ListViewEntryChooseData lvecd = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];
                    string strNew = lvecd.Entry_Name;

                    entry_base1 = Pdp.EntryFindEntryBase1(strNew);
                    if (entry_base1 <= 0)
                    {
                        return;
                    }
                }

                Entry e = Pdp.Entries[entry_base1 - 1];

                // Here the preset is dte itself, not a clone.
                WpfSelectTest wfst = new WpfSelectTest(psMain, Pdp, strEntry, e, dte)
                {
                    Owner = Window.GetWindow(this)
                };
                bool? dr2 = wfst.ShowDialog();
                if (dr2 != true)
                {
                    return;
                }

                DefTestEntry dteNew = wfst.dteNew;
                int i0;
                // The old test's position is looked up again. If it is gone, the user is told and
                // nothing is replaced.
                i0 = euib.Dtc.IndexOf((DefTest)dte);
                if (i0 < 0)
                {
                    _ = MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Replaced in place, so the surrounding operators and brackets keep their
                // positions.
                euib.Dtc[i0] = dteNew;

                dtcSelected = new DefTestCollection
                {
                    dteNew
                };
                EntryUpdateFilter(EntryParts.PartAll, false);
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sets each selected operator row to And or Or and skips other rows. The row index is used
        /// as the Dtc index, which holds because FilterTestsShow builds one row per test. It
        /// returns at once under InEntryShow, so the radio buttons set by FilterTestsButtons do not
        /// rewrite operators.
        /// </summary>
        private void FilterUpdateAndOr(bool IsAnd)
        {
            if (euib.InEntryShow)
            {
                return;
            }
            try
            {
                foreach (ListViewTestsData lvtd in listViewTests.SelectedItems)
                {
                    int j;
                    j = listViewTests.Items.IndexOf(lvtd);

                    DefTest dt;
                    dt = euib.Dtc[j];
                    if (dt.TestIsOperator)
                    {
                        if (IsAnd)
                        {
                            dt.TestType = DefTestTypes.DefAnd;
                        }
                        else
                        {
                            dt.TestType = DefTestTypes.DefOr;
                        }
                    }
                }
                EntryUpdateFilter(EntryParts.PartAll, false);
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void FilterTestsUp()
        {
        }

        private void FilterTestsDown()
        {
        }

        /// <summary>
        /// Wraps the selected rows in a new pair of brackets. The close bracket goes in first, so
        /// inserting the open bracket afterwards does not shift its index. Example: [A, AND, B, OR,
        /// C] with rows 2 to 4 selected gives j = 2 + 3 - 1 = 4, then 5, which equals Count, so )
        /// is appended; ( then goes in at 2, giving [A, AND, (, B, OR, C, )].
        /// </summary>
        private void FilterTestsHigher()
        {
            if (euib.InEntryShow)
            {
                return;
            }

            if (dtcSelected == null || dtcSelected.Count == 0)
            {
                return;
            }

            try
            {
                DefTest o = new DefTest(DefTestTypes.DefOpen);
                DefTest c = new DefTest(DefTestTypes.DefClose);

                int j;
                // Index of the last selected row, treating the selection as a contiguous block
                // that starts at SelectedItems[0]. FilterTestsButtons enables this button only for
                // a block that is contiguous in that order.
                j = listViewTests.SelectedItems.Count - 1;
                j = j + listViewTests.Items.IndexOf(listViewTests.SelectedItems[0]);
                if (j >= 0)
                {
                    j++;
                    if (j >= euib.Dtc.Count)
                    {
                        euib.Dtc.Add(c);
                    }
                    else
                    {
                        euib.Dtc.Insert(j, c);
                    }
                }
                j = listViewTests.Items.IndexOf(listViewTests.SelectedItems[0]);
                if (j >= 0)
                {
                    euib.Dtc.Insert(j, o);
                }

                // The new brackets join the selection held in dtcSelected.
                dtcSelected.Insert(0, o);
                dtcSelected.Add(c);
                EntryUpdateFilter(EntryParts.PartAll, false);
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes the bracket pair around the selection, last row first, so the first row's index
        /// stays valid. Example: [A, AND, (, B, OR, C, )] with rows 2 to 6 selected removes index 2
        /// + 5 - 1 = 6, then index 2, giving [A, AND, B, OR, C]. FilterTestsButtons enables this
        /// only when the selection starts with ( and ends with ).
        /// </summary>
        private void FilterTestsLower()
        {
            if (euib.InEntryShow)
            {
                return;
            }

            if (dtcSelected == null || dtcSelected.Count == 0)
            {
                return;
            }

            try
            {
                int j;
                j = listViewTests.SelectedItems.Count - 1;
                j = j + listViewTests.Items.IndexOf(listViewTests.SelectedItems[0]);
                if (j >= 0)
                {
                    euib.Dtc.RemoveAt(j);
                }
                j = listViewTests.Items.IndexOf(listViewTests.SelectedItems[0]);
                if (j >= 0)
                {
                    euib.Dtc.RemoveAt(j);
                }

                // dtcSelected loses the same two brackets. The Count check keeps a one-item
                // selection from failing on the second removal.
                dtcSelected.RemoveAt(dtcSelected.Count - 1);
                if (dtcSelected.Count > 0)
                {
                    dtcSelected.RemoveAt(0);
                }
                EntryUpdateFilter(EntryParts.PartAll, false);
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Deletes every selected row, brackets and operators included. Indices are removed from
        /// highest to lowest, so each removal leaves the lower indices in place; rows 1 and 3 are
        /// removed as 3, then 1. EntryUpdateFilter then tidies and checks what remains.
        /// </summary>
        private void FilterTestsDelete()
        {
            if (euib.InEntryShow)
            {
                return;
            }

            if (dtcSelected == null || dtcSelected.Count == 0)
            {
                return;
            }

            try
            {
                List<int> lji;
                lji = new List<int>();

                foreach (ListViewTestsData lvtd in listViewTests.SelectedItems)
                {
                    int j;
                    j = listViewTests.Items.IndexOf(lvtd);
                    if (j >= 0)
                    {
                        lji.Add(j);
                    }
                }
                lji.Sort();
                lji.Reverse();
                foreach (int j in lji)
                {
                    euib.Dtc.RemoveAt(j);
                }
                EntryUpdateFilter(EntryParts.PartAll, false);
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Pushes the shared state into the controls for the parts named by entryPart. The
        /// definition parts refresh the icon, syntax, list, buttons and level panel; the text parts
        /// refresh the description and its buttons; PartStart and PartFilterDefinitionText do both.
        /// InEntryShow stays true throughout, so none of these writes triggers EntryUpdateFilter.
        /// Its saved value is restored even after an error, because the catch does not rethrow.
        /// </summary>
        internal void EntryUpdateShowFilter(EntryParts entryPart, bool SwitchTab, bool IsFirst)
        {
            bool saveInEntryShow = euib.InEntryShow;
            euib.InEntryShow = true;

            try
            {
                // On the first show of an entry, the definition is treated as valid until a check
                // says otherwise, and a new entry starts on the first tab.
                if (IsFirst)
                {
                    isValidDefinition = true;
                    if (euib.NewThisEntry)
                    {
                        tabControlFilter.SelectedIndex = 0;
                    }
                }

                switch (entryPart)
                {
                    case EntryParts.PartStart:
                    case EntryParts.PartAll:
                    case EntryParts.PartFilterDefinitionText:
                        buttonFilterDef.IsEnabled = true;
                        // The icon comes from the stored DefinitionStatus, without running the
                        // checks again.
                        if (euib.Dtc != null && euib.Dtc.DefinitionStatus == DefStatus.DefActive)
                        {
                            buttonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
                        }
                        else
                        {
                            buttonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                        }
                        labelFilterDefinition.IsEnabled = true;

                        textBoxFilterSyntax.IsEnabled = true;
                        textBoxFilterSyntax.Text = euib.Dtc.ToString();

                        FilterTestsShow();
                        FilterTestsButtons();

                        FilterLevelShow();
                        break;
                }

                switch (entryPart)
                {
                    case EntryParts.PartStart:
                    case EntryParts.PartText:
                    case EntryParts.PartFilterDefinitionText:
                        buttonUndoText.IsEnabled = true;
                        buttonLock.IsEnabled = true;

                        labelFilterText.IsEnabled = true;

                        textBoxFilterText.IsEnabled = true;
                        textBoxFilterText.Text = euib.DefinitionText;
                        break;
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            euib.InEntryShow = saveInEntryShow;
        }

        /// <summary>
        /// Rebuilds the list rows from euib.Dtc. Each test gets exactly one row, even when nothing
        /// can be shown for it, so row and Dtc indices match for every method that maps between
        /// them. The tab image shows whether the definition starts with a special test.
        /// </summary>
        private void FilterTestsShow()
        {
            lvtds.Clear();

            bool saveInEntryShow = euib.InEntryShow;
            euib.InEntryShow = true;

            try
            {
                if (euib.Dtc != null && euib.Dtc.Count > 0)
                {
                    if (euib.Dtc[0].TestIsSpecial)
                    {
                        testTabImage.Source = (BitmapImage)FindResource("ImageContentsEmpty");
                    }
                    else
                    {
                        testTabImage.Source = (BitmapImage)FindResource("ImageContentsYes");
                    }

                    // Operators, brackets and special tests get a fixed word and image; tests that
                    // refer to entries are described in detail below.
                    for (int j = 0; j < euib.Dtc.Count; j++)
                    {
                        DefTest dt = euib.Dtc[j];

                        ListViewTestsData lvtd = new ListViewTestsData();

                        if (dt.TestType == DefTestTypes.DefAnd)
                        {
                            lvtd.Test = AllTexts.CON_Filter_And;
                            lvtd.TestImage = (BitmapImage)FindResource("ImageLogicOp");
                        }
                        else if (dt.TestType == DefTestTypes.DefOr)
                        {
                            lvtd.Test = AllTexts.CON_Filter_Or;
                            lvtd.TestImage = (BitmapImage)FindResource("ImageLogicOp");
                        }
                        else if (dt.TestIsOpen)
                        {
                            lvtd.Test = AllTexts.CON_Filter_Open;
                            lvtd.TestImage = (BitmapImage)FindResource("ImageLogicSpecial");
                        }
                        else if (dt.TestIsClose)
                        {
                            lvtd.Test = AllTexts.CON_Filter_Close;
                            lvtd.TestImage = (BitmapImage)FindResource("ImageLogicSpecial");
                        }
                        else if (dt.TestIsSpecial)
                        {
                            if (dt.TestType == DefTestTypes.DefFalse)
                            {
                                lvtd.Test = AllTexts.INF_Logic_False;
                                lvtd.TestImage = (BitmapImage)FindResource("ImageLogicSpecial");
                            }
                            else if (dt.TestType == DefTestTypes.DefTrue)
                            {
                                lvtd.Test = AllTexts.INF_Logic_True;
                                lvtd.TestImage = (BitmapImage)FindResource("ImageLogicSpecial");
                            }
                            else if (dt.TestType == DefTestTypes.DefReject)
                            {
                                lvtd.Test = AllTexts.INF_Logic_Reject;
                                lvtd.TestImage = (BitmapImage)FindResource("ImageLogicSpecial");
                            }
                        }
                        else if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
                        {
                            // The entry is found by name: the last number found is passed in and
                            // the result is stored back into LastBase1. A serial name gets its
                            // entry from Pdp.MakeSerialEntry. An entry that cannot be found leaves
                            // the row blank.
                            DefTestEntry dte = (DefTestEntry)dt;

                            Entry e = null;
                            if (General.IsSerialName(dte.EntryName))
                            {
                                e = Pdp.MakeSerialEntry();
                            }
                            else
                            {
                                dte.LastBase1 = Pdp.Entries.EntryFindEntryBase1(dte.EntryName, dte.LastBase1);
                                if (dte.LastBase1 > 0)
                                {
                                    e = Pdp.Entries[dte.LastBase1 - 1];
                                }
                            }
                            if (e != null)
                            {
                                if (e.EntryType == EntryTypes.EntryQuestion)
                                {
                                    lvtd.TestImage = (BitmapImage)FindResource("ImageEntryQuestion");
                                }
                                else if (e.EntryType == EntryTypes.EntryFilter)
                                {
                                    lvtd.TestImage = (BitmapImage)FindResource("ImageFilter");
                                }

                                lvtd.Test = dt.ToString();

                                StringBuilder sb = new StringBuilder();
                                // The TestType column holds an optional Not followed by the
                                // comparison word.
                                if (dte.TestIsNegative)
                                {
                                    _ = sb.Append(AllTexts.INF_Logic_Not);
                                    _ = sb.Append(" ");
                                }
                                if (dt.TestRefersToEntry)
                                {
                                    if (dte.TestType == DefTestTypes.DefIsEmpty)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Empty);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsIllegal)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_NotValid);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsGreater)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Greater);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsLess)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Less);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsEqual)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Equal);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsRange)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Range);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsSingle)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Single);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsMulti)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Multi);
                                    }
                                    lvtd.TestType = sb.ToString();

                                    // Integer values show as numbers when the entry takes a value.
                                    // For a question or variable whose responses come from a list,
                                    // the number is read as a response number and replaced by that
                                    // response's text when it exists. A range does the same for
                                    // its high end.
                                    if (dte.TestIsInteger)
                                    {
                                        DefTestValue dtv = (DefTestValue)dte;
                                        if (e.HasResponseAsValue)
                                        {
                                            lvtd.Value = dtv.ValueToString();
                                            if (dte.TestType == DefTestTypes.DefIsRange)
                                            {
                                                lvtd.EndValue = dtv.ValueEndToString();
                                            }
                                        }
                                        if (e.IsQuestionOrVariable)
                                        {
                                            QueVarEntry que = (QueVarEntry)e;

                                            if (e.HasResponseFromList)
                                            {
                                                Response response = que.ResponseList.GetResponseNumber((int)dtv.TestValue);
                                                if (response != null)
                                                {
                                                    lvtd.Value = response.Text;
                                                }

                                                if (dte.TestType == DefTestTypes.DefIsRange)
                                                {
                                                    response = que.ResponseList.GetResponseNumber((int)dtv.TestValueHigh);
                                                    if (response != null)
                                                    {
                                                        lvtd.EndValue = response.Text;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Float and character tests show their value as stored; a
                                    // float range also shows its end value.
                                    if (dte.TestIsFloat)
                                    {
                                        DefTestValue dtv = (DefTestValue)dte;
                                        lvtd.Value = dtv.ValueToString();
                                        if (dte.TestType == DefTestTypes.DefIsRange)
                                        {
                                            lvtd.EndValue = dtv.ValueEndToString();
                                        }
                                    }
                                    if (dte.TestIsCharacter)
                                    {
                                        DefTestCharacter dtc = (DefTestCharacter)dte;
                                        lvtd.Value = dtc.TestString;
                                    }
                                }
                                else if (dt.TestRefersToEntryCompare)
                                {
                                    if (dte.TestType == DefTestTypes.DefIsBigger)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Greater);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsSmaller)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Less);
                                    }
                                    else if (dte.TestType == DefTestTypes.DefIsCompare)
                                    {
                                        _ = sb.Append(AllTexts.INF_Logic_Equal);
                                    }
                                    lvtd.TestType = sb.ToString();

                                    // Compare tests show the other entry's name in square brackets
                                    // as the value. That entry is found the same way as the main
                                    // one, with its own stored number in CompareLastBase1.
                                    DefTestValueCompare dtvc = (DefTestValueCompare)dt;

                                    Entry e2 = null;
                                    if (General.IsSerialName(dtvc.CompareEntryName))
                                    {
                                        e2 = Pdp.MakeSerialEntry();
                                    }
                                    else
                                    {
                                        dtvc.CompareLastBase1 = Pdp.Entries.EntryFindEntryBase1(dtvc.CompareEntryName, dtvc.CompareLastBase1);
                                        if (dtvc.CompareLastBase1 > 0)
                                        {
                                            e2 = Pdp.Entries[dtvc.CompareLastBase1 - 1];
                                        }
                                    }
                                    if (e2 != null)
                                    {
                                        lvtd.Value = "[" + e2.Name + "]";
                                    }
                                }
                            }
                        }

                        if (lvtd != null)
                        {
                            if (dtcSelected != null)
                            {
                                _ = dtcSelected.IndexOf(dt);
                            }
                            if (dtcFocused != null)
                            {
                                _ = dtcFocused.IndexOf(dt);
                            }
                        }
                        // Added whichever branch was taken, to keep one row per test.
                        lvtds.Add(lvtd);
                    }

                    // ItemsSource is set only when there is at least one test; an empty definition
                    // just leaves the cleared collection.
                    listViewTests.ItemsSource = lvtds;
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            euib.InEntryShow = saveInEntryShow;

            listViewTests.IsEnabled = true;
        }

        /// <summary>
        /// Rebuilds dtcSelected from the selected rows in list order and dtcFocused from all rows,
        /// both through the row index into euib.Dtc. dtcSelected stays null when no row is
        /// selected, which the editing methods treat as no selection.
        /// </summary>
        private void FilterTestsGetSelected()
        {
            dtcSelected = null;
            dtcFocused = null;

            try
            {
                for (int j = 0; j < listViewTests.Items.Count; j++)
                {
                    if (listViewTests.SelectedItems.Contains(listViewTests.Items[j]))
                    {
                        if (dtcSelected == null)
                        {
                            dtcSelected = new DefTestCollection();
                        }
                        // Row j maps to Dtc[j] because FilterTestsShow builds the rows in Dtc
                        // order.
                        dtcSelected.Add(euib.Dtc[j]);
                    }

                    if (dtcFocused == null)
                    {
                        dtcFocused = new DefTestCollection();
                    }
                    dtcFocused.Add(euib.Dtc[j]);
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Enables the editing buttons from the shape of the selection. The scan follows
        /// SelectedItems in order. lastEntry stays true while each index is one past the previous,
        /// levelSkip counts bracket depth inside the selection, and invalidRange notes an operator
        /// at depth 0. All control writes happen under InEntryShow.
        /// </summary>
        private void FilterTestsButtons()
        {
            bool saveInEntryShow = euib.InEntryShow;
            euib.InEntryShow = true;

            try
            {
                // Insert before needs something to insert before. Insert is always possible and
                // appends when nothing is selected.
                if (euib.Dtc.Count > 0 && listViewTests.SelectedItems.Count > 0)
                {
                    buttonInsertBefore.IsEnabled = true;
                }
                else
                {
                    buttonInsertBefore.IsEnabled = false;
                }
                buttonInsert.IsEnabled = true;

                bool hasAnd = false;
                bool hasOr = false;
                bool lastEntry = false;
                bool beginOpen = false;
                bool endClose = false;
                bool selectedFromEntry = false;
                bool selectedFromEntryRemains = false;
                bool invalidRange = false;

                int selectedEntry = 0;
                // -2 marks that no row has been read yet.
                int lastLB = -2;
                int firstLB = -2;
                int levelSkip = 0;

                // With every row selected, bracketing is blocked, so the whole definition cannot
                // be wrapped.
                bool wholeDefinition = euib.Dtc.Count == listViewTests.SelectedItems.Count;

                foreach (ListViewTestsData lvtd in listViewTests.SelectedItems)
                {
                    int j;
                    j = listViewTests.Items.IndexOf(lvtd);
                    DefTest dt;
                    dt = euib.Dtc[j];

                    if (firstLB == -2)
                    {
                        firstLB = j;
                        lastEntry = true;
                        beginOpen = dt.TestIsOpen;
                        selectedFromEntry = dt.TestRefersToEntry || dt.TestRefersToEntryCompare;
                    }
                    if (lastLB != -2 && j != lastLB + 1)
                    {
                        lastEntry = false;
                    }
                    lastLB = j;
                    endClose = dt.TestIsClose;
                    selectedFromEntryRemains = dt.TestRefersToEntry || dt.TestRefersToEntryCompare;

                    if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
                    {
                        selectedEntry++;
                    }
                    else if (dt.TestIsOpen)
                    {
                        levelSkip++;
                    }
                    else if (dt.TestIsClose)
                    {
                        levelSkip--;
                    }
                    else if (dt.TestIsOperator)
                    {
                        if (dt.TestType == DefTestTypes.DefAnd)
                        {
                            hasAnd = true;
                        }
                        else if (dt.TestType == DefTestTypes.DefOr)
                        {
                            hasOr = true;
                        }

                        // An operator outside any bracket opened within the selection means the
                        // selection holds a top-level expression.
                        if (levelSkip == 0)
                        {
                            invalidRange = true;
                        }
                    }
                }

                // Edit works on exactly one entry test. Delete needs at least one, so a selection
                // of only operators or brackets cannot be deleted.
                if (selectedEntry == 1)
                {
                    buttonEdit.IsEnabled = true;
                }
                else
                {
                    buttonEdit.IsEnabled = false;
                }
                if (selectedEntry >= 1)
                {
                    buttonDelete.IsEnabled = true;
                }
                else
                {
                    buttonDelete.IsEnabled = false;
                }
                // Bracketing needs a contiguous, balanced block that starts with ( or an entry
                // test, ends with ) or an entry test, has an operator at its top level and is not
                // the whole definition. Example: B OR C qualifies, while A alone does not, since
                // it has no operator.
                if (lastEntry && levelSkip == 0 && (beginOpen || selectedFromEntry) && (endClose || selectedFromEntryRemains) && invalidRange && !wholeDefinition)
                {
                    buttonHigher.IsEnabled = true;
                }
                else
                {
                    buttonHigher.IsEnabled = false;
                }
                // Unbracketing needs a contiguous, balanced block from ( to ) with no operator at
                // depth 0. Example: ( B OR C ) qualifies, since OR is at depth 1; ( B ) OR ( C )
                // does not, since its OR is at depth 0.
                if (lastEntry && levelSkip == 0 && beginOpen && endClose && !invalidRange)
                {
                    buttonLower.IsEnabled = true;
                }
                else
                {
                    buttonLower.IsEnabled = false;
                }
                if (buttonHigher.IsEnabled || buttonLower.IsEnabled)
                {
                    labelPriority.IsEnabled = true;
                }
                else
                {
                    labelPriority.IsEnabled = false;
                }

                // A mix of And and Or leaves both radio buttons unchecked and disabled; a single
                // kind checks its own button.
                if (hasAnd && hasOr)
                {
                    hasAnd = false;
                    hasOr = false;
                }

                if (hasAnd || hasOr)
                {
                    // Setting IsChecked fires the Checked handlers. They end in FilterUpdateAndOr,
                    // which stops because InEntryShow is set.
                    radioButtonAnd.IsChecked = hasAnd;
                    radioButtonOr.IsChecked = hasOr;
                    radioButtonAnd.IsEnabled = true;
                    radioButtonOr.IsEnabled = true;
                }
                else
                {
                    radioButtonAnd.IsChecked = false;
                    radioButtonOr.IsChecked = false;
                    radioButtonAnd.IsEnabled = false;
                    radioButtonOr.IsEnabled = false;
                }
            }
            catch (Exception Ex)
            {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            euib.InEntryShow = saveInEntryShow;
        }

        /// <summary>
        /// Draws the bracket levels: one horizontal row per level, from maxLevelFilter down to 0.
        /// Each row holds one TextBlock per test, with the same text in every row so the columns
        /// line up. A test is black in the rows for levels up to its OrderLevel and WhiteSmoke in
        /// the others. Example: OrderLevels [0, 1, 1, 0] with maxLevelFilter 1 give a top row with
        /// tests 1 and 2 in black and a bottom row with all four in black.
        /// </summary>
        private void FilterLevelShow()
        {
            try
            {
                if (euib.Dtc != null && euib.Dtc.Count > 0)
                {
                    // Same tab marker as the list: a special first test counts as empty.
                    if (euib.Dtc[0].TestIsSpecial)
                    {
                        orderTabImage.Source = (BitmapImage)FindResource("ImageContentsEmpty");
                    }
                    else
                    {
                        orderTabImage.Source = (BitmapImage)FindResource("ImageContentsYes");
                    }
                }

                panelLogic.Children.Clear();

                SolidColorBrush scbTransparent = new SolidColorBrush(System.Windows.Media.Colors.WhiteSmoke);
                SolidColorBrush scbVisible = new SolidColorBrush(System.Windows.Media.Colors.Black);
                // Brackets get three spaces on their outer side; other tests get one space on each
                // side.
                string strFunction = "   ";
                string strSpace = " ";
                if (euib.Dtc != null)
                {
                    maxLevelFilter = euib.Dtc.GetLevels();
                    for (int l = maxLevelFilter; l >= 0; l--)
                    {
                        StackPanel sp = new StackPanel
                        {
                            Orientation = Orientation.Horizontal,
                            Margin = new Thickness(2, 0, 0, 0)
                        };
                        sp.Orientation = Orientation.Horizontal;

                        int begin = -1;
                        int end = -1;
                        for (int j = 0; j < euib.Dtc.Count; j++)
                        {
                            DefTest dt = euib.Dtc[j];
                            TextBlock tb = new TextBlock();

                            if (dt.TestIsOpen)
                            {
                                tb.Text = strFunction + ((Object)dt).ToString();
                            }
                            else if (dt.TestIsClose)
                            {
                                tb.Text = ((Object)dt).ToString() + strFunction;
                            }
                            else
                            {
                                tb.Text = strSpace + ((Object)dt).ToString() + strSpace;
                            }

                            _ = sp.Children.Add(tb);

                            tb.Foreground = scbTransparent;
                            // Inside a run found earlier, each test is black without being checked
                            // again; past the run's end, the run is closed.
                            if (begin >= 0)
                            {
                                if (j <= end)
                                {
                                    tb.Foreground = scbVisible;
                                    continue;
                                }
                                else
                                {
                                    begin = -1;
                                }
                            }
                            // A test at or above this level starts a run that extends over the
                            // following tests at or above it; end is the last of them.
                            if (dt.OrderLevel >= l)
                            {
                                begin = j;
                                for (int j2 = j; j2 < euib.Dtc.Count; j2++)
                                {
                                    DefTest dt2 = euib.Dtc[j2];
                                    if (dt2.OrderLevel < l)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        end = j2;
                                    }
                                }
                                tb.Foreground = scbVisible;
                            }
                        }
                        _ = panelLogic.Children.Add(sp);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reloads the definition after an undo, then redraws the named parts. For an entry filter,
        /// a definition part is reparsed from the entry's stored syntax, checked and cloned into
        /// fe.dtc. Any other part restores euib.Dtc from a clone of fe.dtc, and the description
        /// comes from the entry text. For a response filter, only the check is rerun on the current
        /// definition.
        /// </summary>
        internal void EntryUpdateUndoFilter(EntryParts entryPart)
        {
            if (euib.FilterIsEntry)
            {
                FilterEntry fe = (FilterEntry)euib.EntryShowing;
                if (entryPart == EntryParts.PartAll || entryPart == EntryParts.PartFilterDefinitionText)
                {
                    euib.Dtc = new DefTestCollection(fe.DefinitionTestSyntax);
                    CheckDefinition(euib.Dtc, true);
                    fe.dtc = euib.Dtc.Clone();
                }
                else
                {
                    euib.Dtc = fe.dtc.Clone();
                }
                euib.DefinitionText = fe.Text;
            }
            else
            {
                if (entryPart == EntryParts.PartAll || entryPart == EntryParts.PartFilterDefinitionText)
                {
                    CheckDefinition(euib.Dtc, true);
                }
            }
            // Not a first show, so isValidDefinition keeps the value the check has just set.
            EntryUpdateShowFilter(entryPart, true, false);
            euib.DefinitionUndoDone = false;
        }

        internal void SetFocusToDefinition()
        {
            _ = textBoxFilterSyntax.Focus();
        }

        /// <summary>
        /// Result of the last check, without showing anything.
        /// </summary>
        internal bool IsDefinitionOK()
        {
            return isValidDefinition;
        }

        /// <summary>
        /// Returns true only when the definition is faulty and the user does not confirm with Yes
        /// (No is the default); true means the caller should not go on. With informOnly, a faulty
        /// definition is only reported and false is returned. A valid definition returns false.
        /// </summary>
        internal bool IsDefinitionFaulty(bool informOnly)
        {
            if (!isValidDefinition)
            {
                if (informOnly)
                {
                    _ = MessageBox.Show(AllTexts.ERR_Logic_Restored, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                if (MessageBox.Show(AllTexts.QUE_Logic_Faulty, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) != MessageBoxResult.Yes)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
