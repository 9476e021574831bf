/*
 * Opens a package file read-only, sorts its parts by name and extension, and loads the project,
 * the plain input header, the AES-encrypted check part and the input options from it. ReadQPSMRinp
 * drives the full path: ScanPackage builds the part list, PackagePortable.LoadProjectFromPackage
 * reads the project, and LoadInputFromPackage reads the header, builds the key and IV, decrypts
 * the check part and finally calls LoadInputOptionsFromPackage. ScanPackage also decodes pictures
 * into Bitmaps and copies media parts to temp files. These are kept in the returned list and
 * looked up by part name through GetVideoFileName and GetBitmapFileName until
 * DeletePackageTempFiles releases them. Failures are reported in message boxes and as a false
 * result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Windows;
using System.Xml.Serialization;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public class PackageHandling
    {
        /// <summary>
        /// All out values are nulled first, and true comes back only when project, header, check
        /// and options all loaded. ppiList is set right after scanning, so it can be non-null even
        /// when false is returned. Exceptions from opening, scanning or parsing are caught, shown
        /// and turned into false.
        /// </summary>
        public static bool ReadQPSMRinp(string sProjectToOpen,
                    out ProjectDetailsPortable Pdp,  out List<PackagePartInfo> ppiList,
                    out InputFileDefinition ifd, out InputFileCheck ifc, out InputFileOptions ifo)
        {
            Pdp = null;
            ppiList = null;
            ifd = null;
            ifc = null;
            ifo = null;
            bool bRet = false;
            Package zipPack = null;
            try
            {
                ProjectDetailsPortable pdpLoaded = null;
                // FileMode.Open throws when the file does not exist; the catch below reports that.
                zipPack = Package.Open(sProjectToOpen, FileMode.Open, FileAccess.Read);
                ppiList = ScanPackage(zipPack);
                pdpLoaded = PackagePortable.LoadProjectFromPackage(ppiList, zipPack);
                if (pdpLoaded == null)
                {
                    return false;
                }
                Pdp = pdpLoaded;
                // The project is prepared and marked data-entry-only before the input parts are
                // read, because LoadInputFromPackage takes its InputFileWhich values from this
                // same object.
                Pdp.SetTempValues();
                Pdp.DataEntryOnly = true;
                if (!(LoadInputFromPackage(ppiList, Pdp, out ifd, out ifc, out ifo)))
                {
                    zipPack.Close();
                    return false;
                }
                Pdp.ifo = ifo;
                Pdp.ftiu = FileTypeInUse.DataEntryFile;
                bRet = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reached after success and after a caught exception, so the package is closed on both
            // paths.
            if (zipPack != null)
            { zipPack.Close(); }
            return bRet;
        }
        /// <summary>
        /// Reads only the options part, with no project load and no decryption. ifo is null
        /// whenever false is returned, whether the part is missing or an exception was caught.
        /// </summary>
        public static bool ReadQPSMRinpOptions(string sProjectToOpen, out InputFileOptions ifo)
        {
            ifo = null;
            bool bRet = false;
            Package zipPack = null;
            try
            {
                zipPack = Package.Open(sProjectToOpen, FileMode.Open, FileAccess.Read);
                List<PackagePartInfo> ppiList = ScanPackage(zipPack);
                if (!(LoadInputOptionsFromPackage(ppiList, out ifo)))
                {
                    zipPack.Close();
                    return false;
                }
                bRet = true;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            if (zipPack != null)
            { zipPack.Close(); }
            return bRet;
        }
        /// <summary>
        /// Works in a fixed order: the plain XML header gives ifd, whose Key is needed to build the
        /// AES key for the check part, and the options come last. A missing header or check part
        /// shows a message and returns false. Parse and decryption exceptions are not caught here
        /// and reach the caller; ReadQPSMRinp catches them.
        /// </summary>
        public static bool LoadInputFromPackage(List<PackagePartInfo> ppiList, ProjectDetailsPortable pdpLoaded,
                        out InputFileDefinition ifd, out InputFileCheck ifc, out InputFileOptions ifo)
        {
            ifd = null;
            ifc = null;
            ifo = null;
            int i;
            byte b;
            int n1;
            byte[] bSlightlyScrambledKey;
            byte[] bScrambledIV;
            //
            // Input
            //
            InputGeneral.GetInputInfo(pdpLoaded, out bSlightlyScrambledKey, out bScrambledIV);
            n1 = PackagePortable.WhichPackagePartIs(ppiList, PackageFileType.InputFileHeader);
            if(n1 >= 0)
            { 
                Stream Stream1 = ppiList[n1].Pp.GetStream();
                XmlSerializer deser1 = new XmlSerializer(typeof(InputFileDefinition));
                StreamReader srIn = new StreamReader(Stream1);
                ifd = (InputFileDefinition)deser1.Deserialize(srIn);
                srIn.Close();
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Missing_Part + "InputFileHeader", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            //
            // Key
            //
            byte[] bKey = (byte[])ifd.Key.Clone();
            int bKeyLength = bKey.Length;
            // The start offset is a byte of bKey reduced modulo an InputFileWhich entry, so
            // InputFileWhich needs at least six entries with [1], [3] and [5] nonzero. The loop
            // then replaces every sixth byte. Example with a 32-byte key and n1 = 0: i runs 2, 8,
            // 14, 20, 26, so bKey[1], [7], [13], [19] and [25] take bSlightlyScrambledKey[3], [9],
            // [15], [21] and [27].
            n1 = bKey[pdpLoaded.InputFileWhich[0]] % pdpLoaded.InputFileWhich[1];
            for (i = n1 + 2; i < bKeyLength - 3; i += 6)
            {
                bKey[i - 1] = bSlightlyScrambledKey[i + 1];
            }
            // bKey is read after the loop, so this offset depends on the replaced bytes; moving
            // these lines above the loop would give a different IV. Here IV bytes n1+1 and n1+3
            // trade places.
            n1 = bKey[pdpLoaded.InputFileWhich[2]] % pdpLoaded.InputFileWhich[5];
            b = bScrambledIV[n1 + 1];
            bScrambledIV[n1 + 1] = bScrambledIV[n1 + 3];
            bScrambledIV[n1 + 3] = b;
            // One more IV byte, at n1+2, is taken from the key array at n1+14, so both arrays must
            // be long enough for every offset the modulo can produce.
            n1 = bKey[pdpLoaded.InputFileWhich[4]] % pdpLoaded.InputFileWhich[3];
            bScrambledIV[n1 + 2] = bSlightlyScrambledKey[n1 + 14];
            // Sizes come from EntryConstants; the Key and IV lengths must match them, or the
            // setters throw.
            AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider()
            {
                KeySize = EntryConstants.KeySizePackage,
                BlockSize = EntryConstants.BlockSizePackage,
                Key = bKey,
                IV = bScrambledIV,
            };
            n1 = PackagePortable.WhichPackagePartIs(ppiList, PackageFileType.InputFileCheck);
            if (n1 >= 0)
            {
                Stream Stream1 = ppiList[n1].Pp.GetStream();
                // Decrypts as the serializer reads. A wrong key or IV makes this throw, and the
                // exception goes to the caller.
                CryptoStream cs1 = new CryptoStream(Stream1, aesProvider.CreateDecryptor(), CryptoStreamMode.Read);
                XmlSerializer deser1 = new XmlSerializer(typeof(InputFileCheck));
                ifc = (InputFileCheck)deser1.Deserialize(cs1);
                Stream1.Close();
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Missing_Part + "InputFileCheck", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            //
            // Options
            //
            if (!(LoadInputOptionsFromPackage(ppiList, out ifo)))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the options as plain XML. A Diwt of None is turned into BothPublicPrivateData, so
        /// callers never get None from here.
        /// </summary>
        private static bool LoadInputOptionsFromPackage(List<PackagePartInfo> ppiList, out InputFileOptions ifo)
        {
            ifo = null;
            int n1 = PackagePortable.WhichPackagePartIs(ppiList, PackageFileType.InputFileOptions);
            if (n1 >= 0)
            {
                Stream Stream1 = ppiList[n1].Pp.GetStream();
                XmlSerializer deser1 = new XmlSerializer(typeof(InputFileOptions));
                StreamReader srIn = new StreamReader(Stream1);
                ifo = (InputFileOptions)deser1.Deserialize(srIn);
                srIn.Close();
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Missing_Part + "InputFileOptions", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (ifo.Diwt == DataInputWhereTo.None)
            { ifo.Diwt = DataInputWhereTo.BothPublicPrivateData;  }
            return true;
        }
        /// <summary>
        /// Each part is typed by its unescaped file name: four fixed names match exactly and
        /// case-sensitively. Otherwise the extension is checked against the picture, video and
        /// music lists. Parts that match nothing keep the default PftType but are still added.
        /// Example: a part at "/Pics/My%20Cat.png" becomes "My Cat.png" and is decoded if its
        /// extension is in the picture list.
        /// </summary>
        public static List<PackagePartInfo> ScanPackage(Package zipPack)
        {
            List<PackagePartInfo> ppiList = new List<PackagePartInfo>();
            foreach (PackagePart part in zipPack.GetParts())
            {
                PackagePartInfo ppiNew = new PackagePartInfo();
                ppiNew.Pp = part;
                // Only the file name is kept, so parts with the same name in different folders
                // can't be told apart, and the lookups below return the first match.
                string sTemp = Path.GetFileName(part.Uri.ToString());
                ppiNew.StrName = Uri.UnescapeDataString(sTemp);
                if (ppiNew.StrName == "ProjectMain.xml")
                { ppiNew.PftType = PackageFileType.ProjectMain; }
                else if (ppiNew.StrName == "InputFileOptions.xml")
                { ppiNew.PftType = PackageFileType.InputFileOptions; }
                else if (ppiNew.StrName == "InputFileHeader.xml")
                { ppiNew.PftType = PackageFileType.InputFileHeader; }
                else if (ppiNew.StrName == "InputFileCheck.xml")
                { ppiNew.PftType = PackageFileType.InputFileCheck; }
                else
                {
                    string strExt = Path.GetExtension(ppiNew.StrName);
                    if (EntryConstants.PictureFileTypes.Contains(strExt))
                    {
                        ppiNew.PftType = PackageFileType.PictureFile;
                        Stream Stream1 = part.GetStream();
                        // The Bitmap stays in the list entry; DeletePackageTempFiles disposes it.
                        ppiNew.BitmapImage = (Bitmap)System.Drawing.Image.FromStream(Stream1);
                    }
                    else if (EntryConstants.VideoFileTypes.Contains(strExt) || EntryConstants.MusicFileTypes.Contains(strExt))
                    {
                        ppiNew.PftType = PackageFileType.MediaFile;
                        // The GUID gives each copy a unique name in the temp folder, and the
                        // part's own extension is kept.
                        string strNewFile = Path.GetTempPath() + Guid.NewGuid().ToString() + Path.GetExtension(ppiNew.StrName);
                        Stream Stream1 = part.GetStream();
                        using (FileStream fileStream = File.OpenWrite(strNewFile))
                        {
                            Stream1.CopyTo(fileStream);
                        }
                        ppiNew.StrTempName = strNewFile;
                    }
                }
                ppiList.Add(ppiNew);
            }
            return ppiList;
        }
        /// <summary>
        /// Releases what ScanPackage created and nulls the fields, so a second call finds nothing
        /// more to release. A null list is ignored. An exception is shown and ends the loop, so
        /// later entries are left as they are.
        /// </summary>
        public static void DeletePackageTempFiles(List<PackagePartInfo> ppiList)
        {
            try
            {
                if (ppiList != null)
                {
                    foreach (PackagePartInfo ppi in ppiList)
                    {
                        //
                        // Pictures
                        //
                        if (ppi.PftType == PackageFileType.PictureFile)
                        {
                            if (ppi.BitmapImage != null)
                            {
                                ppi.BitmapImage.Dispose();
                                ppi.BitmapImage = null;
                            }
                        }
                        else if (ppi.PftType == PackageFileType.MediaFile)
                        {
                            if (!(string.IsNullOrWhiteSpace(ppi.StrTempName)))
                            {
                                File.Delete(ppi.StrTempName);
                                ppi.StrTempName = null;
                            }
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Finds a media part, video or music, whose unescaped name equals the given name exactly
        /// and returns its temp path. Returns null when nothing matches, when the list is null or
        /// empty, or after DeletePackageTempFiles has cleared the path.
        /// </summary>
        public static string GetVideoFileName(List<PackagePartInfo> ppiList, string strOriginalFileName)
        {
            string strRet = null;

            if (ppiList != null && ppiList.Count > 0)
            {
                foreach (PackagePartInfo ppInfo in ppiList)
                {
                    if (ppInfo.PftType == PackageFileType.MediaFile && ppInfo.StrName == strOriginalFileName)
                    {
                        strRet = ppInfo.StrTempName;
                        break;
                    }
                }
            }
            return strRet;
        }
        /// <summary>
        /// Returns the same Bitmap object that is held in the list, not a copy.
        /// DeletePackageTempFiles disposes it, and after that this returns null.
        /// </summary>
        public static Bitmap GetBitmapFileName(List<PackagePartInfo> ppiList, string strOriginalFileName)
        {
            Bitmap bmRet = null;

            if (ppiList != null && ppiList.Count > 0)
            {
                foreach (PackagePartInfo ppInfo in ppiList)
                {
                    if (ppInfo.PftType == PackageFileType.PictureFile && ppInfo.StrName == strOriginalFileName)
                    {
                        bmRet = ppInfo.BitmapImage; ;
                        break;
                    }
                }
            }
            return bmRet;
        }
    }
}
