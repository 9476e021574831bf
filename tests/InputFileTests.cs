/*
 * Writes an input file with InputPackage and reads its package parts back one step at a time,
 * checking the entries, the options and the encrypted check part. A second test writes two records
 * through InputRecordFile, then reads them back both as a CSV and through the side index file. Xml
 * and Part let the tests compare objects by their XmlSerializer text and pull a typed part out of
 * a scanned package.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Input files: what Input › Create writes, read back the way Input › Use reads it.
    /// </summary>
    public class InputFileTests
    {
        /// <summary>
        /// Types here have no equality of their own, so two objects are compared by the XML text
        /// they serialize to.
        /// </summary>
        private static string Xml<T>(T value)
        {
            StringWriter sw = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(sw, value);
            return sw.ToString();
        }

        /// <summary>
        /// Looks up the part of the given file type in the scanned list and deserializes its stream
        /// as T; the stream is disposed once read.
        /// </summary>
        private static T Part<T>(List<PackagePartInfo> ppiList, PackageFileType pft)
        {
            using (Stream s = ppiList[PackagePortable.WhichPackagePartIs(ppiList, pft)].Pp.GetStream())
                return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }

        [Fact]
        public void InputFileReadsBackToTheSameProjectAndOptions()
        {
            ProjectDetailsPortable pdp = ModelTests.SmallQuestionnaire(out _, out _, out _);
            InputFileOptions ifo = new InputFileOptions(DataInputType.Paper) { SerialLow = 5, SerialHigh = 999, strTitle = "Survey" };
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qpsmrinp");
            InputPackage.WriteQPSMRinp(file, pdp, ifo);

            // ReadQPSMRinp and LoadInputFromPackage name WPF's MessageBox, which Mono lacks: their steps
            using (Package zipPack = Package.Open(file, FileMode.Open, FileAccess.Read))
            {
                List<PackagePartInfo> ppiList = PackageHandling.ScanPackage(zipPack);
                ProjectDetailsPortable loaded = PackagePortable.LoadProjectFromPackage(ppiList, zipPack);
                loaded.SetTempValues();
                // Entries are compared only by name, text and answer type, joined into one string
                // per entry.
                Assert.Equal(pdp.Entries.Select(e => e.NameAndText + e.AnswerType), loaded.Entries.Select(e => e.NameAndText + e.AnswerType));
                Assert.Equal(Xml(ifo), Xml(Part<InputFileOptions>(ppiList, PackageFileType.InputFileOptions)));

                // The key and IV are rebuilt from GetInputInfo's output and the header's stored
                // key, with positions from InputFileWhich and from key bytes taken modulo those
                // values.
                InputGeneral.GetInputInfo(loaded, out byte[] bSlightlyScrambledKey, out byte[] bScrambledIV);
                byte[] bKey = (byte[])Part<InputFileDefinition>(ppiList, PackageFileType.InputFileHeader).Key.Clone();
                int[] which = loaded.InputFileWhich;
                int n1 = bKey[which[0]] % which[1];
                // For example, with n1 = 0, i runs 2, 8, 14 and so on, so bKey[1], bKey[7],
                // bKey[13] take bSlightlyScrambledKey[3], [9], [15].
                for (int i = n1 + 2; i < bKey.Length - 3; i += 6)
                    bKey[i - 1] = bSlightlyScrambledKey[i + 1];
                // n1 is worked out again from the already patched bKey, so these steps must run in
                // this order.
                n1 = bKey[which[2]] % which[5];
                byte b = bScrambledIV[n1 + 1];
                bScrambledIV[n1 + 1] = bScrambledIV[n1 + 3];
                bScrambledIV[n1 + 3] = b;
                n1 = bKey[which[4]] % which[3];
                bScrambledIV[n1 + 2] = bSlightlyScrambledKey[n1 + 14];
                // If any byte of the rebuilt key or IV is wrong, the check part cannot be
                // decrypted and deserialized, and the test throws.
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider { KeySize = EntryConstants.KeySizePackage, BlockSize = EntryConstants.BlockSizePackage, Key = bKey, IV = bScrambledIV };
                using (Stream s = ppiList[PackagePortable.WhichPackagePartIs(ppiList, PackageFileType.InputFileCheck)].Pp.GetStream())
                {
                    InputFileCheck ifc = (InputFileCheck)new XmlSerializer(typeof(InputFileCheck)).Deserialize(new CryptoStream(s, aes.CreateDecryptor(), CryptoStreamMode.Read));
                    // The questionnaire has three entries, and the check part records 3.
                    Assert.Equal(3, ifc.EntryLength);
                }
            }
        }

        [Fact]
        public void RecordsEnteredReadBackWithTheirIndex()
        {
            // the data entry window's record writing, as it passes the records entered
            ProjectDetailsPortable pdp = ModelTests.SmallQuestionnaire(out _, out _, out _);
            DataRecordBlock drb = new DataRecordBlock(pdp);
            // MakeDataSet builds the table whose rows MakeDataRow creates below.
            drb.MakeDataSet();
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            InputRecordFile irf = new InputRecordFile(drb, file, true);
            for (long serial = 7; serial <= 8; serial++)
            {
                // The serial is put in column 1, which the read-back later compares as r[1].
                DataRow dr = drb.MakeDataRow(new object[] { 0, serial, 0, 0 }, null);
                // The first data column holds serial - 6, so serials 7 and 8 store 1 and 2.
                dr[drb.ColumnsInData[0]] = InputRecordFile.ToData(typeof(int), (int)serial - 6);
                irf.AddRecord(dr);
            }
            // Close ends both the CSV and its "_index" file, which are read below.
            irf.Close();

            DataRecordBlock back = new DataRecordBlock(pdp);
            back.MakeDataSet();
            back.sfd = new SpreadFileDetails(false) { StrFullFileName = file };
            Assert.True(VeldaTro.Britenix.Program.SpreadDataTools.ReadSpreadData(pdp, back.sfd));
            back.CSVCheckColumns(false);
            back.CSVGetData();
            // Both rows are flattened into one sequence, serial (long) then value (int): 7L, 1,
            // 8L, 2.
            Assert.Equal(new object[] { 7L, 1, 8L, 2 }, back.DataTable.Rows.Cast<DataRow>().SelectMany(r => new[] { r[1], r[drb.ColumnsInData[0]] }));

            byte[] data = File.ReadAllBytes(file);
            byte[] index = File.ReadAllBytes(file + "_index");
            StructDataIndexFront sdif = new StructDataIndexFront();
            // The index opens with a front block whose Slots counts the records; a fixed-size slot
            // per record follows it.
            sdif.FromBytesInfo(index);
            Assert.Equal(2, sdif.Slots);
            StructDataIndexSlot sdis = new StructDataIndexSlot();
            // Skipping the front and one slot lands on the second slot, the record with serial 8.
            sdis.FromBytesInfo(index.Skip(StructDataIndexFront.FrontSizeAll + StructDataIndexSlot.SlotSizeAll).ToArray());
            Assert.Equal(8, sdis.SerialNumber);
            // The slot's address and length cut that record's line out of the CSV bytes; Trim
            // removes the line ending.
            Assert.Equal("8,2", System.Text.Encoding.UTF8.GetString(data, (int)sdis.AddressInData, sdis.ByteLength).Trim());
        }
    }
}
