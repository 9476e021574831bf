using System.Data;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One record of the data being checked or tested: its row, serial details and the entry
    /// being looked at, with the checks to make and the log for what is found.
    /// </summary>
    public class DataRecordQuestionCheck
    {
        public DataEditChecks DataEditChecks { get; set; }

        /// <summary>
        /// The entry being looked at; callers set it entry by entry.
        /// </summary>
        public Entry Entry { get; set; }

        public RawSerialDetail RawSerialDetail { get; set; }

        public DataRow DataRow { get; set; }

        public DataLog DataLog { get; set; }

        public DataRecordQuestionCheck(DataEditChecks decNew, Entry entryNew, RawSerialDetail rsdNew, DataRow drNew, DataLog dlNew)
        {
            DataEditChecks = decNew;
            Entry = entryNew;
            RawSerialDetail = rsdNew;
            DataRow = drNew;
            DataLog = dlNew;
        }

        /// <summary>
        /// Serial and sequence come from the reserved columns of the row; no checks are made.
        /// </summary>
        public DataRecordQuestionCheck(DataRow drNew, DataLog dlNew)
            : this(DataEditChecks.None, null,
                  new RawSerialDetail(GetCell.GetLongFromDR(drNew[(int)DataConstants.ColumnSerial]), GetCell.GetIntFromDR(drNew[(int)DataConstants.ColumnSequence])),
                  drNew, dlNew)
        {
        }
    }
}
