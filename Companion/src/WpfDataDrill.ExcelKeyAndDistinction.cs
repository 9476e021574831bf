/*
 * Builds Open XML spreadsheet output for the drill window: a significance key appended below a
 * table, and a "distinction" sheet that compares sample A with sample B. The methods share window
 * state rather than passing it: xti holds the document, current sheet data, current row, styles
 * and borders, while colsSoFar, colsInSheet and tablesSaved track columns and sheets.
 * DistinctionToExcel drives the sheet path. It creates or reuses the workbook, adds a sheet,
 * writes title rows, then the header row, then data rows, and only then adds the bottom border,
 * writes the borders and saves. The headers must come before the bottom border because they set
 * colsInSheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : Window
    {
        /// <summary>
        /// Appends up to two key blocks to the current xti sheet. Each block opens with a row whose
        /// first cell is the BL shared string, then a row that starts with the FT shared string and
        /// carries the key text. Nothing is written unless key display is enabled and the lowest
        /// significance level is above zero.
        /// </summary>
        void ShowKeyToExcel()
        {
            if (!HandleFormats.GetFormatValueBoolean(pdp.FiArray, FormatID.KeyShowEnabled, tfNow.Tos.fsl))
            {
                return;
            }
            colsSoFar = 0;
            Row xlRow;
            Cell xlCell;
            double sigHigh = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.KeyPercHigh, tfNow.Tos.fsl);
            double sigMed = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.KeyPercMid, tfNow.Tos.fsl);
            double sigLow = HandleFormats.GetSigValueAsDouble(pdp.FiArray, FormatID.KeyPercLow, tfNow.Tos.fsl);
            // Both blocks below test sigNoRest > 0, so a zero here means no key rows at all,
            // whatever checkedSigRest or needsSigMarkers say.
            double sigNoRest = tfNow.Tos.GetLowestSigLevel(sigHigh, sigMed, sigLow);
            if (sigNoRest > 0 && checkedSigRest)
            {
                xlRow = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(xlRow);
                xlRow.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringBL));
                xlRow = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(xlRow);
                xlRow.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringFT));
                // Column 1 already holds the FT shared string, so the count restarts at 1 and the
                // next ++colsSoFar lands in column 2.
                colsSoFar = 1;
                // When showedSigRest is set, two rows are written: thresholds styled as "lower"
                // followed by INF_Sig_Lower, then the same thresholds styled as "higher" followed
                // by INF_Sig_Higher. Otherwise a single sentence quotes sigNoRest.
                if (showedSigRest)
                {
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    // A threshold is written only when strictly between 0 and 100, and skipped
                    // ones leave no gap. With sigHigh=5, sigMed=0 and sigLow=2.5, the cells are
                    // column 4 "5%", column 5 "2.5%" and the text in column 6. The "0.#" format
                    // drops a trailing ".0".
                    if (sigHigh > 0 && sigHigh < 100)
                    {
                        xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sigHigh.ToString("0.#") + "%");
                        // In the lower row, high, medium and low use IndexStyleNFW[0][2], [0][1]
                        // and [0][0]. In the higher row below they use [0][4], [0][5] and [0][6].
                        xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][2];
                        xlRow.AppendChild(xlCell);
                    }
                    if (sigMed > 0 && sigMed < 100)
                    {
                        xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sigMed.ToString("0.#") + "%");
                        xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][1];
                        xlRow.AppendChild(xlCell);
                    }
                    if (sigLow > 0 && sigLow < 100)
                    {
                        xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sigLow.ToString("0.#") + "%");
                        xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][0];
                        xlRow.AppendChild(xlCell);
                    }
                    xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, AllTexts.INF_Sig_Lower);
                    xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleFT;
                    xlRow.AppendChild(xlCell);
                    // The second row starts over at column 1 with its own FT shared-string cell,
                    // so the threshold columns line up with the row above.
                    xlRow = OpenXMLHandling.AddNewRow(xti);
                    xti.XlSheetData.AppendChild(xlRow);
                    xlRow.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringFT));
                    colsSoFar = 1;
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    if (sigHigh > 0 && sigHigh < 100)
                    {
                        xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sigHigh.ToString("0.#") + "%");
                        xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][4];
                        xlRow.AppendChild(xlCell);
                    }
                    if (sigMed > 0 && sigMed < 100)
                    {
                        xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sigMed.ToString("0.#") + "%");
                        xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][5];
                        xlRow.AppendChild(xlCell);
                    }
                    if (sigLow > 0 && sigLow < 100)
                    {
                        xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sigLow.ToString("0.#") + "%");
                        xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleNFW[0][6];
                        xlRow.AppendChild(xlCell);
                    }
                    xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, AllTexts.INF_Sig_Higher);
                    xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleFT;
                    xlRow.AppendChild(xlCell);
                }
                else
                {
                    // Column 2 is left empty, so the single explanatory text sits in column 3 like
                    // the key texts above.
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, AllTexts.INF_SigLevel_NoRest + " " + sigNoRest.ToString("0.#") + "%");
                    xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleFT;
                    xlRow.AppendChild(xlCell);
                }
            }
            // This block describes significance markers in one text cell built with the
            // StringBuilder.
            if (sigNoRest > 0 && needsSigMarkers)
            {
                xlRow = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(xlRow);
                xlRow.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringBL));
                xlRow = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(xlRow);
                xlRow.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringFT));
                colsSoFar = 1;
                StringBuilder sb = new StringBuilder();
                // Without showedSigMarker the cell only states that no markers were shown below
                // the sigNoRest level.
                if (showedSigMarker)
                {
                    if (sigHigh > 0 && sigHigh < 100)
                    {
                        sb.Append(sigHigh.ToString("0.#") + "% " + AllTexts.INF_Sig_Marker);
                    }
                    if (sigMed > 0 && sigMed < 100)
                    {
                        // The medium level is listed only when the data has no upper identifiers
                        // or sigHigh is zero. For example, with HasUpperIdentifiers true,
                        // sigHigh=1 and sigMed=5, the medium level is left out. With upper
                        // identifiers it is worded as a marker, otherwise as "upper".
                        if (!tfNow.TrdCols.Edf.HasUpperIdentifiers || sigHigh == 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }
                            if (tfNow.TrdCols.Edf.HasUpperIdentifiers)
                            {
                                sb.Append(sigMed.ToString("0.#") + "% " + AllTexts.INF_Sig_Marker);
                            }
                            else
                            {
                                sb.Append(sigMed.ToString("0.#") + "% " + AllTexts.INF_Sig_Upper);
                            }
                        }
                    }
                    // The low level is listed whenever it lies in range, with a comma separator
                    // only when something was already appended.
                    if (sigLow > 0 && sigLow < 100)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(sigLow.ToString("0.#") + "% " + AllTexts.INF_Sig_Plus);
                    }
                    // The closing sentence is appended in this branch whether or not any threshold
                    // qualified.
                    sb.Append(". " + AllTexts.INF_Sig_HigherMarker);
                }
                else
                {
                    sb.Append(AllTexts.INF_SigLevel_NoMarker + " " + sigNoRest.ToString("0.#") + "%");
                }
                // As in the key rows, column 2 stays empty and the whole text goes into column 3.
                OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, sb.ToString());
                xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleFT;
                xlRow.AppendChild(xlCell);
            }
        }

        /// <summary>
        /// Exports one distinction table as a new sheet, showing a wait cursor meanwhile. Any
        /// exception is shown in a message box and not rethrown. The cursor is restored and
        /// PostDistinctionFigures runs whether or not the export succeeded.
        /// </summary>
        void DistinctionToExcel()
        {
            Cursor nowCursor = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                // The counter is raised before the sheet is made because the sheet name embeds it,
                // so the first export is named INF_Distinction_SheetName + "1".
                tablesSaved += 1;
                xti.XlSheetPart = MakeDistinctionExcelSheet();
                xti.XlWorksheet = xti.XlSheetPart.Worksheet;
                // Every later row append goes into this SheetData, so it must be reassigned for
                // each new sheet.
                xti.XlSheetData = xti.XlWorksheet.GetFirstChild<SheetData>();
                // The border collection and right-border list are recreated per sheet so that
                // borders from a previous sheet are not written again.
                xti.Cbc = new CellBorderCollection();
                xti.RightBorders = new List<int>();
                DistinctionTitleToExcel();
                DistinctionHeadersToExcel();
                DistinctionAddRows();
                // The bottom border spans columns 2 through colsInSheet on the last row written.
                // colsInSheet comes from DistinctionHeadersToExcel.
                xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                OpenXMLHandling.BordersToExcel(xti);
                // Saving the workbook part after each table keeps the file on disk current with
                // every sheet added.
                xlBookPart.Workbook.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Cursor = nowCursor;
            PostDistinctionFigures();
        }

        /// <summary>
        /// Returns the new worksheet part, after creating the workbook file on the first call. The
        /// field is nulled first, so if creation throws, the message box is shown and null is
        /// returned. DistinctionToExcel then fails on .Worksheet and reports that in its own catch.
        /// </summary>
        WorksheetPart MakeDistinctionExcelSheet()
        {
            xti.XlSheetPart = null;
            try
            {
                // The document is created once per window, so later exports add sheets to the same
                // file.
                if (xti.XlDocument == null)
                {
                    DateTime now = DateTime.Now;
                    // The file name combines CON_Name_Drill, the Windows user name and a local
                    // timestamp to the second. Two exports of a new workbook within the same
                    // second would get the same name.
                    string dtstr = AllTexts.CON_Name_Drill + "_" + Environment.UserName + "_" + now.ToString("yyyyMMdd_HHmmss") + ".xlsx";
                    strFileOpenXML = Path.Combine(pdp.ProjectDirectory, dtstr);
                    xti.XlDocument = OpenXMLHandling.CreateExcelFile(strFileOpenXML);
                    xlBookPart = xti.XlDocument.WorkbookPart;
                    xlSheets = xlBookPart.Workbook.GetFirstChild<Sheets>();
                    xti.XlStyleSheet = xlBookPart.Workbook.WorkbookPart.WorkbookStylesPart.Stylesheet;
                    xti.Tsi = new TableStyleIndices();
                    // Style indices are built from the current option settings once per workbook.
                    // Every StyleIndex assigned in this code reads from this Tsi.
                    xti.Tsi.StylesFromOptionSettings(xti.XlStyleSheet, tfNow.Tos);
                    // The shared strings are reset and the fixed entries added before any sheet is
                    // written, so shared-string cells such as BL and FT refer to this workbook's
                    // table.
                    xti.SharedStrings.Clear();
                    xti.Sst = OpenXMLHandling.GetSharedStringTable(xti.XlDocument);
                    OpenXMLTables.SharedStringsAddFixed(xti);
                }
                string shname = AllTexts.INF_Distinction_SheetName + tablesSaved.ToString();
                xti.XlSheetPart = OpenXMLHandling.CreateExcelSheet(xti.XlDocument, shname, false, out _);
                // Row tracking restarts for each sheet, so rows are numbered from the top of the
                // new worksheet.
                xti.RowsSoFar = 0;
                xti.ListOfRows.Clear();
                SheetFormatProperties sfp = new SheetFormatProperties();
                sfp.DefaultRowHeight = 16;
                sfp.DefaultColumnWidth = 6;
                // With a null reference node, InsertAfter places the format properties first in
                // the worksheet. The Columns element is then placed right after them, ahead of the
                // sheet data, as the spreadsheet schema order requires.
                xti.XlSheetPart.Worksheet.InsertAfter(sfp, null);
                Columns xlCols = new Columns();
                Column xlColumn1 = new Column { Min = 1, Max = 1, Width = 3, CustomWidth = true };
                // Column 2 is hidden; it receives the first header label. Only columns 1 to 4 get
                // explicit widths, and the rest use the default width of 6.
                Column xlColumn2 = new Column { Min = 2, Max = 2, Width = 8, CustomWidth = true, Hidden = true };
                Column xlColumn3 = new Column { Min = 3, Max = 3, Width = 50, CustomWidth = true };
                Column xlColumn4 = new Column { Min = 4, Max = 4, Width = 30, CustomWidth = true };
                xlCols.Append(xlColumn1);
                xlCols.Append(xlColumn2);
                xlCols.Append(xlColumn3);
                xlCols.Append(xlColumn4);
                xti.XlSheetPart.Worksheet.InsertAfter(xlCols, xti.XlSheetPart.Worksheet.SheetFormatProperties);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return xti.XlSheetPart;
        }

        /// <summary>
        /// Writes the title block: one row per filter (BT style), one per sample A entry, then the
        /// sample B rows (VT style), followed by an empty spacer row. Each text goes into column 3
        /// after two empty cells. Errors, including a failed FilterEntry cast, are shown in a
        /// message box.
        /// </summary>
        void DistinctionTitleToExcel()
        {
            try
            {
                int numsam;
                Row xlRow;
                Cell xlCell;
                foreach (EntryDataFigures edf in DrillDownFilters)
                {
                    string xlText;
                    colsSoFar = 0;
                    FilterEntry fent = (FilterEntry)edf.Entry;
                    xlRow = OpenXMLHandling.AddNewRow(xti);
                    xti.XlSheetData.AppendChild(xlRow);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    xlText = AllTexts.INF_Table_Base + " " + fent.Text;
                    xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, xlText);
                    xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleBT;
                    xlRow.AppendChild(xlCell);
                }
                foreach (EntryDataFigures edf in DrillDownSampleA)
                {
                    string xlText;
                    colsSoFar = 0;
                    FilterEntry fent = (FilterEntry)edf.Entry;
                    xlRow = OpenXMLHandling.AddNewRow(xti);
                    xti.XlSheetData.AppendChild(xlRow);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    xlText = AllTexts.INF_Distinction_SampleA + ": " + fent.Text;
                    xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, xlText);
                    xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleVT;
                    xlRow.AppendChild(xlCell);
                }
                // At least one sample B row is always written. When no sample B entries exist,
                // that row names the rest of the data instead.
                numsam = DrillDownSampleB.Count;
                if (numsam == 0)
                {
                    numsam = 1;
                }
                for (int ss = 0; ss < numsam; ss++)
                {
                    string xlText;
                    colsSoFar = 0;
                    xlRow = OpenXMLHandling.AddNewRow(xti);
                    xti.XlSheetData.AppendChild(xlRow);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                    xlText = "";
                    if (DrillDownSampleB.Count > 0)
                    {
                        FilterEntry fent = (FilterEntry)DrillDownSampleB[ss].Entry;
                        xlText = AllTexts.INF_Distinction_SampleB + ": " + fent.Text;
                    }
                    else
                    {
                        xlText = AllTexts.INF_Distinction_SampleB + ": " + AllTexts.INF_Filter_TheRest;
                    }
                    xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, xlText);
                    xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleVT;
                    xlRow.AppendChild(xlCell);
                }
                // An empty row separates the title block from the header row.
                Row xlRowX = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(xlRowX);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the header row: column 1 empty, eight labels in columns 2–9, and a tenth label
        /// only when sample B entries exist. It then sets colsInSheet and the right borders that
        /// DistinctionToExcel relies on.
        /// </summary>
        void DistinctionHeadersToExcel()
        {
            colsSoFar = 0;
            try
            {
                Row xlRow = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(xlRow);
                OpenXMLHandling.AddEmptyCell(xlRow, ++colsSoFar, xti.RowsSoFar);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Log_Position);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Text_Question);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Text_Response);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Sig_Level);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Value_A);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Value_B);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Text_SampleA);
                DistinctionAddColumn(xlRow, AllTexts.HDR_Text_SampleB);
                // Right borders are registered after columns 1, 2, 4 and 7, and after the last
                // header column, which is 10 or 9.
                xti.RightBorders.Add(1);
                xti.RightBorders.Add(2);
                xti.RightBorders.Add(4);
                xti.RightBorders.Add(7);
                if (DrillDownSampleB.Count > 0)
                {
                    DistinctionAddColumn(xlRow, AllTexts.HDR_Text_Both);
                    xti.RightBorders.Add(10);
                }
                else
                {
                    xti.RightBorders.Add(9);
                }
                // This gives 10 columns with sample B entries and 9 without. The value bounds the
                // bottom border drawn after the data rows.
                colsInSheet = colsSoFar;
                xti.Cbc.AddRightBorders(xti);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Advances colsSoFar and writes one header label in the CI style on the current row. It
        /// also records a CellBorder for that cell in xti.Cbc, which BordersToExcel writes out
        /// later.
        /// </summary>
        void DistinctionAddColumn(Row xlRow, string strColLabel)
        {
            Cell xlCell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strColLabel);
            xlCell.StyleIndex = (uint)xti.Tsi.IndexStyleCI;
            xlRow.AppendChild(xlCell);
            xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, true, false, true));
        }
    }
}
