using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One text answered to an entry, as first found, with how many records gave it. Sorts by the
    /// text without case.
    /// </summary>
    public class DataRecordAnswerText : IComparable<DataRecordAnswerText>
    {
        public string StrFirst { get; set; }

        public long Count { get; set; }

        public DataRecordAnswerText(string StrFirstNew)
        {
            StrFirst = StrFirstNew;
            Count = 1;
        }

        public int CompareTo(DataRecordAnswerText other)
        {
            return string.Compare(StrFirst, other.StrFirst, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
