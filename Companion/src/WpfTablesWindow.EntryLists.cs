/*
 * Builds the group and entry lists for the tables window, decides whether an entry may be used as
 * a column or a row, and refreshes the title and status bar. MakeGroupList and MakeEntryList each
 * clear and refill a collection (TablesGroups, TablesEntries). They use egcKeep to leave out
 * hidden groups and hidden entries, and MakeEntryList also filters by the menu check states.
 * IsEntryValid depends on the table held in tcShowingNow and on anyNewGridTablesSelected, so its
 * answer changes as those change. CreateBrushes and CreateSizes are static helpers that turn saved
 * option colours and sizes into brushes and DPI-scaled sizes.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfTables.xaml
    /// </summary>
    public partial class WpfTablesWindow : Window
    {
        #region Public Commands, Methods and other Functions

        /// <summary>
        /// Decides whether an entry may be placed as a column (forCols true) or as a row. The
        /// checks run in a fixed order: first the new-grid restriction, then the rules of the table
        /// currently shown (unless isDropInList is set), and finally a fallback based on entry
        /// type.
        /// </summary>
        private bool IsEntryValid(Entry entryCheck, bool forCols, bool isDropInList)
        {
            // While any new grid tables are selected, only entries with new grid names may become
            // columns.
            if (forCols && anyNewGridTablesSelected && !CheckTablesClass.IsNewGridName(entryCheck.Name))
                return false;

            // The shown-table rules are skipped for drop-in lists or when no table is showing, so
            // those cases go straight to the entry-type check at the end.
            if (!isDropInList && tcShowingNow != null)
            {
                if (tcShowingNow.IsGrid)
                {
                    // In a grid table a new grid name is accepted on either axis, and any other
                    // entry is refused as a column.
                    if (CheckTablesClass.IsNewGridName(entryCheck.Name)) return true;
                    if (forCols) return false;

                    if (entryCheck != null && entryCheck.HasResponseFromList)
                    {
                        // A list-response row entry is accepted when its name has a '%' or '_'
                        // followed by at least one character. For example, "Q5_2" passes but "Q5_"
                        // does not; names that fail here fall through to the type check.
                        int lastSeparator = entryCheck.Name.LastIndexOfAny(new[] {'%', '_'});
                        if (lastSeparator >= 0 && lastSeparator < entryCheck.Name.Length - 1) return true;
                    }
                }
                else if (tcShowingNow.IsArithmetic)
                {
                    int sizeColSing;
                    int sizeRowSing;
                    // For arithmetic tables, the entry's number of responses must equal the column
                    // or row size of the first table in the arithmetic. A size of zero refuses
                    // every entry.
                    SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out sizeColSing, out sizeRowSing);

                    if (forCols)
                    {
                        if (sizeColSing == 0) return false;
                        if (entryCheck != null && entryCheck.HasResponseFromList &&
                        entryCheck.NumberOfResponses() == sizeColSing)
                            return true;
                    }
                    else
                    {
                        if (sizeRowSing == 0) return false;
                        if (entryCheck != null && entryCheck.HasResponseFromList &&
                            entryCheck.NumberOfResponses() == sizeRowSing)
                            return true;
                    }

                    // Arithmetic tables never reach the entry-type fallback below.
                    return false;
                }
                else if (CheckTablesClass.IsNewGridName(entryCheck.Name)) 
                    return false;
            }

            // In the fallback, questions and variables qualify as columns only when they have list
            // responses. They qualify as rows for any answer type except yes/no and date. All
            // other entry types are refused.
            if (entryCheck.EntryType == EntryTypes.Question)
            {
                var gcCheck = (QuestionEntry) entryCheck;
                if (forCols)
                {
                    if (gcCheck.HasResponseFromList) return true;
                }
                else
                {
                    if (gcCheck.AnswerType != AnswerType.YesNo &&
                        gcCheck.AnswerType != AnswerType.Date) return true;
                }
            }
            else if (entryCheck.EntryType == EntryTypes.Variable)
            {
                var vrCheck = (VariableEntry) entryCheck;
                if (forCols)
                {
                    if (vrCheck.HasResponseFromList) return true;
                }
                else
                {
                    if (vrCheck.AnswerType != AnswerType.YesNo &&
                        vrCheck.AnswerType != AnswerType.Date) return true;
                }
            }
            return false;
        }

        private void UpdateStatus()
        {
            try
            {
                // The title is rebuilt from strTitleKeep each time, so repeated calls do not keep
                // appending the path.
                Title = strTitleKeep + "  " + tdc.StrFullPath;

                // The status bar shows only the file name part of the path, and is blank when no
                // path is set.
                if (string.IsNullOrWhiteSpace(tdc.StrFullPath))
                    StatusTablesFileName.Text = "";
                else
                    StatusTablesFileName.Text = Path.GetFileName(tdc.StrFullPath);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rebuilds TablesGroups from egcKeep after Pdp.MakeEntryGroupList runs, leaving out any
        /// group marked HideGroup.
        /// </summary>
        private void MakeGroupList()
        {
            try
            {
                // An exception from clearing is swallowed so that the rebuild still goes ahead.
                TablesGroups.Clear();
            }
            catch
            {
                // ignored
            }
     
            // The wait cursor is restored after the catch as well, because an error is shown in a
            // message box rather than rethrown.
            Cursor oldCursor = Cursor;
            Cursor = Cursors.Wait;

            try
            {
                Pdp.MakeEntryGroupList();
                if (egcKeep != null)
                {
                    if (egcKeep.Count > 0)
                    {
                        foreach (var egcVisit in egcKeep)
                        {
                            if (!egcVisit.HideGroup)
                                TablesGroups.Add(egcVisit);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Cursor = oldCursor;
        }

        /// <summary>
        /// Rebuilds TablesEntries from the entry layout of pdMain.Pdp and records that layout's
        /// level index in indexOfLevel.
        /// </summary>
        private void MakeEntryList()
        {
            TablesEntries.Clear();

            Cursor oldCursor = Cursor;
            Cursor = Cursors.Wait;

            try
            {
                var ediCollected = new EntryDataInfoCollection(pdMain.Pdp);
                indexOfLevel = ediCollected.IndexOfLevel;

                int intColEnt = ediCollected.Count;

                for (int intE = 0; intE < intColEnt; intE++)
                {
                    int intCin = ediCollected[intE].columnInData;
                    // Entries whose data column is 0 or 1 are never listed.
                    if (intCin <= 1) continue;

                    Entry entVis = ediCollected[intE].entry;

                    // An entry that belongs to a hidden group in egcKeep is skipped whatever its
                    // type.
                    if (entVis.HasEntryGroups && entVis.EntryGroupCollection != null)
                    {
                        if (egcKeep != null && Pdp.IsEntryHidden(entVis, egcKeep))
                            continue;
                    }

                    if (entVis.EntryType == EntryTypes.Question)
                    {
                        var gcWork = (QuestionEntry) entVis;
                        // A question is listed only if it has answers in the data and is not a
                        // date. Questions flagged IsZZZ are listed only while the ZZZ menu item is
                        // checked.
                        if (gcWork.HasAnswerInData && gcWork.AnswerType != AnswerType.Date)
                        {
                            if (!gcWork.IsZZZ || MenuEntriesShowZZZ.IsChecked)
                            {
                                // Each listed item keeps its entry, its data column and its
                                // position intE in the collected layout.
                                var edfAdd = new EntryDataFigures(entVis, intCin, intE);
                                TablesEntries.Add(edfAdd);
                            }
                        }
                    }
                    else if (entVis.EntryType == EntryTypes.Level)
                    {
                        // Levels are listed only while the filters menu item is checked.
                        if (MenuEntriesShowFilters.IsChecked)
                        {
                            var edfAdd = new EntryDataFigures(entVis, intCin, intE);
                            TablesEntries.Add(edfAdd);
                        }
                    }
                    else if (entVis.EntryType == EntryTypes.Variable)
                    {
                        // Variables are listed while the variables menu item is checked, except
                        // those whose names pass IsNewGridNameText.
                        if (!CheckTablesClass.IsNewGridNameText(entVis.Name) && MenuEntriesShowVariables.IsChecked)
                        {
                            var edfAdd = new EntryDataFigures(entVis, intCin, intE);
                            TablesEntries.Add(edfAdd);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Cursor = oldCursor;
        }

        /// <summary>
        /// Builds each brush by prefixing '#' to the option text, so the options hold colour digits
        /// without the hash; for example "FFFFFF" becomes white. Text that ColorConverter cannot
        /// parse makes the call throw.
        /// </summary>
        public static void CreateBrushes(TableStyleBrushes Tsb, TableOptionsSettings Tos)
        {
            Tsb.ScbEmpty = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourWhite));
            Tsb.ScbLabels = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourLabel));
            Tsb.ScbUnweighted = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFontColourUnweighted));
            Tsb.ScbMarker = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFontColourMarker));
            Tsb.ScbStats = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFontColourStats));
            Tsb.ScbHorizontal = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFontColourHorizontal));
            Tsb.ScbLowerA = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourLowerA));
            Tsb.ScbLowerB = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourLowerB));
            Tsb.ScbLowerC = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourLowerC));
            Tsb.ScbHigherA = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourHigherA));
            Tsb.ScbHigherB = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourHigherB));
            Tsb.ScbHigherC = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrFillColourHigherC));
            Tsb.ScbBorder = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#" + Tos.StrBorderColour));
        }

        /// <summary>
        /// Multiplies each option size by DpiScale; for example, a size of 10 at a scale of 1.25
        /// gives 12.5.
        /// </summary>
        public static void CreateSizes(TableStyleSizes Tss, TableOptionsSettings Tos, double DpiScale)
        {
            Tss.SizeTitleScaled = Tos.SizeTitle * DpiScale;
            Tss.SizeLabelScaled = Tos.SizeLabel * DpiScale;
            Tss.SizeMarkerScaled = Tos.SizeMarker * DpiScale;
            Tss.SizeNormalScaled = Tos.SizeNormal * DpiScale;
            Tss.SizePercentageScaled = Tos.SizePercentage * DpiScale;
            Tss.SizeUnweightedScaled = Tos.SizeUnweighted * DpiScale;
            Tss.SizeMeansScaled = Tos.SizeMeans * DpiScale;
        }

        #endregion
    }
}
