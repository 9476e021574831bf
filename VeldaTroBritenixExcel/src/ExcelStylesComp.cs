/*
 * Describes a cell format as four stylesheet-side indices and supplies the value-based equality
 * that lets ExcelStyles reuse an existing cell format for an identical combination.
 */
using System.Collections.Generic;

using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Library
{
    public class ExcelCellStyle
    {
        public int FontStyleIndex { get; set; }
        public int FillColourIndex { get; set; }
        public int FormatIndex { get; set; }
        public int ExtraIndex { get; set; }

        /// <summary>
        /// All four indices default to -1; an ExtraIndex of -1 makes ExcelStyles skip alignment.
        /// </summary>
        public ExcelCellStyle()
        {
            FontStyleIndex = -1;
            FillColourIndex = -1;
            FormatIndex = -1;
            ExtraIndex = -1;
            
        }

        public ExcelCellStyle(int FontStyleIndexNew, int FillColourIndexNew, int FormatIndexNew, int ExtraIndexNew)
        {
            FontStyleIndex = FontStyleIndexNew;
            FillColourIndex = FillColourIndexNew;
            FormatIndex = FormatIndexNew;
            ExtraIndex = ExtraIndexNew;
        }
    }

    public class ExcelCellStyleEqualityComparer : System.Collections.Generic.IEqualityComparer<ExcelCellStyle>
    {
        public bool Equals(ExcelCellStyle tcs1, ExcelCellStyle tcs2)
        {
            // Both arguments must be non-null, since their fields are read directly.
            if (tcs1.FontStyleIndex == tcs2.FontStyleIndex
             && tcs1.FillColourIndex == tcs2.FillColourIndex
             && tcs1.FormatIndex == tcs2.FormatIndex
             && tcs1.ExtraIndex == tcs2.ExtraIndex) return true;
            else return false;
        }
        public int GetHashCode(ExcelCellStyle tcs)
        {
            // Each index is shifted into its own range before the XOR. Example: font 1, fill 2,
            // format 3, extra 0 gives 1 ^ 512 ^ 196608 = 197121.
            return (tcs.FontStyleIndex ^ (tcs.FillColourIndex << 8) ^ (tcs.FormatIndex << 16) ^ (tcs.ExtraIndex << 24)).GetHashCode();


        }
    }
}
