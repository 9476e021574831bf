/*
 * Lets the user build one logic test on a project entry, or edit an existing one, in a modal WPF
 * dialog, and leaves the result in dteNew when the dialog closes with DialogResult true. After
 * loading, ShowStart enables the test kinds that suit the entry's answer type and copies the
 * existing test into the controls, ShowControls shows the inputs for the checked kind, and
 * ShowResponses fills the response list. For list answers the spin boxes and the list are kept in
 * step through fromLong and toLong. The shared showing flag makes every event handler return while
 * code, not the user, is setting controls.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfSelectTest.xaml
    /// </summary>
    public partial class WpfSelectTest : Window
    {
        /// <summary>
        /// Project settings, read for the window and list fonts and passed on to every entry
        /// chooser this dialog opens.
        /// </summary>
        ProjectSettings psMain;
        /// <summary>
        /// Project details: the source of the help call, the lookup from entry name to 1-based
        /// position, and the Entries list that position indexes into.
        /// </summary>
        ProjectDetailsPortable Pdp;
        /// <summary>
        /// Passed unchanged to each WpfEntryChoose dialog; this class does not read it otherwise.
        /// </summary>
        string sNameInside;
        /// <summary>
        /// The entry the test is about. ChangeEntry replaces it, and every Show method and
        /// MakeNewTest branch on its answer type, so it must be set before the window loads.
        /// </summary>
        Entry entry;
        /// <summary>
        /// The entry to compare against. It stays null until the user picks one in
        /// ChangeCompareEntry or ShowControls finds the name stored in dte; MakeNewTest needs it
        /// for the three compare kinds.
        /// </summary>
        Entry entryCompare;
        /// <summary>
        /// The existing test the controls start from; null when a new test is being made. ShowStart
        /// reads it, and ChangeEntry and ChangeCompareEntry may replace it while the dialog is
        /// open.
        /// </summary>
        DefTestEntry dte;
        /// <summary>
        /// The test built by the last call to MakeNewTest, or null when that call built nothing. It
        /// is internal so that code outside this window can read the result after the dialog
        /// closes.
        /// </summary>
        internal DefTestEntry dteNew;
        /// <summary>
        /// Rows of the response list, one for each response, where row index i holds the response
        /// shown at position i + 1. It is created in Window_Loaded, so the list methods depend on
        /// the window having loaded.
        /// </summary>
        public ObservableCollection<ListViewSelectTestData> lvstds;
        /// <summary>
        /// Set to true by each Show and Select method while it changes controls, and back to false
        /// when it ends; every handler checks it first, so changes made by code do not trigger
        /// further handler work.
        /// </summary>
        bool showing;
        /// <summary>
        /// Mirrors the Not check box and is passed as the negation flag into every test MakeNewTest
        /// builds. ShowResponses also reads it to choose the code prefix.
        /// </summary>
        bool isNot;
        /// <summary>
        /// With toLong, the inclusive ends of the chosen responses as 1-based response numbers for
        /// list answers; 2 and 4 mean the second, third and fourth responses. ShowStart also loads
        /// stored integer values into them for value answers.
        /// </summary>
        long fromLong;
        long toLong;
        /// <summary>
        /// With toFloat, holds float values copied from the stored test while ShowStart loads them
        /// into the spin boxes; MakeNewTest reads the spin boxes, not these fields.
        /// </summary>
        double fromFloat;
        double toFloat;

        /// <summary>
        /// Only builds the controls declared in XAML; the other constructor chains to this one and
        /// then sets the fields the dialog works with.
        /// </summary>
        public WpfSelectTest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the project, entry and optional existing test; dteIn may be null, and then
        /// ShowStart starts a new equal test where the entry allows one.
        /// </summary>
        public WpfSelectTest(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn,
            string sNameInsideIn,
            Entry entryIn, DefTestEntry dteIn) : this()
        {
            psMain = psMainIn;
            Pdp = pdpIn;
            sNameInside = sNameInsideIn;
            entry = entryIn;
            dte = dteIn;
            // Fonts are set here, before the window is shown, from the general settings; the
            // response list gets its own font settings in Window_Loaded.
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The response list uses the list font settings rather than the general ones set on
            // the window.
            listViewResponses.FontFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            listViewResponses.FontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            // The collection is created before DoStart is queued, because ShowResponses,
            // SelectResponses and the spin box handlers all index into it.
            lvstds = new ObservableCollection<ListViewSelectTestData>();
            // The custom spin boxes raise their own value-changed event, so the handlers are
            // attached here in code.
            numericUpDownFrom.OnNumericUpDownValueChanged += new WpfNumericUpDown.NumericUpDownValueChanged(numericUpDownFrom_ValueChanged);
            numericUpDownTo.OnNumericUpDownValueChanged += new WpfNumericUpDown.NumericUpDownValueChanged(numericUpDownTo_ValueChanged);
            // PreviewKeyDown on the window sees Return before the focused control does, so Return
            // in any control tries to accept the dialog.
            this.PreviewKeyDown += new KeyEventHandler(WpfSelectTest_PreviewKeyDown);
            listViewResponses.MouseDoubleClick += new MouseButtonEventHandler(listViewResponses_MouseDoubleClick);

            // Deferred to the dispatcher so the first fill of radio buttons, spin boxes and the
            // response list runs after the window has finished loading, not inside the Loaded
            // handler.
            this.Dispatcher.BeginInvoke(new Action(DoStart));
        }

        /// <summary>
        /// The order matters: ShowStart enables and checks the radio buttons and sets fromLong and
        /// toLong, ShowControls reads those buttons to choose selection mode and visible inputs,
        /// and ShowResponses then selects rows in that mode.
        /// </summary>
        private void DoStart()
        {
            ShowStart();
            ShowControls();
            ShowResponses();
        }

        /// <summary>
        /// Return accepts the dialog only when a valid test can be built; otherwise the key passes
        /// through.
        /// </summary>
        private void WpfSelectTest_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return is handled; other keys reach the focused control unchanged.
            if (e.Key == Key.Return)
            {
                // MakeNewTest with ShowError true reports a failure itself, so here a false result
                // just leaves the dialog open.
                if (MakeNewTest(true))
                {
                    this.DialogResult = true;
                    // Marking the key handled stops it from also reaching the focused control
                    // while the window closes.
                    e.Handled = true;
                    this.Close();
                }
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Same path as Return: the dialog only closes when MakeNewTest leaves a test in
            // dteNew.
            if (MakeNewTest(true))
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult false tells the caller to ignore dteNew, which may still hold a test
            // built earlier, for example by ChangeCompareEntry.
            this.DialogResult = false;
            this.Close();
        }

        private void Help_Executed(object sender, RoutedEventArgs rea)
        {
            // Opens the help topic named by this fixed string through the project details object.
            Pdp.DoHelpCall(@"select_test");
            rea.Handled = true;
        }

        private void buttonChangeEntry_Click(object sender, RoutedEventArgs e)
        {
            ChangeEntry();
        }

        private void buttonCompare_Click(object sender, RoutedEventArgs e)
        {
            ChangeCompareEntry();
        }

        private void checkBoxNegative_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Every handler in this window begins with this check, so a change made while a Show
            // or Select method runs does nothing.
            if (showing)
            {
                return;
            }
            // Not changes the prefix on every response code, so the list is rebuilt as well as the
            // controls.
            isNot = checkBoxNegative.IsChecked.Value;
            // ShowControls runs before ShowResponses so the selection mode is settled before the
            // rows are rebuilt and reselected.
            ShowControls();
            ShowResponses();
        }

        /// <summary>
        /// Changing the test kind only changes which inputs are shown and the list's selection
        /// mode; the response rows are not rebuilt.
        /// </summary>
        private void radioButtonBlank_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonUndefined_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonOne_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonLess_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonMore_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonRange_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonSingle_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonMulti_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
        }

        private void radioButtonCompareEqual_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            // ShowControls runs first so the compare name and text fields are visible before the
            // chooser may open over the window.
            ShowControls();
            // Choosing a compare kind opens the entry chooser right away unless the existing test
            // already names a compare entry.
            if (radioButtonCompareEqual.IsChecked == true)
            {
                // Once dte names a compare entry, switching between the equal, less and more
                // compare kinds reuses it without opening the chooser again.
                if (dte == null || !dte.TestRefersToEntryCompare)
                {
                    ChangeCompareEntry();
                }
            }
        }

        private void radioButtonCompareLess_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
            if (radioButtonCompareLess.IsChecked == true)
            {
                // As for the equal compare kind: the chooser opens only when there is no stored
                // compare entry yet.
                if (dte == null || !dte.TestRefersToEntryCompare)
                {
                    ChangeCompareEntry();
                }
            }
        }

        private void radioButtonCompareMore_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            ShowControls();
            if (radioButtonCompareMore.IsChecked == true)
            {
                // As for the other compare kinds, an existing compare entry is kept and only the
                // kind changes.
                if (dte == null || !dte.TestRefersToEntryCompare)
                {
                    ChangeCompareEntry();
                }
            }
        }

        /// <summary>
        /// Keeps the list selection in step with the From box. Value answers skip this and their
        /// box is only read when MakeNewTest builds the test.
        /// </summary>
        private void numericUpDownFrom_ValueChanged(object sender, EventArgs ea)
        {
            if (showing)
            {
                return;
            }
            if (entry.HasResponseFromList)
            {
                try
                {
                    // The cast to long drops any fraction, and only list answers reach here, so
                    // the value is a response number.
                    fromLong = (long)numericUpDownFrom.Value;
                    // Outside range mode the end follows the start, so exactly one response is
                    // selected.
                    if (radioButtonRange.IsChecked == false)
                    {
                        toLong = fromLong;
                    }
                    // RefreshAll true clears the previous multiple selection before rows fromLong
                    // to toLong are selected again.
                    SelectResponses(true);
                    // Scrolling uses the 1-based response number, so index 0 is response 1. It is
                    // checked against the count first.
                    if (fromLong > 0 && fromLong <= lvstds.Count)
                    {
                        listViewResponses.ScrollIntoView(lvstds[(int)fromLong - 1]);
                    }
                }
                catch
                {
                    // Errors from reading the value or selecting rows are dropped without a
                    // message, and fromLong keeps whatever had been assigned before the failure.
                    ;
                }
            }
        }

        /// <summary>
        /// Keeps the list in step with the To box. Only toLong changes here, so From and To can end
        /// up backwards, for example From 4 and To 2.
        /// </summary>
        private void numericUpDownTo_ValueChanged(object sender, EventArgs ea)
        {
            if (showing)
            {
                return;
            }
            if (entry.HasResponseFromList)
            {
                try
                {
                    toLong = (long)numericUpDownTo.Value;
                    // With From 4 and To 2 the selection loop runs zero times, so no row is
                    // selected; MakeNewTest later rejects such a range.
                    SelectResponses(true);
                    // Scrolls so the end of the range is visible, using the same 1-based to
                    // 0-based step as the From box.
                    if (toLong > 0 && toLong <= lvstds.Count)
                    {
                        listViewResponses.ScrollIntoView(lvstds[(int)toLong - 1]);
                    }
                }
                catch
                {
                    ;
                }
            }
        }

        private void listViewResponses_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            // GetSelectedResponses sets showing itself, so the spin box changes it makes do not
            // come back here through the ValueChanged handlers.
            GetSelectedResponses();
        }

        private void listViewResponses_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            if (showing)
            {
                return;
            }
            // ResponsesDouble decides whether the double-click accepts the dialog; the showing
            // check above keeps it from acting while code is changing the list.
            ResponsesDouble();
        }

        /// <summary>
        /// Builds dteNew from the current controls. It returns false when no test could be built;
        /// for example, the selected kind may not fit the entry, or no compare entry has been
        /// chosen. With ShowError true a message is shown in that case.
        /// </summary>
        private bool MakeNewTest(bool ShowError)
        {
            try
            {
                // Cleared first so that every path that builds nothing, including an exception,
                // ends with dteNew null and a false result.
                dteNew = null;
                // A variable entry always gets "equal to 1", stored as an integer, whatever button
                // is checked.
                if (entry.EntryType == EntryTypes.Variable)
                {
                    // The value 1.0 becomes an integer test through DefToInteger, so a variable
                    // entry is tested as equal to 1.
                    DefTestValue dtv = new DefTestValue(entry.Name, isNot, DefTestTypes.ValueEqual, 1.0);
                    dtv.DefToInteger();
                    dteNew = dtv;
                }
                else if (radioButtonBlank.IsChecked == true)
                {
                    // Blank and undefined tests carry no value; they only record the entry, the
                    // negation and the kind.
                    dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.EntryBlank);
                }
                else if (radioButtonUndefined.IsChecked == true)
                {
                    dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.EntryUndefined);
                }
                else if (radioButtonOne.IsChecked == true)
                {
                    // Within the equal kind, a list answer is checked first, then a value answer,
                    // then text; an entry matching none leaves dteNew null.
                    if (entry.HasResponseFromList == true)
                    {
                        // A list answer stores the chosen response number as an integer value
                        // test.
                        DefTestValue dtv = new DefTestValue(entry.Name, isNot, DefTestTypes.ValueEqual, (double)numericUpDownFrom.Value);
                        dtv.DefToInteger();
                        dteNew = dtv;
                    }
                    else if (entry.HasResponseAsValue == true)
                    {
                        DefTestValue dtv = new DefTestValue(entry.Name, isNot, DefTestTypes.ValueEqual, (double)numericUpDownFrom.Value);
                        // Only NumberFloat answers keep a fractional value; every other value
                        // answer is reduced to an integer.
                        if (entry.AnswerType != AnswerType.NumberFloat)
                        {
                            dtv.DefToInteger();
                        }
                        dteNew = dtv;
                    }
                    else if (entry.AnswerType == AnswerType.TextAnswer)
                    {
                        // The text box content is stored as typed, including an empty string.
                        dteNew = new DefTestCharacter(entry.Name, isNot, textBoxChars.Text);
                    }
                }
                else if (radioButtonLess.IsChecked == true)
                {
                    // Only value answers get a less test; for a list answer dteNew stays null and
                    // the "nothing" message is shown.
                    if (entry.HasResponseAsValue == true)
                    {
                        DefTestValue dtv = new DefTestValue(entry.Name, isNot, DefTestTypes.ValueLess, (double)numericUpDownFrom.Value);
                        if (entry.AnswerType != AnswerType.NumberFloat)
                        {
                            dtv.DefToInteger();
                        }
                        dteNew = dtv;
                    }
                }
                else if (radioButtonMore.IsChecked == true)
                {
                    // Same as the less test, with the more kind; list answers build nothing here
                    // either.
                    if (entry.HasResponseAsValue == true)
                    {
                        DefTestValue dtv = new DefTestValue(entry.Name, isNot, DefTestTypes.ValueMore, (double)numericUpDownFrom.Value);
                        if (entry.AnswerType != AnswerType.NumberFloat)
                        {
                            dtv.DefToInteger();
                        }
                        dteNew = dtv;
                    }
                }
                else if (radioButtonRange.IsChecked == true)
                {
                    // A range whose From is larger than To is rejected before any test is built,
                    // so dteNew stays null and the dialog stays open.
                    if (numericUpDownFrom.Value > numericUpDownTo.Value)
                    {
                        System.Windows.MessageBox.Show(AllTexts.ERR_Range_Backwards, AllTexts.INF_Banner_Request,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        return false;
                    }
                    if (entry.HasResponseFromList == true)
                    {
                        // This constructor takes a low and a high value and no test kind;
                        // ShowStart later reads such a test back as a ValueRange test through
                        // TestValue and TestValueHigh.
                        DefTestValue dtv = new DefTestValue(entry.Name, isNot,
                            (double)numericUpDownFrom.Value,
                            (double)numericUpDownTo.Value);
                        dtv.DefToInteger();
                        dteNew = dtv;
                    }
                    else if (entry.HasResponseAsValue == true)
                    {
                        // Same range constructor for value answers; only NumberFloat keeps the
                        // fractional ends, as for the single-value kinds.
                        DefTestValue dtv = new DefTestValue(entry.Name, isNot,
                            (double)numericUpDownFrom.Value,
                            (double)numericUpDownTo.Value);
                        if (entry.AnswerType != AnswerType.NumberFloat)
                        {
                            dtv.DefToInteger();
                        }
                        dteNew = dtv;
                    }
                }
                else if (radioButtonSingle.IsChecked == true)
                {
                    // Single and multi response tests apply only to SingleHtmlList answers; for
                    // any other answer type dteNew stays null.
                    if (entry.AnswerType == AnswerType.SingleHtmlList)
                    {
                        dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.EntrySingleResponse);
                    }
                }
                else if (radioButtonMulti.IsChecked == true)
                {
                    if (entry.AnswerType == AnswerType.SingleHtmlList)
                    {
                        dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.EntryMultiResponse);
                    }
                }
                else if (radioButtonCompareEqual.IsChecked == true)
                {
                    // This uses entryCompare. If no compare entry has been chosen it is null, and
                    // the failure is caught below, reported, and leaves dteNew null.
                    DefTestValueCompare dtvc = new DefTestValueCompare(entry.Name, isNot, DefTestTypes.ValueEqualEntry, entryCompare.Name);
                    dteNew = dtvc;
                }
                else if (radioButtonCompareLess.IsChecked == true)
                {
                    // Same as the equal compare kind but with ValueLessEntry; a missing compare
                    // entry is handled the same way.
                    DefTestValueCompare dtvc = new DefTestValueCompare(entry.Name, isNot, DefTestTypes.ValueLessEntry, entryCompare.Name);
                    dteNew = dtvc;
                }
                else if (radioButtonCompareMore.IsChecked == true)
                {
                    // The more compare kind, built the same way as the other two.
                    DefTestValueCompare dtvc = new DefTestValueCompare(entry.Name, isNot, DefTestTypes.ValueMoreEntry, entryCompare.Name);
                    dteNew = dtvc;
                }
                // With ShowError false, as ChangeEntry calls it, a test that cannot be built fails
                // without a message.
                if (dteNew == null && ShowError == true)
                {
                    System.Windows.MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown whatever ShowError says, so even the silent call
                // from ChangeEntry can show a message box.
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            // The result comes from dteNew alone, so an exception after it was set still counts as
            // success.
            if (dteNew == null)
            {
                // Callers close the dialog only on true; on false the user stays in the dialog
                // with the controls unchanged.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lets the user pick another entry to test. The current choices are first turned into a
        /// test on the old entry, so the test kind and negation can be carried over to the new
        /// entry by ShowStart.
        /// </summary>
        private void ChangeEntry()
        {
            // Called with ShowError false to refresh dteNew from the old entry; when a test was
            // built it becomes the test that ShowStart reads.
            if (MakeNewTest(false))
            {
                // On failure dte keeps its earlier value, so ShowStart falls back to the test the
                // dialog was opened with.
                dte = dteNew;
            }
            try
            {
                // The current entry is excluded from the choices so it cannot be picked again.
                string sExclude = entry.Name;
                // Any entry usable in logic may be chosen here, unlike the compare chooser, which
                // offers only entries usable in arithmetic.
                WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.AnyUsableInLogic;
                WpfEntryChoose wecFind =
                    new WpfEntryChoose(psMain, Pdp,
                    ect, 0, sExclude, sNameInside);
                // The chooser is owned by this window and shown modally, so this method waits for
                // it to close.
                wecFind.Owner = this;
                bool? bbbFind = wecFind.ShowDialog();
                // Cancelling or closing the chooser leaves the entry and controls exactly as they
                // were.
                if (bbbFind != true)
                {
                    return;
                }
                // This assumes a confirmed choose dialog always has a selected row.
                string sEntryName = ((ListViewEntryChooseData)(wecFind.listViewEntryChoose.SelectedItems[0])).Entry_Name;
                // EntryFindEntryBase1 returns a 1-based position; 0 or less means the name was not
                // found.
                int iEntry = Pdp.EntryFindEntryBase1(sEntryName);
                if (iEntry <= 0)
                {
                    return;
                }
                // ShowStart resets the controls for the new entry type, and the test kinds that
                // were set then apply to it.
                entry = Pdp.Entries[iEntry - 1];
                // The three Show methods run in the same order as in DoStart, so the new entry's
                // enabled kinds, inputs and response list all follow it.
                ShowStart();
                ShowControls();
                ShowResponses();
            }
            catch (Exception ex)
            {
                // A failure after the chooser closed is reported, and the dialog keeps whatever
                // state it had reached.
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Lets the user pick the entry to compare against, then stores that choice in dte and
        /// rebuilds dteNew. The radio button compare handlers call it, and so does the compare
        /// button.
        /// </summary>
        private void ChangeCompareEntry()
        {
            try
            {
                // When the existing test already compares entries, the excluded name is its
                // current compare entry instead of this entry.
                string sExclude = entry.Name;
                if (dte != null)
                {
                    if (dte.TestRefersToEntryCompare)
                    {
                        // The cast relies on a test that refers to a compare entry being a
                        // DefTestValueCompare.
                        sExclude = ((DefTestValueCompare)dte).CompareEntryName;
                    }
                }
                // Only entries usable in arithmetic are offered for comparison.
                WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.AnyUsableInArithmetic;
                WpfEntryChoose wecFind =
                    new WpfEntryChoose(psMain, Pdp,
                    ect, 0, sExclude, sNameInside);
                wecFind.Owner = this;
                bool? bbbFind = wecFind.ShowDialog();
                // A cancelled chooser leaves entryCompare, dte and the labels unchanged.
                if (bbbFind != true)
                {
                    return;
                }
                // SelectedItem gives the first selected row of the chooser's list.
                string sEntryName = ((ListViewEntryChooseData)(wecFind.listViewEntryChoose.SelectedItem)).Entry_Name;
                int iEntry = Pdp.EntryFindEntryBase1(sEntryName);
                if (iEntry <= 0)
                {
                    return;
                }
                // Entries is 0-based while the lookup result is 1-based, so position 1 is index 0.
                entryCompare = Pdp.Entries[iEntry - 1];
                // dte is kept up to date with the chosen compare entry so that ShowControls can
                // find it again later.
                if (dte != null)
                {
                    if (dte.TestRefersToEntryCompare)
                    {
                        ((DefTestValueCompare)dte).CompareEntryName = entryCompare.Name;
                    }
                    else
                    {
                        // A plain less or more test becomes its compare-entry form; every other
                        // kind becomes equal to entry.
                        DefTestTypes dtt = DefTestTypes.ValueEqualEntry;
                        // For example a stored ValueMore test becomes ValueMoreEntry, while a
                        // ValueRange or blank test becomes ValueEqualEntry.
                        if (dte.TestType == DefTestTypes.ValueMore)
                        {
                            dtt = DefTestTypes.ValueMoreEntry;
                        }
                        else if (dte.TestType == DefTestTypes.ValueLess)
                        {
                            dtt = DefTestTypes.ValueLessEntry;
                        }
                        // The new test keeps the entry name and negation of the old dte, not of
                        // the current entry or the check box.
                        DefTestValueCompare dtvc = new DefTestValueCompare(dte.EntryName, dte.NegativeTest, dtt, entryCompare.Name);
                        dte = dtvc;
                    }
                }
                else
                {
                    // With no stored test, the compare test starts from the current entry and the
                    // current Not state.
                    DefTestValueCompare dtvc = new DefTestValueCompare(entry.Name, isNot, DefTestTypes.ValueEqualEntry, entryCompare.Name);
                    dte = dtvc;
                }
                // The labels are filled here directly; ShowControls also refills them from dte
                // when a compare kind is checked.
                this.labelCompareName.Text = entryCompare.Name;
                this.labelCompareText.Text = entryCompare.Text;
                // Rebuilds dteNew now that entryCompare is set. Its result is not used here.
                MakeNewTest(true);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Enables the test kinds that suit the current entry and copies dte, when there is one,
        /// into the radio buttons, the Not box, the spin boxes and the text box. It also resets
        /// fromLong and toLong, which ShowResponses uses next.
        /// </summary>
        private void ShowStart()
        {
            // While showing is true every Click, ValueChanged and SelectionChanged handler returns
            // at once, so setting controls here does not run the handlers again. It must be reset
            // at the end, which is why the catch does not return early.
            showing = true;
            // The wait cursor is shown for the whole update and the saved cursor is put back after
            // the catch, so it is restored even after a failure.
            Cursor cSaved = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                // Clearing the negation and values first stops state from a previous entry, after
                // ChangeEntry, from carrying over.
                isNot = false;
                checkBoxNegative.IsChecked = false;
                fromLong = 0;
                toLong = 0;
                fromFloat = 0.0;
                toFloat = 0.0;
                // Responses from a list are numbered from 1, so the default selection is the first
                // response rather than 0.
                if (entry.HasResponseFromList)
                {
                    fromLong = 1;
                    toLong = 1;
                }
                // The name and text labels always show the entry being tested.
                this.labelName.Text = entry.Name;
                this.labelText.Text = entry.Text;
                // Only questions and variables are cast to QueVarEntry; any other entry gets every
                // test kind disabled below.
                if (entry.IsQuestionOrVariable)
                {
                    // The cast relies on IsQuestionOrVariable meaning the entry is a QueVarEntry;
                    // the answer checks below read that subclass.
                    QueVarEntry qve = (QueVarEntry)entry;
                    if (qve.HasResponseFromList == true)
                    {
                        // For list answers a blank test is offered and an undefined test is not;
                        // for value answers it is the other way round.
                        radioButtonUndefined.IsEnabled = false;
                        radioButtonBlank.IsEnabled = true;
                        radioButtonOne.IsEnabled = true;
                        radioButtonLess.IsEnabled = false;
                        radioButtonMore.IsEnabled = false;
                        radioButtonRange.IsEnabled = true;
                        if (qve.AnswerType == AnswerType.SingleHtmlList)
                        {
                            radioButtonSingle.IsEnabled = true;
                            radioButtonMulti.IsEnabled = true;
                        }
                        else
                        {
                            radioButtonSingle.IsEnabled = false;
                            radioButtonMulti.IsEnabled = false;
                        }
                        // Comparing with another entry is only offered for a list answer whose
                        // answer type is NumberInteger.
                        if (qve.AnswerType == AnswerType.NumberInteger)
                        {
                            radioButtonCompareEqual.IsEnabled = true;
                            radioButtonCompareLess.IsEnabled = true;
                            radioButtonCompareMore.IsEnabled = true;
                        }
                        else
                        {
                            radioButtonCompareEqual.IsEnabled = false;
                            radioButtonCompareLess.IsEnabled = false;
                            radioButtonCompareMore.IsEnabled = false;
                        }
                        // Response numbers are whole numbers, so the boxes show no decimal places.
                        numericUpDownFrom.nud.DecimalPlaces = 0;
                        numericUpDownTo.nud.DecimalPlaces = 0;
                        // The spin boxes are held to valid response numbers, 1 to
                        // ResponseList.Count. With three responses, only 1, 2 and 3 can be chosen.
                        numericUpDownFrom.nud.MinValue = 1;
                        numericUpDownFrom.nud.MaxValue = qve.ResponseList.Count;
                        // The boxes receive fromLong and toLong, which are 1 here; later steps may
                        // overwrite them from dte.
                        numericUpDownFrom.Value = fromLong;
                        numericUpDownTo.nud.MinValue = 1;
                        numericUpDownTo.nud.MaxValue = qve.ResponseList.Count;
                        numericUpDownTo.Value = toLong;
                    }
                    else if (qve.HasResponseAsValue == true)
                    {
                        // Value answers get every kind except blank and single or multi response,
                        // including the three compare kinds.
                        radioButtonUndefined.IsEnabled = true;
                        radioButtonBlank.IsEnabled = false;
                        radioButtonOne.IsEnabled = true;
                        radioButtonLess.IsEnabled = true;
                        radioButtonMore.IsEnabled = true;
                        radioButtonRange.IsEnabled = true;
                        radioButtonSingle.IsEnabled = false;
                        radioButtonMulti.IsEnabled = false;
                        radioButtonCompareEqual.IsEnabled = true;
                        radioButtonCompareLess.IsEnabled = true;
                        radioButtonCompareMore.IsEnabled = true;
                        if (qve.AnswerType == AnswerType.NumberFloat)
                        {
                            numericUpDownFrom.nud.DecimalPlaces = 1;
                            numericUpDownTo.nud.DecimalPlaces = 1;
                            // The From box keeps one step inside the decimal limits while the To
                            // box uses the full range.
                            numericUpDownFrom.nud.MinValue = decimal.MinValue + 1;
                            numericUpDownFrom.nud.MaxValue = decimal.MaxValue - 1;
                            numericUpDownTo.nud.MinValue = decimal.MinValue;
                            numericUpDownTo.nud.MaxValue = decimal.MaxValue;
                        }
                        else
                        {
                            numericUpDownFrom.nud.DecimalPlaces = 0;
                            numericUpDownTo.nud.DecimalPlaces = 0;
                            // Integer value answers allow the whole long range, so any stored
                            // integer test value fits in the boxes.
                            numericUpDownFrom.nud.MinValue = long.MinValue;
                            numericUpDownTo.nud.MinValue = long.MinValue;
                            numericUpDownFrom.nud.MaxValue = long.MaxValue;
                            numericUpDownTo.nud.MaxValue = long.MaxValue;
                        }
                    }
                    else if (qve.AnswerType == AnswerType.TextAnswer)
                    {
                        // Text answers allow only blank and equal; equal compares against the
                        // string in the text box.
                        radioButtonUndefined.IsEnabled = false;
                        radioButtonBlank.IsEnabled = true;
                        radioButtonOne.IsEnabled = true;
                        radioButtonLess.IsEnabled = false;
                        radioButtonMore.IsEnabled = false;
                        radioButtonRange.IsEnabled = false;
                        radioButtonSingle.IsEnabled = false;
                        radioButtonMulti.IsEnabled = false;
                        radioButtonCompareEqual.IsEnabled = false;
                        radioButtonCompareLess.IsEnabled = false;
                        radioButtonCompareMore.IsEnabled = false;
                    }
                    else
                    {
                        radioButtonUndefined.IsEnabled = false;
                        // Of these remaining answer types only DateTime allows a test, the blank
                        // test; for the rest every kind is disabled.
                        if (qve.AnswerType == AnswerType.DateTime)
                        {
                            radioButtonBlank.IsEnabled = true;
                        }
                        else
                        {
                            radioButtonBlank.IsEnabled = false;
                        }
                        radioButtonOne.IsEnabled = false;
                        radioButtonLess.IsEnabled = false;
                        radioButtonMore.IsEnabled = false;
                        radioButtonRange.IsEnabled = false;
                        radioButtonSingle.IsEnabled = false;
                        radioButtonMulti.IsEnabled = false;
                        radioButtonCompareEqual.IsEnabled = false;
                        radioButtonCompareLess.IsEnabled = false;
                        radioButtonCompareMore.IsEnabled = false;
                    }
                }
                else
                {
                    // Entries that are not questions or variables get no enabled test kind, so
                    // MakeNewTest only builds a test for them through its Variable branch.
                    radioButtonUndefined.IsEnabled = false;
                    radioButtonBlank.IsEnabled = false;
                    radioButtonOne.IsEnabled = false;
                    radioButtonLess.IsEnabled = false;
                    radioButtonMore.IsEnabled = false;
                    radioButtonRange.IsEnabled = false;
                    radioButtonSingle.IsEnabled = false;
                    radioButtonMulti.IsEnabled = false;
                    radioButtonCompareEqual.IsEnabled = false;
                    radioButtonCompareLess.IsEnabled = false;
                    radioButtonCompareMore.IsEnabled = false;
                }
                // Sets the controls from the existing test. A radio button is only checked when it
                // is enabled for the current entry, so a stored test that does not suit the entry
                // leaves its button unchecked.
                if (dte != null)
                {
                    // TestIsNegative is read here. ShowStart clears isNot and the check box first,
                    // so both follow the stored test.
                    if (dte.TestIsNegative == true)
                    {
                        // Only a negative stored test changes the box; otherwise the false set at
                        // the start stands.
                        checkBoxNegative.IsChecked = true;
                        isNot = true;
                    }
                    // Blank and undefined are read together. The entry type enables only one of
                    // the two buttons, so at most one ends up checked.
                    if (dte.TestType == DefTestTypes.EntryUndefined || dte.TestType == DefTestTypes.EntryBlank)
                    {
                        // With both blank and undefined stored as one case, the enabled button
                        // alone decides which one is checked.
                        if (radioButtonUndefined.IsEnabled == true)
                        {
                            radioButtonUndefined.IsChecked = true;
                        }
                        else
                        {
                            radioButtonUndefined.IsChecked = false;
                        }
                        if (radioButtonBlank.IsEnabled == true)
                        {
                            radioButtonBlank.IsChecked = true;
                        }
                        else
                        {
                            radioButtonBlank.IsChecked = false;
                        }
                    }
                    else if (dte.TestType == DefTestTypes.EntrySingleResponse)
                    {
                        // A single response test is only shown checked for SingleHtmlList answers,
                        // the only type that enables this button.
                        if (radioButtonSingle.IsEnabled == true)
                        {
                            radioButtonSingle.IsChecked = true;
                        }
                        if (radioButtonSingle.IsEnabled == false)
                        {
                            radioButtonSingle.IsChecked = false;
                        }
                    }
                    else if (dte.TestType == DefTestTypes.EntryMultiResponse)
                    {
                        if (radioButtonMulti.IsEnabled == true)
                        {
                            radioButtonMulti.IsChecked = true;
                        }
                        if (radioButtonMulti.IsEnabled == false)
                        {
                            radioButtonMulti.IsChecked = false;
                        }
                    }
                    else if (dte.TestType == DefTestTypes.ValueEqual)
                    {
                        // The equal button is checked first; the values below are loaded only for
                        // the stored representation that suits the entry.
                        if (radioButtonOne.IsEnabled == true)
                        {
                            radioButtonOne.IsChecked = true;
                        }
                        if (radioButtonOne.IsEnabled == false)
                        {
                            radioButtonOne.IsChecked = false;
                        }
                        if (entry.HasResponseFromList == true)
                        {
                            if (dte.TestIsInteger == true)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                // The stored integer is checked against the box limits before it
                                // is shown.
                                fromLong = dtv.TestValue;
                                // A stored response number outside 1..Count falls back to response
                                // 1. For example, 7 with five responses becomes 1.
                                if (fromLong < numericUpDownFrom.nud.MinValue
                                    || fromLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;
                                // Both boxes show the same number so switching later to a range
                                // starts as a range of one.
                                numericUpDownTo.Value = fromLong;
                            }
                        }
                        else if (entry.HasResponseAsValue == true)
                        {
                            if (dte.TestIsInteger == true)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                // For integer value answers the limits are the full long range, so
                                // this check only catches values that do not fit.
                                fromLong = dtv.TestValue;
                                if (fromLong < numericUpDownFrom.nud.MinValue
                                    || fromLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    // For value answers an out-of-range stored value falls back to
                                    // 0, not 1.
                                    fromLong = 0;
                                }
                                numericUpDownFrom.Value = fromLong;
                                numericUpDownTo.Value = fromLong;
                            }
                            if (dte.TestIsFloat == true)
                            {
                                // A float test on an entry that is not NumberFloat is not loaded,
                                // and the boxes keep the values set earlier.
                                if (entry.AnswerType == AnswerType.NumberFloat)
                                {
                                    DefTestValue dtv = (DefTestValue)dte;
                                    // The boxes take the decimal places of the stored float, so a
                                    // value such as 2.25 is shown in full rather than rounded to
                                    // one place.
                                    int iDec = dtv.HowManyDecimalPlaces();
                                    numericUpDownFrom.nud.DecimalPlaces = iDec;
                                    numericUpDownTo.nud.DecimalPlaces = iDec;
                                    fromFloat = dtv.TestValueFloat;
                                    // The double is cast to decimal to suit the spin box value.
                                    numericUpDownFrom.Value = (decimal)fromFloat;
                                    numericUpDownTo.Value = (decimal)fromFloat;
                                }
                            }
                        }
                        else if (entry.AnswerType == AnswerType.TextAnswer)
                        {
                            if (dte.TestIsCharacter == true)
                            {
                                DefTestCharacter dtc = (DefTestCharacter)dte;
                                textBoxChars.Text = dtc.TestString;
                            }
                        }
                        // An equal test selects one response, so the range end is set to match the
                        // start.
                        toLong = fromLong;
                        toFloat = fromFloat;
                    }
                    else if (dte.TestType == DefTestTypes.ValueRange)
                    {
                        if (radioButtonRange.IsEnabled == true)
                        {
                            // The range button is checked only when the entry enables it; list and
                            // value answers enable it, text and other answers do not.
                            radioButtonRange.IsChecked = true;
                        }
                        if (radioButtonRange.IsEnabled == false)
                        {
                            radioButtonRange.IsChecked = false;
                        }
                        if (entry.HasResponseFromList == true)
                        {
                            if (dte.TestIsInteger == true)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                if (fromLong < numericUpDownFrom.nud.MinValue
                                    || fromLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;
                                // TestValueHigh is the high end of the stored range; the same
                                // check-and-fallback pattern as the low end follows.
                                toLong = dtv.TestValueHigh;
                                // The high end is checked against the From box limits. Both boxes
                                // have the same limits here, and a bad high end falls back to the
                                // start, giving a range of one response.
                                if (toLong < numericUpDownFrom.nud.MinValue
                                    || toLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    toLong = fromLong;
                                }
                                numericUpDownTo.Value = toLong;
                            }
                        }
                        else if (entry.HasResponseAsValue == true)
                        {
                            if (dte.TestIsInteger == true)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                if (fromLong < numericUpDownFrom.nud.MinValue
                                    || fromLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    // In this branch the fallback for the low end is 1, as for
                                    // list answers, and a bad high end then follows the low end.
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;
                                toLong = dtv.TestValueHigh;
                                if (toLong < numericUpDownFrom.nud.MinValue
                                    || toLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    toLong = fromLong;
                                }
                                // Unlike the equal case, the To box gets its own stored value
                                // rather than a copy of From.
                                numericUpDownTo.Value = toLong;
                            }
                            if (dte.TestIsFloat == true)
                            {
                                if (entry.AnswerType == AnswerType.NumberFloat)
                                {
                                    DefTestValue dtv = (DefTestValue)dte;
                                    int iDec = dtv.HowManyDecimalPlaces();
                                    numericUpDownFrom.nud.DecimalPlaces = iDec;
                                    numericUpDownTo.nud.DecimalPlaces = iDec;
                                    fromFloat = dtv.TestValueFloat; ;
                                    numericUpDownFrom.Value = (decimal)fromFloat;
                                    // Both float ends are read from the stored test; the decimal
                                    // places were set from it just above.
                                    toFloat = dtv.TestValueHighFloat;
                                    numericUpDownTo.Value = (decimal)toFloat;
                                }
                            }
                        }
                    }
                    else if (dte.TestType == DefTestTypes.ValueLess || dte.TestType == DefTestTypes.ValueMore)
                    {
                        // Only the button matching the stored kind is touched, so a ValueLess test
                        // never checks or clears the more button.
                        if (radioButtonLess.IsEnabled == true && dte.TestType == DefTestTypes.ValueLess)
                        {
                            radioButtonLess.IsChecked = true;
                        }
                        if (radioButtonLess.IsEnabled == false && dte.TestType == DefTestTypes.ValueLess)
                        {
                            radioButtonLess.IsChecked = false;
                        }
                        if (radioButtonMore.IsEnabled == true && dte.TestType == DefTestTypes.ValueMore)
                        {
                            radioButtonMore.IsChecked = true;
                        }
                        if (radioButtonMore.IsEnabled == false && dte.TestType == DefTestTypes.ValueMore)
                        {
                            radioButtonMore.IsChecked = false;
                        }
                        if (entry.HasResponseAsValue == true)
                        {
                            if (dte.TestIsInteger == true)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                if (fromLong < numericUpDownFrom.nud.MinValue
                                    || fromLong > numericUpDownFrom.nud.MaxValue)
                                {
                                    fromLong = 0;
                                }
                                // Only the From box is set because less and more tests use one
                                // value; the To box keeps its earlier value.
                                numericUpDownFrom.Value = fromLong;
                            }
                            if (dte.TestIsFloat == true)
                            {
                                if (entry.AnswerType == AnswerType.NumberFloat)
                                {
                                    DefTestValue dtv = (DefTestValue)dte;
                                    int iDec = dtv.HowManyDecimalPlaces();
                                    numericUpDownFrom.nud.DecimalPlaces = iDec;
                                    numericUpDownTo.nud.DecimalPlaces = iDec;
                                    fromFloat = dtv.TestValueFloat;
                                    // The To box's decimal places change with From's even though
                                    // its value is not set here.
                                    numericUpDownFrom.Value = (decimal)fromFloat;
                                }
                            }
                        }
                    }
                    else if (dte.TestRefersToEntryCompare == true)
                    {
                        // Each compare button is set explicitly to checked or unchecked, so
                        // exactly the one matching the stored kind ends checked when it is
                        // enabled.
                        if (radioButtonCompareEqual.IsEnabled == true
                            && dte.TestType == DefTestTypes.ValueEqualEntry)
                        {
                            radioButtonCompareEqual.IsChecked = true;
                        }
                        else
                        {
                            radioButtonCompareEqual.IsChecked = false;
                        }
                        if (radioButtonCompareLess.IsEnabled == true
                            && dte.TestType == DefTestTypes.ValueLessEntry)
                        {
                            radioButtonCompareLess.IsChecked = true;
                        }
                        else
                        {
                            radioButtonCompareLess.IsChecked = false;
                        }
                        if (radioButtonCompareMore.IsEnabled == true
                            && dte.TestType == DefTestTypes.ValueMoreEntry)
                        {
                            radioButtonCompareMore.IsChecked = true;
                        }
                        else
                        {
                            radioButtonCompareMore.IsChecked = false;
                        }
                    }
                }
                else
                {
                    // A new test starts as an equal test when the entry allows one.
                    if (radioButtonOne.IsEnabled == true)
                    {
                        // When the entry does not allow an equal test, no kind is preselected, and
                        // MakeNewTest finds nothing until the user picks one.
                        radioButtonOne.IsChecked = true;
                    }
                    if (radioButtonOne.IsEnabled == false)
                    {
                        radioButtonOne.IsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported but the method still runs on to restore the cursor and
                // clear showing.
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            // The cursor and showing flag are reset after the catch, so a failure inside still
            // leaves the handlers active again.
            this.Cursor = cSaved;
            showing = false;
        }

        /// <summary>
        /// Shows or hides the list, spin boxes, text box and compare fields to suit the checked
        /// test kind and the entry's answer type. It also switches the list between single and
        /// multiple selection, which the selection helpers read.
        /// </summary>
        private void ShowControls()
        {
            showing = true;
            Cursor cSaved = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                // Any compare kind hides all value inputs, because the test takes its value from
                // the compare entry instead.
                if (radioButtonCompareEqual.IsChecked == true
                    || radioButtonCompareLess.IsChecked == true
                    || radioButtonCompareMore.IsChecked == true)
                {
                    listViewResponses.Visibility = Visibility.Hidden;
                    labelFrom.Visibility = Visibility.Hidden;
                    numericUpDownFrom.IsEnabled = false;
                    numericUpDownFrom.Visibility = Visibility.Hidden;

                    labelTo.Visibility = Visibility.Hidden;
                    numericUpDownTo.IsEnabled = false;
                    numericUpDownTo.Visibility = Visibility.Hidden;

                    labelChars.Visibility = Visibility.Hidden;
                    textBoxChars.Visibility = Visibility.Hidden;

                    // The compare button lets the user choose another compare entry without
                    // changing the kind.
                    buttonCompare.Visibility = Visibility.Visible;
                    labelCompareName.Visibility = Visibility.Visible;
                    labelCompareText.Visibility = Visibility.Visible;
                    // Recovers the compare entry from the stored test so its name and text show.
                    // If the name is no longer found, entryCompare keeps its earlier value.
                    if (dte != null && dte.TestRefersToEntryCompare)
                    {
                        DefTestValueCompare dtvc = (DefTestValueCompare)dte;
                        // The stored name is shown even when the lookup below fails, so the label
                        // can name an entry the project no longer finds.
                        labelCompareName.Text = dtvc.CompareEntryName;
                        int iEntry = Pdp.EntryFindEntryBase1(dtvc.CompareEntryName);
                        if (iEntry > 0)
                        {
                            entryCompare = Pdp.Entries[iEntry - 1];
                            labelCompareText.Text = entryCompare.Text;
                        }
                    }
                }
                else
                {
                    // Outside compare mode the compare fields are hidden, but entryCompare keeps
                    // its value for a later switch back.
                    buttonCompare.Visibility = Visibility.Hidden;
                    labelCompareName.Visibility = Visibility.Hidden;
                    labelCompareText.Visibility = Visibility.Hidden;
                    // Only list answers show the response list; value answers are entered through
                    // the spin boxes alone.
                    if (entry.HasResponseFromList)
                    {
                        listViewResponses.Visibility = Visibility.Visible;
                        // Leaving range mode with several rows still selected keeps only the row
                        // at SelectedIndex. The To box is also set to the From value so both agree
                        // on a single response.
                        if (listViewResponses.SelectionMode == SelectionMode.Multiple
                            && radioButtonRange.IsChecked == false)
                        {
                            if (listViewResponses.SelectedItems.Count > 1)
                            {
                                // The To box takes the From value while showing is true, so its
                                // handler returns without reselecting rows.
                                numericUpDownTo.Value = numericUpDownFrom.Value;
                                int iSelected = listViewResponses.SelectedIndex;
                                listViewResponses.SelectedItems.Clear();
                                if (iSelected >= 0 && iSelected < lvstds.Count)
                                {
                                    // SelectedIndex is the first selected row, so the earliest
                                    // response of the old range is kept.
                                    listViewResponses.SelectedItems.Add(lvstds[iSelected]);
                                }
                            }
                        }
                        // Multiple selection is only used for a range. Every other test picks
                        // exactly one response.
                        if (radioButtonRange.IsChecked == true)
                        {
                            // The mode is set after the trimming above, which needs to see that
                            // the list was still in multiple mode.
                            listViewResponses.SelectionMode = SelectionMode.Multiple;
                        }
                        if (radioButtonRange.IsChecked == false)
                        {
                            listViewResponses.SelectionMode = SelectionMode.Single;
                        }
                    }
                    else
                    {
                        listViewResponses.Visibility = Visibility.Hidden;
                    }
                    // Text answers are handled first so their inputs do not depend on the kinds
                    // below.
                    if (entry.AnswerType == AnswerType.TextAnswer)
                    {
                        if (radioButtonOne.IsChecked == true)
                        {
                            labelChars.Visibility = Visibility.Visible;
                            textBoxChars.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            labelChars.Visibility = Visibility.Hidden;
                            textBoxChars.Visibility = Visibility.Hidden;
                        }
                        // Text answers never use the number boxes or the list. The text box is
                        // shown only for an equal test.
                        listViewResponses.IsEnabled = false;
                        labelFrom.Visibility = Visibility.Hidden;
                        numericUpDownFrom.IsEnabled = false;
                        numericUpDownFrom.Visibility = Visibility.Hidden;
                        labelTo.Visibility = Visibility.Hidden;
                        numericUpDownTo.IsEnabled = false;
                        numericUpDownTo.Visibility = Visibility.Hidden;
                    }
                    else if (radioButtonOne.IsChecked == true
                        || radioButtonLess.IsChecked == true
                        || radioButtonMore.IsChecked == true)
                    {
                        // The list is enabled here, but for value answers it was hidden earlier
                        // and stays hidden.
                        listViewResponses.IsEnabled = true;
                        labelFrom.Visibility = Visibility.Visible;
                        numericUpDownFrom.IsEnabled = true;
                        numericUpDownFrom.Visibility = Visibility.Visible;
                        labelTo.Visibility = Visibility.Hidden;
                        numericUpDownTo.IsEnabled = false;
                        numericUpDownTo.Visibility = Visibility.Hidden;
                    }
                    else if (radioButtonRange.IsChecked == true)
                    {
                        // A range shows both boxes so the user can set the low and high ends.
                        listViewResponses.IsEnabled = true;
                        labelFrom.Visibility = Visibility.Visible;
                        numericUpDownFrom.IsEnabled = true;
                        numericUpDownFrom.Visibility = Visibility.Visible;
                        labelTo.Visibility = Visibility.Visible;
                        numericUpDownTo.IsEnabled = true;
                        numericUpDownTo.Visibility = Visibility.Visible;
                    }
                    else 
                    {
                        // Blank, undefined, single and multi response tests need no value, so
                        // every value input is disabled and hidden.
                        listViewResponses.IsEnabled = false;
                        labelFrom.Visibility = Visibility.Hidden;
                        numericUpDownFrom.IsEnabled = false;
                        numericUpDownFrom.Visibility = Visibility.Hidden;
                        labelTo.Visibility = Visibility.Hidden;
                        numericUpDownTo.IsEnabled = false;
                        numericUpDownTo.Visibility = Visibility.Hidden;
                    }
                    // Hides the text input for any answer that is not text, even when an equal
                    // test is chosen.
                    if (entry.AnswerType != AnswerType.TextAnswer)
                    {
                        labelChars.Visibility = Visibility.Hidden;
                        textBoxChars.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                // Like the other Show methods, a failure is reported and the cursor and showing
                // flag are restored afterwards.
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            this.Cursor = cSaved;
            showing = false;
        }

        /// <summary>
        /// Rebuilds the response rows from the entry's response list and selects rows fromLong to
        /// toLong. Entries without a response list leave lvstds and the list as they were;
        /// ShowControls hides the list for them.
        /// </summary>
        private void ShowResponses()
        {
            showing = true;
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)entry;
                if (qve.HasResponseFromList)
                {
                    // The rows are cleared before rebuilding so that Not, which changes every
                    // code, does not leave duplicate rows.
                    lvstds.Clear();
                    Cursor cSaved = this.Cursor;
                    this.Cursor = Cursors.Wait;
                    try
                    {
                        long jj = 0;
                        foreach (Response rr in qve.ResponseList)
                        {
                            // Each row holds a response code and the response text for the list
                            // columns.
                            ListViewSelectTestData lvstd = new ListViewSelectTestData();
                            // List entries show response codes with a "/" prefix, and "/n" when
                            // the test is negated. This is why clicking Not rebuilds the list.
                            if (isNot)
                            {
                                lvstd.Response = @"/n" + rr.ResponseNumber.ToString();
                            }
                            else
                            {
                                lvstd.Response = @"/" + rr.ResponseNumber.ToString();
                            }
                            // Rows are added in response list order, so row i is always response
                            // position i + 1, which the 1-based selection code relies on.
                            lvstd.Text = rr.Text;
                            // jj only counts the responses and is not read afterwards.
                            jj++;
                            lvstds.Add(lvstd);
                        }
                        // The same collection is assigned each time so the list shows the rows
                        // just rebuilt.
                        listViewResponses.ItemsSource = lvstds;
                        // Selects rows fromLong..toLong; numbers outside 1..Count are skipped.
                        // From 2 to 4 selects the second to fourth rows. In single mode the last
                        // row set is the one that stays selected.
                        for (long kk = fromLong; kk <= toLong; kk++)
                        {
                            if (kk > 0 && kk <= lvstds.Count)
                            {
                                if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                                {
                                    listViewResponses.SelectedItems.Add(lvstds[(int)kk - 1]);
                                }
                                else
                                {
                                    listViewResponses.SelectedItem = lvstds[(int)kk - 1];
                                }
                            }
                        }
                        // UpdateLayout applies the new rows and selection right away, before
                        // ShowResponses returns.
                        listViewResponses.UpdateLayout();
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                    this.Cursor = cSaved;
                }
            }
            // Showing is cleared even when the entry has no response list and nothing was rebuilt.
            showing = false;
        }

        /// <summary>
        /// Moves the list selection to match fromLong/toLong after a spin box changes. RefreshAll
        /// clears the earlier multiple selection first so that a smaller range does not leave stale
        /// rows selected.
        /// </summary>
        private void SelectResponses(bool RefreshAll)
        {
            // Only list answers have rows to select; for other entries the list is hidden and left
            // alone.
            if (entry.HasResponseFromList == false)
            {
                return;
            }
            // Showing stops the list's selection-changed handler from reading the selection back
            // while it is being set.
            showing = true;
            try
            {
                if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                {
                    if (RefreshAll)
                    {
                        listViewResponses.SelectedItems.Clear();
                    }
                    // For example fromLong 2 and toLong 4 adds rows 1, 2 and 3 by index; numbers
                    // outside 1 to Count are skipped, as in ShowResponses.
                    for (long kk = fromLong; kk <= toLong; kk++)
                    {
                        if (kk > 0 && kk <= lvstds.Count)
                        {
                            listViewResponses.SelectedItems.Add(lvstds[(int)kk - 1]);
                        }
                    }
                }
                else
                {
                    // In single mode only fromLong matters, since one response is selected and
                    // toLong follows it.
                    if (fromLong > 0 && fromLong <= lvstds.Count)
                    {
                        listViewResponses.SelectedItem = lvstds[(int)fromLong - 1];
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            showing = false;
        }

        /// <summary>
        /// Reads the list selection back into fromLong/toLong. In multiple mode the smallest and
        /// largest selected positions become the range, so selecting rows 2 and 5 gives 2..5 and
        /// includes 3 and 4. The spin boxes change only when something was selected.
        /// </summary>
        private void GetSelectedResponses()
        {
            // Outside list answers there is no selection to read, and the spin boxes keep their
            // own values.
            if (entry.HasResponseFromList == false)
            {
                return;
            }
            // Setting the spin boxes below raises their ValueChanged events; with showing true
            // those handlers return at once.
            showing = true;
            try
            {
                bool bChangedFrom = false;
                bool bChangedTo = false;
                // Every row is checked in list order, so the first selected row found initialises
                // both ends and later rows can only widen them.
                foreach (ListViewSelectTestData lvstd in listViewResponses.Items)
                {
                    if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                    {
                        if (listViewResponses.SelectedItems.Contains(lvstd))
                        {
                            // Positions are 0-based, and response numbers are position + 1.
                            int iIndex = listViewResponses.Items.IndexOf(lvstd);
                            // The flag makes the first selected row set the low end even when
                            // fromLong is currently smaller, such as 1 left over from before.
                            if (!bChangedFrom
                                || iIndex + 1 < fromLong)
                            {
                                fromLong = iIndex + 1;
                                bChangedFrom = true;
                            }
                            if (!bChangedTo
                                || iIndex + 1 > toLong)
                            {
                                toLong = iIndex + 1;
                                bChangedTo = true;
                            }
                        }
                    }
                    else
                    {
                        // In single mode the selected row gives both ends, so fromLong and toLong
                        // become the same response number.
                        if (listViewResponses.SelectedItem == lvstd)
                        {
                            int iIndex = listViewResponses.Items.IndexOf(lvstd);
                            fromLong = iIndex + 1;
                            bChangedFrom = true;
                            toLong = iIndex + 1;
                            bChangedTo = true;
                        }
                    }
                }
                if (bChangedFrom)
                {
                    // The boxes are only set when a row was found, so clearing the selection
                    // leaves their values as they were.
                    numericUpDownFrom.Value = fromLong;
                }
                if (bChangedTo)
                {
                    numericUpDownTo.Value = toLong;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            // Showing is reset after the catch so a failure does not leave the handlers switched
            // off.
            showing = false;
        }

        /// <summary>
        /// Accepts the dialog on a double-click, using the same MakeNewTest check as the OK button,
        /// so an invalid test keeps the dialog open.
        /// </summary>
        private void ResponsesDouble()
        {
            try
            {
                if (entry.HasResponseFromList == true)
                {
                    // Double-clicking a response accepts it at once, but only for an equal test on
                    // a list answer.
                    if (radioButtonOne.IsChecked == true)
                    {
                        // The double-click has already changed the selection, and the From box
                        // follows it through GetSelectedResponses, so the test uses the clicked
                        // response.
                        if (MakeNewTest(true))
                        {
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
