/*
 * Fills the drill-down window's display areas in one of three ways: clearing everything, posting
 * one cross-table, or posting a grid that compares two samples. For a table, PostTableFigures
 * picks the current entry of tfCollection from the row and column position, rebuilds its derived
 * data and posts the weight, filter and title text, then BuildTable draws headers, labels, rows
 * and the significance key, refreshing the grid between stages. For a comparison,
 * ExtractDistinctStats must run first: it keeps results at or above the significance threshold,
 * numbers them by question and gives every row its question's top significance, and
 * PostDistinctionFigures turns that list into rows bound to DistinctionGrid. GetBrushForSig maps a
 * signed significance to a colour band and sets checkedSigRest and showedSigRest as it goes. Most
 * methods catch errors and report them in a message box instead of passing them on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : Window
    {
        /// <summary>
        /// Resets the window to show no figures: hides the progress notices, the table and the
        /// comparison grid, and empties every text panel and the table's cells.
        /// </summary>
        void PostNoFigures()
        {
            try
            {
            ScanningData.Visibility = Visibility.Hidden;
            PreparingDisplay.Visibility = Visibility.Hidden;
            //
            WeightsTextDisplay.Children.Clear();
            FiltersTextDisplay.Children.Clear();
            TableGrid.Visibility = Visibility.Hidden;
            hasShownLast = false;
            TableMoveNotice.Content = null;
            TableTextDisplay.Text = null;
            ColTextDisplay.Text = null;
            RowTextDisplay.Text = null;
            TableGrid.Children.Clear();
            //
            DistinctionGrid.Visibility = Visibility.Hidden;
            DistinctTextDisplayA.Children.Clear();
            DistinctTextDisplayB.Children.Clear();
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        void PostTableFigures()
        {
            // The current cursor is saved so it can be put back on each exit path, since no
            // finally block is used.
            Cursor actCursor = Cursor;
            Cursor = Cursors.Wait;
            try
            {
            DistinctionGrid.Visibility = Visibility.Hidden;
            ScanningData.Visibility = Visibility.Hidden;
            PreparingDisplay.Visibility = Visibility.Visible;
            TableGrid.Visibility = Visibility.Visible;
            TableGrid.Children.Clear();
            TableGrid.UpdateLayout();
            //
            if (tfCollection == null)
            {
                // The cursor must be restored here because this early return skips the restore
                // after the catch block.
                Cursor = actCursor;
                return;
            }
            // Picks the table in row-major order, with both positions 1-based. With 3 columns in
            // DrillDownColsUse, row 2 column 1 gives (2-1)*3+1 = 4, which is tfCollection[3].
            int tableNow = (tableRowShowing - 1) * DrillDownColsUse.Count + tableColShowing;
            tfNow = tfCollection[tableNow - 1];
            doingOpenXML = false;
            // The derived data is cleared and then rebuilt, so the table reflects the current
            // settings and not a previous pass.
            tfNow.ClearDerivedData();
            CreateDerivedData();
            // The label shows the number this table would get if saved, one past tablesSaved.
            TableTextDisplay.Text = AllTexts.INF_Table_NextTable + " " + (tablesSaved + 1);
            WeightsTextDisplay.Children.Clear();
            // Weight text applies only to hit/miss figures.
            if (tfNow.TftToShow == TableFiguresType.HitMiss)
            {
                PostWeightText();
            }
            // PostFilterText clears FiltersTextDisplay, so it must run before
            // PostFilterTableExtraText, which appends to the same panel.
            PostFilterText();
            PostFilterTableExtraText();
            PostTitleText();
            SetColumnNumbers(false);
            SetRowNumbers(false);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // BuildTable still runs after an error caught above, and it sets its own wait cursor.
            Cursor = actCursor;
            //
            BuildTable();
            PreparingDisplay.Visibility = Visibility.Hidden;
        }
        void ExtractDistinctStats()
        {
            // A new list is made on each call, so results from an earlier comparison are dropped.
            dcrStripped = new List<DistinctionCompareResult>();
            //
            try
            {
            // A stored level of zero is treated as unset and replaced by 90.
            lowestSigLevel = tosGlobal.DistinctionSigLevel;
            if (lowestSigLevel == 0) { lowestSigLevel = 90; }
            //
            int seqNow = 0;
            // Questions are grouped by runs of consecutive results with the same Edf reference, so
            // results for one question need to be adjacent in dcrCollection.
            EntryDataFigures edfLast = null;
            bool nextRow = false;
            foreach (DistinctionCompareResult dcrNow in dcrCollection)
            {
                if (dcrNow.Edf != edfLast)
                {
                    nextRow = true;
                    edfLast = dcrNow.Edf;
                }
                // Keeps results whose formatSIG is not below the threshold. Because the test is
                // negated, a NaN value also passes.
                if (!(dcrNow.formatSIG < lowestSigLevel))
                {
                    // A clone is stored, so setting SequenceInList and ValueSigMax leaves the
                    // results in dcrCollection unchanged.
                    DistinctionCompareResult dcrNext = dcrNow.Clone();
                    // The number only advances when a question has its first kept result, so
                    // questions with nothing kept use no number. At level 90, if question X has 95
                    // and 80, Y has 85 and Z has 92, then X gets 1, Y is dropped and Z gets 2.
                    if (nextRow) { seqNow++; nextRow = false; }
                    dcrNext.SequenceInList = seqNow;
                    dcrStripped.Add(dcrNext);
                }
            }
            //
            foreach (DistinctionCompareResult dcrNow in dcrStripped)
            {
                // Clears any maximum carried over, since the loop below sets it only at the start
                // of each run.
                dcrNow.ValueSigMax = 0;
            }
            // take the highest significance for each question
            edfLast = null;
            // At the first result of each question's run, scans ahead to the end of the run for
            // the largest formatSIG, then writes it to every result in the run. Values 91.2, 97.5
            // and 93.0 all get 97.5.
            for (int i = 0; i < dcrStripped.Count; i++)
            {
                DistinctionCompareResult dcrNow = dcrStripped[i];
                if (dcrNow.Edf != edfLast)
                {
                    edfLast = dcrNow.Edf;
                    double sigTemp = dcrNow.formatSIG;
                    bool another = false;
                    for (int j = i + 1; j < dcrStripped.Count; j++)
                    {
                        DistinctionCompareResult dcrTest = dcrStripped[j];
                        if (dcrTest.Edf != edfLast) { break; }
                        another = true;
                        if (dcrTest.formatSIG > sigTemp) { sigTemp = dcrTest.formatSIG; }
                    }
                    // A run of one keeps its own formatSIG as the maximum.
                    dcrStripped[i].ValueSigMax = sigTemp;
                    if (another)
                    {
                        for (int j = i + 1; j < dcrStripped.Count; j++)
                        {
                            DistinctionCompareResult dcrTest = dcrStripped[j];
                            if (dcrTest.Edf != edfLast) { break; }
                            dcrStripped[j].ValueSigMax = sigTemp;
                        }
                    }
                }
            }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            //
            List<DistinctionCompareResult> dcrSorted = dcrStripped;
            // dcrSorted is the same list object, so this sorts dcrStripped in place using the
            // type's default comparison. It sits outside the try block, so an exception here
            // reaches the caller.
            dcrSorted.Sort();
        }
        /// <summary>
        /// Lists each sample A filter as a row: an icon, then the filter text with its definition
        /// in braces. Every entry is cast to FilterEntry.
        /// </summary>
        void PostDistinctionAText()
        {
            DistinctTextDisplayA.Children.Clear();
            // FindResource throws if the key is missing. Each row reuses the resource's image
            // source.
            Image ImageDistinctionA = (Image)FindResource("ImageDistinctionA");
            //
            foreach (EntryDataFigures edfNow in DrillDownSampleA)
            {
                FilterEntry fl = (FilterEntry)edfNow.Entry;
                // filter
                StackPanel spPan = new StackPanel();
                spPan.Orientation = Orientation.Horizontal;
                //
                Image imgFiltI = new Image();
                imgFiltI.Stretch = Stretch.None;
                imgFiltI.Source = ImageDistinctionA.Source;
                spPan.Children.Add(imgFiltI);
                //
                TextBlock tbFilt = new TextBlock();
                tbFilt.Margin = new Thickness(3);
                tbFilt.TextWrapping = TextWrapping.Wrap;
                tbFilt.Foreground = Brushes.DarkBlue;
                tbFilt.Text = fl.Text + " {" + fl.DefinitionTestSyntaxSpaced + "}";
                //
                spPan.Children.Add(tbFilt);
                DistinctTextDisplayA.Children.Add(spPan);
            }
            DistinctTextDisplayA.UpdateLayout();
        }
        /// <summary>
        /// Lists sample B's filters the same way as sample A. When sample B has no filters, a
        /// single row reads as "the rest" instead.
        /// </summary>
        void PostDistinctionBText()
        {
            DistinctTextDisplayB.Children.Clear();
            Image ImageDistinctionB = (Image)FindResource("ImageDistinctionB");
            //
            int MaxFilter = DrillDownSampleB.Count;
            // Forcing the count to 1 makes the loop draw exactly one row for an empty sample B,
            // and the branch below gives it the "the rest" text.
            if (MaxFilter == 0) { MaxFilter = 1; }
            //
            for (int filterNow = 0; filterNow < MaxFilter; filterNow++ )
            {
                // filter
                StackPanel spPan = new StackPanel();
                spPan.Orientation = Orientation.Horizontal;
                //
                Image imgFiltI = new Image();
                imgFiltI.Stretch = Stretch.None;
                imgFiltI.Source = ImageDistinctionB.Source;
                spPan.Children.Add(imgFiltI);
                //
                TextBlock tbFilt = new TextBlock();
                tbFilt.Margin = new Thickness(3);
                tbFilt.TextWrapping = TextWrapping.Wrap;
                tbFilt.Foreground = Brushes.DarkBlue;
                //
                if (DrillDownSampleB.Count > 0)
                {
                    FilterEntry fl = (FilterEntry)DrillDownSampleB[filterNow].Entry;
                    tbFilt.Text = fl.Text + " {" + fl.DefinitionTestSyntaxSpaced + "}";
                }
                else
                {
                    tbFilt.Text = AllTexts.INF_Filter_TheRest;
                }
                //
                spPan.Children.Add(tbFilt);
                DistinctTextDisplayB.Children.Add(spPan);
            }
            DistinctTextDisplayB.UpdateLayout();
        }
        void PostDistinctionFigures()
        {
            // Relies on dcrStripped having been filled and sorted by ExtractDistinctStats. The
            // list is created before the try block so the binding code below can still use it
            // after an error.
            List<DistinctionCompareDisplay> dcdList = new List<DistinctionCompareDisplay>();
            try
            {
            PreparingDisplay.Visibility = Visibility.Hidden;
            //
            // Support text weights
            WeightsTextDisplay.Children.Clear();
            // Unlike PostTableFigures, this uses the global figure type, since no single table is
            // current.
            if (tftGlobal == TableFiguresType.HitMiss)
            {
                PostWeightText();
            }
            PostFilterText();
            PostDistinctionAText();
            PostDistinctionBText();
            //
            for (int dcrNextRef = 0; dcrNextRef < dcrStripped.Count; dcrNextRef++)
            {
                DistinctionCompareResult dcrNow = dcrStripped[dcrNextRef];
                DistinctionCompareDisplay dcdDisp = new DistinctionCompareDisplay();
                //
                // value percents
                if (dcrNow.Dct == DistinctionCompareType.HitMiss)
                {
                // Index 0 is sample A and index 1 is sample B. The value is the count over the
                // total, formatted with the percentage format.
                dcdDisp.ValueA = (dcrNow.CountTest[0] / dcrNow.TotalTest[0]).ToString(tosGlobal.StrFormatPercentages(0));
                dcdDisp.ValueB = (dcrNow.CountTest[1] / dcrNow.TotalTest[1]).ToString(tosGlobal.StrFormatPercentages(0));
                }
                else if (dcrNow.Dct == DistinctionCompareType.MeanScore || dcrNow.Dct == DistinctionCompareType.MeanValue)
                {
                // Both mean types divide the sum by the total and use the means format.
                dcdDisp.ValueA = (dcrNow.SumTest[0] / dcrNow.TotalTest[0]).ToString(tosGlobal.StrFormatMeans(0));
                dcdDisp.ValueB = (dcrNow.SumTest[1] / dcrNow.TotalTest[1]).ToString(tosGlobal.StrFormatMeans(0));
                }
                // The level is formatted to one decimal with at least two integer digits, so 97.46
                // shows "97.5" and 5.2 shows "05.2". Worse results get "---" appended.
                if (dcrNow.Worse)
                {
                    dcdDisp.Level = dcrNow.formatSIG.ToString("00.0") + "---";
                }
                else
                {
                    dcdDisp.Level = dcrNow.formatSIG.ToString("00.0");
                }
                //
                StringBuilder seq = new StringBuilder();
                StringBuilder fmt = new StringBuilder();
                // The question number is zero-padded to the width DigitsNeeded returns for the
                // entry count. If it returns 3, question 7 shows "007".
                fmt.Append('0', General.DigitsNeeded(pdPreserved.Pdp.Entries.Count));
                seq.Append(dcrNow.Edf.SequenceBase1.ToString(fmt.ToString()));
                //
                if (dcrNow.Dct == DistinctionCompareType.HitMiss)
                {
                    // For hit/miss rows the response number is appended, padded to the width of
                    // the highest response number, giving for example "007 / 02".
                    QueVarEntry qve = (QueVarEntry)dcrNow.Edf.Entry;
                    seq.Append(" / ");
                    fmt = new StringBuilder();
                    fmt.Append('0', General.DigitsNeeded(qve.ResponseList.HighestResponseNumber));
                    seq.Append(dcrNow.ResponseNumber.ToString(fmt.ToString()));
                }
                dcdDisp.Sequence = seq.ToString();
                //
                dcdDisp.Question = dcrNow.Edf.Entry.NameAndText;
                //
                if (dcrNow.Dct == DistinctionCompareType.HitMiss)
                {
                    dcdDisp.Response = dcrNow.Response.Text;
                }
                else if (dcrNow.Dct == DistinctionCompareType.MeanScore)
                {
                    dcdDisp.Response = AllTexts.INF_Mean_Score;
                }
                else if (dcrNow.Dct == DistinctionCompareType.MeanValue)
                {
                    dcdDisp.Response = AllTexts.INF_Mean_Value;
                }
                //
                dcdDisp.SampleA = dcrNow.SampleTest[0];
                dcdDisp.SampleB = dcrNow.SampleTest[1];
                dcdDisp.SampleC = dcrNow.SampleTest[2];
                dcdList.Add(dcdDisp);
            }
            // style
            CreateBrushes(tsb, tosGlobal);
            DistinctionGrid.HorizontalGridLinesBrush = tsb.ScbBorder;
            DistinctionGrid.VerticalGridLinesBrush = tsb.ScbBorder;
            DistinctionGrid.BorderBrush = tsb.ScbBorder;
            DistinctionGrid.FontSize = tss.SizeNormalScaled;
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // binding
            List<DistinctionCompareDisplay> dcdList2 = new List<DistinctionCompareDisplay>();
            // Rows beyond MaxDistinctionRows are cut and a notice is shown. GetRange takes the
            // first rows in sorted order, and the empty list made above is replaced. This code
            // sits outside the try block, so its errors are not caught here.
            if (dcdList.Count > tosGlobal.MaxDistinctionRows)
            {
                DistinctionNotAllShown.Visibility = Visibility.Visible;
                dcdList2 = dcdList.GetRange(0, tosGlobal.MaxDistinctionRows);
                DistinctionGrid.ItemsSource = dcdList2;
            }
            else
            {
                DistinctionNotAllShown.Visibility = Visibility.Hidden;
                DistinctionGrid.ItemsSource = dcdList;
            }
            DistinctionGrid.Visibility = Visibility.Visible;
            // The layout pass runs before the Columns collection is used below. The indexing
            // assumes at least nine columns and throws otherwise.
            DistinctionGrid.UpdateLayout();
            // styles & formats
            Style hdrRow = new Style(typeof(DataGridColumnHeader));
            hdrRow.Setters.Add(new Setter(DataGridColumnHeader.BackgroundProperty, tsb.ScbLabels));
            hdrRow.Setters.Add(new Setter(DataGridColumnHeader.MarginProperty, new Thickness(3, 0, 3, 0)));
            DistinctionGrid.ColumnHeaderStyle = hdrRow;
            //
            Style hdrCol = new Style(typeof(DataGridColumnHeader));
            hdrCol.Setters.Add(new Setter(DataGridColumnHeader.BackgroundProperty, tsb.ScbLabels));
            hdrCol.Setters.Add(new Setter(DataGridColumnHeader.MarginProperty, new Thickness(3, 0, 3, 0)));
            hdrCol.Setters.Add(new Setter(DataGridColumnHeader.HorizontalContentAlignmentProperty, HorizontalAlignment.Right));
            Style sCol = new Style(typeof(DataGridCell));
            sCol.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
            //
            if (DistinctionGrid.Columns[1].Width.DisplayValue > 200) { DistinctionGrid.Columns[1].Width = 200; }
            if (DistinctionGrid.Columns[2].Width.DisplayValue > 200) { DistinctionGrid.Columns[2].Width = 200; }
            //
            DistinctionGrid.Columns[4].HeaderStyle = hdrCol;
            DistinctionGrid.Columns[4].Header = "A  ";
            DistinctionGrid.Columns[4].CellStyle = sCol;
            DistinctionGrid.Columns[5].HeaderStyle = hdrCol;
            DistinctionGrid.Columns[5].Header = "B  ";
            DistinctionGrid.Columns[5].CellStyle = sCol;
            DistinctionGrid.Columns[6].HeaderStyle = hdrCol;
            DistinctionGrid.Columns[6].Header = "Sample A";
            DistinctionGrid.Columns[6].CellStyle = sCol;
            DistinctionGrid.Columns[7].HeaderStyle = hdrCol;
            DistinctionGrid.Columns[7].Header = "Sample B";
            DistinctionGrid.Columns[7].CellStyle = sCol;
            DistinctionGrid.Columns[8].HeaderStyle = hdrCol;
            DistinctionGrid.Columns[8].Header = "Both";
            DistinctionGrid.Columns[8].CellStyle = sCol;
            //
            DistinctionGrid.UpdateLayout();
            PreparingDisplay.Visibility = Visibility.Hidden;
        }
        //
        Brush GetBrushForSig(double SigPerc)
        {
            // Reads the three significance thresholds from the format settings. A negative SigPerc
            // selects the lower brushes, a positive one the higher brushes, and zero or any value
            // below sigLevel returns null.
            double sigA = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.SigLowerA, tfNow.Tos.fsl);
            double sigB = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.SigLowerB, tfNow.Tos.fsl);
            double sigC = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.SigLowerC, tfNow.Tos.fsl);
            double sigLevel = tfNow.Tos.GetLowestSigLevel(sigA, sigB, sigC);
            //
            Brush BrushRes = null;
            //
            if (SigPerc < 0)
            {
                // checkedSigRest records that a nonzero significance was tested, and
                // showedSigRest, set below, records that one was coloured.
                checkedSigRest = true;
                SigPerc = -SigPerc;
                if (sigLevel > 0 && SigPerc >= sigLevel)
                {
                    showedSigRest = true;
                    // Picks the strictest band reached. With thresholds 90, 95 and 99 and a
                    // sigLevel of 90, an input of -96 becomes 96, which misses 99 but meets 95,
                    // giving ScbLowerB.
                    if (sigC > 0 && SigPerc >= sigC)
                    {
                        BrushRes = tsb.ScbLowerC;
                    }
                    else if (sigB > 0 && SigPerc >= sigB)
                    {
                        BrushRes = tsb.ScbLowerB;
                    }
                    else
                    {
                        BrushRes = tsb.ScbLowerA;
                    }
                }
            }
            else if (SigPerc > 0)
            {
                checkedSigRest = true;
                // Same banding as the negative branch, using the higher brushes.
                if (sigLevel > 0 && SigPerc >= sigLevel)
                {
                    showedSigRest = true;
                    if (sigC > 0 && SigPerc >= sigC)
                    {
                        BrushRes = tsb.ScbHigherC;
                    }
                    else if (sigB > 0 && SigPerc >= sigB)
                    {
                        BrushRes = tsb.ScbHigherB;
                    }
                    else
                    {
                        BrushRes = tsb.ScbHigherA;
                    }
                }
            }
            return BrushRes;
        }
        //
        void PostWeightText()
        {
            try
            {
            // Adds one row per weight variable, each with the weight icon and the entry text in
            // dark green. Each entry is cast to QueVarEntry.
            WeightsTextDisplay.Children.Clear();
            //
            Image ImageWeighted16 = (Image)FindResource("ImageWeighted16");
            //
            foreach (EntryDataFigures edfNow in DrillDownWeights)
            {
                QueVarEntry qve = (QueVarEntry)edfNow.Entry;
                // Weighted
                StackPanel spWei = new StackPanel();
                spWei.Orientation = Orientation.Horizontal;
                //
                Image imgWeiI = new Image();
                imgWeiI.Stretch = Stretch.None;
                imgWeiI.Source = ImageWeighted16.Source;
                spWei.Children.Add(imgWeiI);
                //
                TextBlock tbWei = new TextBlock();
                tbWei.Margin = new Thickness(3);
                tbWei.TextWrapping = TextWrapping.Wrap;
                tbWei.Foreground = Brushes.DarkGreen;
                tbWei.Text = qve.Text;
                spWei.Children.Add(tbWei);
                WeightsTextDisplay.Children.Add(spWei);
            }
            WeightsTextDisplay.UpdateLayout();
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //
        void PostFilterText()
        {
            // Not wrapped in try, so errors reach the caller's handler. Each filter row shows the
            // filter text and its definition in braces.
            FiltersTextDisplay.Children.Clear();
            Image ImageFilter16 = (Image)FindResource("ImageFilter16");
            // table text
            foreach (EntryDataFigures edfNow in DrillDownFilters)
            {
                FilterEntry fl = (FilterEntry)edfNow.Entry;
                // filter
                StackPanel spFil = new StackPanel();
                spFil.Orientation = Orientation.Horizontal;
                //
                Image imgFiltF = new Image();
                imgFiltF.Stretch = Stretch.None;
                imgFiltF.Source = ImageFilter16.Source;
                spFil.Children.Add(imgFiltF);
                //
                TextBlock tbFil = new TextBlock();
                tbFil.Margin = new Thickness(3);
                tbFil.TextWrapping = TextWrapping.Wrap;
                tbFil.Foreground = Brushes.DarkBlue;
                tbFil.Text = fl.Text + " {" + fl.DefinitionTestSyntaxSpaced + "}";
                //
                spFil.Children.Add(tbFil);
                FiltersTextDisplay.Children.Add(spFil);
            }
            FiltersTextDisplay.UpdateLayout();
        }
        //
        void PostFilterTableExtraText()
        {
            try
            {
                // Extra filters on the current table are appended after the global filter rows.
                // Both a null list and an empty list are skipped.
                if (tfNow.EdffExtraFilters != null && tfNow.EdffExtraFilters.Count > 0)
                {
                    Image ImageFilter16 = (Image)FindResource("ImageFilter16");
                    //
                    foreach (EntryDataFiguresFilter edfNow in tfNow.EdffExtraFilters)
                    {
                        // Only extra filters marked ShowText get a row.
                        if (edfNow.ShowText)
                        {
                            EntryDataFigures edf = edfNow.Edf;
                            // filter
                            StackPanel spFil = new StackPanel();
                            spFil.Orientation = Orientation.Horizontal;
                            //
                            Image imgFiltF = new Image();
                            imgFiltF.Stretch = Stretch.None;
                            imgFiltF.Source = ImageFilter16.Source;
                            spFil.Children.Add(imgFiltF);
                            //
                            TextBlock tbFil = new TextBlock();
                            tbFil.Margin = new Thickness(3);
                            tbFil.TextWrapping = TextWrapping.Wrap;
                            tbFil.Foreground = Brushes.DarkBlue;
                            // Filter entries show their text and definition. Any other entry is
                            // cast to QueVarEntry and shows its applied-filters base text.
                            if (edf.Entry.EntryType == EntryTypes.Filter)
                            {
                                FilterEntry fl = (FilterEntry)edf.Entry;
                                tbFil.Text = fl.Text + " {" + fl.DefinitionTestSyntaxSpaced + "}";
                            }
                            else
                            {
                                QueVarEntry qve = (QueVarEntry)edf.Entry;
                                tbFil.Text = qve.FiltersApplied.BaseText;
                            }
                            //
                            spFil.Children.Add(tbFil);
                            FiltersTextDisplay.Children.Add(spFil);
                        }
                    }
                    FiltersTextDisplay.UpdateLayout();
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //
        void PostTitleText()
        {
            // The column and row titles come from the current table's column and row entries. A
            // missing entry clears the matching title.
            if (tfNow.TrdCols.Edf != null)
            {
                ColTextDisplay.Text = tfNow.TrdCols.Edf.Entry.NameAndText;
            }
            else
            {
                ColTextDisplay.Text = null;
            }
            ColTextDisplay.UpdateLayout();
            //
            if (tfNow.TrdRows.Edf != null)
            {
                RowTextDisplay.Text = tfNow.TrdRows.Edf.Entry.NameAndText;
            }
            else
            {
                RowTextDisplay.Text = null;
            }
            RowTextDisplay.UpdateLayout();
        }
        //
        void BuildTable()
        {
            // The cell reference list is rebuilt on each call.
            bcgrList = new List<BuildCellGridRef>();
            //
            Cursor actCursor = Cursor;
            Cursor = Cursors.Wait;
            //
            try
            {
                // Width settings are scaled by 7 plus 6 to give device units, so a ColumnWidth of
                // 10 gives 76.
                buildColWidth = (tfNow.Tos.ColumnWidth * 7) + 6;
                buildRowLabelWidth = (tfNow.Tos.RowLabelWidth * 7) + 6;
                buildRowLabelIndent = 6;
                //
                CreateBrushes(tsb,tfNow.Tos);
                //
                BuildLabelHeaders();
                BuildLabels();
                UpdateTableView();
            }
            catch (Exception ex)
            {
                Cursor = actCursor;
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            //
            try
            {
                // Rows are refreshed before the significance key is drawn. A failure in this stage
                // leaves the labels already on screen.
                BuildRows();
                UpdateTableView();
                BuildShowSigKey();
                Thread.Sleep(0); // let sig display sort itself out
            }
            catch (Exception ex)
            {
                Cursor = actCursor;
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            //
            Cursor = actCursor;
        }
        //
        void UpdateTableView()
        {
            // Invoking an empty delegate synchronously at Render priority lets the dispatcher
            // finish the pending work queued at higher priority, so the grid repaints while the
            // build continues on the UI thread. Sleep(0) then yields the rest of the time slice.
            TableGrid.UpdateLayout();
            TableGrid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
            Thread.Sleep(0); // let sig display sort itself out
        }
    }
}
