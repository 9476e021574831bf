/*
 * Tests that write records to a temporary .asc file, read them through the program's raw-read
 * chain, and then check response counts, definition results, data-check log items and an MRDATA
 * round trip. The records follow the small project from ProjectFileTests.SmallProject. In ReadRaw
 * the raw file is opened and scanned before the block is prepared for reload and loaded, and each
 * of the two stages has its own DataLog.
 */
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// A fixed-column data file read the way CodeReadData.ReadDataFileRaw chains it, and the
    /// rules that the data jobs rest on.
    /// </summary>
    public class DataReadTests
    {
        /// <summary>
        /// Serial 1-4, Q1 (single) in 5, Q2 (multi of three codes) in 6-8.
        /// </summary>
        internal static DataRecordBlock ReadRaw(ProjectDetailsPortable pdp, params string[] records)
        {
            // A fresh random folder per call, so tests never read each other's data.
            string asc = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "data.asc");
            File.WriteAllLines(asc, records);
            DataRecordBlock drb = new DataRecordBlock(pdp);
            RawDataDetails rdd = new RawDataDetails(pdp);
            drb.RawDataDetails = rdd;
            drb.DataName = asc;
            RawFileDetails rfd = new RawFileDetails(asc);
            // Each stage's Assert stops the test at once if opening or preparing fails, before any
            // background step runs.
            Assert.True(RawDataTools.OpenRawData(new ProjectDistinct { Pdp = pdp }, rfd, false));
            rdd.DataLogCurrent = new DataLog("Scan", asc, 10000L);
            Assert.True(rdd.RawDataOpenReadPrepare(true, rfd, true, true, null));
            rdd.RawDataBackground();
            // The block is reloaded only after the raw scan has finished on this thread.
            drb.PrepareForReload(pdp);
            drb.dlLog = new DataLog("Scan", asc, 10000L);
            drb.LoadDataPrepare(0, DataNotReferenced.NotProgram, null);
            drb.LoadDataBackground();
            return drb;
        }

        [Fact]
        public void RawFileOfThreeRecordsCountsSingleAndMultiAnswers()
        {
            // Records give serials 1 to 3, Q1 = 2, 1, 2, and Q2 = codes 1 and 3, code 2, and none.
            DataRecordBlock drb = ReadRaw(ProjectFileTests.SmallProject(), "0001213 ", "000212  ", "00032   ");
            drb.CountDataResponses(DataCountType.ResponsesOnly);

            Assert.Equal(3, drb.DataTable.Rows.Count);
            Assert.Equal(3L, drb.DataTable.Rows[2][(int)DataConstants.ColumnSerial]);
            Assert.Equal(3, drb.dracArray[0].AnyValidValue);
            // Q1 counts: code 1 once, code 2 twice, all three records answered.
            Assert.Equal(new long[] { 1, 2 }, drb.dracArray[0].ResponseValues);
            Assert.Equal(2, drb.dracArray[1].AnyValidValue);
            Assert.Equal(new long[] { 1, 1, 1 }, drb.dracArray[1].ResponseValues);
            // Q2 counts: codes 1, 2 and 3 once each, over two answered records, and the first
            // record holds two codes.
            Assert.Equal(2, drb.dracArray[1].MaxValuesInMulti);
        }

        [Theory]
        [InlineData("Q2/E+Q1/1*Q2/2", "FTT")]
        [InlineData("!(Q1/2-3)", "FTF")]
        [InlineData("Q2/3", "TFF")]
        public void DefinitionsHoldOnTheRecordsThatMeetThem(string syntax, string expected)
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // With Q1 = 2, 1, 2 and Q2 = {1,3}, {2}, none: Q2/3 holds only on the first record,
            // !(Q1/2-3) only on the second, and the first syntax on the second and third.
            DataRecordBlock drb = ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            DefTestCollection dtc = new DefTestCollection(syntax);
            EntryLog log = new EntryLog();
            // The filter must build without any fault before it is tested on the rows.
            CheckFilterClass.CheckBuildFilter(log, pdp, dtc);
            Assert.Empty(log.EntryLogFaults);
            string got = "";
            foreach (System.Data.DataRow dr in drb.DataTable.Rows)
            {
                bool isReject = false;
                DataLogItemTypes dlit = DataLogItemTypes.Success;
                // Each row gets a fresh isReject and dlit.
                got += drb.IsDefinitionTrue(new DataRecordQuestionCheck(dr, drb.dlLog), "", dtc, ref isReject, ref dlit) ? "T" : "F";
            }
            Assert.Equal(expected, got);
        }

        [Fact]
        public void DataCheckLogsResponsesNotInTheListAndRepeatedSerials()
        {
            // Serial 1 appears twice (first and third records), Q1 is 3 on the first and Q2 holds
            // code 4 on the second; each gives one log item.
            DataRecordBlock drb = ReadRaw(ProjectFileTests.SmallProject(), "00013   ", "000224  ", "000111  ");
            drb.CheckDataPrepare(false, false, DataEditChecks.ResponseInvalid, null);
            drb.CheckDataBackground();

            Assert.True(drb.HasDuplicateSerials);
            // Sorted, so the order in which the check writes items does not matter; a duplicate
            // serial has empty entry and extra text, hence the two spaces.
            Assert.Equal(new[] { "ErrorDuplicateSerial  ", "ErrorResponseInvalid Q1 3", "ErrorResponseInvalid Q2 4" },
                drb.dlLog.DataLogItems.Select(i => i.DataLogItemType + " " + i.EntryAsString + " " + i.ExtraAsString).OrderBy(t => t));
        }

        /// <summary>
        /// An MRDATA text record holding a character outside the basic plane reads back as written.
        /// </summary>
        [Fact]
        public void MrdataRecordWithAnEmojiReadsBack()
        {
            // The record mixes ASCII, a Latin-1 letter and a character outside the basic plane,
            // which is a UTF-16 surrogate pair.
            string record = "0001 Zo\u00eb \U0001F600";
            // Only the bytes after the first twelve that RawDataOut writes are read back, and the
            // test passes only if the surrogate pair comes back whole.
            Assert.Equal(record, MRDATA.RawDataUnicodeIn(MRDATA.RawDataOut(record).Skip(12).ToArray()));
        }
    }
}
