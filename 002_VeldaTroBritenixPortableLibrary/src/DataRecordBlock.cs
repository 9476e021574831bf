using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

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

        public DataRecordBlock(ProjectDetailsPortable pdpIn)
        {
            PdpForData = pdpIn;
            pdpMain = pdpIn;
        }

        /// <summary>
        /// Makes the empty table, its columns and ColumnsInData from the project's entries.
        /// </summary>
        public void MakeDataSet()
        {
            DataSet = new DataSet();
            DataTable = DataSet.Tables.Add();
            DataTable.Columns.Add(DataConstants.ColumnFile.ToString(), typeof(int));
            DataTable.Columns.Add(DataConstants.ColumnSerial.ToString(), typeof(long));
            DataTable.Columns.Add(DataConstants.ColumnSequence.ToString(), typeof(int));
            DataTable.Columns.Add(DataConstants.ColumnSelected.ToString(), typeof(int));
            DataTable.Columns.Add(DataConstants.ColumnInput.ToString(), typeof(string));
            ColumnsInData = new int[EntryCollection.Count];
            edic = new EntryDataInfoCollection();
            for (int i = 0; i < EntryCollection.Count; i++)
            {
                Entry e = EntryCollection[i];
                ColumnsInData[i] = -1;
                if (!e.HasAnswerInData)
                    continue;
                ColumnsInData[i] = DataTable.Columns.Count;
                DataTable.Columns.Add(e.Name, ColumnType(e));
                edic.Add(new EntryDataInfo { entry = e, columnInData = ColumnsInData[i] });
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
        /// The table columns that hold entries, in entry order.
        /// </summary>
        public List<int> ColumnsWithLocations()
        {
            var cols = new List<int>();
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
                        dr[ColumnsInData[e]] = ReadRawValue(EntryCollection[e], rec, bin);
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
        /// The answer of one entry in a raw record, or DBNull when its columns are blank.
        /// </summary>
        private static object ReadRawValue(Entry e, string rec, Int16[] bin)
        {
            int loc = e.DataLocation - 1;
            if (e.EntryType == EntryTypes.Filter)
                return RawDataConvert.GetValueFromString(rec, loc, 1, out long f) == DataValueTypes.Good ? (object)(f == 1) : DBNull.Value;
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
                            if (RawDataConvert.GetValueFromString(rec, loc + k * width, width, out long v) == DataValueTypes.Good && v != 0 && !found.Contains((int)v))
                                found.Add((int)v);
                    }
                    if (found.Count == 0)
                        return DBNull.Value;
                    if (qve.AnswerType == AnswerType.Single)
                        return found[0];
                    return DataConvert.PutMultiToData(found.ToArray());
                case AnswerType.Integer:
                    return RawDataConvert.GetValueFromString(rec, loc, width, out long l) == DataValueTypes.Good ? (object)l : DBNull.Value;
                case AnswerType.Float:
                    return RawDataConvert.GetValueFromString(rec, loc, width, out double d) == DataValueTypes.Good ? (object)d : DBNull.Value;
                case AnswerType.Date:
                case AnswerType.Time:
                    if (RawDataConvert.GetValueFromString(rec, loc, width, out long n) != DataValueTypes.Good)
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
        /// multi answers that are not responses of the entry. What is found goes to dlLog; the
        /// answers are then counted (CountDataResponses).
        /// </summary>
        public void CheckDataBackground()
        {
            HasDuplicateSerials = false;
            var serials = new HashSet<long>();
            bool checkResponses = (DataEditChecks & DataEditChecks.ResponseInvalid) != 0;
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
                    if (ColumnsInData[e] < 0 || qve == null || !qve.HasOnePlusResponses || dr[ColumnsInData[e]] == DBNull.Value || (qve.IsZZZ && !checkZZZ))
                        continue;
                    int[] resps = qve.AnswerType == AnswerType.Single ? new[] { (int)dr[ColumnsInData[e]] }
                        : DataConvert.GetMultiIntFromDataQuick(dr[ColumnsInData[e]].ToString());
                    foreach (int r in resps)
                        if (!qve.ResponseList.Exists(resp => resp.ResponseNumber == r))
                            dlLog?.AddItem(DataLogItemTypes.ErrorResponseInvalid, rsd, qve, r.ToString());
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
    }
}
