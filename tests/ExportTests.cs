/*
 * Runs three export paths end to end on a small project and checks what lands on disk: the
 * Triple-S schema and records, a Quantum script's split title, and a CSV export run that must
 * fail. ExportTripleS chains the library calls in a fixed order. It reshapes the project, sizes
 * fields from the data and reallocates locations before any record is written. The data writer is
 * disposed before the .xml schema is saved. The failing run is reached by reflection through a
 * serialized export definition.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The Triple-S export as Companion_Runtime chains it: check, reshape, size from the data,
    /// place, write the records, then the .xml with its .asc.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// The Triple-S export as ExportWithDataContinue makes it: reform, size, locate, write the data, write the schema.
        /// </summary>
        internal static DataLog ExportTripleS(ProjectDetailsPortable pdp, DataRecordBlock drb, string qdf, EntryLog log)
        {
            // Every later step works on the returned project, never on pdp itself.
            ProjectDetailsPortable use = HandleExports.ReformProject(log, qdf, pdp, drb.UsingVerbatimFile, ExportToType.SXSS);
            HandleExports.SetDataMaxSizes(log, use, drb.ColumnsInData, drb);
            // Locations are freed and reallocated from column 0 under FREE_ALL_LOCATIONS, and the
            // treatment is switched to SET_LOCATIONS before the records are written.
            use.DataLocationTreatment = DataLocationTreatments.FREE_ALL_LOCATIONS;
            use.DataLocationsAllocate(0);
            use.DataLocationTreatment = DataLocationTreatments.SET_LOCATIONS;
            use.DataFullPath = Path.ChangeExtension(qdf, ".uni");
            DataLog dl = new DataLog("Save", use.DataFullPath, 10000L);
            // Disposing rdd ends the record output before the schema is saved at the next step.
            using (RawDataDetails rdd = new RawDataDetails(use))
            {
                Assert.True(rdd.RawDataOpenWrite(use.DataFullPath, dl, out RawDataTypes rdt));
                OutputRaw.OutputRawData(drb.DataTable, drb.ColumnsInData, DataSelected.DATA_ALL, rdd, dl);
            }
            TripleSDo.SaveToTripleS12File(log, Path.ChangeExtension(qdf, ".xml"), use);
            return dl;
        }

        [Fact]
        public void TripleSExportDescribesTheRecordsItWrites()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            // Each record holds a serial in columns 1-4, Q1 in column 5 and Q2 in columns 6-7. For
            // example, "0001213 " is serial 1, Q1 code 2, and Q2 codes 1 and 3.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            string qdf = Path.Combine(Path.GetDirectoryName(drb.DataName), "small Exported.qdf");
            EntryLog log = new EntryLog();
            Assert.True(HandleExports.SuitableForExport(log, pdp, ExportToType.SXSS));
            DataLog dl = ExportTripleS(pdp, drb, qdf, log);

            Assert.Empty(log.EntryLogFaults);
            // An empty data log means writing the records logged nothing.
            Assert.False(dl.HasContents);
            XElement sss = XDocument.Load(Path.ChangeExtension(qdf, ".xml")).Root;
            Assert.Equal("1.2", (string)sss.Attribute("version"));
            XElement[] vars = sss.Descendants("variable").ToArray();
            // Each variable is flattened to "type name start-finish", so both its kind and its
            // placement are compared at once.
            Assert.Equal(new[] { "quantity Serial 1-4", "single Q1 5-5", "multiple Q2 6-7" }, vars.Select(v => (string)v.Attribute("type") + " " +
                (string)v.Element("name") + " " + (string)v.Element("position").Attribute("start") + "-" + (string)v.Element("position").Attribute("finish")));
            Assert.Equal(new[] { "1 Male", "2 Female" }, vars[1].Descendants("value").Select(v => (string)v.Attribute("code") + " " + v.Value));
            // Q2 is spread over 2 subfields, because its widest answer "13" carries two codes.
            Assert.Equal("2", (string)vars[2].Element("spread").Attribute("subfields"));
            Assert.Equal(new[] { "1 Alpha", "2 Beta", "3 Gamma" }, vars[2].Descendants("value").Select(v => (string)v.Attribute("code") + " " + v.Value));
            // The written records are reshaped: the serial is right-aligned in 4 characters, so
            // "0001213 " becomes "   1" + "2" + "13" = "   1213".
            Assert.Equal(new[] { "   1213", "   212", "   32" }, File.ReadAllLines(Path.ChangeExtension(qdf, ".asc")).Select(l => l.TrimEnd()));
        }

        [Fact]
        public void QuantumScriptKeepsTheRestOfATitleItSplits()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // The title is 15 × 21 + 10 = 325 characters, long enough to be split.
            pdp.Entries[0].Text = string.Concat(Enumerable.Repeat("Gender of the person ", 15)) + "asked last";
            string qt = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qt");
            EntryLog log = new EntryLog();
            HandleExports.SaveToQuantumFile(log, qt, pdp);

            Assert.Empty(log.EntryLogFaults);
            string[] lines = File.ReadAllLines(qt);
            // The line after the TTL line carries the rest of the title. The TTL line ends in "*",
            // and joining it without the star to that next line must give back the whole title.
            int ttl = System.Array.FindIndex(lines, l => l.StartsWith("TTL"));
            Assert.EndsWith("*", lines[ttl]);
            Assert.Equal("TTL" + pdp.Entries[0].Text, lines[ttl].TrimEnd('*') + lines[ttl + 1]);
        }

        [Fact]
        public void ExportRunThatFailsBuildingTheTableWritesNothingAndFails()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // def names the export definition, which is serialized as .xml beside the data.
            string data = DataReadTests.ReadRaw(pdp, "0001213 ").DataName, def = Path.ChangeExtension(data, ".xml");
            GeneralProject.SetProjectFullPath(pdp, Path.ChangeExtension(data, ".qdf"));
            EntryDataInfoCollection edic = new EntryDataInfoCollection(pdp);
            DataExportDetails ded = new DataExportDetails { eo = ExportOverall.ReadableCSV, StrDataFile = Path.GetFileName(data), elec = new EntryListExportCollection() };
            for (int i = 0; i < 2; i++)  // Q1 named twice: its second column cannot be added
                ded.elec.Add(new EntryListExport(DataConstants.Nothing, pdp.Entries[0], edic[0].columnInData, new ExportTypeHowInfo(ded.eo)));
            using (StreamWriter sw = new StreamWriter(def))
                new XmlSerializer(typeof(DataExportDetails)).Serialize(sw, ded);
            // DoExportNow is looked up by name and invoked as a static method with a null target.
            MethodInfo run = typeof(DataExportDetails).Assembly.GetType("VeldaTro.Britenix.Program.CodeRunDataExport").GetMethod("DoExportNow");

            // The run must report failure, and the CSV it would have made must not exist.
            Assert.False((bool)run.Invoke(null, new object[] { true, new ProjectDistinct { Pdp = pdp }, def }));
            Assert.False(File.Exists(data + " " + AllTexts.INF_Data_ExportedAuto + ".csv"));
        }
    }
}
