/*
 * Works out which cell layers each table row shows (counts, column and row percentages,
 * significance markers), which rows, columns and cells stay blank, and where significance colours
 * go. It computes the derived figures for the current table and writes tables as sheets to an
 * OpenXML workbook. The methods share state through fields: tfNow holds the table being worked on,
 * the show flags pick the layers, and doingOpenXML chooses spreadsheet options over view options.
 * CreateDerivedData must run for tfNow before the suppress and show checks, since they read
 * TftToShow and the computed arrays. A workbook is created on the first sheet written and saved
 * after the export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill
    {

        /// <summary>
        /// Builds the list of layers for one row. Counts are added when figures are switched on or
        /// the row is not regular, so totals and stats rows show at least counts. Percentage layers
        /// are added only for regular rows. Example: a regular row with showFigures off and both
        /// percent flags on gives [ColumnPercentage (IsFirst), RowPercentage (IsLast)]. A regular
        /// row with every flag off gives an empty list, which SetFirstAndLastType fills with one
        /// default entry.
        /// </summary>
        private List<TableRowCellType> SetRowTypesToShow(TableRim trRow)
        {
            List<TableRowCellType> trctList = new List<TableRowCellType>();
            if (showFigures || !trRow.IsRegular)
            {
                trctList.Add(new TableRowCellType(TableCellType.Counts));
            }
            if (trRow.IsRegular)
            {
                if (showHorizontalPercents)
                {
                    trctList.Add(new TableRowCellType(TableCellType.ColumnPercentage));
                }
                if (showVerticalPercents)
                {
                    trctList.Add(new TableRowCellType(TableCellType.RowPercentage));
                }
            }
            SetFirstAndLastType(trctList);
            return trctList;
        }

        /// <summary>
        /// Returns a copy, so the caller's list is left unchanged whether or not a Markers layer is
        /// appended.
        /// </summary>
        private List<TableRowCellType> AddMarkerTypesToShow(bool ForExcel, List<TableRowCellType> trctList, int loopRowResps)
        {
            List<TableRowCellType> trctCopy = new List<TableRowCellType>(trctList);
            bool showIt = false;
            if (ForExcel)
            {
                // For the spreadsheet, markers are added to every row only when the table has more
                // than one marker string.
                if (tfNow.StrAllMarkers != null && tfNow.StrAllMarkers.Count > 1)
                {
                    showIt = true;
                }
            }
            else
            {
                if (tfNow.IntMarkers != null)
                {
                    // For the view, only the first NumNormal columns of this row are scanned. The
                    // first positive marker in a column that is not suppressed is enough to add
                    // the layer.
                    for (Int32 lc = 0; lc < tfNow.TrdCols.NumNormal; lc++)
                    {
                        // Columns are checked for suppression only when the column list is an
                        // entry list, because only then is there per-response info in EdfriList.
                        if (tfNow.TrdCols.Edf.Dilt == DataInfoListType.Entry)
                        {
                            EntryDataFiguresResponseInfo edfri = tfNow.TrdCols.Edf.EdfriList[lc];
                            if (ShouldSuppressCol(lc, edfri))
                            {
                                continue;
                            }
                        }
                        if (tfNow.IntMarkers[loopRowResps, lc] > 0)
                        {
                            showIt = true;
                            break;
                        }
                    }
                }
            }
            if (showIt)
            {
                // Records that a marker layer was added to at least one row.
                showedSigMarker = true;
                // A lone None entry, such as the placeholder SetFirstAndLastType puts into an
                // empty list, is dropped so the Markers layer does not follow an empty line.
                if (trctCopy.Count == 1 && trctCopy[0].Tct == TableCellType.None)
                {
                    trctCopy.RemoveAt(0);
                }
                trctCopy.Add(new TableRowCellType(TableCellType.Markers));
                SetFirstAndLastType(trctCopy);
            }
            return trctCopy;
        }

        /// <summary>
        /// Clears the flags on every entry, then marks the first and last entries. A one-entry list
        /// gets both IsFirst and IsLast on the same entry. The list is never left empty.
        /// </summary>
        private void SetFirstAndLastType(List<TableRowCellType> trctList)
        {
            if (trctList.Count == 0)
            {   //Just in Case
                trctList.Add(new TableRowCellType());
            }
            foreach(TableRowCellType trct in trctList)
            {
                trct.IsFirst = false;
                trct.IsLast = false;
            }
            trctList[0].IsFirst = true;
            trctList[trctList.Count -1].IsLast = true;
        }

        /// <summary>
        /// A row is hidden if its response is marked Suppress. It is also hidden when blank-row
        /// suppression or the response's zero-suppress option is on and the row's value in the
        /// total column is exactly 0. Weighted or raw counts are used according to TftToShow.
        /// </summary>
        private bool ShouldSuppressRow(Int32 RespRow, EntryDataFiguresResponseInfo edfri)
        {
            if (edfri.Response.Suppress)
            {
                return true;
            }
            if (tfNow.Tos.BlankSuppressRow || edfri.Response.ZeroSuppress)
            {
                double dNum;
                if (tfNow.TftToShow == TableFiguresType.Weighted)
                {
                    dNum = tfNow.WeightedCounts[RespRow, tfNow.TrdCols.WhichIsTotal];
                }
                else
                {
                    dNum = tfNow.RawCounts[RespRow, tfNow.TrdCols.WhichIsTotal];
                }
                if (dNum == 0.0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors ShouldSuppressRow for columns, reading the column's value in the total row.
        /// </summary>
        private bool ShouldSuppressCol(Int32 RespCol, EntryDataFiguresResponseInfo edfri)
        {
            if (edfri.Response.Suppress)
            {
                return true;
            }
            if (tfNow.Tos.BlankSuppressCol || edfri.Response.ZeroSuppress)
            {
                double dNum;
                if (tfNow.TftToShow == TableFiguresType.Weighted)
                {
                    dNum = tfNow.WeightedCounts[tfNow.TrdRows.WhichIsTotal, RespCol];
                }
                else
                {
                    dNum = tfNow.RawCounts[tfNow.TrdRows.WhichIsTotal, RespCol];
                }
                if (dNum == 0.0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides in two stages whether a cell of a given layer gets a value. First it checks
        /// whether the cell has anything at all: a non-zero base for stats, a non-zero count, or a
        /// total position. Then it vetoes some cases by rim type and layer. isPercentage tells the
        /// caller to format the value as a percentage.
        /// </summary>
        private bool ShouldShowCellValue(TableRim trRow, TableRim trCol, Int32 Row, Int32 Col, 
                                              TableRowCellType trct, out Boolean isPercentage)
        {
            Boolean showIt = false;
            isPercentage = false;
            // Stats cells depend on the raw count in the stats base row or column, not on the
            // cell's own count.
            Boolean itIsStats = (trRow.IsStats || trCol.IsStats);
            if(itIsStats)
            {
                if (trRow.IsStats && tfNow.RawCounts[tfNow.TrdRows.WhichIsStatsBase, Col] != 0.0)
                {
                    showIt = true;
                }
                if (trCol.IsStats && tfNow.RawCounts[Row, tfNow.TrdCols.WhichIsStatsBase] != 0.0)
                {
                    showIt = true;
                }
            }
            else if (tfNow.RawCounts[Row, Col] != 0.0)
            {
                showIt = true;
            }
            else if(tfNow.TftToShow == TableFiguresType.Weighted && tfNow.WeightedCounts[Row, Col] != 0.0)
            {
                showIt = true;
            }
            else if (trCol.IsTotal && trRow.IsTotal)    //Always for both row and column totals
            {
                showIt = true;
            }
            else if (trRow.IsTotal && trct.Tct != TableCellType.ColumnPercentage)
            {
                showIt = true;
            }
            else if (trCol.IsTotal && trct.Tct != TableCellType.RowPercentage)
            {
                showIt = true;
            }
            if (showIt)
            {
                // Rims of type Combination never show stats values or percentages. They keep plain
                // counts.
                var suppressOut = trRow.Trt == TableRimType.Combination || trCol.Trt == TableRimType.Combination;
                if(itIsStats)
                {
                    // The crossing of a stats row with a stats column is always blank.
                    if(trRow.IsStats && trCol.IsStats)
                    {
                        showIt = false;
                    }
                    if(trRow.Trt == TableRimType.QuestionCommentMean || trCol.Trt == TableRimType.QuestionCommentMean)
                    {
                        showIt = false;
                    }
                    // Stats values appear only on the first layer of a row, so they are not
                    // repeated on each percentage line.
                    if(!trct.IsFirst)
                    {
                        showIt = false;
                    }
                    if(suppressOut)
                    {
                        showIt = false;
                    }
                }
                else
                {
                    if (trct.Tct == TableCellType.RowPercentage)
                    {   // The Variable to use as percentage base Row Percentage so ...
                        // A row whose response is flagged BaseForFollowing gets no row percentage.
                        // This check needs an entry list for the rows.
                        if(trRow.Trt == TableRimType.QueVar && tfNow.TrdRows.Edf != null && 
                                tfNow.TrdRows.Edf.Dilt == DataInfoListType.Entry && 
                                tfNow.TrdRows.Edf.EdfriList[Row].Response.BaseForFollowing)
                        {
                            showIt = false;
                        }
                        // Total rows keep the row percentage layer's value but it is not formatted
                        // as a percentage.
                        if (!trRow.IsTotal)
                        {   //Except Totals 
                            isPercentage = true;
                        }
                    }
                    else if (trct.Tct == TableCellType.ColumnPercentage)
                    {   // The Variable to use as percentage base Column Percentage so ... 
                        if (trCol.Trt == TableRimType.QueVar && tfNow.TrdCols.Edf != null && 
                                tfNow.TrdCols.Edf.Dilt == DataInfoListType.Entry && 
                                tfNow.TrdCols.Edf.EdfriList[Col].Response.BaseForFollowing)
                        {
                            showIt = false;
                        }
                        if (!trCol.IsTotal)
                        {   //Except Totals
                            isPercentage = true;
                        }
                        else if (showFigures)
                        {   //Counts show because duplicating same numbers
                            showIt = false;
                        }
                    }
                    if(isPercentage && suppressOut)
                    {
                        showIt = false;
                    }
                }
            }
            return showIt;
        }

        /// <summary>
        /// Colours only regular and mean rows, and never the column percentage layer. Counts are
        /// coloured only when no percentage layer is on. Example: with showVerticalPercents on,
        /// colours go on the RowPercentage layer and not on Counts. With only
        /// showHorizontalPercents on, neither Counts nor ColumnPercentage is coloured.
        /// </summary>
        private bool ShouldShowSigColors(TableRim trRow, TableRim trCol, TableCellType tct)
        {
            Boolean showIt = (trRow.IsRegular || trRow.IsMean);
            if(tct == TableCellType.ColumnPercentage)
            {
                    showIt = false;
            }
            if(tct == TableCellType.Counts && showVerticalPercents)
            {
                showIt = false;
            }
            if (tct == TableCellType.Counts && showHorizontalPercents && !showVerticalPercents)
            {
                showIt = false;
            }
            return showIt;
        }

        /// <summary>
        /// Resets the significance flags, reads the significance settings from the format list, and
        /// chooses raw or weighted figures. It then computes percentages and stats and runs the
        /// marker and colour tests that the current output needs. Any exception is shown in a
        /// message box, and the derived data may then be only partly built.
        /// </summary>
        private void CreateDerivedData()
        {
            needsSigMarkers = false;
            needsSigColours = false;

            checkedSigRest = false;
            showedSigRest = false;
            showedSigMarker = false;
            try
            {
                Int32 sigTestType = (Int32)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.idSignificanceTests, tosGlobal.fsl);
                Int32 sigTestLevel = (Int32)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.idSignificanceLevel, tosGlobal.fsl);
                Int32 sigTestRange = (Int32)HandleFormats.GetFormatValueNumeric(pdp.FiArray, FormatID.idSigZRange, tosGlobal.fsl);
                // Passed to CalculateESS, true when the level setting is above 4 or the range
                // setting is above 2.
                var isFurtherCheckWanted = sigTestLevel > 4 || sigTestRange > 2;
                // Raw is the default. Weighted figures are used only when the table is weighted
                // and the global choice is Weighted.
                tfNow.TftToShow = TableFiguresType.Raw;
                if (tfNow.IsWeighted && tftGlobal == TableFiguresType.Weighted)
                {
                    tfNow.TftToShow = TableFiguresType.Weighted;
                    tfNow.CalculateESS(isFurtherCheckWanted);
                }
                if(showVerticalPercents)
                {
                    tfNow.CalculateVertical();
                }
                if (showHorizontalPercents)
                {
                    tfNow.CalculateHorizontal();
                }

                if(tfNow.TrdCols.Edf != null && tfNow.TrdCols.Edf.HasStats)
                {
                    PortableStats.StatsCalculateHorizontal(tfNow);
                }
                if (tfNow.TrdRows.Edf != null && tfNow.TrdRows.Edf.HasStats)
                {
                    PortableStats.StatsCalculateVertical(tfNow);
                }


                PortableStats.StatsCreateArrays(tfNow);     // Pre computes some array values

                // Markers need both rims and identifiers on the columns. doingOpenXML then selects
                // the spreadsheet option or the view option.
                if (tfNow.TrdRows.Edf != null && tfNow.TrdCols.Edf != null && tfNow.TrdCols.Edf.HasIdentifiers)
                {
                    if (!doingOpenXML)
                    {
                        if (tfNow.Tos.MarkerSigView)
                        {
                            needsSigMarkers = true;
                        }
                    }
                    if (doingOpenXML)
                    {
                        if (tfNow.Tos.MarkerSigSpread)
                        {
                            needsSigMarkers = true;
                        }
                    }
                }
                // A test type of 0 switches markers off whatever the options say.
                if (sigTestType == 0)
                {
                    needsSigMarkers = false;
                }
                if (needsSigMarkers)
                {
                    PortableStats.StatsPropTestMarkers(pdp.FiArray, tfNow);
                    PortableStats.StatsMeanTestMarkers(pdp.FiArray, tfNow);
                }

                if (!doingOpenXML)
                {
                    if (tfNow.Tos.ColourSigView)
                    {
                        needsSigColours = true;
                    }
                }
                if (doingOpenXML)
                {
                    if (tfNow.Tos.ColourSigSpread)
                    {
                        needsSigColours = true;
                    }
                }
                // Test types 1 and 2 switch colours off. Markers and colours are therefore only
                // both possible for types other than 0, 1 and 2.
                if (sigTestType == 1 || sigTestType == 2)
                {
                    needsSigColours = false;
                }
                if (needsSigColours)
                {
                    PortableStats.StatsTotalPropTests(pdp.FiArray, tfNow);
                    PortableStats.StatsTotalMeanTests(pdp.FiArray, tfNow);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Builds a row or column label from the rim's list type, starting from the unknown text.
        /// For entry lists, a text index of 0 or less means there is no text, so the label becomes
        /// the unknown text plus the response number, for example "&lt;unknown&gt; 3". Header and
        /// over texts are appended in braces when asked for. On an exception the label built so far
        /// is returned.
        /// </summary>
        private string GetNormalLabel(TableRimDetails trd, Int32 WhichOne, Boolean IncludeHeaders)
        {
            string strLabel = AllTexts.INF_Entry_Unknown;
            try
            {
                if (trd.Edf != null)
                {
                    if (trd.Edf.Dilt == DataInfoListType.Entry)
                    {
                        Int32 iTfr = trd.Edf.EdfriList[WhichOne].TextForResponse;
                        if (iTfr > 0)
                        {
                            strLabel = trd.Edf.StrAllTexts[iTfr];
                        }
                        else
                        {
                            strLabel = AllTexts.INF_Entry_Unknown + " " + 
                                    trd.Edf.EdfriList[WhichOne].Response.ResponseNumber.ToString();
                        }
                        if (IncludeHeaders)
                        {
                            Int32 iTfh = trd.Edf.EdfriList[WhichOne].TextForHeader;
                            if (iTfh > 0)
                            {
                                strLabel = strLabel + " {" + trd.Edf.StrAllTexts[iTfh].Trim() + "}";
                            }
                            Int32 iTfo = trd.Edf.EdfriList[WhichOne].TextForOver;
                            if (iTfo > 0)
                            {
                                strLabel = strLabel + " {" + trd.Edf.StrAllTexts[iTfo].Trim() + "}";
                            }
                        }

                    }
                    else if (trd.Edf.Dilt == DataInfoListType.Long)
                    {
                        strLabel = trd.Edf.LongValues[WhichOne].ToString();
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.Double)
                    {
                        // Double values use the entry's own display format string.
                        QueVarEntry qve = (QueVarEntry)trd.Edf.Entry;
                        strLabel = trd.Edf.DoubleValues[WhichOne].ToString(qve.FormatForDisplay);
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.String)
                    {
                        strLabel = trd.Edf.StrValues[WhichOne];
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.DateTime)
                    {
                        // Date and time answers are formatted in the short form. Other answer
                        // types keep the unknown label.
                        if(trd.Edf.Entry.AnswerType == AnswerType.idDate)
                        { 
                            strLabel = trd.Edf.DtValues[WhichOne].ToShortDateString();
                        }
                        else if (trd.Edf.Entry.AnswerType == AnswerType.idTime)
                        { 
                            strLabel = trd.Edf.DtValues[WhichOne].ToShortTimeString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return strLabel;
        }    
 
        /* OpenXML Interaction */

        private void ViewToExcel()
        {            
            // Only the Tables and Distinction modes export. Any other mode does nothing.
            if (msNow == ModeSetting.Tables)
            {
                TablesToExcelOne();
            }
            else if (msNow == ModeSetting.Distinction)
            {
                DistinctionToExcel();
            }
        }

        /// <summary>
        /// Exports every table in the collection into one workbook. Each table gets its derived
        /// data rebuilt with doingOpenXML set, so the spreadsheet significance options apply, and
        /// then cleared before the next table. The workbook is saved once after the loop. Errors
        /// are shown rather than thrown, so the cursor is restored either way.
        /// </summary>
        private void TablesToExcelAll()
        {
            if (tfCollection == null)
            {
                return;
            }
            PostNoFigures();

            System.Windows.Input.Cursor cuOld = Cursor;
            Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                foreach (TableFigures tf in tfCollection)
                {
                    tfNow = tf;
                    doingOpenXML = true;
                    CreateDerivedData();
                    TableToExcel();
                    tfNow.ClearDerivedData();
                }                                
                xlBookPart.Workbook.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            PostTableFigures();
            Cursor = cuOld;
        }

        private void TablesToExcelOne()
        {
            if (tfCollection == null)
            {
                return;
            }

            System.Windows.Input.Cursor cuOld = Cursor;
            Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Both showing positions are 1-based and the collection is ordered row by row.
                // Example: tableRowShowing 2, tableColShowing 1 and 3 drill columns give (1 * 3 +
                // 1) = 4, which is index 3.
                Int32 iOneOut = ((tableRowShowing - 1) * DrillDownColsUse.Count + tableColShowing);
                 tfNow = tfCollection[iOneOut - 1];   
                // Set before any rebuild so that CreateDerivedData uses the spreadsheet options.
                doingOpenXML = true;

                if (tfNow.Tos.MarkerSigSpread != tfNow.Tos.MarkerSigView ||
                        tfNow.Tos.ColourSigSpread != tfNow.Tos.ColourSigView)
                {  // Only recreate if different in terms of sig significance testing being done
                    tfNow.ClearDerivedData();
                    CreateDerivedData(); 
                }

                // When the options match, the derived data already built for the view is written
                // as it is.
                TableToExcel();
                xlBookPart.Workbook.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Cursor = cuOld;
            PostTableFigures();

        }

        /* Start to Drill down Table Excel Interface code . . . */

        private void TableToExcel()
        {
            try
            {
                // The counter is increased before the sheet is made because the sheet and table
                // names use it.
                tablesSaved++;
                xti.XlSheetPart = MakeTableExcelSheet();
                xti.Cbc = new CellBorderCollection();
                xti.RightBorders = new List<Int32>();
                OpenXMLTables.TableName(xti, true, true);
                TitleToExcel();
                SetColumnNumbers(true);
                SetRowNumbers(true);
                ColumnLabelHeadersToExcel();
                ColumnLabelsToExcel();
                // Everything written so far (titles and column headers) becomes the frozen area.
                xti.RowsToFreeze = xti.RowsSoFar;
                RowsToExcel();
                // Borders collected in Cbc while the rows are written are written out only after
                // the bottom border is added.
                xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                OpenXMLHandling.BordersToExcel(xti);
                ShowKeyToExcel();
                // Appends one more row holding a shared-string cell that uses xti.SharedStringTE.
                Row rowOut = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(rowOut);
                rowOut.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringTE));
                // A frozen-pane view is added only when the sheet is not the single shared sheet.
                if(xti.SingleSheetCreated == false)
                {
                    SheetView sheetView = OpenXMLTables.MakeFreezeSheetView(xti, 2, 3, xti.RowsToFreeze);
                    xti.XlWorksheet.GetFirstChild<SheetViews>().Append(sheetView);
                }
                xti.XlWorksheet.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds a sheet for the current table and returns its part. xti.XlSheetPart is cleared
        /// first, so if an exception stops the sheet from being set, null is returned.
        /// </summary>
        private WorksheetPart MakeTableExcelSheet()
        {
            xti.XlSheetPart = null;
            try
            {
                xti.StrTableName = AllTexts.INF_Table_Table + " " + tablesSaved.ToString();
                // The workbook is created on the first call only. Its file name is built from the
                // name text, the user name and a timestamp, and it is placed in the project
                // directory. Styles come from the options of the table being exported at that
                // moment, and shared strings are reset with the fixed entries.
                if (xti.XlDocument == null)
                {
                    DateTime dt = System.DateTime.Now;
                    string strReportName = AllTexts.CON_Name_Drill + "_" +
                        System.Environment.UserName + "_" +
                        dt.ToString("yyyyMMdd_HHmmss") +
                        ".xlsx";
                    strFileOpenXML = Path.Combine(pdp.ProjectDirectory, strReportName);
                    xti.XlDocument = OpenXMLHandling.CreateExcelFile(strFileOpenXML);
                    xlBookPart = xti.XlDocument.WorkbookPart;
                    xlSheets = xlBookPart.Workbook.GetFirstChild<Sheets>();
                    xti.XlStyleSheet = xlBookPart.Workbook.WorkbookPart.WorkbookStylesPart.Stylesheet;
                    xti.Tsi = new TableStyleIndices();
                    xti.Tsi.StylesFromOptionSettings(xti.XlStyleSheet, tfNow.Tos);
                    xti.SharedStrings.Clear();
                    xti.Sst = OpenXMLHandling.GetSharedStringTable(xti.XlDocument);
                    OpenXMLTables.SharedStringsAddFixed(xti);
                }
                // The table's options are handed to tdc before the sheet is built.
                tdc.Tdcg.Tos = tfNow.Tos;
                OpenXMLTables.MakeTableSheet(xti,tablesSaved.ToString(), tdc, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return xti.XlSheetPart;
        }

        /// <summary>
        /// Writes the title block in order: one base line per drill filter, then the extra filters
        /// that are marked ShowText, then the column and row titles, then a blank row.
        /// </summary>
        private void TitleToExcel()
        {
            try
            {
                string strToShow;
                foreach (EntryDataFigures edf in DrillDownFilters)
                {
                    FilterEntry fe = (FilterEntry)edf.Entry;
                    strToShow = AllTexts.INF_Table_Base + " " + fe.Text;
                    OpenXMLTables.BaseTitle(xti, strToShow, tosGlobal);
                }
                if (tfNow.EdffExtraFilters != null && tfNow.EdffExtraFilters.Count > 0)
                {
                    foreach (EntryDataFiguresFilter edff in tfNow.EdffExtraFilters)
                    {
                        if (edff.ShowText)
                        {
                            EntryDataFigures edf = edff.Edf;
                            strToShow = "";
                            // Filter entries use their own text. Other entries use the base text
                            // of the filters applied to them.
                            if (edf.Entry.EntryType == EntryTypes.idFilter)
                            {
                                FilterEntry fe = (FilterEntry)edf.Entry;
                                strToShow = AllTexts.INF_Table_Base + " " + fe.Text;
                            }
                            else
                            {
                                QueVarEntry qves = (QueVarEntry)edf.Entry;
                                strToShow = AllTexts.INF_Table_Base + " " + qves.FiltersApplied.BaseText;
                            }
                            OpenXMLTables.BaseTitle(xti, strToShow, tosGlobal);
                        }
                    }
                }
                if (tfNow.TrdCols.Edf != null)
                {
                    strToShow = AllTexts.INF_Table_Columns + " " + tfNow.TrdCols.Edf.Entry.NameAndText;
                    OpenXMLTables.HorizontalTitle(xti, strToShow, tosGlobal);
                }
                if (tfNow.TrdRows.Edf != null)
                {
                    strToShow = AllTexts.INF_Table_Rows + " " + tfNow.TrdRows.Edf.Entry.NameAndText;
                    OpenXMLTables.VerticalTitle(xti, strToShow, tosGlobal);
                }
                OpenXMLTables.BlankRow(xti);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
