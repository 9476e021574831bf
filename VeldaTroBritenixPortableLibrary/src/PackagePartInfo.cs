/*
 * Holds one package part together with its file-type tag, two name strings and an optional bitmap,
 * so that PackagePortable can find parts by their tag.
 */
using System.IO.Packaging;
using System.Drawing;

namespace VeldaTro.Britenix.Portable.Library
{
    public class PackagePartInfo
    {
        public PackagePart Pp
        {
            get;
            set;
        }
        public PackageFileType PftType
        {
            get;
            set;
        }
        public string StrName
        {
            get;
            set;
        }
        public string StrTempName
        {
            get;
            set;
        }
        public Bitmap BitmapImage
        {
            get;
            set;
        }
    }
}
