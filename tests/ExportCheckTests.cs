using System.IO;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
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
    }
}
