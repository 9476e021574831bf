using System.Collections.Generic;
using System.Data;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A sample index being read or made: its file and data set, the entries that hold the sample
    /// points, record key, status, tries, results (slots 0 to 9) and telephone numbers (up to 3),
    /// and the first summary row of each sample point.
    /// </summary>
    public class SampleIndexDetails
    {
        public string StrFileName { get; set; }

        public DataSet dsIndex { get; set; }

        public int Encrypted { get; set; }

        public bool IncludeList { get; set; }

        public bool ShowNumbers { get; set; }

        public int NumberOfTelnums { get; set; }

        public List<EntryDataInfo> EdiSamplePoints { get; set; } = new List<EntryDataInfo>();

        public EntryDataInfo EdiRecordKey { get; set; }

        public EntryDataInfo EdiStatus { get; set; }

        public EntryDataInfo EdiTries { get; set; }

        public EntryDataInfo[] EdiResults { get; set; } = new EntryDataInfo[10];

        public EntryDataInfo[] EdiTelnums { get; set; } = new EntryDataInfo[3];

        /// <summary>
        /// For each sample point, the summary row of its first value.
        /// </summary>
        public List<int> RowIndexFirsts { get; set; } = new List<int>();
    }
}
