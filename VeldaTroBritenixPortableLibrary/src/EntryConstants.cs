using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Fixed values shared by the parts: version, names, formats and the tables of the checks.
    /// </summary>
    public static class EntryConstants
    {
        /// <summary>
        /// The program version shown to the user.
        /// </summary>
        public const string ProgramVersionFull = "2.0.0.0";

        /// <summary>
        /// The version written to and compared with the "C V" line of a questionnaire definition.
        /// </summary>
        public const string ProgramVersionShort = "2.0";

        /// <summary>
        /// The name of the serial number column and variable.
        /// </summary>
        public const string SerialName = "Serial";

        /// <summary>
        /// Every data code a response can have; the first ten must be in any code order.
        /// </summary>
        public const string StrDataCodeOrderAll = "1234567890-&";

        /// <summary>
        /// The code order of a new project.
        /// </summary>
        public const string StrDataCodeOrderDefault = "1234567890-&";

        /// <summary>
        /// Format for showing a double to the user.
        /// </summary>
        public const string StrDoubleFormat = "0.######";

        /// <summary>
        /// The upper-case hex digits in value order.
        /// </summary>
        public const string StrHexUpChars = "0123456789ABCDEF";

        /// <summary>
        /// Year of the date part of a time-only answer.
        /// </summary>
        public const int MinimumYear = 1900;

        /// <summary>
        /// Size of the format array: the codes of FormatID are 1 to ZBD.
        /// </summary>
        public const int MaxFormats = (int)FormatID.ZBD + 1;

        /// <summary>
        /// AES key size in bits for packages.
        /// </summary>
        public const int KeySizePackage = 256;

        /// <summary>
        /// AES block size in bits for packages.
        /// </summary>
        public const int BlockSizePackage = 128;

        /// <summary>
        /// Characters that no entry, filter or table name may hold.
        /// </summary>
        public static readonly char[] IllegalCharsInNames = " \t,;:.()[]{}<>=+-*/\\\"'&|!?#@$%^~`".ToCharArray();

        /// <summary>
        /// Separators trimmed from the end of a CSV row.
        /// </summary>
        public static readonly char[] TrimEndOfCSVRow = { ',' };

        /// <summary>
        /// Extensions of the picture files of a package.
        /// </summary>
        public static readonly HashSet<string> PictureFileTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

        /// <summary>
        /// Extensions of the video files of a package.
        /// </summary>
        public static readonly HashSet<string> VideoFileTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".avi", ".mp4", ".mpg", ".mpeg", ".wmv", ".mov" };

        /// <summary>
        /// Extensions of the sound files of a package.
        /// </summary>
        public static readonly HashSet<string> MusicFileTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".mp3", ".wav", ".wma", ".mid" };

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2018 = "3B6085AACFF4193E6388ADD2F71C4166";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2019 = "466B90B5DAFF24496E93B8DD02274C71";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2020 = "51769BC0E50A2F54799EC3E80D32577C";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2021 = "5C81A6CBF0153A5F84A9CEF3183D6287";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey22 = "678CB1D6FB20456A8FB4D9FE23486D92";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2023 = "7297BCE1062B50759ABFE4092E53789D";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2024 = "7DA2C7EC11365B80A5CAEF14395E83A8";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2025 = "88ADD2F71C41668BB0D5FA1F44698EB3";

        /// <summary>
        /// Hex of 16 bytes from which the sample keys are made.
        /// </summary>
        public const string StrKey2026 = "93B8DD02274C7196BBE0052A4F7499BE";

        /// <summary>
        /// Sixteen rows of four positions (0 to 15, distinct in each row) for the CL check and
        /// the date rearrangement.
        /// </summary>
        public static readonly int[] CheckCL =
        {
            0, 3, 7, 12, 5, 8, 12, 1, 10, 13, 1, 6, 15, 2, 6, 11,
            4, 7, 11, 0, 9, 12, 0, 5, 14, 1, 5, 10, 3, 6, 10, 15,
            8, 11, 15, 4, 13, 0, 4, 9, 2, 5, 9, 14, 7, 10, 14, 3,
            12, 15, 3, 8, 1, 4, 8, 13, 6, 9, 13, 2, 11, 14, 2, 7
        };

        /// <summary>
        /// Sixteen rows of four positions (0 to 15, distinct in each row) for the date rearrangement.
        /// </summary>
        public static readonly int[] CheckYear =
        {
            1, 6, 10, 15, 4, 9, 13, 2, 7, 12, 0, 5, 10, 15, 3, 8,
            13, 2, 6, 11, 0, 5, 9, 14, 3, 8, 12, 1, 6, 11, 15, 4,
            9, 14, 2, 7, 12, 1, 5, 10, 15, 4, 8, 13, 2, 7, 11, 0,
            5, 10, 14, 3, 8, 13, 1, 6, 11, 0, 4, 9, 14, 3, 7, 12
        };

        /// <summary>
        /// AES initialisation vector (16 bytes) of Scramble.
        /// </summary>
        public static readonly byte[] CheckP1 =
        {
            41, 58, 75, 92, 109, 126, 143, 160, 177, 194, 211, 228, 245, 6, 23, 40
        };

        /// <summary>
        /// AES key (32 bytes) of Scramble.
        /// </summary>
        public static readonly byte[] CheckP2 =
        {
            113, 142, 171, 200, 229, 2, 31, 60, 89, 118, 147, 176, 205, 234, 7, 36,
            65, 94, 123, 152, 181, 210, 239, 12, 41, 70, 99, 128, 157, 186, 215, 244
        };
    }
}
