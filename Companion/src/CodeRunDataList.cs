/*
 * Turns each respondent's answers into a long-format CSV, one line per answered entry or one line
 * per chosen code, and reports the row count in a message box. A header is written first. Each
 * DataRow of the record block is then checked against the optional export filter and walked
 * through the export list ded.elec in order. Entry type and answer type select one of several row
 * builders, and each builder writes the same five or four columns. The builders share one
 * StringBuilder for the line, one DataRecordQuestionCheck per record whose Entry is swapped per
 * entry, and the rowsWritten counter.
 */
namespace VeldaTro.Britenix.Program
{
    using VeldaTro.Britenix.Portable.Library;
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    /// <summary>
    /// Writes a long-format CSV: one row per respondent and answered entry, or one row per chosen
    /// response for split multi-response entries.
    /// </summary>
    class CodeRunDataList
    {

        /// <summary>
        /// The list is written to the project directory as the data file name without its extension
        /// plus " DataList.csv", e.g. "Wave1.dat" gives "Wave1 DataList.csv". Errors are shown in a
        /// message box, never thrown.
        /// </summary>
        public static void MakeList(
            ProjectDetailsPortable Pdp,
            DataRecordBlock drb,
            DefTestCollection Dtc,
            DataExportDetails ded)
        {
            // Both flags are read once, before anything is written, so the header and every data
            // row agree on whether the Text column is present.
            bool AddQuestionText = ded.AddQuestionText;
            bool useFilter = ded.useFilter;
            // Counts data rows only, never the header. Each builder raises it just after its
            // WriteLine, and the final message reports it. For example, two respondents with three
            // written entries each give 6.
            long rowsWritten = 0;

            try
            {
                // The file name is built from the data name alone. Any folder part of DataName is
                // dropped by GetFileNameWithoutExtension, so the list always lands directly in the
                // project directory.
                string strPath = Path.Combine(
                    Pdp.ProjectDirectory,
                    Path.GetFileNameWithoutExtension(drb.DataName) + " DataList.csv");

                // The same separator is passed to every AddCSVText call, for the header and for
                // all rows, so changing it here changes the whole file consistently.
                string strSeparate = ",";
                StreamWriter sw;
                // The encoder writes a UTF-8 byte order mark so that readers can detect the
                // encoding. Passing false for append overwrites any earlier list.
                sw = new StreamWriter(strPath, false, new UTF8Encoding(true));

                // Taken once from the data block and handed to every record's check object created
                // in the loop below.
                DataEditChecks DataEditChecks = drb.DataEditChecks;

                DataLog dl = new DataLog("Data list", drb.DataName, 100L);
                // One builder is shared by the header and every row. Each row builder sets Length
                // to 0 before appending, so no text from the previous line carries over.
                StringBuilder stbLine = new StringBuilder() { Length = 0 };

                // Every row branch below adds fields in this same order: Serial, Entry, the
                // optional Text, Response, Response_Text. Changing the header means changing every
                // branch, or the columns shift.
                HandleSpread.AddCSVText(stbLine, strSeparate, "Serial");
                // Header order: Serial, Entry, then Text when AddQuestionText is set, then
                // Response and Response_Text.
                HandleSpread.AddCSVText(stbLine, strSeparate, "Entry");
                // With AddQuestionText false the header has four columns, and every row builder
                // below likewise skips its Text field.
                if (AddQuestionText)
                {
                    HandleSpread.AddCSVText(stbLine, strSeparate, "Text");
                }

                HandleSpread.AddCSVText(stbLine, strSeparate, "Response");
                HandleSpread.AddCSVText(stbLine, strSeparate, "Response_Text");

                // The header is written before any record is read, so an empty DataTable still
                // produces a file holding only the header, and the message then reports 0 rows.
                sw.WriteLine(stbLine.ToString());

                // Records are visited in the DataTable's own row order. Nothing is sorted, so the
                // file follows the stored order of respondents.
                foreach (DataRow drData in drb.DataTable.Rows)
                {
                    // Column 1 must hold the serial as a long and column 2 an int. A different
                    // type throws InvalidCastException, and the outer catch then stops the whole
                    // export and shows the message.
                    string strSerial = ((long)drData[(int)DataConstants.ColumnSerial]).ToString();

                    // The serial and sequence columns are unboxed again here and wrapped for the
                    // check object, which also receives the data row and the log.
                    RawSerialDetail rsd = new RawSerialDetail(
                        (long)drData[(int)DataConstants.ColumnSerial],
                        (int)drData[(int)DataConstants.ColumnSequence]);

                    // One check object serves the whole record. Its Entry is reassigned for each
                    // entry below, so IsFiltered tests the entry currently being written.
                    DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(
                        DataEditChecks,
                        null,
                        rsd,
                        drData,
                        dl);

                    DataLogItemTypes DataLogItemType = DataLogItemTypes._NULL_;
                    // When useFilter is false, Dtc is not consulted and every record in the table
                    // is exported.
                    if (useFilter)
                    {
                        bool IsImpliedFirstProc = false;
                        // A record failing the export filter is skipped entirely, so it writes no
                        // rows at all.
                        if (!drb.IsDefinitionTrue(drqc, "", Dtc, ref IsImpliedFirstProc, ref DataLogItemType))
                        {
                            // Skips straight to the next DataRow, so none of this record's entries
                            // are examined.
                            continue;
                        }
                    }

                    // The order of ded.elec sets the order of a respondent's rows in the file.
                    foreach (EntryListExport elec in ded.elec)
                    {
                        // An entry switched off in the export list is skipped for every
                        // respondent, whatever its data holds.
                        if (elec.includeEntry)
                        {
                            Entry entry = elec.GetEntry;
                            drqc.Entry = entry;

                            // The column index is taken from the export list, not from the entry,
                            // so the same entry can be read from whichever column the list
                            // assigns.
                            int CIDcolumn = elec.ColumnInData;
                            // Only a positive column index is read. Zero or less means the entry
                            // has no data column, and it is skipped.
                            if (CIDcolumn > 0)
                            {
                                // Hidden entries are left out even when the export list includes
                                // them and the cell holds data.
                                if (!Pdp.IsEntryHidden(entry))
                                {
                                    // An empty cell writes no row. An unanswered entry is absent
                                    // from the list rather than shown as a blank row.
                                    if (drData[elec.ColumnInData] != DBNull.Value)
                                    {
                                        
                                        drqc.Entry = entry;

                                        // A filter writes "1" or "0" as the response, with
                                        // strTrue or strFalse as its label.
                                        if (entry.EntryType == EntryTypes.Filter)
                                        {
                                            // A filter row has Serial, the entry name, optional
                                            // text, then the code and its label.
                                            stbLine.Length = 0;
                                            HandleSpread.AddCSVText(stbLine, strSeparate, strSerial);
                                            HandleSpread.AddCSVText(stbLine, strSeparate, entry.Name);
                                            if (AddQuestionText)
                                            {
                                                HandleSpread.AddCSVText(stbLine, strSeparate, entry.Text);
                                            }

                                            // The cell is read as a boolean. A true value writes
                                            // "1" with strTrue, and anything else writes "0" with
                                            // strFalse.
                                            if (GetCell.GetBoolFromDR(drData[elec.ColumnInData]))
                                            {
                                                HandleSpread.AddCSVText(stbLine, strSeparate, "1");
                                                HandleSpread.AddCSVText(stbLine, strSeparate, elec.ethi.strTrue);
                                            }
                                            else
                                            {
                                                HandleSpread.AddCSVText(stbLine, strSeparate, "0");
                                                HandleSpread.AddCSVText(stbLine, strSeparate, elec.ethi.strFalse);
                                            }

                                            sw.WriteLine(stbLine.ToString());
                                            // Each builder counts its own rows, so a split
                                            // multi-response entry can add several to the total
                                            // for one record.
                                            rowsWritten++;
                                        }
                                        else if (entry.IsQuestionOrVariable)
                                        {
                                            DataLogItemTypes DataLogItemTypeFilter = DataLogItemTypes._NULL_;
                                            // An entry reported as filtered for this record writes
                                            // no row, even when its cell holds a value.
                                            if (!drb.IsFiltered(drqc, ref DataLogItemTypeFilter))
                                            {
                                                // The cast requires every question or variable entry
                                                // to be a QueVarEntry. Any other type throws
                                                // InvalidCastException, and the outer catch then
                                                // stops the whole export.
                                                QueVarEntry entryQ = (QueVarEntry)entry;

                                                // The branches are tested in this order. A question
                                                // or variable whose answer type matches none of them
                                                // (numbered list, multi-response list, value, Text
                                                // or VariableText) writes no row.
                                                if (entry.AnswerType == AnswerType.FoundListByNumber)
                                                {

                                                    // A numbered-list cell holds a single response code,
                                                    // read as an int.
                                                    int intResponse = GetCell.GetIntFromDR(drData[CIDcolumn]);
                                                    // Zero or negative codes write no row.
                                                    if (intResponse > 0)
                                                    {
                                                        
                                                        // A negative index means the code is not in the
                                                        // response list. strResponse then stays empty, and
                                                        // the fallback label below applies.
                                                        int indResponse = entryQ.ResponseList.FindIndexOfNumber(intResponse);
                                                        string strResponse = "";
                                                        if (indResponse >= 0)
                                                        {
                                                            strResponse = entryQ.ResponseList[indResponse].Text;
                                                        }
                                                        // A code missing from the list, or with a blank
                                                        // label, gets a label built from the prefix and the
                                                        // formatted number. For example, prefix "R" with
                                                        // format "00" turns code 7 into "R07".
                                                        if (String.IsNullOrWhiteSpace(strResponse))
                                                        {
                                                            strResponse = elec.ethi.strResponseBefore + intResponse.ToString(elec.ethi.GetResponseFormat);
                                                        }

                                                        stbLine.Length = 0;
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, strSerial);
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, entry.Name);
                                                        if (AddQuestionText)
                                                        {
                                                            HandleSpread.AddCSVText(stbLine, strSeparate, entry.Text);
                                                        }
                                                        // The Response column uses the same format as the
                                                        // fallback label, so with format "00" code 7 is
                                                        // written as "07" whether or not the list names it.
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, intResponse.ToString(elec.ethi.GetResponseFormat));
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, strResponse);

                                                        sw.WriteLine(stbLine.ToString());
                                                        rowsWritten++;
                                                        
                                                    }

                                                }
                                                else if (entry.AnswerType == AnswerType.MultiResponseList)
                                                {
                                                    // A blank cell leaves this empty array. The one-row
                                                    // branch then still writes a row, while the per-code
                                                    // branch writes none.
                                                    int[] iResponses = new int[0];

                                                    // Column in Data Rows starts at 0.
                                                    string strResponses = GetCell.GetStringFromDR(drData[elec.ColumnInData]);
                                                    // A blank or whitespace-only cell is not parsed, so
                                                    // iResponses stays empty rather than depending on
                                                    // what the parser does with blank text.
                                                    if (!String.IsNullOrWhiteSpace(strResponses))
                                                    {
                                                        // The parsed codes keep the order in which they are
                                                        // stored in the cell. The non-binary branches below
                                                        // rely on that order.
                                                        iResponses = DataConvert.GetMultiIntFromDataQuick(strResponses);
                                                    }

                                                    // Checked writes one row for the entry holding all
                                                    // chosen codes; otherwise the else branch writes one
                                                    // row per chosen code.
                                                    if (elec.ethi.csMultiOne == CheckState.Checked)
                                                    {
                                                        // This builder first collects the Response column.
                                                        // It is then cleared and reused to collect the
                                                        // labels.
                                                        StringBuilder stbResponse = new StringBuilder();
                                                        // Binary mode writes one digit per listed response,
                                                        // in list order: "1" if the code was chosen, else
                                                        // "0". Print-only responses are skipped.
                                                        // Blank-labelled responses are skipped only when
                                                        // csResponseUnallocated is Unchecked, so
                                                        // Indeterminate counts as including them. For
                                                        // example, a list of 1, 2, 3 with 1 and 3 chosen
                                                        // gives "101", then strMultiAfter. Chosen codes
                                                        // missing from the list leave no trace.
                                                        if (elec.ethi.csMultiBinary == CheckState.Checked)
                                                        {
                                                            // Binary, one column, all responses.
                                                            foreach (Response rL in entryQ.ResponseList)
                                                            {
                                                                if (!rL.PrintOnly)
                                                                {
                                                                    // A response is given a digit when it has a label,
                                                                    // or when csResponseUnallocated is anything but
                                                                    // Unchecked. The number of digits therefore depends
                                                                    // on the list and the settings, never on how many
                                                                    // codes were chosen.
                                                                    if ((elec.ethi.csResponseUnallocated != CheckState.Unchecked)
                                                                        || (!String.IsNullOrWhiteSpace(rL.Text)))
                                                                    {
                                                                        // Each listed response scans all chosen codes. A
                                                                        // code chosen twice still gives a single "1".
                                                                        bool bFound = false;
                                                                        foreach (int iNum in iResponses)
                                                                        {
                                                                            if (iNum == rL.ResponseNumber)
                                                                            {
                                                                                bFound = true;
                                                                                break;
                                                                            }
                                                                        }
                                                                        if (bFound)
                                                                        {
                                                                            stbResponse.Append("1");
                                                                        }
                                                                        else
                                                                        {
                                                                            stbResponse.Append("0");
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // strMultiAfter is appended even when every digit is
                                                            // "0". If it is non-empty, the Response field is
                                                            // therefore never replaced by strResponseEmptyMulti
                                                            // in binary mode.
                                                            stbResponse.Append(elec.ethi.strMultiAfter);
                                                        }
                                                        else
                                                        {
                                                            // Chosen codes are listed in the order stored in the
                                                            // cell, and codes not in the response list are
                                                            // dropped. Here blank-labelled codes need
                                                            // csResponseUnallocated to be Checked; Indeterminate
                                                            // does not include them, unlike the binary branch.
                                                            foreach (int iResponse in iResponses)
                                                            {
                                                                // Only codes found in the response list are kept. A
                                                                // negative index drops the code from the Response
                                                                // column without a trace.
                                                                int indResponse = entryQ.ResponseList.FindIndexOfNumber(iResponse);
                                                                if (indResponse >= 0)
                                                                {
                                                                    if (!String.IsNullOrWhiteSpace(entryQ.ResponseList[indResponse].Text) ||
                                                                        (elec.ethi.csResponseUnallocated == CheckState.Checked))
                                                                    {
                                                                        // strResponseBefore goes in front of the first kept
                                                                        // code only. Later codes get strMultiSeparator when
                                                                        // csMultiSeparator is Checked, and otherwise run
                                                                        // straight on. For example, prefix "R", separator
                                                                        // ",", format "0" and codes 2 then 5 give "R2,5".
                                                                        if (stbResponse.Length == 0)
                                                                        {
                                                                            stbResponse.Append(elec.ethi.strResponseBefore);
                                                                        }
                                                                        else if (elec.ethi.csMultiSeparator == CheckState.Checked)
                                                                        {
                                                                            stbResponse.Append(elec.ethi.strMultiSeparator);
                                                                        }

                                                                        stbResponse.Append(iResponse.ToString(elec.ethi.GetResponseFormat));
                                                                    }
                                                                }
                                                            }

                                                        }
                                                        // Chooses between the collected codes and the fixed
                                                        // empty text. In the listed-codes branch this text
                                                        // appears when no chosen code survived the list and
                                                        // label checks.
                                                        string strNumbers = "";
                                                        // When nothing was collected, strResponseEmptyMulti
                                                        // is written instead, so the Response column is not
                                                        // left blank.
                                                        if (stbResponse.Length > 0)
                                                        {
                                                            strNumbers = stbResponse.ToString();
                                                        }
                                                        else
                                                        {
                                                            strNumbers = elec.ethi.strResponseEmptyMulti;
                                                        }

                                                        // This second pass fills Response_Text from the same
                                                        // codes. Labels are joined with "; " only when
                                                        // csMultiSeparator is Checked; otherwise they run
                                                        // together. For example, chosen codes labelled "Tea"
                                                        // and "Coffee" give "Tea; Coffee".
                                                        stbResponse.Length = 0;
                                                        // The labels are rebuilt from iResponses, not from
                                                        // the binary digits, so binary mode still lists the
                                                        // chosen labels here. Codes missing from the list
                                                        // are skipped, as before.
                                                        foreach (int iResponse in iResponses)
                                                        {
                                                            int indResponse = entryQ.ResponseList.FindIndexOfNumber(iResponse);
                                                            if (indResponse >= 0)
                                                            {
                                                                string strLabel = entryQ.ResponseList[indResponse].Text;
                                                                if (!String.IsNullOrWhiteSpace(strLabel))
                                                                {
                                                                    // The "; " separator goes only between labels, never
                                                                    // before the first. With csMultiSeparator not
                                                                    // Checked, "Tea" and "Coffee" give "TeaCoffee".
                                                                    if (stbResponse.Length > 0 && 
                                                                        (elec.ethi.csMultiSeparator == CheckState.Checked))
                                                                    {
                                                                        stbResponse.Append("; ");
                                                                    }
                                                                    stbResponse.Append(strLabel);
                                                                }
                                                                else if (elec.ethi.csResponseUnallocated == CheckState.Checked)
                                                                {
                                                                    if (stbResponse.Length > 0 &&
                                                                        (elec.ethi.csMultiSeparator == CheckState.Checked))
                                                                    {
                                                                        stbResponse.Append("; ");
                                                                    }
                                                                    stbResponse.Append(iResponse.ToString(elec.ethi.GetResponseFormat));
                                                                }
                                                            }
                                                        }
                                                        string strTexts = stbResponse.ToString();

                                                        // Exactly one row is written for the entry, even
                                                        // when no code was chosen, because this point is
                                                        // reached whatever iResponses holds.
                                                        stbLine.Length = 0;
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, strSerial);
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, entry.Name);
                                                        if (AddQuestionText)
                                                        {
                                                            HandleSpread.AddCSVText(stbLine, strSeparate, entry.Text);
                                                        }
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, strNumbers);
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, strTexts);

                                                        sw.WriteLine(stbLine.ToString());
                                                        rowsWritten++;
                                                    }
                                                    else
                                                    {
                                                        // With csMultiOne not Checked, each chosen code gets
                                                        // its own row, and its entry name is suffixed with
                                                        // the code, e.g. "Q5" and code 3 give "Q5_3". A code
                                                        // missing from the list, or blank-labelled while
                                                        // csResponseUnallocated is not Checked, gives no
                                                        // row.
                                                        foreach (int iResponse in iResponses)
                                                        {
                                                            // Codes are handled in the order stored in the cell,
                                                            // and a code chosen twice writes two identical rows.
                                                            int indResponse = entryQ.ResponseList.FindIndexOfNumber(iResponse);
                                                            if (indResponse >= 0)
                                                            {
                                                                string strLabel = entryQ.ResponseList[indResponse].Text;

                                                                string strNumber = "";
                                                                string strText = "";
                                                                if (!String.IsNullOrWhiteSpace(strLabel))
                                                                {
                                                                    // The Response column gets the plain number, with no
                                                                    // format. A blank-labelled code, by contrast, gets a
                                                                    // label built from the prefix and the format. For
                                                                    // example, code 7 with prefix "R" and format "00"
                                                                    // writes "7" and "R07".
                                                                    strNumber = iResponse.ToString();
                                                                    strText = strLabel;
                                                                }
                                                                else
                                                                {
                                                                    if (elec.ethi.csResponseUnallocated != CheckState.Checked)
                                                                    {
                                                                        // Moves on to the next chosen code, so one
                                                                        // unlabelled code does not stop the rows for the
                                                                        // others.
                                                                        continue;
                                                                    }
                                                                    strNumber = iResponse.ToString();
                                                                    strText = elec.ethi.strResponseBefore + iResponse.ToString(elec.ethi.GetResponseFormat);
                                                                }

                                                                stbLine.Length = 0;

                                                                HandleSpread.AddCSVText(stbLine, strSeparate, strSerial);
                                                                // The suffix uses the unformatted code, so with
                                                                // format "00" code 3 still gives "Q5_3", not
                                                                // "Q5_03".
                                                                HandleSpread.AddCSVText(stbLine, strSeparate, entry.Name + "_" + iResponse.ToString());
                                                                if (AddQuestionText)
                                                                {
                                                                    // The Text column joins the entry text and the
                                                                    // response label with " - ". The label is either the
                                                                    // list text or the prefixed fallback.
                                                                    HandleSpread.AddCSVText(stbLine, strSeparate, entry.Text + " - " + strText);
                                                                }
                                                                // Only chosen codes reach this point, so binary mode
                                                                // can always write "1" here.
                                                                if (elec.ethi.csMultiBinary == CheckState.Checked)
                                                                {
                                                                    // In binary mode the Response column holds "1" and
                                                                    // the code is carried only in the entry name suffix.
                                                                    HandleSpread.AddCSVText(stbLine, strSeparate, "1");
                                                                }
                                                                else
                                                                {
                                                                    HandleSpread.AddCSVText(stbLine, strSeparate, strNumber);
                                                                }
                                                                HandleSpread.AddCSVText(stbLine, strSeparate, strText);

                                                                sw.WriteLine(stbLine.ToString());
                                                                rowsWritten++;
                                                            }
                                                            
                                                        }
                                                    }                                                    

                                                }
                                                else if (entry.HasResponseAsValue)
                                                {
                                                    // Both fields start empty, which is what gets
                                                    // written for a value answer type not handled below.
                                                    string strValue = "";
                                                    string strLabel = "";

                                                    // Only these four answer types fill Value and Label.
                                                    // Any other value-type answer still writes a row,
                                                    // with both fields empty.
                                                    if (entry.AnswerType == AnswerType.Integer)
                                                    {
                                                        // The cell is read as a long and formatted with the
                                                        // integer format. The label repeats the same string.
                                                        strValue = GetCell.GetLongFromDR(drData[elec.ColumnInData]).ToString(elec.ethi.GetIntegerFormat);
                                                        strLabel = strValue;
                                                    }
                                                    else if (entry.AnswerType == AnswerType.FloatNumber)
                                                    {
                                                        // The cell is read as a double. Value and label end
                                                        // up identical for floats.
                                                        double d = GetCell.GetDoubleFromDR(drData[elec.ColumnInData]);
                                                        // A positive DecimalPlaces fixes the number of
                                                        // decimals; otherwise the general float format
                                                        // applies.
                                                        if (entryQ.DecimalPlaces > 0)
                                                        {
                                                            // The entry's own DecimalPlaces takes precedence
                                                            // over any decimals setting in the export options.
                                                            strValue = d.ToString(elec.ethi.GetFloatFormatDecimal(entryQ.DecimalPlaces));
                                                        }
                                                        else
                                                        {
                                                            // When csValueSetDecimals is Unchecked, the setting
                                                            // valueDecimals is overwritten with
                                                            // elec.DecimalsNeeded just before GetFloatFormat is
                                                            // read. The new value stays on elec.ethi after this
                                                            // row.
                                                            if (elec.ethi.csValueSetDecimals == CheckState.Unchecked) elec.ethi.valueDecimals = elec.DecimalsNeeded;
                                                            strValue = d.ToString(elec.ethi.GetFloatFormat);
                                                        }

                                                        strLabel = strValue;
                                                    }
                                                    else if (entry.AnswerType == AnswerType.DateDay)
                                                    {
                                                        DateTime dt = GetCell.GetDateTimeFromDR(drData[elec.ColumnInData]);
                                                        // The Value column holds the date packed into one
                                                        // integer, and the label shows the same date in
                                                        // readable form.
                                                        int intDate = DataConvertDT.DateTimeToYYYYMMDD(dt);

                                                        // D8 pads with leading zeros, so the value always
                                                        // has eight digits.
                                                        strValue = intDate.ToString("D8");
                                                        // csDateTimeLong picks between the long and short
                                                        // culture forms. The Value column does not change
                                                        // with it.
                                                        if (elec.ethi.csDateTimeLong == CheckState.Checked)
                                                        {
                                                            // The long and short forms follow the current
                                                            // culture, so labels differ between machines.
                                                            strLabel = dt.ToLongDateString();
                                                        }
                                                        else
                                                        {
                                                            strLabel = dt.ToShortDateString();
                                                        }
                                                    }
                                                    else if (entry.AnswerType == AnswerType.DateTime)
                                                    {
                                                        DateTime dt = GetCell.GetDateTimeFromDR(drData[elec.ColumnInData]);
                                                        // The time part is packed into one integer. The date
                                                        // part of the cell plays no role in either field
                                                        // here.
                                                        int intTime = DataConvertDT.DateTimeToHHMMSS(dt);

                                                        // D6 pads to six digits, so 90507 is written as
                                                        // "090507".
                                                        strValue = intTime.ToString("D6");
                                                        if (elec.ethi.csDateTimeLong == CheckState.Checked)
                                                        {
                                                            // Long and short time strings both follow the
                                                            // current culture, so the label can differ between
                                                            // machines while the packed value does not.
                                                            strLabel = dt.ToLongTimeString();
                                                        }
                                                        else
                                                        {
                                                            strLabel = dt.ToShortTimeString();
                                                        }
                                                    }

                                                    // One row is written for every value-type entry that
                                                    // reaches this branch, including types that left
                                                    // both fields empty.
                                                    stbLine.Length = 0;

                                                    HandleSpread.AddCSVText(stbLine, strSeparate, strSerial);
                                                    HandleSpread.AddCSVText(stbLine, strSeparate, entry.Name);
                                                    if (AddQuestionText)
                                                    {
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, entry.Text);
                                                    }
                                                    HandleSpread.AddCSVText(stbLine, strSeparate, strValue);
                                                    HandleSpread.AddCSVText(stbLine, strSeparate, strLabel);

                                                    sw.WriteLine(stbLine.ToString());
                                                    rowsWritten++;
                                                }
                                                else if ((entry.AnswerType == AnswerType.Text) ||
                                                    (entry.AnswerType == AnswerType.VariableText)
                                                    )
                                                {
                                                    // The stored text is written unchanged as
                                                    // Response_Text. Quoting of commas or quotes inside
                                                    // it is left to AddCSVText.
                                                    string strText = GetCell.GetStringFromDR(drData[CIDcolumn]);

                                                    stbLine.Length = 0;

                                                    HandleSpread.AddCSVText(stbLine, strSeparate, strSerial);
                                                    HandleSpread.AddCSVText(stbLine, strSeparate, entry.Name);
                                                    if (AddQuestionText)
                                                    {
                                                        HandleSpread.AddCSVText(stbLine, strSeparate, entry.Text);
                                                    }
                                                    // Text answers have no code. A single space fills
                                                    // Response, and the answer itself goes in
                                                    // Response_Text.
                                                    HandleSpread.AddCSVText(stbLine, strSeparate, " ");
                                                    // The answer text lands in Response_Text, keeping
                                                    // the column positions the same as in every other
                                                    // row type.
                                                    HandleSpread.AddCSVText(stbLine, strSeparate, strText);

                                                    sw.WriteLine(stbLine.ToString());
                                                    rowsWritten++;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Closing flushes the buffered rows before the message reports how many were
                // written.
                sw.Close();
                // The message is the row count, then the fixed information text, then the full
                // output path.
                MessageBox.Show(
                    rowsWritten.ToString() + AllTexts.INF_File_RowsWritten + strPath,
                    AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception Ex)
            {
                // Every failure inside the try, whether opening the file, a cast or a conversion,
                // ends the export at that point. Only the exception message is shown, and the row
                // count is not reported.
                MessageBox.Show(
                    Ex.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
