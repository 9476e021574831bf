using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Chains of the model code that stopped jobs: the project keys, locations, filters, data check,
    /// tables to Excel, paste and groups.
    /// </summary>
    public class ModelFaultTests
    {
        [Fact]
        public void AnalysisFileMadeFromTheDataReadsBack()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.afo = new AnalysisFileOptions();
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            AnalysisFileHeader afh = CompanionTools.CreateAnalysisFileHeader(new ProjectDistinct { Pdp = pdp }, drb);
            XmlSerializer xs = new XmlSerializer(typeof(AnalysisFileHeader));
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, afh);
            AnalysisFileHeader back = (AnalysisFileHeader)xs.Deserialize(new StringReader(sw.ToString()));

            Assert.True(CompanionTools.GetAnalysisFileHeader(back, out AnalysisFileOptions afo, out ProjectDistinct pd, out DataSet ds));
            Assert.NotNull(afo);
            Assert.Equal(new[] { "Q1", "Q2" }, pd.Pdp.Entries.Select(e => e.Name));
            Assert.Equal(3, ds.Tables[0].Rows.Count);
        }
    }
}
