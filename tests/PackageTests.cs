/*
 * Tests how a project package is read and how projects are copied and their FTP texts stored.
 * MakePackage writes a temporary package with four parts (a project XML, an input-options XML, a
 * 3-by-2 PNG and a short byte clip), then reopens it read-only. The package tests scan it with
 * PackageHandling.ScanPackage and then type, locate and extract its parts or deserialize the
 * project. The remaining tests check CloneForData with and without hidden groups, and the round
 * trip of Scramble.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Project packages, the data copies of a project and the stored FTP texts (part 004).
    /// </summary>
    public class PackageTests
    {
        /// <summary>
        /// Bytes written as the /clip.mp4 part; the video test expects the extracted file to hold
        /// exactly these bytes.
        /// </summary>
        private static readonly byte[] Clip = { 0, 0, 0, 24, 102, 116, 121, 112 };

        /// <summary>
        /// A package with the parts a project package holds, its project (if any) written the way the program writes it.
        /// </summary>
        private static Package MakePackage(ProjectDetailsPortable pdp = null)
        {
            // A random file name in the temp folder, so separate runs do not write to the same
            // package.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            // The package is filled inside this block and disposed before it is reopened below, so
            // its parts are written out before reading.
            using (Package pack = Package.Open(file, FileMode.Create))
            {
                void AddPart(string name, System.Action<Stream> write)
                {
                    // Every part gets the same generic content type, so the four different
                    // PftTypes that ScanPackage reports cannot come from the content type.
                    using (Stream s = pack.CreatePart(new System.Uri(name, System.UriKind.Relative), "application/octet-stream").GetStream())
                        write(s);
                }
                // Without a project the part is created empty; General.GetExtraTypes gives the
                // serializer the further types the project may hold.
                AddPart("/ProjectMain.xml", s => { if (pdp != null) new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes()).Serialize(s, pdp); });
                AddPart("/InputFileOptions.xml", s => new XmlSerializer(typeof(InputFileOptions)).Serialize(s, new InputFileOptions()));
                // A blank bitmap 3 wide and 2 high; the height of 2 is what the bitmap lookup
                // checks.
                AddPart("/pic.png", s => new Bitmap(3, 2).Save(s, ImageFormat.Png));
                AddPart("/clip.mp4", s => s.Write(Clip, 0, Clip.Length));
            }
            // Returned open and read-only; each caller disposes it.
            return Package.Open(file, FileMode.Open, FileAccess.Read);
        }

        [Fact]
        public void PackagePartsAreTypedAndTheirFilesFound()
        {
            using (Package pack = MakePackage())
            {
                List<PackagePartInfo> ppiList = PackageHandling.ScanPackage(pack);
                Assert.Equal(new[] { PackageFileType.ProjectMain, PackageFileType.InputFileOptions, PackageFileType.PictureFile, PackageFileType.MediaFile },
                    ppiList.Select(p => p.PftType).ToArray());
                // 1 is the zero-based position of the InputFileOptions part, the second one added.
                Assert.Equal(1, PackagePortable.WhichPackagePartIs(ppiList, PackageFileType.InputFileOptions));
                Assert.Equal(2, PackageHandling.GetBitmapFileName(ppiList, "pic.png").Height);
                // Asking for a bitmap from a part that is not a picture gives null.
                Assert.Null(PackageHandling.GetBitmapFileName(ppiList, "clip.mp4"));
                // GetVideoFileName returns a path on disk whose file holds the part's bytes.
                Assert.Equal(Clip, File.ReadAllBytes(PackageHandling.GetVideoFileName(ppiList, "clip.mp4")));
            }
        }

        [Fact]
        public void ProjectComesBackFromItsPackage()
        {
            // ReadQPSMRinp's steps up to the WPF-only input parts.
            using (Package pack = MakePackage(ModelTests.SmallQuestionnaire(out _, out _, out _)))
            {
                // The expected names Q1, V1 and F1 and the filter in third place come from
                // ModelTests.SmallQuestionnaire.
                ProjectDetailsPortable loaded = PackagePortable.LoadProjectFromPackage(PackageHandling.ScanPackage(pack), pack);
                Assert.NotNull(loaded);
                Assert.Equal(new[] { "Q1", "V1", "F1" }, loaded.Entries.Select(e => e.Name));
                Assert.Equal(EntryTypes.Filter, loaded.Entries[2].EntryType);
            }
        }

        [Fact]
        public void CloneForDataLeavesHiddenEntriesOutOnlyWhenAsked()
        {
            ProjectDistinct pd = new ProjectDistinct { Pdp = ModelTests.SmallQuestionnaire(out QuestionEntry q, out _, out _) };
            // Q1's group is "Secret" and the hidden group is "SECRET", so the expected drop of Q1
            // requires group names to match regardless of case.
            q.EntryGroupCollection = new EntryGroupCollection { new EntryGroup("Secret") };
            pd.Pdp.egc.Add(new EntryGroup("SECRET") { HideGroup = true });

            // With true, entries in hidden groups are left out of the copy; with false, all three
            // stay.
            ProjectDistinct shown = pd.CloneForData(true);
            ProjectDistinct all = pd.CloneForData(false);
            Assert.Equal(new[] { "V1", "F1" }, shown.Pdp.Entries.Select(e => e.Name));
            Assert.Equal(3, all.Pdp.Entries.Count);
            // Neither clone changes the original project.
            Assert.Equal(3, pd.Pdp.Entries.Count);
            // The clone holds copies of the entries, not the same objects.
            Assert.NotSame(q, all.Pdp.Entries[0]);
            Assert.NotSame(pd.Pdp, shown.Pdp);
        }

        [Fact]
        public void StoredFtpTextsUnscrambleBack()
        {
            string stored = Scramble.ScrambleText("ftp://host/päth");
            Assert.NotEqual("ftp://host/päth", stored);
            Assert.Equal("ftp://host/päth", Scramble.UnscrambleText(stored));
            // Text that ScrambleText did not produce unscrambles to an empty string, not to
            // itself.
            Assert.Equal("", Scramble.UnscrambleText("not scrambled!"));
        }
    }
}
