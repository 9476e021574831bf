using System;
using System.IO;
using System.Linq;
using System.Reflection;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The tables window's arithmetic tables (checked, saved by Run all and opened again) and its
    /// Global › To Reflect (WpfTablesWindow.xaml.cs, WpfTablesWindow.2.xaml.cs).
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
            Assert.Empty(log.EntryLogFaults.Where(f => f.Problem != AllTexts.ERR_Global_Parse));
            Assert.Contains("K A #T1+#T3", File.ReadAllText(qtf));
            TableArithCollection tac = new TableArithCollection("#1+#2*2");
            Assert.True(CheckTablesClass.CheckTableArithSyntax(log, pdp, "", 0, tac));
            Assert.Equal("#1+#2*2", string.Join("", tac.Select(t => t.ToString())));
            Assert.Contains("arith T4 'T4'," + Environment.NewLine + "sum (#T1+#T3),", script);
        }
    }
}
