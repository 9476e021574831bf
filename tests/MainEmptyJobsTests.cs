/*
 * Exports the small project to a Triple-S 1.2 file and loads it into an empty project, comparing
 * each entry's fields and responses. Then it runs the data check on three raw records and expects
 * exactly one record to be reported.
 */
using System.IO;
using System.Linq;
using HandleTripleS;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The library halves of the main window's Load Triple-S and Data check jobs.
    /// </summary>
    public class MainEmptyJobsTests
    {
        [Fact]
        public void TripleSWrittenByTheExportLoadsBackAsTheSameEntries()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            string xml = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "small.xml");
            EntryLog log = new EntryLog();
            TripleSDo.SaveToTripleS12File(log, xml, pdp);
            ProjectDetailsPortable back = new ProjectDetailsPortable();

            // The load returns 2, matching the two entries compared below; the serial comes back
            // at location 1, width 4.
            Assert.Equal(2, TripleSRead.LoadFromTripleS12File(log, xml, back, false));
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(new[] { 1, 4 }, new[] { back.LocationSerial, back.WidthSerial });
            for (int i = 0; i < 2; i++)
            {
                // Assert.IsType checks the loaded entry's type and casts it in one step.
                QuestionEntry q = (QuestionEntry)pdp.Entries[i], b = Assert.IsType<QuestionEntry>(back.Entries[i]);
                Assert.Equal(new object[] { q.Name, q.Text, q.AnswerType, q.DataLocation, q.DataWidth, q.DataRepeats },
                             new object[] { b.Name, b.Text, b.AnswerType, b.DataLocation, b.DataWidth, b.DataRepeats });
                Assert.Equal(q.ResponseList.Select(r => r.ResponseNumber + r.Text), b.ResponseList.Select(r => r.ResponseNumber + r.Text));
            }
        }

        /// <summary>
        /// Data › Check as DataCheckDataContinue runs it on the records read: a new log and the
        /// project's normal checks. A single-only response given with another is reported.
        /// </summary>
        [Fact]
        public void DataCheckReportsTheFaultyRecord()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            ((QueVarEntry)pdp.Entries[1]).ResponseList[2].SingleOnly = true;
            // Record 2 answers Q2 with codes 1 and 3, and response 3 was just made single-only;
            // the other records give Q2 one code.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "00011   ", "0002113 ", "00032   ");
            // The log is set before CheckDataPrepare so the background check writes its items into
            // it.
            drb.dlLog = new DataLog("Scan", drb.DataName, 10000L);
            drb.CheckDataPrepare(false, false, DataGeneral.DataEditChecksNormal(pdp.RejectUnallocated), null);
            drb.CheckDataBackground();

            // TrimStart removes the serial's leading zeros, so "0002" reads "2".
            Assert.Equal(new[] { "2 Q2" }, drb.dlLog.DataLogItems.Select(i => i.SerialAsString.TrimStart('0') + " " + i.EntryAsString));
        }
    }
}
