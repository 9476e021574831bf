using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The faults, warnings and information found during one job (the occasion), as FormLog and
    /// WpfLog show them.
    /// </summary>
    public class EntryLog
    {
        /// <summary>
        /// What was being done, e.g. loading or saving.
        /// </summary>
        public string Occasion { get; set; }

        /// <summary>
        /// What it was done to, e.g. the file name.
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// When the log was started, in UTC; the viewers show it in local time.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// The faults in the order they were added, until a viewer sorts them.
        /// </summary>
        public List<EntryLogFault> EntryLogFaults { get; set; }

        /// <summary>
        /// When false, the matching Add calls are left out of the log.
        /// </summary>
        public bool ShowInfos { get; set; }
        public bool ShowWarnings { get; set; }
        public bool ShowErrors { get; set; }
        public bool ShowDuplicates { get; set; }

        public WarningsToShow WarningSupplemental { get; set; }
        public WarningsToShow WarningVerbatim { get; set; }

        public int ErrorsCount { get; private set; }
        public int WarningsCount { get; private set; }
        public int DuplicatesCount { get; private set; }

        public bool HasContents
        {
            get { return EntryLogFaults.Count > 0; }
        }

        public bool HasWarningsOrErrors
        {
            get { return WarningsCount + ErrorsCount + DuplicatesCount > 0; }
        }

        public EntryLog() : this(null, null)
        {
        }

        public EntryLog(string occasion) : this(occasion, null)
        {
        }

        public EntryLog(string occasion, string details)
        {
            ShowInfos = true;
            ShowWarnings = true;
            ShowErrors = true;
            ShowDuplicates = true;
            StartNewLog(occasion, details);
        }

        /// <summary>
        /// Empties the log and starts it again now for a new occasion.
        /// </summary>
        public void StartNewLog(string occasion, string details)
        {
            Occasion = occasion;
            Details = details;
            DateTime = DateTime.UtcNow;
            EntryLogFaults = new List<EntryLogFault>();
            ErrorsCount = 0;
            WarningsCount = 0;
            DuplicatesCount = 0;
        }

        public void AddFault(string detail, string problem)
        {
            AddFault(0, null, detail, problem, null);
        }

        public void AddFault(string detail, string problem, Exception ex)
        {
            AddFault(0, null, detail, problem, ex);
        }

        public void AddFault(int position, string item, string detail, string problem)
        {
            AddFault(position, item, detail, problem, null);
        }

        /// <summary>
        /// Adds an error. Position is the entry's one-based place in the project, 0 if none.
        /// </summary>
        public void AddFault(int position, string item, string detail, string problem, Exception ex)
        {
            if (!ShowErrors)
                return;
            ErrorsCount++;
            EntryLogFaults.Add(new EntryLogFault(EntryLogFaultTypes.Error, position, item, detail, problem, ex));
        }

        public void AddWarning(string detail, string problem)
        {
            AddWarning(0, null, detail, problem);
        }

        public void AddWarning(int position, string item, string detail, string problem)
        {
            if (!ShowWarnings)
                return;
            WarningsCount++;
            EntryLogFaults.Add(new EntryLogFault(EntryLogFaultTypes.Warning, position, item, detail, problem, null));
        }

        public void AddInformation(string detail, string problem)
        {
            AddInformation(0, null, detail, problem);
        }

        public void AddInformation(int position, string item, string detail, string problem)
        {
            if (!ShowInfos)
                return;
            EntryLogFaults.Add(new EntryLogFault(EntryLogFaultTypes.Information, position, item, detail, problem, null));
        }

        /// <summary>
        /// Adds a duplicate (e.g. two entries on one data location), shown as an error but counted
        /// apart.
        /// </summary>
        public void AddDuplicate(int position, string item, string detail, string problem)
        {
            if (!ShowDuplicates)
                return;
            DuplicatesCount++;
            EntryLogFaults.Add(new EntryLogFault(EntryLogFaultTypes.Error, position, item, detail, problem, null));
        }

        /// <summary>
        /// One line of the log. The viewers bind to these properties by name, and FormLog takes
        /// the first one (the type) for its icon, so the order matters.
        /// </summary>
        public class EntryLogFault
        {
            public EntryLogFaultTypes EntryLogFaultType { get; set; }
            public int Position { get; set; }
            public string Item { get; set; }
            public string Problem { get; set; }
            public string Detail { get; set; }
            public string ExceptionText { get; set; }
            public string ExceptionLog { get; set; }

            public EntryLogFault(EntryLogFaultTypes type, int position, string item, string detail, string problem, Exception ex)
            {
                EntryLogFaultType = type;
                Position = position;
                Item = item;
                Detail = detail;
                Problem = problem;
                if (ex != null)
                {
                    ExceptionText = ex.Message;
                    ExceptionLog = ex.ToString();
                }
            }
        }

        /// <summary>
        /// Sorts faults on the property a viewer's column is bound to.
        /// </summary>
        public class EntryLogFaultSort : IComparer<EntryLogFault>
        {
            private readonly System.Reflection.PropertyInfo property;
            private readonly SortOrderPortable order;

            public EntryLogFaultSort(string propertyName, SortOrderPortable orderIn)
            {
                property = typeof(EntryLogFault).GetProperty(propertyName ?? "");
                order = orderIn;
            }

            public int Compare(EntryLogFault x, EntryLogFault y)
            {
                if (property == null)
                    return 0;
                int result = Comparer<object>.Default.Compare(property.GetValue(x, null), property.GetValue(y, null));
                return order == SortOrderPortable.Descending ? -result : result;
            }
        }
    }
}
