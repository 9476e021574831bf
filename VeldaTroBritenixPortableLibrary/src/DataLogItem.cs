/*
 * Turns one logged problem into the texts the log viewers show, all worked out once in the
 * constructor. A missing record, entry, extra text or exception gives an empty string rather than
 * null. The exception itself is also kept.
 */
using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One problem in one data record, held as the texts the log viewers show.
    /// </summary>
    public class DataLogItem
    {
        public DataLogItemTypes DataLogItemType { get; set; }
        public Exception Exception { get; set; }
        public string SerialAsString { get; set; }
        public string SequenceAsString { get; set; }
        public string EntryAsString { get; set; }
        public string ExtraAsString { get; set; }
        public string ErrorAsString { get; set; }
        public string ExceptionAsString { get; set; }

        public DataLogItem(DataLogItemTypes dlit, RawSerialDetail rsd, Entry entry, string extra, Exception ex)
        {
            DataLogItemType = dlit;
            Exception = ex;
            // With no record, serial and sequence are both blank rather than "0".
            SerialAsString = rsd == null ? "" : rsd.Serial.ToString();
            SequenceAsString = rsd == null ? "" : rsd.Sequence.ToString();
            EntryAsString = entry == null ? "" : entry.Name;
            ExtraAsString = extra ?? "";
            ErrorAsString = GetRealError(dlit);
            ExceptionAsString = ex == null ? "" : ex.Message;
        }

        /// <summary>
        /// The text for a type of problem.
        /// </summary>
        public static string GetRealError(DataLogItemTypes dlit)
        {
            // The text is the enum member's name, such as "ErrorFaulty", the same names
            // DataLog.GetLevel sorts by prefix.
            return dlit.ToString();
        }
    }
}
