/*
 * Builds the column-heading rows and the data rows of a worksheet from the current table
 * definition, appending OpenXML Row and Cell elements to xti.XlSheetData and recording borders in
 * xti.Cbc and xti.RightBorders. ColumnLabelHeadersToExcel writes the optional "over" and "header"
 * grouping rows, ColumnLabelsToExcel writes the label row and an optional identifier row, and
 * RowsToExcel writes one block per shown row rim. All three share the colsSoFar field as a running
 * 1-based column cursor and rely on xti.RowsSoFar being advanced by AddNewRow. Within each method,
 * cells are appended to a row strictly left to right. Any exception stops the method, is shown in
 * a message box, and leaves the rows already appended in the sheet.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : System.Windows.Window
    {
        /// <summary>
        /// Writes up to two grouping rows above the column labels for each Normal column rim whose
        /// data is an EntryDataFiguresResponseInfoList. Runs of adjacent columns sharing the same
        /// TextForOver (or TextForHeader) get one text cell merged across the run. If neither row
        /// is written, only the left and right edges of the normal column block are recorded in
        /// xti.RightBorders.
        /// </summary>
        private void ColumnLabelHeadersToExcel()
        {
            // colsSoFar is a class field shared with the other export methods, so it is cleared
            // before any cell is placed.
            colsSoFar = 0;
            try
            {
                Row rowNow;
                Cell cellNow;
                // Each shown column rim is handled on its own; a rim with a negative
                // PositionInView is not placed in the view and is skipped.
                foreach (Portable.Library.TableRim trow in tfNow.TrdCols.TrWhichToShow)
                {
                    if (trow.PositionInView >= 0)
                    {
                        if (trow.Trt == Portable.Library.TableRimType.Normal)
                        {
                            // These flags decide the fallback at the end of the rim: the
                            // block-edge right borders are added only when no grouping row was
                            // produced for this rim.
                            bool oversWritten = false;
                            bool headersWritten = false;
                            if (tfNow.TrdCols.Edf != null)
                            {
                                // Over and header rows exist only for response-info lists; every
                                // other list type goes straight to the fallback right borders.
                                if (tfNow.TrdCols.Edf.Dilt == Portable.Library.DataInfoListType.EntryDataFiguresResponseInfoList)
                                {
                                    //lock up Overs and the column span they represent
                                    //Check first that at least 1 of the columns has Overs
                                    bool contYes = false;
                                    Portable.Library.EntryDataFiguresResponseInfo iedfriNow;
                                    // Pre-scan that avoids emitting an empty over row: the row is
                                    // written only if at least one non-suppressed column has a
                                    // TextForOver above zero. The loop covers NumNormal entries of
                                    // EdfriList, so that list must hold at least NumNormal items.
                                    for (int colNum = 0; colNum < tfNow.TrdCols.NumNormal; colNum++)
                                    {
                                        iedfriNow = tfNow.TrdCols.Edf.EdfriList[colNum];
                                        if (!ShouldSuppressCol(colNum, iedfriNow))
                                        {
                                            if (iedfriNow.TextForOver > 0)
                                            {
                                                contYes = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (contYes)
                                    {
                                        oversWritten = true;
                                        // AddNewRow is relied on to advance xti.RowsSoFar, which
                                        // is why every cell below uses xti.RowsSoFar as its row
                                        // reference.
                                        rowNow = Library.OpenXMLHandling.AddNewRow(xti);
                                        xti.XlSheetData.AppendChild(rowNow);
                                        colsSoFar = 0;
                                        // Column 1 holds the shared string at SharedStringCI,
                                        // column 2 is left empty, and empty cells then pad up to
                                        // the column just before the rim's first cell.
                                        rowNow.AppendChild(Library.OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCI));
                                        Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                                        // Worked example: with PositionInView 5 the loop adds
                                        // empty cells at columns 3 and 4, leaving colsSoFar at 4,
                                        // so the first over cell lands at column 5. With
                                        // PositionInView 2 or less the loop does not run and
                                        // colsSoFar stays at 2.
                                        while (colsSoFar < trow.PositionInView - 1)
                                        {
                                            Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                                        }
                                        // The border is attached to the last padding cell, at
                                        // column PositionInView - 1.
                                        xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, false, true, false));
                                        //Place any overs
                                        int curListTextPosOver = 0;
                                        // curListTextPosOver is the TextForOver of the group now
                                        // open (0 means none yet), and idxRowOver is the column of
                                        // that group's text cell.
                                        int idxRowOver = -1;
                                        for (int colNum = 0; colNum < tfNow.TrdCols.NumNormal; colNum++)
                                        {
                                            iedfriNow = tfNow.TrdCols.Edf.EdfriList[colNum];
                                            if (!ShouldSuppressCol(colNum, iedfriNow))
                                            {
                                                // A new group starts only when TextForOver is
                                                // positive and differs from the open group. A repeat
                                                // of the same value extends the group, while a value
                                                // that returns after a different one starts a fresh
                                                // group.
                                                if (iedfriNow.TextForOver > 0 && iedfriNow.TextForOver != curListTextPosOver)
                                                {
                                                    // Closes the previous group by merging from its text
                                                    // cell to the last cell written so far. A one-cell
                                                    // group is not merged because mergeEndCol equals
                                                    // idxRowOver.
                                                    if (curListTextPosOver > 0)
                                                    {
                                                        int mergeEndCol = colsSoFar;
                                                        if (mergeEndCol > idxRowOver)
                                                        {
                                                            Library.OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, idxRowOver, xti.RowsSoFar, mergeEndCol);
                                                        }
                                                    }
                                                    curListTextPosOver = iedfriNow.TextForOver;
                                                    // TextForOver is used as an index into StrAllTexts,
                                                    // so each positive value must be a valid index
                                                    // there.
                                                    cellNow = Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdCols.Edf.StrAllTexts[curListTextPosOver]);
                                                    cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleCI;
                                                    rowNow.AppendChild(cellNow);
                                                    idxRowOver = colsSoFar;
                                                    xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, true, true, false, true));
                                                }
                                                else
                                                {
                                                    // Columns with TextForOver 0, and columns that
                                                    // continue the open group, get an empty cell. That
                                                    // cell falls inside the next merge range. Example:
                                                    // overs 3,3,0,5 at columns 5 to 8 merge 5..7 under
                                                    // text 3, and column 8 stays a single cell for text
                                                    // 5. Zero columns before the first group are never
                                                    // merged.
                                                    Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                                                    xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, true, false, true));
                                                }
                                            }
                                        }
                                        // The last open group has no following change to close it,
                                        // so it is merged here up to the final column written.
                                        if (curListTextPosOver > 0)
                                        {
                                            int mergeEndCol = colsSoFar;
                                            if (mergeEndCol > idxRowOver)
                                            {
                                                Library.OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, idxRowOver, xti.RowsSoFar, mergeEndCol);
                                            }
                                        }
                                        // The border goes on the last cell of the over row,
                                        // whatever that cell held.
                                        xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, true, true, true));
                                    }
                                    //Now lock up column headers
                                    contYes = false;
                                    // The header row repeats the over-row procedure with
                                    // TextForHeader. Its only additions are that it also records
                                    // column positions in xti.RightBorders.
                                    for (int colNum = 0; colNum < tfNow.TrdCols.NumNormal; colNum++)
                                    {
                                        iedfriNow = tfNow.TrdCols.Edf.EdfriList[colNum];
                                        if (!ShouldSuppressCol(colNum, iedfriNow))
                                        {
                                            if (iedfriNow.TextForHeader > 0)
                                            {
                                                contYes = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (contYes)
                                    {
                                        // Reached only when at least one shown column has a
                                        // positive TextForHeader; the result suppresses the
                                        // fallback borders even when no over row was written.
                                        headersWritten = true;
                                        rowNow = Library.OpenXMLHandling.AddNewRow(xti);
                                        xti.XlSheetData.AppendChild(rowNow);
                                        colsSoFar = 0;
                                        rowNow.AppendChild(Library.OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCH));
                                        Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                                        while (colsSoFar < trow.PositionInView - 1)
                                        {
                                            Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                                        }
                                        xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, false, true, false));
                                        // Marks the edge just left of the normal column block.
                                        xti.RightBorders.Add(colsSoFar);
                                        //Place any headers
                                        int curListTextPosHead = 0;
                                        int idxRowHead = -1;
                                        for (int colNum = 0; colNum < tfNow.TrdCols.NumNormal; colNum++)
                                        {
                                            iedfriNow = tfNow.TrdCols.Edf.EdfriList[colNum];
                                            if (!ShouldSuppressCol(colNum, iedfriNow))
                                            {
                                                if (iedfriNow.TextForHeader > 0 && iedfriNow.TextForHeader != curListTextPosHead)
                                                {
                                                    if (curListTextPosHead > 0)
                                                    {
                                                        int mergeEndCol = colsSoFar;
                                                        if (mergeEndCol > idxRowHead)
                                                        {
                                                            Library.OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, idxRowHead, xti.RowsSoFar, mergeEndCol);
                                                        }
                                                    }
                                                    curListTextPosHead = iedfriNow.TextForHeader;
                                                    cellNow = Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdCols.Edf.StrAllTexts[curListTextPosHead]);
                                                    cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleCI;
                                                    rowNow.AppendChild(cellNow);
                                                    idxRowHead = colsSoFar;
                                                    xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, true, true, false, true));
                                                    // Records the column just before each new header
                                                    // group, so a right border separates adjacent
                                                    // groups. The first group adds the same padding
                                                    // column already added at the padding step.
                                                    xti.RightBorders.Add(idxRowHead - 1);
                                                }
                                                else
                                                {
                                                    Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                                                    xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, true, false, true));
                                                }
                                            }
                                        }
                                        if (curListTextPosHead > 0)
                                        {
                                            int mergeEndCol = colsSoFar;
                                            if (mergeEndCol > idxRowHead)
                                            {
                                                Library.OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, idxRowHead, xti.RowsSoFar, mergeEndCol);
                                            }
                                        }
                                        // Marks the right edge of the last column written in the
                                        // header row.
                                        xti.RightBorders.Add(colsSoFar);
                                        xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, true, true, true));
                                    }
                                }
                            }
                            // With no grouping rows, the block edges come straight from the rim:
                            // for PositionInView 5 and NumNormalToShow 3, columns 4 and 7 are
                            // recorded.
                            if (!oversWritten && !headersWritten)
                            {
                                xti.RightBorders.Add(trow.PositionInView - 1);
                                xti.RightBorders.Add(trow.PositionInView + tfNow.TrdCols.NumNormalToShow - 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any step, such as an index past the end of EdfriList or StrAllTexts,
                // end the whole export of these rows and are only reported to the user.
                System.Windows.MessageBox.Show(ex.Message, Portable.Library.AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the column label row and, when the figures list has identifiers, a second row
        /// holding each column's identifier text. Normal rims expand into one cell per
        /// non-suppressed column, while each other rim type gives a single cell at its
        /// PositionInView.
        /// </summary>
        private void ColumnLabelsToExcel()
        {
            colsSoFar = 0;
            try
            {
                Row rowNow;
                Cell cellNow;
                // isLast is true when no identifier row will follow, either because there is no
                // figures list or because it has no identifiers. It is passed as the last border
                // flag of every label cell.
                bool isLast = tfNow.TrdCols.Edf == null || !tfNow.TrdCols.Edf.HasIdentifiers;
                rowNow = Library.OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(rowNow);
                colsSoFar = 0;
                // Column 1 holds the shared string at SharedStringCL, and column 2 is an empty
                // cell that gets the same border as the padding cell in the grouping rows.
                rowNow.AppendChild(Library.OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCL));
                Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, false, true, false));
                // Rims are taken in TrWhichToShow order, and their cells are appended in that
                // order. Their positions must therefore increase for the row's cells to stay left
                // to right.
                foreach (Portable.Library.TableRim trow in tfNow.TrdCols.TrWhichToShow)
                {
                    if (trow.PositionInView >= 0)
                    {
                        if (trow.Trt == Portable.Library.TableRimType.Normal)
                        {
                            if (tfNow.TrdCols.Edf != null)
                            {
                                // The cursor jumps to the rim's position; no padding cells are
                                // added here, unlike in the grouping rows. The first label lands
                                // at PositionInView, for example at column 5 when PositionInView
                                // is 5.
                                colsSoFar = trow.PositionInView - 1;
                                for (int cInN = 0; cInN < tfNow.TrdCols.NumNormal; cInN++)
                                {
                                    // Suppression is checked only for response-info lists; other
                                    // list types write a label for every one of the NumNormal
                                    // columns.
                                    if (tfNow.TrdCols.Edf.Dilt == Portable.Library.DataInfoListType.EntryDataFiguresResponseInfoList)
                                    {
                                        Portable.Library.EntryDataFiguresResponseInfo iedfriNow = tfNow.TrdCols.Edf.EdfriList[cInN];
                                        if (ShouldSuppressCol(cInN, iedfriNow)) continue;
                                    }
                                    // GetNormalLabel gives the label for column cInN, and each
                                    // label occupies one column, advancing colsSoFar by one.
                                    string strWrite = GetNormalLabel(tfNow.TrdCols, cInN, false);
                                    cellNow = Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strWrite);
                                    cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleCL;
                                    rowNow.AppendChild(cellNow);
                                    xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, true, false, isLast));
                                }
                            }
                        }
                        else
                        {
                            // A non-Normal rim, for example a total-style rim, is placed directly
                            // at its own PositionInView using its own label and does not move
                            // colsSoFar.
                            cellNow = Library.OpenXMLHandling.MakeCell(trow.PositionInView, xti.RowsSoFar, trow.GetLabel());
                            cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleCL;
                            rowNow.AppendChild(cellNow);
                            xti.Cbc.AddOrMergeBorder(new Library.CellBorder(trow.PositionInView, xti.RowsSoFar, false, true, false, isLast));
                        }
                    }
                }
                // Applies the right borders gathered in xti.RightBorders, including those added by
                // ColumnLabelHeadersToExcel, to the label row just written.
                xti.Cbc.AddRightBorders(xti);
                if (tfNow.TrdCols.Edf != null)
                {
                    // The identifier row is written only when the figures list reports
                    // identifiers, which matches isLast being false above.
                    if (tfNow.TrdCols.Edf.HasIdentifiers)
                    {
                        rowNow = Library.OpenXMLHandling.AddNewRow(xti);
                        xti.XlSheetData.AppendChild(rowNow);
                        colsSoFar = 0;
                        rowNow.AppendChild(Library.OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCL));
                        Library.OpenXMLHandling.AddEmptyCell(rowNow, ++colsSoFar, xti.RowsSoFar);
                        xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, false, true, false));
                        foreach (Portable.Library.TableRim trow in tfNow.TrdCols.TrWhichToShow)
                        {
                            if (trow.PositionInView >= 0)
                            {
                                if (trow.Trt == Portable.Library.TableRimType.Normal)
                                {
                                    if (tfNow.TrdCols.Edf != null)
                                    {
                                        colsSoFar = trow.PositionInView - 1;
                                        for (int cInN = 0; cInN < tfNow.TrdCols.NumNormal; cInN++)
                                        {
                                            Portable.Library.EntryDataFiguresResponseInfo iedfriNow = tfNow.TrdCols.Edf.EdfriList[cInN];
                                            if (!ShouldSuppressCol(cInN, iedfriNow))
                                            {
                                                // Identifier text is built from up to two parts. A
                                                // non-blank StrColPlus becomes "+X+" followed by a
                                                // newline, and a ColIdentifier other than a space is
                                                // appended in parentheses. StrColPlus "A" with
                                                // identifier 'b' gives "+A+", a newline, then "(b)",
                                                // while neither part present leaves the cell with an
                                                // empty string.
                                                string strColId = "";
                                                if (!string.IsNullOrWhiteSpace(iedfriNow.Response.StrColPlus))
                                                {
                                                    strColId = "+" + iedfriNow.Response.StrColPlus + "+" + Environment.NewLine;
                                                }
                                                char cid = iedfriNow.Response.ColIdentifier;
                                                // A space character means the column has no
                                                // identifier.
                                                if (cid != ' ')
                                                {
                                                    strColId += "(" + cid + ")";
                                                }
                                                cellNow = Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strColId);
                                                cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleCM;
                                                rowNow.AppendChild(cellNow);
                                                xti.Cbc.AddOrMergeBorder(new Library.CellBorder(colsSoFar, xti.RowsSoFar, false, false, false, true));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-Normal rims get a cell with no text here, styled like
                                    // the identifier cells so the row's borders stay continuous.
                                    cellNow = Library.OpenXMLHandling.MakeCell(trow.PositionInView, xti.RowsSoFar);
                                    cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleCM;
                                    rowNow.AppendChild(cellNow);
                                    xti.Cbc.AddOrMergeBorder(new Library.CellBorder(trow.PositionInView, xti.RowsSoFar, false, false, false, true));
                                }
                            }
                        }
                        // Right borders are applied again so the identifier row has the same
                        // column separations as the label row.
                        xti.Cbc.AddRightBorders(xti);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Portable.Library.AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the body of the table, one block per shown row rim. Non-Normal rims are delegated
        /// to SpecialRowFiguresToExcel. Normal rims write one or more sheet rows per value of the
        /// row figures list, in a way that depends on the list type, with table top and bottom
        /// borders drawn across columns 2 to colsInSheet.
        /// </summary>
        private void RowsToExcel()
        {
            try
            {
                // Sets a border on column 2 of the row that the next AddNewRow call will create,
                // before any body row exists.
                xti.Cbc.AddOrMergeBorder(new Library.CellBorder(2, xti.RowsSoFar + 1, false, true, false, false));
                Row rowNow;
                Cell cellNow;
                foreach (Portable.Library.TableRim trow in tfNow.TrdRows.TrWhichToShow)
                {
                    if (trow.PositionInView >= 0)
                    {
                        // Each non-Normal row rim is handled entirely by SpecialRowFiguresToExcel,
                        // which also decides its rows and borders.
                        if (trow.Trt != Portable.Library.TableRimType.Normal)
                        {
                            SpecialRowFiguresToExcel(trow);
                        }
                        else
                        {
                            // The bottom border goes on the row written last before this rim's
                            // block, closing off whatever came before it.
                            xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                            // rwToShow lists the kinds of figure rows each value gets, and each
                            // kind becomes one RowFiguresToExcel call.
                            List<Portable.Library.TableRowCellType> rwToShow = SetRowTypesToShow(trow);
                            if (tfNow.TrdRows.Edf != null)
                            {
                                if (tfNow.TrdRows.Edf.Dilt == Portable.Library.DataInfoListType.EntryDataFiguresResponseInfoList)
                                {
                                    // The over and header trackers start at 0, so a response whose
                                    // TextForOver or TextForHeader is 0 does not open a label row
                                    // until a different value appears. isFirstNormal records that
                                    // a label row was just written and that the next figures row
                                    // still needs a top border.
                                    int curListTextPosOver = 0;
                                    int curListTextPosHead = 0;
                                    bool isFirstNormal = false;
                                    // The loop is bounded by ResponsesToShow.Count but reads
                                    // EdfriList, so EdfriList must hold at least that many
                                    // entries.
                                    for (int rInN = 0; rInN < tfNow.TrdRows.Edf.ResponsesToShow.Count; rInN++)
                                    {
                                        Portable.Library.EntryDataFiguresResponseInfo iedfriNow = tfNow.TrdRows.Edf.EdfriList[rInN];
                                        if (!ShouldSuppressRow(rInN, iedfriNow))
                                        {
                                            // Any change starts a new over row, including a change
                                            // back to 0. In that case the row shows
                                            // StrAllTexts[0].
                                            if (iedfriNow.TextForOver != curListTextPosOver)
                                            {
                                                curListTextPosOver = iedfriNow.TextForOver;
                                                colsSoFar = 0;
                                                rowNow = Library.OpenXMLHandling.AddNewRow(xti);
                                                xti.XlSheetData.AppendChild(rowNow);
                                                // Column 1 holds the shared string at
                                                // SharedStringRI, and column 2 holds the over text
                                                // itself.
                                                rowNow.AppendChild(Library.OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringRI));
                                                xti.Cbc.AddOrMergeBorder(new Library.CellBorder(2, xti.RowsSoFar, true, false, true, false));
                                                cellNow = Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdRows.Edf.StrAllTexts[curListTextPosOver]);
                                                cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleRI;
                                                rowNow.AppendChild(cellNow);
                                                // A top border is drawn only on the first label row
                                                // of a run. If the header row follows straight after
                                                // the over row, the flag is already set and the
                                                // header row gets no second border.
                                                if (!isFirstNormal)
                                                {
                                                    xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                                                    isFirstNormal = true;
                                                }
                                            }
                                            // Header changes are checked after over changes, so
                                            // when both change on the same response the over row
                                            // is written above the header row.
                                            if (iedfriNow.TextForHeader != curListTextPosHead)
                                            {
                                                curListTextPosHead = iedfriNow.TextForHeader;
                                                colsSoFar = 0;
                                                rowNow = Library.OpenXMLHandling.AddNewRow(xti);
                                                xti.XlSheetData.AppendChild(rowNow);
                                                // Unlike the over row, column 1 here is the literal
                                                // text "RH" written as an ordinary cell rather than
                                                // a shared string.
                                                rowNow.AppendChild(Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, "RH"));
                                                xti.Cbc.AddOrMergeBorder(new Library.CellBorder(2, xti.RowsSoFar, true, false, true, false));
                                                cellNow = Library.OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdRows.Edf.StrAllTexts[curListTextPosHead]);
                                                cellNow.StyleIndex = (uint)xti.Tsi.IndexStyleRI;
                                                rowNow.AppendChild(cellNow);
                                                if (!isFirstNormal)
                                                {
                                                    xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                                                    isFirstNormal = true;
                                                }
                                            }
                                            // The row label for response rInN is looked up once
                                            // and reused for every figure-row kind written below.
                                            string strToWrite = GetNormalLabel(tfNow.TrdRows, rInN, false);
                                            // AddMarkerTypesToShow may extend rwToShow for this
                                            // response; only the response-info branch uses it,
                                            // while the other list types pass rwToShow unchanged.
                                            foreach (Portable.Library.TableRowCellType trowNow in AddMarkerTypesToShow(true, rwToShow, rInN))
                                            {
                                                RowFiguresToExcel(trow, rInN, strToWrite, trowNow);
                                                // After the first figures row following a label row,
                                                // a second top border is drawn at xti.RowsSoFar as
                                                // it stands after the call. The flag is then cleared
                                                // so later figures rows of the same group get no
                                                // border. Every later label row sets the flag again.
                                                if (isFirstNormal)
                                                {
                                                    xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                                                    isFirstNormal = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == Portable.Library.DataInfoListType.LongValueList)
                                {
                                    // For long-value lists every value is written with no
                                    // suppression check, using its default ToString text, which
                                    // follows the current culture.
                                    for (int rInN = 0; rInN < tfNow.TrdRows.Edf.LongValues.Count; rInN++)
                                    {
                                        string strToWrite = tfNow.TrdRows.Edf.LongValues[rInN].ToString();
                                        foreach (Portable.Library.TableRowCellType trowNow in rwToShow)
                                        {
                                            RowFiguresToExcel(trow, rInN, strToWrite, trowNow);
                                        }
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == Portable.Library.DataInfoListType.DoubleValueList)
                                {
                                    for (int rInN = 0; rInN < tfNow.TrdRows.Edf.DoubleValues.Count; rInN++)
                                    {
                                        // The entry is cast to QueVarEntry on each pass. If it is
                                        // another type, the cast throws, which ends the method
                                        // through the catch below.
                                        Portable.Library.QueVarEntry qveNow = (Portable.Library.QueVarEntry)tfNow.TrdRows.Edf.Entry;
                                        // FormatForDisplay is used as a standard .NET numeric
                                        // format string for the value.
                                        string strToWrite = tfNow.TrdRows.Edf.DoubleValues[rInN].ToString(qveNow.FormatForDisplay);
                                        foreach (Portable.Library.TableRowCellType trowNow in rwToShow)
                                        {
                                            RowFiguresToExcel(trow, rInN, strToWrite, trowNow);
                                        }
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == Portable.Library.DataInfoListType.StringInfoList)
                                {
                                    for (int rInN = 0; rInN < tfNow.TrdRows.Edf.StrValues.Count; rInN++)
                                    {
                                        string strToWrite = tfNow.TrdRows.Edf.StrValues[rInN];
                                        foreach (Portable.Library.TableRowCellType trowNow in rwToShow)
                                        {
                                            RowFiguresToExcel(trow, rInN, strToWrite, trowNow);
                                        }
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == Portable.Library.DataInfoListType.DateTimeValueList)
                                {
                                    for (int rInN = 0; rInN < tfNow.TrdRows.Edf.DtValues.Count; rInN++)
                                    {
                                        // Values of any answer type other than date or time are
                                        // written as the INF_Entry_Unknown text.
                                        string strToWrite = Portable.Library.AllTexts.INF_Entry_Unknown;
                                        // A date answer shows only the short date and a time
                                        // answer only the short time, both in the current culture.
                                        if (tfNow.TrdRows.Edf.Entry.AnswerType == Portable.Library.AnswerType.CompanionDate)
                                        {
                                            strToWrite = tfNow.TrdRows.Edf.DtValues[rInN].ToShortDateString();
                                        }
                                        else if (tfNow.TrdRows.Edf.Entry.AnswerType == Portable.Library.AnswerType.CompanionTime)
                                        {
                                            strToWrite = tfNow.TrdRows.Edf.DtValues[rInN].ToShortTimeString();
                                        }

                                        foreach (Portable.Library.TableRowCellType trowNow in rwToShow)
                                        {
                                            RowFiguresToExcel(trow, rInN, strToWrite, trowNow);
                                        }
                                    }
                                }
                                // The final bottom border goes on the last row written for this
                                // rim. When the rim had no figures list, this falls on the same
                                // row as the bottom border at the start of the block.
                                xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the column methods, a failure ends the whole row export and leaves the
                // rows written so far in the sheet.
                System.Windows.MessageBox.Show(ex.Message, Portable.Library.AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

    } // end of class WpfDataDrill
} // end of namespace VeldaTro.Britenix.Program
