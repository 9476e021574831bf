/*
 * Each test sends a project or its data out of the program and checks what comes back. One test
 * loads a Triple-S schema written inline, saves it as a .qdf and reloads it, then checks that both
 * copies read two records to the same answer texts. One runs the export by reflection with a data
 * file that does not exist and checks that the run fails, writes nothing and reports the path. One
 * reforms a project's multis for SPSS with grids and checks the column names in the syntax.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using HandleTripleS;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Projects and data that leave the program and come back: a loaded Triple-S project saved and
    /// reopened, the SPSS spread syntax and the /export run.
    /// </summary>
    public class ExportRoundTripTests
    {
        /// <summary>
        /// Each call makes a new random folder under the temp path, so tests never share files.
        /// </summary>
        static string NewDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// The texts of each entry's answers in one record, as the data read gives them.
        /// </summary>
        static string[] Answers(ProjectDetailsPortable pdp, string record)
        {
            // The answer texts are built from the read record: for entry i, the cell at
            // ColumnsInData[i] is parsed to its codes, and the texts of the responses whose
            // numbers are among them are joined with spaces.
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, record);
            return pdp.Entries.Select((e, i) => string.Join(" ", ((QueVarEntry)e).ResponseList.Where(r => DataConvert.GetMultiIntFromDataQuick(
                GetCell.GetStringFromDR(drb.DataTable.Rows[0][drb.ColumnsInData[i]])).Contains(r.ResponseNumber)).Select(r => r.Text))).ToArray();
        }

        [Fact]
        public void TripleSLoadedSavesAndReopensWithTheSameCodes()
        {
            string dir = NewDir(), xml = Path.Combine(dir, "survey.xml"), qdf = Path.Combine(dir, "survey.qdf");
            File.WriteAllText(xml, "<sss version=\"1.2\"><survey><record ident=\"A\">" +
                "<variable ident=\"1\" type=\"quantity\" use=\"serial\"><name>Serial</name><position start=\"1\" finish=\"4\"/></variable>" +
                "<variable ident=\"2\" type=\"multiple\"><name>M</name><label>Brands</label><position start=\"5\" finish=\"7\"/><values>" +
                "<value code=\"1\">Alpha</value><value code=\"2\">Beta</value><value code=\"3\">Gamma</value></values></variable>" +
                "<variable ident=\"3\" type=\"single\"><name>A1</name><label>Agree</label><position start=\"8\" finish=\"8\"/><values>" +
                "<value code=\"0\">No answer</value><value code=\"1\">Yes</value><value code=\"2\">No</value></values></variable>" +
                "<variable ident=\"4\" type=\"single\"><name>A3</name><label>Size</label><position start=\"9\" finish=\"10\"/><values>" +
                "<value code=\"1\">Small</value><value code=\"3\">Medium</value><value code=\"5\">Large</value></values></variable>" +
                "</record></survey></sss>");
            ProjectDetailsPortable pdp = new ProjectDetailsPortable();
            EntryLog log = new EntryLog();
            // The schema has four variables, one of them the serial, and the loader must return 3
            // for it.
            Assert.Equal(3, TripleSRead.LoadFromTripleS12File(log, xml, pdp, false));
            ProjectFileTests.Save(qdf, pdp);
            ProjectDetailsPortable back = ProjectFileTests.Load(qdf, log).Pdp;

            Assert.Empty(log.EntryLogFaults);
            foreach (ProjectDetailsPortable p in new[] { pdp, back })
            {
                // For the record "00011010 5", serial "0001", multi "101" at positions 5 to 7
                // gives Alpha and Gamma, "0" at 8 gives No answer, and " 5" at 9 to 10 gives
                // Large; the serial gives no text of its own.
                Assert.Equal(new[] { "Alpha Gamma", "No answer", "Large" }, Answers(p, "00011010 5"));
                // "010" gives Beta, "1" gives Yes and "03" gives Medium.
                Assert.Equal(new[] { "Beta", "Yes", "Medium" }, Answers(p, "0002010103"));
            }
        }

        [Fact]
        public void ExportRunRefusesAMissingDataFile()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            string dir = NewDir(), def = Path.Combine(dir, "small.xml");
            GeneralProject.SetProjectFullPath(pdp, Path.Combine(dir, "small.qdf"));
            DataExportDetails ded = new DataExportDetails { eo = ExportOverall.ReadableCSV, StrDataFile = "none.asc", elec = new EntryListExportCollection() };
            using (StreamWriter sw = new StreamWriter(def))
                new XmlSerializer(typeof(DataExportDetails)).Serialize(sw, ded);
            // Console output is captured, and the finally block restores it, so a failed assertion
            // cannot leave later tests writing into this StringWriter.
            TextWriter was = Console.Out;
            StringWriter console = new StringWriter();
            Console.SetOut(console);
            MethodInfo run = typeof(DataExportDetails).Assembly.GetType("VeldaTro.Britenix.Program.CodeRunDataExport").GetMethod("DoExportNow");
            try
            {
                // The arguments are true, the project wrapped in a ProjectDistinct, and the path
                // of the serialized definition; the run must return false because none.asc is not
                // there.
                Assert.False((bool)run.Invoke(null, new object[] { true, new ProjectDistinct { Pdp = pdp }, def }));
            }
            finally
            {
                Console.SetOut(was);
            }
            // Only the definition is left in the folder, so the refused run wrote no output.
            Assert.Equal(new[] { def }, Directory.GetFiles(dir));
            // The data file name is resolved against the project folder set above.
            Assert.Contains(">> " + AllTexts.ERR_File_NotFound + " " + Path.Combine(dir, "none.asc"), console.ToString());
        }

        [Fact]
        public void SpssSpreadSetNamesItsColumns()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ", "00032   ");
            drb.CountDataResponses(DataCountType.APPLY);
            ProjectDetailsPortable pdpOut = null;
            DataRecordBlock drbOut = null;
            // pdpOut and drbOut start as null and are filled through ref with the reformed project
            // and data.
            HandleExports.ReformProjectMultis(new EntryLog(), "x.qdf", pdp, WhyOpeningDataFile.exportSPSSWithGrids, drb, ref pdpOut, ref drbOut);
            string sps = Path.Combine(NewDir(), "spread.sps");
            HandleExports.SaveToSPSSFile(new EntryLog(), sps, Path.ChangeExtension(sps, ".csv"), pdpOut, WhyOpeningDataFile.exportSPSSWithGrids, Encoding.UTF8, true);

            string[] lines = File.ReadAllLines(sps);
            // The VARIABLES line sits two lines below the MCGROUP line for Q2 and names its split
            // columns, Q2_1 to Q2_2.
            Assert.Equal("VARIABLES=Q2_1 TO Q2_2", lines[Array.IndexOf(lines, "/MCGROUP NAME=$MULTI_Q2") + 2]);
        }
    }
}
