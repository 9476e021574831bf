/*
 * Lets the user pick a multi-response entry, a range of combination sizes, a variable name and a
 * joining mode (AND, OR or ORF), then builds new variable entries from the data. ScanData reads
 * the chosen entry's column in every data row and enumerates each combination of the row's
 * response codes for every size from MinValue to MaxValue. It drops duplicates across rows by
 * their data string and sorts them. It then inserts one VariableEntry, with one response per
 * combination, directly after the source entry. ORF mode also adds one entry per source response.
 * GetAllCombinations and GetNextCombination produce the 1-based position sets that ScanData maps
 * onto actual codes.
 */
using System;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Media;
using System.ComponentModel;

namespace VeldaTro.Britenix.Program
    {
    /// <summary>
    /// Interaction logic for WpfCombinations.xaml
    /// </summary>
    public partial class WpfCombinations : Window
        {
        Companion main;
        ProjectSettings psMain;
        ProjectDistinct pdMain;
        ProjectDetailsPortable Pdp;
        Entry entryIn;
        public string strNameEntry;
        public string strNameVariable;
        DataRecordBlock drb;
        public int MinValue;
        public int MaxValue;

        /// <summary>
        /// The setter acts only when the text parses as an integer and differs from the current
        /// value; it then raises the change and regenerates the suggested variable name, which
        /// reads the chosen entry's response count.
        /// </summary>
        public string StrMinimum
            {
            get
                {
                return MinValue.ToString();
                }
            set
                {
                int number;
                if (Int32.TryParse(value, out number) && MinValue != number)
                    {
                    MinValue = number;
                    OnStartPropertyChanged("StrMinimum");
                    SetVariableName();
                    }
                }
            }

        public string StrMaximum
            {
            get
                {
                return MaxValue.ToString();
                }
            set
                {
                int number;
                if (Int32.TryParse(value, out number) && MaxValue != number)
                    {
                    MaxValue = number;
                    OnStartPropertyChanged("StrMaximum");
                    SetVariableName();
                    }
                }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first so that an unsubscribe between the null check and
        /// the call cannot leave a null delegate being invoked.
        /// </summary>
        protected void OnStartPropertyChanged(string name)
            {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                {
                handler(this, new PropertyChangedEventArgs(name));
                }
            }

        public WpfCombinations(Companion mainIn, ProjectSettings psMainIn, ProjectDistinct pdMainIn, DataRecordBlock drbIn)
            {
            InitializeComponent();
            main = mainIn;
            psMain = psMainIn;
            pdMain = pdMainIn;
            Pdp = pdMain.Pdp;
            drb = drbIn;
            // Setting the window as its own DataContext lets bindings in the window resolve
            // against StrMinimum and StrMaximum.
            this.DataContext = this;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            }

        private void Help_Executed(object sender, RoutedEventArgs rea)
            {
            Pdp.DoHelpCall("response_combinations");
            rea.Handled = true;
            }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
            }

        /// <summary>
        /// The checks run in order and stop at the first failure, moving focus to the offending
        /// control: entry chosen, minimum not above maximum, name non-blank, a mode selected, name
        /// not already used by an entry.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
            {
            if (entryIn == null)
                {
                ButtonEntry.Focus();
                SystemSounds.Beep.Play();
                return;
                }
            // An inverted range is clamped rather than rejected outright, e.g. min 4 and max 2
            // makes min 2, refreshes the text and name, and the user must press OK again.
            if (MinValue > MaxValue)
                {
                MinValue = MaxValue;
                TextMin.Text = MinValue.ToString();
                SetVariableName();
                TextMin.Focus();
                SystemSounds.Beep.Play();
                return;
                }
            if (String.IsNullOrWhiteSpace(strNameVariable))
                {
                TextBoxVar.Focus();
                SystemSounds.Beep.Play();
                return;
                }
            if (RadioAND.IsChecked != true && RadioOR.IsChecked != true && RadioORF.IsChecked != true)
                {
                RadioOR.Focus();
                SystemSounds.Beep.Play();
                return;
                }
            if (Pdp.FindEntry(strNameVariable) != null)
                {
                TextBoxVar.Focus();
                MessageBox.Show(AllTexts.ERR_Name_Duplicate, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
                }
            ScanData();
            }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
            {
            this.Close();
            return;
            }

        private void ButtonEntry_Click(object sender, RoutedEventArgs e)
            {
            WpfEntryChoose.EntryChooseTypes entryChooseTypes = WpfEntryChoose.EntryChooseTypes.Multi;
            WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, entryChooseTypes, 0, strNameEntry, null) { Owner = Window.GetWindow(this) };;
            bool? ans = wec.ShowDialog();
            if (ans != true)
                return;
            // Only the first selected item is used, even though the chooser is opened in Multi
            // mode.
            ListViewEntryChooseData lvec = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];
            strNameEntry = lvec.Entry_Name;
            entryIn = Pdp.FindEntry(strNameEntry);
            if (entryIn == null)
                {
                ButtonOK.IsEnabled = false;
                return;
                }
            TextEntryName.Text = strNameEntry;
            // Both validators are bounded to 1 through the entry's response count, and the
            // defaults cover every combination size.
            MinValidation.Min = 1;
            MinValidation.Max = entryIn.NumberOfResponses();
            MinValue = 1;
            TextMin.Text = MinValue.ToString();
            MaxValidation.Min = 1;
            MaxValidation.Max = entryIn.NumberOfResponses();
            MaxValue = entryIn.NumberOfResponses();
            TextMax.Text = MaxValue.ToString();
            SetVariableName();
            ButtonOK.IsEnabled = true;
            }

        private void TextBoxVar_TextChanged(object sender, TextChangedEventArgs e)
            {
            strNameVariable = TextBoxVar.Text;
            }

        /// <summary>
        /// Worked example with entry "Q5" of 6 responses: min 1 and max 6 gives "VQ5_Combs", min 2
        /// and max 2 gives "VQ5_Combs2", and min 2 and max 4 gives "VQ5_Combs2-4".
        /// </summary>
        private void SetVariableName()
            {
            strNameVariable = "V" + strNameEntry + "_Combs";
            if (MinValue != 1 || MaxValue != entryIn.NumberOfResponses())
                {
                strNameVariable += MinValue.ToString();
                if (MaxValue != MinValue)
                    strNameVariable += "-" + MaxValue.ToString();
                }
            // Writing the box fires TextBoxVar_TextChanged, which stores the same text; later
            // manual edits replace the name until the range or entry changes again.
            TextBoxVar.Text = strNameVariable;
            }

        private void ScanData()
            {
            try
                {
                // Scan the data in the column of the query.
                // Either Multi or SingleB1
                // and convert to Data format
                SortedSet<string> setRef = new SortedSet<string>();
                List<SortableMulti> lsm = new List<SortableMulti>();
                QueVarEntry qv = (QueVarEntry)entryIn;
                // IndexOf gives -1 when the entry is not in the list, which makes nthEntryIn1 zero
                // and ends the scan with a beep; otherwise nthEntryIn1 is the entry's 1-based
                // position.
                int entryIn1 = Pdp.Entries.IndexOf(qv);
                int nthEntryIn1 = entryIn1 + 1;
                if (nthEntryIn1 <= 0)
                    {
                    SystemSounds.Beep.Play();
                    return;
                    }
                // ColumnsInData is indexed by the entry's 0-based position and yields the data
                // column holding its responses.
                int column1 = drb.ColumnsInData[nthEntryIn1 - 1];
                foreach (DataRow dr in drb.DataTable.Rows)
                    {
                    string strData = GetCell.GetStringFromDR(dr[column1]);
                    if (String.IsNullOrWhiteSpace(strData))
                        continue;
                    // asListInt holds the response codes found in this row; its length bounds the
                    // largest combination size.
                    int[] asListInt = DataConvert.GetMultiIntFromDataQuick(strData);
                    int len = asListInt.Length;    
                    // Any responses?  Is the number of responses equal to or more than the number to pick?
                    for (int wanted = MinValue; wanted <= MaxValue; wanted++)
                        {
                        List<int[]> lstI;
                        // GetAllCombinations fails once the size exceeds the row's code count, and
                        // every larger size would fail too, so the loop stops there.
                        if (!GetAllCombinations(len, wanted, out lstI))
                            break;
                        foreach (int[] comb in lstI)
                            {
                            // Each combination holds 1-based positions into asListInt and is
                            // overwritten in place with the codes, e.g. codes {3,5,7} and
                            // positions {1,3} become {3,7}. Every array is a separate clone, so
                            // the overwrite does not affect the other combinations.
                            for (int i = 0; i < wanted; i++)
                                {
                                int index = comb[i];
                                comb[i] = asListInt[index - 1];
                                }
                            // The data string is the deduplication key, so a combination seen in
                            // many rows is stored once.
                            string strData2 = DataConvert.PutMultiToData(comb);
                            if (!setRef.Contains(strData2))
                                {
                                setRef.Add(strData2);
                                lsm.Add(new SortableMulti(comb));
                                }
                            }
                        }
                    }
                // Nothing was found when no row had at least MinValue codes; the window stays
                // open.
                if (setRef.Count <= 0)
                    {
                    MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                    }
                // Sorting puts shorter combinations first and orders equal lengths by their codes.
                lsm.Sort();
                // Create the new VariableEntry
                Pdp.EntryListInfoSelected = new EntryListInfoCollection();
                VariableEntry ve = new VariableEntry();
                ve.Name = strNameVariable;
                ve.Text = entryIn.Text;
                ve.AnswerType = AnswerType.Variable;
                ve.ResponseListMake();
                if (qv.FiltersApplied != null)
                    ve.FiltersApplied = qv.FiltersApplied.Clone();
                EntryLog log = new EntryLog(AllTexts.INF_Log_Update, Pdp.FullPath);
                foreach (SortableMulti sm in lsm)
                    {
                    VariableResponse vr = new VariableResponse();
                    vr.dtc = new DefTestCollection();

                    // The first code gets no connector because the collection is still empty, e.g.
                    // {2,5} under AND gives value 2, and, value 5.
                    foreach (int x in sm.AsInts)
                        {
                        if (vr.dtc.Count > 0)
                            {
                            if (RadioOR.IsChecked == true || RadioORF.IsChecked == true)
                                vr.dtc.Add(new DefTest(DefTestTypes.or));
                            else
                                vr.dtc.Add(new DefTest(DefTestTypes.and));
                            }
                        vr.dtc.Add(new DefTestValue(entryIn.Name, false, DefTestTypes.value, x));
                        }
                    vr.dtc.TidyUpDefinition();
                    vr.dtc.TidyMergeRanges();
                    vr.dtc.ReplaceSyntax();
                    CheckFilterClass.CheckBuildFilter(log, Pdp, vr.dtc);
                    vr.Text = Pdp.TestDefinitionToText(vr.dtc);
                    ve.ResponseList.Add(vr);
                    }
                ve.AllocateResponseNumbers();
                // Inserting at the 1-based position used as a 0-based index places the new entry
                // immediately after the source entry; the selection list and highlight use its
                // 1-based position, one higher.
                Pdp.Entries.Insert(nthEntryIn1, ve);
                Pdp.EntryListInfoSelected.AddKnownBase1((nthEntryIn1 + 1), ve);
                main.SetHighlightedInEntryList((nthEntryIn1 + 1), true, true);
                if (RadioORF.IsChecked == true)
                    {
                    // Create a VariableEntry for each response of the entry in turn.
                    for (int index = 1; index <= qv.NumberOfResponses(); index++)
                        {
                        // Incrementing before each insert places the entries one after another
                        // following the combined entry.
                        ++nthEntryIn1;
                        VariableEntry vex = new VariableEntry();
                        vex.Name = strNameVariable + "F" + index.ToString();
                        vex.Text = qv.ResponseList[index - 1].Text;
                        vex.AnswerType = AnswerType.Variable;
                        vex.ResponseListMake();
                        if (qv.FiltersApplied != null)
                            vex.FiltersApplied = qv.FiltersApplied.Clone();

                        // Re-scan the lsm list, looking for those with the specific index.
                        foreach (SortableMulti sm in lsm)
                            {
                            VariableResponse vr = new VariableResponse();
                            vr.dtc = new DefTestCollection();
                            // go through each of the multiple ints of this combination in turn
                            // Looking for the current index.
                            bool foundIt = false;
                            // A response is the single value test when the combination contains a
                            // code equal to the current index, and otherwise a lone not test.
                            foreach (int x in sm.AsInts)
                                {
                                if (x == index)
                                    {
                                    foundIt = true;
                                    vr.dtc.Add(new DefTestValue(entryIn.Name, false, DefTestTypes.value, x));
                                    break;
                                    }
                                }
                            if (!foundIt)
                                {
                                vr.dtc.Add(new DefTest(DefTestTypes.not));
                                }
                            vr.dtc.ReplaceSyntax();
                            CheckFilterClass.CheckBuildFilter(log, Pdp, vr.dtc);
                            vr.Text = Pdp.TestDefinitionToText(vr.dtc);
                            vex.ResponseList.Add(vr);
                            }
                        vex.AllocateResponseNumbers();
                        Pdp.Entries.Insert(nthEntryIn1, vex);
                        Pdp.EntryListInfoSelected.AddKnownBase1((nthEntryIn1 + 1), vex);
                        main.SetHighlightedInEntryList((nthEntryIn1 + 1), true, true);
                        }
                    }
                // Selection and project-changed notifications come only after every insert, and
                // the window closes only on success.
                main.SelectedHasChanged(false);
                CompanionTools.ProjectHasBeenChanged(pdMain, main);
                Close();
                }
            catch (Exception ex)
                {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

        /// <summary>
        /// Orders combinations by length first, then element by element ascending, e.g. {2,9} comes
        /// before {1,2,3}, and {1,4} comes before {2,3}.
        /// </summary>
        public class SortableMulti  : IComparable
            {
            public int[] AsInts { get; set; }
            public SortableMulti(int[] asIntsIn)
                {
                AsInts = asIntsIn;
                }
            int IComparable.CompareTo(object obj)
                {
                // obj is the other item, so returning -1 when the other is larger places this item
                // first.
                SortableMulti sm1 = (SortableMulti)obj;
                if (sm1.AsInts.Length > this.AsInts.Length)
                    return -1;
                if (sm1.AsInts.Length < this.AsInts.Length)
                    return 1;
                for (int i = 0; i < this.AsInts.Length; i++)
                    {
                    if (sm1.AsInts[i] > this.AsInts[i])
                        return -1;
                    if (sm1.AsInts[i] < this.AsInts[i])
                        return 1;
                    }
                return 0;
                }
            }
        /// <summary>
        /// Returns all possible combinations
        /// </summary>
        /// <param name="howMany">The quantity of numbers*</param>
        /// <param name="wanted">The amount required in the combination</param>
        /// <param name="allCombs">list of returned combinations (if any)</param>
        /// <returns>true if all combinations found; false if problem such as more wanted than existing</returns>
        bool GetAllCombinations(int howMany, int wanted, out List<int[]> allCombs)
            {
            // The list is created before the argument check, so callers get an empty list on
            // failure.
            allCombs = new List<int[]>();
            if (howMany < wanted || wanted <= 0) 
                return false;
            // Starts from the lowest combination {1..wanted} and advances it in place. Each step
            // is cloned because the working array keeps changing. Example: howMany 4 and wanted 2
            // yields {1,2},{1,3},{1,4},{2,3},{2,4},{3,4}, six in all.
            int[] first = new int[wanted];
            for (int i = 0; i < wanted; i++)
                first[i] = i + 1;
            allCombs.Add((int[])first.Clone()); 

            while (GetNextCombination(howMany, wanted, first))
                {
                allCombs.Add((int[])first.Clone());
                }
            return true;
            }
        /// <summary>
        /// Returns the next possible combination to the current one
        /// </summary>
        /// <param name="numbers">The quantity of numbers - must be at least wanted</param>
        /// <param name="wanted">The amount required in the combination must be positive</param>
        /// <param name="currentComb">The combination as ints. the answer, too.</param>
        /// <returns>If false; not a success because no more possible combinations, wanted too big or 0 considered last response.</returns>
        bool GetNextCombination(int numbers, int wanted, int[] currentComb)
            {
            // Advances currentComb to its lexicographic successor over values 1..numbers, keeping
            // the values strictly increasing.
            if (numbers < wanted || wanted <= 0)
                return false;
            bool didANumber = false;
            for (int i = wanted - 1; i >= 0 && !didANumber; i--)
                {
                // The position at index i can reach at most numbers - wanted + i + 1; the scan
                // finds the rightmost position below its maximum.
                if (currentComb[i] < (numbers - wanted + i + 1))
                    {
                    // The positions after the one raised restart consecutively, e.g. numbers 4,
                    // wanted 2, {1,4} becomes {2,3}, while {3,4} has no position left to raise and
                    // returns false.
                    currentComb[i]++;
                    if (i < wanted - 1)
                        {
                        for (int j = i + 1; j < wanted; j++)
                            currentComb[j] = currentComb[j - 1] + 1;
                        }
                    didANumber = true;
                    }
                }
            return (didANumber);
            }
        }
    }
