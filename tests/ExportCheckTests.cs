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
    }
}
