/*
 * Tests three Triple-S edge cases, each in its own temporary folder or project. The first exports
 * a project with an unstored single variable V2 and an unstored multi variable V3, both derived
 * from Q1 and Q2, and checks their positions in the exported XML and their columns in the .asc
 * file. The second reads a Triple-S 1.2 XML whose two-column single variable has a code 0, saves
 * and reopens it, and decodes two records in both projects. The third runs the export through
 * reflection, with a data file named without its extension.
 */
using System.IO;
using System.Reflection;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using HandleTripleS;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Triple-S edges: an unstored variable in the export, code 0 in a field wider than one column.
    /// </summary>
    public class TripleSEdgeTests
    {
        [Fact]
        public void TripleSExportWritesUnstoredVariableInItsColumn()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            VariableEntry v2 = new VariableEntry { Name = "V2", Text = "Men or Women", AnswerType = AnswerType.Single };
            v2.ResponseListMake();
            v2.ResponseList.Add(new VariableResponse { Text = "Men", DefinitionTestSyntaxSpaced = "Q1/1" });
            v2.ResponseList.Add(new VariableResponse { Text = "Women", DefinitionTestSyntaxSpaced = "Q1/2" });
            v2.AllocateResponseNumbers();
            pdp.Entries.Add(v2);
            VariableEntry v3 = new VariableEntry { Name = "V3", Text = "Men, Alpha users", AnswerType = AnswerType.Multi };
            v3.ResponseListMake();
            foreach (string d in new[] { "Q1/1", "Q2/1" })
                v3.ResponseList.Add(new VariableResponse { Text = d, DefinitionTestSyntaxSpaced = d });
            v3.AllocateResponseNumbers();
            pdp.Entries.Add(v3);
            // The three records give three lines in the exported .asc file, in this order.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000211  ", "00032   ");
            string qdf = Path.Combine(Path.GetDirectoryName(drb.DataName), "small Exported.qdf");
            EntryLog log = new EntryLog();
            DataLog dl = ExportTests.ExportTripleS(pdp, drb, qdf, log);

            // Skip(3) drops the first three variable elements, so only the two added variables are
            // compared: V2 takes one column and V3, with its two responses, takes two.
            Assert.Equal(new[] { "V2 8-8", "V3 9-10" }, XDocument.Load(Path.ChangeExtension(qdf, ".xml")).Root.Descendants("variable").Skip(3)
                .Select(v => (string)v.Element("name") + " " + (string)v.Element("position").Attribute("start") + "-" + (string)v.Element("position").Attribute("finish")));
            Assert.False(dl.HasContents);
            // PadRight(10) keeps Substring(7) from throwing on a short line, and Substring(7)
            // keeps columns 8 to 10 onward, where V2 and V3 are placed; TrimEnd drops the blanks
            // of an empty answer.
            Assert.Equal(new[] { "22", "112", "2" }, File.ReadAllLines(Path.ChangeExtension(qdf, ".asc")).Select(l => l.PadRight(10).Substring(7).TrimEnd()));
        }

        [Fact]
        public void TripleSCodeZeroInTwoColumnsSavesAndReopensWithTheSameCodes()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string xml = Path.Combine(dir, "survey.xml"), qdf = Path.Combine(dir, "survey.qdf");
            File.WriteAllText(xml, "<sss version=\"1.2\"><survey><record ident=\"A\">" +
                "<variable ident=\"1\" type=\"quantity\" use=\"serial\"><name>Serial</name><position start=\"1\" finish=\"4\"/></variable>" +
                "<variable ident=\"2\" type=\"single\"><name>S2</name><label>Size</label><position start=\"5\" finish=\"6\"/><values>" +
                "<value code=\"0\">Zero</value><value code=\"1\">One</value><value code=\"2\">Two</value></values></variable>" +
                "</record></survey></sss>");
            ProjectDetailsPortable pdp = new ProjectDetailsPortable();
            EntryLog log = new EntryLog();
            // The loader returns the count it read, and here that is 1 for the single record
            // element.
            Assert.Equal(1, TripleSRead.LoadFromTripleS12File(log, xml, pdp, false));
            ProjectFileTests.Save(qdf, pdp);
            ProjectDetailsPortable back = ProjectFileTests.Load(qdf, log).Pdp;

            Assert.Empty(log.EntryLogFaults);
            // Both the loaded project and the reopened one must decode code 1 as One and code 2 as
            // Two. A missing code gives a null text through ?. and fails the match.
            foreach (ProjectDetailsPortable p in new[] { pdp, back })
                Assert.Equal(new[] { "One", "Two" }, new[] { "0001 1", "0002 2" }.Select(record => ((QueVarEntry)p.Entries[0]).ResponseList
                    .GetResponseNumber((int)DataReadTests.ReadRaw(p, record).DataTable.Rows[0][5])?.Text));
        }

        [Fact]
        public void ExportRunReadsTheDataFileNamedWithoutItsExtension()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, def = Path.Combine(dir, "small.xml");
            GeneralProject.SetProjectFullPath(pdp, Path.Combine(dir, "small.qdf"));
            File.WriteAllLines(Path.Combine(dir, "survey.asc"), new[] { "0001213 ", "000212  ", "00032   " });
            using (StreamWriter sw = new StreamWriter(def))
                new XmlSerializer(typeof(DataExportDetails)).Serialize(sw, new DataExportDetails { eo = ExportOverall.ReadableCSV, StrDataFile = "survey", elec = new EntryListExportCollection() });
            // DoExportNow is found by name on a type in the same assembly as DataExportDetails and
            // is invoked as a static method, so the target is null.
            MethodInfo run = typeof(DataExportDetails).Assembly.GetType("VeldaTro.Britenix.Program.CodeRunDataExport").GetMethod("DoExportNow");

            Assert.True((bool)run.Invoke(null, new object[] { true, new ProjectDistinct { Pdp = pdp }, def }));
            // The pattern matches a csv named after the whole data file name with .asc, and Single
            // fails unless exactly one such file was written.
            string csv = Directory.GetFiles(dir, "survey.asc *.csv").Single();
            // The three records of survey.asc give four lines in the csv.
            Assert.Equal(4, File.ReadAllLines(csv).Length);
        }
    }
}
