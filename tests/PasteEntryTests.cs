using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Edit › Paste (Companion_Reflect_Entries.cs EntryPaste) through the library calls its handler makes.
    /// </summary>
    public class PasteEntryTests
    {
        /// <summary>
        /// Q1 (column 5) copied and pasted over itself with "Yes, replace" under automatic
        /// locations keeps column 5.
        /// </summary>
        [Fact]
        public void PastingAnEntryOverItsNamesakeKeepsItsLocation()
        {
            ProjectDistinct pdMain = new ProjectDistinct { Pdp = ProjectFileTests.SmallProject() };
            EntryLog log = new EntryLog();
            ProjectDistinct pdClip = Clip(pdMain, pdMain.Pdp.Entries[0], log);

            // EntryPaste after the highlighted Q1, replacing
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
            pdClip.Pdp.DataLocationsAllocate(pdMain.Pdp.LocationLastUsed());
            Entry entryClip = pdClip.Pdp.Entries[0];
            int pdMainIndex = pdMain.Pdp.EntryFindEntryBase1(entryClip.Name);
            Entry entryOld = pdMain.Pdp.Entries[pdMainIndex - 1];
            if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None && entryOld.DataLocation > 0
                && ((entryClip as QueVarEntry)?.DataLocationEnd ?? entryClip.DataLocation) - entryClip.DataLocation <= ((entryOld as QueVarEntry)?.DataLocationEnd ?? entryOld.DataLocation) - entryOld.DataLocation)
                entryClip.DataLocation = entryOld.DataLocation;
            pdMain.Pdp.RemoveEntryBase1(pdMainIndex);
            pdMain.Pdp.InsertEntry(pdMainIndex - 1, entryClip);
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(pdMainIndex, entryClip);
            pdMain.Pdp.DataLocs.DataLocsChanged();
            CheckEntryClass.CheckBuildAll(false, log, pdMain.Pdp);

            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(new[] { "Q1 5", "Q2 6" }, pdMain.Pdp.Entries.Select(e => e.Name + " " + e.DataLocation));
        }

        /// <summary>
        /// The clipboard project holding entry, as EntryCopy puts it on the clipboard and
        /// EntryPasteGetClip reads and checks it against the main project.
        /// </summary>
        internal static ProjectDistinct Clip(ProjectDistinct pdMain, Entry entry, EntryLog log)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(AllTexts.CON_Clipboard_Entries);
            QDFParsingClass.SaveEntryToQDF(pdMain.Pdp, sw, entry);
            sw.WriteLine("Z ");
            ProjectDistinct pdClip = pdMain.CloneGlobal();
            pdClip.Pdp.EntryListInfoSelected = null;
            pdClip.Pdp.IsClipboard = true;
            QDFParsingClass.LoadFromProjectFile(log, new StringReader(sw.ToString()), pdClip);
            CheckEntryClass.CheckBuildAll(true, log, pdClip.Pdp, pdMain.Pdp);
            return pdClip;
        }
    }
}
