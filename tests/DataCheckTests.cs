using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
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
        /// <summary>
        /// The raw file scanned and collated as the raw view and the data read do it.
        /// </summary>
        internal static RawDataDetails Scan(ProjectDetailsPortable pdp, string path)
        {
            RawDataDetails rdd = new RawDataDetails(pdp);
            RawFileDetails rfd = new RawFileDetails(path);
            Assert.True(RawDataTools.OpenRawData(new ProjectDistinct { Pdp = pdp }, rfd, false));
            rdd.DataLogCurrent = new DataLog("Scan", path, 100L);
            Assert.True(rdd.RawDataOpenReadPrepare(true, rfd, true, true, null));
            rdd.RawDataBackground();
            return rdd;
        }

        /// <summary>
        /// Data › Raw view of a CBA file, Raw › Tidy (FormRawData.ShowRawDialog: scan, tidy, the
        /// records held shown) and File › Save (the lines shown written): the file reads back with
        /// its records.
        /// </summary>
        [Fact]
        public void RawTidyOfACbaFileSavesRecordsThatReadBack()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.BinaryDataFormat = true;
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "000212  ");
            string cba = Path.ChangeExtension(drb.DataName, ".cba");
            using (RawDataDetails rddOut = new RawDataDetails(pdp))
            {
                Assert.True(rddOut.RawDataOpenWrite(cba, new DataLog("Save", cba, 100L), out RawDataTypes rdt));
                OutputRaw.OutputRawData(drb.DataTable, drb.ColumnsInData, DataSelected.All, rddOut, new DataLog("Save", cba, 100L));
            }
            // without the UTF-8 mark that Mono's Encoding.Default puts first
            File.WriteAllLines(cba, File.ReadAllLines(cba));
            var shown = new System.Collections.Generic.List<string>();
            using (RawDataDetails rdd = Scan(pdp, cba))
            {
                rdd.RawTidyDiscardDuplicates();
                rdd.RawCollateCheck(false, rdd.DataLogCurrent);
                foreach (RawSerialDetail rsd in rdd.RawSerialDetailCollection)
                    foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                        if (rdd.RawDataGetLine(DataNeeded.Both, rlp, out string record, out short[] binary))
                            shown.Add(rdd.RawDataType == RawDataTypes.CBA ? System.Text.Encoding.ASCII.GetString(RawDataConvert.BinarytoCBA(binary))
                                : rdd.RawDataType == RawDataTypes.CBE ? System.Text.Encoding.ASCII.GetString(RawDataConvert.BinarytoCBE(binary)) : record);
            }
            File.WriteAllLines(cba, shown);
            DataRecordBlock back = new DataRecordBlock(pdp) { RawDataDetails = Scan(pdp, cba), DataName = cba };
            back.PrepareForReload(pdp);
            back.dlLog = new DataLog("Scan", cba, 100L);
            back.LoadDataPrepare(0, DataNotReferenced.NotProgram, null);
            back.LoadDataBackground();
            Assert.Equal(new[] { "1 2 1 3", "2 1 2" }, back.DataTable.Rows.Cast<System.Data.DataRow>().Select(r => r[1] + " " + r[back.ColumnsInData[0]] + " " + r[back.ColumnsInData[1]]));
        }
    }
}
