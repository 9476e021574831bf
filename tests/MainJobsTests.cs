/*
 * Runs the library side of several main-window jobs, each on a project of its own in a new temp
 * folder. It runs an export through its saved definition and checks that global project lines and
 * card numbers survive a save and load. It also checks the SPSS multiple-response set syntax, the
 * lowest and highest serials of raw data, and the pre-processor log of a minimal script.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The library halves of the main window's jobs: the /export start, the project file's global
    /// lines, the SPSS multiple-response sets, the raw collate check and the pre-processor's log.
    /// </summary>
    public class MainJobsTests
    {
        /// <summary>
        /// Each call makes a new empty folder under temp, so the tests never see each other's
        /// files.
        /// </summary>
        static string NewDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void ExportStartWritesTheExportBesideTheDataFile()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // ReadRaw writes the data file; its folder then takes the project, the definition and
            // the export.
            string data = DataReadTests.ReadRaw(pdp, "0001213 ", "000212  ").DataName;
            string dir = Path.GetDirectoryName(data);
            GeneralProject.SetProjectFullPath(pdp, Path.Combine(dir, "small.qdf"));
            ProjectDistinct pd = new ProjectDistinct { Pdp = pdp };
            // as FormDataExport saves a definition: the data file relative to the project
            EntryDataInfoCollection edic = new EntryDataInfoCollection(pdp);
            // Only the file name is stored, and the export finds data.asc beside the project path
            // set above.
            DataExportDetails ded = new DataExportDetails { eo = ExportOverall.ReadableCSV, StrDataFile = "data.asc", elec = new EntryListExportCollection() };
            ded.elec.Add(new EntryListExport(DataConstants.Nothing, pdp.Entries[0], edic[0].columnInData, new ExportTypeHowInfo(ded.eo)));
            string def = Path.Combine(dir, "small.xml");
            using (StreamWriter sw = new StreamWriter(def))
                new XmlSerializer(typeof(DataExportDetails)).Serialize(sw, ded);

            // CodeRunDataExport is reached by reflection, and DoExportNow is invoked as static
            // with true, the project and the definition path; it returns whether the export ran.
            MethodInfo run = typeof(DataExportDetails).Assembly.GetType("VeldaTro.Britenix.Program.CodeRunDataExport").GetMethod("DoExportNow");
            Assert.True((bool)run.Invoke(null, new object[] { true, pd, def }));
            // The export's name is the data file name, a space, the exported-auto text and ".csv".
            string[] lines = File.ReadAllLines(data + " " + AllTexts.INF_Data_ExportedAuto + ".csv");
            // A header "Q1" comes first, then Q1's response text for each record: code 2 gives
            // Female, code 1 gives Male.
            Assert.Equal(new[] { "Q1", "Female", "Male" }, lines.Select(l => l.Trim('"')));
        }

        [Fact]
        public void ProjectFileKeepsCodeOrderAndCards()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // The code order and the card list are global project lines; both must read back
            // exactly.
            pdp.DataCodeOrder = "&-0987654321";
            pdp.CardNumberCollection = new CardNumberCollection { new CardNumber(1, CardTypes.SingleCard), new CardNumber(2, CardTypes.OverCard) };
            string qdf = Path.Combine(NewDir(), "cards.qdf");
            ProjectFileTests.Save(qdf, pdp);
            EntryLog log = new EntryLog();
            ProjectDetailsPortable back = ProjectFileTests.Load(qdf, log).Pdp;

            Assert.Empty(log.EntryLogFaults);
            Assert.Equal("&-0987654321", back.DataCodeOrder);
            Assert.Equal(new short[] { 1, 2 }, back.CardNumberCollection.Select(c => c.CardNumberValue));
            Assert.Equal(new[] { (int)CardTypes.SingleCard, (int)CardTypes.OverCard }, back.CardNumberCollection.Select(c => (int)c.CardType));
        }

        [Fact]
        public void SpssSyntaxNamesTheRepeatsOfAMultiInItsSet()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            string sps = Path.Combine(NewDir(), "small.sps");
            EntryLog log = new EntryLog();
            HandleExports.SaveToSPSSFile(log, sps, Path.ChangeExtension(sps, ".uni"), pdp, WhyOpeningDataFile.DATA_EXPORTSINGLE, Encoding.UTF8, false);

            Assert.Empty(log.EntryLogFaults);
            string[] lines = File.ReadAllLines(sps);
            Assert.Contains("/MCGROUP NAME=$MULTI_Q2", lines);
            // The VARIABLES line sits two lines below the MCGROUP line and names Q2's three
            // repeats as a range.
            Assert.Equal("VARIABLES=Q2_1 TO Q2_3", lines[Array.IndexOf(lines, "/MCGROUP NAME=$MULTI_Q2") + 2]);
        }

        [Fact]
        public void CollateCheckFindsTheLowestAndHighestSerials()
        {
            // The serials come in the order 3, 1, 5, 2, 4; the collection still finds 1 and 5.
            DataRecordBlock drb = DataReadTests.ReadRaw(ProjectFileTests.SmallProject(), "00031   ", "00011   ", "00052   ", "00022   ", "00041   ");
            RawSerialDetailCollection rsdc = drb.RawDataDetails.RawSerialDetailCollection;
            Assert.Equal(new long[] { 1, 5 }, new[] { rsdc.LowestSerialNumber, rsdc.HighestSerialNumber });
        }

        [Fact]
        public void PreProcessorLogEndsWithFinished()
        {
            string file = Path.Combine(NewDir(), "setup.stp");
            // The script only starts and finishes control.
            File.WriteAllText(file, "start control,\r\nfinish control,\r\n");
            // With no project and Silent set, the pre-processor runs the script alone.
            CLDetails cl = new CLDetails { Pdp = null, StrScriptFullName = file, Silent = 1 };
            PP_Main.PP_Initialise(cl, false);
            Assert.True(PP_Main.PP_NoCompile(cl));
            // Blank lines at the end of the log are skipped; the last line with text must be the
            // finish message.
            Assert.Equal("Pre-process finished", File.ReadAllLines(cl.StrLogFullName).Last(l => l.Trim().Length > 0).Trim());
        }
    }
}
