/*
 * Runs a saved data export without user interaction: it reads an XML export definition, optionally
 * builds and checks a record filter, loads the data file, and writes the chosen entries of each
 * passing record to an .xlsx or CSV file. DoExportNow drives the steps in a fixed order:
 * ReadExportFile, then ScanDataForSizes, then CreateExportedData, then the writer. The
 * EntryListExport objects in the definition carry state between the steps. The scan stores column
 * counts and digit widths on them, and the table builder stores each entry's start column and
 * column count for the header row, the question-text row and the data rows to share.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Program
    {
    /// <summary>
    /// Holds only static methods and no fields of its own. All state moves between the steps
    /// through the DataExportDetails, DefTestCollection and DataFileData objects passed from call
    /// to call.
    /// </summary>
    class CodeRunDataExport
        {
#pragma warning disable 1998
        /// <summary>
        /// Runs one saved export from start to finish and reports progress on the console. It
        /// returns false when the export definition cannot be read, when the filter has errors,
        /// when no data file is set or found, or when any step throws. The output file takes its
        /// name from the data file name plus a fixed suffix, so a new run overwrites the previous
        /// output.
        /// </summary>
        public static bool DoExportNow(bool noStop, ProjectDistinct pdMain, string strFileName)
            {
            // Exceptions from any step end up in the catch below and make the method return false.
            // ScanDataForSizes is the exception, because it catches its own errors.
            // CreateExportedData rethrows, so its failures arrive here as well.
            try
                {
                Console.WriteLine("    Reading export file: " + strFileName);
                DataExportDetails ded;
                DefTestCollection dtc;
                EntryLog elFilter;
                // Passing true makes a read failure print a console line and return false, instead
                // of showing a message box that would wait for a user.
                if (!ReadExportFile(true, pdMain, strFileName, out ded, out dtc, out elFilter))
                    {
                    Console.WriteLine(">> Export request failed: " + strFileName);
                    return false;
                    }
                // ReadExportFile only writes to elFilter when the definition uses a filter, and
                // CheckBuildFilter logs problems with the filter syntax there. Any content at all
                // stops the export, so it never runs with a partly built filter.
                if (elFilter.HasContents)
                    {
                    Console.WriteLine(">> Export request failed (filter): " + strFileName);
                    return false;
                    }
                if (String.IsNullOrWhiteSpace(ded.StrDataFile))
                    {
                    Console.WriteLine(">> Export request failed (no data file set): " + strFileName);
                    return false;
                    }

                // read the data file
                Console.WriteLine("    Reading data file: " + ded.StrDataFile);
                string strFullDataFileName = GeneralProject.SetRelativeToProject(pdMain.Pdp, ded.StrDataFile);
                // A name without its extension takes the data extension, as OpenRawData gives it.
                if (!System.IO.File.Exists(strFullDataFileName) && System.IO.Path.GetExtension(strFullDataFileName).Length < 3)
                    strFullDataFileName = System.IO.Path.ChangeExtension(strFullDataFileName, pdMain.Pdp.BinaryDataFormat ? ".cba" : ".asc");
                // Messages from the data reader are collected in this log. It is a separate log
                // from the one CreateExportedData fills while building rows.
                EntryLog elDataFile = new EntryLog(AllTexts.INF_Log_Load, strFullDataFileName);
                DataFileData dfd;
                // A missing file would be made empty by the raw reader, which stops on a message box.
                if (!System.IO.File.Exists(strFullDataFileName) ||
                    !CodeReadData.ReadDataFile(false, true, pdMain, strFullDataFileName, ded.UsingVerbatimFile, elDataFile, out dfd) || dfd.drp != DataReadProgress.Loaded)
                    {
                    // Three cases share this one not-found message: a missing file, a failed read,
                    // and a read that ends in any state other than Loaded.
                    Console.WriteLine(">> " + AllTexts.ERR_File_NotFound + " " + strFullDataFileName);
                    return false;
                    }

                // Work out the scan size for each of the Response type entries
                Console.WriteLine("    Scanning for data sizes");
                // Must run before CreateExportedData. The column count for multi-response entries
                // with no fixed count, and the default digit and decimal widths, come from the
                // ColumnsNeeded, DigitsNeeded and DecimalsNeeded values this scan leaves on each
                // entry.
                ScanDataForSizes(dfd, ded, dtc);

                // Create the output table
                Console.WriteLine("    Creating exported data");
                DataLog dlLog;
                SpreadFileDetails sfdOutput;
                // Fills sfdOutput with a DataSet holding one table of string cells. Problems in
                // single cells go to dlLog and do not stop the export.
                CreateExportedData(ded, dfd, dtc, out dlLog, out sfdOutput);

                // write it out
                if (ded.eo == ExportOverall.PortableOpenXML || ded.eo == ExportOverall.Excel)
                    {
                    // The name keeps the full data file name, extension included. For example,
                    // "wave1.cba" gives "wave1.cba " followed by the fixed suffix text and
                    // ".xlsx", in the data file's folder.
                    string strFileToWrite = strFullDataFileName + " " + AllTexts.INF_Data_ExportedAuto + ".xlsx";
                    Console.WriteLine("    Writing exorted file: " + strFileToWrite);
                    // Every cell built by CreateExportedData is a string, so StringsToNumbers is
                    // set for the spreadsheet writer, together with the scope covering all rows.
                    DataTableOptions dtos = new DataTableOptions();
                    dtos.Dtos = DataTableOutputScope.AllRows;
                    dtos.ColumnsOut = new List<int>();
                    // Lists every column index in order. A table with 5 columns gives 0, 1, 2, 3
                    // and 4.
                    for (int ii = 0; ii < sfdOutput.DtInUse.Columns.Count; ii++)
                        dtos.ColumnsOut.Add(ii);
                    dtos.StringsToNumbers = true;
                    OpenXMLHandling.CreateExcelDocument(dtos, sfdOutput.DsSpread, strFileToWrite);
                    }
                else
                    {
                    string strFileToWrite = strFullDataFileName + " " + AllTexts.INF_Data_ExportedAuto + ".csv";
                    Console.WriteLine("    Writing exported file: " + strFileToWrite);
                    // SaveDataToCSV works from the SpreadFileDetails object. The target name, the
                    // table taken from DsSpread at WhichWorksheet, and a fresh log are therefore
                    // set on it before the call.
                    sfdOutput.StrFullFileName = strFileToWrite;
                    sfdOutput.DtInUse = sfdOutput.DsSpread.Tables[sfdOutput.WhichWorksheet];
                    sfdOutput.ElLogSpread = new EntryLog("", "");
                    HandleSpread.SaveDataToCSV(sfdOutput, CSVSaveType.AsCSV);
                    }
                }
            catch (Exception exc)
                {
                // Only the exception message is printed. The method reports failure by returning
                // false and does not rethrow.
                Console.WriteLine(" >> Export request failed: " + exc.Message);
                return false;
                }
            Console.WriteLine("    Exporting finished");
            return true;
            }
#pragma warning restore 1998

        /// <summary>
        /// Deserializes the export definition into ded and checks each listed entry against the
        /// project. When the definition asks for a filter, it builds the filter into dtc and checks
        /// it into elFilter. All three out values are created first, so callers get usable objects
        /// even after a failure. It returns false only when reading fails and noStop is set. With
        /// noStop false, the error is shown in a message box, ded stays at its default, and the
        /// filter step and the true result follow.
        /// </summary>
        public static bool ReadExportFile(bool noStop, ProjectDistinct pdMain, string strFileName, out DataExportDetails ded,
                                                                                out DefTestCollection dtc, out EntryLog elFilter)
            {
            ded = new DataExportDetails();
            dtc = new DefTestCollection();
            elFilter = new EntryLog("", "");
            // Built once from the project details and handed to every ExportCheckEntry call in the
            // loop below.
            EntryDataInfoCollection edic = new EntryDataInfoCollection(pdMain.Pdp);
            XmlTextReader tempReader = null;
            try
                {
                tempReader = new XmlTextReader(strFileName);
                // DTD declarations are skipped and no resolver is set, so reading the definition
                // does not fetch any external resource the XML refers to.
                tempReader.DtdProcessing = DtdProcessing.Ignore;
                tempReader.XmlResolver = null;
                XmlSerializer x = new XmlSerializer(typeof(DataExportDetails));
                ded = (DataExportDetails)x.Deserialize(tempReader);
                // An exception thrown while checking any one entry lands in the same catch as a
                // parse error, and is handled the same way.
                foreach (EntryListExport ele in ded.elec)
                    ele.ExportCheckEntry(pdMain, edic);
                }
            catch (Exception exc)
                {
                if (noStop)
                    {
                    Console.WriteLine("Unable to read the file: " + strFileName);
                    return false;
                    }
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            // Sits after the catch, so the reader is closed both after a successful read and after
            // the message-box path.
            if (tempReader != null)
                tempReader.Close();

            // project filter
            if (ded.useFilter)
                {
                // Replaces the empty collection made at the start with one built from the stored
                // filter syntax. Problems go into elFilter, which DoExportNow treats as a reason
                // to stop.
                dtc = new DefTestCollection(ded.strFilterSyntax);
                CheckFilterClass.CheckBuildFilter(elFilter, pdMain.Pdp, dtc);
                }
            return true;
            }


        /// <summary>
        /// Work out the scan size for each of the Response type entries
        /// </summary>
        /// <param name="dfd">data</param>
        /// <param name="ded">export collection</param>
        /// <param name="dtc">filter</param>
        public static void ScanDataForSizes(DataFileData dfd, DataExportDetails ded, DefTestCollection dtc)
            {
            // With no data or no table there is nothing to measure. The method returns and leaves
            // every entry's sizes as they were.
            if (dfd == null || dfd.drb == null || dfd.drb.DataTable == null)
                return;
            try
                {
                bool filter = ded.useFilter;
                DataRecordBlock drb = dfd.drb;
                DataTable dt = drb.DataTable;
                // A separate log for the filter checks made while scanning, kept apart from the
                // log that CreateExportedData fills for the same records.
                DataLog dlLog2 = new DataLog("", "", 100);
                // and scan each row
                foreach (DataRow dr in dt.Rows)
                    {
                    // Uses the same filter test as CreateExportedData, so the sizes are measured
                    // over exactly the records that are later written.
                    if (filter)
                        {
                        // Yes, there is a possibility that two people will have exactly the same datestamp, but its small
                        RawSerialDetail srd = new RawSerialDetail((long)dr[(int)DataConstants.ColumnSerial], (int)dr[(int)DataConstants.ColumnSequence]);
                        // The serial and sequence cells are unboxed directly to long and int. A
                        // cell stored as any other type throws InvalidCastException, which the
                        // catch at the end turns into a message box and which ends the scan for
                        // all remaining rows.
                        DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, srd, dr, dlLog2);
                        DataLogItemTypes dlLogItemType = DataLogItemTypes.Success;
                        bool used = false;
                        bool isDefinitionTrue = drb.IsDefinitionTrue(drqc, "", dtc, ref used, ref dlLogItemType);        // drqc is updated if we need it later
                        if (!isDefinitionTrue)
                            continue;   // do not need this record: can ignore
                        }

                    // this record is used, so its true, and we must scan the entries
                    // to see whether the max answer for this row is greater than
                    // any we already had
                    foreach (EntryListExport ele in ded.elec)
                        {
                        // Blank cells never widen any size.
                        if (dr[ele.ColumnInData] == DBNull.Value)
                            continue;                        // this entry is blank
                        Entry ent = ele.GetEntry;
                        // Only question or variable entries are measured. An entry whose GetEntry
                        // is null is skipped here.
                        if (ent == null || !ent.IsQuestionOrVariable)
                            continue;                    // is not one of the response types
                        QueVarEntry qve = (QueVarEntry)ent;
                        
                        // Counts the responses in this record that will take an output column:
                        // numbers found in the response list whose text is not blank, or any
                        // listed number when csResponseUnallocated is Checked. Example: the cell
                        // gives 2, 5 and 9, but 9 is not in the list and 5 has blank text with the
                        // option unchecked, so rowLength is 1.
                        if (ent.AnswerType == AnswerType.TextOption)     // the response scan options
                            {
                            // need the list of response positions
                            string strResponses = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                            if (String.IsNullOrWhiteSpace(strResponses))
                                continue;
                            int[] multiInts = DataConvert.GetMultiIntFromDataQuick(strResponses);
                            int rowLength = 0;
                            foreach (int tstNo in multiInts)
                                {
                                int indRes = qve.ResponseList.FindIndexOfNumber(tstNo);
                                if (indRes >= 0)
                                    {
                                    if (!String.IsNullOrWhiteSpace(qve.ResponseList[indRes].Text) ||
                                            ele.ethi.csResponseUnallocated == CheckState.Checked)
                                        rowLength++;
                                    }
                                }
                            // ColumnsNeeded keeps the largest count seen over all measured
                            // records. It is used later when no fixed column count is set.
                            if (rowLength > ele.ColumnsNeeded)
                                ele.ColumnsNeeded = rowLength;
                            }
                        // The width is the length of the decimal string, minus sign included. A
                        // value of -42 gives 3, and 1234 gives 4.
                        if (ent.AnswerType == AnswerType.Integer)     // the response scan options
                            {
                            long val = GetCell.GetLongFromDR(dr[ele.ColumnInData]);
                            int rowDigits = val.ToString().Length;
                            if (rowDigits > ele.DigitsNeeded)
                                ele.DigitsNeeded = rowDigits;
                            }
                        else if (ent.AnswerType == AnswerType.Float)     // the response scan options
                            {
                            double val = GetCell.GetDoubleFromDR(dr[ele.ColumnInData]);
                            // Formats with 20 fixed decimals in the invariant culture, then trims
                            // the trailing zeros. For 12.5 this gives "12.5". The point is at
                            // index 2, so DigitsNeeded is at least 2, and 4 - 2 - 1 gives 1
                            // decimal. For -3.25, the point at index 2 counts the minus sign.
                            string strValue = val.ToString("F20", System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0');
                            int rowPosOfDec = strValue.IndexOf('.');
                            // For a string without a point, the whole length is taken as the digit
                            // count.
                            if (rowPosOfDec < 0)
                                rowPosOfDec = strValue.Length;
                            if (rowPosOfDec > ele.DigitsNeeded)
                                ele.DigitsNeeded = rowPosOfDec;
                            rowPosOfDec = strValue.LastIndexOf('.');
                            if (rowPosOfDec < 0 || rowPosOfDec == strValue.Length - 1)
                                // ignoring .0 on the end of the line 
                                rowPosOfDec = 1;
                            else
                                rowPosOfDec = strValue.Length - rowPosOfDec - 1;
                            if (rowPosOfDec > ele.DecimalsNeeded)
                                ele.DecimalsNeeded = rowPosOfDec;
                            }
                        }
                    }
                }
            catch (Exception exc)
                {
                // The error is shown and the method returns normally. DoExportNow then goes on to
                // build the table with whatever sizes were set before the failure.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }


        /// <summary>
        /// Builds the output table from the sized entries. First the column headers, then an
        /// optional question-text row, then one row per record that passes the filter. Returns the
        /// number of record rows, not counting the question-text row. Per-cell failures are logged
        /// in dlLog and the row is still written. Any other failure is thrown on to the caller, which
        /// reports it and writes no file.
        /// </summary>
        public static int CreateExportedData(DataExportDetails ded, DataFileData dfd, DefTestCollection dtc,
                                                                out DataLog dlLog, out SpreadFileDetails sfdOutput)
            {
            dlLog = new DataLog("", "", 100);
            // A running start column. Each included entry starts where the columns of the included
            // entries before it ended.
            int columnToUseCalc = 0;
            int rowCount = 0;
            // a spreadsheet for the output with a single worksheet
            sfdOutput = new SpreadFileDetails(true);
            sfdOutput.CftSpread = CSVFileType.Tabbed;
            sfdOutput.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            sfdOutput.Extracted = true;
            DataTable dtOut = new DataTable();
            sfdOutput.DsSpread.Tables.Add(dtOut);
            sfdOutput.DsSpread.AcceptChanges();
            sfdOutput.DtInUse = dtOut;

            try
                {
                DataRecordBlock drb = dfd.drb;
                // create the column titles
                dtOut.TableName = drb.DataTable.TableName;          // just for information
                foreach (EntryListExport ele in ded.elec)
                    {
                    // Excluded entries get no columns and no ColumnOutStart. The question-text and
                    // record loops skip them in the same way, so the positions stay aligned.
                    if (!ele.includeEntry)          // not using this entry
                        continue;
                    // Example: included entries A with 1 column, B with 3 and C give start columns
                    // 0, 1 and 4. Only the multi-response branches assign ColumnsToUse here, so
                    // single-column entries rely on the value the entry already holds when it is
                    // added at the end of the loop.
                    ele.ColumnOutStart = columnToUseCalc;
                    Entry ent = ele.GetEntry;
                    if (ent.IsQuestionOrVariable)
                        {
                        QueVarEntry qve = (QueVarEntry)ent;
                        // Every column is typed String. Numbers, dates and times are formatted
                        // into text when the cells are filled.
                        if (ent.AnswerType == AnswerType.TextSingle)
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                        else if (ent.AnswerType == AnswerType.TextOption && ele.ethi.csMultiOne != CheckState.Checked)
                            {
                            // One fixed column for each response in the list, skipping PrintOnly
                            // responses. A response with blank text is counted when
                            // csResponseUnallocated is anything but Unchecked. Example: entry "Q5"
                            // with multi header "_" and response 3 gives a column named "Q5_3".
                            if (ele.ethi.csMultiEach == CheckState.Checked)
                                {
                                // add column to contain each response
                                int modarityAdded = 0;
                                foreach (Response res in qve.ResponseList)
                                    {
                                    if (res.PrintOnly)
                                        continue;
                                    if (ele.ethi.csResponseUnallocated != CheckState.Unchecked || !String.IsNullOrWhiteSpace(res.Text))
                                        {
                                        string strColumnName = ele.strEntryName + ele.ethi.strMultiHeader + res.ResponseNumber;
                                        dtOut.Columns.Add(new DataColumn(strColumnName, Type.GetType("System.String")));
                                        modarityAdded++;
                                        }
                                    }
                                ele.ColumnsToUse = modarityAdded;
                                }
                            else
                                {
                                // add column(s) to contain each response
                                if (ele.ethi.multiColumns > 0)             // have we set anything in the array?
                                    ele.ColumnsToUse = ele.ethi.multiColumns;
                                else
                                    ele.ColumnsToUse = ele.ColumnsNeeded;
                                for (int ii = 1; ii <= ele.ColumnsToUse; ii++)
                                    {
                                    string strColumnName = ele.strEntryName + ele.ethi.strMultiHeader + ii;
                                    dtOut.Columns.Add(new DataColumn(strColumnName, Type.GetType("System.String")));
                                    }
                                }
                            }
                        else if (ent.AnswerType == AnswerType.Integer)
                            {
                            // When the user has not fixed the digit count, the width measured by
                            // the scan is written into valueDigits on the entry's settings.
                            if (ele.ethi.csValueSetDigits == CheckState.Unchecked)
                                ele.ethi.valueDigits = ele.DigitsNeeded;
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                            }
                        else if (ent.AnswerType == AnswerType.Float)
                            {
                            // The same applies to both digits and decimals for Float entries. Each
                            // is taken from the scan only when its checkbox is Unchecked.
                            if (ele.ethi.csValueSetDigits == CheckState.Unchecked)
                                ele.ethi.valueDigits = ele.DigitsNeeded;
                            if (ele.ethi.csValueSetDecimals == CheckState.Unchecked)
                                ele.ethi.valueDecimals = ele.DecimalsNeeded;
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                            }
                        else
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                        }
                    else
                        dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                    // Moves the start position on by the entry's column count, ready for the next
                    // included entry.
                    columnToUseCalc += ele.ColumnsToUse;
                    }
                dtOut.Rows.Clear();                             // get rid of any rows that may have found their way in
                dtOut.AcceptChanges();
                // The optional second header row. Its cells are placed by ColumnOutStart, so they
                // line up with the columns created above.
                if (ded.AddQuestionText)
                    {
                    object[] rowForQues = new object[dtOut.Columns.Count];
                    foreach (EntryListExport ele in ded.elec)
                        {
                        if (!ele.includeEntry)          // not using this entry
                            continue;
                        Entry ent = ele.GetEntry;
                        if (ent.IsQuestionOrVariable && ent.AnswerType == AnswerType.TextOption && ele.ethi.csMultiOne != CheckState.Checked)
                            {
                            QueVarEntry qve = (QueVarEntry)ent;
                            // Uses the same response selection as the column headers, so the k-th
                            // counted response's text lands in column ColumnOutStart + k. When
                            // csResponseAsText is Checked, the else branch runs instead and
                            // repeats the entry text.
                            if (ele.ethi.csMultiEach == CheckState.Checked && ele.ethi.csResponseAsText != CheckState.Checked)
                                {
                                // add each response
                                int modarityAdded = 0;
                                foreach (Response res in qve.ResponseList)
                                    {
                                    if (res.PrintOnly)
                                        continue;
                                    if (ele.ethi.csResponseUnallocated != CheckState.Unchecked || !String.IsNullOrWhiteSpace(res.Text))
                                        {
                                        rowForQues[ele.ColumnOutStart + modarityAdded++] = ent.Text + AllTexts.INF_Separator_Text + res.Text;
                                        }
                                    }
                                }
                            else
                                {
                                // one or more items but repeats the same (for free text or single)
                                for (int ii = 1; ii <= ele.ColumnsToUse; ii++)
                                    rowForQues[ele.ColumnOutStart + ii - 1] = ent.Text;
                                }
                            }
                        else
                            rowForQues[ele.ColumnOutStart] = ent.Text;
                        }
                    // This row is not counted in the returned rowCount.
                    dtOut.Rows.Add(rowForQues);
                    }

                // read through the records
                foreach (DataRow dr in drb.DataTable.Rows)
                    {
                    // The same direct unboxing as in the scan. A mismatched cell type throws here,
                    // outside the per-cell try, so it reaches the outer catch and is passed on to
                    // the caller.
                    RawSerialDetail srd = new RawSerialDetail((long)dr[(int)DataConstants.ColumnSerial], (int)dr[(int)DataConstants.ColumnSequence]);
                    // drqc carries the record through the filter check, the per-entry IsFiltered
                    // test and the error log. Its Entry is reset for each entry further down.
                    DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, srd, dr, dlLog);
                    DataLogItemTypes dlLogItemType = DataLogItemTypes.Success;
                    object[] newRowToWrite;
                    // maybe not use this data row if it fails the filter
                    if (ded.useFilter)
                        {
                        bool used = false;
                        bool isDefinitionTrue = drb.IsDefinitionTrue(drqc, "", dtc, ref used, ref dlLogItemType);        // drqc is updated if we need it later
                        if (!isDefinitionTrue)
                            continue;   // do not need this record: can ignore
                        }
                    // write each row that is needed
                    newRowToWrite = new object[dtOut.Columns.Count];
                    foreach (EntryListExport ele in ded.elec)
                        {
                        if (!ele.includeEntry)          // not using this entry
                            continue;
                        Entry ent = ele.GetEntry;
                        // Set before any test, so that IsFiltered and the catch's log item both
                        // refer to the current entry.
                        drqc.Entry = ent;
                        // A failure in one cell is logged as SpreadUnknown with the record's
                        // serial and the entry. The loop then moves to the next entry, and the
                        // record's row is still added.
                        try
                            {
                            // Logic entries write strTrue or strFalse into one column. The
                            // continue skips the question handling below.
                            if (ent.EntryType == EntryTypes.Logic)
                                {
                                if (GetCell.GetBoolFromDR(dr[ele.ColumnInData]))
                                    newRowToWrite[ele.ColumnOutStart] = ele.ethi.strTrue;
                                else
                                    newRowToWrite[ele.ColumnOutStart] = ele.ethi.strFalse;
                                continue;
                                }
                            // When IsFiltered reports true for this entry in this record, the
                            // entry's cells stay empty.
                            if (ent.IsQuestionOrVariable)
                                {
                                if (drb.IsFiltered(drqc, ref dlLogItemType))
                                    continue;
                                QueVarEntry qve = (QueVarEntry)ent;
                                // Only TextOption and TextSingle are handled for list responses.
                                // Any other answer type with a response list writes nothing.
                                if (qve.HasResponseFromList)
                                    {
                                    if (ent.AnswerType == AnswerType.TextOption)
                                        {
                                        // need the list of response positions
                                        int[] multiInts = { };
                                        string strResponses = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                        if (!String.IsNullOrWhiteSpace(strResponses))
                                            multiInts = DataConvert.GetMultiIntFromDataQuick(strResponses);
                                        // Three layouts follow. csMultiEach gives one fixed column
                                        // per response, otherwise responses are packed into
                                        // columns in data order, and csMultiOne, handled in the
                                        // else, puts all responses into one column.
                                        if (ele.ethi.csMultiOne != CheckState.Checked)
                                            {
                                            int rowLength = 0;
                                            if (ele.ethi.csMultiEach == CheckState.Checked)
                                                {
                                                // Advances for every counted response in list order,
                                                // whether or not the record chose it. Column k
                                                // therefore always belongs to the same response as
                                                // header k. Example: list 1, 2, 3 with a record
                                                // holding 2 gives empty marker, then 2's value, then
                                                // empty marker.
                                                int columnToFill = 0;
                                                // add column to contain each response
                                                foreach (Response res in qve.ResponseList)
                                                    {
                                                    if (res.PrintOnly)
                                                        continue;
                                                    if (ele.ethi.csResponseUnallocated != CheckState.Unchecked || !String.IsNullOrWhiteSpace(res.Text))
                                                        {
                                                        // see if this response in on the list used in this record
                                                        bool toBeUsed = false;
                                                        foreach (int tstNo in multiInts)
                                                            {
                                                            if (tstNo == res.ResponseNumber)
                                                                {
                                                                toBeUsed = true;
                                                                break;
                                                                }
                                                            }
                                                        // write with 0 or blank
                                                        if (toBeUsed)
                                                            {
                                                            // A column past ColumnsToUse is never written. The
                                                            // overflow is logged as SpreadTooManyResponses
                                                            // instead.
                                                            if (columnToFill >= ele.ColumnsToUse)
                                                                dlLog.AddItem(DataLogItemTypes.SpreadTooManyResponses, srd, ent);
                                                            else
                                                                {
                                                                // The cell value is chosen in this order: the
                                                                // response text when csResponseAsText is Checked and
                                                                // the text is not blank; else strMultiUseInstead
                                                                // when it is set; else strResponseBefore followed by
                                                                // the number in GetResponseFormat.
                                                                if (ele.ethi.csResponseAsText == CheckState.Checked && !String.IsNullOrWhiteSpace(res.Text))
                                                                    newRowToWrite[ele.ColumnOutStart + columnToFill] = res.Text;
                                                                else
                                                                    {
                                                                    if (!String.IsNullOrWhiteSpace(ele.ethi.strMultiUseInstead))
                                                                        newRowToWrite[ele.ColumnOutStart + columnToFill] = ele.ethi.strMultiUseInstead;
                                                                    else
                                                                        newRowToWrite[ele.ColumnOutStart + columnToFill] = ele.ethi.strResponseBefore + res.ResponseNumber.ToString(ele.ethi.GetResponseFormat);
                                                                    }
                                                                }
                                                            }
                                                        else
                                                            newRowToWrite[ele.ColumnOutStart + columnToFill] = ele.ethi.strResponseEmptyMulti;
                                                        columnToFill++;
                                                        }
                                                    }
                                                }
                                            else
                                                {
                                                // add separate columns for each response
                                                foreach (int tstNo in multiInts)
                                                    {
                                                    // Packs the record's numbers in the order they
                                                    // appear in the data. Numbers not found in the list
                                                    // are skipped, and rowLength is the next free
                                                    // column. Each response that does not fit is logged
                                                    // once as SpreadTooManyResponses.
                                                    int indRes = qve.ResponseList.FindIndexOfNumber(tstNo);
                                                    if (indRes >= 0)
                                                        {
                                                        string strItemResponse = qve.ResponseList[indRes].Text;
                                                        // With text output, a blank-text response is written
                                                        // only when csResponseUnallocated is Checked. In
                                                        // that case the prefixed number is written in place
                                                        // of the text.
                                                        if (ele.ethi.csResponseAsText == CheckState.Checked)
                                                            {
                                                            if (!String.IsNullOrWhiteSpace(strItemResponse))
                                                                {
                                                                if (rowLength >= ele.ColumnsToUse)
                                                                    dlLog.AddItem(DataLogItemTypes.SpreadTooManyResponses, srd, ent);
                                                                else
                                                                    newRowToWrite[ele.ColumnOutStart + rowLength++] = strItemResponse;
                                                                }
                                                            else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                                {
                                                                if (rowLength >= ele.ColumnsToUse)
                                                                    dlLog.AddItem(DataLogItemTypes.SpreadTooManyResponses, srd, ent);
                                                                else
                                                                    newRowToWrite[ele.ColumnOutStart + rowLength++] = ele.ethi.strResponseBefore + tstNo.ToString(ele.ethi.GetResponseFormat);
                                                                }
                                                            }
                                                        else
                                                            {
                                                            // Without text output, the prefixed number is
                                                            // written when the response has text or when
                                                            // csResponseUnallocated is Checked.
                                                            if (!String.IsNullOrWhiteSpace(strItemResponse) ||
                                                                    ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                                {
                                                                if (rowLength >= ele.ColumnsToUse)
                                                                    dlLog.AddItem(DataLogItemTypes.SpreadTooManyResponses, srd, ent);
                                                                else
                                                                    newRowToWrite[ele.ColumnOutStart + rowLength++] = ele.ethi.strResponseBefore + tstNo.ToString(ele.ethi.GetResponseFormat);
                                                                }
                                                            }
                                                        }
                                                    }
                                                // When no column was filled, only the first column
                                                // gets strResponseEmptyMulti, and the others stay
                                                // empty.
                                                if (rowLength == 0)
                                                    newRowToWrite[ele.ColumnOutStart] = ele.ethi.strResponseEmptyMulti;
                                                }
                                            }
                                        else
                                            {
                                            // single column with multiple responses
                                            StringBuilder strRow = new StringBuilder();
                                            // One digit per counted response in list order,
                                            // followed by strMultiAfter. Example: list 1 to 4 with
                                            // a record holding 1 and 3 gives "1010" plus the
                                            // suffix.
                                            if (ele.ethi.csMultiBinary == CheckState.Checked)
                                                {
                                                // binary out
                                                foreach (Response res in qve.ResponseList)
                                                    {
                                                    if (res.PrintOnly)
                                                        continue;
                                                    if (ele.ethi.csResponseUnallocated != CheckState.Unchecked || !String.IsNullOrWhiteSpace(res.Text))
                                                        {
                                                        // see if this response in on the list used in this record
                                                        bool toBeUsed = false;
                                                        foreach (int tstNo in multiInts)
                                                            {
                                                            if (tstNo == res.ResponseNumber)
                                                                {
                                                                toBeUsed = true;
                                                                break;
                                                                }
                                                            }
                                                        // write with 0 or blank
                                                        if (toBeUsed)
                                                            strRow.Append('1');
                                                        else
                                                            strRow.Append('0');
                                                        }
                                                    }
                                                strRow.Append(ele.ethi.strMultiAfter);
                                                }
                                            else
                                                {
                                                // write the numbers from the data - filtering out responses we do not want
                                                foreach (int tstNo in multiInts)
                                                    {
                                                    int indRes = qve.ResponseList.FindIndexOfNumber(tstNo);
                                                    if (indRes >= 0)
                                                        {
                                                        string strItemResponse = qve.ResponseList[indRes].Text;
                                                        if (ele.ethi.csResponseAsText == CheckState.Checked)
                                                            {
                                                            if (!String.IsNullOrWhiteSpace(strItemResponse))
                                                                {
                                                                if (strRow.Length > 0 && ele.ethi.csMultiSeparator == CheckState.Checked)
                                                                    strRow.Append(ele.ethi.strMultiSeparator);
                                                                strRow.Append(strItemResponse);
                                                                }
                                                            else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                                {
                                                                if (strRow.Length > 0 && ele.ethi.csMultiSeparator == CheckState.Checked)
                                                                    strRow.Append(ele.ethi.strMultiSeparator);
                                                                strRow.Append(tstNo.ToString(ele.ethi.GetResponseFormat));
                                                                }
                                                            }
                                                        else
                                                            {
                                                            if (!String.IsNullOrWhiteSpace(strItemResponse) ||
                                                                    ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                                {
                                                                if (strRow.Length == 0)
                                                                    strRow.Append(ele.ethi.strResponseBefore);
                                                                else if (ele.ethi.csMultiSeparator == CheckState.Checked)
                                                                    strRow.Append(ele.ethi.strMultiSeparator);
                                                                strRow.Append(tstNo.ToString(ele.ethi.GetResponseFormat));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            // An empty result, including a binary string with an
                                            // empty suffix and no counted responses, becomes
                                            // strResponseEmptyMulti.
                                            if (strRow.Length > 0)
                                                newRowToWrite[ele.ColumnOutStart] = strRow.ToString();
                                            else
                                                newRowToWrite[ele.ColumnOutStart] = ele.ethi.strResponseEmptyMulti;
                                            }
                                        }
                                    else if (ent.AnswerType == AnswerType.TextSingle)
                                        {
                                        // A value of zero or below counts as no answer and writes
                                        // strResponseEmptySingle. A positive value is looked up in
                                        // the response list.
                                        int intRes = GetCell.GetIntFromDR(dr[ele.ColumnInData]);
                                        if (intRes > 0)
                                            {
                                            StringBuilder strRow = new StringBuilder();
                                            int indRes = qve.ResponseList.FindIndexOfNumber(intRes);
                                            string strItemResponse = qve.ResponseList[indRes].Text;
                                            // The same text-or-number choice as the multi-response
                                            // layouts. When neither case applies, an empty string
                                            // is written rather than the empty marker.
                                            if (ele.ethi.csResponseAsText == CheckState.Checked)
                                                {
                                                if (!String.IsNullOrWhiteSpace(strItemResponse))
                                                    strRow.Append(strItemResponse);
                                                else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                    {
                                                    strRow.Append(ele.ethi.strResponseBefore);
                                                    strRow.Append(intRes.ToString(ele.ethi.GetResponseFormat));
                                                    }
                                                }
                                            else
                                                {
                                                if (!String.IsNullOrWhiteSpace(strItemResponse) ||
                                                        ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                    {
                                                    strRow.Append(ele.ethi.strResponseBefore);
                                                    strRow.Append(intRes.ToString(ele.ethi.GetResponseFormat));
                                                    }
                                                }
                                            newRowToWrite[ele.ColumnOutStart] = strRow.ToString();
                                            }
                                        else
                                            newRowToWrite[ele.ColumnOutStart] = ele.ethi.strResponseEmptySingle;
                                        }
                                    }
                                else if (qve.HasResponseAsValue)
                                    {
                                    // A null cell writes strUseForUndefined only when
                                    // csValueUseForUndefined is Checked. Otherwise the cell stays
                                    // empty.
                                    if (dr[ele.ColumnInData] == DBNull.Value)
                                        {
                                        // undefined value
                                        if (ele.ethi.csValueUseForUndefined == CheckState.Checked)
                                            newRowToWrite[ele.ColumnOutStart] = ele.ethi.strUseForUndefined;
                                        }
                                    else if (ent.AnswerType == AnswerType.Integer)
                                        {
                                        // These ToString calls use the current culture, unlike the
                                        // invariant format used when scanning, so separators
                                        // follow the machine's settings.
                                        long lngRes = GetCell.GetLongFromDR(dr[ele.ColumnInData]);
                                        newRowToWrite[ele.ColumnOutStart] = lngRes.ToString(ele.ethi.GetIntegerFormat);
                                        }
                                    else if (ent.AnswerType == AnswerType.Float)
                                        {
                                        double dblRes = GetCell.GetDoubleFromDR(dr[ele.ColumnInData]);
                                        // A positive DecimalPlaces on the entry selects the
                                        // fixed-decimal format. Zero or below uses the general
                                        // float format.
                                        if (qve.DecimalPlaces > 0)
                                            newRowToWrite[ele.ColumnOutStart] = dblRes.ToString(ele.ethi.GetFloatFormatDecimal(qve.DecimalPlaces));
                                        else
                                            newRowToWrite[ele.ColumnOutStart] = dblRes.ToString(ele.ethi.GetFloatFormat);
                                        }
                                    else if (ent.AnswerType == AnswerType.Date)
                                        {
                                        // The numeric form is padded with D8 to eight digits with
                                        // leading zeros. The long and short forms follow the
                                        // current culture's date patterns.
                                        DateTime dtRes = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
                                        if (ele.ethi.csDateTimeNumber == CheckState.Checked)
                                            newRowToWrite[ele.ColumnOutStart] = DataConvertDT.DateTimeToYYYYMMDD(dtRes).ToString("D8");
                                        else if (ele.ethi.csDateTimeLong == CheckState.Checked)
                                            newRowToWrite[ele.ColumnOutStart] = dtRes.ToLongDateString();
                                        else
                                            newRowToWrite[ele.ColumnOutStart] = dtRes.ToShortDateString();
                                        }
                                    else if (ent.AnswerType == AnswerType.Time)
                                        {
                                        // The numeric form is padded with D6 to six digits. The
                                        // long and short forms use the current culture's time
                                        // patterns.
                                        DateTime dtRes = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
                                        if (ele.ethi.csDateTimeNumber == CheckState.Checked)
                                            newRowToWrite[ele.ColumnOutStart] = DataConvertDT.DateTimeToHHMMSS(dtRes).ToString("D6");
                                        else if (ele.ethi.csDateTimeLong == CheckState.Checked)
                                            newRowToWrite[ele.ColumnOutStart] = dtRes.ToLongTimeString();
                                        else
                                            newRowToWrite[ele.ColumnOutStart] = dtRes.ToShortTimeString();
                                        }
                                    }
                                else if (ent.AnswerType == AnswerType.Text)
                                    {
                                    string strRes = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (strRes != null)
                                        {
                                        // Truncation keeps the first characterLimit characters.
                                        // With a limit of 10, a 25-character answer keeps
                                        // characters 0 to 9, and shorter answers are left as they
                                        // are.
                                        if (ele.ethi.csCharacterLimit == CheckState.Checked && strRes.Length > ele.ethi.characterLimit)
                                            strRes = strRes.Remove(ele.ethi.characterLimit);
                                        newRowToWrite[ele.ColumnOutStart] = strRes;
                                        }
                                    }
                                else
                                    {
                                    // Any other answer type is written as the cell's string form,
                                    // without formatting.
                                    string strRes = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (strRes != null)
                                        newRowToWrite[ele.ColumnOutStart] = strRes;
                                    }
                                }
                            }
                        catch (Exception exc)
                            {
                            dlLog.AddItem(DataLogItemTypes.SpreadUnknown, drqc.RawSerialDetail, drqc.Entry, exc);
                            }
                        }
                    // The row is added even when some of its cells failed and were logged. Only
                    // these record rows are counted.
                    dtOut.Rows.Add(newRowToWrite);
                    rowCount++;
                    }
                dtOut.AcceptChanges();
                }
            catch (Exception)
                {
                // The bare throw keeps the original stack trace when the exception goes on to
                // DoExportNow.
                throw;
                }
            // The count excludes the question-text row. A definition with the question row and 3
            // passing records returns 3, while the table holds 4 rows.
            return rowCount;
            }
        }
    }
