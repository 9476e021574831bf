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
        /// A syntax table and a special footer typed on two lines in the tables window (their boxes
        /// take several lines) are saved by SaveTable as they stand; opening the file again
        /// (TablesFile.LoadQTF's LoadFromTablesFile) gives them back whole, with no line ignored.
        /// </summary>
        [Fact]
        public void SyntaxAndFooterOfSeveralLinesReadBackWhole()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.ProjectName = "small";
            string syntax = "tab Q1 by Q2," + Environment.NewLine + "tab Q2 by Q1,";
            string footer = "Bottom" + Environment.NewLine + "* sig 95%";
            string qtf = "C F small.qdf\r\nM T " + syntax + "\r\nM F " + footer + "\r\nK B B\r\nK N [T1] Gender\r\nK H [Q2] \r\nK V [Q1] \r\nK E E\r\nZ \r\n";
            EntryLog log = new EntryLog();
            TablesDetailsClassic tdc = new TablesDetailsClassic();
            QTFParsingClass.LoadFromTablesFile(pdp, log, new StringReader(qtf), tdc);

            // The global lines' reader names WPF's TextAlignment, which Mono lacks: that one fault is left out.
            Assert.DoesNotContain(log.EntryLogFaults, f => f.Problem != AllTexts.ERR_Global_Parse);
            Assert.Equal(new[] { syntax, footer, "T1" }, new[] { tdc.TcList[0].StrSyntax, tdc.TcList[1].StrSpecial, tdc.TcList[2].StrName });
        }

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
    }
}
