using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Export jobs tried as a new user would: File › Save Triple-S with a data file chosen.
    /// </summary>
    public class ExportCheckTests
    {
        /// <summary>
        /// ExportProject's direct path hands ExportWithDataFinal the project and the data file chosen
        /// in the dialog: the records beside the schema are those of the chosen file, as the program says.
        /// </summary>
        [Fact]
        public void SaveTripleSWritesTheChosenDataBesideTheSchema()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string xml = Path.Combine(dir, "small.xml"), chosen = Path.Combine(dir, "wave2.asc");
            pdp.DataFullPath = Path.Combine(dir, "wave1.asc");
            File.WriteAllLines(pdp.DataFullPath, new[] { "0001213 " });
            File.WriteAllLines(chosen, new[] { "000212  ", "00032   " });
            TripleSDo.SaveToTripleS12File(new EntryLog(), xml, pdp, chosen);

            Assert.Equal(File.ReadAllLines(chosen), File.ReadAllLines(Path.ChangeExtension(xml, ".asc")));
        }

        /// <summary>
        /// File › Export Triple-S with data sizes a Real with 2 decimals and a negative Integer from the data
        /// as the writer writes them ("12.50", "-12"), so neither comes out as asterisks.
        /// </summary>
        [Fact]
        public void TripleSWithDataKeepsDecimalsAndMinusSign()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            pdp.Entries.Add(new QuestionEntry { Name = "Q3", Text = "Price", AnswerType = AnswerType.Real, DataLocation = 9, DataWidth = 5, DecimalPlaces = 2 });
            pdp.Entries.Add(new QuestionEntry { Name = "Q4", Text = "Change", AnswerType = AnswerType.Integer, DataLocation = 14, DataWidth = 3 });
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 12.50-12");
            string qdf = Path.Combine(Path.GetDirectoryName(drb.DataName), "small Exported.qdf");
            ExportTests.ExportTripleS(pdp, drb, qdf, new EntryLog());

            Assert.EndsWith("12.50-12", File.ReadAllLines(Path.ChangeExtension(qdf, ".asc"))[0]);
        }

        /// <summary>
        /// Data › Export, readable, a multi in one cell with "as text" unticked: the prefix comes once
        /// before the codes, as for a single ("Response 2"), with no separator straight after it.
        /// </summary>
        [Fact]
        public void ReadableMultiInOneCellPutsThePrefixBeforeTheFirstCode()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ");
            EntryDataInfoCollection edic = new EntryDataInfoCollection(pdp);
            DataExportDetails ded = new DataExportDetails { eo = ExportOverall.ReadableCSV, elec = new EntryListExportCollection() };
            for (int i = 0; i < 2; i++)
                ded.elec.Add(new EntryListExport(DataConstants.Nothing, pdp.Entries[i], edic[i].columnInData,
                    new ExportTypeHowInfo(ded.eo) { csResponseAsText = CheckState.Unchecked, csMultiOne = CheckState.Checked }));
            object[] args = { ded, new DataFileData(drb.DataName, DataEditChecks.None) { drb = drb }, new DefTestCollection(), null, null };
            typeof(DataExportDetails).Assembly.GetType("VeldaTro.Britenix.Program.CodeRunDataExport").GetMethod("CreateExportedData").Invoke(null, args);

            Assert.Equal(new object[] { "Response 2", "Response 1; 3" }, ((SpreadFileDetails)args[4]).DtInUse.Rows[0].ItemArray);
        }
    }
}
