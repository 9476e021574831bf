/*
 * Handles the editing side of a drill-down table window: it adds chosen list entries to the
 * weight, column or row lists, sets up respondent weighting when a data file opens, and turns
 * cells dragged out of the table into filter definition tests. Dragged cells are first merged into
 * rectangular ranges of like row and column rim types by GroupDraggedCells, then each range is
 * clamped to the table's normal rows and columns and written as value, range or total tests by
 * AddDraggedDefinition and AddDraggedOne. File opening runs through a Windows Forms control hosted
 * in the window, whose cancelled, new-file and finished events are wired by OpenDataFile and
 * unwired by the cancelled and finished handlers. A new or reread file flows through
 * NewFileStarting, which rebuilds the lists, status and weighting before RestartCalculations. The
 * methods share window state such as dataIsReady, dfd, edfRespondentWeight, usingRespondentWeight,
 * tftGlobal and tosGlobal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;

using System.Collections;
using System.ComponentModel;
using System.Windows.Threading;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : Window
    {
        #region Events
        /// <summary>
        /// Adds each selected numeric question or variable (Double or Integer answers) to
        /// DrillDownWeights, skipping entries already there, and recalculates only if something was
        /// added.
        /// </summary>
        private void AddAsQuantity()
        {
            Boolean listChanged = false;

            try
            {
                //To change the collection we must iterate over a copy
                ArrayList alSelectedItems = new ArrayList(EntriesList.SelectedItems);

                // Each selected item is cast to EntryDataFigures; an item of another type throws
                // and is reported by the catch below, leaving the items added before it in place.
                foreach (EntryDataFigures edf in alSelectedItems)
                {
                    if ((edf != null) && (edf.Entry.IsQuestionOrVariable))
                    {
                        QueVarEntry qve = (QueVarEntry)edf.Entry;

                        if ((qve.AnswerType == AnswerType.Double)
                            || (qve.AnswerType == AnswerType.Integer))
                        {
                            // Contains keeps the weights list free of duplicates, so selecting an
                            // entry that is already a weight changes nothing.
                            if (!DrillDownWeights.Contains(edf))
                            {
                                DrillDownWeights.Add(edf);
                                listChanged = true;
                            }
                        }
                    }
                }
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // This test sits outside the try, so entries added before an exception still update
            // the weighting option and trigger a recalculation.
            if (listChanged)
            {
                // SetWeightingOption must run before RestartCalculations because a non-empty
                // weights list switches tftGlobal to Weighted.
                SetWeightingOption();
                RestartCalculations();
            }
        }

        /// <summary>
        /// Appends each selected question or variable that has answers in the data to
        /// DrillDownCols, skipping duplicates, then moves the column view to the first new column
        /// and recalculates.
        /// </summary>
        private void AddAsColumn()
        {
            // One-based position the first added column will take; with 2 columns already present
            // this is 3.
            int nFirstInserted = DrillDownCols.Count + 1;
            Boolean listChanged = false;

            try
            {
                //To change the collection we must iterate over a copy
                ArrayList alSelectedItems = new ArrayList(EntriesList.SelectedItems);

                foreach (EntryDataFigures edf in alSelectedItems)
                {
                    // Entries without answers in the data are skipped, as are those already in the
                    // column list.
                    if ((edf != null) && (edf.Entry.IsQuestionOrVariable)
                        && ((QueVarEntry)edf.Entry).HasAnswerInData
                        && (!DrillDownCols.Contains(edf)))
                    {
                        DrillDownCols.Add(edf);
                        listChanged = true;
                    }
                }
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            if (listChanged)
            {
                if (nFirstInserted <= DrillDownCols.Count)
                {
                    // Continuing the example, adding two columns makes the count 4, so
                    // tableColShowing becomes 3, the first newly added column, before
                    // ShowColMovedTo updates the view.
                    tableColShowing = nFirstInserted;
                    ShowColMovedTo();
                }

                RestartCalculations();
            }
        }

        /// <summary>
        /// Works like AddAsColumn but on DrillDownRows, moving the row view to the first added row.
        /// </summary>
        private void AddAsRow()
        {
            // One-based position of the first row to be added, used after the loop to move the
            // view to it.
            int nFirstInserted = DrillDownRows.Count + 1;
            Boolean listChanged = false;

            try
            {
                //To change the collection we must iterate over a copy
                ArrayList alSelectedItems = new ArrayList(EntriesList.SelectedItems);

                foreach (EntryDataFigures edf in alSelectedItems)
                {
                    if ((edf != null) && (edf.Entry.IsQuestionOrVariable)
                        && ((QueVarEntry)edf.Entry).HasAnswerInData
                        && (!DrillDownRows.Contains(edf)))
                    {
                        DrillDownRows.Add(edf);
                        listChanged = true;
                    }
                }
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
            if (listChanged)
            {
                if (nFirstInserted <= DrillDownRows.Count)
                {
                    // With 4 rows present and 1 added, tableRowShowing becomes 5.
                    tableRowShowing = nFirstInserted;
                    ShowRowMovedTo();
                }

                RestartCalculations();
            }
        }
        #endregion

        #region File Open
        /// <summary>
        /// Rebuilds the window for the data file now in dfd: group and entry lists first, then
        /// status and respondent weighting, then the table calculation; it is called both when
        /// reading starts and when it finishes.
        /// </summary>
        private void NewFileStarting()
        {
            MakeGroupList();
            MakeEntryList();

            UpdateStatus();
            // Runs after MakeEntryList because it looks the weight entry up through
            // FindEntryInList.
            SetWeightingStart();

            // AdjustSizes is queued on the window's dispatcher at the dpBackground priority
            // instead of being called here, so it runs after this method and the calls below have
            // returned.
            this.Dispatcher.BeginInvoke(
                        dpBackground,
                        new InvokeDelegate(AdjustSizes));

            RestartCalculations();
        }

        /// <summary>
        /// Picks a default respondent weight: the entry named by AllTexts.CON_Weight_Name becomes
        /// the weight only when it is found and has Double answers.
        /// </summary>
        private void SetWeightingStart()
        {
            try
            {
                EntryDataFigures edfWeightLike = FindEntryInList(AllTexts.CON_Weight_Name);

                if (edfWeightLike != null)
                {
                    // The entry is cast to QuestionEntry; if it is another entry type the cast
                    // throws and the error is shown by the catch below.
                    if (((QuestionEntry)edfWeightLike.Entry).AnswerType == AnswerType.Double)
                    {
                        // When no matching entry is found, edfRespondentWeight is left as it was
                        // rather than cleared, and ShowRespondentWeight then shows that value.
                        edfRespondentWeight = edfWeightLike;

                    }
                }

                // Runs whether or not a weight was found, so the display and weighting flag always
                // match edfRespondentWeight.
                ShowRespondentWeight();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Lets the user pick the respondent weight from a modal chooser of integer or float
        /// entries; returns true only when a selection was confirmed and found in the entry list,
        /// in which case weighting is also switched on.
        /// </summary>
        private Boolean ChooseRespondentWeight()
        {
            String strFilterSelected = null;
            String strFilterDistinct = null;

            WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;

            // Both filter strings are passed as null and the numeric argument as 0.
            WpfEntryChoose wecWeight = new WpfEntryChoose(psMain, pdPreserved.Pdp,
                    ect, 0, strFilterSelected, strFilterDistinct);

            wecWeight.Owner = this;

            bool? result = wecWeight.ShowDialog();

            if (result == true)
            {
                // Only the first selected item in the chooser is used.
                ListViewEntryChooseData lvecdNow = (ListViewEntryChooseData)wecWeight.listViewEntryChoose.SelectedItems[0];

                // The chosen name is matched against this window's entry list; if it is absent,
                // the weight and its display stay unchanged and false is returned.
                EntryDataFigures edf = FindEntryInList(lvecdNow.Entry_Name);

                if (edf != null)
                {
                    edfRespondentWeight = edf;

                    ShowRespondentWeight();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the weight entry's name with its text as a tooltip when a weight is set, otherwise
        /// hides the weight display; either way it sets weighting use to match, so setting a weight
        /// always turns weighting on.
        /// </summary>
        private void ShowRespondentWeight()
        {
            if (edfRespondentWeight != null)
            {
                RespondentWeightName.Text = edfRespondentWeight.Entry_Name;
                RespondentWeightName.ToolTip = edfRespondentWeight.Entry_Text;
                RespondentWeightDisplay.Visibility = Visibility.Visible;
                SetRespondentWeightingUse(true);
            }
            else
            {
                RespondentWeightDisplay.Visibility = Visibility.Collapsed;
                SetRespondentWeightingUse(false);
            }
        }

        /// <summary>
        /// Sets usingRespondentWeight and the matching icon and text, then recomputes the table
        /// figures type through SetWeightingOption.
        /// </summary>
        private void SetRespondentWeightingUse(Boolean RespondentWeighted)
        {
            if (RespondentWeighted)
            {
                usingRespondentWeight = true;
                ImageWeightedOn.Visibility = Visibility.Visible;
                RespondentWeightInUse.Text = AllTexts.INF_Weight_InUse;
                RespondentWeightInUse.FontWeight = FontWeights.Normal;
            }
            else
            {
                usingRespondentWeight = false;
                ImageWeightedOn.Visibility = Visibility.Collapsed;
                RespondentWeightInUse.Text = AllTexts.INF_Weight_NotInUse;
                // When weighting is off, the not-in-use text is bold if a weight entry is known
                // but unused, and normal when there is no weight entry at all.
                if (edfRespondentWeight != null)
                {
                    RespondentWeightInUse.FontWeight = FontWeights.Bold;
                }
                else
                {
                    RespondentWeightInUse.FontWeight = FontWeights.Normal;
                }
            }

            SetWeightingOption();
        }

        /// <summary>
        /// Chooses the table figures type: Weighted when the respondent weight is in use or at
        /// least one quantity weight is listed, otherwise MoreOptions.
        /// </summary>
        private void SetWeightingOption()
        {
            if (usingRespondentWeight || DrillDownWeights.Count > 0)
            {
                tftGlobal = TableFiguresType.Weighted;
                return;
            }

            tftGlobal = TableFiguresType.MoreOptions;
            return;
        }
        #endregion

        #region Table Reformat

        /// <summary>
        /// Merges the dragged cells into rectangular ranges, one pass per pair of row and column
        /// rim types, and returns all ranges found; an exception in any pass is shown and the
        /// ranges collected so far are still returned.
        /// </summary>
        List<DrillCellsRange> GroupDraggedCells(List<DrillCellDragged> dcdc)
        {
            List<DrillCellsRange> dcrList = new List<DrillCellsRange>();

            try
            {
                // The order of these calls sets the order of ranges in the result, Normal by
                // Normal ranges coming last; cells whose row and column types are both Totals
                // match none of the eight pairs, so they produce no range.
                GroupDraggedCellsByType(TableRimType.Totals, TableRimType.Normal, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Normal, TableRimType.Totals, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Aggregate, TableRimType.Normal, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Normal, TableRimType.Aggregate, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Aggregate, TableRimType.Aggregate, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Aggregate, TableRimType.Totals, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Totals, TableRimType.Aggregate, dcdc, dcrList);
                GroupDraggedCellsByType(TableRimType.Normal, TableRimType.Normal, dcdc, dcrList);
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return dcrList;
        }

        /// <summary>
        /// Scans dcdc once, taking only cells whose TrtRow and TrtCol match the given pair, and
        /// appends a DrillCellsRange to dcrList for each rectangle it can build; a range grows only
        /// when cells arrive row by row and left to right within a row, and any other cell closes
        /// the current range and starts a new one.
        /// </summary>
        void GroupDraggedCellsByType(TableRimType trtRow, TableRimType trtCol, List<DrillCellDragged> dcdc, 
                        List<DrillCellsRange> dcrList)
        {
            try
            {
                // nCol and nTopRow hold the range's left column and top row, colEnd its right
                // column, colFrom the last column reached in the current row, and rowEnd with
                // rowFrom the last row reached; -1 means no range yet.
                int nCol = -1;
                int nTopRow = -1;
                int colFrom = -1;
                int colEnd = -1;
                int rowFrom = -1;
                int rowEnd = -1;

                Boolean rangeCollecting = false;

                for (int i = 0; i < dcdc.Count; i++)
                {
                    DrillCellDragged dcdcNow = dcdc[i];

                    if ((dcdcNow.TrtRow == trtRow) && (dcdcNow.TrtCol == trtCol))
                    {
                        if (rangeCollecting)
                        {
                            // A cell just right of the last one in the current row widens the
                            // range; while the first row is being read this also moves colEnd
                            // right.
                            if ((colFrom >= 0) && (dcdcNow.Row == rowEnd) && (dcdcNow.Col == colFrom + 1))
                            {
                                colFrom = dcdcNow.Col;
                                colEnd = dcdcNow.Col;
                            }
                            else if ((rowEnd >= 0) && (dcdcNow.Col == colFrom) && (dcdcNow.Row == rowEnd + 1))
                            {
                                // A cell directly below in the same column deepens the range; this
                                // is how a one-column range grows, e.g. cells (0,1), (1,1), (2,1)
                                // give column 1, rows 0 to 2.
                                rowEnd = dcdcNow.Row;
                                rowFrom = dcdcNow.Row;
                            }
                            else
                            {
                                // A cell that starts the next row at the range's left column may
                                // extend a multi-column range, but only if that whole row, up to
                                // colEnd, follows later in the list.
                                if ((rowEnd >= 0) && (dcdcNow.Row == rowEnd + 1) && (dcdcNow.Col == nCol))
                                {
                                    Boolean lastFull = false;

                                    int colWork = dcdcNow.Col;

                                    // Looks ahead through the rest of the list for cells in the
                                    // next row whose columns run on one by one; reaching colEnd
                                    // proves the row is complete.
                                    for (int nWork = i + 1; nWork < dcdc.Count; nWork++)
                                    {
                                        DrillCellDragged dcdcWork = dcdc[nWork];

                                        if ((dcdcWork.Row == rowEnd + 1) && (dcdcWork.Col == colWork + 1))
                                        {
                                            if (dcdcWork.Col == colEnd)
                                            {
                                                rowEnd = dcdcWork.Row;
                                                rowFrom = dcdcWork.Row;
                                                // colFrom goes back to the left column so that the
                                                // following cells of this row are absorbed one by
                                                // one by the widening case above.
                                                colFrom = nCol;
                                                lastFull = true;
                                                break;
                                            }

                                            colWork = dcdcWork.Col;
                                        }
                                    }

                                    if (lastFull)
                                    {
                                        // The row was accepted, so this cell must not close the
                                        // range or start a new one.
                                        continue;
                                    }
                                }

                                // The cell cannot extend the range, so the range is written out
                                // with nCol to colEnd as its columns and nTopRow to rowFrom as its
                                // rows; the block below then starts a new range at this cell.
                                DrillCellsRange dcr = new DrillCellsRange(trtRow, trtCol,
                                    nCol, colEnd, nTopRow, rowFrom);
                                dcrList.Add(dcr);
                                rangeCollecting = false;
                            }

                        }

                        // Reached for the first matching cell and right after a range was closed:
                        // the current cell becomes a one-cell range.
                        if (!rangeCollecting)
                        {
                            nCol = dcdcNow.Col;
                            colFrom = nCol;
                            colEnd = nCol;
                            nTopRow = dcdcNow.Row;
                            rowFrom = nTopRow;
                            rowEnd = nTopRow;

                            rangeCollecting = true;
                        }
                    }
                }

                // Writes out the range still open when the list ends.
                if (rangeCollecting)
                {
                    DrillCellsRange dcr = new DrillCellsRange(trtRow, trtCol,
                        nCol, colEnd, nTopRow, rowFrom);
                    dcrList.Add(dcr);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Turns one dragged range into tests in dtc: the column and row spans are clamped to the
        /// current table's normal items, and the tests added are a row test, a column test, or both
        /// joined by And inside brackets; a range that keeps neither span adds nothing.
        /// </summary>
        void AddDraggedDefinition(DefTestCollection dtc, DrillCellsRange dcr)
        {
            // get the From and To values - unselected items are -1 (both)
            int rangeColFrom = dcr.ColFrom;
            int rangeColTo = dcr.ColTo;

            // A Totals rim drops that dimension from the test.
            if (dcr.TrtCol == TableRimType.Totals)
            {
                rangeColFrom = -1;
                rangeColTo = -1;
            }
            else if (dcr.TrtCol == TableRimType.Aggregate)
            {
                // An Aggregate rim keeps the dimension as index 0 to 0; AddDraggedOne then writes
                // a totals test for it.
                rangeColFrom = 0; rangeColTo = 0;
            }
            else if (rangeColFrom < 0)
            {
                // A span starting before the normal items is cut to start at 0, and to end at the
                // last normal item when it also runs past them; with NumNormal 5, a span of -1 to
                // 7 becomes 0 to 4.
                if (rangeColTo < 0)
                {
                    rangeColFrom = -1; rangeColTo = -1;
                }
                else if (rangeColTo >= tfNow.TrdCols.NumNormal)
                {
                    rangeColFrom = 0; rangeColTo = tfNow.TrdCols.NumNormal - 1;
                }
                else
                {
                    rangeColFrom = 0;
                }
            }
            else if (rangeColFrom >= tfNow.TrdCols.NumNormal)
            {
                // A span lying wholly beyond the normal items is dropped.
                rangeColFrom = -1; rangeColTo = -1;
            }
            else if (rangeColTo >= tfNow.TrdCols.NumNormal)
            {
                // A span that only runs past the end is cut; with NumNormal 5, columns 3 to 7
                // become 3 to 4.
                rangeColTo = tfNow.TrdCols.NumNormal - 1;
            }

            // Rows are clamped by the same rules, using the row dimension's NumNormal.
            int rangeRowFrom = dcr.RowFrom;
            int rangeRowTo = dcr.RowTo;

            if (dcr.TrtRow == TableRimType.Totals)
            {
                rangeRowFrom = -1;
                rangeRowTo = -1;
            }
            else if (dcr.TrtRow == TableRimType.Aggregate)
            {
                rangeRowFrom = 0; rangeRowTo = 0;
            }
            else if (rangeRowFrom < 0)
            {
                if (rangeRowTo < 0)
                {
                    rangeRowFrom = -1; rangeRowTo = -1;
                }
                else if (rangeRowTo >= tfNow.TrdRows.NumNormal)
                {
                    rangeRowFrom = 0; rangeRowTo = tfNow.TrdRows.NumNormal - 1;
                }
                else
                {
                    rangeRowFrom = 0;
                }
            }
            else if (rangeRowFrom >= tfNow.TrdRows.NumNormal)
            {
                rangeRowFrom = -1; rangeRowTo = -1;
            }
            else if (rangeRowTo >= tfNow.TrdRows.NumNormal)
            {
                rangeRowTo = tfNow.TrdRows.NumNormal - 1;
            }

            if (rangeColFrom < 0 && rangeRowFrom < 0)
            {
                return;
            }

            if (rangeColFrom < 0)
            {
                // Row only
                AddDraggedOne(dtc, dcr.TrtRow, rangeRowFrom, rangeRowTo, tfNow.TrdRows.Edf);
                return;
            }
            else if (rangeRowFrom < 0)
            {
                // Col only
                AddDraggedOne(dtc, dcr.TrtCol, rangeColFrom, rangeColTo, tfNow.TrdCols.Edf);
                return;
            }

            // With both dimensions kept, the result is ( row test And column test ).
            dtc.Add(new DefTest(DefTestTypes.LeftBracket));
            AddDraggedOne(dtc, dcr.TrtRow, rangeRowFrom, rangeRowTo, tfNow.TrdRows.Edf);
            dtc.Add(new DefTest(DefTestTypes.And));
            AddDraggedOne(dtc, dcr.TrtCol, rangeColFrom, rangeColTo, tfNow.TrdCols.Edf);
            dtc.Add(new DefTest(DefTestTypes.RightBracket));
        }

        /// <summary>
        /// Appends the test for one dimension, From and To being indices into edf's value lists;
        /// the form depends on edf.Dilt, an Aggregate rim giving a totals test, equal indices a
        /// single value and differing ones a range, and a Dilt matching none of the branches adds
        /// nothing.
        /// </summary>
        void AddDraggedOne(DefTestCollection dtc, TableRimType trt, int From, int To, EntryDataFigures edf)
        {
            try
            {
                DefTestEntry dte = null;
                DefTestValue dtv = null;
                DefTestCharacter dtc2 = null;

                if (edf.Dilt == DataInfoListType.Response)
                {
                    // Both indices are read before the aggregate check, so EdfriList must hold
                    // items at From and To in every case; an index out of range throws and is
                    // shown by the catch below.
                    int nFrom = edf.EdfriList[From].Response.ResponseNumber;
                    int nTo = edf.EdfriList[To].Response.ResponseNumber;

                    if (trt == TableRimType.Aggregate)
                    {
                        dte = new DefTestEntry(edf.Entry_Name, false, DefTestTypes.RespTotals);
                    }
                    else if (From == To)
                    {
                        // Tests on responses use the response numbers, not the list positions;
                        // index 2 whose response number is 7 gives a test for value 7.
                        dtv = new DefTestValue(edf.Entry_Name, false, DefTestTypes.Value, nFrom);
                        dtv.DefToInteger();
                    }
                    else
                    {
                        dtv = new DefTestValue(edf.Entry_Name, false, nFrom, nTo);
                        dtv.DefToInteger();
                    }
                }
                else if (edf.Dilt == DataInfoListType.Integer)
                {
                    if (trt == TableRimType.Aggregate)
                    {
                        dte = new DefTestEntry(edf.Entry_Name, false, DefTestTypes.ValueTotals); ;
                    }
                    else if (From == To)
                    {
                        dtv = new DefTestValue(edf.Entry_Name, false, DefTestTypes.Value, edf.LongValues[From]);
                        dtv.DefToInteger();
                    }
                    else
                    {
                        dtv = new DefTestValue(edf.Entry_Name, false, edf.LongValues[From], edf.LongValues[To]);
                        dtv.DefToInteger();
                    }
                }
                else if (edf.Dilt == DataInfoListType.Real)
                {
                    if (trt == TableRimType.Aggregate)
                    {
                        dte = new DefTestEntry(edf.Entry_Name, false, DefTestTypes.ValueTotals);
                    }
                    else if (From == To)
                    {
                        // Real values build their tests the same way but, unlike the response and
                        // integer branches, without a DefToInteger call.
                        dtv = new DefTestValue(edf.Entry_Name, false, DefTestTypes.Value, edf.DoubleValues[From]);
                    }
                    else
                    {
                        dtv = new DefTestValue(edf.Entry_Name, false, edf.DoubleValues[From], edf.DoubleValues[To]);
                    }
                }
                else if (edf.Dilt == DataInfoListType.Character)
                {
                    QuestionEntry qe = (QuestionEntry)edf.Entry;

                    if (trt == TableRimType.Aggregate)
                    {
                        // The aggregate test for character data uses an empty string with its
                        // length set to the entry's data width.
                        dtc2 = new DefTestCharacter(edf.Entry_Name, false, "");
                        dtc2.SetLength(qe.DataWidth);
                    }
                    else if (From == To)
                    {
                        dtc2 = new DefTestCharacter(edf.Entry_Name, false, edf.StrValues[From]);
                        // For Text answers the test length is the length of the value itself; for
                        // other answer types it is the entry's data width.
                        if (qe.AnswerType == AnswerType.Text)
                        {
                            dtc2.SetLength(edf.StrValues[From].Length);
                        }
                        else
                        {
                            dtc2.SetLength(qe.DataWidth);
                        }
                    }
                    else
                    {
                        // Character ranges become a bracketed Or list of each value; From 2 and To
                        // 4 give ( v2 Or v3 Or v4 ).
                        dtc.Add(new DefTest(DefTestTypes.LeftBracket));
                        for (int i = From; i <= To; i++)
                        {
                            dtc2 = new DefTestCharacter(edf.Entry_Name, false, edf.StrValues[i]);
                            if (qe.AnswerType == AnswerType.Text)
                            {
                                dtc2.SetLength(edf.StrValues[i].Length);
                            }
                            else
                            {
                                dtc2.SetLength(qe.DataWidth);
                            }

                            dtc.Add(dtc2);

                            if (i < To)
                            {
                                dtc.Add(new DefTest(DefTestTypes.Or));
                            }
                        }
                        dtc.Add(new DefTest(DefTestTypes.RightBracket));
                        // Each item was already added inside the loop, so clearing dtc2 keeps the
                        // final step from adding the last one a second time.
                        dtc2 = null;
                    }
                }
                else if (edf.Dilt == DataInfoListType.Date)
                {
                    // Dates become a YYYYMMDD number and times an HHMMSS number; for any other
                    // answer type the value stays 0.
                    Int64 n = 0;

                    if (trt == TableRimType.Aggregate)
                    {
                        dte = new DefTestEntry(edf.Entry_Name, false, DefTestTypes.ValueTotals);
                    }
                    else
                    {
                        if (edf.Entry.AnswerType == AnswerType.Date)
                        {
                            n = DataConvertDT.DateTimeToYYYYMMDD(edf.DtValues[From]);
                        }
                        else if (edf.Entry.AnswerType == AnswerType.Time)
                        {
                            n = DataConvertDT.DateTimeToHHMMSS(edf.DtValues[From]);
                        }

                        if (From == To)
                        {
                            dtv = new DefTestValue(edf.Entry_Name, false, DefTestTypes.Value, n);
                        }
                        else
                        {
                            Int64 n2 = 0;

                            if (edf.Entry.AnswerType == AnswerType.Date)
                            {
                                n2 = DataConvertDT.DateTimeToYYYYMMDD(edf.DtValues[To]);
                            }
                            else if (edf.Entry.AnswerType == AnswerType.Time)
                            {
                                n2 = DataConvertDT.DateTimeToHHMMSS(edf.DtValues[To]);
                            }

                            dtv = new DefTestValue(edf.Entry_Name, false, n, n2);
                        }
                    }
                }

                // Each branch sets at most one of dte, dtv and dtc2, so at most one test is added
                // here.
                if (dte != null)
                {
                    dtc.Add(dte);
                }
                else if (dtv != null)
                {
                    dtc.Add(dtv);
                }
                else if (dtc2 != null)
                {
                    dtc.Add(dtc2);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region From the Open User Control

        /// <summary>
        /// Handles the control's new-file event: the first index in dfdl selects the data file from
        /// mainClass.dfdc, which then becomes dfd, and the window is rebuilt while dataIsReady is
        /// still false.
        /// </summary>
        void UserControlDataRead_DataReadNewFile(object sender, EventArgs e)
        {
            try
            {
                dataIsReady = false;

                int nDisplayed = dfdl[0];
                dfd = mainClass.dfdc[nDisplayed];

                strDataFileName = AllTexts.INF_Data_StatusReading;

                NewFileStarting();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handles cancellation of reading: unwires the three read handlers, removes the hosted
        /// control, and closes the window when no data had been loaded yet.
        /// </summary>
        void UserControlDataRead_DataReadCancelled(object sender, EventArgs ea)
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so it matches the one added in OpenDataFile.
            ucLinkToDataOpen.LinkToDataOpenCancelled -= new UserControlLinkToDataOpen.LinkToDataOpenCancelledDelegate(UserControlDataRead_DataReadCancelled);
            ucLinkToDataOpen.LinkToDataOpenNewFile -= new UserControlLinkToDataOpen.LinkToDataOpenNewFileDelegate(UserControlDataRead_DataReadNewFile);
            ucLinkToDataOpen.LinkToDataOpenFinished -= new UserControlLinkToDataOpen.LinkToDataOpenFinishedDelegate(UserControlDataRead_DataReadFinished);

            GridDrillDownUser.Children.Remove(host);

            // If earlier data is still loaded, the window stays open with that data.
            if (!dataIsReady)
            {
                Close();
                return;
            }
        }

        /// <summary>
        /// Handles the end of reading; for partial data it asks whether to read the whole file:
        /// Cancel counts as cancelling, Yes starts a full read and returns early, and No goes on
        /// with the partial data.
        /// </summary>
        void UserControlDataRead_DataReadFinished(object sender, CancelEventArgs cea)
        {
            bool Cancel = cea.Cancel;

            int nDisplayed = dfdl[0];
            // dfdl must hold at least one index here; this lookup sits outside the try, even when
            // reading was cancelled.
            DataFileData dfdLocal = mainClass.dfdc[nDisplayed];

            if (!Cancel)
            {
                try
                {
                    if (dfdLocal.IsDataPartial())
                    {
                        MessageBoxResult result = MessageBoxResult.Cancel;
                        result = MessageBox.Show(AllTexts.QUE_Data_GetWhole, AllTexts.INF_Banner_Question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                        if (result == MessageBoxResult.Cancel)
                        {
                            Cancel = true;
                        }
                        else if (result == MessageBoxResult.Yes)
                        {
                            // The early return leaves the handlers and hosted control in place,
                            // because OpenDataFile reuses them for FilePartOpenAll and this
                            // handler runs again when that read finishes.
                            OpenDataFile(DataReadRequest.FilePartOpenAll);
                            return;
                        }
                    }
                }

                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // From here on reading is over, so the handlers are unwired and the hosted control
            // removed whether or not it was cancelled.
            ucLinkToDataOpen.LinkToDataOpenCancelled -= new UserControlLinkToDataOpen.LinkToDataOpenCancelledDelegate(UserControlDataRead_DataReadCancelled);
            ucLinkToDataOpen.LinkToDataOpenNewFile -= new UserControlLinkToDataOpen.LinkToDataOpenNewFileDelegate(UserControlDataRead_DataReadNewFile);
            ucLinkToDataOpen.LinkToDataOpenFinished -= new UserControlLinkToDataOpen.LinkToDataOpenFinishedDelegate(UserControlDataRead_DataReadFinished);

            GridDrillDownUser.Children.Remove(host);

            if (Cancel)
            {
                // On cancel, dataIsReady keeps its old value, so the status shows either the
                // earlier file or that none is open.
                UpdateStatus();
                return;
            }

            // dataIsReady is set before NewFileStarting so that UpdateStatus shows this file's
            // name and record count.
            dataIsReady = true;
            NewFileStarting();
        }

        #endregion

        #region File Opening

        /// <summary>
        /// Starts reading a data file through the hosted Windows Forms control; only a
        /// FilePartOpenAll request reuses the list, options and control from the previous call, and
        /// any other request makes them anew.
        /// </summary>
        void OpenDataFile(DataReadRequest drr)
        {
            try
            {
                if (drr != DataReadRequest.FilePartOpenAll)
                {
                    // A fresh list for the read to fill; the event handlers later take the file
                    // index from its first item.
                    dfdl = new DataFileDataList();

                    dfo = new DataFileOptions(dec, false, false);
                    ucLinkToDataOpen = new UserControlLinkToDataOpen();

                    // The Windows Forms control is wrapped in a WindowsFormsHost to show it inside
                    // the WPF grid; the same host object is removed again by the cancelled and
                    // finished handlers.
                    host = new System.Windows.Forms.Integration.WindowsFormsHost();
                    host.Child = ucLinkToDataOpen;
                    GridDrillDownUser.Children.Add(host);

                    // The handlers are wired before DataReadStart is called, so no event raised
                    // once reading starts is missed.
                    ucLinkToDataOpen.LinkToDataOpenCancelled += new UserControlLinkToDataOpen.LinkToDataOpenCancelledDelegate(UserControlDataRead_DataReadCancelled);
                    ucLinkToDataOpen.LinkToDataOpenNewFile += new UserControlLinkToDataOpen.LinkToDataOpenNewFileDelegate(UserControlDataRead_DataReadNewFile);
                    ucLinkToDataOpen.LinkToDataOpenFinished += new UserControlLinkToDataOpen.LinkToDataOpenFinishedDelegate(UserControlDataRead_DataReadFinished);
                }
                
                ucLinkToDataOpen.DataReadStart(formCaller, mainClass, pdPreserved, dfdl, drr, dfo);
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
        #endregion

        #region Global Settings
        /// <summary>
        /// Opens the global table options dialog as a modal window and, on OK, stores a clone of
        /// its options as tosGlobal, gives the same object to tdc.Tdcg, and recalculates.
        /// </summary>
        void ShowTablesGlobal()
        {
            try
            {
                WpfTablesGlobal twg = new WpfTablesGlobal(psMain, mainClass, pdp, tosGlobal);

                twg.Owner = this;

                bool? result = twg.ShowDialog();

                if (result == true)
                {
                    tosGlobal = twg.tos.Clone();
                    // After this line tosGlobal and tdc.Tdcg.Tos refer to one object, so later
                    // changes to either show in both.
                    tdc.Tdcg.Tos = tosGlobal;

                    RestartCalculations();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Points every TableFigures in tfCollection at the shared tosGlobal object; a null
        /// collection leaves nothing to change.
        /// </summary>
        void SetGlobalChanges()
        {
            if (tfCollection != null)
            {
                foreach (TableFigures tf in tfCollection)
                {
                    tf.Tos = tosGlobal;
                }
            }
        }
        #endregion

        #region View Data

        /// <summary>
        /// When data is loaded, copies the records accepted by IsRecordNeeded for the given filter
        /// or distinction into a new record block with the same layout and shows them in a
        /// separate, non-modal window; without data nothing happens.
        /// </summary>
        void ViewDataFile(FilterOrDistinction fod)
        {
            try
            {
                if (dataIsReady)
                {
                    DataLog dl = new DataLog("", "", 100);
                    // CloneLayoutOnly gives an empty table with the same columns, so only the
                    // chosen rows are put in.
                    DataRecordBlock drbLocal = dfd.drb.CloneLayoutOnly();

                    foreach (System.Data.DataRow row in dfd.drb.DataTable.Rows)
                    {
                        if (IsRecordNeeded(dl, dfd.drb, row, fod))
                        {
                            // A DataRow can belong to only one DataTable, so each chosen row is
                            // rebuilt with NewRow from a copy of its values rather than added
                            // directly.
                            System.Data.DataRow newRow = drbLocal.DataTable.NewRow();
                            newRow.ItemArray = (Object[])row.ItemArray.Clone();
                            drbLocal.DataTable.Rows.Add(newRow);
                        }
                    }

                    WpfDataDisplay ddd = new WpfDataDisplay(psMain, drbLocal);
                    ddd.Show();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Writes the file name and record count to the status bar, taken from dfd's data table
        /// when data is ready, or the not-open text and a count of 0 otherwise.
        /// </summary>
        private void UpdateStatus()
        {
            try
            {
                if (dataIsReady)
                {
                    strRecordsInFile = AllTexts.INF_File_Records + "  " + dfd.drb.DataTable.Rows.Count.ToString();
                    strDataFileName = dfd.drb.DataTable.TableName;
                }
                else
                {
                    strRecordsInFile = AllTexts.INF_File_Records + "  " + "0";
                    strDataFileName = AllTexts.INF_Data_NotOpen;
                }

                StatusFileName.Text = strDataFileName;
                StatusRecords.Text = strRecordsInFile;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
