/*
 * Turns the rows of a DataTable into positional raw data records and writes them through a
 * RawDataDetails target, either as text lines or as arrays of short slots. OutputRawData walks the
 * rows, keeps those that match the selection flag, and hands each to OutputRawSerial.
 * OutputRawSerial asks MakeRawRecord for an empty buffer and fills it entry by entry through the
 * filter, question and variable writers that match the buffer type. It then adds the identifiers
 * and either cuts the buffer into cards or trims it, writing each resulting line with
 * RawDataPutLine. The log must be attached to rddOut.DataLogCurrent before any of this, because
 * the writers log their exceptions there instead of throwing. VariableValueInRow derives a
 * variable's value from its response definitions when the variable has no column, and
 * DataRowToManagedLine builds the text record as one string without writing it.
 */
using System;
using System.Data;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Writes table rows as fixed-column raw data records, in text or binary form, optionally split
    /// into cards, through a RawDataDetails target.
    /// </summary>
    public class OutputRaw
    {
        /// <summary>
        /// ColumnsInData maps each entry index in rddOut.Pdp.Entries to a table column, and a
        /// negative value skips that entry; a stored filter or variable with no column (as the
        /// exports store every filter and variable) gets its definition's result on the record in
        /// text output. Returns the number of rows written, after the selection
        /// filter in column 3 is applied.
        /// </summary>
        public static long OutputRawData(DataTable dt, int[] ColumnsInData, 
            DataSelected dsSelected, RawDataDetails rddOut, DataLog dlLog,
            long[] ArrayPositions = null)
        {
            // PosIndex counts only the rows that pass the selection test. It serves as the next
            // free index into ArrayPositions and as the method's return value.
            long PosIndex = 0;
            // Per-record writers log their errors through rddOut.DataLogCurrent, so the log must
            // be attached before any row is written.
            rddOut.DataLogCurrent = dlLog;
            // Rows are visited in table order, so the starts stored in ArrayPositions follow that
            // same order.
            foreach (DataRow dr in dt.Rows)
            {

                // Column 3 holds the selection flag, where nonzero means selected. Rows outside
                // the requested selection are skipped and get no slot in ArrayPositions.
                if (dsSelected == DataSelected.ColumnSelectedOnly && GetCell.GetIntFromDR(dr[(int)DataConstants.ColumnSelected]) == 0) continue;
                // Only these two DataSelected values filter anything. With any other value, every
                // row goes on to be written.
                if (dsSelected == DataSelected.NotColumnSelectedOnly && GetCell.GetIntFromDR(dr[(int)DataConstants.ColumnSelected]) != 0) continue;

                // Receives -1 unless at least one line of the row reached RawDataPutLine
                // successfully.
                long PositionRecordPut;
                // The bool result is not checked here. A row whose line write returned false still
                // counts toward PosIndex and still takes an ArrayPositions slot, holding either
                // the position of a card written before the failure or -1.
                OutputRawSerial(rddOut, dr, ColumnsInData, out PositionRecordPut);
                // ArrayPositions is optional and may be shorter than the row count. Rows past its
                // end are still written, but their positions are not kept.
                if (ArrayPositions!=null && ArrayPositions.Length > PosIndex)
                {
                    // Holds the file position of the first line this row produced, or -1 if
                    // nothing was written or writing failed.
                    ArrayPositions[PosIndex] = PositionRecordPut;
                }
                // PosIndex grows for every selected row, even once ArrayPositions is full, so the
                // return value does not depend on the array's length.
                PosIndex++;
            }
            // When a spare slot remains, it receives the end-of-file position, so record i spans
            // ArrayPositions[i] to ArrayPositions[i+1]. Example: 3 rows and a length-4 array give
            // 3 starts plus the end.
            if (ArrayPositions != null && ArrayPositions.Length > PosIndex)
            {
                // Only the first raw file's stream supplies the end marker, whatever other files
                // rddOut may hold.
                RawFileDetails rawFileDetails = rddOut.FirstRawFile();
                // Seeks to the end of the first raw file, so the stored value is its current
                // length and not wherever the stream last stood.
                rawFileDetails.StreamRawData.Seek(0, System.IO.SeekOrigin.End);
                // After a seek to End, Position equals the stream length. Example: a stream
                // holding 1200 bytes stores 1200 as the end of the last record.
                ArrayPositions[PosIndex] = rawFileDetails.StreamRawData.Position;
            }
            // The return value counts rows handed to OutputRawSerial, including rows whose write
            // was logged as an error.
            return PosIndex;
        }

        /// <summary>
        /// Builds one record from one row and writes it as one line, or as one line per card.
        /// Exceptions are logged and the method still returns true. False comes only from a failed
        /// RawDataPutLine.
        /// </summary>
        private static bool OutputRawSerial(RawDataDetails rddOut, DataRow datarow, int[] ColumnsInData,
            out long PositionRecordPut)
        {
            // Set before the try, because an out parameter must be assigned on every path,
            // including the exception path that only logs.
            PositionRecordPut = -1;
            // The whole record build sits in one try. Any exception that a helper does not catch
            // itself ends this row with nothing more written for it: a filter unboxing, the
            // identifier step, a card slice out of range or a bad ColumnsInData index.
            try
            {
                // The two branches are parallel. The binary one fills a short[] and uses the
                // Binary overloads, and the text one fills a StringBuilder and uses the SB
                // overloads.
                if (rddOut.IsBinary)

                {
                    short[] BinaryRecord;
                    // MakeRawRecord supplies the empty buffer. Its length bounds every 0-based
                    // location that the writers below may touch.
                    rddOut.MakeRawRecord(out BinaryRecord);

                    // Entries and ColumnsInData run in parallel, so ColumnsInData must be at least
                    // as long as Entries.
                    for (int i = 0; i < rddOut.Pdp.Entries.Count; i++)
                    {
                        // A ColumnsInData shorter than Entries throws IndexOutOfRangeException
                        // here, and the catch at the end of this method logs it.
                        int ColumnSource = ColumnsInData[i];
                        // In binary mode a negative column skips every entry type. The text path
                        // instead lets filters and variables through so that their values can be
                        // derived.
                        if (ColumnSource < 0) continue;

                        Entry entry = rddOut.Pdp.Entries[i];
                        // An entry whose type is not Filter, Question or Variable matches no case
                        // and leaves its location untouched.
                        switch (entry.EntryType)
                        {
                            case EntryTypes.Filter:
                                // A direct cast: an entry whose EntryType says Filter but whose
                                // object is not a FilterEntry throws, and the whole row is logged.
                                FilterEntry FilterEntryCurrent = (FilterEntry)entry;
                                // The continue here applies to the for loop, because continue is
                                // not a switch statement. The entry is skipped.
                                if (FilterEntryCurrent.StoreInData == false) continue;

                                {
                                    // The raw cell is passed as it is. The binary filter writer
                                    // has no try of its own, so a non-bool, non-null cell throws
                                    // to this method's catch and the row is not written.
                                    OutputRawFilter(rddOut, FilterEntryCurrent, datarow[ColumnSource], BinaryRecord);
                                }
                                break;

                            case EntryTypes.Question:
                                // A direct cast, unlike the text branch, which uses as and skips a
                                // mismatched entry.
                                QuestionEntry QuestionEntryCurrent = (QuestionEntry)entry;

                                // In binary mode a null question writes nothing. This differs from
                                // text mode, which zero-fills some single answers that came from a
                                // multi.
                                if (datarow[ColumnSource] == DBNull.Value) continue;

                                {
                                    // The question writer catches its own exceptions, so a bad
                                    // value here is logged and the record goes on with the next
                                    // entry.
                                    OutputRawQuestion(rddOut, QuestionEntryCurrent, datarow[ColumnSource], BinaryRecord);
                                }
                                break;

                            case EntryTypes.Variable:
                                VariableEntry VariableEntryCurrent = (VariableEntry)entry;
                                // A variable not stored in the data is skipped before its cell is
                                // read.
                                if (VariableEntryCurrent.StoreInData == false) continue;

                                // A null variable cell leaves its slots as MakeRawRecord set them.
                                // Binary mode has no zero-fill for variables from a multi.
                                if (datarow[ColumnSource] != DBNull.Value)
                                {
                                    OutputRawVariable(rddOut, VariableEntryCurrent, datarow[ColumnSource], BinaryRecord);
                                }
                                break;
                        }
                    }
                    // Identifiers always exist

                    rddOut.IdentifiersToRawRecord((long)datarow[(int)DataConstants.ColumnSerial], rddOut.Pdp, BinaryRecord);

                    // In card format each card occupies RecordLength slots, starting at
                    // CardNumberValue * DigitsForCardDivisor in the full record.
                    if (rddOut.Pdp.CardDataFormat)
                    {

                        // RecordLength is the width of one card, in slots.
                        int RecordLength = rddOut.Pdp.RecordLength;
                        // Cards are written in collection order, each as its own line.
                        // PositionRecordPut therefore ends up holding the first card that was
                        // actually written.
                        foreach (CardNumber cn in rddOut.Pdp.CardNumberCollection)
                        {
                            // Example: card 2 with divisor 80 starts at slot 160. BinaryRecord
                            // must reach index + RecordLength for every card.
                            int index = cn.CardNumberValue * rddOut.Pdp.DigitsForCardDivisor;
                            int Lastitem = 0;
                            // Fixed-length output keeps the full card width even when it ends in
                            // zeros.
                            if (rddOut.FixedLength) Lastitem = RecordLength;
                            else
                            {
                                // For variable length output, trailing zero slots are dropped.
                                // Lastitem is the count up to the last nonzero slot, or 0 for a
                                // blank card.
                                for (int i = RecordLength - 1; i >= 0; i--)
                                {
                                    // Example: RecordLength 80, with the last nonzero slot at i =
                                    // 41, gives Lastitem 42. A card with no nonzero slot keeps
                                    // Lastitem 0.
                                    if (BinaryRecord[index + i] != 0) { Lastitem = i + 1; break; }
                                }
                            }

                            // A fresh array holds only the kept slots, so the line written is
                            // exactly Lastitem long.
                            short[] CardRecord = new short[Lastitem];
                            if (Lastitem > 0)
                            {
                                // The copy starts at the card's offset inside the full record and
                                // covers only the kept length.
                                Array.Copy(BinaryRecord, index, CardRecord, 0, Lastitem);
                            }

                            // Optional cards that come out empty are not written. Mandatory cards
                            // are written even with zero length.
                            if (cn.CardType == CardTypes.Optional && Lastitem <= 0) continue;

                            long PositionRecordWritten;
                            // RawDataPutLine reports the position at which the line went in
                            // through PositionRecordWritten.
                            if (rddOut.RawDataPutLine(CardRecord, out PositionRecordWritten) == false)
                            {
                                // A failed write returns at once. Later cards of this record are
                                // not written, and earlier ones stay in the output.
                                return (false);
                            }
                            // Only the first card written sets the record position, so
                            // ArrayPositions points at the start of the row.
                            if (PositionRecordPut < 0) PositionRecordPut = PositionRecordWritten; 
                        }
                    }
                    else
                    {
                        int Lastitem = 0;
                        // Without cards the whole buffer is one line, so fixed length writes every
                        // slot.
                        if (rddOut.FixedLength) Lastitem = BinaryRecord.Length;
                        else
                        {
                            // This is the same trailing-zero trim as for cards, applied to the
                            // whole record.
                            for (int i = BinaryRecord.Length - 1; i >= 0; i--)
                            {
                                // Example: a 10-slot record whose last nonzero slot is index 6
                                // gives Lastitem 7. An all-zero record gives 0 and is still
                                // written as an empty line, since no optional rule applies here.
                                if (BinaryRecord[i] != 0) { Lastitem = i + 1; break; }
                            }
                        }

                        // The trimmed copy is a new array, so the buffer from MakeRawRecord is not
                        // handed on.
                        short[] binTrim = new short[Lastitem];
                        if (Lastitem > 0)
                        {
                            // This Array.Copy overload copies from index 0 of both arrays.
                            Array.Copy(BinaryRecord, binTrim, Lastitem);
                        }
                        long PositionRecordWritten;
                        if (rddOut.RawDataPutLine(binTrim, out PositionRecordWritten) == false)
                        {
                            return (false);
                        }
                        // Only one line is written in this branch, so a successful write always
                        // sets the position.
                        if (PositionRecordPut < 0) PositionRecordPut = PositionRecordWritten;
                    }
                }
                else
                {
                    StringBuilder sbRecord;
                    // The text buffer comes from the same MakeRawRecord, through its StringBuilder
                    // overload.
                    rddOut.MakeRawRecord(out sbRecord);
                    for (int i = 0; i < rddOut.Pdp.Entries.Count; i++)
                    {
                        int ColumnSource = ColumnsInData[i];
                        // A negative column skips questions here, but filters and variables pass
                        // on, so their values can be derived from the row. Those two cases must
                        // therefore not index datarow with ColumnSource directly.
                        if (ColumnSource < 0 && rddOut.Pdp.Entries[i].EntryType != EntryTypes.Filter && rddOut.Pdp.Entries[i].EntryType != EntryTypes.Variable) continue;

                        Entry entry = rddOut.Pdp.Entries[i];
                        switch (entry.EntryType)
                        {
                            case EntryTypes.Filter:
                                FilterEntry FilterEntryCurrent = (FilterEntry)entry;
                                if (FilterEntryCurrent.StoreInData == false) continue;

                                {
                                    // The filter value always comes from
                                    // DataRecordBlock.ValueInRow with the 1-based entry number i +
                                    // 1, whether or not the filter has a column. The text filter
                                    // writer has no try, so a non-bool result ends the row in this
                                    // method's catch.
                                    OutputRawFilter(rddOut, FilterEntryCurrent, DataRecordBlock.ValueInRow(rddOut.Pdp, ColumnsInData, datarow, i + 1), sbRecord);
                                }
                                break;

                            case EntryTypes.Question:
                                // In text mode the cast uses as plus a null check, so a mismatched
                                // entry is skipped instead of throwing. The binary path casts
                                // directly.
                                QuestionEntry QuestionEntryCurrent = entry as QuestionEntry;
                                // A null from as skips the entry, where a direct cast would throw
                                // and lose the whole row.
                                if (QuestionEntryCurrent == null) continue;

                                // A null cell normally writes nothing. When the question is a
                                // single derived from a multi (FromMultiSingle above 0) and has
                                // exactly one response, its field is filled with 0 instead,
                                // starting at the 0-based offset DataLocation - 1.
                                if (datarow[ColumnSource] != DBNull.Value)
                                {
                                    OutputRawQuestion(rddOut, QuestionEntryCurrent, datarow[ColumnSource], sbRecord);
                                }
                                else if (QuestionEntryCurrent.FromMultiSingle > 0 &&
                                    QuestionEntryCurrent.AnswerType == AnswerType.Single &&
                                    QuestionEntryCurrent.HasOnePlusResponses &&
                                    QuestionEntryCurrent.ResponseList.Count == 1)
                                {
                                    // DataLocation is 1-based and the record offsets are 0-based,
                                    // which explains the -1 here and throughout.
                                    RawDataConvert.PutValueToSB(sbRecord, QuestionEntryCurrent.DataLocation - 1, 
                                        QuestionEntryCurrent.DataWidth, 0);
                                }
                                break;

                            case EntryTypes.Variable:
                                VariableEntry VariableEntryCurrent = entry as VariableEntry;
                                if (VariableEntryCurrent != null)
                                {
                                    // The StoreInData test sits inside the null check, so only a
                                    // real VariableEntry reaches the value lookup.
                                    if (VariableEntryCurrent.StoreInData == false) continue;

                                    // With a column the cell is used as it is. Without one,
                                    // VariableValueInRow evaluates the response definitions
                                    // against the row, returning DBNull when none holds.
                                    object VariableValue = ColumnSource >= 0 ? datarow[ColumnSource] : VariableValueInRow(rddOut.Pdp, VariableEntryCurrent, ColumnsInData, datarow);
                                    if (VariableValue != DBNull.Value)
                                    {
                                        // The second cast yields the same object as
                                        // VariableEntryCurrent, and the text writer catches its
                                        // own exceptions.
                                        OutputRawVariable(rddOut, (VariableEntry)entry, VariableValue, sbRecord);
                                    }
                                    else if (VariableEntryCurrent.FromMultiSingle > 0 &&
                                        VariableEntryCurrent.AnswerType == AnswerType.Single &&
                                        VariableEntryCurrent.HasOnePlusResponses)
                                    {
                                        // This is the variable version of the zero-fill for a null
                                        // single from a multi. Unlike the question case, it does
                                        // not require exactly one response.
                                        RawDataConvert.PutValueToSB(sbRecord, VariableEntryCurrent.DataLocation - 1, 
                                            VariableEntryCurrent.DataWidth, 0);
                                    }
                                }
                                break;
                        }
                    }

                    // Identifiers always exist

                    rddOut.IdentifiersToRawRecord((long)datarow[(int)DataConstants.ColumnSerial], rddOut.Pdp, sbRecord);

                    if (rddOut.Pdp.CardDataFormat)
                    {
                        int RecordLength = rddOut.Pdp.RecordLength;
                        foreach (CardNumber cn in rddOut.Pdp.CardNumberCollection)
                        {
                            // Example: card 1 with DigitsForCardDivisor 80 takes characters 80 to
                            // 159 of the record.
                            int index = cn.CardNumberValue * rddOut.Pdp.DigitsForCardDivisor;
                            // Needs sbRecord to be at least index + RecordLength long, or ToString
                            // throws and the row is logged as an error.
                            string CardRecord = sbRecord.ToString(index, RecordLength);

                            // TrimEnd removes trailing white space only in variable-length output.
                            // A card of nothing but spaces becomes empty, and an optional card is
                            // then skipped.
                            if (!rddOut.FixedLength)
                                CardRecord = CardRecord.TrimEnd();

                            long lngPosition;
                            // Mandatory cards are written even when trimming leaves them empty.
                            if (cn.CardType == CardTypes.Optional && CardRecord.Length <= 0) continue;

                            // A failed write stops the record, and earlier cards of it stay in the
                            // output.
                            if (rddOut.RawDataPutLine(CardRecord, out lngPosition) == false)
                            {
                                return (false);
                            }
                            if (PositionRecordPut < 0) PositionRecordPut = lngPosition;
                        }
                    }
                    else
                    {
                        // Without cards the whole StringBuilder becomes one line.
                        string LineCurrent = sbRecord.ToString();
                        // Fixed-length output keeps trailing spaces, so every line has the
                        // buffer's full length.
                        if (!rddOut.FixedLength)
                            LineCurrent = LineCurrent.TrimEnd();

                        long lngPosition;
                        if (rddOut.RawDataPutLine(LineCurrent, out lngPosition) == false)
                        {
                            return (false);
                        }
                        // One line per record here, so the first successful write sets the
                        // position.
                        if (PositionRecordPut < 0) PositionRecordPut = lngPosition;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions go to DataLogCurrent, and the method still returns true. The caller
                // sees a failed row only through a position of -1 when nothing of it was written.
                rddOut.DataLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
            }
            return(true);
        }

        /// <summary>
        /// Stores a filter as one digit: 1 for true and 0 for false or null. A non-bool value makes
        /// the unboxing throw, which is not caught here.
        /// </summary>
        private static void OutputRawFilter(RawDataDetails rddOut, FilterEntry fe, object filterValue,
            StringBuilder sbRecord)
        {
            // Starts at 0, so a null cell writes 0 just as false does.
            int FilterValueOut = 0;
            if (filterValue != DBNull.Value && (bool)filterValue == true)
                FilterValueOut = 1;
            // One digit at the 0-based offset DataLocation - 1. Example: DataLocation 12 writes at
            // offset 11 with width 1.
            RawDataConvert.PutValueToSB(sbRecord, fe.DataLocation - 1, 1, (long)FilterValueOut);
        }

        /// <summary>
        /// Writes one question value into the text record according to its AnswerType. Answer types
        /// not handled here leave the field untouched.
        /// </summary>
        private static void OutputRawQuestion(RawDataDetails rddOut, QuestionEntry qe, object questionValue,
            StringBuilder sbRecord)
        {
            // The try is per entry, so a value of the wrong boxed type for one question is logged
            // and the rest of the record is still built.
            try
            {
                // Each case unboxes the value to a specific type, so the column must hold exactly
                // that type.
                switch (qe.AnswerType)
                {
                    case AnswerType.Single:
                        {
                            // The value must be a boxed int. Any other boxed type throws and is
                            // logged by the catch below.
                            int SingleOut = (int)questionValue;
                            // A question with no responses writes nothing for a single answer,
                            // even when a value is present.
                            if (qe.HasOnePlusResponses)
                            {
                                // Every response whose number matches writes. If two responses
                                // share a number, both write.
                                foreach (QuestionResponse qr in qe.ResponseList)
                                {
                                    if (qr.NeedsDataLocation == false) continue;
                                    if (qr.ResponseNumber != SingleOut) continue;
                                    // With IndividualLocations, each response has its own column
                                    // and the response's code character goes there. Otherwise the
                                    // response number is written into the shared field.
                                    if (qe.IndividualLocations)
                                    {
                                        // DataLocationGet takes the question's base location and
                                        // returns the response's own 1-based location, which -1
                                        // makes 0-based.
                                        RawDataConvert.PutCodeToSB(sbRecord, qr.DataLocationGet(qe.DataLocation) - 1,
                                            qr.DataCodeAsCharReal);
                                    }
                                    else
                                    {
                                        // Example: DataLocation 20, DataWidth 2 and SingleOut 7
                                        // write the value 7 into two characters at offset 19.
                                        RawDataConvert.PutValueToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth, SingleOut);
                                    }
                                }
                            }
                        }
                        break;
                    case AnswerType.Multi:
                        {
                            // The value is a string encoding of the chosen response numbers,
                            // parsed by GetMultiFromData.
                            ResponseNumberValidCollection MultiOut = DataConvert.GetMultiFromData((string)questionValue);

                            if (qe.HasOnePlusResponses)
                            {
                                // DataLocCurrent is a 0-based cursor that the zero-fill and the
                                // value loop each advance by DataWidth.
                                int DataLocCurrent = qe.DataLocation - 1;

                                // Zero fill runs first so that unchosen slots read as 0. The loop
                                // below then overwrites the chosen ones, so the order matters.
                                if (rddOut.Pdp.ZeroFillResponses) 
                                {
                                    if (qe.IndividualLocations)
                                    {
                                        // Each response that needs a location gets the character 0
                                        // in its own column.
                                        foreach (QuestionResponse qr in qe.ResponseList)
                                        {
                                            if (qr.NeedsDataLocation == false) continue;

                                            // Responses with NeedsDataLocation false have no
                                            // column and get no zero.
                                            RawDataConvert.PutCodeToSB(sbRecord, qr.DataLocationGet(qe.DataLocation) - 1, '0');
                                        }
                                    }
                                    else
                                    {
                                        // Example: DataLocation 30, DataWidth 2 and DataRepeats 3
                                        // zero the fields at offsets 29, 31 and 33.
                                        for (int zz = 0; zz < qe.DataRepeats; zz++)
                                        {
                                            RawDataConvert.PutValueToSB(sbRecord, DataLocCurrent, qe.DataWidth, 0);
                                            DataLocCurrent += qe.DataWidth;
                                        }
                                    }
                                }
                                // Resets the cursor after zero fill has advanced it, so that
                                // values start at the first slot again.
                                DataLocCurrent = qe.DataLocation - 1;

                                // counter counts values written into the shared slots. It caps
                                // them at DataRepeats and stays 0 with IndividualLocations.
                                int counter = 0;
                                // Responses are walked in list order, not in the order of
                                // MultiOut. Example: chosen 5 and 2 with the list ordered 1 to 5
                                // writes 2 first, then 5.
                                foreach (QuestionResponse qr in qe.ResponseList)
                                {
                                    if (qr.NeedsDataLocation == false) continue;

                                    bool Valid = false;
                                    // Each response scans all of MultiOut, so a number listed
                                    // twice in the data writes twice into the shared slots.
                                    foreach (ResponseNumberValid rnv in MultiOut)
                                    {
                                        if (qr.ResponseNumber == rnv.Number)
                                        {
                                            if (qe.IndividualLocations)
                                            {
                                                // With individual locations each chosen response
                                                // marks its own column, and DataRepeats does not
                                                // limit them.
                                                RawDataConvert.PutCodeToSB(sbRecord, qr.DataLocationGet(qe.DataLocation) - 1,
                                                    qr.DataCodeAsCharReal);
                                            }
                                            else
                                            {
                                                // At most DataRepeats values fit. Extra matches are
                                                // dropped, and the break leaves only the inner loop.
                                                if (counter >= qe.DataRepeats) break;
                                                // Writes the response number itself, not its
                                                // position in the list.
                                                RawDataConvert.PutValueToSB(sbRecord, DataLocCurrent, qe.DataWidth, rnv.Number);
                                                counter++;
                                                DataLocCurrent += qe.DataWidth;
                                            }

                                            // This line is not reached when the cap stopped the
                                            // write, so such a response counts as unchosen.
                                            Valid = true;
                                        }
                                    }
                                    // With MultiFixedResponses, each response owns a fixed slot by
                                    // list order, so an unchosen response still advances the
                                    // cursor. Responses that refuse input have no slot.
                                    if (Valid == false && rddOut.Pdp.MultiFixedResponses && qe.IndividualLocations == false &&
                                        qr.RefuseInput == false)
                                    {
                                        // Example: fixed responses 1, 2 and 3, DataWidth 1 and
                                        // DataLocation 10, with only 3 chosen: the cursor moves 9,
                                        // then 10, then 11, so 3 lands at offset 11, its own third
                                        // slot.
                                        DataLocCurrent += qe.DataWidth;
                                    }
                                }
                            }
                        }
                        break;
                    case AnswerType.Integer:
                        {
                            // The unboxing needs a boxed long. A boxed int throws and is logged by
                            // the catch.
                            long IntegerOut = (long)questionValue;
                            RawDataConvert.PutValueToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth, IntegerOut);
                        }
                        break;
                    case AnswerType.Date:
                        {
                            // Int64.MinValue marks an unusable value, such as a type other than
                            // DateTime or Int64, so nothing is written.
                            long LongDate = Int64.MinValue;
                            // The pattern test avoids an exception for an unexpected type:
                            // anything else leaves LongDate at the marker and writes nothing.
                            if (questionValue is DateTime)
                            {
                                DateTime DateOut1 = (DateTime)questionValue;
                                // A date is stored as the number YYYYMMDD. Example: 5 March 2021
                                // becomes 20210305.
                                LongDate = DataConvertDT.DateTimeToYYYYMMDD(DateOut1);
                            }
                            else if (questionValue is Int64)
                            {
                                Int64 DateOut2 = (Int64)questionValue;
                                // An Int64 value is taken as already encoded and is written
                                // unchanged.
                                LongDate = DateOut2;
                            }
                            if (LongDate != Int64.MinValue)
                            {
                                // Writes the encoded number into DataWidth characters at the
                                // question's offset.
                                RawDataConvert.PutValueToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth, LongDate);
                            }
                        }
                        break;
                    case AnswerType.Time:
                        {
                            long LongTime = Int64.MinValue;
                            // Same scheme as Date, with DateTimeToHHMMSS as the converter.
                            if (questionValue is DateTime)
                            {
                                DateTime TimeOut1 = (DateTime)questionValue;
                                // A time is stored as the number HHMMSS. Example: 14:07:09 becomes
                                // 140709.
                                LongTime = DataConvertDT.DateTimeToHHMMSS(TimeOut1);
                            }
                            else if (questionValue is Int64)
                            {
                                Int64 TimeOut2 = (Int64)questionValue;
                                // An Int64 time is passed through unchanged, like a date.
                                LongTime = TimeOut2;
                            }
                            if (LongTime != Int64.MinValue)
                            {
                                RawDataConvert.PutValueToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth, LongTime);
                            }
                        }
                        break;
                    case AnswerType.Float:
                        {
                            // The unboxing needs a boxed double. A boxed float or decimal throws
                            // and is logged.
                            double FloatOut = (double)questionValue;
                            // With DecimalPlaces above 0, the overload taking decimals is used.
                            // Otherwise the value is written without a fixed decimal count.
                            if (qe.DecimalPlaces > 0)
                            {
                                // This overload takes DecimalPlaces between the width and the
                                // value.
                                RawDataConvert.PutValueToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth,
                                    qe.DecimalPlaces, FloatOut);
                            }
                            else
                            {
                                // The overload without a decimal count is used when DecimalPlaces
                                // is 0 or below.
                                RawDataConvert.PutValueToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth, FloatOut);
                            }
                        }
                        break;
                    case AnswerType.Character:
                        {
                            // The unboxing needs a string. Any other type throws and is logged.
                            string CharacterOut = (string)questionValue;
                            // Line breaks are flattened so the text cannot split the raw line.
                            // CRLF is replaced first so it becomes ", " rather than ",\r,".
                            CharacterOut = CharacterOut.Replace("\r\n", ", ");
                            // A lone newline becomes a single comma once CRLF pairs are gone.
                            CharacterOut = CharacterOut.Replace('\n', ',');
                            // PutStringToSB places the text into DataWidth characters at the
                            // question's offset.
                            RawDataConvert.PutStringToSB(sbRecord, qe.DataLocation - 1, qe.DataWidth, CharacterOut);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Logged errors do not stop the caller, which goes on with the next entry.
                rddOut.DataLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
            }
        }

        /// <summary>
        /// The value of a stored variable that has no column in the data (as the exports store
        /// every variable): the number of its first response whose definition holds on the record
        /// (of a multi, the numbers of all that hold), or DBNull when none holds or it has no responses.
        /// </summary>
        public static object VariableValueInRow(ProjectDetailsPortable pdp, VariableEntry ve, int[] ColumnsInData, DataRow datarow)
        {
            // Passed by ref to DefinitionIsTrue on each call, and its value is not read here
            // afterwards.
            bool isReject = false;
            // Collects the numbers of responses whose definitions hold, in list order.
            System.Collections.Generic.List<int> held = new System.Collections.Generic.List<int>();
            // Responses that are not VariableResponse are passed over by the type pattern. Each
            // definition reads other values of the row through ValueInRow with a 1-based entry
            // number.
            if (ve.HasOnePlusResponses)
                foreach (Response r in ve.ResponseList)
                    if (r is VariableResponse vr && InputRecordBlock.DefinitionIsTrue(vr.dtc, pdp, n => DataRecordBlock.ValueInRow(pdp, ColumnsInData, datarow, n), ref isReject))
                        held.Add(vr.ResponseNumber);
            // Example: a multi variable whose responses 1 and 3 hold returns PutMultiToData of [1,
            // 3]. A single variable where 2 and 3 hold returns the boxed int 2, which matches the
            // int unboxing in OutputRawVariable.
            return held.Count == 0 ? DBNull.Value : ve.AnswerType == AnswerType.Multi ? DataConvert.PutMultiToData(held.ToArray()) : (object)held[0];
        }

        /// <summary>
        /// Writes one variable value into the text record. Only Single, Multi, Integer and Float
        /// are handled, so a variable of any other AnswerType writes nothing.
        /// </summary>
        private static void OutputRawVariable(RawDataDetails rddOut,VariableEntry ve, object variableValue,
            StringBuilder sbRecord)
        {
            // As with questions, a value of the wrong type for one variable is logged and the
            // record goes on.
            try
            {
                switch (ve.AnswerType)
                {
                    case AnswerType.Single:
                        {
                            // The unboxing needs a boxed int, the same type that
                            // VariableValueInRow returns for a single.
                            int SingleOut = (int)variableValue;
                            if (ve.HasOnePlusResponses)
                            {
                                // The foreach casts each response to VariableResponse, so a list
                                // holding another Response type throws here and is logged.
                                foreach (VariableResponse vr in ve.ResponseList)
                                {
                                    if (vr.NeedsDataLocation == false) continue;
                                    if (vr.ResponseNumber != SingleOut) continue;

                                    // Variables have no IndividualLocations branch, so a single
                                    // always goes into the shared field at DataLocation - 1.
                                    RawDataConvert.PutValueToSB(sbRecord, ve.DataLocation - 1, ve.DataWidth, SingleOut);
                                }
                            }
                        }
                        break;
                    case AnswerType.Multi:
                        {
                            // The value is the string form that DataConvert understands, as built
                            // by PutMultiToData for derived variables.
                            ResponseNumberValidCollection MultiOut = DataConvert.GetMultiFromData((string)variableValue);

                            if (ve.HasOnePlusResponses)
                            {
                                // Variables do no zero-fill pass, so unchosen slots keep what
                                // MakeRawRecord put there.
                                int DataLocCurrent = ve.DataLocation - 1;
                                int counter = 0;
                                foreach (VariableResponse vr in ve.ResponseList)
                                {
                                    if (vr.NeedsDataLocation == false) continue;

                                    bool Valid = false;
                                    foreach (ResponseNumberValid rnv in MultiOut)
                                    {
                                        if (vr.ResponseNumber == rnv.Number)
                                        {
                                            // Once DataRepeats values are written, later matches
                                            // are dropped and Valid stays false for them.
                                            if (counter >= ve.DataRepeats) break;
                                            // Example: DataLocation 40, DataWidth 2, chosen 1 and
                                            // 4 with responses 1 to 4 and fixed responses off: 1
                                            // goes to offset 39, 4 goes to offset 41.
                                            RawDataConvert.PutValueToSB(sbRecord, DataLocCurrent, ve.DataWidth, rnv.Number);
                                            counter++;
                                            DataLocCurrent += ve.DataWidth;
                                            Valid = true;
                                        }
                                    }
                                    // Variables have no RefuseInput or IndividualLocations check,
                                    // so every unchosen response advances the cursor when
                                    // responses are fixed.
                                    if (Valid == false && rddOut.Pdp.MultiFixedResponses) DataLocCurrent += ve.DataWidth;
                                }
                            }
                        }
                        break;
                    case AnswerType.Integer:
                        {
                            // The unboxing needs a boxed long. Any other numeric type throws and
                            // is logged.
                            long IntegerOut = (long)variableValue;
                            RawDataConvert.PutValueToSB(sbRecord, ve.DataLocation - 1, ve.DataWidth, IntegerOut);
                        }
                        break;
                    case AnswerType.Float:
                        {
                            // The unboxing needs a boxed double.
                            double FloatOut = (double)variableValue;
                            if (ve.DecimalPlaces > 0)
                            {
                                // DecimalPlaces above 0 selects the overload with a decimal count,
                                // as for questions.
                                RawDataConvert.PutValueToSB(sbRecord, ve.DataLocation - 1, ve.DataWidth,
                                    ve.DecimalPlaces, FloatOut);
                            }
                            else
                            {
                                RawDataConvert.PutValueToSB(sbRecord, ve.DataLocation - 1, ve.DataWidth, FloatOut);
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged per variable and do not end the record.
                rddOut.DataLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
            }
        }
        /// <summary>
        /// The binary twin of the text filter writer: a single slot at DataLocation - 1 holds 1 or
        /// 0.
        /// </summary>
        private static void OutputRawFilter(RawDataDetails rddOut ,FilterEntry fe, object filterValue,
            short[] BinaryRecord)
        {
            int FilterValueOut = 0;
            // Has no try, so a non-bool cell throws to the binary branch of OutputRawSerial, which
            // logs it and skips the rest of the row.
            if (filterValue != DBNull.Value && (bool)filterValue == true)
                    FilterValueOut = 1;
            RawDataConvert.PutValueToBinary(BinaryRecord, fe.DataLocation - 1, 1,
                    (long)FilterValueOut);
        }
        /// <summary>
        /// Slot-for-slot binary twin of the text question writer, using PutValueToBinary,
        /// PutCodeToBinary and PutStringToBinary. Unlike the text version, its Multi case makes no
        /// ZeroFillResponses pass.
        /// </summary>
        private static void OutputRawQuestion(RawDataDetails rddOut , QuestionEntry qe, object questionValue,
            short[] BinaryRecord)
        {
            // Errors are caught per question, so one bad value leaves the other entries of the
            // binary record intact.
            try
            {
                switch (qe.AnswerType)
                {
                    case AnswerType.Single:
                        {
                            // A single needs a boxed int, as in text mode.
                            int SingleOut = (int)questionValue;
                            if (qe.HasOnePlusResponses)
                            {
                                foreach (QuestionResponse qr in qe.ResponseList)
                                {
                                    if (qr.NeedsDataLocation == false) continue;
                                    if (qr.ResponseNumber != SingleOut) continue;
                                    if (qe.IndividualLocations)
                                    {
                                        // The response's code character goes into its own slot,
                                        // 0-based through the -1.
                                        RawDataConvert.PutCodeToBinary(BinaryRecord, qr.DataLocationGet(qe.DataLocation) - 1,
                                            qr.DataCodeAsCharReal);
                                    }
                                    else
                                    {
                                        RawDataConvert.PutValueToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth, SingleOut);
                                    }
                                }
                            }
                        }
                        break;
                    case AnswerType.Multi:
                        {
                            // The multi value is parsed the same way as in text mode.
                            ResponseNumberValidCollection MultiOut = DataConvert.GetMultiFromData((string)questionValue);

                            if (qe.HasOnePlusResponses)
                            {
                                // Without a zero-fill pass there is no cursor reset here, and the
                                // cursor starts at the first slot.
                                int DataLocCurrent = qe.DataLocation - 1;
                                int counter = 0;
                                foreach (QuestionResponse qr in qe.ResponseList)
                                {
                                    if (qr.NeedsDataLocation == false) continue;

                                    bool Valid = false;
                                    foreach (ResponseNumberValid rnv in MultiOut)
                                    {
                                        if (qr.ResponseNumber == rnv.Number)
                                        {
                                            if (qe.IndividualLocations)
                                            {
                                                RawDataConvert.PutCodeToBinary(BinaryRecord, qr.DataLocationGet(qe.DataLocation) - 1,
                                                    qr.DataCodeAsCharReal);
                                            }
                                            else
                                            {
                                                // The cap at DataRepeats also applies to binary
                                                // output with shared slots.
                                                if (counter >= qe.DataRepeats) break;
                                                RawDataConvert.PutValueToBinary(BinaryRecord, DataLocCurrent, qe.DataWidth, rnv.Number);
                                                counter++;
                                                DataLocCurrent += qe.DataWidth;
                                            }

                                            Valid = true;
                                        }
                                    }
                                    // Keeps the same fixed-slot rule as text mode, so both forms
                                    // place a response at the same offset.
                                    if (Valid == false && rddOut.Pdp.MultiFixedResponses && qe.IndividualLocations == false &&
                                        qr.RefuseInput == false)
                                    {
                                        DataLocCurrent += qe.DataWidth;
                                    }
                                }
                            }
                        }
                        break;
                    case AnswerType.Integer:
                        {
                            // An Integer needs a boxed long.
                            long IntegerOut = (long)questionValue;
                            RawDataConvert.PutValueToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth, IntegerOut);
                        }
                        break;
                    case AnswerType.Date:
                        {
                            long LongDate = Int64.MinValue;
                            if (questionValue is DateTime)
                            {
                                DateTime DateOut1 = (DateTime)questionValue;
                                // Dates are stored as the same YYYYMMDD number as in text mode.
                                LongDate = DataConvertDT.DateTimeToYYYYMMDD(DateOut1);
                            }
                            else if (questionValue is Int64)
                            {
                                // An Int64 date is stored unchanged.
                                Int64 DateOut2 = (Int64)questionValue;
                                LongDate = DateOut2;
                            }
                            if (LongDate != Int64.MinValue)
                            {
                                RawDataConvert.PutValueToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth, LongDate);
                            }
                        }
                        break;
                    case AnswerType.Time:
                        {
                            long LongTime = Int64.MinValue;
                            if (questionValue is DateTime)
                            {
                                DateTime TimeOut1 = (DateTime)questionValue;
                                // Times are stored as the same HHMMSS number as in text mode.
                                LongTime = DataConvertDT.DateTimeToHHMMSS(TimeOut1);
                            }
                            else if (questionValue is Int64)
                            {
                                Int64 TimeOut2 = (Int64)questionValue;
                                LongTime = TimeOut2;
                            }
                            if (LongTime != Int64.MinValue)
                            {
                                // Nothing is written when the value was neither DateTime nor
                                // Int64.
                                RawDataConvert.PutValueToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth, LongTime);
                            }
                        }
                        break;
                    case AnswerType.Float:
                        {
                            // A Float needs a boxed double.
                            double FloatOut = (double)questionValue;
                            if (qe.DecimalPlaces > 0)
                            {
                                RawDataConvert.PutValueToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth,
                                    qe.DecimalPlaces, FloatOut);
                            }
                            else
                            {
                                // Used when DecimalPlaces is 0 or below.
                                RawDataConvert.PutValueToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth, FloatOut);
                            }
                        }
                        break;
                    case AnswerType.Character:
                        {
                            // Text answers get the same line-break flattening as in text mode, so
                            // both outputs hold the same characters.
                            string CharacterOut = (string)questionValue;
                            CharacterOut = CharacterOut.Replace("\r\n", ", ");
                            CharacterOut = CharacterOut.Replace('\n', ',');
                            // PutStringToBinary fits the text into DataWidth slots at the
                            // question's offset.
                            RawDataConvert.PutStringToBinary(BinaryRecord, qe.DataLocation - 1, qe.DataWidth, CharacterOut);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Logged like the text version, and the caller goes on to the next entry.
                rddOut.DataLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
            }
        }

        /// <summary>
        /// Binary twin of the text variable writer, with the same four answer types and the same
        /// cap and fixed-slot rules.
        /// </summary>
        private static void OutputRawVariable(RawDataDetails rddOut ,VariableEntry ve, object variableValue,
            short[] BinaryRecord)
        {
            try
            {
                switch (ve.AnswerType)
                {
                    case AnswerType.Single:
                        {
                            // Needs a boxed int.
                            int SingleOut = (int)variableValue;
                            if (ve.HasOnePlusResponses)
                            {
                                foreach (VariableResponse vr in ve.ResponseList)
                                {
                                    if (vr.NeedsDataLocation == false) continue;
                                    if (vr.ResponseNumber != SingleOut) continue;

                                    // The shared field at DataLocation - 1 takes the response
                                    // number.
                                    RawDataConvert.PutValueToBinary(BinaryRecord, ve.DataLocation - 1, ve.DataWidth, SingleOut);
                                }
                            }
                        }
                        break;
                    case AnswerType.Multi:
                        {
                            // The value must be a string in the DataConvert multi format.
                            ResponseNumberValidCollection MultiOut = DataConvert.GetMultiFromData((string)variableValue);

                            if (ve.HasOnePlusResponses)
                            {
                                // Variables have no zero-fill, so unchosen binary slots keep their
                                // initial value.
                                int DataLocCurrent = ve.DataLocation - 1;
                                int counter = 0;
                                foreach (VariableResponse vr in ve.ResponseList)
                                {
                                    if (vr.NeedsDataLocation == false) continue;

                                    bool Valid = false;
                                    foreach (ResponseNumberValid rnv in MultiOut)
                                    {
                                        if (vr.ResponseNumber == rnv.Number)
                                        {
                                            // Beyond DataRepeats values, further matches are
                                            // dropped.
                                            if (counter >= ve.DataRepeats) break;
                                            RawDataConvert.PutValueToBinary(BinaryRecord, DataLocCurrent, ve.DataWidth, rnv.Number);
                                            counter++;
                                            DataLocCurrent += ve.DataWidth;
                                            Valid = true;
                                        }
                                    }
                                    // Unchosen responses advance the cursor only when the project
                                    // uses fixed multi responses.
                                    if (Valid == false && rddOut.Pdp.MultiFixedResponses) DataLocCurrent += ve.DataWidth;
                                }
                            }
                        }
                        break;
                    case AnswerType.Integer:
                        {
                            long IntegerOut = (long)variableValue;
                            // Needs a boxed long.
                            RawDataConvert.PutValueToBinary(BinaryRecord, ve.DataLocation - 1, ve.DataWidth, IntegerOut);
                        }
                        break;
                    case AnswerType.Float:
                        {
                            // Needs a boxed double.
                            double FloatOut = (double)variableValue;
                            if (ve.DecimalPlaces > 0)
                            {
                                RawDataConvert.PutValueToBinary(BinaryRecord, ve.DataLocation - 1, ve.DataWidth,
                                    ve.DecimalPlaces, FloatOut);
                            }
                            else
                            {
                                // The overload without a decimal count.
                                RawDataConvert.PutValueToBinary(BinaryRecord, ve.DataLocation - 1, ve.DataWidth, FloatOut);
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Logged per variable, and the caller continues.
                rddOut.DataLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
            }
        }
        /// <summary>
        /// Builds the text record for one row without writing it and without splitting cards or
        /// trimming. It always returns true, and on an error strLineOut may be empty.
        /// </summary>
        public static bool DataRowToManagedLine(RawDataDetails rddOut, DataRow datarow, int[] ColumnsInData,
            out string strLineOut)
        {
            // Stays empty when an exception is thrown before the final ToString.
            strLineOut = "";

            try
            {
                StringBuilder sbRecord;
                // Builds a fresh text buffer, just as OutputRawSerial does, using the same
                // MakeRawRecord.
                rddOut.MakeRawRecord(out sbRecord);

                for (int i = 0; i < rddOut.Pdp.Entries.Count; i++)
                {
                    int ColumnSource = ColumnsInData[i];
                    // A negative column skips every entry type here, so filters and variables
                    // without a column are absent from this line, unlike the written text records.
                    if (ColumnSource < 0) continue;

                    Entry entry = rddOut.Pdp.Entries[i];
                    switch (entry.EntryType)
                    {
                        case EntryTypes.Filter:
                            // A direct cast, so a type mismatch throws and is logged, leaving
                            // strLineOut empty.
                            FilterEntry FilterEntryCurrent = (FilterEntry)entry;
                            // Filters here read their cell directly instead of going through
                            // ValueInRow.
                            if (FilterEntryCurrent.StoreInData == false) continue;

                            {
                                OutputRawFilter(rddOut, FilterEntryCurrent, datarow[ColumnSource], sbRecord);
                            }
                            break;

                        case EntryTypes.Question:
                            QuestionEntry QuestionEntryCurrent = (QuestionEntry)entry;

                            // A null question writes nothing, with no zero-fill for a single from
                            // a multi.
                            if (datarow[ColumnSource] == DBNull.Value) continue;

                            {
                                // The same text writer as in OutputRawSerial, so field layout
                                // matches the written records.
                                OutputRawQuestion(rddOut, QuestionEntryCurrent, datarow[ColumnSource], sbRecord);
                            }
                            break;

                        case EntryTypes.Variable:
                            VariableEntry VariableEntryCurrent = (VariableEntry)entry;
                            // Variables not stored in the data are left out, as in the writing
                            // path.
                            if (VariableEntryCurrent.StoreInData == false) continue;

                            // Only a present cell is written, and VariableValueInRow is never
                            // consulted here.
                            if (datarow[ColumnSource] != DBNull.Value)
                            {
                                OutputRawVariable(rddOut, VariableEntryCurrent, datarow[ColumnSource], sbRecord);
                            }
                            break;
                    }
                }
                // Identifiers always exist

                rddOut.IdentifiersToRawRecord((long)datarow[(int)DataConstants.ColumnSerial], rddOut.Pdp, sbRecord);
                // The line is neither split into cards nor trimmed, so it keeps the full buffer
                // length.
                strLineOut = sbRecord.ToString();

            }
            catch (System.Exception ex)
            {
                // Reports the error through DataLogCurrent, which must already be set, since this
                // method does not attach a log.
                rddOut.DataLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
            }
            // The result is always true. An empty strLineOut is the only sign of a failure.
            return (true);
        }


    }
}
