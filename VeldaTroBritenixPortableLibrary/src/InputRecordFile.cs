using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The data file that the input window writes: each record entered is a row of the CSV data
    /// file, as HandleSpread writes and reads it, and a slot in its index file (the data file's
    /// extension with "_index" added): a StructDataIndexFront, then one StructDataIndexSlot a
    /// record giving where its row sits in the data file.
    /// </summary>
    public class InputRecordFile
    {
        private readonly DataRecordBlock drb;
        private readonly SpreadFileDetails sfd;
        private readonly string strIndexFile;
        private StructDataIndexFront sdif;

        /// <summary>
        /// Opens the data file of the block's project: adds to it when append and it exists, else
        /// starts it anew with its header line.
        /// </summary>
        public InputRecordFile(DataRecordBlock drbIn, string strDataFile, bool append)
        {
            drb = drbIn;
            sfd = new SpreadFileDetails(false) { StrFullFileName = strDataFile };
            drb.OutputCSVHeader(sfd);
            strIndexFile = Path.ChangeExtension(strDataFile, Path.GetExtension(strDataFile).ToLower() + "_index");
            StringBuilder sbHeader = new StringBuilder();
            foreach (DataColumn dc in sfd.DtInUse.Columns)
                HandleSpread.AddCSVText(sbHeader, sfd.StrSeparator, dc.ColumnName);
            sdif.Version = 1;
            sdif.HashHeader = InputGeneral.SimpleHash(sbHeader.ToString());
            if (append && File.Exists(strDataFile))
            {
                sfd.SwSpread = new StreamWriter(strDataFile, true, sfd.EncodingSpread);
                if (File.Exists(strIndexFile))
                    sdif.FromBytesInfo(File.ReadAllBytes(strIndexFile));
                else
                {
                    // a CSV save deletes the index: the file's records are counted as it is read
                    SpreadFileDetails sfdRead = new SpreadFileDetails(false) { StrFullFileName = strDataFile, ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, strDataFile) };
                    sfdRead.FsSpread = new FileStream(strDataFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    HandleSpread.LoadCSVToDataSet(sfdRead);
                    sdif.Slots = sfdRead.DtInUse.Rows.Count;
                }
            }
            else
            {
                HandleSpread.SaveDataToCSV(sfd, CSVSaveType.InputStart);
            }
        }

        /// <summary>
        /// Writes one record (a row of the block's table) at the end of the data file and its slot
        /// in the index.
        /// </summary>
        public void AddRecord(DataRow dr)
        {
            // An empty ZZZSEQ gets the record's place in the index, so Combine can tell records
            // of one session apart.
            int seq = new EntryPositionsZZZ(drb.PdpForData).Base1ZZZSEQ;
            int colSeq = seq > 0 ? drb.ColumnsInData[seq - 1] : -1;
            if (colSeq >= 0 && dr[colSeq] == DBNull.Value)
                dr[colSeq] = ToData(drb.DataTable.Columns[colSeq].DataType, sdif.Slots + 1);
            DataRow drOut = sfd.DtInUse.NewRow();
            drOut[0] = dr[(int)DataConstants.ColumnSerial];
            int c = 1;
            foreach (int col in drb.ColumnsInData)
                if (col >= 0)
                    drOut[c++] = dr[col];
            sfd.SwSpread.Flush();
            long lngAddress = sfd.SwSpread.BaseStream.Position;
            HandleSpread.AddRecordToCSV(sfd, drOut, true);
            StructDataIndexSlot sdis = new StructDataIndexSlot()
            {
                SerialNumber = GetCell.GetLongFromDR(drOut[0]),
                AddressInData = lngAddress,
                ByteLength = (int)(sfd.SwSpread.BaseStream.Position - lngAddress),
                SlotSequence = 1,
                SlotNumber = sdif.Slots,
            };
            sdif.Slots++;
            sdif.SequenceAnyChange++;
            using (FileStream fs = new FileStream(strIndexFile, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Write(sdif.ToBytesAll(), 0, StructDataIndexFront.FrontSizeAll);
                fs.Position = StructDataIndexFront.FrontSizeAll + (long)sdis.SlotNumber * StructDataIndexSlot.SlotSizeAll;
                fs.Write(sdis.ToBytesAll(), 0, StructDataIndexSlot.SlotSizeAll);
            }
        }

        /// <summary>
        /// The records in the index.
        /// </summary>
        public int Records { get { return sdif.Slots; } }

        public void Close()
        {
            HandleSpread.FinishOffCSV(sfd);
        }

        /// <summary>
        /// An answer as the input controls hold it (an int for a single response, the codes of a
        /// multi answer, a text for a number or text, a date or time, a filter's bool) from its
        /// value in the block's table; null when empty.
        /// </summary>
        public static object ToInput(Entry e, object v)
        {
            if (v == null || v == DBNull.Value)
                return null;
            if (e.AnswerType == AnswerType.Multi && v is string s)
                return DataConvert.GetMultiIntFromDataQuick(s);
            if (v is long || v is double)
                return Convert.ToString(v, CultureInfo.InvariantCulture);
            return v;
        }

        /// <summary>
        /// The value in the block's table (column type t) of an answer as the input controls hold
        /// it; DBNull when empty.
        /// </summary>
        public static object ToData(Type t, object v)
        {
            if (v == null || (v is string s && s.Trim().Length == 0))
                return DBNull.Value;
            if (v is int[] codes)
                return DataConvert.PutMultiToData(codes);
            return Convert.ChangeType(v, t, t == typeof(DateTime) ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
        }
    }
}
