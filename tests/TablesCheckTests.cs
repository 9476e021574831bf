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
    }
}
