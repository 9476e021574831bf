/*
 * Makes a project key, sets the password and key identifier as the password window does, and
 * encrypts a one-row sample with them. The project is then saved and loaded back. The test checks
 * that the keys survive, that the password still gives the same string, and that the loaded
 * project decrypts the sample to its original values.
 */
using System.Data;
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// CATI › Get keys as it joins the library: the keys it gets are saved with the project and,
    /// read back, check the password and decrypt the sample encrypted with them.
    /// </summary>
    public class CatiInputLeftoverTests
    {
        [Fact]
        public void KeysGotAreSavedWithTheProjectAndDecryptItsSample()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // The first call makes a key and returns true. The second call, two lines on, returns
            // false and leaves the key as it was, so a key is made only once.
            Assert.True(HandleSample.MakeProjectKey(pdp));
            string strKey = pdp.StrProjectKey;
            // The key is stored as base64 of 16 bytes.
            Assert.Equal(16, HandleRandom.Base64ToBytes(strKey).Length);
            Assert.False(HandleSample.MakeProjectKey(pdp));
            Assert.Equal(strKey, pdp.StrProjectKey);
            // the password window's OK in set mode
            pdp.StrPasswordKey = HandleSample.GetPasswordString(pdp, "secret");
            pdp.StrKeyIdentifier = "Wave 1";

            DataTable dt = new DataTable();
            dt.Columns.Add("Serial", typeof(string));
            dt.Columns.Add("Telnum", typeof(string));
            dt.Rows.Add("1", "01315551234");
            SampleDataColumns sdc = new SampleDataColumns();
            // The column check fills sdc, which MakeEncryptedSample needs, so it must come first.
            Assert.True(HandleSample.SampleDataCheckColumns(pdp, new SpreadFileDetails(false) { DtInUse = dt }, sdc));
            DataTable enc = HandleSample.MakeEncryptedSample(pdp, new SpreadFileDetails(false) { DtInUse = dt }, sdc);

            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ProjectFileTests.Save(Path.Combine(dir, "keys.qdf"), pdp);
            ProjectDetailsPortable back = ProjectFileTests.Load(Path.Combine(dir, "keys.qdf"), new EntryLog()).Pdp;
            Assert.Equal(new[] { strKey, pdp.StrPasswordKey, "Wave 1" }, new[] { back.StrProjectKey, back.StrPasswordKey, back.StrKeyIdentifier });
            // A loaded project already holds its key, so no new one is made.
            Assert.False(HandleSample.MakeProjectKey(back));
            // The same password on the loaded project gives the stored string, which is what the
            // password check compares.
            Assert.Equal(back.StrPasswordKey, HandleSample.GetPasswordString(back, "secret"));

            SpreadFileDetails sfdEnc = new SpreadFileDetails(false) { DtInUse = enc };
            SampleDataColumns sdcEnc = new SampleDataColumns();
            Assert.True(HandleSample.SampleDataCheckColumns(back, sfdEnc, sdcEnc));
            // The phone number comes back as it was before encryption.
            Assert.Equal("01315551234", HandleSample.MakeDecryptedSample(back, sfdEnc, sdcEnc).Rows[0]["Telnum"]);
        }
    }
}
