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

        /// <summary>
        /// Save as into another folder (FileSaveAs: SetProjectFullPath to the new name, then SaveQDF's
        /// writer) names the data where it is, so the new file reopens with its data.
        /// </summary>
        [Fact]
        public void SaveAsIntoAnotherFolderReopensWithItsData()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string data = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "a")).FullName, "data.asc"), qdf = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "b")).FullName, "q.qdf");
            File.WriteAllLines(data, new[] { "000112" });
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.DataFullPath = data;
            ProjectFileTests.Save(Path.Combine(dir, "a", "p.qdf"), pdp);
            pdp = ProjectFileTests.Load(Path.Combine(dir, "a", "p.qdf"), new EntryLog()).Pdp;
            GeneralProject.SetProjectFullPath(pdp, qdf);
            ProjectFileTests.Save(qdf, pdp);
            Assert.Equal(data, ProjectFileTests.Load(qdf, new EntryLog()).Pdp.DataFullPath);
        }
    }
}
