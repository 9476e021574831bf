using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The records of one data file held as a table: the reserved columns of DataConstants
    /// (file, serial, sequence, selected, input) and then one column for each entry that has an
    /// answer in data. ColumnsInData gives each entry's column, or -1. A single answer is an int,
    /// a multi answer the text of DataConvert, a whole number a long, a real number a double, a
    /// date or time a DateTime and a filter a bool.
    /// </summary>
    public class DataRecordBlock
    {
        public ProjectDetailsPortable PdpForData { get; set; }

        public ProjectDetailsPortable pdpMain { get; set; }

        public EntryCollection EntryCollection { get { return PdpForData.Entries; } }

        public DataSet DataSet { get; set; }

        public DataTable DataTable { get; set; }

        /// <summary>
        /// Rows changed or added by an edit, laid out as DataTable.
        /// </summary>
        public DataTable DtModified { get; set; }

        public int[] ColumnsInData { get; set; }

        public EntryDataInfoCollection edic { get; set; }

        /// <summary>
        /// The answer counts of each entry, filled by CountDataResponses.
        /// </summary>
        public DataRecordAnswerCount[] dracArray { get; set; }

        public string DataName { get; set; }

        public DataLog dlLog { get; set; }

        public DataLog dlOpenScanLog { get; set; }

        public RawDataDetails RawDataDetails { get; set; }

        public SpreadFileDetails sfd { get; set; }

        public SpreadFileDetails sfdVerbatim { get; set; }

        public VerbatimDetailsCollection vdcVerbatim { get; set; }

        public bool UsingVerbatimFile { get; set; }

        public bool hasVerbatimEntryColumn { get; set; }

        public BackgroundWorker bwData { get; set; }

        public DataEditChecks DataEditChecks { get; set; }

        public bool WasStopped { get; set; }

        public bool HasBeenChanged { get; set; }

        public bool HasDuplicateSerials { get; set; }

        /// <summary>
        /// Raw columns with contents that no entry refers to.
        /// </summary>
        public int NotReferenced { get; set; }

        /// <summary>
        /// The entries (from 1) whose texts are held in the verbatim file.
        /// </summary>
        public List<int> cintVerbatimBase1 { get; set; } = new List<int>();

        private bool checkMainWindowSelected, checkZZZ;

        private int fileIndex;

        /// <summary>
        /// Entries after this base-1 position get no column (see UsedEntriesOnly).
        /// </summary>
        private int usedEntriesBase1 = int.MaxValue;

        public DataRecordBlock(ProjectDetailsPortable pdpIn)
        {
            PdpForData = pdpIn;
            pdpMain = pdpIn;
            edic = new EntryDataInfoCollection(pdpIn);
        }

        /// <summary>
        /// Makes the empty table, its columns and ColumnsInData from the project's entries.
        /// </summary>
        public void MakeDataSet()
        {
            DataSet = new DataSet();
            DataTable = DataSet.Tables.Add();
            DataTable.Columns.Add(DataConstants.ColumnFile.ToString(), typeof(int));
            DataTable.Columns.Add(AllTexts.CON_Serial_Show, typeof(long));
            DataTable.Columns.Add(DataConstants.ColumnSequence.ToString(), typeof(int));
            DataTable.Columns.Add(DataConstants.ColumnSelected.ToString(), typeof(int));
            DataTable.Columns.Add(DataConstants.ColumnInput.ToString(), typeof(string));
            ColumnsInData = new int[EntryCollection.Count];
            edic = new EntryDataInfoCollection();
            for (int i = 0; i < EntryCollection.Count; i++)
            {
                Entry e = EntryCollection[i];
                ColumnsInData[i] = -1;
                if (e.HasAnswerInData && i < usedEntriesBase1)
                {
                    ColumnsInData[i] = DataTable.Columns.Count;
                    DataTable.Columns.Add(e.Name, ColumnType(e));
                }
                else if (e is VariableEntry && e.AnswerType == AnswerType.Multi)
                    DataTable.Columns.Add(e.Name, typeof(string));  // an unstored multi's place, left empty (as HandleExports.ReformProjectMultis lays out its rows)
                edic.Add(new EntryDataInfo { entry = e, columnInData = ColumnsInData[i], dataType = ColumnsInData[i] >= 0 ? ColumnType(e) : null });
            }
            DtModified = DataTable.Clone();
        }

        private static Type ColumnType(Entry e)
        {
            if (e.EntryType == EntryTypes.Filter)
                return typeof(bool);
            switch (e.AnswerType)
            {
                case AnswerType.Single: return typeof(int);
                case AnswerType.Integer: return typeof(long);
                case AnswerType.Float: return typeof(double);
                case AnswerType.Date:
                case AnswerType.Time: return typeof(DateTime);
            }
            return typeof(string);
        }

        /// <summary>
        /// A new row (not yet added) with the reserved columns from ReservedValues (file, serial,
        /// sequence...) and the entries empty.
        /// </summary>
        public DataRow MakeDataRow(object[] ReservedValues, DataLog dl)
        {
            DataRow dr = DataTable.NewRow();
            for (int i = 0; i < (int)DataConstants.ReservedDataColumns && i < ReservedValues.Length; i++)
                dr[i] = ReservedValues[i] ?? DBNull.Value;
            return dr;
        }

        /// <summary>
        /// A block with the same project and columns and no rows.
        /// </summary>
        public DataRecordBlock CloneLayoutOnly()
        {
            var drb = (DataRecordBlock)MemberwiseClone();
            drb.DataSet = new DataSet();
            drb.DataTable = DataTable.Clone();
            drb.DataSet.Tables.Add(drb.DataTable);
            drb.DtModified = DataTable.Clone();
            drb.dracArray = null;
            return drb;
        }

        /// <summary>
        /// The serial column, then the table columns that hold entries, in entry order.
        /// </summary>
        public List<int> ColumnsWithLocations()
        {
            var cols = new List<int> { (int)DataConstants.ColumnSerial };
            foreach (int c in ColumnsInData)
                if (c >= 0)
                    cols.Add(c);
            return cols;
        }

        public void ClearChecks()
        {
            dracArray = null;
            WasStopped = false;
            HasDuplicateSerials = false;
        }

        public void ClearAll()
        {
            ClearChecks();
            RawDataDetails?.ClearAllFiles();
            DataSet?.Dispose();
            DataSet = null;
            DataTable = null;
            DtModified = null;
        }

        /// <summary>
        /// Starts again with an empty table for the project, keeping the raw data details.
        /// </summary>
        public void PrepareForReload(ProjectDetailsPortable pdpIn)
        {
            PdpForData = pdpIn;
            ClearChecks();
            MakeDataSet();
        }

        public void LoadDataPrepare(int FileIndex, DataNotReferenced dnr, BackgroundWorker bwLoad)
        {
            fileIndex = FileIndex;
            bwData = bwLoad;
            WasStopped = false;
            if (DataTable == null)
                MakeDataSet();
            if (dlLog == null)
                dlLog = RawDataDetails?.DataLogCurrent;
        }

        /// <summary>
        /// Reads every collated record of RawDataDetails into a row: serial and sequence from the
        /// record, each entry's answer from its data location.
        /// </summary>
        public void LoadDataBackground()
        {
            RawDataDetails rdd = RawDataDetails;
            DataNeeded dn = rdd.IsBinary ? DataNeeded.Both : DataNeeded.StringOnly;
            for (int i = 0; i < rdd.SerialsInTotal; i++)
            {
                if (bwData != null)
                {
                    if (bwData.CancellationPending)
                    {
                        WasStopped = true;
                        return;
                    }
                    bwData.ReportProgress(i * 100 / rdd.SerialsInTotal);
                }
                if (!rdd.RawDataGetSerial(dn, i, out string rec, out Int16[] bin, out RawSerialDetail rsd))
                    continue;
                DataRow dr = MakeDataRow(new object[] { fileIndex, rsd.Serial, rsd.Sequence, 0 }, dlLog);
                for (int e = 0; e < EntryCollection.Count; e++)
                {
                    if (ColumnsInData[e] < 0 || EntryCollection[e].DataLocation <= 0)
                        continue;
                    try
                    {
                        dr[ColumnsInData[e]] = ReadRawValue(EntryCollection[e], rec, bin, rsd);
                    }
                    catch (Exception ex)
                    {
                        dlLog?.AddItem(DataLogItemTypes.ErrorRawRead, rsd, EntryCollection[e], ex.Message);
                    }
                }
                DataTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// The answer of one entry in a raw record, or DBNull when its columns are blank or faulty
        /// (a faulty code is logged).
        /// </summary>
        private object ReadRawValue(Entry e, string rec, Int16[] bin, RawSerialDetail rsd)
        {
            int loc = e.DataLocation - 1;
            DataValueTypes Logged(DataValueTypes dvt, int at, int w)
            {
                if (dvt == DataValueTypes.Faulty)
                    dlLog?.AddItem(DataLogItemTypes.ErrorFaulty, rsd, e, rec.Substring(at, Math.Min(w, rec.Length - at)));
                return dvt;
            }
            if (e.EntryType == EntryTypes.Filter)
                return Logged(RawDataConvert.GetValueFromString(rec, loc, 1, out long f), loc, 1) == DataValueTypes.Good ? (object)(f == 1) : DBNull.Value;
            var qve = (QueVarEntry)e;
            int width = qve.DataWidth;
            switch (qve.AnswerType)
            {
                case AnswerType.Single:
                case AnswerType.Multi:
                    var found = new List<int>();
                    if (qve.IndividualLocations)
                    {
                        foreach (Response r in qve.ResponseList)
                            if (r is QuestionResponse qr && qr.NeedsDataLocation && HasCode(rec, bin, qr.DataLocationGet(qve.DataLocation) - 1, qr.DataCodeAsCharReal))
                                found.Add(r.ResponseNumber);
                    }
                    else
                    {
                        int repeats = qve.AnswerType == AnswerType.Multi ? Math.Max(qve.DataRepeats, 1) : 1;
                        for (int k = 0; k < repeats; k++)
                            if (Logged(RawDataConvert.GetValueFromString(rec, loc + k * width, width, out long v), loc + k * width, width) == DataValueTypes.Good && v != 0 && !found.Contains((int)v))
                                found.Add((int)v);
                    }
                    if (found.Count == 0)
                        return DBNull.Value;
                    if (qve.AnswerType == AnswerType.Single)
                        return found[0];
                    return DataConvert.PutMultiToData(found.ToArray());
                case AnswerType.Integer:
                    return Logged(RawDataConvert.GetValueFromString(rec, loc, width, out long l), loc, width) == DataValueTypes.Good ? (object)l : DBNull.Value;
                case AnswerType.Float:
                    return Logged(RawDataConvert.GetValueFromString(rec, loc, width, out double d), loc, width) == DataValueTypes.Good ? (object)d : DBNull.Value;
                case AnswerType.Date:
                case AnswerType.Time:
                    if (Logged(RawDataConvert.GetValueFromString(rec, loc, width, out long n), loc, width) != DataValueTypes.Good)
                        return DBNull.Value;
                    bool ok = qve.AnswerType == AnswerType.Date ? DataConvertDT.YYYYMMDDToDateTime(n, out DateTime dt) : DataConvertDT.HHMMSSToDateTime(n, out dt);
                    return ok ? (object)dt : DBNull.Value;
            }
            string s = loc < rec.Length ? rec.Substring(loc, Math.Min(width, rec.Length - loc)).TrimEnd() : string.Empty;
            return s.Length == 0 ? (object)DBNull.Value : s;
        }

        /// <summary>
        /// Whether the column holds the code: its punch in a binary record, the character in text.
        /// </summary>
        private static bool HasCode(string rec, Int16[] bin, int pos, char code)
        {
            if (bin != null)
                return pos < bin.Length && (bin[pos] & RawDataConvert.CharToBinaryColumn(code)) != 0;
            return pos < rec.Length && char.ToUpperInvariant(rec[pos]) == char.ToUpperInvariant(code);
        }

        public void CheckDataPrepare(bool MainWindowSelected, bool CheckZZZ, DataEditChecks dec, BackgroundWorker bwCheck)
        {
            checkMainWindowSelected = MainWindowSelected;
            checkZZZ = CheckZZZ;
            DataEditChecks = dec;
            bwData = bwCheck;
            WasStopped = false;
        }

        /// <summary>
        /// Checks every record: serial numbers used twice, and (as DataEditChecks asks) single and
        /// multi answers that are not responses of the entry or past the last one, single-only
        /// responses with others and values outside the valid range. What is found goes to dlLog; the
        /// answers are then counted (CountDataResponses).
        /// </summary>
        public void CheckDataBackground()
        {
            HasDuplicateSerials = false;
            var serials = new HashSet<long>();
            bool checkResponses = (DataEditChecks & (DataEditChecks.ResponseInvalid | DataEditChecks.ResponseOutOfRange | DataEditChecks.ResponseSingleOnly | DataEditChecks.ValueOutOfRange)) != 0;
            int row = 0;
            foreach (DataRow dr in DataTable.Rows)
            {
                if (bwData != null)
                {
                    if (bwData.CancellationPending)
                    {
                        WasStopped = true;
                        return;
                    }
                    bwData.ReportProgress(row++ * 100 / DataTable.Rows.Count);
                }
                var rsd = new RawSerialDetail(GetCell.GetLongFromDR(dr[(int)DataConstants.ColumnSerial]), GetCell.GetIntFromDR(dr[(int)DataConstants.ColumnSequence]));
                if (!serials.Add(rsd.Serial))
                {
                    HasDuplicateSerials = true;
                    dlLog?.AddItem(DataLogItemTypes.ErrorDuplicateSerial, rsd);
                }
                if (!checkResponses)
                    continue;
                for (int e = 0; e < EntryCollection.Count; e++)
                {
                    var qve = EntryCollection[e] as QueVarEntry;
                    if (ColumnsInData[e] < 0 || qve == null || dr[ColumnsInData[e]] == DBNull.Value || (qve.IsZZZ && !checkZZZ))
                        continue;
                    DataLogItemTypes dlit = InputRecordBlock.CheckValue(qve, dr[ColumnsInData[e]]);
                    if ((dlit == DataLogItemTypes.ErrorResponseSingleOnly && (DataEditChecks & DataEditChecks.ResponseSingleOnly) != 0)
                        || ((dlit == DataLogItemTypes.ErrorValueOutOfRange || dlit == DataLogItemTypes.ErrorTooManyCharacters) && (DataEditChecks & DataEditChecks.ValueOutOfRange) != 0))
                        dlLog?.AddItem(dlit, rsd, qve, Convert.ToString(dr[ColumnsInData[e]], CultureInfo.CurrentCulture));
                    if (!qve.HasResponseFromList || !qve.HasOnePlusResponses)
                        continue;
                    int[] resps = qve.AnswerType == AnswerType.Single ? new[] { (int)dr[ColumnsInData[e]] }
                        : DataConvert.GetMultiIntFromDataQuick(dr[ColumnsInData[e]].ToString());
                    foreach (int r in resps)
                        if (!qve.ResponseList.Exists(resp => resp.ResponseNumber == r))
                        {
                            bool pastLast = (DataEditChecks & DataEditChecks.ResponseOutOfRange) != 0 && (r < 1 || r > qve.ResponseList.HighestResponseNumber);
                            if (pastLast || (DataEditChecks & DataEditChecks.ResponseInvalid) != 0)
                                dlLog?.AddItem(pastLast ? DataLogItemTypes.ErrorResponseOutOfRange : DataLogItemTypes.ErrorResponseInvalid, rsd, qve, r.ToString());
                        }
                }
            }
            CountDataResponses(DataCountType.ResponsesOnly);
        }

        /// <summary>
        /// Counts, for each entry, the records with an answer, the records giving each response and
        /// the most responses in one multi answer.
        /// </summary>
        public void CountDataResponses(DataCountType dct)
        {
            dracArray = new DataRecordAnswerCount[EntryCollection.Count];
            for (int e = 0; e < EntryCollection.Count; e++)
            {
                Entry entry = EntryCollection[e];
                var drac = new DataRecordAnswerCount(entry.NumberOfResponses());
                dracArray[e] = drac;
                int col = ColumnsInData[e];
                if (col < 0)
                    continue;
                foreach (DataRow dr in DataTable.Rows)
                {
                    object cell = dr[col];
                    if (cell == DBNull.Value)
                        continue;
                    if (entry.AnswerType == AnswerType.Multi && entry.EntryType != EntryTypes.Filter)
                    {
                        int[] resps = DataConvert.GetMultiIntFromDataQuick((string)cell);
                        if (resps.Length == 0)
                            continue;
                        drac.MaxValuesInMulti = Math.Max(drac.MaxValuesInMulti, resps.Length);
                        foreach (int r in resps)
                            drac.AddResponse(r);
                    }
                    else if (entry.AnswerType == AnswerType.Single && entry.EntryType != EntryTypes.Filter)
                        drac.AddResponse((int)cell);
                    else if (cell is string str)
                    {
                        if (str.Trim().Length == 0)
                            continue;
                        drac.AddText(str);
                    }
                    drac.AnyValidValue++;
                }
            }
        }

        /// <summary>
        /// Keeps only the entries up to LastEntryBase1 in the table that MakeDataSet makes next.
        /// </summary>
        public void UsedEntriesOnly(int LastEntryBase1)
        {
            usedEntriesBase1 = LastEntryBase1;
        }

        /// <summary>
        /// The answer in dr of the entry of pdp at base-1 position b (0 for the serial number), its
        /// column given by columnsInData; a filter with no data column gives the result of its
        /// definition on the record.
        /// </summary>
        internal static object ValueInRow(ProjectDetailsPortable pdp, int[] columnsInData, DataRow dr, int b)
        {
            int col = b == 0 ? (int)DataConstants.ColumnSerial : columnsInData[b - 1];
            if (col >= 0)
                return dr[col];
            var fe = pdp.Entries[b - 1] as FilterEntry;
            bool isReject = false;
            return fe == null ? null : (object)InputRecordBlock.DefinitionIsTrue(fe.dtc, pdp, n => ValueInRow(pdp, columnsInData, dr, n), ref isReject);
        }

        /// <summary>
        /// Whether the definition holds for the record drqc.DataRow; isReject is set when a reject
        /// part was reached. An entry named that is not in the project sets dlit and is logged.
        /// </summary>
        public bool IsDefinitionTrue(DataRecordQuestionCheck drqc, string strWhat, DefTestCollection dtc, ref bool isReject, ref DataLogItemTypes dlit)
        {
            if (dtc != null)
                foreach (DefTest dt in dtc)
                    if (dt is DefTestEntry dte && InputRecordBlock.FindBase1(EntryCollection, dte.EntryName, ref dte.LastBase1) < 0)
                    {
                        dlit = DataLogItemTypes.ErrorEntryNotFound;
                        drqc.DataLog?.AddItem(dlit, drqc.RawSerialDetail, drqc.Entry, strWhat + " " + dte.EntryName);
                    }
            return InputRecordBlock.DefinitionIsTrue(dtc, PdpForData, b => ValueInRow(PdpForData, ColumnsInData, drqc.DataRow, b), ref isReject);
        }

        /// <summary>
        /// Whether drqc.Entry is filtered out of the record: a whole-entry base filter that does not
        /// hold (or a "not" one that does). A filter entry counts as holding when true, any other
        /// entry when answered. An answer kept in a filtered entry sets dlit to ErrorResponseFiltered.
        /// </summary>
        public bool IsFiltered(DataRecordQuestionCheck drqc, ref DataLogItemTypes dlit)
        {
            var qve = drqc.Entry as QueVarEntry;
            if (qve == null || qve.FiltersApplied == null || qve.FiltersApplied.BaseList == null)
                return false;
            foreach (BaseFilter bf in qve.FiltersApplied.BaseList)
            {
                if (bf.FilterType != FilterTypes.WholeEntry && bf.FilterType != FilterTypes.NotWholeEntry)
                    continue;
                int b = InputRecordBlock.FindBase1(EntryCollection, bf.BaseName, ref bf.LastBase1);
                if (b < 0)
                {
                    dlit = DataLogItemTypes.ErrorEntryNotFound;
                    drqc.DataLog?.AddItem(dlit, drqc.RawSerialDetail, qve, bf.BaseName);
                    continue;
                }
                object v = ValueInRow(PdpForData, ColumnsInData, drqc.DataRow, b);
                bool holds = v is bool ok ? ok : v != null && v != DBNull.Value && Convert.ToString(v, CultureInfo.CurrentCulture).Trim().Length > 0;
                if (holds == (bf.FilterType == FilterTypes.WholeEntry))
                    continue;
                int own = EntryCollection.EntryFindEntryBase1(qve.Name);
                if (own > 0 && ColumnsInData[own - 1] >= 0 && drqc.DataRow[ColumnsInData[own - 1]] != DBNull.Value)
                    dlit = DataLogItemTypes.ErrorResponseFiltered;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the answers of the record qct.DataRow against their entries (responses, codes,
        /// ranges, filters) and logs, in qct.DataLog, the faults that qct.DataEditChecks asks for.
        /// </summary>
        public void CheckSerialRaw(DataRecordQuestionCheck qct)
        {
            for (int e = 0; e < EntryCollection.Count; e++)
            {
                var qve = EntryCollection[e] as QueVarEntry;
                if (qve == null || ColumnsInData[e] < 0 || qct.DataRow[ColumnsInData[e]] == DBNull.Value)
                    continue;
                object v = qct.DataRow[ColumnsInData[e]];
                DataLogItemTypes dlit = InputRecordBlock.CheckValue(qve, v);
                DataEditChecks need = dlit == DataLogItemTypes.ErrorResponseSingleOnly ? DataEditChecks.ResponseSingleOnly
                    : dlit == DataLogItemTypes.ErrorValueOutOfRange || dlit == DataLogItemTypes.ErrorTooManyCharacters ? DataEditChecks.ValueOutOfRange
                    : DataEditChecks.ResponseInvalid;
                if (dlit == DataLogItemTypes.None && (qct.DataEditChecks & DataEditChecks.ResponseFiltered) != 0)
                {
                    qct.Entry = qve;
                    IsFiltered(qct, ref dlit);
                    need = DataEditChecks.ResponseFiltered;
                }
                if (dlit != DataLogItemTypes.None && (qct.DataEditChecks & need) != 0)
                    qct.DataLog?.AddItem(dlit, qct.RawSerialDetail, qve, Convert.ToString(v, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Fills the session entries ZZZDTS (date), ZZZTMS (time), ZZZUNS (user) and ZZZCNS
        /// (computer) of the records that have no session date yet, and an empty ZZZSEQ with the
        /// record's place (as data entry gives it), counted after placeBefore, before the data is saved;
        /// the records of dt when given (Merge saves DtModified), else of the block's table.
        /// </summary>
        public void SetSessionZZZ(int placeBefore = 0, DataTable dt = null)
        {
            if (DataTable == null)
                return;
            var ep = new EntryPositionsZZZ(PdpForData);
            int dts = SessionColumn(ep.Base1ZZZDTS);
            if (dts < 0)
                return;
            DateTime now = DateTime.Now;
            int place = placeBefore;
            foreach (DataRow dr in (dt ?? DataTable).Rows)
            {
                SetSessionCell(dr, SessionColumn(ep.Base1ZZZSEQ), ++place, false);
                if (dr[dts] != DBNull.Value)
                    continue;
                SetSessionCell(dr, dts, now, false);
                SetSessionCell(dr, SessionColumn(ep.Base1ZZZTMS), now, true);
                SetSessionCell(dr, SessionColumn(ep.Base1ZZZUNS), Environment.UserName, false);
                SetSessionCell(dr, SessionColumn(ep.Base1ZZZCNS), Environment.MachineName, false);
            }
        }

        private int SessionColumn(int base1)
        {
            return base1 > 0 ? ColumnsInData[base1 - 1] : -1;
        }

        /// <summary>
        /// Puts v in an empty cell in the column's type; a date or time going to a date column
        /// becomes the date or the time of day (DateOrTime), to a number column YYYYMMDD or HHMMSS.
        /// </summary>
        private void SetSessionCell(DataRow dr, int col, object v, bool isTime)
        {
            if (col < 0 || dr[col] != DBNull.Value)
                return;
            Type t = DataTable.Columns[col].DataType;
            if (v is DateTime d && t != typeof(string))
                v = t == typeof(DateTime) ? (object)DateOrTime(d, isTime) : isTime ? DataConvertDT.DateTimeToHHMMSS(d) : DataConvertDT.DateTimeToYYYYMMDD(d);
            dr[col] = Convert.ChangeType(v, t, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A Date entry's value as its date, a Time entry's as its time of day on day one, as the
        /// raw reader gives them.
        /// </summary>
        private static DateTime DateOrTime(DateTime d, bool isTime)
        {
            return isTime ? DateTime.MinValue.Add(new TimeSpan(d.Hour, d.Minute, d.Second)) : d.Date;
        }

        /// <summary>
        /// Whether a row is in the selection: by its selected column (3) for the selected or coded
        /// choices, every row otherwise.
        /// </summary>
        private static bool IsSelected(DataRow dr, DataSelected ds)
        {
            int selected = GetCell.GetIntFromDR(dr[(int)DataConstants.ColumnSelected]);
            if (ds == DataSelected.ColumnSelectedOnly || ds == DataSelected.Coded)
                return selected != 0;
            if (ds == DataSelected.NotColumnSelectedOnly || ds == DataSelected.Uncoded)
                return selected == 0;
            return true;
        }

        /// <summary>
        /// Adds to sfdOut.DtInUse the CSV columns: the serial number, then each entry held in data,
        /// carrying the entry (and the format of decimals) for HandleSpread.SaveDataToCSV.
        /// </summary>
        public void OutputCSVHeader(SpreadFileDetails sfdOut)
        {
            if (sfdOut.DtInUse == null)
                sfdOut.DtInUse = new DataTable(DataName);
            sfdOut.DtInUse.Columns.Add(AllTexts.CON_Serial_Name, typeof(long));
            for (int i = 0; i < EntryCollection.Count; i++)
            {
                if (ColumnsInData[i] < 0)
                    continue;
                Entry e = EntryCollection[i];
                DataColumn dc = sfdOut.DtInUse.Columns.Add(e.Name, DataTable.Columns[ColumnsInData[i]].DataType);
                dc.ExtendedProperties["Entry"] = e;
                if (e is QueVarEntry qve && qve.AnswerType == AnswerType.Float && qve.DecimalPlaces > 0)
                    dc.ExtendedProperties["Format"] = qve.FormatForDisplay;
            }
        }

        /// <summary>
        /// Makes sfdOut.DtInUse the CSV form of the selected records (of DtModified when
        /// UseModified): serial number and the answer of each entry held in data, a filter as
        /// 0/1 and a date or time as YYYYMMDD or HHMMSS, as OutputRaw writes them.
        /// </summary>
        public void OutputCSVData(DataSelected dsSelected, bool UseModified, SpreadFileDetails sfdOut)
        {
            sfdOut.DtInUse = new DataTable(DataName);
            OutputCSVHeader(sfdOut);
            foreach (DataColumn dc in sfdOut.DtInUse.Columns)
                if (dc.DataType == typeof(bool) || dc.DataType == typeof(DateTime))
                    dc.DataType = typeof(long);
            foreach (DataRow dr in (UseModified ? DtModified : DataTable).Rows)
            {
                if (dr.RowState == DataRowState.Deleted || !IsSelected(dr, dsSelected))
                    continue;
                DataRow drOut = sfdOut.DtInUse.NewRow();
                drOut[0] = dr[(int)DataConstants.ColumnSerial];
                int c = 1;
                for (int i = 0; i < ColumnsInData.Length; i++)
                    if (ColumnsInData[i] >= 0)
                        drOut[c++] = dr[ColumnsInData[i]] is bool b ? (b ? 1 : 0) : !(dr[ColumnsInData[i]] is DateTime d) ? dr[ColumnsInData[i]]
                            : EntryCollection[i].AnswerType == AnswerType.Date ? DataConvertDT.DateTimeToYYYYMMDD(d) : DataConvertDT.DateTimeToHHMMSS(d);
                sfdOut.DtInUse.Rows.Add(drOut);
            }
        }

        /// <summary>
        /// Matches the columns of sfd.DtInUse to entries by their headings: sfd.EntriesBase1 gets,
        /// for each column, 0 for the serial number, the entry's base-1 position, or -1 when none
        /// matches. No column is split by response here (EntriesMultiResponse stays 0). Columns
        /// are matched the same way when a CATI sample is being built.
        /// </summary>
        public void CSVCheckColumns(bool BuildingSampleForCATI)
        {
            int count = sfd.DtInUse.Columns.Count;
            sfd.EntriesBase1 = new int[count];
            sfd.EntriesMultiResponse = new int[count];
            for (int i = 0; i < count; i++)
            {
                string name = sfd.DtInUse.Columns[i].ColumnName.Trim();
                int last = 0;
                sfd.EntriesBase1[i] = name == EntryConstants.SerialName ? 0 : InputRecordBlock.FindBase1(EntryCollection, name, ref last);
            }
        }

        /// <summary>
        /// As CSVCheckColumns for a Triple-S file, whose columns are placed by the project: the
        /// serial at columnCSVSerial and each entry at its ColumnCSV (from 1).
        /// </summary>
        public void CSVCheckColumnsTripleS()
        {
            int count = sfd.DtInUse.Columns.Count;
            sfd.EntriesBase1 = new int[count];
            sfd.EntriesMultiResponse = new int[count];
            for (int i = 0; i < count; i++)
                sfd.EntriesBase1[i] = i == PdpForData.columnCSVSerial - 1 ? 0 : -1;
            for (int e = 0; e < EntryCollection.Count; e++)
            {
                int c = EntryCollection[e].ColumnCSV - 1;
                if (c >= 0 && c < count)
                    sfd.EntriesBase1[c] = e + 1;
            }
        }

        /// <summary>
        /// Reads the rows of sfd.DtInUse into the table through sfd.EntriesBase1 (CSVCheckColumns):
        /// the serial from its column (else the row number), each entry's text converted to its
        /// column's type. A text that does not convert is logged and left empty.
        /// </summary>
        public void CSVGetData()
        {
            if (DataTable == null)
                MakeDataSet();
            int serialCol = Array.IndexOf(sfd.EntriesBase1, 0);
            int row = 0;
            var lastOfSerial = new Dictionary<long, DataRow>();
            foreach (DataRow drIn in sfd.DtInUse.Rows)
            {
                row++;
                if (bwData != null && bwData.CancellationPending)
                {
                    WasStopped = true;
                    return;
                }
                if (bwData != null && bwData.WorkerReportsProgress)
                    bwData.ReportProgress(row * 100 / sfd.DtInUse.Rows.Count);
                long serial = serialCol >= 0 ? GetCell.GetLongFromDR(drIn[serialCol]) : row;
                var rsd = new RawSerialDetail(serial);
                // The rows of one serial get sequence 1, 2, 3... as the raw reader numbers them; a serial used once keeps 0.
                const int seq = (int)DataConstants.ColumnSequence;
                if (lastOfSerial.TryGetValue(serial, out DataRow drLast) && (int)drLast[seq] == 0)
                    drLast[seq] = 1;
                DataRow dr = MakeDataRow(new object[] { fileIndex, serial, drLast == null ? 0 : (int)drLast[seq] + 1, 0 }, dlLog);
                lastOfSerial[serial] = dr;
                for (int i = 0; i < sfd.EntriesBase1.Length; i++)
                {
                    int b = sfd.EntriesBase1[i];
                    if (b <= 0 || ColumnsInData[b - 1] < 0)
                        continue;
                    string text = GetCell.GetStringFromDR(drIn[i]).Trim();
                    if (text.Length == 0)
                        continue;
                    Entry e = EntryCollection[b - 1];
                    Type t = DataTable.Columns[ColumnsInData[b - 1]].DataType;
                    try
                    {
                        if (t == typeof(bool))
                            dr[ColumnsInData[b - 1]] = text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase)
                                || string.Equals(text, AllTexts.INF_Logic_True, StringComparison.CurrentCultureIgnoreCase);
                        else if (e.AnswerType == AnswerType.Multi)
                            dr[ColumnsInData[b - 1]] = DataConvert.PutMultiToData(DataConvert.GetMultiIntFromDataQuick(text));
                        else if (t == typeof(DateTime) && long.TryParse(text, out long n)
                            && (e.AnswerType == AnswerType.Date ? DataConvertDT.YYYYMMDDToDateTime(n, out DateTime dt) : DataConvertDT.HHMMSSToDateTime(n, out dt)))
                            dr[ColumnsInData[b - 1]] = dt;
                        else if (t == typeof(DateTime))
                            dr[ColumnsInData[b - 1]] = DateOrTime((DateTime)Convert.ChangeType(text, t, CultureInfo.CurrentCulture), e.AnswerType == AnswerType.Time);
                        else
                            dr[ColumnsInData[b - 1]] = Convert.ChangeType(text, t, CultureInfo.CurrentCulture);
                    }
                    catch (Exception ex)
                    {
                        dlLog?.AddItem(DataLogItemTypes.ErrorEntryNotValid, rsd, e, text + " " + ex.Message);
                    }
                }
                DataTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// The base-1 positions of the verbatim entries, or, when listNames is not null, of the
        /// text entries (Character or Verbatim) named in it.
        /// </summary>
        private List<int> VerbatimBase1(List<string> listNames)
        {
            var list = new List<int>();
            for (int i = 0; i < EntryCollection.Count; i++)
                if (listNames == null ? EntryCollection[i].AnswerType == AnswerType.AlphaNumVerbatim
                    : EntryCollection[i].HasResponseAsText && listNames.Exists(n => string.Compare(n, EntryCollection[i].Name, true) == 0))
                    list.Add(i + 1);
            return list;
        }

        /// <summary>
        /// Sets cintVerbatimBase1 to the verbatim entries (those in listNames when not null).
        /// </summary>
        public void VerbatimEntriesList(List<string> listNames)
        {
            cintVerbatimBase1 = VerbatimBase1(listNames);
        }

        /// <summary>
        /// Lets go of the verbatim details and the verbatim file's table once they are in the data.
        /// </summary>
        public void VerbatimTidy()
        {
            vdcVerbatim?.Clear();
            if (sfdVerbatim != null)
            {
                sfdVerbatim.DsSpread?.Dispose();
                sfdVerbatim.DsSpread = null;
                sfdVerbatim.DtInUse = null;
            }
        }

        /// <summary>
        /// Makes sfdOut.DtInUse the empty verbatim table: serial, entry, verbatim entry and text.
        /// </summary>
        public void MakeNewVerbatimTable(SpreadFileDetails sfdOut)
        {
            sfdOut.DtInUse = new DataTable(AllTexts.CON_File_Verbatim);
            sfdOut.DtInUse.Columns.Add(AllTexts.CON_Verbatim_Serial, typeof(long));
            sfdOut.DtInUse.Columns.Add(AllTexts.CON_Verbatim_Entry, typeof(string));
            sfdOut.DtInUse.Columns.Add(AllTexts.CON_Verbatim_VerbatimEntry, typeof(string));
            sfdOut.DtInUse.Columns.Add(AllTexts.CON_Verbatim_Verbatim, typeof(string));
        }

        /// <summary>
        /// Makes sfdOut.DtInUse the verbatim table of the selected records: one row for each
        /// non-blank verbatim answer (each text answer of the entries in listNames when not null).
        /// </summary>
        public void VerbatimMakeData(DataSelected dsSelected, List<string> listNames, SpreadFileDetails sfdOut)
        {
            MakeNewVerbatimTable(sfdOut);
            List<int> entries = VerbatimBase1(listNames);
            foreach (DataRow dr in DataTable.Rows)
            {
                if (!IsSelected(dr, dsSelected))
                    continue;
                foreach (int b in entries)
                {
                    int col = ColumnsInData[b - 1];
                    string text = col < 0 ? "" : GetCell.GetStringFromDR(dr[col]);
                    if (text.Trim().Length == 0)
                        continue;
                    string name = EntryCollection[b - 1].Name;
                    sfdOut.DtInUse.Rows.Add(dr[(int)DataConstants.ColumnSerial], name, name, text);
                }
            }
        }
    }
}
