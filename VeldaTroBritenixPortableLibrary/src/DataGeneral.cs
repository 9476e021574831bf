using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// General data file helpers.
    /// </summary>
    public static class DataGeneral
    {
        /// <summary>
        /// The kind of data file from its extension; subType is the extension itself when known.
        /// </summary>
        public static DataFileType GetFileTypeFromName(string FileName, out DataReadFileSubType subType)
        {
            string ext = Path.GetExtension(FileName ?? string.Empty).TrimStart('.');
            if (!Enum.TryParse(ext, true, out subType) || int.TryParse(ext, out _))
                subType = DataReadFileSubType.Unknown;
            switch (subType)
            {
                case DataReadFileSubType.asc:
                case DataReadFileSubType.uni:
                case DataReadFileSubType.cba:
                case DataReadFileSubType.cbe:
                case DataReadFileSubType.csi:
                    return DataFileType.RawData;
                case DataReadFileSubType.csv:
                case DataReadFileSubType.txt:
                    return DataFileType.CSV;
                case DataReadFileSubType.xls:
                case DataReadFileSubType.xlsx:
                case DataReadFileSubType.xlsm:
                    return DataFileType.Spreadsheet;
                case DataReadFileSubType.xml:
                case DataReadFileSubType.qrf:
                case DataReadFileSubType.qrfx:
                    return DataFileType.Reflect;
            }
            return DataFileType.Unknown;
        }

        /// <summary>
        /// The checks made on data by default; unallocated responses count as invalid when the
        /// project rejects them.
        /// </summary>
        public static DataEditChecks DataEditChecksNormal(bool RejectUnallocated)
        {
            DataEditChecks dec = DataEditChecks.ResponseOutOfRange | DataEditChecks.ResponseInvalid
                | DataEditChecks.ResponseSingleOnly | DataEditChecks.ValueOutOfRange;
            if (RejectUnallocated)
                dec |= DataEditChecks.ResponseUnallocatedAsInvalid;
            return dec;
        }
    }
}
