using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Data menu jobs followed from their handlers to the library calls they make.
    /// </summary>
    public class DataCheckTests
    {
        /// <summary>
        /// Data › Merge, save as CSV (FormDataMerge.MergeSaveAsCSV, without its WPF parts): the
        /// merged records (DtModified) are written with their session entries and ZZZSEQ set.
        /// </summary>
        [Fact]
        public void MergeSaveWritesTheMergedRecordsWithTheirSessionEntries()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            foreach (string name in new[] { "ZZZSEQ", "ZZZDTS" })
                pdp.Entries.Add(new QuestionEntry { Name = name, AnswerType = AnswerType.Integer, DataLocation = name == "ZZZSEQ" ? 9 : 13, DataWidth = name == "ZZZSEQ" ? 4 : 8 });
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ");
            drb.DtModified = drb.DataTable.Copy();
            drb.SetSessionZZZ(0, drb.DtModified);
            string csv = Path.ChangeExtension(drb.DataName, ".csv");
            SpreadFileDetails sfdOut = new SpreadFileDetails(false) { StrFullFileName = csv, ElLogSpread = new EntryLog(), DlLogSpread = new DataLog("Save", csv, 100L) };
            drb.OutputCSVData(DataSelected.AllData, true, sfdOut);
            HandleSpread.SaveDataToCSV(sfdOut, CSVSaveType.ZZZSetQuotes);
            sfdOut.CloseAll();
            string[][] rows = File.ReadAllLines(csv).Skip(1).Select(l => l.Replace("\"", "").Split(',')).ToArray();
            Assert.Equal(new[] { "1", "2" }, rows.Select(r => r[3]));
            Assert.All(rows, r => Assert.NotEqual("", r[4]));
        }
    }
}
