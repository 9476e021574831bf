/*
 * Builds a small project and a tables file in a fresh temporary folder, parses the given table
 * blocks into a TablesDetailsClassic, and has CreateSTP turn both into a CL script. SaveCL does
 * that shared work and hands back the script text, the entry log and the script's path. The first
 * test checks the names and lines in the script, then runs the pre-processor on the saved file.
 * The second test checks that a table naming an entry the project lacks is logged and left out.
 */
using System.IO;
using System.Text;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The CL script that File > Save CL writes (Companion.ExportCL) from a project and a tables file.
    /// </summary>
    public class CLScriptTests
    {
        /// <summary>
        /// Writes the data file, reads each table block as QTFParsingClass.LoadFromTablesFile does
        /// (its global part names WPF's TextAlignment) and builds the script as ExportCL does.
        /// </summary>
        private static string SaveCL(string[] tables, out EntryLog log, out string stp)
        {
            // Each call gets its own random folder, so two runs never share a data, tables or
            // script file.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string data = Path.Combine(dir, "small.dat");
            File.WriteAllText(data, "000112 12\r\n");
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            // These two entries are what the grid table's [Q5] is expected to reach: the first
            // test looks for "rows Q5_1 Q5_2,".
            foreach (string name in new[] { "Q5_1", "Q5_2" })
            {
                QuestionEntry q = new QuestionEntry { Name = name, Text = "Rating", AnswerType = AnswerType.Single, DataLocation = 9 };
                q.ResponseListMake();
                q.ResponseList.Add(new QuestionResponse { Text = "Good" });
                q.ResponseList.Add(new QuestionResponse { Text = "Poor" });
                q.AllocateResponseNumbers();
                q.SetDefaultWidth();
                pdp.Entries.Add(q);
            }
            // Adds a filter entry so that the script has a filter definition to name.
            pdp.Entries.Add(new FilterEntry { Name = "F1", Text = "Men", DefinitionTestSyntax = "Q1/1" });
            TablesDetailsClassic tdc = new TablesDetailsClassic { StrFullPath = Path.Combine(dir, "small.qtf") };
            log = new EntryLog();
            // last is passed by ref through every TableParse call, so each block sees what the
            // block before it left there.
            string last = null;
            // A block starting "M T" is parsed as syntax tables and any other block as a standard
            // table.
            foreach (string block in tables)
                QTFParsingClass.TableParse(log, block.StartsWith("M T") ? TableClassicType.SyntaxTables : TableClassicType.Standard, new StringBuilder(block), 0, ref last, tdc);
            // Parsing itself must log nothing. The fault the second test expects therefore comes
            // from SaveScriptAsString.
            Assert.Empty(log.EntryLogFaults);
            tdc.Ftiut = FileTypeInUseTables.CL;
            // The data file is added to the tables' data names so that the script refers to it.
            tdc.Tdcg.StrRelativeDataNames.Add(data);
            stp = Path.Combine(dir, "small.stp");
            CreateSTP.SaveScriptAsString(log, stp, pdp, PurposeOfSTP.ToRun, tdc, out string script);
            // The script is saved, with a UTF-8 mark, because the pre-processor reads it from this
            // path and not from the string.
            File.WriteAllText(stp, script, new System.Text.UTF8Encoding(true));
            return script;
        }

        [Fact]
        public void SaveCLNamesEveryEntryAndTableAndPassesThePreProcessor()
        {
            string script = SaveCL(new[] { "K B B\r\nK N [T1] Gender [by] brands\r\nK H [Q2] \r\nK V [Q1] \r\nK O DPS2/CAZ'-'\r\nK Y Q1/1\r\nK E E\r\n",
                "K B B\r\nK N [T2] Ratings\r\nK T G\r\nK V [Q5] \r\nK E E\r\n", "M T [*DO i=1:2]tab Q1 by Q5_[i],[*END i]\r\n" }, out EntryLog log, out string stp);

            Assert.Empty(log.EntryLogFaults);
            string[] lines = script.Replace("\r\n", "\n").Split('\n');
            foreach (string named in new[] { "question Q1 single", "question Q2 multi", "question Q5_1", "question Q5_2", "filter F1", "table T1", "grid T2", "rows Q5_1 Q5_2,", "[*DO i=1:2]" })
                Assert.Contains(lines, l => l.StartsWith(named));
            // Square brackets in a table title are written escaped with a backquote.
            Assert.Contains("table T1 'Gender `[by`] brands',", lines);
            // The formats given as DPS2/CAZ'-' come out in the opposite order.
            Assert.Contains("formats CAZ'-'/DPS2,", lines);

            // Pdp is null, so the pre-processor works from the script file alone.
            CLDetails cl = new CLDetails { Pdp = null, StrScriptFullName = stp, Silent = 1 };
            PP_Main.PP_Initialise(cl, false);
            // If this fails, the pre-processor's log is shown as the message.
            Assert.True(PP_Main.PP_NoCompile(cl), File.ReadAllText(cl.StrLogFullName));
            string output = File.ReadAllText(cl.StrPPOutFullName);
            Assert.Contains("grid T2", output);
            // The DO loop over i=1:2 is expanded into one tab line per value, joined on one line.
            Assert.Contains("tab Q1 by Q5_1,tab Q1 by Q5_2,", output);
        }

        [Fact]
        public void TableNamingAnUnknownEntryIsRefusedWithItsFaultLogged()
        {
            // T9's side entry Q9 is not in the project.
            string script = SaveCL(new[] { "K B B\r\nK N [T1] Gender\r\nK V [Q1] \r\nK E E\r\n", "K B B\r\nK N [T9] Missing\r\nK V [Q9] \r\nK E E\r\n" }, out EntryLog log, out _);

            // Exactly one fault is logged, for Q9. T1 is still written and T9 is dropped whole.
            EntryLog.EntryLogFault fault = Assert.Single(log.EntryLogFaults);
            Assert.Equal(new[] { "Q9", AllTexts.ERR_Entry_Missing }, new[] { fault.Detail, fault.Problem });
            Assert.Contains("table T1", script);
            Assert.DoesNotContain("T9", script);
        }
    }
}
