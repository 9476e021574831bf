/*
 * Writes an OPC package (System.IO.Packaging, a zip file) holding the project, the input file
 * options and a header as plain XML parts, then a check part whose XML is AES-encrypted, then one
 * octet part per distinct picture file name. The header carries a fresh random key. The check
 * part's cipher is built from that key and from key material taken from the project, so only the
 * header together with the same project gives back that cipher. The check part repeats the
 * header's date, user and project name, and adds the entry count and three project names.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Xml.Serialization;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Writes the input file (.qpsmrinp) that PackageHandling.ReadQPSMRinp reads: the project, the
    /// input file options, the header with its key, the encrypted check part and the pictures.
    /// </summary>
    public class InputPackage
    {
        /// <summary>
        /// Writes the input file; an error is thrown to the caller, who shows it.
        /// </summary>
        public static void WriteQPSMRinp(string strFileName, ProjectDetailsPortable pdp, InputFileOptions ifo)
        {
            // Key length in bytes is KeySizePackage bits divided by 8; GetNonZeroBytes fills it
            // with random bytes, none of them zero.
            byte[] bRandomKey = new byte[EntryConstants.KeySizePackage / 8];
            new RNGCryptoServiceProvider().GetNonZeroBytes(bRandomKey);
            InputFileDefinition ifd = new InputFileDefinition()
            {
                Version = "QPSMR Input V1",
                ProjectName = pdp.ProjectName,
                UserCreated = Environment.UserName,
                DateCreated = DateTime.Now,
                Key = bRandomKey,
            };
            // Values are copied from the header object, so both parts hold the same DateCreated.
            InputFileCheck ifc = new InputFileCheck()
            {
                DateCreated = ifd.DateCreated,
                ProjectName = ifd.ProjectName,
                UserCreated = ifd.UserCreated,
                EntryLength = pdp.Entries.Count,
            };
            PackagePortable.GetProjectNames(pdp, out string strName1, out string strName2, out string strName3);
            ifc.Name1 = strName1;
            ifc.Name2 = strName2;
            ifc.Name3 = strName3;

            // FileMode.Create replaces any existing file of that name.
            using (Package zipPack = Package.Open(strFileName, FileMode.Create))
            {
                // Each using closes its part's stream before the next part is created.
                using (Stream s = AddPart(zipPack, "ProjectMain.xml"))
                    new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes()).Serialize(s, pdp);
                using (Stream s = AddPart(zipPack, "InputFileOptions.xml"))
                    new XmlSerializer(typeof(InputFileOptions)).Serialize(s, ifo);
                using (Stream s = AddPart(zipPack, "InputFileHeader.xml"))
                    new XmlSerializer(typeof(InputFileDefinition)).Serialize(s, ifd);
                using (Stream s = AddPart(zipPack, "InputFileCheck.xml"))
                using (CryptoStream cs = new CryptoStream(s, CheckProvider(pdp, ifd.Key).CreateEncryptor(), CryptoStreamMode.Write))
                    new XmlSerializer(typeof(InputFileCheck)).Serialize(cs, ifc);
                // pictures go in under their file name, which is how the input window finds them
                foreach (Entry e in pdp.Entries)
                {
                    // Only QuestionEntry items carry a picture; other entries, blank paths and
                    // files not on disk are skipped without notice.
                    string strPicture = (e as QuestionEntry)?.strPictureFullPath;
                    if (string.IsNullOrWhiteSpace(strPicture) || !File.Exists(strPicture))
                        continue;
                    Uri uriPart = PackUriHelper.CreatePartUri(new Uri(Path.GetFileName(strPicture), UriKind.Relative));
                    // Pictures from different folders with the same file name share one part: the
                    // first one written is kept and the rest are skipped.
                    if (zipPack.PartExists(uriPart))
                        continue;
                    using (Stream s = zipPack.CreatePart(uriPart, System.Net.Mime.MediaTypeNames.Application.Octet).GetStream())
                    using (FileStream fs = File.OpenRead(strPicture))
                        fs.CopyTo(s);
                }
            }
        }

        private static Stream AddPart(Package zipPack, string strName)
        {
            return zipPack.CreatePart(PackUriHelper.CreatePartUri(new Uri(strName, UriKind.Relative)), System.Net.Mime.MediaTypeNames.Text.Xml).GetStream();
        }

        /// <summary>
        /// The cipher of the check part, made from the header key and the project's input keys the
        /// way PackageHandling.LoadInputFromPackage makes it.
        /// </summary>
        private static AesCryptoServiceProvider CheckProvider(ProjectDetailsPortable pdp, byte[] bHeaderKey)
        {
            // Both arrays come from GetInputInfo and are indexed below without length checks, so
            // they must reach every index used.
            InputGeneral.GetInputInfo(pdp, out byte[] bSlightlyScrambledKey, out byte[] bScrambledIV);
            // Works on a copy, so ifd.Key keeps the value already written to the header part.
            byte[] bKey = (byte[])bHeaderKey.Clone();
            // InputFileWhich supplies index and divisor pairs and needs at least six items; a zero
            // divisor throws. Example: a key byte of 200 and a divisor of 7 give n1 = 4, so i
            // starts at 6 and key bytes 5, 11, 17 and so on are taken from scrambled-key bytes 7,
            // 13, 19 and so on, while i stays below Length - 3.
            int n1 = bKey[pdp.InputFileWhich[0]] % pdp.InputFileWhich[1];
            for (int i = n1 + 2; i < bKey.Length - 3; i += 6)
            {
                bKey[i - 1] = bSlightlyScrambledKey[i + 1];
            }
            // Swaps the IV bytes at n1 + 1 and n1 + 3.
            n1 = bKey[pdp.InputFileWhich[2]] % pdp.InputFileWhich[5];
            byte b = bScrambledIV[n1 + 1];
            bScrambledIV[n1 + 1] = bScrambledIV[n1 + 3];
            bScrambledIV[n1 + 3] = b;
            n1 = bKey[pdp.InputFileWhich[4]] % pdp.InputFileWhich[3];
            // The IV byte at n1 + 2 is taken from the scrambled key at n1 + 14.
            bScrambledIV[n1 + 2] = bSlightlyScrambledKey[n1 + 14];
            // Key and IV must match KeySize and BlockSize, which the initializer sets first, or
            // the setters throw.
            return new AesCryptoServiceProvider()
            {
                KeySize = EntryConstants.KeySizePackage,
                BlockSize = EntryConstants.BlockSizePackage,
                Key = bKey,
                IV = bScrambledIV,
            };
        }
    }
}
