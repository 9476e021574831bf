/*
 * Tests for the CATI sample path. Two tests encrypt a table of phone numbers with a random project
 * key and decrypt it back: one directly, one after the encrypted table goes through a CSV file,
 * the project's data reader and an .asc raw-data file. The other two write raw records through
 * OutputRawDataPlus with BuildingSampleForCATI set. They then read the .qsp index beside the .asc
 * and check its Records and Summary tables, the outcome tables and the appointment list. Single
 * builds the single-answer questions the hand-made projects use, and Rows flattens a table into
 * space-joined strings for comparison.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The CATI samples as the menu joins them: encrypting and decrypting a sample's numbers, and
    /// a sample written as Create sample writes it, read back by the sample report.
    /// </summary>
    public class SampleTests
    {
        [Fact]
        public void EncryptedSampleDecryptsToTheOriginalNumbers()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // The key is made anew on each run, so the round trip is checked with a key that is
            // not fixed in the test; it is set before CreateSampleStrings and every sample call.
            pdp.StrProjectKey = HandleRandom.HexToBase64(HandleRandom.GetRandomHex(16));
            HandleSample.CreateSampleStrings(pdp);
            DataTable dt = new DataTable();
            dt.Columns.Add("Serial", typeof(string));
            dt.Columns.Add("Telnum", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Rows.Add("1", "01315551234", "Ann");
            // Bob's number is 20 characters and contains the digits that the assertion below looks
            // for.
            dt.Rows.Add("2", "00441315551234567890", "Bob");

            SpreadFileDetails sfd = new SpreadFileDetails(false) { DtInUse = dt };
            SampleDataColumns sdc = new SampleDataColumns();
            // SampleDataCheckColumns fills sdc, which MakeEncryptedSample then takes, so it must
            // succeed first.
            Assert.True(HandleSample.SampleDataCheckColumns(pdp, sfd, sdc));
            DataTable enc = HandleSample.MakeEncryptedSample(pdp, sfd, sdc);
            // Encrypt_Key is inserted straight after Serial, and the other columns keep their
            // order.
            Assert.Equal(new[] { "Serial", "Encrypt_Key", "Telnum", "Name" }, enc.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Row 1 is Bob, whose plain number contains these ten digits, so they must not survive
            // encryption.
            Assert.DoesNotContain("1315551234", (string)enc.Rows[1]["Telnum"]);

            // The encrypted table is checked again as fresh input, so the decrypt step finds its
            // columns, Encrypt_Key included, through a new SampleDataColumns.
            SpreadFileDetails sfdEnc = new SpreadFileDetails(false) { DtInUse = enc };
            SampleDataColumns sdcEnc = new SampleDataColumns();
            Assert.True(HandleSample.SampleDataCheckColumns(pdp, sfdEnc, sdcEnc));
            DataTable dec = HandleSample.MakeDecryptedSample(pdp, sfdEnc, sdcEnc);
            // Each row joined with "|" must match the original, so Serial and Name pass through
            // and both numbers come back exactly.
            Assert.Equal(dt.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)), dec.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        [Fact]
        public void EncryptedSampleReadAsDataAndWrittenAsAscDecryptsBackToTheNumbers()
        {
            // The serial takes columns 1–4, Telnum is 12 characters from column 5, and Region is
            // one column at 17.
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { LocationSerial = 1, WidthSerial = 4, StrProjectKey = HandleRandom.HexToBase64(HandleRandom.GetRandomHex(16)) };
            pdp.Entries.Add(new QuestionEntry { Name = "Telnum", Text = "Number", AnswerType = AnswerType.Character, DataLocation = 5, DataWidth = 12 });
            pdp.Entries.Add(Single("Region", 17, 1, "North", "South"));
            HandleSample.CreateSampleStrings(pdp);
            DataTable dt = new DataTable();
            dt.Columns.Add("Serial", typeof(string));
            dt.Columns.Add("Telnum", typeof(string));
            dt.Rows.Add("1", "01314960000");
            dt.Rows.Add("2", "02079460000");
            SampleDataColumns sdc = new SampleDataColumns();
            Assert.True(HandleSample.SampleDataCheckColumns(pdp, new SpreadFileDetails(false) { DtInUse = dt }, sdc));
            DataTable enc = HandleSample.MakeEncryptedSample(pdp, new SpreadFileDetails(false) { DtInUse = dt }, sdc);

            // the encrypted sample saved as the handler saves it, read as the project's data and saved as .asc
            string csv = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "enc.csv");
            HandleSpread.SaveDataToCSV(new SpreadFileDetails(false) { StrFullFileName = csv, DtInUse = enc, ElLogSpread = new EntryLog() }, CSVSaveType.NewFile);
            DataRecordBlock drb = new DataRecordBlock(pdp);
            drb.MakeDataSet();
            drb.sfd = new SpreadFileDetails(false) { StrFullFileName = csv };
            // ReadSpreadData must succeed before CSVCheckColumns and CSVGetData fill drb from the
            // file.
            Assert.True(SpreadDataTools.ReadSpreadData(pdp, drb.sfd));
            drb.CSVCheckColumns(false);
            drb.CSVGetData();
            string asc = Path.ChangeExtension(csv, "asc");
            DataLog dl = new DataLog("Save", asc, 10000L);
            RawDataDetails rddOut = new RawDataDetails(pdp);
            Assert.True(rddOut.RawDataOpenWrite(asc, dl, out RawDataTypes rdt));
            // One record is written for each of the two sample rows.
            Assert.Equal(2, RawDataTools.OutputRawDataPlus(new ProjectSettings(), drb, DataSelected.None, null, rddOut, dl));
            rddOut.Dispose();

            DataRecordBlock back = DataReadTests.ReadRaw(pdp, File.ReadAllLines(asc));
            DataTable fromAsc = new DataTable();
            fromAsc.Columns.Add("Encrypt_Key", typeof(string));
            fromAsc.Columns.Add("Telnum", typeof(string));
            // The first two data columns are taken by position as the key and the encrypted
            // number.
            foreach (DataRow r in back.DataTable.Rows)
                fromAsc.Rows.Add(r[back.ColumnsInData[0]], r[back.ColumnsInData[1]]);
            // The encrypted text must come back unchanged after both the CSV and the .asc trip, or
            // decryption could not restore the numbers.
            Assert.Equal(enc.Rows.Cast<DataRow>().Select(r => r["Telnum"]), fromAsc.Rows.Cast<DataRow>().Select(r => r["Telnum"]));
            SpreadFileDetails sfdAsc = new SpreadFileDetails(false) { DtInUse = fromAsc };
            SampleDataColumns sdcAsc = new SampleDataColumns();
            Assert.True(HandleSample.SampleDataCheckColumns(pdp, sfdAsc, sdcAsc));
            Assert.Equal(new[] { "01314960000", "02079460000" }, HandleSample.MakeDecryptedSample(pdp, sfdAsc, sdcAsc).Rows.Cast<DataRow>().Select(r => r["Telnum"]));
        }

        [Fact]
        public void SampleMadeAsCreateSampleListsInTheReportWithItsOutcomes()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { LocationSerial = 1, WidthSerial = 4 };
            pdp.Entries.Add(new QuestionEntry { Name = "Telnum", Text = "Number", AnswerType = AnswerType.Character, DataLocation = 5, DataWidth = 12 });
            pdp.Entries.Add(Single("Region", 17, 1, "North", "South"));
            ((QuestionEntry)pdp.Entries[1]).UseForSample = true;
            pdp.Entries.Add(Single("ZZZSST", 18, 1, "Used", "Failed"));
            pdp.Entries.Add(Single("ZZZSTR", 19, 1, "One", "Two"));
            pdp.Entries.Add(Single("ZZZSR0", 20, 2, "Complete", "No answer", "Appointment"));
            pdp.Entries.Add(Single("ZZZSR1", 22, 2, "Complete", "No answer", "Appointment"));
            // Columns 17–23 hold Region, ZZZSST, ZZZSTR, then ZZZSR0 and ZZZSR1 two wide; record 1
            // answers only Region, so its outcome fields are blank.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001" + "0131555123".PadRight(12) + "1",
                "0002" + "0207946000".PadRight(12) + "211 1 2", "0003" + "01611234567".PadRight(12) + "122 3 2");

            // DataRefresh.DataSaveRaw for a sample: the output named " Sample.asc", then the data
            string asc = Path.Combine(Path.GetDirectoryName(drb.DataName), "Study Sample.asc");
            DataLog dl = new DataLog("Save", asc, 10000L);
            RawDataDetails rddOut = new RawDataDetails(pdp) { BuildingSampleForCATI = true };
            Assert.True(rddOut.RawDataOpenWrite(asc, dl, out RawDataTypes rdt));
            // The index ends in its report, whose workbook Mono cannot make (CreateExcelFile names
            // WPF); the message that says so is closed here.
            using (Timer answer = new Timer { Interval = 300 })
            {
                // The forms are copied to an array first because closing one removes it from
                // OpenForms while the loop runs.
                answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
                answer.Start();
                Assert.Equal(3, RawDataTools.OutputRawDataPlus(new ProjectSettings(), drb, DataSelected.None, null, rddOut, dl));
            }
            rddOut.Dispose();

            // the sample report, read as SampleIndexGet reads it when the list is asked for
            DataSet ds = HandleSampleIndex.SampleIndexRead(pdp, Path.ChangeExtension(asc, "qsp")).dsIndex;
            // Blank fields read as 0. Record 2's "211 1 2" gives Region 2, Status 1, Tries 1,
            // Latest 1 (ZZZSR0) and Previous 2 (ZZZSR1); record 3's "122 3 2" gives Region 1,
            // Status 2, Tries 2, Latest 3 and Previous 2.
            Assert.Equal(new[] { "1 0131555123 0 0 0 0 1", "2 0207946000 1 1 1 2 2", "3 01611234567 2 2 3 2 1" },
                ds.Tables["Records"].Rows.Cast<DataRow>().Select(r => string.Join(" ", r["Serial"], r["Telnum"], r["Status"], r["Tries"], r["Latest"], r["Previous"], r["Region"])));
            // The first value in each row is the record count: 3 in all, 2 for North (records 1
            // and 3), 1 for South.
            Assert.Equal(new[] { "3 1 1 1 1", "2 0 1 1 1", "1 1 0 0 0" },
                ds.Tables["Summary"].Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray.Skip(2).Select(v => v == System.DBNull.Value ? 0 : v))));

            // the outcome reports and the appointment list (ZZZSR0 response 3) from the same index
            Assert.Equal(new[] { "Complete 1", "No answer 0", "Appointment 1" }, Rows(HandleSampleIndex.CreateOutcomeTable(pdp, ds, false)));
            Assert.Equal(new[] { "Complete 1", "No answer 2", "Appointment 1" }, Rows(HandleSampleIndex.CreateOutcomeTable(pdp, ds, true)));
            // Only response 3 marks an appointment, and only record 3 has it as its latest
            // outcome; the serial comes back as a long.
            pdp.ResponseAppStart = pdp.ResponseAppEnd = 3;
            Assert.Equal(new object[] { 3L }, HandleSampleIndex.CreateAppointmentTable(pdp, ds).Rows.Cast<DataRow>().Select(r => r["Serial"]));
        }

        [Fact]
        public void SampleReportCountsAnAnswerNumberedOutOfOrderUnderItsOwnRow()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable { LocationSerial = 1, WidthSerial = 4 };
            pdp.Entries.Add(new QuestionEntry { Name = "Telnum", Text = "Number", AnswerType = AnswerType.Character, DataLocation = 5, DataWidth = 12 });
            QuestionEntry region = Single("Region", 17, 1, "North", "South", "Don't know");
            // Don't know is numbered 9 rather than 3, so its count must follow the number and not
            // the position in the list.
            region.ResponseList[2].ResponseNumber = 9;
            region.UseForSample = true;
            pdp.Entries.Add(region);
            pdp.Entries.Add(Single("ZZZSST", 18, 1, "Used", "Failed"));
            pdp.Entries.Add(Single("ZZZSTR", 19, 1, "One", "Two"));
            pdp.Entries.Add(Single("ZZZSR0", 20, 2, "Complete", "No answer"));
            pdp.Entries.Add(Single("ZZZSR1", 22, 2, "Complete", "No answer"));
            // Record 1 answers 9 and record 2 answers 1, and both leave every outcome field blank.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001" + "0131555123".PadRight(12) + "9", "0002" + "0207946000".PadRight(12) + "1");
            string asc = Path.Combine(Path.GetDirectoryName(drb.DataName), "Study Sample.asc");
            RawDataDetails rddOut = new RawDataDetails(pdp) { BuildingSampleForCATI = true };
            Assert.True(rddOut.RawDataOpenWrite(asc, new DataLog("Save", asc, 10000L), out RawDataTypes rdt));
            DataSet ds;
            using (Timer answer = new Timer { Interval = 300 })
            {
                answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
                answer.Start();
                RawDataTools.OutputRawDataPlus(new ProjectSettings(), drb, DataSelected.None, null, rddOut, new DataLog("Save", asc, 10000L));
                rddOut.Dispose();
                ds = HandleSampleIndex.SampleIndexRead(pdp, Path.ChangeExtension(asc, "qsp")).dsIndex;
            }

            // the total, then North, South and Don't know (9)
            Assert.Equal(new object[] { 2, 1, 0, 1 }, ds.Tables["Summary"].Rows.Cast<DataRow>().Select(r => r[2] == System.DBNull.Value ? 0 : r[2]));
        }

        /// <summary>
        /// Each row becomes its values joined by spaces, for comparing whole tables with string
        /// arrays.
        /// </summary>
        static string[] Rows(DataTable dt) => dt.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();

        /// <summary>
        /// Builds a single-answer question at the given location, with one response per text in the
        /// order given.
        /// </summary>
        static QuestionEntry Single(string name, int location, int width, params string[] responses)
        {
            QuestionEntry q = new QuestionEntry { Name = name, Text = name, AnswerType = AnswerType.Single, DataLocation = location };
            // ResponseListMake runs before any response is added.
            q.ResponseListMake();
            foreach (string r in responses)
                q.ResponseList.Add(new QuestionResponse { Text = r });
            // The tests rely on the numbers counting 1, 2, 3 in list order, as the digits in their
            // data show.
            q.AllocateResponseNumbers();
            // SetDefaultWidth runs first and its width is then replaced, so the width passed in
            // always wins.
            q.SetDefaultWidth();
            q.DataWidth = width;
            return q;
        }
    }
}
