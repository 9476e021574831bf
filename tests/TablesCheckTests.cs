using System;
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The tables window's jobs tried as a new user would, through the library code they call.
    /// </summary>
    public class TablesCheckTests
    {
        /// <summary>
        /// A table named as the one before it is its overlay: opening the tables file, the window
        /// lists the tables through TablesSetOverlays, which marks the overlay and the table it
        /// overlays (the overlay box, un-overlay and paste's renumbering go by these marks).
        /// </summary>
        [Fact]
        public void TableNamedAsTheOneBeforeIsMarkedItsOverlay()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            string table = "K B B\r\nK N [{0}] Gender\r\nK H [Q2] \r\nK V [Q1] \r\nK E E\r\n";
            string qtf = "C F small.qdf\r\n" + string.Format(table, "1") + "M T tab Q1 by Q2,\r\n" + string.Format(table, "1") + string.Format(table, "2") + "Z \r\n";
            TablesDetailsClassic tdc = new TablesDetailsClassic();
            QTFParsingClass.LoadFromTablesFile(pdp, new EntryLog(), new StringReader(qtf), tdc);

            Assert.Equal(2, tdc.TablesSetOverlays());
            Assert.Equal(new[] { "True False", "False False", "False True", "False False" }, tdc.TcList.Select(t => t.IsFirstOverlay + " " + t.IsOverlay));
        }

        /// <summary>
        /// Run tables' check (CheckBuildTablesAll) compares a table with the earlier ones of its
        /// name, the first table too: "T1 grid, T1" is a faulty overlay type and "T1, T2, T1" a
        /// duplicate.
        /// </summary>
        [Fact]
        public void OverlayCheckLooksAtTheFirstTable()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            string table = "K B B\r\nK N [{0}] Gender\r\n{1}K H [Q2] \r\nK V [Q1] \r\nK E E\r\n";
            foreach (var t in new[] { Tuple.Create(string.Format(table, "T1", "K T G\r\n") + string.Format(table, "T1", ""), AllTexts.ERR_Table_OverlayType),
                Tuple.Create(string.Format(table, "T1", "") + string.Format(table, "T2", "") + string.Format(table, "T1", ""), AllTexts.ERR_Duplicate_Table) })
            {
                TablesDetailsClassic tdc = new TablesDetailsClassic();
                EntryLog log = new EntryLog();
                QTFParsingClass.LoadFromTablesFile(pdp, log, new StringReader("C F small.qdf\r\n" + t.Item1 + "Z \r\n"), tdc);
                CheckTablesClass.CheckBuildTablesAll(log, pdp, tdc);
                Assert.Contains(log.EntryLogFaults, f => f.Problem == t.Item2);
            }
        }

        /// <summary>
        /// The tables window's row chooser (TableClassic.ChangeRowEntry) moves table T1 from Q1 to
        /// the value variable W, which gives it 100 rows and RNA, and back to Q1: the list row
        /// drops the row limit and RNA again.
        /// </summary>
        [Fact]
        public void TableChangedBackToListRowDropsRowsAndRNA()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new VariableEntry { Name = "W", Text = "Weight", AnswerType = AnswerType.Float, DefinitionArithSyntax = "1" });
            TablesDetailsClassic tdc = new TablesDetailsClassic();
            QTFParsingClass.LoadFromTablesFile(pdp, new EntryLog(), new StringReader("C F small.qdf\r\nK B B\r\nK N [T1] Gender\r\nK H [Q2] \r\nK V [Q1] \r\nK E E\r\nZ \r\n"), tdc);
            TableClassic tc = tdc.TcList[0];
            tc.ChangeRowEntry(pdp, pdp.Entries.GetEntry("W"));
            Assert.Equal("RNA", tc.StrDisplayFormats);
            tc.ChangeRowEntry(pdp, pdp.Entries.GetEntry("Q1"));

            Assert.Equal(0, tc.MaxRows);
            Assert.Null(tc.StrDisplayFormats);
        }
    }
}
