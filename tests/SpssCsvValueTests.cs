using System.Data;
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The values of filters and times in the CSV data of an SPSS singles export.
    /// </summary>
    public class SpssCsvValueTests
    {
        /// <summary>
        /// ExportWithDataContinue for SPSS singles, then HandleCSV.DataSaveToCSV without its WPF parts:
        /// the stored filter goes as 1/0 and the time as HHMMSS, as the .sps reads them, and the CSV reads back equal.
        /// </summary>
        [Fact]
        public void SpssSinglesCsvHoldsFilterAsDigitAndTimeAsHHMMSS()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new FilterEntry { Name = "F1", Text = "Women", DefinitionTestSyntax = "Q1/2", StoreInData = true, DataLocation = 9 });
            pdp.Entries.Add(new QuestionEntry { Name = "Q5", Text = "When", AnswerType = AnswerType.Time, DataLocation = 10, DataWidth = 6 });
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 1103000", "000212  0235959");
            string csv = Path.ChangeExtension(drb.DataName, ".csv");
            EntryLog el = new EntryLog();
            ProjectDetailsPortable pdpUse = HandleExports.ReformProject(el, csv, pdp, drb.UsingVerbatimFile, ExportToType.TRIO), pdpMulti = null;
            DataRecordBlock drbMulti = null;
            HandleExports.ReformProjectMultis(el, csv, pdpUse, WhyOpeningDataFile.exportSPSSSingles, drb, ref pdpMulti, ref drbMulti);
            HandleExports.SetDataMaxSizes(el, pdpMulti, drbMulti.ColumnsInData, drbMulti);
            drbMulti.SetSessionZZZ();
            SpreadFileDetails sfdOut = new SpreadFileDetails(false) { StrFullFileName = csv, ElLogSpread = new EntryLog(), DlLogSpread = new DataLog("Save", csv, 100L) };
            drbMulti.OutputCSVData(DataSelected.All, false, sfdOut);
            HandleSpread.SaveDataToCSV(sfdOut, CSVSaveType.ZZZSetQuotes);
            sfdOut.CloseAll();
            Assert.Equal(new[] { "Serial,Q1,Q2_1,Q2_2,Q2_3,F1,Q5", "1,2,1,0,1,1,103000", "2,1,0,1,0,0,235959" }, File.ReadAllLines(csv).Select(l => l.Replace("\"", "")));

            // UserControlDataRead's CSV read, as DataOpenTests.Open chains it
            DataRecordBlock back = new DataRecordBlock(pdpMulti) { dlLog = new DataLog("Load", csv, 100L) };
            back.sfd = new SpreadFileDetails(false) { StrFullFileName = csv, ElLogSpread = new EntryLog(), CftSpread = CSVFileType.CSV };
            Assert.True(SpreadDataTools.OpenSpreadData(pdpMulti, back.sfd));
            SpreadDataTools.LoadSpreadFileToDataSet(back.sfd);
            back.CSVCheckColumns(false);
            back.MakeDataSet();
            back.CSVGetData();
            Assert.False(back.dlLog.HasContents);
            foreach (string name in new[] { "F1", "Q5" })
                Assert.Equal(drbMulti.DataTable.Rows.Cast<DataRow>().Select(r => r[name]), back.DataTable.Rows.Cast<DataRow>().Select(r => r[name]));
        }
    }
}
