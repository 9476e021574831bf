using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One column in use in the raw data: its location, what uses it (an entry's response and
    /// code, or the job, serial or card number) and whether it clashes with another use.
    /// </summary>
    public class DataLocInfo : IComparable<DataLocInfo>
    {
        public DataLocInfoSpecials DataLocInfoSpecial { get; set; }

        public int DataLocation { get; set; }

        public string DataLocationDisplay { get; set; }

        public Entry Entry { get; set; }

        public string EntryName { get; set; }

        public string EntryNameDisplay { get; set; }

        public AnswerType AnswerType { get; set; }

        public int ResponseBase1 { get; set; }

        public int DataCodeAsIntBase1 { get; set; }

        public char DataCodeAsCharUser { get; set; }

        /// <summary>
        /// Another use has the same column and code.
        /// </summary>
        public bool Duplicate { get; set; }

        public bool Faulty { get; set; }

        /// <summary>
        /// Order by location, then code, then an entry's use before a field's (serial, card), so a clash is logged
        /// against the entry.
        /// </summary>
        public int CompareTo(DataLocInfo other)
        {
            int n = DataLocation.CompareTo(other.DataLocation);
            int n2 = DataCodeAsIntBase1.CompareTo(other.DataCodeAsIntBase1);
            return n != 0 ? n : n2 != 0 ? n2 : (Entry == null).CompareTo(other.Entry == null);
        }
    }
}
