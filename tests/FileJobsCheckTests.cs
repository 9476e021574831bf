using System.IO;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// File jobs of the main window (Save, Save as, Open) as the program runs them: SaveQDF's
    /// writer and LoadQDF's reader on a project of the test's own.
    /// </summary>
    public class FileJobsCheckTests
    {
        [Fact]
        public void UnicodeTextOptionAloneIsSavedAndReadBack()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.UniText = true;
            string qdf = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "uni.qdf");
            ProjectFileTests.Save(qdf, pdp);
            EntryLog log = new EntryLog();
            Assert.True(ProjectFileTests.Load(qdf, log).Pdp.UniText);
            Assert.Empty(log.EntryLogFaults);
        }
    }
}
