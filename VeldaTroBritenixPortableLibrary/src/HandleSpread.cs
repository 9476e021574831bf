/*
 * Moves a DataTable held on a shared SpreadFileDetails object to and from delimited text, a
 * gzip-compressed tab-separated format, XML and Excel workbooks. Saving picks a target stream from
 * the CSVSaveType (a memory stream for the clipboard, a new file, or the truncated original file),
 * writes a header line from the column names and then one line per row, quoting fields through
 * TextToColumn. Loading opens a reader on the object's file stream or string, finds the encoding
 * and then the separator by trial reads through TryThis, and builds a splitting regex with
 * MakeRegexCSVSplit. ReadDataCSV then pulls records through ReadCSVRow into the DataTable. All
 * state passes through the SpreadFileDetails object: streams, reader, writer, separator, regex,
 * header and start rows, fault log and progress worker.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Windows;
using System.Globalization;
using System.IO.Compression;
using System.Threading;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Every member is static, so two saves or loads can run side by side only on separate
    /// SpreadFileDetails objects.
    /// </summary>
    public class HandleSpread
    {
        /// <summary>
        /// Comma, tab, double quote, CR and LF force quoting in TextToColumn(string) whatever the
        /// separator, so a semicolon-separated save still quotes a field that holds a comma.
        /// </summary>
        private const string strProblemChars = ",\t" + "\"" + "\r\n";
        private static readonly char[] ProblemChars = strProblemChars.ToCharArray();

        // QPSMR data file
        public static long SaveDataToQPSMRda(SpreadFileDetails sfd, CSVSaveType cst)
        {
            // A None request returns 0 before any field of sfd is changed.
            if (cst == CSVSaveType.None)
                return 0;

            Stream ssStream = null;
            long records = 0;
            try
            {
                // These settings overwrite whatever the caller put on sfd: tab-separated UTF-8,
                // header on row 1, data from row 2.
                sfd.CftSpread = CSVFileType.qpsmrda;
                sfd.EncodingSpread = UTF8Encoding.UTF8;
                sfd.StrSeparator = "\t";
                sfd.HeaderLine = 1;
                sfd.DataStartRow = 2;

                try
                {
                    // MsSpread is used as it is; unlike SaveDataToCSV no new MemoryStream is made
                    // here, so the caller must already have set one.
                    if (cst == CSVSaveType.Clipboard)
                    {
                        ssStream = sfd.MsSpread;
                    }
                    else if (cst == CSVSaveType.NewFile
                        || cst == CSVSaveType.InputStart)
                    {
                        // FileMode.Create truncates an existing file of that name, and the stream
                        // is kept on sfd for later flushing and closing.
                        sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.Create);
                        sfd.FsSpread.Position = 0;
                        ssStream = sfd.FsSpread;
                    }
                    else if (cst == CSVSaveType.OriginalFile)
                    {
                        // The original file stays open; rewinding and cutting its length to 0
                        // keeps bytes of a longer old version from surviving after the new end.
                        sfd.FsSpread.Position = 0;
                        sfd.FsSpread.SetLength(0);
                        ssStream = sfd.FsSpread;
                    }
                    // From here on every byte goes through compression; the GZipStream is kept on
                    // sfd so AddRecordToQPSMRda can append rows and FinishOffQPSMRda can close it.
                    sfd.GzsSpread = new GZipStream(ssStream, CompressionMode.Compress);
                    // The UTF-8 byte order mark is written inside the compressed content, so the
                    // decompressed text starts with it and the StreamReader in
                    // LoadQPSMRdaToDataSet can detect the encoding from it.
                    byte[] preamble = UTF8Encoding.UTF8.GetPreamble();
                    sfd.GzsSpread.Write(preamble, 0, preamble.Length);
                }
                catch (Exception ex)
                {
                    // A failure while opening writes nothing further and reports 0 records.
                    sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Save_Fail, ex);
                    return 0;
                }
                // Write header
                if (sfd.HeaderLine > 0)
                {
                    // The builder starts empty, which AddCSVText needs: it puts the separator only
                    // before names after the first.
                    StringBuilder strBuild = new StringBuilder();
                    foreach (DataColumn dc in sfd.DtInUse.Columns)
                    {
                        AddCSVText(strBuild, sfd.StrSeparator, dc.ColumnName);
                    }
                    strBuild.Append(Environment.NewLine);
                    byte[] encodedHeader = UTF8Encoding.UTF8.GetBytes(strBuild.ToString());
                    sfd.GzsSpread.Write(encodedHeader, 0, encodedHeader.Length);
                }
                // Rows are written without a flush each; records counts the rows handed to
                // AddRecordToQPSMRda.
                foreach (DataRow dr in sfd.DtInUse.Rows)
                {
                    AddRecordToQPSMRda(sfd, dr, false);
                    records++;
                }
                // The compressor is flushed before the stream under it, so its buffered output
                // reaches the stream first.
                sfd.GzsSpread.Flush();
                ssStream.Flush();
            }
            catch (Exception ex)
            {
                // A failure part way is logged, and the count of rows written so far is still
                // returned.
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Save_Fail, ex);
            }

            // Only NewFile and OriginalFile close here; after Clipboard or InputStart the
            // GZipStream stays open on sfd, and closing it is left to FinishOffQPSMRda.
            if (cst == CSVSaveType.NewFile || cst == CSVSaveType.OriginalFile)
            {
                FinishOffQPSMRda(sfd);
            }

            return records;
        }
        /// <summary>
        /// Builds one tab-separated line from a row with GetPortableStringFromDR, using a column's
        /// "Format" extended property when it has one, and writes it UTF-8 encoded to the open
        /// GZipStream.
        /// </summary>
        public static void AddRecordToQPSMRda(SpreadFileDetails sfd, DataRow dr, bool DoFlush)
        {
            StringBuilder strBuild = new StringBuilder();
            foreach (DataColumn dc in sfd.DtInUse.Columns)
            {
                string strCell;
                if (dc.ExtendedProperties.Contains("Format"))
                {
                    strCell = GetCell.GetPortableStringFromDR(dr[dc], (string)dc.ExtendedProperties["Format"]);
                }
                else
                {
                    strCell = GetCell.GetPortableStringFromDR(dr[dc]);
                }

                // The separator is placed by column ordinal rather than by builder length, so an
                // empty first cell still gets a separator before the second; for example cells "",
                // "x" give a tab then x.
                if (dc.Ordinal > 0)
                    strBuild.Append(sfd.StrSeparator);
                // A cell holding the separator, or any of ProblemChars, is wrapped in quotes with
                // inner quotes doubled.
                strBuild.Append(TextToColumn(strCell, sfd.StrSeparator));
            }
            strBuild.Append(Environment.NewLine);
            byte[] encodedRow = UTF8Encoding.UTF8.GetBytes(strBuild.ToString());
            sfd.GzsSpread.Write(encodedRow, 0, encodedRow.Length);
            // With DoFlush both the compressor and FsSpread are flushed, so FsSpread must be set.
            if (DoFlush)
            {
                sfd.GzsSpread.Flush();
                sfd.FsSpread.Flush();
            }
        }
        /// <summary>
        /// Closing the GZipStream writes out the last compressed block; a file whose compressor was
        /// never closed cannot be fully decompressed. Nulling both fields makes a second call do
        /// nothing.
        /// </summary>
        public static void FinishOffQPSMRda(SpreadFileDetails sfd)
        {
            if (sfd.GzsSpread != null)
            {
                sfd.GzsSpread.Close();
                sfd.GzsSpread.Dispose();
                sfd.FsSpread.Dispose();
                sfd.GzsSpread = null;
                sfd.FsSpread = null;
            }
        }

        /// <summary>
        /// Builds one comma-separated line for a row: the verbatim serial first, then one field for
        /// each entry in irb.Pdp.Entries that has a data column. irb.ColumnsInData runs parallel to
        /// Entries and gives the column index in dr; a negative index, or a filter or variable that
        /// is not stored, adds no field at all.
        /// </summary>
        public static string ConvertDataRowToCSV(InputRecordBlock irb, DataRow dr)
        {
            StringBuilder sbRow = new StringBuilder();
            // The serial is appended unquoted, so every later field is preceded by a comma, from
            // AddCSVText because the builder is never empty, or from the explicit comma for an
            // empty field.
            long verbatim_serial = GetCell.GetLongFromDR(dr[AllTexts.CON_Verbatim_Serial]);
            sbRow.Append(verbatim_serial.ToString());
            try
            {
                for (int i = 0; i < irb.Pdp.Entries.Count; i++)
                {
                    int col = irb.ColumnsInData[i];
                    if (col >= 0)
                    {
                        Entry ent = irb.Pdp.Entries[i];
                        // any starts true only for a value that is not DBNull; the checks below
                        // can also turn it off to write an empty field.
                        bool any = true;
                        if (dr[col] == DBNull.Value)
                            any = false;
                        string format = null;
                        if (ent.EntryType == EntryTypes.Filter)
                        {
                            // A filter that is not stored is skipped with no comma, so the number
                            // of fields on the line depends on which entries are stored.
                            if (!((FilterEntry)ent).StoreInData)
                                continue;
                        }
                        else if (ent.EntryType == EntryTypes.Question)
                        {
                            if (any)
                            {
                                QuestionEntry Q = (QuestionEntry)ent;
                                if (Q.HasOnePlusResponses)
                                {
                                    if (ent.AnswerType == AnswerType.Single)
                                    {
                                        // A single answer is a 1-based index into ResponseList;
                                        // for example 3 means ResponseList[2], and if that
                                        // response has NeedsDataLocation false the field is
                                        // written empty. An index outside 1..Count is written as
                                        // it stands.
                                        int oneBasedIndex = (int)dr[col];
                                        if (oneBasedIndex > 0 && oneBasedIndex <= Q.ResponseList.Count)
                                        {
                                            if (!Q.ResponseList[oneBasedIndex - 1].NeedsDataLocation)
                                                any = false;
                                        }
                                    }

                                    if (ent.AnswerType == AnswerType.Multi)
                                    {
                                        // For a multi answer the rule applies only when exactly
                                        // one response is chosen; with two or more, the value is
                                        // always written.
                                        int[] vals = DataConvert.GetMultiIntFromDataQuick((string)dr[col]);
                                        if (vals.Length == 1)
                                        {
                                            if (vals[0] > 0 && vals[0] <= Q.ResponseList.Count)
                                            {
                                                if (!Q.ResponseList[vals[0] - 1].NeedsDataLocation)
                                                    any = false;
                                            }
                                        }
                                    }
                                }

                                // The display format is chosen only for a float question with
                                // decimal places, and only when a value is present, the only case
                                // in which it is used.
                                if (Q.AnswerType == AnswerType.Float)
                                {
                                    if (Q.DecimalPlaces > 0)
                                        format = Q.FormatForDisplay;
                                }
                            }
                        }
                        else if (ent.EntryType == EntryTypes.Variable)
                        {
                            VariableEntry V = (VariableEntry)ent;
                            if (!V.StoreInData)
                                continue;
                            if (ent.AnswerType == AnswerType.Float)
                            { 
                                // A stored float variable with decimal places is written with its
                                // display format; without decimal places GetStringFromDR uses its
                                // default text.
                                if (V.DecimalPlaces > 0)
                                    format = V.FormatForDisplay;
                            }
                        }
                        // An empty field still gets its comma, so the fields after it keep their
                        // positions.
                        if (any)
                        {
                            string val = "";
                            if (!string.IsNullOrWhiteSpace(format))
                            {
                                val = GetCell.GetStringFromDR(dr[col], format);
                            }
                            else
                            {
                                val = GetCell.GetStringFromDR(dr[col]);
                            }
                            AddCSVText(sbRow, ",", val);
                        }
                        else
                        {
                            sbRow.Append(',');
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error shows a message box, and the part of the line built so far is still
                // returned.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Characters in EntryConstants.TrimEndOfCSVRow are trimmed from the end of the whole
            // line.
            return (sbRow.ToString().TrimEnd(EntryConstants.TrimEndOfCSVRow));
        }

        /// <summary>
        /// Writes the DataTable as delimited text through a StreamWriter kept on sfd, with a header
        /// line when HeaderLine is above 0, and returns the number of data rows written.
        /// </summary>
        public static long SaveDataToCSV(SpreadFileDetails sfd, CSVSaveType cst)
        {
            sfd.SwSpread = null;
            long records = 0;
            try
            {
                try
                {
                    // Choose stream
                    if (cst == CSVSaveType.Clipboard)
                    {
                        // For the clipboard a fresh MemoryStream replaces any earlier one, and the
                        // separator is forced to tab.
                        sfd.MsSpread = new MemoryStream();
                        sfd.SwSpread = new StreamWriter(sfd.MsSpread, new UnicodeEncoding(false, false));  // nobody wants bytes of 255, 254 at the start
                        sfd.StrSeparator = "\t";
                    }
                    else if (cst == CSVSaveType.NewFile
                        || cst == CSVSaveType.InputStart)
                    {
                        // NewFile and InputStart both overwrite the named file, since the append
                        // argument is false; without the BOM option the file uses EncodingSpread.
                        if (sfd.OutputUTF8BOM)
                        {
                            sfd.SwSpread = new StreamWriter(sfd.StrFullFileName, false, new UTF8Encoding(true, false));   // so we can get byte order mark
                        }
                        else
                        {
                            sfd.SwSpread = new StreamWriter(sfd.StrFullFileName, false, sfd.EncodingSpread);
                        }
                    }
                    else if (cst == CSVSaveType.OriginalFile)
                    {
                        // The original file is rewound and emptied before the writer is put on it,
                        // as in SaveDataToQPSMRda.
                        sfd.FsSpread.Position = 0;
                        sfd.FsSpread.SetLength(0);
                        if (sfd.OutputUTF8BOM)
                        {
                            sfd.SwSpread = new StreamWriter(sfd.FsSpread, new UTF8Encoding(true, false));   // so we can get byte order mark
                        }
                        else
                        {
                            sfd.SwSpread = new StreamWriter(sfd.FsSpread, sfd.EncodingSpread);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while opening logs and returns 0 with nothing written.
                    sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Save_Fail, ex);
                    return 0;
                }
                // Write header
                StringBuilder strBuild = new StringBuilder();
                if (sfd.HeaderLine > 0)
                {
                    // The builder is reused for the header and every row; setting Length to 0
                    // empties it without a new allocation.
                    strBuild.Length = 0;
                    foreach (DataColumn dc in sfd.DtInUse.Columns)
                    {
                        AddCSVText(strBuild, sfd.StrSeparator, dc.ColumnName);
                    }
                    sfd.SwSpread.WriteLine(strBuild.ToString());
                }
                // Write data
                foreach (DataRow dr in sfd.DtInUse.Rows)
                {
                    strBuild.Length = 0;

                    foreach (DataColumn dc in sfd.DtInUse.Columns)
                    {
                        string cell = "";
                        // ExtendedProperties will have original entry type
                        bool StoreIt = true;
                        // A DBNull cell skips the response checks, and StoreIt stays true, so it
                        // is still passed to GetStringFromDR.
                        if (dr[dc] != DBNull.Value)
                        {
                            // The "Entry" property ties the column to its entry; the
                            // NeedsDataLocation rule is the same as in ConvertRecordToCSV and
                            // ConvertDataRowToCSV, and a column without it is written as is.
                            if (dc.ExtendedProperties.Contains("Entry"))
                            {
                                Entry ent = (Entry)dc.ExtendedProperties["Entry"];
                                if (ent.EntryType == EntryTypes.Question)
                                {
                                    if (((QuestionEntry)ent).HasOnePlusResponses)
                                    {
                                        if (ent.AnswerType == AnswerType.Single)
                                        {
                                            int oneBasedIndex = (int)dr[dc];
                                            if (oneBasedIndex > 0 && oneBasedIndex <= ((QuestionEntry)ent).ResponseList.Count)
                                            {
                                                if (!((QuestionEntry)ent).ResponseList[oneBasedIndex - 1].NeedsDataLocation)
                                                    StoreIt = false;
                                            }
                                        }

                                        if (ent.AnswerType == AnswerType.Multi)
                                        {
                                            int[] vals = DataConvert.GetMultiIntFromDataQuick((string)dr[dc]);
                                            if (vals.Length == 1)
                                            {
                                                if (vals[0] > 0 && vals[0] <= ((QuestionEntry)ent).ResponseList.Count)
                                                {
                                                    if (!((QuestionEntry)ent).ResponseList[vals[0] - 1].NeedsDataLocation)
                                                        StoreIt = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A cell left blank by the response check is written as an empty field, so
                        // column positions still line up.
                        if (StoreIt)
                        {
                            if (dc.ExtendedProperties.Contains("Format"))
                            {
                                cell = GetCell.GetStringFromDR(dr[dc], (string)dc.ExtendedProperties["Format"]);
                            }
                            else
                            {
                                cell = GetCell.GetStringFromDR(dr[dc]);
                            }
                        }

                        // Separators go by ordinal, so an empty first cell still yields a
                        // separator before the second.
                        if (dc.Ordinal > 0)
                            strBuild.Append(sfd.StrSeparator);
                        strBuild.Append(TextToColumn(cell, sfd.StrSeparator));
                    }
                    sfd.SwSpread.WriteLine(strBuild.ToString());
                    records++;
                }

                // The writer is flushed, so for the clipboard the MemoryStream holds the full text
                // even though the writer stays open.
                sfd.SwSpread.Flush();

                if (cst == CSVSaveType.NewFile || cst == CSVSaveType.InputStart)
                {
                    // The index file sits beside the data file with the lower-cased extension plus
                    // "_index"; for example "data.CSV" gives "data.csv_index", which is deleted
                    // when a new file is written.
                    string strIndexFile = Path.ChangeExtension(sfd.StrFullFileName, Path.GetExtension(sfd.StrFullFileName).ToLower() + "_index");
                    if (File.Exists(strIndexFile))
                        File.Delete(strIndexFile);
                }
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Save_Fail, ex);
            }

            // Closing the StreamWriter also closes the stream under it, so after OriginalFile
            // FsSpread is closed; after Clipboard or InputStart the writer stays open for
            // AddRecordToCSV and FinishOffCSV.
            if (cst == CSVSaveType.NewFile || cst == CSVSaveType.OriginalFile)
            {
                if (sfd.SwSpread != null)
                    sfd.SwSpread.Close();
            }

            return records;
        }
        /// <summary>
        /// Appends one row to the writer opened by SaveDataToCSV, using the same cell rules through
        /// ConvertRecordToCSV; SwSpread must still be open.
        /// </summary>
        public static void AddRecordToCSV(SpreadFileDetails sfd, DataRow dr, bool DoFlush)
        {
            string row = ConvertRecordToCSV(sfd.DtInUse, dr, sfd.StrSeparator);
            sfd.SwSpread.WriteLine(row.ToString());
            if (DoFlush)
                sfd.SwSpread.Flush();
        }
        /// <summary>
        /// Returns one row as a delimited line with no newline, with the same cell and
        /// NeedsDataLocation rules as the row loop in SaveDataToCSV.
        /// </summary>
        public static string ConvertRecordToCSV(DataTable dt, DataRow dr, string strSeparator)
        {
            StringBuilder strBuild = new StringBuilder();

            foreach (DataColumn dc in dt.Columns)
            {
                string cell = "";
                bool StoreIt = true;
                // DBNull cells skip the Entry checks and still go through GetStringFromDR.
                if (dr[dc] != DBNull.Value)
                {
                    if (dc.ExtendedProperties.Contains("Entry"))
                    {
                        Entry ent = ((Entry)dc.ExtendedProperties["Entry"]);
                        if (ent.EntryType == EntryTypes.Question)
                        {
                            if (((QuestionEntry)ent).HasOnePlusResponses)
                            {
                                if (ent.AnswerType == AnswerType.Single)
                                {
                                    // The single answer is a 1-based index; an index outside the
                                    // response list leaves the value stored as it is.
                                    int oneBasedIndex = (int)dr[dc];
                                    if (oneBasedIndex > 0 && oneBasedIndex <= ((QuestionEntry)ent).ResponseList.Count)
                                    {
                                        if (!((QuestionEntry)ent).ResponseList[oneBasedIndex - 1].NeedsDataLocation)
                                            StoreIt = false;
                                    }
                                }
                                if (ent.AnswerType == AnswerType.Multi)
                                {
                                    // Only a multi answer with exactly one chosen response is
                                    // checked against NeedsDataLocation.
                                    int[] vals = DataConvert.GetMultiIntFromDataQuick((string)dr[dc]);
                                    if (vals.Length == 1)
                                    {
                                        if (vals[0] > 0 && vals[0] <= ((QuestionEntry)ent).ResponseList.Count)
                                        {
                                            if (!((QuestionEntry)ent).ResponseList[vals[0] - 1].NeedsDataLocation)
                                                StoreIt = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (StoreIt)
                {
                    if (dc.ExtendedProperties.Contains("Format"))
                    {
                        cell = GetCell.GetStringFromDR(dr[dc], (string)dc.ExtendedProperties["Format"]);
                    }
                    else
                    {
                        cell = GetCell.GetStringFromDR(dr[dc]);
                    }
                }

                // Separators go by column ordinal, so empty cells keep their positions.
                if (dc.Ordinal > 0)
                    strBuild.Append(strSeparator);
                strBuild.Append(TextToColumn(cell, strSeparator));
            }

            return strBuild.ToString();
        }
        /// <summary>
        /// Closes the writer, and with it the stream under it, but leaves SwSpread set, so a second
        /// call closes it again.
        /// </summary>
        public static void FinishOffCSV(SpreadFileDetails sfd)
        {
            if (sfd.SwSpread != null)
                sfd.SwSpread.Close();
        }

        /// <summary>
        /// A separator goes before every field except the first in the builder. The builder must
        /// therefore start empty for each line. A field holding the separator is quoted too.
        /// </summary>
        public static void AddCSVText(StringBuilder sb, string strSeparator, string strCell)
		{
            if (sb.Length > 0)
                sb.Append(strSeparator);

            // For example, a builder holding "a", separator "," and cell "b,c" becomes a,"b,c".
            sb.Append(TextToColumn(strCell, strSeparator));
        }
        /// <summary>
        /// As TextToColumn, and a field holding the separator is quoted too.
        /// </summary>
        public static string TextToColumn(string strCell, string strSeparator)
        {
            // Quoting doubles inner quotes and turns CRLF into LF; for example with separator ";"
            // the cell a;"b" becomes "a;""b""". An empty or null separator skips this test, and a
            // cell without the separator falls through to the one-argument overload.
            return strCell != null && !string.IsNullOrEmpty(strSeparator) && strCell.Contains(strSeparator) ? "\"" + strCell.Replace("\"", "\"\"").Replace("\r\n", "\n") + "\"" : TextToColumn(strCell);
        }
        public static string TextToColumn(string sText)
        {
            // A null cell becomes an empty field.
            if (sText == null)
                return "";
            
            // Any of ProblemChars forces quoting; for example say "hi" becomes "say ""hi""". A
            // lone CR or LF is kept inside the quotes; only CRLF pairs are collapsed to LF.
            if (sText.IndexOfAny(ProblemChars) >= 0)
            {
                string replaceTexts;
                replaceTexts = "\"" + sText.Replace("\"", "\"\"").Replace("\r\n", "\n") + "\"";
                return (replaceTexts);
            }
            else
            {
                return (sText);
            }
        }

        /// <summary>
        /// Writes the DataTable with DataTable.WriteXml through an XmlTextWriter on the target
        /// chosen by CSVSaveType, after setting sfd to the XML file type with UTF-8.
        /// </summary>
        public static void SaveDataToXML(SpreadFileDetails sfd, CSVSaveType cst)
        {
            XmlTextWriter xtw = null;
            try
            {
                sfd.CftSpread = CSVFileType.XML;
                sfd.EncodingSpread = UTF8Encoding.UTF8;
                sfd.StrSeparator = "\t";

                if (cst == CSVSaveType.Clipboard)
                {
                    sfd.MsSpread = new MemoryStream();
                    // The clipboard text is UTF-16 little-endian without a byte order mark, in a
                    // fresh MemoryStream.
                    xtw = new XmlTextWriter(sfd.MsSpread, new UnicodeEncoding(false, false));  // nobody wants bytes of 255, 254 at the start
                }
                else if (cst == CSVSaveType.NewFile)
                {
                    xtw = new XmlTextWriter(sfd.StrFullFileName, sfd.EncodingSpread);
                }
                else if (cst == CSVSaveType.OriginalFile)
                {
                    // The original file is rewound and emptied so none of its older content
                    // follows the new XML.
                    sfd.FsSpread.Position = 0;
                    sfd.FsSpread.SetLength(0);
                    xtw = new XmlTextWriter(sfd.FsSpread, sfd.EncodingSpread);
                }

                sfd.DtInUse.WriteXml(xtw);
                // For the clipboard the writer is only flushed, not closed, so the MemoryStream
                // stays open for the caller to read.
                if (cst == CSVSaveType.Clipboard)
                    xtw.Flush();
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Save_Fail, ex);
            }

            // For every other target the writer is closed, which also closes the file stream under
            // it.
            if (cst != CSVSaveType.Clipboard)
            {
                if (xtw != null)
                    xtw.Close();
            }
        }

        /// <summary>
        /// Reads every sheet of a workbook through the OLE DB ACE provider into its own DataTable
        /// in DsSpread, then sets DtInUse to the one chosen by WhichWorksheet.
        /// </summary>
        public static void LoadXLSToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = null;
            sfd.DtInUse = null;
            // Progress 0 is reported first, and the finally block always reports 100, even after a
            // failure.
            if (sfd.BwSpread != null)
                sfd.BwSpread.ReportProgress(0, CSVDataProgress.LoadFile);
            try
            {
                sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
                string sConnection = null;
                // HDR=Yes makes the first row of each sheet the column names.
                sConnection = "Provider=Microsoft.ACE.OLEDB.12.0"
                    + ";Data Source=" + sfd.StrFullFileName
                    + ";Extended Properties='Excel 8.0;HDR=Yes;IMEX=1'";    // reads dates as such; makes same syntax as csv, for format=y

                OleDbConnection objConnection = null;
                try
                {
                    objConnection = new OleDbConnection(sConnection);
                    objConnection.Open();
                    DataTable dtSheets;
                    // The restriction array asks the schema for entries of type "TABLE", which
                    // lists the sheets along with defined names.
                    dtSheets = objConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    foreach (DataRow drSheet in dtSheets.Rows)
                    {
                        string strSheetName = drSheet["TABLE_NAME"].ToString();
                        try
                        {
                            // Cancellation is checked before each sheet; the sheets filled so far
                            // stay in DsSpread.
                            if (sfd.BwSpread != null && sfd.BwSpread.CancellationPending)
                            {
                                sfd.WasStopped = true;
                                sfd.ElLogSpread.AddFault(null, AllTexts.ERR_Data_Stopped);
                                break;
                            }

                            // Names ending in Print_Area, Print_Titles or "_" after the sheet's
                            // dollar sign are skipped, with or without the closing quote that
                            // quoted sheet names carry; for example 'My Sheet$'Print_Area is
                            // skipped.
                            if (strSheetName.EndsWith("$Print_Area")
                                || strSheetName.EndsWith("$'Print_Area")
                                || strSheetName.EndsWith("$Print_Titles")
                                || strSheetName.EndsWith("$'Print_Titles")
                                || strSheetName.EndsWith("$_")
                                || strSheetName.EndsWith("$'_"))
                                continue;

                            string sql = "select * from [" + strSheetName + "]";
                            OleDbDataAdapter dAdapter = new OleDbDataAdapter(sql, objConnection);
                            // The table name drops dollar signs and quotes; for example Sheet1$
                            // becomes Sheet1 and 'My Sheet$' becomes My Sheet.
                            dAdapter.Fill(sfd.DsSpread, strSheetName.Replace("$", "").Replace("'", ""));
                        }
                        catch (Exception ex)
                        {                           //most likely an empty sheet
                            // A sheet that fails is logged under the file and sheet name, and the
                            // loop goes on to the next sheet.
                            sfd.ElLogSpread.AddFault(sfd.StrFullFileName + " " + strSheetName, AllTexts.ERR_Load_Fail, ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                }
                objConnection.Close();
                // Only sheets that were filled are in the collection, so WhichWorksheet refers to
                // those, not to every sheet in the workbook.
                sfd.DtInUse = sfd.DsSpread.Tables[sfd.WhichWorksheet];
                return;
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                return;
            }
            finally
            {
                if (sfd.BwSpread != null)
                    sfd.BwSpread.ReportProgress(100, CSVDataProgress.LoadFile);
            }
        }
        /// <summary>
        /// Parses the XML in FsSpread into DsSpread with an inferred schema and makes the first
        /// table DtInUse.
        /// </summary>
        public static void LoadXMLToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            if (sfd.BwSpread != null)
                sfd.BwSpread.ReportProgress(0, CSVDataProgress.LoadFile);
            try
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                // The DTD is ignored and no resolver is set, so no external entities or schemas
                // are fetched while reading.
                xrs.DtdProcessing = DtdProcessing.Ignore;
                xrs.XmlResolver = null;
                XmlReader xr = XmlReader.Create(sfd.FsSpread, xrs);
                sfd.DsSpread.ReadXml(xr, XmlReadMode.InferSchema);
                // Only the first table is used, even if the XML infers more than one.
                sfd.DtInUse = sfd.DsSpread.Tables[0];
                // The stream is rewound after the read, so it is at the start again for any later
                // use.
                sfd.FsSpread.Position = 0;
                // AcceptChanges marks the loaded rows as unchanged, so later RowState values show
                // only edits made after the load.
                sfd.DtInUse.AcceptChanges();
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
            }
            if (sfd.BwSpread != null)
                sfd.BwSpread.ReportProgress(100, CSVDataProgress.LoadFile);
        }

        /// <summary>
        /// Reads the gzip-compressed, tab-separated form written by SaveDataToQPSMRda: it
        /// decompresses FsSpread from the start and hands the text to ReadDataCSV with a fixed tab
        /// separator.
        /// </summary>
        public static void LoadQPSMRdaToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            sfd.TrSpread = null;
            try
            {
                sfd.FsSpread.Position = 0;
                GZipStream gzs = new GZipStream(sfd.FsSpread, CompressionMode.Decompress);
                // The StreamReader finds the encoding from the UTF-8 byte order mark written
                // inside the compressed content.
                sfd.TrSpread = new StreamReader(gzs);
                sfd.DtInUse = new DataTable(GetDataName.FromFileName(sfd.StrFullFileName));
                sfd.DsSpread.Tables.Add(sfd.DtInUse);
                sfd.StrSeparator = "\t";
                // UseTheseSettings is set to true while HeaderLine and DataStartRow are left as
                // sfd already holds them.
                sfd.UseTheseSettings = true;
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                // CloseCSV closes FsSpread, and with it the decompressor's source.
                CloseCSV(sfd);
                return;
            }
            // A stop flag already on sfd ends the load before any rows are read.
            if (sfd.WasStopped)
            {
                CloseCSV(sfd);
                return;
            }

            try
            {
                Regex rxSplit;
                // The regex is built here because DetermineSeparator is not called for this
                // format.
                HandleSpread.MakeRegexCSVSplit(sfd.StrSeparator, out rxSplit);
                sfd.RegexCSVSplit = rxSplit;

                ReadDataCSV(sfd);
                CloseCSV(sfd);
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
            }
            // This second CloseCSV does nothing after a successful read, because the first call
            // nulled FsSpread; after an exception it closes the file.
            CloseCSV(sfd);
        }
        /// <summary>
        /// Loads delimited text from StrFromString instead of a file; a null string only logs a
        /// fault.
        /// </summary>
        public static void LoadStringToDataSet(SpreadFileDetails sfd)
        {
            if (sfd.StrFromString == null)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail);
                return;
            }
            // Marking the text as UTF-16 makes DetermineSeparator try tab first.
            sfd.EncodingSpread = Encoding.Unicode;
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            sfd.TrSpread = null;
            try
            {
                sfd.TrSpread = new StringReader(sfd.StrFromString);
                // The table is named after StrFullFileName as given, not through GetDataName.
                sfd.DtInUse = new DataTable(sfd.StrFullFileName);
                sfd.DsSpread.Tables.Add(sfd.DtInUse);

                // A missing separator defaults to comma before detection; DetermineSeparator may
                // replace it.
                if (sfd.StrSeparator == null || sfd.StrSeparator == "")
                {
                    sfd.StrSeparator = ",";
                }

                // DetermineSeparator rebuilds the reader from StrFromString only when CftSpread is
                // FromString; for any other type it works on FsSpread.
                DetermineSeparator(sfd);
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                return;
            }
            if (sfd.WasStopped)
                return;

            try
            {
                // Without a header line a first pass counts the widest record, so ReadDataCSV can
                // create that many columns before any row arrives; for example records of 3, 5 and
                // 4 fields give MaxColumnsUsed 5.
                if (sfd.HeaderLine == 0)
                {
                    sfd.TrSpread.Close();
                    sfd.TrSpread = new StringReader(sfd.StrFromString);
                    sfd.MaxColumnsUsed = 1;
                    long row = 0;
                    while (true)
                    {
                        // The counting pass splits with whatever RegexCSVSplit holds after
                        // DetermineSeparator.
                        StringCollection sc = ReadCSVLine(sfd, ref row);
                        if (sc == null)
                            break;
                        if (sc.Count > sfd.MaxColumnsUsed)
                            sfd.MaxColumnsUsed = sc.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                return;
            }

            try
            {
                // The reader is rebuilt so ReadDataCSV starts again at the first record after the
                // counting pass.
                sfd.TrSpread.Close();

                sfd.TrSpread = new StringReader(sfd.StrFromString);
                Regex rxSplit;
                // The regex is rebuilt from the final separator.
                HandleSpread.MakeRegexCSVSplit(sfd.StrSeparator, out rxSplit);
                sfd.RegexCSVSplit = rxSplit;

                ReadDataCSV(sfd);
                CloseCSV(sfd);
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
            }
        }

        /// <summary>
        /// Loads a delimited text file from FsSpread into a new table named from the file name.
        /// CheckCSVEncoding prepares the reader, separator and regex, and a false result leaves the
        /// table empty.
        /// </summary>
        public static void LoadCSVToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            sfd.DtInUse = new DataTable(GetDataName.FromFileName(sfd.StrFullFileName));
            sfd.DsSpread.Tables.Add(sfd.DtInUse);

            if (!CheckCSVEncoding(sfd))
                return;

            // Without a header line all records are counted first to size the unnamed columns.
            if (sfd.HeaderLine == 0)
            {
                sfd.MaxColumnsUsed = 1;
                long row = 0;
                while (true)
                {
                    StringCollection sc = ReadCSVLine(sfd, ref row);
                    if (sc == null)
                        break;
                    if (sc.Count > sfd.MaxColumnsUsed)
                        sfd.MaxColumnsUsed = sc.Count;
                }
                // After counting, the file is rewound and the reader rebuilt with Encoding.Default
                // and byte order mark detection, not with EncodingSpread.
                sfd.FsSpread.Position = 0;
                sfd.TrSpread = new StreamReader(sfd.FsSpread, Encoding.Default, true);
            }
            // ReadDataCSV fills the table and CloseCSV then closes the file.
            ReadDataCSV(sfd);
            CloseCSV(sfd);
        }

        /// <summary>
        /// Rewinds FsSpread, opens a reader on it, finds the encoding unless UseTheseSettings is
        /// set, settles the separator and builds RegexCSVSplit. It returns false, with the file
        /// closed, on an exception or a stop.
        /// </summary>
        public static bool CheckCSVEncoding(SpreadFileDetails sfd)
        {
            sfd.TrSpread = null;
            try
            {
                sfd.FsSpread.Position = 0;
                // To look at first few characters to determine the encoding we need to include both of 
                // the following arguments.
                // 'detectEncodingFromByteOrderMarks' will cause the byte order marks to be detected.
                sfd.TrSpread = new StreamReader(sfd.FsSpread, Encoding.Default, true);
                // With UseTheseSettings the caller's EncodingSpread is kept, and the reader stays
                // on Encoding.Default with byte order mark detection.
                if (!sfd.UseTheseSettings)
                {
                    // CurrentEncoding reflects byte order mark detection only after a read, so one
                    // line is read before the encoding is taken; the file is then rewound so that
                    // line is read again.
                    sfd.TrSpread.ReadLine();
                    sfd.EncodingSpread = ((StreamReader)sfd.TrSpread).CurrentEncoding;
                    sfd.FsSpread.Position = 0;
                    sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                }
                // An empty separator defaults to comma; DetermineSeparator may still replace it.
                if (sfd.StrSeparator == null || sfd.StrSeparator == "")
                {
                    sfd.StrSeparator = ",";
                }
                DetermineSeparator(sfd);
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                CloseCSV(sfd);
                return (false);
            }
            if (sfd.WasStopped)
            {
                CloseCSV(sfd);
                return (false);
            }

            // The regex is built from whatever separator is now set, including one left unchanged
            // by UseTheseSettings.
            Regex rxSplit;
            HandleSpread.MakeRegexCSVSplit(sfd.StrSeparator, out rxSplit);
            sfd.RegexCSVSplit = rxSplit;
            return (true);
        }

        /// <summary>
        /// Reads one record: fields split by RegexCSVSplit, with quoted fields that run across
        /// lines joined.
        /// </summary>
        public static StringCollection ReadCSVLine(SpreadFileDetails sfd, ref long row)
        {
            return (ReadCSVRow(sfd, ref row));
        }

        /// <summary>
        /// Like ReadCSVLine, but trailing empty fields are removed; for example a, "", b, "", ""
        /// becomes a, "", b, and a record of only empty fields becomes an empty collection.
        /// </summary>
        public static StringCollection ReadCSVLineStrip(SpreadFileDetails sfd, ref long row)
        {
            StringCollection sc = ReadCSVRow(sfd, ref row);
            if (sc == null)
                return (null);

            for (int i = sc.Count; i > 0; i--)
            {
                if (sc[i - 1].Length > 0)
                    break;
                sc.RemoveAt(i - 1);
            }
            return (sc);
        }
        /// <summary>
        /// Acts only while FsSpread is set: closing it ends the reader too, and both fields are
        /// nulled; a load from a string leaves TrSpread as it is.
        /// </summary>
        public static void CloseCSV(SpreadFileDetails sfd)
        {
            if (sfd.FsSpread != null)
            {
                sfd.FsSpread.Close();
                sfd.FsSpread = null;
                sfd.TrSpread = null;
            }
        }

        /// <summary>
        /// Picks the separator unless UseTheseSettings is set. Up to four candidates are tried
        /// through TryThis, each on a reader reset to the start. If all fail, the first candidate
        /// found on the first line is taken, or else the first candidate. Either way the reader
        /// ends up back at the start of the data.
        /// </summary>
        private static void DetermineSeparator(SpreadFileDetails sfd)
        {
            if (!sfd.UseTheseSettings)
            {
                // test defaults for us plus 3 others
                if (sfd.BwSpread != null)
                    sfd.BwSpread.ReportProgress(0, CSVDataProgress.Preparing);

                try
                {
                    // The culture's list separator is the main candidate; for example it is a
                    // comma for English (United States) and a semicolon for many European
                    // cultures.
                    string importantSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

                    // locate separators
                    String firstSeparator = null;
                    String otherSeparator = null;
                    String thirdSeparator = null;
                    String fourthSeparator = null;
                    String delimitedLine = null;

                    // get first line
                    delimitedLine = sfd.TrSpread.ReadLine();

                    // The names are compared, so only UTF-16 little-endian, as set by
                    // LoadStringToDataSet, puts tab first; for example a UTF-8 file with list
                    // separator ";" tries ";", tab, ",".
                    if (sfd.EncodingSpread.EncodingName == Encoding.Unicode.EncodingName)
                    {
                        firstSeparator = "\t";
                        otherSeparator = importantSeparator;
                    }
                    else
                    {
                        firstSeparator = importantSeparator;
                        otherSeparator = "\t";
                    }
                    // The third candidate is whichever of comma and semicolon the list separator
                    // is not; for any other list separator, such as "|", both are tried, comma
                    // then semicolon.
                    if (importantSeparator == ",")
                    {
                        thirdSeparator = ";";
                    }
                    else if (importantSeparator == ";")
                    {
                        thirdSeparator = ",";
                    }
                    else    // rare cases
                    {
                        thirdSeparator = ",";
                        fourthSeparator = ";";
                    }

                    // Each trial consumes records, so the reader is reset to the start before
                    // every TryThis call.
                    if (sfd.CftSpread == CSVFileType.FromString)
                    {
                        sfd.TrSpread = new StringReader(sfd.StrFromString);
                    }
                    else
                    {
                        sfd.FsSpread.Position = 0;
                        sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                    }

                    bool Success;
                    sfd.StrSeparator = firstSeparator;
                    // TryThis sets RegexCSVSplit for the separator it tests, so after a success
                    // the regex already matches StrSeparator.
                    Success = HandleSpread.TryThis(sfd);
                    if (!Success)
                    {
                        sfd.StrSeparator = otherSeparator;
                        if (sfd.CftSpread == CSVFileType.FromString)
                        {
                            sfd.TrSpread = new StringReader(sfd.StrFromString);
                        }
                        else
                        {
                            sfd.FsSpread.Position = 0;
                            sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                        }
                        Success = HandleSpread.TryThis(sfd);
                        if (!Success)
                        {
                            sfd.StrSeparator = thirdSeparator;
                            if (sfd.CftSpread == CSVFileType.FromString)
                            {
                                sfd.TrSpread = new StringReader(sfd.StrFromString);
                            }
                            else
                            {
                                sfd.FsSpread.Position = 0;
                                sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                            }
                            Success = HandleSpread.TryThis(sfd);
                            if (!Success)
                            {
                                if (fourthSeparator != null)
                                {
                                    sfd.StrSeparator = fourthSeparator;
                                    if (sfd.CftSpread == CSVFileType.FromString)
                                    {
                                        sfd.TrSpread = new StringReader(sfd.StrFromString);
                                    }
                                    else
                                    {
                                        sfd.FsSpread.Position = 0;
                                        sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                                    }
                                    Success = HandleSpread.TryThis(sfd);
                                }
                                if (Success == false)
                                {
                                    // Fallback: the candidates are taken in the same order, and
                                    // the first that appears anywhere on the first line is kept;
                                    // without a fourth candidate the loop stops after three.
                                    for (int i = 0; i < 4; i++)
                                    {
                                        if (i == 0)
                                        {
                                            sfd.StrSeparator = firstSeparator;
                                        }
                                        else if (i == 1)
                                        {
                                            sfd.StrSeparator = otherSeparator;
                                        }
                                        else if (i == 2)
                                        {
                                            sfd.StrSeparator = thirdSeparator;
                                        }
                                        else if (i == 3)
                                        {
                                            if (fourthSeparator == null)
                                                break;
                                            sfd.StrSeparator = fourthSeparator;
                                        }
                                        if (sfd.CftSpread == CSVFileType.FromString)
                                        {
                                            sfd.TrSpread = new StringReader(sfd.StrFromString);
                                        }
                                        else
                                        {
                                            sfd.FsSpread.Position = 0;
                                            sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                                        }
                                        delimitedLine = sfd.TrSpread.ReadLine(); ;
                                        if (delimitedLine != null && delimitedLine.Contains(sfd.StrSeparator))
                                        {
                                            Success = true;
                                            break;
                                        }
                                    }
                                    // If no candidate appears on the first line, the first
                                    // candidate is used.
                                    if (Success == false)
                                        sfd.StrSeparator = firstSeparator;

                                    // The regex is rebuilt here because the last TryThis may have
                                    // left it set for another candidate.
                                    Regex rxSplit;
                                    HandleSpread.MakeRegexCSVSplit(sfd.StrSeparator, out rxSplit);
                                    sfd.RegexCSVSplit = rxSplit;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception is logged, and the reader is still reset below.
                    sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                }

                if (sfd.BwSpread != null)
                    sfd.BwSpread.ReportProgress(100, CSVDataProgress.Preparing);

                // The reader is rewound so the real read starts at the first record.
                if (sfd.CftSpread == CSVFileType.FromString)
                {
                    sfd.TrSpread = new StringReader(sfd.StrFromString);
                }
                else
                {
                    sfd.FsSpread.Position = 0;
                    sfd.TrSpread = new StreamReader(sfd.FsSpread, sfd.EncodingSpread, true);
                }
            }
        }
        /// <summary>
        /// Tests whether the current separator fits the data: it splits up to 101 non-empty records
        /// and accepts when the records after the first agree on a field count of two or more.
        /// </summary>
        private static bool TryThis(SpreadFileDetails sfd)
        {
            Regex rxSplit;
            HandleSpread.MakeRegexCSVSplit(sfd.StrSeparator, out rxSplit);
            sfd.RegexCSVSplit = rxSplit;

            // One slot per sampled record.
            int[] columnCounts = new int[101];
            if (sfd.BwSpread != null)
                Thread.Sleep(0);
            try
            {
                long row = 0;
                int i = 0;
                // For a file, sampling also ends once the stream has passed 1,000,000 bytes; the
                // StreamReader buffers ahead, so this position is approximate.
                while (i < 101 && (sfd.CftSpread == CSVFileType.FromString || (sfd.CftSpread != CSVFileType.FromString && sfd.FsSpread.Position <= 1000000)))
                {
                    StringCollection sc = ReadCSVRow(sfd, ref row);
                    if (sc == null)
                        break;
                    if (sfd.BwSpread != null && sfd.BwSpread.CancellationPending)
                    {
                        sfd.WasStopped = true;
                        sfd.ElLogSpread.AddFault(null, AllTexts.ERR_Data_Stopped);
                        break;
                    }
                    // Records with no fields, or with only empty fields, are not counted.
                    if (sc.Count == 0)
                        continue;
                    // skip lines whose fields are all empty, so they do not disturb the column counts
                    bool AllEmpty = true;
                    foreach (string str in sc)
                    {
                        if (str.Length > 0)
                        {
                            AllEmpty = false;
                            break;
                        }
                    }
                    if (AllEmpty)
                        continue;

                    // i counts only the records kept.
                    columnCounts[i++] = sc.Count;
                }

                if (sfd.BwSpread != null)
                    Thread.Sleep(0);

                // With exactly one record, the test passes when that record has more than one
                // field.
                if (i == 1)
                {
                    if (columnCounts[0] > 1)
                        return (true);
                    else
                        return (false);
                }
                // Record 0 may be a header and is never compared. With more than two records,
                // record 1 is the reference and records from 2 on must match it; with more than
                // three, the last sampled record is left out.
                int FirstDataLine = 1;
                if (i > 2)
                    FirstDataLine = 2;
                // For example counts 3, 5, 5, 5, 4 give i = 4 and FirstDataLine = 2: records 2 and
                // 3 match the 5 of record 1, so the test passes, with the header's 3 and the final
                // 4 ignored.
                if (i > 3)
                    i--;

                // With no records this reads an unused slot, which is 0, so the test fails.
                if (columnCounts[FirstDataLine] < 2)
                    return (false);

                for (int j = FirstDataLine; j < i; j++)
                {
                    // For example counts 2, 3, 3 pass, while counts 2, 3, 4 fail.
                    if (columnCounts[j] != columnCounts[1])
                        return (false);
                }
                return (true);
            }
            catch (Exception ex)
            {
                // An exception makes the separator count as unfit.
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
            }
            return (false);
        }
        /// <summary>
        /// Fills DtInUse from TrSpread with string columns. Columns are made up front when there is
        /// no header, from the header record, or from the first data record. Records before
        /// DataStartRow are skipped, blank records are dropped, and short records are padded with
        /// DBNull or, with CombineShort, joined with the records that follow.
        /// </summary>
        public static void ReadDataCSV(SpreadFileDetails sfd)
        {
            if (sfd.BwSpread != null)
                sfd.BwSpread.ReportProgress(0, CSVDataProgress.LoadFile);
            try
            {
                int ColumnsExpected = 0;
                bool WeAreSet = false;
                // Columns are cleared so a reload starts without the columns of an earlier read.
                sfd.DtInUse.Columns.Clear();
                object[] items = null;
                try
                {
                    if (sfd.HeaderLine == 0)
                    {
                        ColumnsExpected = sfd.MaxColumnsUsed;
                        // for unnamed columns: create names: _1_
                        if (sfd.CftSpread == CSVFileType.tripleS)
                        {
                            NameColumnsFromProject(sfd);
                        }
                        else
                        {
                            for (int i = 0; i < sfd.MaxColumnsUsed; i++)
                            {
                                // The column names are zero-based, _0_ then _1_, up to
                                // MaxColumnsUsed minus one.
                                sfd.DtInUse.Columns.Add("_" + i.ToString() + "_", typeof(string));
                            }
                        }
                        // One items array is reused for every record; DataRowCollection.Add copies
                        // its values into the new row.
                        items = new object[ColumnsExpected];
                        WeAreSet = true;
                    }
                    long lastPosition = 0; // last fraction of a percent reported to foreground
                    long row = 0;
                    int accumulateCombined = 0;

                    while (true)
                    {
                        StringCollection sc = ReadCSVRow(sfd, ref row);
                        if (sc == null)
                            break;
                        if (sfd.BwSpread != null && sfd.BwSpread.CancellationPending)
                        {
                            sfd.WasStopped = true;
                            sfd.ElLogSpread.AddFault(null, AllTexts.ERR_Data_Stopped);
                            break;
                        }
                        // Progress is reported only for a file read with a worker, once for each
                        // whole percent passed. For example, with FileSize 2,000,000 and the
                        // stream at 130,000 bytes, 6 is reported, and the next report waits until
                        // the stream passes 140,000 bytes.
                        if (sfd.CftSpread != CSVFileType.FromString && sfd.BwSpread != null && sfd.FsSpread.Position > lastPosition)
                        {
                            int percent = (int)((sfd.FsSpread.Position * 100) / sfd.FileSize);
                            sfd.BwSpread.ReportProgress(percent++, CSVDataProgress.LoadFile);
                            lastPosition = (sfd.FileSize * percent) / 100;
                        }
                        // Yields the thread once per record.
                        Thread.Sleep(0);
                        // Records before DataStartRow are skipped except the header record; for
                        // example HeaderLine 3 and DataStartRow 4 skip records 1 and 2.
                        if (row != sfd.HeaderLine)
                        {
                            if (row < sfd.DataStartRow)
                                continue;
                        }

                        if (sc.Count == 0)
                            continue;

                        // The blank test runs only when no short record is pending, so a
                        // whitespace-only line can still continue a combined record.
                        if (accumulateCombined == 0)
                        {
                            bool AllEmpty = true;
                            foreach (string str in sc)
                            {
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    AllEmpty = false;
                                    break;
                                }
                            }

                            if (AllEmpty)
                                continue;
                        }

                        // The header record makes the columns and is not itself added as a row.
                        if (row == sfd.HeaderLine)
                        {
                            AddColumnsFromHeaders(sfd, sfd.DtInUse, sc);
                            ColumnsExpected = sfd.DtInUse.Columns.Count;
                            items = new object[ColumnsExpected];
                            WeAreSet = true;
                            continue;
                        }

                        // With no header and no columns made up front, the first data record sets
                        // the column count.
                        if (!WeAreSet)  // no headings
                        {
                            for (int i = 0; i < sc.Count; i++)
                            {
                                sfd.DtInUse.Columns.Add("_" + i.ToString() + "_", typeof(string));
                            }

                            ColumnsExpected = sc.Count;
                            if (sfd.CftSpread == CSVFileType.tripleS)
                            {
                                NameColumnsFromProject(sfd);
                            }

                            items = new object[ColumnsExpected];
                            WeAreSet = true;
                        }
                        // The first field of a continuation record is joined with a space onto the
                        // last field filled. For example, with 4 columns, a, b then c, d, e give
                        // the row a, "b c", d, e; fields past the last column are dropped.
                        if (accumulateCombined > 0)   // add it to last one
                        {
                            items[accumulateCombined - 1] = ((string)items[accumulateCombined - 1]) + " " + sc[0];
                            for (int i = 1; i < sc.Count; i++)
                            {
                                if (accumulateCombined < ColumnsExpected)
                                    items[accumulateCombined++] = sc[i];
                            }
                            if (accumulateCombined < ColumnsExpected)
                                continue;
                            accumulateCombined = 0;
                        }
                        else
                        {
                            // Fields beyond ColumnsExpected are dropped.
                            for (int i = 0; i < sc.Count; i++)
                            {
                                if (i < ColumnsExpected)
                                    items[i] = sc[i];
                            }

                            if (sc.Count < ColumnsExpected)
                            {
                                // With CombineShort the short record is held in items and finished
                                // by the records that follow.
                                if (sfd.CombineShort)
                                {
                                    accumulateCombined = sc.Count;
                                    continue;
                                }
                                else
                                {
                                    // Without combining, missing fields become DBNull and the
                                    // record is counted in LinesShort; for example 2 fields in 4
                                    // columns leave items 2 and 3 as DBNull.
                                    for (int i = sc.Count; i < ColumnsExpected; i++)
                                    {
                                        items[i] = DBNull.Value;
                                    }
                                    sfd.LinesShort++;
                                }
                            }
                        }

                        // Multis with individual locations need to be quite literal in 3S - they can have 1s or spaces only - no words
                        if (sfd.CftSpread == CSVFileType.tripleS)
                        {
                            // For tripleS, each multi question's text is turned into
                            // space-separated codes; ColumnCSV is 1-based, and a position outside
                            // the record is ignored.
                            foreach (Entry ent in sfd.PdpForTripleS.Entries)
                            {
                                if (ent.EntryType == EntryTypes.Question && ent.AnswerType == AnswerType.Multi)
                                {
                                    if (ent.ColumnCSV > 0 && ent.ColumnCSV <= items.Length)
                                    {
                                        if (items[ent.ColumnCSV - 1] != DBNull.Value)
                                        {
                                            QuestionEntry QentForTripleS = (QuestionEntry)ent;
                                            string strforv = (string)items[ent.ColumnCSV - 1];
                                            StringBuilder sb = new StringBuilder();
                                            // With individual locations each '1' at 0-based
                                            // position i gives code i + 1; for example 1010
                                            // becomes "1 3".
                                            if (QentForTripleS.IndividualLocations == true)
                                            {
                                                for (int i = 0; i < strforv.Length; i++)
                                                {
                                                    if (strforv[i] == '1')
                                                    {
                                                        sb.Append(i + 1);
                                                        sb.Append(' ');
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise the text is cut into chunks of DataWidth
                                                // characters; for example 010203 with width 2
                                                // becomes "01 02 03".
                                                int i = 0;
                                                while (i < strforv.Length)
                                                {
                                                    sb.Append(strforv.Substring(i, QentForTripleS.DataWidth));
                                                    sb.Append(' ');
                                                    i += QentForTripleS.DataWidth;
                                                }
                                            }
                                            // Trimming drops the trailing space left after the
                                            // last code.
                                            items[ent.ColumnCSV - 1] = sb.ToString().Trim();
                                        }
                                    }
                                }
                            }
                        }
                        // The row gets copies of the values, so the items array can be overwritten
                        // by the next record.
                        sfd.DtInUse.Rows.Add(items);
                    }
                    // A combined record still pending at the end of input is padded with DBNull,
                    // counted as short and added.
                    if (accumulateCombined > 0)
                    {
                        for (int i = accumulateCombined; i < ColumnsExpected; i++)
                        {
                            items[i] = DBNull.Value;
                        }
                        sfd.LinesShort++;
                        sfd.DtInUse.Rows.Add(items);
                    }
                    Thread.Sleep(0);
                    // All loaded rows are marked unchanged.
                    sfd.DtInUse.AcceptChanges();
                    Thread.Sleep(0);
                }
                catch (Exception ex)
                {
                    sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
                    // This return skips the final progress report; an exception caught by the
                    // outer handler still reaches it.
                    return;
                }
            }
            catch (Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, ex);
            }

            if (sfd.BwSpread != null)
                sfd.BwSpread.ReportProgress(100, CSVDataProgress.LoadFile);
        }
        /// <summary>
        /// Makes one string column for each header field. Names are trimmed, and each group of
        /// names equal apart from case gets occurrence suffixes on every member; for example Age,
        /// age, Name become Age_1, age_2, Name, and two empty headers become _1 and _2.
        /// </summary>
        private static void AddColumnsFromHeaders(SpreadFileDetails sfd, DataTable dt, StringCollection sc)
        {
            try
            {
                for (int i = 0; i < sc.Count; i++)
                {
                    // Trimming comes first, so names differing only in outer spaces count as
                    // duplicates.
                    sc[i] = sc[i].Trim();                                   // remove extraneous whitespace at ends
                }
                for (int i = 0; i < sc.Count; i++)
                {
                    string ch = sc[i];
                    bool ItsUnique = true;
                    for (int j = 0; j < sc.Count; j++)
                    {
                        if (j != i)
                        {
                            if (string.Compare(sc[j], ch, true) == 0)
                            {
                                ItsUnique = false;
                                break;
                            }
                        }
                    }
                    if (!ItsUnique)
                    {
                        int occurrence = 0;
                        for (int j = 0; j < sc.Count; j++)
                        {
                            if (string.Compare(sc[j], ch, true) == 0)
                            {
                                occurrence++;
                                // Every copy, the first included, gets its running number.
                                sc[j] += "_" + occurrence.ToString();
                            }
                        }
                    }
                }

                for (int i = 0; i < sc.Count; i++)
                {
                    dt.Columns.Add(sc[i], typeof(string));
                }
            }
            catch (Exception ex)
            {
                // A failure is logged under the table name, and the columns added before it stay.
                sfd.ElLogSpread.AddFault(dt.TableName, AllTexts.ERR_Load_Fail, ex);
                return;
            }
        }
        /// <summary>
        /// Adds MaxColumnsUsed placeholder columns, then renames the serial column and each entry's
        /// column from the 1-based positions in PdpForTripleS. A position outside the columns is
        /// ignored, and a later entry at the same position overwrites an earlier name.
        /// </summary>
        private static void NameColumnsFromProject(SpreadFileDetails sfd)  // Created for tripleS
        {
            for (int i = 0; i < sfd.MaxColumnsUsed; i++)
            {
                sfd.DtInUse.Columns.Add("_" + i.ToString() + "_", typeof(string));
            }

            // For example columnCSVSerial 1 renames column 0 to EntryConstants.SerialName.
            int index = sfd.PdpForTripleS.columnCSVSerial - 1;
            if (index >= 0 && index < sfd.DtInUse.Columns.Count)
            {
                sfd.DtInUse.Columns[index].ColumnName = EntryConstants.SerialName;
            }

            foreach (Entry ent in sfd.PdpForTripleS.Entries)
            {
                index = ent.ColumnCSV - 1;
                if (index >= 0 && index < sfd.DtInUse.Columns.Count)
                {
                    sfd.DtInUse.Columns[index].ColumnName = ent.Name;
                }
            }
        }
        /// <summary>
        /// Reads one record and returns its fields, or null at the end of input. row goes up once
        /// per call, so a quoted field spanning several lines still counts as one record.
        /// </summary>
        private static StringCollection ReadCSVRow(SpreadFileDetails sfd, ref long row)
        {
            StringCollection sc = new StringCollection();
            try
            {
                row++;
                string textLine = null;
                textLine = sfd.TrSpread.ReadLine();
                if (textLine == null)
                    return (null);

                // "T""""is3"    "T""""""4""""5"     "T""""""""""""""8 9""""" 
                //     1              2                               3    
                bool goOn;
                do
                {
                    goOn = false;
                    MatchCollection mc = sfd.RegexCSVSplit.Matches(textLine);
                    // A non-blank line the regex cannot split at all becomes a single trimmed
                    // field.
                    if (mc.Count == 0 && !String.IsNullOrWhiteSpace(textLine))
                    {
                        sc.Add(textLine.Trim());
                        break;
                    }
                    foreach (Match m5 in mc)
                    {
                        // Beg matches only a quoted field with no closing quote before the end of
                        // the line, so the field continues on the next lines.
                        string sBeg = m5.Result("${Beg}");
                        if (sBeg.Length > 0)                                            //    A quoted text across an invisible carriage return, must grab the the text and read next line
                        {
                            // The opening quote is dropped.
                            sBeg = sBeg.Substring(1);
                            string sEnd = null;
                            int location = -1;
                            while (true)
                            {
                                sEnd = sfd.TrSpread.ReadLine();
                                if (sEnd == null)
                                    break;

                                // Each further line read adds a newline to the field, empty lines
                                // included.
                                sBeg += "\n";

                                // An empty line cannot hold the closing quote, so reading goes on.
                                if (sEnd.Length == 0)
                                    continue;
                                // Doubled quotes are masked with two spaces of the same length, so
                                // IndexOf finds the first single quote, the closing one. For
                                // example end"" here",x gives 10, the field ends with end" here,
                                // and x is parsed next.
                                location = sEnd.Replace("\"\"", "  ").IndexOf('"');
                                if (location >= 0)
                                    break;
                                sBeg += sEnd.Replace("\"\"", "\"");
                            }
                            // If input ends before the closing quote, the unfinished field is not
                            // added and the record ends there.
                            if (sEnd == null)
                                break;

                            sBeg += sEnd.Substring(0, location).Replace("\"\"", "\"");   // now we have complete row in one long text
                            sc.Add(sBeg);
                            sBeg = "";
                            // A closing quote at the end of the line finishes the record.
                            if (location + 1 >= sEnd.Length)                        // absorb a closing quote mark at the end of the line
                                break;
                            // The closing quote and one separator character are skipped, and the
                            // rest of the line is split again from the top of the loop.
                            textLine = sEnd.Substring(location + 2);                // and continue on load them on other side
                            goOn = true;
                            break;                                                   // continue processing at top
                        }
                        else
                        {
                            string sTex = m5.Result("${Tex}");
                            if (sTex.Length > 0)
                            {
                                // The Tex group includes the opening quote but not the closing
                                // one, so dropping one character leaves the content; doubled
                                // quotes are then undoubled.
                                sTex = sTex.Substring(1);
                                sc.Add(sTex.Replace("\"\"", "\""));
                            }
                            else
                            {
                                string sVal = m5.Result("${Val}");
                                // An unquoted value is kept as is, spaces included.
                                sc.Add(sVal);
                            }
                        }
                    }
                } while (goOn);
            }
            catch (Exception ex)
            {
                // A failure is logged without a file name, and the fields read so far are
                // returned.
                sfd.ElLogSpread.AddFault("", AllTexts.ERR_Load_Fail, ex);
            }
            return (sc);
        }
        /// <summary>
        /// Builds the regex that splits a line into fields with the given separator. Each match
        /// must sit between the start of the line or a separator and a separator or the end of the
        /// line; it is an unquoted run (Val), a complete quoted field (Tex), or a quoted field
        /// running to the end of the line (Beg).
        /// </summary>
        public static void MakeRegexCSVSplit(string strSeparator, out Regex regexCSV)
        {

            // To handle empty in-between columns: those that have no text (e.g. ",,") versus " " (e.g. ",   ")
            //      (?<=^|,) ( (quoted text open)            | (any text not quoted)    | (normal quoted text)      )  (?=,|$)
            //                   ( "(                [^"]|(""){2}     )*                    | [^,]*                    |  "        ([^"]|(""){2})*    " )
            //                   (?<Beg> " ([^"]|(?:"){2})* ) (?=$)  if it is of the type where you get it
            // It handles a comma as the separator, or a tab.
            string strOpen = @"(?<Beg> \u0022 ([^\u0022]|(\u0022){2})*) (?=$)";
            // The closing quote lies outside the Tex group; doubled quotes inside are kept for
            // ReadCSVRow to undouble.
            string strFull = @"(?<Tex> \u0022 ([^\u0022]|(\u0022){2})*)    \u0022";
            // The lookahead keeps values starting with a quote out of Val. For example with a
            // comma, a,"b,c", yields Val a, Tex "b,c and an empty Val for the last field.
            string strText = @"(?!\u0022)  (?<Val> [^′]*)";
            // a tab separator is written as \t for use here
            string strFind = @"(?<=^|′)  ( (strVal)          | (strTex) | (strBeg) ) (?=′|$)";
            // The placeholders are replaced by the group patterns, and then every ′ by the
            // separator.
            strFind = strFind.Replace("strBeg", strOpen);
            strFind = strFind.Replace("strTex", strFull);
            strFind = strFind.Replace("strVal", strText);
            // A tab is written as the escape \t because IgnorePatternWhitespace would otherwise
            // drop a literal tab from the pattern.
            strFind = strFind.Replace("′", strSeparator.Replace("\t", "\\t"));
            // ExplicitCapture keeps only the named groups, Val, Tex and Beg, which ReadCSVRow
            // reads through Result.
            regexCSV = new Regex(strFind, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
        }

        /// <summary>
        /// Picks a file type from the extension, ignoring case; a null path, or any extension not
        /// listed, including none, is treated as CSV.
        /// </summary>
        public static CSVFileType GetSpreadFileType(string strFullFileName)
        {
            string ext = Path.GetExtension(strFullFileName);
            // For example data.QPSMRDA gives qpsmrda and book.XLSM gives Excel12.
            if (string.Compare(ext, ".qpsmrda", true) == 0)
            {
                return CSVFileType.qpsmrda;
            }
            else if (ext == null || string.Compare(ext, ".csv", true) == 0 || string.Compare(ext, ".txt", true) == 0)
            {
                return CSVFileType.CSV;
            }
            else if (string.Compare(ext, ".xml", true) == 0)
            {
                return CSVFileType.XML;
            }
            else if (string.Compare(ext, ".xls", true) == 0)
            {
                return CSVFileType.Excel8;
            }
            else if ((string.Compare(ext, ".xlsx", true) == 0) || (string.Compare(ext, ".xlsm", true) == 0) || (string.Compare(ext, ".xlsb", true) == 0))
            {
                return CSVFileType.Excel12;
            }
            else
            {
                return CSVFileType.CSV;
            }
        }
    }
}
