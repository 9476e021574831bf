/*
 * Converts a tables CSV export into an .xlsx workbook and opens it in Excel. ConvertCSV first
 * checks the CSV and builds the decimal-place lists from the global and per-table formats. It then
 * reads the leading header and footer lines, creates the workbook with its contents sheet, and
 * streams the file, buffering each TB to TE block and handing it to OutputTable. OutputTable scans
 * the block once to size the columns, then sends each row by its two-letter code to an Output*
 * writer. Every writer appends to the current sheet through the shared ExcelTableInfo, advancing
 * RowsSoFar and adding to its border collection. In single-sheet mode, TableSheetDetails entries
 * save and restore each named sheet's state so output can switch between sheets.
 */
using System;

using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

using Row = DocumentFormat.OpenXml.Spreadsheet.Row;

using System.Threading;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// All members are static and hold no fields. State for one conversion travels in the
    /// ExcelTableInfo, the TableSheetDetails list and the TablesDetailsClassic passed between the
    /// methods, so nothing survives from one call to the next.
    /// </summary>
    public class CodeTablesCSV
    {

        #region Convert From CSV to Excel

        /// <summary>
        /// Reads the tables CSV, which must start with a "BE" line. Each table runs from TB to TE
        /// and the file ends at EN. The tables are written into an .xlsx beside the CSV, which is
        /// then opened. BwConvertCSV may be null for a foreground run.
        /// </summary>
        public static void ConvertCSV(Companion mainClass, ProjectSettings psMain, ProjectDetailsPortable Pdp, PurposeOfSTP Pos, string strTablesCSVFile, TablesDetailsClassic tdc, System.ComponentModel.BackgroundWorker BwConvertCSV)
        {
            ExcelTableInfo Xti = null;
            // Sfd carries the open CSV stream, its log and its file type through every read. It
            // must be passed to CloseCSV on each exit path that follows a successful open.
            SpreadFileDetails Sfd = new SpreadFileDetails(false) { StrFullFileName = strTablesCSVFile };

            // Messages raised while opening and checking the file gather in this log. A non-empty
            // log is shown to the user before any conversion starts.
            Sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, Sfd.StrFullFileName);
            // The spread file type is worked out from the name passed in and stored on Sfd before
            // OpenSpreadData reads it.
            Sfd.CftSpread = HandleSpread.GetSpreadFileType(Sfd.StrFullFileName);

            // A failed open ends the conversion at once, before any workbook is created.
            if (!SpreadDataTools.OpenSpreadData(Pdp, Sfd))
                return;

            if (!HandleSpread.CheckCSVEncoding(Sfd))
                return;

            // Warnings in the log do not stop the run by themselves. The user decides, and
            // anything other than OK closes the CSV and returns without writing a workbook.
            if (Sfd.ElLogSpread.HasContents)
            {
                if (new FormLog(mainClass, Sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed).ShowDialog() != DialogResult.OK)
                {
                    HandleSpread.CloseCSV(Sfd);
                    return;
                }
            }

            // The position is passed by ref to every line read in this method, covering the BE
            // check, the pre-scan and the main loop. Each call continues from where the previous
            // one stopped, and the value also drives the progress percentage.
            long lnPositionInCSV = 0;
            // The first line needs "BE" in field 0 plus at least one more field. "BE,x" passes,
            // while a bare "BE", an empty file or any other first code is rejected with an error
            // message.
            StringCollection Sc = HandleSpread.ReadCSVLine(Sfd, ref lnPositionInCSV);
            if (Sc == null || Sc.Count < 2 || Sc[0] != "BE")
            {
                MessageBox.Show(AllTexts.ERR_Table_NotValidCSV, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                HandleSpread.CloseCSV(Sfd);
                return;
            }

            //  Must have been successful with some data.

            Thread.Sleep(0);
            // Progress steps 1, 2 and 3 mark the setup stages. Values 4 to 94 are kept for the
            // table loop, and 95 and above for finishing.
            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(1);
            Thread.Sleep(0);

            // The global array starts from the project format array. The global setting list, when
            // present, then overrides it, and every table that has no formats of its own uses this
            // result.
            FormatInfo[] fiArrayTablesGlobal = HandleFormats.CopyFormatArray(Pdp.FiArray);
            if (tdc.Tdcg.FsListGlobal != null)
            {
                // A failed update only shows an error. The conversion goes on with whatever values
                // the array then holds.
                if (!HandleFormats.FormatArrayUpdateFromList(fiArrayTablesGlobal, tdc.Tdcg.FsListGlobal))
                    MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Widths and decimal places come back as numbers and are truncated to int by the cast.
            // Slot [0] of each Dps list is assigned, not added, so every list must already hold at
            // least one element.
            tdc.Tdcg.Tos.RowLabelWidth = (int)HandleFormats.GetFormatValueNumeric(fiArrayTablesGlobal, FormatID.RowLabelWidth);
            tdc.Tdcg.Tos.ColumnWidth = (int)HandleFormats.GetFormatValueNumeric(fiArrayTablesGlobal, FormatID.ColumnLabelWidth);

            tdc.Tdcg.Tos.Dps.WeightedFiguresDP[0] = (int)HandleFormats.GetFormatValueNumeric(fiArrayTablesGlobal, FormatID.WeightedFigureDecPlaces);
            tdc.Tdcg.Tos.Dps.PercentagesDP[0] = (int)HandleFormats.GetFormatValueNumeric(fiArrayTablesGlobal, FormatID.PercentageKeyFigureDecPlaces);
            tdc.Tdcg.Tos.Dps.MeansDP[0] = (int)HandleFormats.GetFormatValueNumeric(fiArrayTablesGlobal, FormatID.MeansKeyFigureDecPlaces);
            tdc.Tdcg.Tos.Dps.StandardDeviationDP[0] = (int)HandleFormats.GetFormatValueNumeric(fiArrayTablesGlobal, FormatID.StandardDeviationsDecPlaces);

            // Maps table name to its TableClassic for tables that will really be written. It is
            // filled only for QuickTables input, so for any other input it stays empty and every
            // table is written with the global formats.
            Dictionary<string, TableClassic> htTcList = new Dictionary<string, TableClassic>();
            if (tdc.Ftiut == FileTypeInUseTables.QuickTables)
            {
                bool blAnyChanged = false;
                foreach (TableClassic tcTable in tdc.TcList)
                {
                    // Each table's format array is rebuilt from the global array first, so its own
                    // setting list only overrides what it names.
                    tcTable.FiTable = HandleFormats.CopyFormatArray(fiArrayTablesGlobal);
                    // Set when this table added a new decimal-place value to any of the four
                    // lists. It is only used to decide whether the warning after the loop is
                    // needed.
                    bool blThisChanged = false;
                    FormatSettingList fslTable = tcTable.FsList;
                    if (fslTable != null)
                    {
                        if (!HandleFormats.FormatArrayUpdateFromList(tcTable.FiTable, fslTable))
                            MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        // For example, with a global weighted value of 1 and tables asking for 2,
                        // 2 and 0, the list becomes [1, 2, 0]. A table with 2 then maps to
                        // position 1, and one with 1 maps to position 0.
                        int intWFDP = (int)HandleFormats.GetFormatValueNumeric(tcTable.FiTable, FormatID.WeightedFigureDecPlaces);
                        // Element [0] holds the global decimal places. Each distinct per-table
                        // value is appended once, so the list position becomes the style index
                        // later found by OutputTable through IndexOf.
                        if (tdc.Tdcg.Tos.Dps.WeightedFiguresDP[0] != intWFDP && !tdc.Tdcg.Tos.Dps.WeightedFiguresDP.Contains(intWFDP))
                        {
                            blThisChanged = true;
                            tdc.Tdcg.Tos.Dps.WeightedFiguresDP.Add(intWFDP);
                        }

                        // The same rule is kept for percentages, means and standard deviations.
                        // Each list grows on its own, so a table may add to one list and leave the
                        // others unchanged.
                        int intPDP = (int)HandleFormats.GetFormatValueNumeric(tcTable.FiTable, FormatID.PercentageKeyFigureDecPlaces);
                        if (tdc.Tdcg.Tos.Dps.PercentagesDP[0] != intPDP && !tdc.Tdcg.Tos.Dps.PercentagesDP.Contains(intPDP))
                        {
                            blThisChanged = true;
                            tdc.Tdcg.Tos.Dps.PercentagesDP.Add(intPDP);
                        }

                        int intMDP = (int)HandleFormats.GetFormatValueNumeric(tcTable.FiTable, FormatID.MeansKeyFigureDecPlaces);
                        if (tdc.Tdcg.Tos.Dps.MeansDP[0] != intMDP && !tdc.Tdcg.Tos.Dps.MeansDP.Contains(intMDP))
                        {
                            blThisChanged = true;
                            tdc.Tdcg.Tos.Dps.MeansDP.Add(intMDP);
                        }

                        int intSdDP = (int)HandleFormats.GetFormatValueNumeric(tcTable.FiTable, FormatID.StandardDeviationsDecPlaces);
                        if (tdc.Tdcg.Tos.Dps.StandardDeviationDP[0] != intSdDP && !tdc.Tdcg.Tos.Dps.StandardDeviationDP.Contains(intSdDP))
                        {
                            blThisChanged = true;
                            tdc.Tdcg.Tos.Dps.StandardDeviationDP.Add(intSdDP);
                        }
                    }

                    // Syntax or special, overlay and continuation tables never enter the map. A TB
                    // line naming one of them finds no entry and is written with the global
                    // formats.
                    if (!tcTable.IsSyntaxOrSpecial && !tcTable.IsOverlay && !tcTable.IsContinuation)
                    {
                        bool blKillTable = false;
                        // The Suppress setting is read by its FormatID position. If that slot is
                        // not a FormatInfoBoolean the table is kept.
                        FormatInfoBoolean fibSuppress = tcTable.FiTable[(int)FormatID.Suppress] as FormatInfoBoolean;
                        if (fibSuppress != null)
                            blKillTable = fibSuppress.ValueBool;

                        // When two tables share a name, the first one stays in the map and later
                        // ones with that name are ignored.
                        if (!blKillTable)
                        {
                            //  Add only links we need.
                            if (!htTcList.ContainsKey(tcTable.StrName))
                                htTcList.Add(tcTable.StrName, tcTable);
                        }
                        else
                        {
                            // The warning is raised only when a suppressed table introduced a new
                            // decimal-place value. Such a value still gets a style slot even
                            // though the table is never written.
                            if (blThisChanged)
                                blAnyChanged = true;
                        }
                    }
                }

                // The warning is shown once, after all tables are checked, however many suppressed
                // tables added values.
                if (blAnyChanged)
                    MessageBox.Show(AllTexts.WAR_Formats_ATN, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(2);
            Thread.Sleep(0);

            // Xti is the single carrier of workbook state for every writer below: document,
            // current sheet, shared strings, styles, row count and borders.
            Xti = new ExcelTableInfo();
            // Each entry records one sheet made in single-sheet mode, so output can return to it
            // and so freeze panes can be added to all of them at the end.
            List<TableSheetDetails> tsdList = new List<TableSheetDetails>();

            // The workbook goes beside the CSV with the same name. For example, "Tabs.csv" becomes
            // "Tabs.xlsx" in the same folder.
            string strTablesXmlFile = Path.ChangeExtension(strTablesCSVFile, ".xlsx");
            Xti.XlDocument = OpenXMLHandling.CreateExcelFile(strTablesXmlFile);
            // A null document means the workbook could not be made. The CSV is closed and nothing
            // is opened.
            if (Xti.XlDocument == null)
            {
                HandleSpread.CloseCSV(Sfd);
                return;
            }

            //  Try and open logo file here - no need then when header reported.
            try
            {
                // The logo is looked up by a fixed file name in the CSV's folder. When the file is
                // absent, the logo fields stay unset.
                string strImageFile = Path.Combine(Path.GetDirectoryName(strTablesCSVFile), "TablesLogo.jpg");
                if (File.Exists(strImageFile))
                {
                    System.Drawing.Image xlImage = System.Drawing.Image.FromFile(strImageFile);
                    // The logo size is only scaled down, by a fixed factor of 2.66. Failure to
                    // load the image is reported but does not stop the conversion.
                    Xti.LogoHeight = xlImage.Height / 2.66;
                    // An image 532 pixels wide gives a logo width of 532 / 2.66 = 200.
                    Xti.LogoWidth = xlImage.Width / 2.66;
                    Xti.StrLogoImage = strImageFile;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            WorkbookPart workbookpart = Xti.XlDocument.WorkbookPart;
            Sheets sheets = workbookpart.Workbook.GetFirstChild<Sheets>();

            // Column A of every written row holds a shared-string cell chosen by row type through
            // the Xti.SharedString* indexes, so the shared string table is set up here, before any
            // sheet or row is made.
            Xti.Sst = OpenXMLHandling.GetSharedStringTable(Xti.XlDocument);
            OpenXMLTables.SharedStringsAddFixed(Xti);

            // This is the default sheet name for single-sheet mode, used until a header tag names
            // another.
            string strCurrentSheetName = AllTexts.INF_Table_Tables;

            try
            {
                // The pre-scan reads only the leading JH/JF lines, so the first sheet name and
                // header are known before the contents sheet is built. The first other code stops
                // it, and the main loop then picks that line up through blKeepLine.
                while (true)
                {
                    // The pre-scan reads with ReadCSVLine, while the main loop uses
                    // ReadCSVLineStrip. The line that ends the pre-scan was read by the former.
                    Sc = HandleSpread.ReadCSVLine(Sfd, ref lnPositionInCSV);
                    if (Sc == null)
                        break;

                    // Count >= 0 is always true, so an empty line reaches Sc[0] and any exception
                    // is caught below.
                    if (Sc.Count >= 0)
                    {
                        // The code is cut to two characters, so "JHx" is treated as "JH". A
                        // one-character code is compared as it stands.
                        string strCheckCode = Sc[0];
                        if (strCheckCode.Length > 1)
                            strCheckCode = strCheckCode.Substring(0, 2);

                        if (strCheckCode == "JH")
                        {
                            if (Sc.Count >= 2)
                            {
                                Xti.StrHeader = Sc[1];

                                string strNewSheetName, strHeaderStripped;
                                strNewSheetName = GetSheetNameFromHeader(Xti.StrHeader, out strHeaderStripped);
                                Xti.StrHeader = strHeaderStripped;

                                // A header with no usable tag keeps the earlier name, so the last
                                // tagged JH before the first other line decides the first sheet's
                                // name.
                                if (!string.IsNullOrWhiteSpace(strNewSheetName))
                                    strCurrentSheetName = strNewSheetName;
                            }
                        }
                        else if (strCheckCode == "JF")
                        {
                            // A JF line with only its code is ignored, and the earlier footer
                            // stays.
                            if (Sc.Count >= 2)
                                Xti.StrFooter = Sc[1];
                        }
                        else
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // After an error the conversion continues with what was read. If the file ended
                // during the pre-scan, Sc is null and the main loop stops on its first pass,
                // leaving only the contents sheet.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Xti.XlStyleSheet = workbookpart.Workbook.WorkbookPart.WorkbookStylesPart.Stylesheet;
            Xti.Tsi = new TableStyleIndices();
            // Tsi is built after the decimal-place lists are complete. OutputTable later indexes
            // Tsi's style arrays by positions in those lists, so every position found by IndexOf
            // must already have been added.
            Xti.Tsi.StylesFromOptionSettings(Xti.XlStyleSheet, tdc.Tdcg.Tos);

            // The contents sheet is made before any table sheet. Each written table later adds its
            // own row to it through ContentsRowOut.
            OpenXMLTables.MakeContentsSheet(Xti, tdc.Tdcg.Tos);

            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(3);
            Thread.Sleep(0);


            // One border collection serves the whole run. OutputTable clears it for each table
            // only when tables go on separate sheets.
            Xti.Cbc = new CellBorderCollection();

            Thread.Sleep(0);

            // Counts TE lines. It sets the fallback table number and tells the single-sheet output
            // when a spacer row is needed before the next table.
            int intTablesDone = 0;

            string strTableNo = null;
            TableClassic tcThisTable = null;
            bool blKeepLine = true;
            // Counts RH lines inside the current table. It is reset at each TB and passed to
            // OutputTable, which uses it to decide the freeze row.
            int intRowHeaders = 0;
            Cursor saveCursor = null;
            // The wait cursor is used only when running on the UI thread. A background worker
            // reports progress instead, and the finally block restores the cursor.
            if (BwConvertCSV == null)
            {
                // The cursor is saved before the change so that the finally block can put it back
                // even when output throws.
                saveCursor = mainClass.Cursor;
                mainClass.Cursor = Cursors.WaitCursor;
            }
            try
            {
                // True only between a TB and its TE. Lines outside a table are never buffered.
                bool blOutput = false;
                List<StringCollection> RowsList = new List<StringCollection>();
                while (true)
                {
                    Thread.Sleep(0);

                    // Cancellation is checked once per CSV line. Breaking here skips straight to
                    // the finishing steps, so a partial workbook is still closed.
                    if (BwConvertCSV != null)
                        if (BwConvertCSV.CancellationPending)
                            break;

                    // The first pass of the loop reuses the line already held in Sc, which is the
                    // one that ended the header/footer pre-scan. Without this the first table
                    // marker would be skipped.
                    if (blKeepLine)
                    {
                        blKeepLine = false;
                    }
                    else
                        Sc = HandleSpread.ReadCSVLineStrip(Sfd, ref lnPositionInCSV);

                    // Reaching the end of the file without an EN line ends the loop the same way
                    // EN does.
                    if (Sc == null)
                        break;

                    // Empty lines are skipped here. In OutputTable, every buffered row is assumed
                    // to have at least field 0.
                    if (Sc.Count > 0)
                    {
                        string strCheckCode = Sc[0];
                        if (strCheckCode.Length > 1)
                            strCheckCode = strCheckCode.Substring(0, 2);

                        if (strCheckCode == "TB")
                        {
                            // Row headers are counted per table, so the count restarts with each
                            // TB.
                            intRowHeaders = 0;

                            //  If no table number passed, there is an issue - this is from the code writer
                            strTableNo = (intTablesDone + 1).ToString();

                            // For example, a third table whose line is just "TB" after two
                            // finished tables gets "3", while "TB,Q5" is looked up as "Q5".
                            if (Sc.Count > 1)
                                strTableNo = Sc[1];

                            // tcThisTable is left null when the name is absent, for example for
                            // suppressed tables or for non-QuickTables input. Output then uses the
                            // global formats.
                            htTcList.TryGetValue(strTableNo, out tcThisTable);

                            // A second TB before a TE starts a new buffer, and the rows of the
                            // unfinished table are dropped.
                            blOutput = true;
                            // Every row of a table, including the TB line itself, is buffered
                            // until TE. This is needed because OutputTable first scans all rows to
                            // size the columns.
                            RowsList = new List<StringCollection>() { Sc };

                            if (BwConvertCSV != null)
                            {
                                // Progress for the table phase is scaled into 4..94 by the
                                // fraction of the CSV consumed. For example, a position of 500 in
                                // a 1000-byte file gives 500*90/1000 + 4 = 49. Multiplying before
                                // dividing keeps the integer division from truncating everything
                                // to zero. Steps 95 and up are reserved for the finishing stages.
                                int intPercent = (int)((Sfd.FsSpread.Position * 90) / Sfd.FsSpread.Length + 4);
                                BwConvertCSV.ReportProgress(intPercent);
                            }

                            Thread.Sleep(0);
                        }
                        else if (strCheckCode == "EN")
                            break;
                        else if (strCheckCode == "JH")
                        {
                            // A JH line inside the table stream may both rename the target sheet
                            // and add a header, but only in single-sheet mode.
                            if (Sc.Count >= 2)
                            {
                                Xti.StrHeader = Sc[1];

                                string strNewSheetName, strHeaderStripped;
                                strNewSheetName = GetSheetNameFromHeader(Xti.StrHeader, out strHeaderStripped);
                                Xti.StrHeader = strHeaderStripped;

                                // Outside single-sheet mode, only the stripped header is kept in
                                // Xti.StrHeader. The tag's sheet name is not used.
                                if (tdc.Tdcg.Tos.SpreadSingleSheet)
                                {
                                    if (!string.IsNullOrWhiteSpace(strNewSheetName))
                                    {
                                        // In single-sheet mode the sheet is created at the first
                                        // TE, so a new sheet name before any table is only applied
                                        // afterwards. The current sheet's row state is saved
                                        // before switching, so output can later resume on it.
                                        if (Xti.SingleSheetCreated)		//  Has to have been.
                                        {
                                            // The current sheet's row count and rows are saved
                                            // first, because FindTableSheet or
                                            // MakeTableSheetSingle will replace the sheet held in
                                            // Xti.
                                            UpdateTableSheetDetails(Xti, tsdList, Xti.StrSheetName);
                                            // An existing sheet with that name, compared
                                            // case-insensitively, is reloaded into Xti. Otherwise
                                            // a new sheet is made and recorded in tsdList.
                                            if (FindTableSheet(Xti, tsdList, strNewSheetName) == null)
                                            {
                                                OpenXMLTables.MakeTableSheetSingle(Xti, strNewSheetName, tdc);
                                                AddTableSheetDetails(Xti, tsdList);
                                            }

                                            //  Header has to go to Contents sheet
                                            OpenXMLTables.HeaderToContents(Xti, strNewSheetName);
                                        }
                                    }
                                    else
                                    {
                                        // A header without a sheet tag is written straight into
                                        // the current sheet, followed by a spacer row of height 8.
                                        OpenXMLTables.HeaderToExcel(Xti);
                                        OpenXMLTables.BlankRowHeight(Xti, 8);
                                    }
                                }
                            }
                        }
                        else if (strCheckCode == "JF")
                        {
                            if (Sc.Count >= 2)
                            {
                                Xti.StrFooter = Sc[1];
                                if (tdc.Tdcg.Tos.SpreadSingleSheet)
                                {
                                    // In single-sheet mode the footer is written at once at the
                                    // current row, followed by a spacer row. On separate sheets it
                                    // is only stored.
                                    OpenXMLTables.FooterToExcel(Xti);
                                    OpenXMLTables.BlankRowHeight(Xti, 8);
                                }
                            }
                        }
                        else if (strCheckCode == "TE")
                        {
                            // intTablesDone is incremented even when strTableNo is null. This
                            // keeps the fallback numbering of later tables moving.
                            if (++intTablesDone > 1 && tdc.Tdcg.Tos.SpreadSingleSheet)
                            {
                                // The spacer row goes before every table after the first, and only
                                // on a single sheet.
                                OpenXMLTables.BlankRow(Xti);
                            }

                            //  We have finished a table, write it.
                            if (strTableNo != null)
                            {
                                // Per-table values in Xti are cleared before the name is set, so
                                // the new table starts from clean settings.
                                OpenXMLTables.ClearTableSettings(Xti);
                                // For example, table number "3" is named by the INF_Table_Table
                                // text followed by " 3".
                                Xti.StrTableName = AllTexts.INF_Table_Table + " " + strTableNo;

                                if (tdc.Tdcg.Tos.SpreadSingleSheet)
                                {
                                    // Only the first table creates the single sheet, using the
                                    // current sheet name. Later tables go on the sheet now held in
                                    // Xti, which a JH tag may have switched.
                                    if (!Xti.SingleSheetCreated)
                                    {
                                        OpenXMLTables.MakeTableSheetSingle(Xti, strCurrentSheetName, tdc);
                                        AddTableSheetDetails(Xti, tsdList);

                                        //  Header has to go to Contents sheet
                                        OpenXMLTables.HeaderToContents(Xti, strCurrentSheetName);
                                    }
                                }
                                else
                                {
                                    // Each table gets its own sheet, built from its number and its
                                    // TableClassic, which may be null.
                                    OpenXMLTables.MakeTableSheet(Xti, strTableNo, tdc, tcThisTable);
                                }

                                // OutputTable gets the table found at TB, or null, together with
                                // the RH count gathered while buffering.
                                OutputTable(Xti, fiArrayTablesGlobal, tdc, tcThisTable, RowsList, intRowHeaders);
                            }
                            // Clearing these means lines after TE are not buffered. A second TE
                            // without a new TB writes nothing, but it still advances
                            // intTablesDone.
                            blOutput = false;
                            strTableNo = null;
                        }
                        else if (strCheckCode == "RH")
                        {
                            ++intRowHeaders;
                            if (blOutput)
                                RowsList.Add(Sc);
                        }
                        else
                        {
                            if (blOutput)
                                RowsList.Add(Sc);
                        }
                    }
                }

                // After a cancel, the contents sheet is marked and the workbook is still closed.
                // Only the opening in Excel is skipped.
                if (BwConvertCSV != null)
                    if (BwConvertCSV.CancellationPending)
                        OpenXMLTables.ContentsCancelled(Xti);

                Thread.Sleep(0);

                // The contents sheet is finished after all tables, so it lists every table that
                // was written, including after a cancel.
                OpenXMLTables.ContentsFreeze(Xti);

                if (BwConvertCSV != null)
                    BwConvertCSV.ReportProgress(95);

                if (tdc.Tdcg.Tos.SpreadSingleSheet)
                {
                    // A single sheet holds many tables, so freeze panes are added once per sheet
                    // at the end rather than per table.
                    foreach (TableSheetDetails tsd in tsdList)
                    {
                        // MakeFreezeSheetView works on the sheet held in Xti, so each saved
                        // sheet's state is loaded back before its view is built.
                        Xti.XlWorksheet = tsd.Worksheet;
                        Xti.XlSheetData = tsd.SheetData;
                        Xti.StrSheetName = tsd.StrSheetName;
                        Xti.RowsSoFar = tsd.RowsSoFar;

                        // The arguments here are fixed for every sheet, unlike the per-table
                        // freeze in OutputTable, which uses ColumnsTotal + 2 and RowsToFreeze.
                        SheetView svFirstBlank = OpenXMLTables.MakeFreezeSheetView(Xti, 2, 2, 1);
                        SheetViews sheetViews = Xti.XlWorksheet.GetFirstChild<SheetViews>();
                        // Each saved sheet must already hold a SheetViews element. A null here
                        // would throw and be reported by the catch below.
                        sheetViews.Append(svFirstBlank);
                    }
                }

                if (BwConvertCSV != null)
                    BwConvertCSV.ReportProgress(96);

                Thread.Sleep(0);

                HandleSpread.CloseCSV(Sfd);

                // The package is closed only after all sheets, borders and views are in place. The
                // file is opened in Excel after that.
                Xti.XlDocument.Close();
            }
            catch (Exception e)
            {
                // After an error, the file is still opened below unless the run was cancelled.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is restored only on the UI-thread path, matching where it was
                // changed.
                if (BwConvertCSV == null)
                    mainClass.Cursor = saveCursor;
            }

            if (BwConvertCSV != null)
                if (BwConvertCSV.CancellationPending)
                    return;

            Thread.Sleep(0);
            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(97);

            // The workbook written above is opened through the main form's settings.
            OpenXMLHandling.ViewFileInExcel(mainClass.psMain, strTablesXmlFile);

            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(100);
        }
        #endregion

        #region Utility Functions


        /// <summary>
        /// Records the sheet held in Xti as a new entry. ListOfRows is stored as the same list
        /// object, so rows later added to Xti.ListOfRows also appear in the entry.
        /// </summary>
        public static void AddTableSheetDetails(ExcelTableInfo Xti, List<TableSheetDetails> TSD)
        {
            TableSheetDetails tsd = new TableSheetDetails();
            tsd.Worksheet = Xti.XlWorksheet;
            tsd.SheetData = Xti.XlSheetData;
            tsd.Hyperlinks = Xti.XlHyperlinks;
            tsd.StrSheetName = Xti.StrSheetName;
            tsd.RowsSoFar = Xti.RowsSoFar;
            tsd.ListOfRows = Xti.ListOfRows;

            TSD.Add(tsd);
        }

        /// <summary>
        /// Saves the row count and a copy of the row list for every entry whose name matches.
        /// Upper-cased names are compared, so "MySheet" and "MYSHEET" match.
        /// </summary>
        public static void UpdateTableSheetDetails(ExcelTableInfo Xti, List<TableSheetDetails> TSD, string strName)
        {
            foreach (TableSheetDetails tsd in TSD)
            {
                if (strName.ToUpper() == tsd.StrSheetName.ToUpper())
                {
                    tsd.RowsSoFar = Xti.RowsSoFar;
                    // A new list is made here, so the saved rows stay as they are when Xti moves
                    // to another sheet.
                    tsd.ListOfRows = new List<Row>(Xti.ListOfRows);
                }
            }
        }

        /// <summary>
        /// On a match, loads the sheet's saved state into Xti so writing continues on it.
        /// </summary>
        public static TableSheetDetails FindTableSheet(ExcelTableInfo Xti, List<TableSheetDetails> TSD, string strName)
        {
            // The first entry that matches wins. The hyperlinks are restored together with the
            // sheet and its row state.
            foreach (TableSheetDetails tsd in TSD)
            {
                if (strName.ToUpper() == tsd.StrSheetName.ToUpper())
                {
                    Xti.XlWorksheet = tsd.Worksheet;
                    Xti.XlSheetData = tsd.SheetData;
                    Xti.XlHyperlinks = tsd.Hyperlinks;
                    Xti.StrSheetName = tsd.StrSheetName;
                    Xti.ListOfRows = tsd.ListOfRows;
                    Xti.RowsSoFar = tsd.RowsSoFar;

                    return tsd;
                }
            }

            // On null, Xti is left untouched, and the caller makes a new sheet.
            return null;
        }

        /// <summary>
        /// Extracts the sheet name from a "&lt;&amp;SHEET=name&gt;" tag and returns the header with
        /// the tag removed. Returns null when there is no usable tag.
        /// </summary>
        public static string GetSheetNameFromHeader(string strHeader, out string strHeaderStripped)
        {
            // The header is returned unchanged on every path that returns null.
            strHeaderStripped = strHeader;

            // The tag search is case-sensitive, so "<&sheet=" in lower case is not treated as a
            // tag. Only the first tag is read.
            int intIndex = strHeader.IndexOf("<&SHEET=");
            if (intIndex < 0)
                return null;

            // strRest is all the text after the tag opening. For "Title<&SHEET=Q1>", it is "Q1>".
            string strRest = strHeader.Substring(intIndex + 8);
            int intEndPos = strRest.IndexOf('>');
            // A zero position means an empty name ("<&SHEET=>"). That case, a missing '>', and a
            // whitespace-only name all leave the header unchanged and return null.
            if (intEndPos > 0)
            {
                string strNewSheetName = strRest.Substring(0, intEndPos);
                if (!string.IsNullOrWhiteSpace(strNewSheetName))
                {
                    // The removed span is the tag "<&SHEET=", which is 8 characters, plus the
                    // name, plus the closing '>'. That gives intEndPos + 9 characters from
                    // intIndex. For "A<&SHEET=Xy>B" the index is 1 and the end position is 2, so
                    // 11 characters are removed, leaving "AB". Replace removes every occurrence of
                    // that text, not only the first.
                    strHeaderStripped = strHeader.Replace(strHeader.Substring(intIndex, intEndPos + 9), "");
                    // Inner spaces are removed as well as outer ones, so "My Sheet" becomes
                    // "MySheet". Sheet lookups compare names case-insensitively, so the same tag
                    // in a different case reuses one sheet.
                    return strNewSheetName.Trim().Replace(" ", "");
                }
            }

            return null;
        }
        #endregion

        #region convert CSV table to Excel
        /// <summary>
        /// Writes one buffered table onto the current sheet. The rows keep their CSV order, and the
        /// two-letter codes at the start of each line pick the row type.
        /// </summary>
        public static void OutputTable(ExcelTableInfo Xti, FormatInfo[] fiGlobal, TablesDetailsClassic tdc, TableClassic tc, List<StringCollection> RowsList, int rowHeaders)
        {
            // Yields the rest of the time slice before a table is written, as the other
            // Thread.Sleep(0) calls do between stages.
            Thread.Sleep(0);

            bool blMarkers = false;
            bool blCols = false;

            // First pass: the widest row sets ColumnsInTable, and CF/CM presence is noted before
            // any row is written. The column label borders depend on whether flag or marker rows
            // follow.
            for (int u = 0; u < RowsList.Count; u++)
            {
                StringCollection Sc = RowsList[u];

                string strCheckCode = Sc[0];
                if (strCheckCode.Length > 1)
                    strCheckCode = strCheckCode.Substring(0, 2);

                // IN and CP lines do not count toward the table width, so long info or percentage
                // lines never widen it.
                if (strCheckCode == "IN")
                    continue;

                if (strCheckCode == "CP")
                    continue;

                if (strCheckCode == "CF")
                    blCols = true;

                if (strCheckCode == "CM")
                    blMarkers = true;

                // The widest counted line sets the width. For lines with 5, 7 and 6 fields,
                // ColumnsInTable becomes 7.
                if (Sc.Count > Xti.ColumnsInTable)
                    Xti.ColumnsInTable = Sc.Count;
            }

            FormatInfo[] fiArrayAsItHas;
            // The table's own formats are used when it was found at TB. Otherwise the global
            // formats are used.
            if (tc != null && tc.FiTable != null)
                fiArrayAsItHas = HandleFormats.CopyFormatArray(tc.FiTable);
            else
                fiArrayAsItHas = HandleFormats.CopyFormatArray(fiGlobal);

            bool blShowHiddenBases = HandleFormats.GetFormatValueBoolean(fiArrayAsItHas, FormatID.FormatShowHiddenBases);
            bool blShowHiddenSigColumns = HandleFormats.GetFormatValueBoolean(fiArrayAsItHas, FormatID.FormatSigColumns);

            // Hidden significance columns are shown only when hidden bases are shown too.
            if (!blShowHiddenBases)
                blShowHiddenSigColumns = false;

            // ColumnsTotal counts the leading extra columns. Bases add one, and weighted or
            // unknown tables with significance tests add one more, each doubled when hidden
            // significance columns are shown. With everything on, that gives 4.
            if (HandleFormats.GetFormatValueBoolean(fiArrayAsItHas, FormatID.FormatShowBases))
            {
                ++Xti.ColumnsTotal;
                if (blShowHiddenSigColumns)
                    ++Xti.ColumnsTotal;
            }

            if (HandleFormats.GetFormatValueBoolean(fiArrayAsItHas, FormatID.FormatSigTests) && (tc == null || tc.IsWeighted))
            {
                ++Xti.ColumnsTotal;
                if (blShowHiddenSigColumns)
                    ++Xti.ColumnsTotal;
            }

            // For example, with ColumnsTotal 4 and ColumnsInTable 5, 4 + 2 = 6 > 5, so
            // ColumnsTotal becomes 3.
            if (blShowHiddenSigColumns)
            {
                // The leading block, ColumnsTotal plus the two label columns, is kept within the
                // table width.
                if (Xti.ColumnsTotal + 2 > Xti.ColumnsInTable)
                    Xti.ColumnsTotal = Xti.ColumnsInTable - 2;
            }

            // Only the weighted, percentage, means and standard-deviation positions are set below.
            // UnweightedFiguresDP is never set in this method.
            DecimalPlaceWhich dpw = new DecimalPlaceWhich();
            if (tc != null && tc.FiTable != null)
            {
                // With a list of [1, 2, 0] and a table value of 0, IndexOf gives 2. That position
                // selects the table's styles from the Tsi arrays.
                FormatInfoNumeric fnWeighted = tc.FiTable[(int)FormatID.WeightedFigureDecPlaces] as FormatInfoNumeric;
                if (fnWeighted != null)
                {
                    // IndexOf maps the table's decimal places onto the list position built in
                    // ConvertCSV. A value that is not found (-1) falls back to slot 0, the global
                    // setting. This keeps the style-array index in range.
                    dpw.WeightedFiguresDP = tdc.Tdcg.Tos.Dps.WeightedFiguresDP.IndexOf((int)fnWeighted.ValueLong);
                    if (dpw.WeightedFiguresDP < 0)
                        dpw.WeightedFiguresDP = 0;
                }

                FormatInfoNumeric fnPercents = tc.FiTable[(int)FormatID.PercentageKeyFigureDecPlaces] as FormatInfoNumeric;
                if (fnPercents != null)
                {
                    dpw.PercentagesDP = tdc.Tdcg.Tos.Dps.PercentagesDP.IndexOf((int)fnPercents.ValueLong);
                    if (dpw.PercentagesDP < 0)
                        dpw.PercentagesDP = 0;
                }

                FormatInfoNumeric fnMeans = tc.FiTable[(int)FormatID.MeansKeyFigureDecPlaces] as FormatInfoNumeric;
                if (fnMeans != null)
                {
                    dpw.MeansDP = tdc.Tdcg.Tos.Dps.MeansDP.IndexOf((int)fnMeans.ValueLong);
                    if (dpw.MeansDP < 0)
                        dpw.MeansDP = 0;
                }

                FormatInfoNumeric fnSd = tc.FiTable[(int)FormatID.StandardDeviationsDecPlaces] as FormatInfoNumeric;
                if (fnSd != null)
                {
                    dpw.StandardDeviationDP = tdc.Tdcg.Tos.Dps.StandardDeviationDP.IndexOf((int)fnSd.ValueLong);
                    if (dpw.StandardDeviationDP < 0)
                        dpw.StandardDeviationDP = 0;
                }
            }

            // On separate sheets, borders and the freeze row start fresh for each table. On a
            // single sheet they accumulate.
            if (!tdc.Tdcg.Tos.SpreadSingleSheet)
            {
                Xti.Cbc.Clear();
                Xti.RowsToFreeze = 0;
            }

            // With ColumnsTotal 2 the rightmost border starts at 4. It is added to RightBorders
            // only when leading columns exist. RightBorders is not cleared here.
            Xti.RightMostBorder = 2 + Xti.ColumnsTotal;
            if (Xti.ColumnsTotal > 0)
                Xti.RightBorders.Add(Xti.RightMostBorder);

            // Passed by ref to OutputRowTotal, so only the first total row of the table gets the
            // top border.
            bool blFirstTotal = true;
            // The flags below track the last kind of block written. blRw covers totals, blRh row
            // headers, blRs stats and blRows data. A change of kind draws a bottom border first.
            // blItalic skips BL lines after column headers. blBlanks chooses how BL is written.
            bool blRowMarkers = false;
            bool blPrecede = false;
            bool blStatMarkers = false;
            bool blItalic = false;
            bool blBlanks = false;
            bool blRw = false;
            bool blRh = false;
            bool blRows = false;
            bool blRs = false;
            bool blFooter = false;
            bool blCi = false;
            // Counts how many more data rows share the markers found by the look-ahead. At zero,
            // the next data row scans again.
            int intRepeat = 0;
            string[] strMarkers = null;
            SigMarkerFillColour[] Smfcs = null;
            // Holds the column 2 cell name of the table's first row. It is passed to
            // ContentsRowOut.
            string strTopRow = null;

            for (int u = 0; u < RowsList.Count; u++)
            {
                StringCollection Sc = RowsList[u];

                string strCheckCode = Sc[0];
                if (strCheckCode.Length > 1)
                    strCheckCode = strCheckCode.Substring(0, 2);

                if (strCheckCode == "TB")
                {
                    OpenXMLTables.TableName(Xti, false, tdc.Tdcg.Tos.OutputHideContentsLink);
                    // The cell name is taken right after TableName has written its row, from
                    // column 2 of RowsSoFar.
                    strTopRow = ExcelCellNames.GetExcelCellName(2, Xti.RowsSoFar);
                }
                else if (strCheckCode == "BL")
                {
                    // BL lines right after column headers or labels are dropped. Before any data
                    // row they give a plain blank row. After data rows they give a spacer only
                    // when BlankLinesBetweenRows is set.
                    if (!blItalic)
                    {
                        if (blBlanks)
                        {
                            if (tdc.Tdcg.BlankLinesBetweenRows)
                                OutputBlankRow(Xti);
                        }
                        else
                        {
                            OpenXMLTables.BlankRow(Xti);
                        }
                    }
                }
                else if (strCheckCode == "CM")
                    OutputColIdentifiers(Xti, Sc, blCols);
                else if (strCheckCode == "CF")
                    OutputColFlags(Xti, Sc);
                else if (strCheckCode == "CP")
                {
                    // A bottom border is drawn above the percentage row, and the totals block is
                    // closed.
                    Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                    OutputColPercentages(Xti, Sc);
                    blRw = false;
                }
                else if (strCheckCode == "IN")
                    OpenXMLTables.InfoRow(Xti, Sc);
                else if (Sc.Count > 1)
                {
                    if (strCheckCode == "UC" || strCheckCode == "RW" || strCheckCode == "PV" || strCheckCode == "PH" || strCheckCode == "PT" || strCheckCode == "PI")
                    {
                        // Moving from totals, row headers or stats into data rows closes the
                        // earlier block with a bottom border.
                        if (blRw || blRh || blRs)
                        {
                            Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                            blRw = false;
                            blRh = false;
                            blRs = false;
                        }

                        blItalic = false;
                        blBlanks = true;
                        blRows = true;
                        // The first data row sets the freeze row, unless a row header or stats
                        // block set it earlier.
                        if (Xti.RowsToFreeze == 0)
                            Xti.RowsToFreeze = Xti.RowsSoFar;

                        // intRepeat counts a run of rows that share a following MK marker line,
                        // looking ahead until the same code, an MK line or a different row type
                        // appears. Markers then apply to every row of that run.
                        if (intRepeat <= 0)
                        {
                            intRepeat = 1;
                            blRowMarkers = false;
                            strMarkers = null;
                            Smfcs = null;

                            if (strCheckCode == "PV")
                                blPrecede = true;

                            // For example, for PV, PH, PT, MK the scan at PV passes PH and PT
                            // (intRepeat becomes 3) and stops at MK. The run is three rows, and
                            // because PV leads it, only the PV row is coloured. For RW, RW, the
                            // scan stops at once and the run is one row.
                            for (int v = u + 1; v < RowsList.Count; v++)
                            {
                                string strNextCheckCode = RowsList[v][0];
                                if (strNextCheckCode == strCheckCode)
                                    break;

                                if (strNextCheckCode == "PV")
                                    blPrecede = true;
                                else if (strNextCheckCode == "MK")
                                {
                                    blRowMarkers = true;
                                    strMarkers = GetRowMarkers(RowsList[v]);
                                    Smfcs = GetRowColours(strMarkers);
                                    break;
                                }
                                else if (strNextCheckCode == "UC" || strNextCheckCode != "RW" && strNextCheckCode != "PH" && strNextCheckCode != "PT" && strNextCheckCode != "PI")
                                    break;

                                ++intRepeat;
                            }
                        }

                        // Each data row uses up one place in the run. When the count reaches zero,
                        // the next data row starts a fresh look-ahead.
                        --intRepeat;

                        // When a PV row precedes in the run, markers colour only the PV rows.
                        // Otherwise every row in the run gets them.
                        bool blEffectiveMarkers = false;
                        if (blRowMarkers)
                        {
                            if (strCheckCode == "PV")
                                blEffectiveMarkers = true;
                            else if (!blPrecede)
                                blEffectiveMarkers = true;
                        }

                        string[] strUsedMarkers = null;
                        SigMarkerFillColour[] SmfcsUsed = null;
                        if (blEffectiveMarkers)
                        {
                            // Marker text is appended to values only when markers are joined. The
                            // fill colours apply either way.
                            if (tdc.Tdcg.OutputMarkersJoin)
                                strUsedMarkers = strMarkers;

                            SmfcsUsed = Smfcs;
                        }

                        // The hidden significance setting is passed as formatHAL and controls
                        // odd-column shading for numeric RW values.
                        OutputRows(Xti, dpw, Sc, strUsedMarkers, SmfcsUsed, blShowHiddenSigColumns);

                        if (blEffectiveMarkers)
                        {
                            strUsedMarkers = null;
                            Smfcs = null;
                        }
                    }
                    else if (strCheckCode == "MK")
                    {
                        // When markers are joined into the value cells, the separate MK row is not
                        // written.
                        if (!tdc.Tdcg.OutputMarkersJoin)
                            OutputRowMarkers(Xti, Sc);

                        blRowMarkers = false;
                        strMarkers = null;
                        Smfcs = null;
                    }
                    else if (strCheckCode == "RU" || strCheckCode == "RT" || strCheckCode == "RE")
                    {
                        blItalic = false;
                        blBlanks = true;
                        blRw = true;
                        OutputRowTotal(Xti, dpw, Sc, ref blFirstTotal);
                    }
                    else if (strCheckCode == "IT")
                    {
                        // The extra title is stored and written at once. The stored value is also
                        // passed to ContentsRowOut at the end.
                        Xti.StrExtraTitle = Sc[1];
                        OpenXMLTables.IdentifierTitle(Xti, Xti.StrExtraTitle, tdc.Tdcg.Tos);
                    }
                    else if (strCheckCode == "VT")
                    {
                        Xti.StrRowTitle = Sc[1];
                        OpenXMLTables.VerticalTitle(Xti, Xti.StrRowTitle, tdc.Tdcg.Tos);
                    }
                    else if (strCheckCode == "HT")
                    {
                        // HT and BT are only stored. OutputColTitle uses the column title and
                        // OutputColLabel uses the base title, so these lines must come before the
                        // first column header or label line of the table.
                        Xti.StrColTitle = Sc[1];
                    }
                    else if (strCheckCode == "BT")
                    {
                        Xti.StrBaseTitle = Sc[1];
                    }
                    else if (strCheckCode == "FT")
                    {
                        // The first footnote draws a border above the footnotes. blFooter then
                        // stops the closing bottom border at the end of the table.
                        if (!blFooter)
                        {
                            Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                            blFooter = true;
                        }
                        blItalic = false;
                        blBlanks = false;
                        OpenXMLTables.FootnoteTitle(Xti, Sc[1], tdc.Tdcg.Tos);
                    }
                    else if (strCheckCode == "CJ" || strCheckCode == "CI" || strCheckCode == "CH")
                    {
                        // The title row is written once per table, before the first column header
                        // or label line of any kind.
                        if (!blCi)
                        {
                            blCi = true;
                            OutputColTitle(Xti, tdc.Tdcg.Tos);
                        }

                        // BL lines right after column rows are skipped until a data, total,
                        // header, stats or footnote line resets this flag.
                        blItalic = true;
                        OutputColHeader(Xti, Sc, tdc.Tdcg.Tos);
                    }
                    else if (strCheckCode == "CL")
                    {
                        if (!blCi)
                        {
                            blCi = true;
                            OutputColTitle(Xti, tdc.Tdcg.Tos);
                        }

                        blItalic = true;

                        // A label row puts the table's right edge into RightBorders and, if it is
                        // further right, moves RightMostBorder out to it.
                        Xti.RightBorders.Add(Xti.ColumnsInTable);
                        if (Xti.ColumnsInTable > Xti.RightMostBorder)
                            Xti.RightMostBorder = Xti.ColumnsInTable;

                        // The label row has its bottom border only when no CM or CF rows follow
                        // it, as found in the first pass.
                        OutputColLabel(Xti, tdc.Tdcg.Tos, Sc, blMarkers || blCols);

                    }
                    else if (strCheckCode == "RI" || strCheckCode == "RH")
                    {
                        // Row headers close an earlier totals or stats block with a bottom border,
                        // but not an earlier data block.
                        if (blRw || blRs)
                        {
                            Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                            blItalic = false;
                            blRw = false;
                            blRs = false;
                        }

                        blItalic = false;
                        blBlanks = true;
                        blRh = true;

                        // A freeze at a row header is set only for tables with more than one RH
                        // line, as counted during reading.
                        if (rowHeaders > 1 && Xti.RowsToFreeze == 0)
                            Xti.RowsToFreeze = Xti.RowsSoFar;

                        OutputRowHeader(Xti, Sc);
                    }
                    else if (strCheckCode == "RS")
                    {
                        // A stats row after totals, data or row headers closes that block and sets
                        // the freeze row if none is set yet.
                        if (blRw || blRows || blRh)
                        {
                            Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                            blItalic = false;
                            blRw = false;
                            blRows = false;
                            blRh = false;

                            if (Xti.RowsToFreeze == 0)
                                Xti.RowsToFreeze = Xti.RowsSoFar;
                        }

                        blItalic = false;
                        blBlanks = true;
                        blRs = true;
                        blStatMarkers = false;
                        strMarkers = null;
                        Smfcs = null;

                        // For stats rows the markers come only from an MK line directly after the
                        // stats row.
                        if (u + 1 < RowsList.Count && RowsList[u + 1][0] == "MK")
                        {
                            blStatMarkers = true;
                            strMarkers = GetRowMarkers(RowsList[u + 1]);
                            Smfcs = GetRowColours(strMarkers);
                        }

                        bool blEffectiveMarkers = false;
                        if (blStatMarkers)
                            blEffectiveMarkers = true;

                        string[] strUsedMarkers = null;
                        SigMarkerFillColour[] SmfcsUsed = null;
                        if (blEffectiveMarkers)
                        {
                            if (tdc.Tdcg.OutputMarkersJoin)
                                strUsedMarkers = strMarkers;

                            SmfcsUsed = Smfcs;
                        }

                        OutputRowStats(Xti, dpw, Sc, strUsedMarkers, SmfcsUsed);

                        if (blEffectiveMarkers)
                        {
                            strMarkers = null;
                            Smfcs = null;
                        }
                    }
                }
            }

            // With no data rows found, the freeze falls at the last written row.
            if (Xti.RowsToFreeze == 0)
                Xti.RowsToFreeze = Xti.RowsSoFar;

            // Without footnotes, the table is closed by a bottom border on its last row.
            if (!blFooter)
                Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);

            // The borders gathered by every writer are applied here, after all rows of the table
            // exist.
            OpenXMLHandling.BordersToExcel(Xti);

            if (!tdc.Tdcg.Tos.SpreadSingleSheet)
            {
                // Separate sheets get their own freeze pane, using the leading block width and the
                // freeze row. TabSelected is turned off on that view.
                SheetView svFirstBlank = OpenXMLTables.MakeFreezeSheetView(Xti, 2, Xti.ColumnsTotal + 2, Xti.RowsToFreeze);
                svFirstBlank.TabSelected = false;
                Xti.XlWorksheet.GetFirstChild<SheetViews>().Append(svFirstBlank);
            }

            // The contents sheet gets one row per table, with the start cell and the titles
            // gathered while writing.
            OpenXMLTables.ContentsRowOut(Xti, strTopRow, Xti.StrRowTitle, Xti.StrColTitle, Xti.StrBaseTitle, Xti.StrExtraTitle);
        }
        /// <summary>
        /// Writes the row above the column headings: the table name in column B, blank leading
        /// columns, then the column title merged across the data columns. For ColumnsTotal 2 and
        /// ColumnsInTable 8, the title sits in column 5 and is merged across columns 5 to 8.
        /// </summary>
        public static void OutputColTitle(ExcelTableInfo Xti, TableOptionsSettings tos)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCT));
            Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Xti.StrTableName, Xti.Tsi.EcfsFontTitle);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleTB;
            newRow.AppendChild(newCell);

            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, true, false, false));

            for (int u = 2; u < Xti.ColumnsTotal + 2; u++)
            {
                OpenXMLHandling.AddEmptyCell(newRow, u + 1, Xti.RowsSoFar);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, true, false, false));
            }

            // A "<br>" in the title becomes a line break in the cell. The title is trimmed first.
            string strExtraTitle = Xti.StrColTitle.Trim().Replace("<br>", Environment.NewLine);
            // A title is written only when data columns lie beyond the leading block. Otherwise
            // the row is the name cell and blank cells only.
            if (Xti.ColumnsInTable > Xti.ColumnsTotal + 2)
            {
                if (!string.IsNullOrWhiteSpace(strExtraTitle))
                {
                    newCell = OpenXMLTables.MakeCellWithShared(Xti, Xti.ColumnsTotal + 3, Xti.RowsSoFar, strExtraTitle, Xti.Tsi.EcfsFontColumnHeader);
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCI;
                    newRow.AppendChild(newCell);
                }
                else
                    OpenXMLHandling.AddEmptyCell(newRow, Xti.ColumnsTotal + 3, Xti.RowsSoFar);

                Xti.Cbc.AddOrMergeBorder(new CellBorder(Xti.ColumnsTotal + 3, Xti.RowsSoFar, true, true, false, false));
            }

            for (int u = Xti.ColumnsTotal + 3; u < Xti.ColumnsInTable; u++)
            {
                OpenXMLHandling.AddEmptyCell(newRow, u + 1, Xti.RowsSoFar);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, true, false, false));
            }

            Xti.Cbc.AddOrMergeBorder(new CellBorder(Xti.ColumnsInTable, Xti.RowsSoFar, false, true, true, true));

            if (Xti.ColumnsInTable > Xti.ColumnsTotal + 2)
            {
                OpenXMLHandling.MergeCells(Xti.XlWorksheet, Xti.RowsSoFar, Xti.ColumnsTotal + 3, Xti.RowsSoFar, Xti.ColumnsInTable);

                // For ColumnsInTable 8 and ColumnsTotal 2, intCols is 4, and the text is measured
                // for four column widths.
                int intCols = Xti.ColumnsInTable - Xti.ColumnsTotal - 2;

                double dblRowHeight = OpenXMLTables.MeasureTextHeight(Xti, strExtraTitle, tos.SizeLabel, intCols * Xti.FormatCLW, intCols);
                // Heights of 16 or less keep the default row height. The height is only raised,
                // never lowered, across merged spans in the same row.
                if (dblRowHeight > 16)
                {
                    if (newRow.Height == null || newRow.Height < dblRowHeight)
                    {
                        newRow.Height = dblRowHeight;
                        newRow.CustomHeight = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a column header row. Each non-blank field starts a title that is merged across
        /// the blank fields after it. Column A holds CI or CJ for those codes and CH otherwise.
        /// </summary>
        public static void OutputColHeader(ExcelTableInfo Xti, StringCollection Sc, TableOptionsSettings tos)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            int intStrIndex = Xti.SharedStringCH;
            if (Sc[0] == "CI")
                intStrIndex = Xti.SharedStringCI;
            else if (Sc[0] == "CJ")
                intStrIndex = Xti.SharedStringCJ;

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, intStrIndex));
            OpenXMLHandling.AddEmptyCell(newRow, 2, Xti.RowsSoFar);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, false, false));

            // Field 2 is the first examined, so intStart > 0 means a title has been seen.
            int intStart = -1;
            string strTitle = "";

            // For ["CH","","Age","","","Sex",""] with ColumnsInTable 8, meeting "Sex" merges
            // columns 3 to 5 for "Age". The end step then pads column 8 and merges 6 to 8 for
            // "Sex".
            for (int u = 2; u < Sc.Count; u++)
            {
                if (!string.IsNullOrWhiteSpace(Sc[u]))
                {
                    // Column headers span from one non-blank cell to the next. On meeting a new
                    // title, the previous span is merged and a right border is added at both ends.
                    if (intStart > 0)
                    {
                        if (u > intStart)
                        {
                            OpenXMLHandling.MergeCells(Xti.XlWorksheet, Xti.RowsSoFar, intStart + 1, Xti.RowsSoFar, u);

                            int intColsForThis = u - intStart;
                            double dblRowHeight = OpenXMLTables.MeasureTextHeight(Xti, strTitle, tos.SizeLabel, intColsForThis * Xti.FormatCLW, intColsForThis);
                            if (dblRowHeight > 16)
                            {
                                if (newRow.Height == null || newRow.Height < dblRowHeight)
                                {
                                    newRow.Height = dblRowHeight;
                                    newRow.CustomHeight = true;
                                }
                            }
                        }

                        // The start of the closed span is added only once, while its end is always
                        // added.
                        if (!Xti.RightBorders.Contains(intStart))
                            Xti.RightBorders.Add(intStart);

                        Xti.RightBorders.Add(u);
                    }

                    intStart = u;
                    strTitle = Sc[u];

                    Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, u + 1, Xti.RowsSoFar, strTitle, Xti.Tsi.EcfsFontColumnHeader);
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCI;
                    newRow.AppendChild(newCell);

                    Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, true, true, false, true));
                }
                else
                    OpenXMLHandling.AddEmptyCell(newRow, u + 1, Xti.RowsSoFar);

                if (intStart > 0)
                {
                    Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, true, false, true));
                }
            }

            // With no titles at all, only the blank cells and the final right-edge border are
            // written.
            if (intStart > 0)
            {
                // The last title spans to the table's right edge.
                if (Xti.ColumnsInTable > intStart)
                {
                    for (int u = Sc.Count; u < Xti.ColumnsInTable; u++)
                    {
                        OpenXMLHandling.AddEmptyCell(newRow, u + 1, Xti.RowsSoFar);
                        Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, true, false, true));
                    }

                    OpenXMLHandling.MergeCells(Xti.XlWorksheet, Xti.RowsSoFar, intStart + 1, Xti.RowsSoFar, Xti.ColumnsInTable);

                    int intColsForThis = Xti.ColumnsInTable - intStart;
                    double dblRowHeight = OpenXMLTables.MeasureTextHeight(Xti, strTitle, tos.SizeLabel, intColsForThis * Xti.FormatCLW, intColsForThis);
                    if (dblRowHeight > 16)
                    {
                        if (newRow.Height == null || newRow.Height < dblRowHeight)
                        {
                            newRow.Height = dblRowHeight;
                            newRow.CustomHeight = true;
                        }
                    }
                }

                if (!Xti.RightBorders.Contains(intStart))
                    Xti.RightBorders.Add(intStart);
            }

            Xti.Cbc.AddOrMergeBorder(new CellBorder(Xti.ColumnsInTable, Xti.RowsSoFar, false, true, true, true));
        }

        /// <summary>
        /// Writes the column label row. The base title goes in column B and labels go from column
        /// 3, padded with styled empty cells to the table width. HasMoreToCome removes the label
        /// row's bottom border when identifier or flag rows follow.
        /// </summary>
        public static void OutputColLabel(ExcelTableInfo Xti, TableOptionsSettings Tos, StringCollection Sc, bool HasMoreToCome)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            int intStrIndex = Xti.SharedStringCL;
            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, intStrIndex));

            Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Xti.StrBaseTitle, Xti.Tsi.EcfsFontBaseTitle);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleBT;
            newRow.AppendChild(newCell);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, false, !HasMoreToCome));

            for (int u = 2; u < Sc.Count; u++)
            {
                newCell = OpenXMLTables.MakeCellWithShared(Xti, u + 1, Xti.RowsSoFar, Sc[u], Xti.Tsi.EcfsFontColumnLabel);
                newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCL;
                newRow.AppendChild(newCell);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, true, false, !HasMoreToCome));
            }

            if (Xti.ColumnsInTable > Sc.Count)
            {
                for (int u = Sc.Count; u < Xti.ColumnsInTable; u++)
                {
                    newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar);
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCL;
                    newRow.AppendChild(newCell);
                    Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, true, false, !HasMoreToCome));
                }
            }

            // The right borders are added last, after every cell of the row exists.
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes the CM identifiers as text cells from column 3, padded to the table width. Its
        /// bottom border depends on whether a flag row follows.
        /// </summary>
        public static void OutputColIdentifiers(ExcelTableInfo Xti, StringCollection Sc, bool HasMoreToCome)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCM));
            OpenXMLHandling.AddEmptyCell(newRow, 2, Xti.RowsSoFar);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, false, !HasMoreToCome));

            for (int u = 2; u < Sc.Count; u++)
            {
                Cell newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, Sc[u]);
                newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCM;
                newRow.AppendChild(newCell);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, false, false, !HasMoreToCome));
            }

            if (Xti.ColumnsInTable > Sc.Count)
            {
                for (int u = Sc.Count; u < Xti.ColumnsInTable; u++)
                {
                    Cell newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar);
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCM;
                    newRow.AppendChild(newCell);
                    Xti.Cbc.AddOrMergeBorder(new CellBorder(u + 1, Xti.RowsSoFar, false, false, false, !HasMoreToCome));
                }
            }

            Xti.Cbc.AddRightBorders(Xti);
        }
        /// <summary>
        /// Writes the CF flags as text cells with the column header style. This row alone adds no
        /// per-cell border flags.
        /// </summary>
        public static void OutputColFlags(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCF));
            OpenXMLHandling.AddEmptyCell(newRow, 2, Xti.RowsSoFar);

            for (int u = 2; u < Sc.Count; u++)
            {
                Cell newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, Sc[u]);
                newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCI;
                newRow.AppendChild(newCell);
            }

            if (Xti.ColumnsInTable > Sc.Count)
            {
                for (int u = Sc.Count; u < Xti.ColumnsInTable; u++)
                {
                    Cell newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar);
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCI;
                    newRow.AppendChild(newCell);
                }
            }

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes the CP line. Its label goes in column B, and the values stay text with the label
        /// style, so a value such as "45%" is not converted. The row is not padded to the table
        /// width.
        /// </summary>
        public static void OutputColPercentages(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row newRow = OpenXMLTables.NewRow(Xti, Sc[0]);

            Cell newCell = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar, Sc[1]);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRTL;
            newRow.AppendChild(newCell);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, true, false));

            for (int u = 2; u < Sc.Count; u++)
            {
                newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, Sc[u]);
                newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleCL;
                newRow.AppendChild(newCell);
            }

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes a row header: the label in column B and a top border across the table. RI lines
        /// get a different column A code from RH.
        /// </summary>
        public static void OutputRowHeader(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            int intStrIndex = Xti.SharedStringRH;
            if (Sc[0] == "RI")
                intStrIndex = Xti.SharedStringRI;

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, intStrIndex));
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, true, false));

            Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowHeader);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRI;
            newRow.AppendChild(newCell);

            Xti.Cbc.AddTableTopBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);

            Xti.Cbc.AddRightMostBorder(Xti);
        }

        /// <summary>
        /// Writes a total row. RU and RE use unweighted styles and RT uses weighted ones. A
        /// percentage in RT uses a fixed second index rather than a marker colour.
        /// </summary>
        public static void OutputRowTotal(ExcelTableInfo Xti, DecimalPlaceWhich dpw, StringCollection Sc, ref bool FirstTotal)
        {
            Row newRow = OpenXMLTables.NewRow(Xti, Sc[0]);

            Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowLabel);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRTL;
            newRow.AppendChild(newCell);
            // FirstTotal sets one border flag on the label cell, so only the first total row in
            // the table gets it.
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, FirstTotal, true, false));

            for (int u = 2; u < Sc.Count; u++)
            {
                bool blPercent = false;
                double dblConv;
                // Values such as "45%" are stored as the fraction 0.45 so the percent number style
                // shows them as 45%.
                if (Sc[u].EndsWith("%") && double.TryParse(Sc[u].Substring(0, Sc[u].Length - 1), out dblConv))
                {
                    blPercent = true;
                    dblConv /= 100;

                    newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, dblConv);
                }
                else
                {
                    // TryParse follows the current culture, so the decimal separator depends on
                    // the machine settings. Text such as "-" or "*" stays as a string cell.
                    if (double.TryParse(Sc[u], out dblConv))
                        newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, dblConv);
                    else
                        newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, Sc[u]);
                }

                if (Sc[0] == "RU" || Sc[0] == "RE")
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleBFPVU[dpw.PercentagesDP];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleBFU[dpw.UnweightedFiguresDP];
                }
                else
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][3];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleBFW[dpw.WeightedFiguresDP];
                }

                newRow.AppendChild(newCell);
            }

            if (FirstTotal)
            {
                Xti.Cbc.AddTableTopBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);

                FirstTotal = false;
            }

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes one data row. Each value gets an optional appended marker and a fill colour from
        /// the marker array, and its style is chosen by row code, percent or not, decimal-place
        /// position and colour.
        /// </summary>
        public static void OutputRows(ExcelTableInfo Xti, DecimalPlaceWhich dpw, StringCollection Sc, string[] StrMarkers, SigMarkerFillColour[] Smfcs, bool formatHAL)
        {
            Row newRow = OpenXMLTables.NewRow(Xti, Sc[0]);

            Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowLabel);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRWL;
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, true, false));

            newRow.AppendChild(newCell);

            for (int u = 2; u < Sc.Count; u++)
            {
                string strThis = Sc[u];
                // Columns beyond the marker array use Grey.
                SigMarkerFillColour smfc = SigMarkerFillColour.Grey;
                // Columns beyond the marker array use Grey, the neutral fill.
                if (Smfcs != null && Smfcs.Length > u)
                    smfc = Smfcs[u];

                // Markers line up with CSV columns because GetRowMarkers keeps slots 0 and 1, so
                // index u is the same column in both arrays.
                if (StrMarkers != null && StrMarkers.Length > u)
                {
                    if (!string.IsNullOrWhiteSpace(StrMarkers[u]))
                        strThis = strThis + " " + StrMarkers[u];
                }
                bool blPercent = false;
                bool formatHALShade = false;
                double dblConv;
                // A marker appended to a value, such as "12% a", stops it parsing, so the cell is
                // written as text with the same style.
                if (strThis.EndsWith("%") && double.TryParse(strThis.Substring(0, strThis.Length - 1), out dblConv))
                {
                    blPercent = true;
                    dblConv /= 100;
                    newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, dblConv);
                }
                else
                {
                    // For example, with formatHAL set, a numeric value in CSV column 3 is shaded,
                    // but one in column 4 is not.
                    if (double.TryParse(strThis, out dblConv))
                    {
                        // With hidden significance columns, numeric values in odd CSV columns get
                        // the shaded no-percent style.
                        if (formatHAL && (u % 2) == 1)
                            formatHALShade = true;
                        newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, dblConv);
                    }

                    else
                        newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, strThis);
                }

                // UC rows use the unweighted position, which OutputTable never sets.
                if (Sc[0] == "UC")
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleBFPVU[dpw.PercentagesDP];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleBFU[dpw.UnweightedFiguresDP];
                }
                else if (Sc[0] == "RW")
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)smfc];
                    else if (formatHALShade)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPVNPCS[dpw.PercentagesDP][(int)smfc];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFW[dpw.WeightedFiguresDP][(int)smfc];
                }
                else if (Sc[0] == "PV")
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)smfc];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPVNPCS[dpw.PercentagesDP][(int)smfc];
                }
                else if (Sc[0] == "PH")
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPH[dpw.PercentagesDP][(int)smfc];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPHNPCS[dpw.PercentagesDP][(int)smfc];
                }
                else if (Sc[0] == "PT" || Sc[0] == "PI")
                {
                    if (blPercent)
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)smfc];
                    else
                        newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleNFPVNPCS[dpw.PercentagesDP][(int)smfc];
                }

                newRow.AppendChild(newCell);
            }

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes a spacer row of height 8. Only column B is styled, so the label column's border
        /// carries on through the gap.
        /// </summary>
        public static void OutputBlankRow(ExcelTableInfo Xti)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringBL));
            newRow.Height = 8;
            newRow.CustomHeight = true;

            Cell newCell = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRTL;
            newRow.AppendChild(newCell);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, true, false));

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes the MK line as its own row. Every marker is trimmed and always gets the Grey
        /// style, so the marker row is never shaded.
        /// </summary>
        public static void OutputRowMarkers(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringMK));

            Cell newCell = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar, Sc[1]);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRTL;
            newRow.AppendChild(newCell);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, true, false));

            for (int u = 2; u < Sc.Count; u++)
            {
                newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, Sc[u].Trim());
                SigMarkerFillColour smfc = SigMarkerFillColour.Grey;

                newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleMK[(int)smfc];
                newRow.AppendChild(newCell);
            }

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes a stats row. A label starting with "Standard" or "Error", ignoring case, picks
        /// the standard-deviation styles. Any other label, such as "Mean", picks the means styles.
        /// </summary>
        public static void OutputRowStats(ExcelTableInfo Xti, DecimalPlaceWhich dpw, StringCollection Sc, string[] StrMarkers, SigMarkerFillColour[] Smfcs)
        {
            bool blSD = false;
            if (Sc[1].StartsWith("Standard", StringComparison.CurrentCultureIgnoreCase))
                blSD = true;
            else if (Sc[1].StartsWith("Error", StringComparison.CurrentCultureIgnoreCase))
                blSD = true;

            Row newRow = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(newRow);

            newRow.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringRS));

            Cell newCell = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowLabel);
            newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleRTL;
            newRow.AppendChild(newCell);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, false, true, false));

            for (int u = 2; u < Sc.Count; u++)
            {
                string strThis = Sc[u];
                SigMarkerFillColour smfc = SigMarkerFillColour.Grey;
                if (Smfcs != null && Smfcs.Length > u)
                    smfc = Smfcs[u];

                if (StrMarkers != null && StrMarkers.Length > u)
                {
                    if (!string.IsNullOrWhiteSpace(StrMarkers[u]))
                        strThis = strThis + " " + StrMarkers[u];
                }

                double dblConv;
                // A marker appended to a value stops it parsing, so "3.2 a" is written as text
                // with the stats style.
                if (double.TryParse(strThis, out dblConv))
                    newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, dblConv);
                else
                    newCell = OpenXMLHandling.MakeCell(u + 1, Xti.RowsSoFar, strThis);

                if (blSD)
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleSTATD[dpw.StandardDeviationDP][(int)smfc];
                else
                    newCell.StyleIndex = (uint)Xti.Tsi.IndexStyleSTATM[dpw.MeansDP][(int)smfc];

                newRow.AppendChild(newCell);
            }

            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Returns the marker text for each column, or null when there are none.
        /// </summary>
        public static string[] GetRowMarkers(StringCollection Sc)
        {
            int intEnd = Sc.Count;
            // Trailing blank cells are trimmed. A line with no markers past the two label columns
            // gives null, which means no markers.
            for (; intEnd > 2 && string.IsNullOrWhiteSpace(Sc[intEnd - 1]);)
                --intEnd;

            // A line with two fields or fewer, or with only blanks after field 1, gives null.
            if (intEnd <= 2)
                return null;

            // Slots 0 and 1 are blank, so indexes line up with the CSV columns.
            string[] strRet = new string[intEnd];
            strRet[0] = "";
            strRet[1] = "";
            for (int u = 2; u < intEnd; u++)
            {
                strRet[u] = Sc[u].Trim();
            }

            return strRet;
        }

        /// <summary>
        /// Returns one fill colour for each marker column, or null for a missing or empty marker
        /// set.
        /// </summary>
        public static SigMarkerFillColour[] GetRowColours(string[] strMarkers)
        {
            // GetRowMarkers never returns a non-null array of length two or less, so null here
            // comes only from a null input.
            if (strMarkers == null || strMarkers.Length <= 2)
                return null;

            SigMarkerFillColour[] smfc = new SigMarkerFillColour[strMarkers.Length];
            smfc[0] = SigMarkerFillColour.Grey;
            smfc[1] = SigMarkerFillColour.Grey;
            for (int u = 2; u < strMarkers.Length; u++)
            {
                string strThis = strMarkers[u];
                // The count of leading '+' or '-' picks the shade: one is pale, two is strong,
                // three or more is solid. Cyan is used for '+' and yellow for '-'.
                if (strThis.StartsWith("+"))
                {
                    if (strThis.StartsWith("++"))
                    {
                        if (strThis.StartsWith("+++"))
                            smfc[u] = SigMarkerFillColour.SoldCyan;
                        else
                            smfc[u] = SigMarkerFillColour.StrongCyan;
                    }
                    else
                        smfc[u] = SigMarkerFillColour.PaleCyan;
                }
                else if (strThis.StartsWith("-"))
                {
                    if (strThis.StartsWith("--"))
                    {
                        if (strThis.StartsWith("---"))
                            smfc[u] = SigMarkerFillColour.SoldYellow;
                        else
                            smfc[u] = SigMarkerFillColour.StrongYellow;
                    }
                    else
                        smfc[u] = SigMarkerFillColour.PaleYellow;
                }
                else
                    smfc[u] = SigMarkerFillColour.Grey;
            }

            return smfc;
        }
        /// <summary>
        /// Runs only for CsvTC and does nothing for any other purpose. It shows the spread options
        /// dialog and then the global formats dialog. Each WPF window is owned by the main form so
        /// it stays above it while modal.
        /// </summary>
        public static void GetFormatsForCSV(Companion mainClass, ProjectSettings ps, ProjectDetailsPortable Pdp, PurposeOfSTP Pos, TablesDetailsClassic tdc)
        {
            if (Pos == PurposeOfSTP.CsvTC)
            {
                WpfSpreadOptions wpto = new WpfSpreadOptions(ps, Pdp, PurposeOfSTP.CsvTC, tdc.Tdcg);
                new System.Windows.Interop.WindowInteropHelper(wpto).Owner = mainClass.Handle;
                wpto.ShowDialog();

                // Formats are read back only after the options dialog closes, so the global
                // formats dialog edits the current project settings.
                tdc.Tdcg.FsListGlobal = CheckTablesClass.GetProjectFormats(Pdp);
                // FiArrayTables is reset from the project's FiArray each time this runs.
                Pdp.FiArrayTables = HandleFormats.CopyFormatArray(Pdp.FiArray);

                // The global formats dialog receives tdc.Tdcg.FsListGlobal, the list that
                // ConvertCSV later applies over the project formats.
                WpfFormats wfGlobal = new WpfFormats(ps, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.GlobalForProject, tdc.Tdcg.FsListGlobal);
                new System.Windows.Interop.WindowInteropHelper(wfGlobal).Owner = mainClass.Handle;
                wfGlobal.ShowDialog();
            }
        }
        #endregion
    }
}
