using System.IO;
using System.Text;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Analysis > Run tables and the tables window's Run all on a tables file: the checks they make
    /// and the CL script they write (Companion.AnalysisAndTools.cs, WpfTablesWindow.TablesListEditing.cs).
    /// </summary>
    public class TablesRunTests
    {
        /// <summary>
        /// A tables file of one table on Q1 by Q2, with the global filter given, as QTFParsingClass
        /// reads it ("C A B" line), and the script CreateSTP writes for Run tables.
        /// </summary>
        private static string RunTables(ProjectDetailsPortable pdp, string globalFilter, out TablesDetailsClassic tdc, out EntryLog log)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string data = Path.Combine(dir, "small.dat");
            File.WriteAllText(data, "000112 12\r\n");
            tdc = new TablesDetailsClassic { StrFullPath = Path.Combine(dir, "small.qtf") };
            tdc.Tdcg.DtcGlobalFilter = new DefTestCollection(globalFilter);
            tdc.Tdcg.StrRelativeDataNames.Add(data);
            log = new EntryLog();
            string last = null;
            QTFParsingClass.TableParse(log, TableClassicType.Standard, new StringBuilder("K B B\r\nK N [T1] Gender\r\nK V [Q1] \r\nK H [Q2] \r\nK E E\r\n"), 0, ref last, tdc);
            CreateSTP.SaveScriptAsString(log, Path.ChangeExtension(tdc.StrFullPath, ".stp"), pdp, PurposeOfSTP.Review, tdc, out string script);
            return script;
        }

        /// <summary>
        /// Run tables and Run all check the tables (CheckClassicTables), then the global settings
        /// window checks its filter as WpfTablesOverall.CheckDefinitionOverall does and accepts
        /// it at the status those checks end at; the script is then written with the filter.
        /// </summary>
        [Fact]
        public void GlobalFilterPassesTheRunChecksAndIsWritten()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            string script = RunTables(pdp, "Q1/1", out TablesDetailsClassic tdc, out EntryLog log);
            CheckTablesClass.CheckBuildTablesAll(log, pdp, tdc);

            DefTestCollection dtc = new DefTestCollection(tdc.Tdcg.DtcGlobalFilter.ToStringQDF());
            int at = pdp.Entries.Count + 1;
            CheckFilterClass.CheckBuildFilterSyntax(log, pdp, "", at, dtc);
            CheckFilterClass.CheckBuildFilterRefs(log, pdp, "", at, dtc, pdp);
            CheckFilterClass.CheckBuildFilterOrder(log, pdp, "", at, false, dtc);
            CheckFilterClass.CheckBuildFilterTidy(log, pdp, "", at, dtc);

            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(DefStatus.RefsOK, dtc.DefinitionStatus);
            Assert.Contains("filter (Q1/1) '',", script);
            Assert.Contains("table T1 'Gender',", script);
        }

        /// <summary>
        /// The script names each entry by its whole text; a name at the start of the text is left
        /// out only where it stands as a word of its own.
        /// </summary>
        [Fact]
        public void ScriptNamesEntryTextsWhole()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries[0].Text = "Q10 score";
            pdp.Entries.Insert(0, new VariableEntry { Name = "W", Text = "Weight", AnswerType = AnswerType.Float, DefinitionArithSyntax = "1" });
            pdp.Entries.Add(new FilterEntry { Name = "F1", Text = "F1 Men", DefinitionTestSyntax = "Q1/1" });
            string script = RunTables(pdp, "", out _, out EntryLog log);

            Assert.Empty(log.EntryLogFaults);
            Assert.Contains("variable W float 'Weight' = (1),", script);
            Assert.Contains("question Q1 single 'Q10 score' at 5 width 1,", script);
            Assert.Contains("question Q2 multi 'Brands used'", script);
            Assert.Contains("filter F1 'Men' = (Q1/1),", script);
        }

        /// <summary>
        /// The tables window's row chooser changes T1's rows to the value variable W
        /// (TableClassic.ChangeRowEntry); Run tables then checks and scripts it with its rows and RNA.
        /// </summary>
        [Fact]
        public void TableChangedToValueRowGetsRowsAndRNA()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new VariableEntry { Name = "W", Text = "Weight", AnswerType = AnswerType.Float, DefinitionArithSyntax = "1" });
            RunTables(pdp, "", out TablesDetailsClassic tdc, out EntryLog log);
            tdc.TcList[0].ChangeRowEntry(pdp, pdp.Entries.GetEntry("W"));
            CheckTablesClass.CheckBuildTablesAll(log, pdp, tdc);
            CreateSTP.SaveScriptAsString(log, Path.ChangeExtension(tdc.StrFullPath, ".stp"), pdp, PurposeOfSTP.Review, tdc, out string script);

            Assert.Empty(log.EntryLogFaults);
            Assert.Contains("rows W 100,", script);
            Assert.Contains("formats RNA,", script);
        }

        /// <summary>
        /// Tables window › Paste of T1 copied as `rows W 20`, once with no formats and once with DPS1,
        /// through the calls CodeTablesGeneral.ConvertClipToTables makes (its catch names WPF's
        /// MessageBox): the pasted table scripts the copy's formats, none when it had none.
        /// </summary>
        [Fact]
        public void PastedTableKeepsTheCopysFormats()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new VariableEntry { Name = "W", Text = "Weight", AnswerType = AnswerType.Float, DefinitionArithSyntax = "1", StoreInData = true });
            RunTables(pdp, "", out TablesDetailsClassic tdc, out EntryLog log);
            TableClassic copied = tdc.TcList[0];
            copied.ChangeRowEntry(pdp, pdp.FindEntry("W"));
            copied.MaxRows = 20;
            foreach (string formats in new[] { null, "DPS1" })
            {
                copied.FsList = formats == null ? null : new FormatSettingList(formats);
                TableClassicForClip tcfc = new TableClassicForClip(copied);
                TableClassic tc = tcfc.GetTableClassicFromClip();
                tc.ChangeRowEntry(pdp, pdp.FindEntry(tcfc.StrRowName));
                tc.MaxRows = tcfc.MaxRows;
                tc.FsList = null;
                if (tcfc.StrFormatsAsText != null)
                    tc.FsList = new FormatSettingList(tcfc.StrFormatsAsText);
                tdc.TcList[0] = tc;
                CheckTablesClass.CheckBuildTablesAll(log, pdp, tdc);
                CreateSTP.SaveScriptAsString(log, Path.ChangeExtension(tdc.StrFullPath, ".stp"), pdp, PurposeOfSTP.Review, tdc, out string script);

                Assert.Empty(log.EntryLogFaults);
                string table = script.Substring(script.IndexOf("table T1"));
                Assert.Contains("rows W 20,", table);
                Assert.Equal(formats != null, table.Contains("formats"));
                Assert.Equal(formats != null, table.Contains("formats DPS1,"));
            }
        }
    }
}
