/*
 * Adds faults and warnings to an EntryLog and items to a DataLog, then checks the counts, the
 * fields the log windows bind to, sorting by position, and which DataLog items are kept for
 * display.
 */
using System;
using System.ComponentModel;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// What the program adds to its logs comes back the way FormLog and WpfDataLog read it.
    /// </summary>
    public class LogTests
    {
        [Fact]
        public void FaultsComeBackAsTheLogGridShowsThem()
        {
            EntryLog log = new EntryLog("Merge", "file.qdf");
            // Two errors from two overloads and one warning give the counts of 2 and 1 checked
            // below.
            log.AddFault(0, "Merge", "Program", AllTexts.ERR_Licence_Fail, new Exception("boom"));
            log.AddWarning(3, "Q1", null, "Column missing");
            log.AddFault("file.csv", "Load failed");

            Assert.Equal(2, log.ErrorsCount);
            Assert.Equal(1, log.WarningsCount);
            Assert.True(log.HasWarningsOrErrors);
            // FormLog's grid reads the fault type from the first bound column.
            Assert.Equal("EntryLogFaultType", TypeDescriptor.GetProperties(typeof(EntryLog.EntryLogFault))[0].Name);
            EntryLog.EntryLogFault first = log.EntryLogFaults[0];
            Assert.Equal(EntryLogFaultTypes.Error, first.EntryLogFaultType);
            Assert.Equal("Merge", first.Item);
            Assert.Equal(AllTexts.ERR_Licence_Fail, first.Problem);
            Assert.Contains("boom", first.ExceptionText);
            // The overload taking a file name and a problem leaves Item null.
            Assert.Null(log.EntryLogFaults[2].Item);

            // Sorted by Position, descending, the warning added at position 3 comes first.
            log.EntryLogFaults.Sort(new EntryLog.EntryLogFaultSort("Position", SortOrderPortable.Descending));
            Assert.Equal(EntryLogFaultTypes.Warning, log.EntryLogFaults[0].EntryLogFaultType);
        }

        [Fact]
        public void DataLogKeepsWhatItShowsAndCountsTheRest()
        {
            DataLog log = new DataLog("Load", "data.asc", 1);
            log.AddItem(DataLogItemTypes.ErrorRawRead, new RawSerialDetail(17, 2), new QuestionEntry { Name = "Q5" }, "extra");
            log.AddItem(DataLogItemTypes.WarningFileIsUnicode, null, null, "utf-16");

            Assert.Equal(2, log.TotalAdded);
            // TotalAdded counts both items, but only the raw read error is kept in DataLogItems;
            // the Unicode warning is counted and not kept.
            DataLogItem item = Assert.Single(log.DataLogItems);
            Assert.Equal(new[] { "17", "2", "Q5", "extra" }, new[] { item.SerialAsString, item.SequenceAsString, item.EntryAsString, item.ExtraAsString });
            // The ErrorRawRead item alone is enough to set HasDuplicateSerials here.
            Assert.True(log.HasDuplicateSerials);
            Assert.Equal(DataLogLevels.Warn, log.GetLevel(DataLogItemTypes.WarningFileIsUnicode));
            Assert.Equal(DataLogLevels.Error, log.GetLevel(DataLogItemTypes.ErrorRawRead));
        }
    }
}
