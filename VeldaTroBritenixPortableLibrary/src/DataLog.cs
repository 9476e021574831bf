using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The problems found in the data records during one job (the occasion), as FormDataLog and
    /// WpfDataLog show them. Only the first TotalToShow items are kept; all are counted.
    /// </summary>
    public class DataLog
    {
        public string Occasion { get; set; }
        public string Details { get; set; }

        /// <summary>
        /// When the log was started, in UTC.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// The project file, beside which the log is saved as a spreadsheet.
        /// </summary>
        public string StrProjectFull { get; set; }

        /// <summary>
        /// The serial of each item is a row number rather than a record serial.
        /// </summary>
        public bool FirstIsRowNum { get; set; }

        /// <summary>
        /// Some item has a record with a second serial (sequence), so the viewers show that column.
        /// </summary>
        public bool HasDuplicateSerials { get; set; }

        public long TotalAdded { get; set; }
        public long TotalToShow { get; set; }

        public List<DataLogItem> DataLogItems { get; set; }

        public bool HasContents
        {
            get { return TotalAdded > 0; }
        }

        public DataLog(string occasion, string details, long totalToShow)
        {
            Occasion = occasion;
            Details = details;
            TotalToShow = totalToShow;
            RestartDataLog();
        }

        /// <summary>
        /// Empties the log and starts it again now.
        /// </summary>
        public void RestartDataLog()
        {
            DateTime = DateTime.UtcNow;
            DataLogItems = new List<DataLogItem>();
            TotalAdded = 0;
            HasDuplicateSerials = false;
        }

        public void AddItem(DataLogItemTypes dlit, RawSerialDetail rsd = null, Entry entry = null, string extra = null)
        {
            AddItem(dlit, rsd, entry, extra, null);
        }

        public void AddItem(DataLogItemTypes dlit, RawSerialDetail rsd, Entry entry, Exception ex)
        {
            AddItem(dlit, rsd, entry, null, ex);
        }

        private void AddItem(DataLogItemTypes dlit, RawSerialDetail rsd, Entry entry, string extra, Exception ex)
        {
            TotalAdded++;
            if (rsd != null && rsd.Sequence > 0)
                HasDuplicateSerials = true;
            if (DataLogItems.Count < TotalToShow)
                DataLogItems.Add(new DataLogItem(dlit, rsd, entry, extra, ex));
        }

        /// <summary>
        /// Types named Information... are information, Warning... warnings, the rest errors.
        /// </summary>
        public DataLogLevels GetLevel(DataLogItemTypes dlit)
        {
            string name = dlit.ToString();
            if (name.StartsWith("Information"))
                return DataLogLevels.Info;
            if (name.StartsWith("Warning"))
                return DataLogLevels.Warn;
            return DataLogLevels.Error;
        }
    }
}
