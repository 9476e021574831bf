using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The tables window's arithmetic tables (checked, saved by Run all and opened again) and its
    /// Global › To Reflect (WpfTablesWindow.xaml.cs, WpfTablesWindow.MenuAndToolHandlers.cs).
    /// </summary>
    public class TablesReflectTests
    {
        /// <summary>
        /// A tables file of T1 and T3 on Q1 by Q2 and T4 = #T1 + #T3, read and checked as the
        /// window and Run all do, each table written by SaveToTablesFile's table writer (its global
        /// lines name WPF's TextAlignment, which Mono lacks), opened and checked again, and scripted.
        /// </summary>
        [Fact]
        public void ArithmeticTableSavesReopensAndIsScripted()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            string qtf = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "small.qtf");
            string table = "K B B\r\nK N [{0}] {0}\r\n{1}K H [Q2] \r\nK V [Q1] \r\n{2}K E E\r\n";
            File.WriteAllText(qtf, "C F small.qdf\r\n" + string.Format(table, "T1", "", "") + string.Format(table, "T3", "", "")
                + string.Format(table, "T4", "K T M\r\n", "K A #T1 + #T3\r\n") + "Z \r\n");
            MethodInfo saveTable = typeof(QTFParsingClass).GetMethod("SaveTable", BindingFlags.NonPublic | BindingFlags.Static);
            EntryLog log = new EntryLog();
            TablesDetailsClassic tdc = null;
            for (int i = 0; i < 2; i++)
            {
                tdc = new TablesDetailsClassic { StrFullPath = qtf };
                using (StreamReader sr = new StreamReader(qtf))
                    QTFParsingClass.LoadFromTablesFile(pdp, log, sr, tdc);
                CheckTablesClass.CheckBuildTablesAll(log, pdp, tdc);
                using (StreamWriter sw = new StreamWriter(qtf))
                {
                    sw.WriteLine("C F small.qdf");
                    foreach (TableClassic tc in tdc.TcList)
                        saveTable.Invoke(null, new object[] { pdp, sw, tc });
                    sw.WriteLine("Z ");
                }
            }
            CreateSTP.SaveScriptAsString(log, Path.ChangeExtension(qtf, ".stp"), pdp, PurposeOfSTP.Tables, tdc, out string script);

            // The global lines' reader names WPF's TextAlignment, which Mono lacks: that one fault is left out.
            Assert.DoesNotContain(log.EntryLogFaults, f => f.Problem != AllTexts.ERR_Global_Parse);
            Assert.Contains("K A #T1+#T3", File.ReadAllText(qtf));
            TableArithCollection tac = new TableArithCollection("#1+#2*2");
            Assert.True(CheckTablesClass.CheckTableArithSyntax(log, pdp, "", 0, tac));
            Assert.Equal("#1+#2*2", string.Join("", tac.Select(t => t.ToString())));
            Assert.Contains("arith T4 'T4'," + Environment.NewLine + "sum (#T1+#T3),", script);
        }

        /// <summary>
        /// Global › To Reflect on a project with raw data, a stored variable and the tables file's
        /// global formats: the handler puts the formats into the project, ExportReflect saves it
        /// through Companion.SaveAnotherQDF as "&lt;data&gt;.qrfx" in Reflect mode with every entry
        /// up to the last question; the file then opens as Companion.LoadQDF opens a Reflect project.
        /// </summary>
        [Fact]
        public void ToReflectWritesTheReflectProjectBesideTheData()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new VariableEntry { Name = "V1", Text = "Heavy", AnswerType = AnswerType.Integer, DataLocation = 9, DataWidth = 2, StoreInData = true, DefinitionArithSyntax = "1" });
            GeneralProject.SetProjectFullPath(pdp, Path.Combine(dir, "small.qdf"));
            pdp.DataFullPath = Path.Combine(dir, "small.dat");
            TablesDetailsClassic tdc = new TablesDetailsClassic();
            tdc.Tdcg.FsListGlobal = new FormatSettingList("SIG5/DPS1");
            EntryLog log = new EntryLog();
            CheckTablesClass.CheckBuildTablesGlobal(log, pdp, tdc);
            pdp.StrGlobalFormats = tdc.Tdcg.FsListGlobal.ToString();
            // ExportReflect, with SaveAnotherQDF's body
            string qrfx = Path.ChangeExtension(pdp.DataFullPath, ".qrfx");
            pdp.IsMakingReflect = true;
            pdp.ProjectName = Path.GetFileNameWithoutExtension(qrfx);
            using (StreamWriter sw = new StreamWriter(qrfx, false, new UTF8Encoding(true, false)))
                QDFParsingClass.SaveToProjectFile(sw, pdp, pdp.Entries.FindLastIndex(en => en is QuestionEntry));
            pdp.IsMakingReflect = false;

            // LoadQDF of a .qrfx file (bIsReflect true)
            ProjectDistinct pd = new ProjectDistinct();
            pd.ClearAll();
            GeneralProject.SetProjectFullPath(pd.Pdp, qrfx);
            pd.Pdp.ProjectName = Path.GetFileNameWithoutExtension(qrfx);
            pd.Pdp.ProjectIsReflect = true;
            using (StreamReader sr = new StreamReader(qrfx, true))
                QDFParsingClass.LoadFromProjectFile(log, sr, pd);
            pd.Pdp.Entries.AddAllToDict();
            CheckDefinitionsClass.CheckBuildDefsAll(log, pd.Pdp);

            string text = File.ReadAllText(qrfx);
            Assert.Contains("C D small.dat", text);
            Assert.Contains("C F small.dat", text);
            Assert.Contains("C X F D " + pdp.StrGlobalFormats, text);
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(pdp.DataFullPath, pd.Pdp.DataFullPath);
            Assert.Equal(pdp.StrGlobalFormats, pd.Pdp.StrGlobalFormats);
            Assert.Equal(new[] { "Q1", "Q2", "V1" }, pd.Pdp.Entries.Select(e => e.Name).Skip(1));
            Assert.All(pd.Pdp.Entries.Take(3), e => Assert.IsType<QuestionEntry>(e));
            Assert.IsType<VariableEntry>(pd.Pdp.Entries[3]);
        }
    }
}
