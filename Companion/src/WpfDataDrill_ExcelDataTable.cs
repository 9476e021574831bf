/*
 * Writes the body of a table of figures into an OpenXML worksheet, producing one worksheet row for
 * each cell type shown for a table row, such as vertical percentage, horizontal percentage or
 * significance marker. SpecialRowFiguresToExcel handles the supplementary rows (totals,
 * unweighted, effective, missing, counts, mean, deviation) and RowFiguresToExcel handles
 * respondent rows. Both write two left-hand cells, a row-type code and the label, and then walk
 * the shown column rims, passing each figure to CellToExcel. CellToExcel picks which figure array
 * of tfNow to write and which style from xti.Tsi to apply, sending marker cells to
 * CellMarkerToExcel, while SigColourToExcel turns a signed test value into a fill colour. All of
 * them share the form's fields: tfNow holds the figures, xti holds the sheet data, row count,
 * freeze row and borders, and colsSoFar is the running output column, so cells are always
 * addressed with xti.RowsSoFar after OpenXMLHandling.AddNewRow has been called for the row.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfDataDrill.xaml
    /// </summary>
    public partial class WpfDataDrill : Window
    {
        #region Write the supplementary rows

        /// <summary>
        /// Writes one supplementary row rim as a group of worksheet rows, one for each cell type in
        /// the list from SetRowTypesToShow, plus a marker row when a mean row has markers. Any
        /// exception is caught here and shown to the user rather than passed on.
        /// </summary>
        private void SpecialRowFiguresToExcel(TableRim trRow)
        {
            try
            {
                TableRimType trt = trRow.Trt;
                bool showSig = false;
                string strRowType = "";
                int iWhere = -1;
                string strRowLabel = trRow.GetLabel();
                // Each entry in this list becomes its own worksheet row below, in list order.
                List<TableRowCellType> lstTrct = SetRowTypesToShow(trRow);

                // Each supplementary kind sets iWhere, the row index into tfNow's figure arrays,
                // and the two-letter code written in the first column of every worksheet row of
                // the group.
                if (trt == TableRimType.totals)
                {
                    iWhere = tfNow.TrdRows.WhichIsTotal;
                    strRowType = "RT";
                    // Totals, unweighted and effective rows move the freeze line to just below
                    // them, so the one written last decides where scrolling starts; for example,
                    // with 5 rows already written, RowsToFreeze becomes 6.
                    xti.RowsToFreeze = xti.RowsSoFar + 1;
                }
                else if (trt == TableRimType.unweighted)
                {
                    iWhere = tfNow.TrdRows.WhichIsUnweighted;
                    strRowType = "RU";
                    xti.RowsToFreeze = xti.RowsSoFar + 1;
                }
                else if (trt == TableRimType.effective)
                {
                    iWhere = tfNow.TrdRows.WhichIsTotal;
                    strRowType = "RE";
                    xti.RowsToFreeze = xti.RowsSoFar + 1;
                }
                else if (trt == TableRimType.missing)
                {
                    iWhere = tfNow.TrdRows.WhichIsMissing;
                    strRowType = "RM";
                }
                else if (trt == TableRimType.counts)
                {
                    iWhere = tfNow.TrdRows.WhichIsCount;
                    strRowType = "RC";
                }
                else if (trt == TableRimType.statsMean)
                {
                    iWhere = tfNow.TrdRows.WhichIsStatsMean;
                    strRowType = "RS";
                    // A mean row gets an extra marker row only if at least one normal column that
                    // is not suppressed has a positive marker at the mean row's index.
                    if (tfNow.IntMarkers != null)
                    {
                        for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                        {
                            // Columns can only be suppressed when the column list type is
                            // RespRimAndMarkers, and then EdfriList is read at the same index i as
                            // the column.
                            if (tfNow.TrdCols.Edf.Dilt == DataInfoListType.RespRimAndMarkers)
                            {
                                EntryDataFiguresResponseInfo info = tfNow.TrdCols.Edf.EdfriList[i];

                                if (ShouldSuppressCol(i, info))
                                {
                                    continue;
                                }
                            }

                            // One positive marker is enough, so the scan stops at the first one
                            // found.
                            if (tfNow.IntMarkers[iWhere, i] > 0)
                            {
                                showSig = true;
                                break;
                            }
                        }
                    }
                }
                else if (trt == TableRimType.statsSDV)
                {
                    iWhere = tfNow.TrdRows.WhichIsStatsSDV;
                    strRowType = "RS";
                }

                // A kind that matched none of the branches, or whose row index is negative, leaves
                // iWhere below zero, and nothing at all is written for this rim.
                if (iWhere < 0)
                {
                    return;
                }

                // The marker type is added after the types from SetRowTypesToShow, so the marker
                // row is always the last row of the group, and showedSigMarker records on the form
                // that one was written.
                if (showSig)
                {
                    showedSigMarker = true;

                    lstTrct.Add(new TableRowCellType(TableCellType.marker));
                }
                // Runs only once the list is complete, including any marker entry, so the first
                // and last flags read below match the rows actually written.
                SetFirstAndLastType(lstTrct);

                foreach (TableRowCellType trct in lstTrct)
                {
                    // The output column restarts for every worksheet row, and the pre-increments
                    // below put the type code in column 1 and the label in column 2.
                    colsSoFar = 0;

                    Row xlRow = OpenXMLHandling.AddNewRow(xti); 
                    xti.XlSheetData.AppendChild(xlRow);

                    //Left of row, two columns give type of row and row header label
                    xlRow.AppendChild(OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strRowType));
                    // Records a border for column 2, the label column, on the current worksheet
                    // row.
                    xti.Cbc.AddOrMergeBorder(new CellBorder(2, xti.RowsSoFar, true, false, true, false));

                    Cell cel;
                    // Only the first worksheet row of the group carries the label text; the rows
                    // under it get an empty cell in the same style, so the label is not repeated.
                    if (trct.IsFirst)
                    {
                        cel = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strRowLabel);
                    }
                    else
                    {
                        cel = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar);
                    }
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleRTL;
                    xlRow.AppendChild(cel);

                    //Now output each column
                    foreach (TableRim trColSupp in tfNow.TrdCols.TrWhichToShow)
                    {
                        // Column rims with a negative PositionInView are not in view and produce
                        // neither cells nor borders.
                        if (trColSupp.PositionInView >= 0)
                        {
                            // Each supplementary column passes its own column index into the
                            // figure arrays and writes at its PositionInView.
                            if (trColSupp.Trt == TableRimType.totals) //Handle totals
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsTotal, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.unweighted)
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsUnweighted, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.effective)
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsTotal, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.missing)
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsMissing, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.counts)
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsCount, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.statsMean)
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsStatsMean, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.statsSDV)
                            {
                                CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsStatsSDV, trColSupp.PositionInView, trct);
                            }
                            else if (trColSupp.Trt == TableRimType.response)
                            {
                                //We output responses a little differently, because there
                                //is not always response info for each data info, or they
                                //are sorted separately in Entry Data Specification View
                                if (tfNow.TrdCols.Edf != null)
                                {
                                    // Response columns expand into one worksheet column for each
                                    // normal column that is not suppressed, starting at
                                    // PositionInView. For example, with PositionInView 3,
                                    // NumNormal 4 and column 1 suppressed, columns 0, 2 and 3 are
                                    // written at worksheet columns 3, 4 and 5.
                                    colsSoFar = trColSupp.PositionInView - 1;
                                    for (int ic = 0; ic < tfNow.TrdCols.NumNormal; ic++)
                                    {
                                        //If any of the columns that are headed by 
                                        //responses need to be suppressed, we do so
                                        if (tfNow.TrdCols.Edf.Dilt ==
                                            DataInfoListType.RespRimAndMarkers)
                                        {
                                            EntryDataFiguresResponseInfo info =
                                                tfNow.TrdCols.Edf.EdfriList[ic];

                                            if (ShouldSuppressCol(ic, info))
                                            {
                                                continue;
                                            }
                                        }

                                        colsSoFar++;
                                        CellToExcel(xlRow, trRow, trColSupp, iWhere, ic, colsSoFar, trct);
                                    }
                                }
                            }
                            // Right borders are added after each column rim in view, once its
                            // cells have been written.
                            xti.Cbc.AddRightBorders(xti);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Rows already appended before the failure stay in the sheet; the rest of the
                // group is not written.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion
        #region Write the Respondent Rows

        /// <summary>
        /// Writes one worksheet row for respondent row RespRow in the given cell type. The layout
        /// matches the supplementary rows, but the first cell is a shared string chosen by cell
        /// type rather than a row-type code.
        /// </summary>
        private void RowFiguresToExcel(TableRim trRow, int RespRow, string strRowLabel,
            TableRowCellType trct)
        {
            try
            {
                // The output column restarts so the type cell lands in column 1 and the label in
                // column 2.
                colsSoFar = 0;
                //Add the row to the worksheet
                Row xlRow = OpenXMLHandling.AddNewRow(xti); 
                xti.XlSheetData.AppendChild(xlRow);

                //Left of row, two columns give type of row and row header label

                int iWhere = RespRow;
                // The shared string follows the cell type: PV for responseFirst, PH for
                // responseMiddle, MK for marker and RW for any other type.
                if (trct.Tct == TableCellType.responseFirst)
                {
                    xlRow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringPV));
                }
                else if (trct.Tct == TableCellType.responseMiddle)
                {
                    xlRow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringPH));
                }
                else if (trct.Tct == TableCellType.marker)
                {
                    xlRow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringMK));
                }
                else
                {
                    xlRow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringRW));
                }
                xti.Cbc.AddOrMergeBorder(new CellBorder(2, xti.RowsSoFar, true, false, true, false));

                Cell cel;
                // The label is written only on the first worksheet row for this respondent row;
                // the others get an empty cell so the label appears once.
                if (trct.IsFirst)
                {
                    cel = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strRowLabel);
                }
                else
                {
                    cel = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar);
                }
                // Respondent labels use the RWL style, while supplementary labels use RTL.
                cel.StyleIndex = (uint)xti.Tsi.IndexStyleRWL;
                xlRow.AppendChild(cel);

                //Now output each column
                foreach (TableRim trColSupp in tfNow.TrdCols.TrWhichToShow)
                {
                    // Column rims that are not in view are skipped entirely.
                    if (trColSupp.PositionInView >= 0)
                    {
                        if (trColSupp.Trt == TableRimType.totals) //Handle totals
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsTotal, 
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.unweighted)
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsUnweighted,
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.effective)
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsTotal, 
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.missing)
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsMissing, 
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.counts)
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsCount, 
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.statsMean)
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsStatsMean, 
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.statsSDV)
                        {
                            CellToExcel(xlRow, trRow, trColSupp, iWhere, tfNow.TrdCols.WhichIsStatsSDV, 
                                trColSupp.PositionInView, trct);
                        }
                        else if (trColSupp.Trt == TableRimType.response)
                        {
                            //We output responses a little differently, because there
                            //is not always response info for each data info, or they
                            //are sorted separately in Entry Data Specification View
                            if (tfNow.TrdCols.Edf != null)
                            {
                                // Same expansion as for supplementary rows: suppressed normal
                                // columns are skipped and take no worksheet column, so later
                                // columns shift left.
                                colsSoFar = trColSupp.PositionInView - 1;
                                for (int ic = 0; ic < tfNow.TrdCols.NumNormal; ic++)
                                {
                                    //If any of the columns that are headed by 
                                    //responses need to be suppressed, we do so
                                    if (tfNow.TrdCols.Edf.Dilt ==
                                        DataInfoListType.RespRimAndMarkers)
                                    {
                                        EntryDataFiguresResponseInfo info =
                                            tfNow.TrdCols.Edf.EdfriList[ic];

                                        if (ShouldSuppressCol(ic, info))
                                        {
                                            continue;
                                        }
                                    }

                                    colsSoFar++;
                                    CellToExcel(xlRow, trRow, trColSupp, iWhere, ic, colsSoFar, trct);
                                }
                            }
                        }
                        // Right borders are added once the cells for each column rim in view have
                        // been written.
                        xti.Cbc.AddRightBorders(xti);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure shows the message and leaves this worksheet row as far as it was
                // written.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion
        #region Write the cells to Excel

        /// <summary>
        /// Appends one value cell at worksheet column colOutput. Row and Col index tfNow's figure
        /// arrays, and the style comes from whether the row or column rim is stats, unweighted,
        /// effective or totals, together with the cell type and the significance colour.
        /// </summary>
        private void CellToExcel(Row xlRow, TableRim trRow, TableRim trCol, int Row, int Col,
            int colOutput, TableRowCellType trct)
        {
            Cell cel;

            TableCellType tct = trct.Tct;

            // Marker cells are written entirely by CellMarkerToExcel and take none of the value or
            // style logic below.
            if (tct == TableCellType.marker)
            {
                CellMarkerToExcel(xlRow, Row, Col, colOutput, trct);
                return;
            }

            bool isPercentage;
            // ShouldShowCellValue decides whether a number is written at all and, through
            // isPercentage, whether it is a percentage.
            bool showValue = ShouldShowCellValue(trRow, trCol, Row, Col, trct, out isPercentage);

            // Each of these flags is true when either the row rim or the column rim is of that
            // kind.
            bool isUnweighted = ((trRow.Trt == TableRimType.unweighted) ||
                (trCol.Trt == TableRimType.unweighted));
            bool isEffective = ((trRow.Trt == TableRimType.effective) ||
                (trCol.Trt == TableRimType.effective));
            bool isStats = ((trRow.IsStats) || (trCol.IsStats));

            bool isMean = false;
            bool isDeviation = false;
            // Mean and deviation are only looked at for stats cells and stay false otherwise.
            if (isStats)
            {
                isMean = trRow.IsMean || trCol.IsMean;
                isDeviation = trRow.IsSDV || trCol.IsSDV;
            }

            if (showValue)
            {
                // The value source is chosen in this order: vertical percentage for a
                // responseFirst row, horizontal percentage for a responseMiddle row, then
                // effective sample size, then weighted or raw counts according to TftToShow. For
                // example, a percentage cell in a responseMiddle row on an effective column writes
                // HorizontalPercentages[Row, Col].
                if (isPercentage && tct == TableCellType.responseFirst)
                {
                    cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar, 
                        tfNow.VerticalPercentages[Row, Col]);
                }
                else if (isPercentage && tct == TableCellType.responseMiddle)
                {
                    cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar, 
                        tfNow.HorizontalPercentages[Row, Col]);
                }
                else if (isEffective)
                {
                    cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar, 
                        tfNow.EffectiveSampleSize[Row, Col]);
                }
                else if (tfNow.TftToShow == TableFiguresType.weighted)
                {
                    cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar, 
                        tfNow.WeightedCounts[Row, Col]);
                }
                else
                {
                    cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar, 
                        tfNow.RawCounts[Row, Col]);
                }
            }
            else
            {
                // A hidden value still gets an empty cell, so the style and borders stay in place
                // for that column.
                cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar);
            }

            bool isTotal = ((trRow.Trt == TableRimType.totals) || 
                (trCol.Trt == TableRimType.totals));

            SigMarkerFillColour sm = SigMarkerFillColour.MarkerFillColour_None;
            // Colour is only worked out when colour spreading is on and ShouldShowSigColors allows
            // it for this pair of rims and cell type; otherwise it stays at None.
            if (tfNow.Tos.ColourSigSpread && ShouldShowSigColors(trRow, trCol, tct))
            {
                sm = SigColourToExcel(Row, Col);
            }

            // Style families are tried in this order: stats, then unweighted or effective, then
            // totals, then normal. Only the weighted stats styles and the normal styles are
            // indexed by the colour sm, so significance colour shows only in those.
            if (isStats)
            {
                if (isUnweighted)
                {
                    // A stats cell that is neither mean nor deviation keeps the style MakeCell
                    // gave it.
                    if (isMean) 
                    {
                        cel.StyleIndex = (uint)xti.Tsi.IndexStyleSTATMU[0];
                    }
                    else if (isDeviation) 
                    {
                        cel.StyleIndex = (uint)xti.Tsi.IndexStyleSTATDU[0];
                    }
                }
                else
                {
                    if (isMean) 
                    {
                        cel.StyleIndex = (uint)xti.Tsi.IndexStyleSTATM[0][(int)sm];
                    }
                    else if (isDeviation) 
                    {
                        cel.StyleIndex = (uint)xti.Tsi.IndexStyleSTATD[0][(int)sm];
                    }
                }
            }
            else if (isUnweighted || isEffective)
            {
                // Unweighted and effective cells share one set of styles, picked by percentage
                // direction or plain count.
                if (isPercentage && tct == TableCellType.responseFirst)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFPVU[0];
                }
                else if (isPercentage && tct == TableCellType.responseMiddle)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFPHU[0];
                }
                else
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFU[0];
                }
            }
            else if (isTotal)
            {
                // Totals use their own percentage and count styles, which have no colour variants.
                if (isPercentage && tct == TableCellType.responseFirst)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFPV[0];
                }
                else if (isPercentage && tct == TableCellType.responseMiddle)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFPH[0];
                }
                else if (isUnweighted)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFR[0];
                }
                else
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleBFW[0];
                }
            }
            else
            {
                // Normal cells pick a style by percentage direction or count type, then by colour,
                // so uncoloured cells use the None entry.
                if (isPercentage && tct == TableCellType.responseFirst)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleNFPV[0][(int)sm];
                }
                else if (isPercentage && tct == TableCellType.responseMiddle)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleNFPH[0][(int)sm];
                }
                else if (isUnweighted)
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleNFU[0][(int)sm];
                }
                else
                {
                    cel.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][(int)sm];
                }
            }

            // The cell is appended in call order, so callers must call this in increasing column
            // order for the row.
            xlRow.AppendChild(cel);
        }

        /// <summary>
        /// Appends one marker cell. The marker text is looked up from the marker number in
        /// IntMarkers, and a negative Col or a marker number of zero or less gives an empty cell.
        /// </summary>
        private void CellMarkerToExcel(Row xlRow, int Row, int Col, int colOutput, 
            TableRowCellType trct)
        {
            Cell cel;

            string strMarker = "";
            if ((Col >= 0) && (tfNow.IntMarkers[Row, Col] > 0))
            {
                // The positive marker number is itself the index into StrAllMarkers.
                strMarker = tfNow.StrAllMarkers[tfNow.IntMarkers[Row, Col]];
            }
            cel = OpenXMLHandling.MakeCell(colOutput, xti.RowsSoFar, strMarker);

            SigMarkerFillColour sm = SigMarkerFillColour.MarkerFillColour_None;
            // Marker cells are coloured only when the marker row is the sole worksheet row of its
            // group, that is, both first and last, and the column is real.
            if (trct.IsFirst && trct.IsLast && Col >= 0)
            {
                sm = SigColourToExcel(Row, Col);
            }

            // IndexStyleMK is indexed by the colour, so a cell with no colour takes the None
            // entry.
            cel.StyleIndex = (uint)xti.Tsi.IndexStyleMK[(int)sm];
            xlRow.AppendChild(cel);
        }

        /// <summary>
        /// Maps the significance test value at [Row, Col] to a fill colour. The sign gives the
        /// direction, with negative values giving the _Under colours and positive values the _Over
        /// colours, while the size is compared with three levels read from the format settings.
        /// </summary>
        private SigMarkerFillColour SigColourToExcel(int Row, int Col)
        {
            SigMarkerFillColour sm = SigMarkerFillColour.MarkerFillColour_None;

            // A value of exactly zero matches neither branch below, so it returns None and leaves
            // both flags untouched.
            double dExcelValue = tfNow.StatsTotalTestValues[Row, Col];
            double dLevelSig = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.fiStatsSigLevel,
                tfNow.Tos.fsl);
            double dLevelBlue = HandleFormats.GetSigValueAsDouble(pdp.FiArray,
                FormatID.fiStatsSigBlue, tfNow.Tos.fsl);
            double dLevelRed = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.fiStatsSigRed,
                tfNow.Tos.fsl);
            // dMin is the lowest of the three levels as worked out by the options object, and it
            // is the threshold a value must reach to be coloured at all.
            double dMin = tfNow.Tos.GetLowestSigLevel(dLevelSig, dLevelBlue, dLevelRed);

            // Negative values are mirrored to positive so the same thresholds apply in both
            // directions. For example, with levels sig 1.96, blue 2.58 and red 3.29, a value of
            // -2.7 becomes 2.7, passes dMin and blue but not red, and gives Yellow_Under.
            if (dExcelValue < 0.0)
            {
                dExcelValue = -dExcelValue;
                // checkedSigRest records that a non-zero test value was examined, and
                // showedSigRest records that one reached the lowest level and got a colour.
                checkedSigRest = true;
                if (dMin > 0f && dExcelValue >= dMin)
                {
                    showedSigRest = true;
                    // A level of zero or less is skipped, so a value that reaches dMin but passes
                    // neither the red nor the blue check falls through to the last colour.
                    if (dLevelRed > 0f && dExcelValue >= dLevelRed)
                    {
                        sm = SigMarkerFillColour.MarkerFillColour_Blue_Under;
                    }
                    else if (dLevelBlue > 0f && dExcelValue >= dLevelBlue)
                    {
                        sm = SigMarkerFillColour.MarkerFillColour_Yellow_Under;
                    }
                    else
                    {
                        sm = SigMarkerFillColour.MarkerFillColour_Red_Under;
                    }
                }
            }
            else if (dExcelValue > 0.0)
            {
                checkedSigRest = true;
                // Positive values follow the same thresholds as negative ones but return the _Over
                // colours; if dMin is zero or less, nothing is coloured.
                if (dMin > 0f && dExcelValue >= dMin)
                {
                    showedSigRest = true;
                    if (dLevelRed > 0f && dExcelValue >= dLevelRed)
                    {
                        sm = SigMarkerFillColour.MarkerFillColour_Blue_Over;
                    }
                    else if (dLevelBlue > 0f && dExcelValue >= dLevelBlue)
                    {
                        sm = SigMarkerFillColour.MarkerFillColour_Yellow_Over;
                    }
                    else
                    {
                        sm = SigMarkerFillColour.MarkerFillColour_Red_Over;
                    }
                }
            }

            return sm;
        }

        #endregion
    }
}
