/*
 * Describes cell alignment (wrap, indent, horizontal and vertical placement) and lets equal
 * descriptions be matched by value. ExcelStyles stores each distinct one once and turns it into an
 * OpenXML Alignment element when a cell format that uses it is first created.
 */
using System;
using System.Collections.Generic;

using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Library
{
    public class ExcelCellExtraStyle
    {
        public bool WrapText { get; set; }
        public int Indent { get; set; }
        public HorizontalAlignmentValues HorizontalAV { get; set; }
        public VerticalAlignmentValues VerticalAV { get; set; }

        /// <summary>
        /// WrapText is left false, and vertical placement defaults to top rather than the enum's
        /// first value.
        /// </summary>
        public ExcelCellExtraStyle()
        {
            HorizontalAV = HorizontalAlignmentValues.General;
            VerticalAV = VerticalAlignmentValues.Top;
            Indent = 0;
        }

        /// <summary>
        /// Equivalent to the four-argument constructor with an indent of 0, which ExcelStyles
        /// treats as no indent.
        /// </summary>
        public ExcelCellExtraStyle(bool WrapTextIn, HorizontalAlignmentValues havIn, VerticalAlignmentValues vavIn)
        {
            WrapText = WrapTextIn;
            HorizontalAV = havIn;
            VerticalAV = vavIn;
            Indent = 0;
        }

        public ExcelCellExtraStyle(bool WrapTextIn, HorizontalAlignmentValues havIn, VerticalAlignmentValues vavIn, int IndentIn)
        {
            WrapText = WrapTextIn;
            HorizontalAV = havIn;
            VerticalAV = vavIn;
            Indent = IndentIn;
        }

   }

    public class ExcelCellExtraStyleEqualityComparer : 
        System.Collections.Generic.IEqualityComparer<ExcelCellExtraStyle>
    {
        public bool Equals(ExcelCellExtraStyle tces1, ExcelCellExtraStyle tces2)
        {
            // All four fields must match, so styles that differ only in indent or vertical
            // placement are stored as separate entries.
            if (tces1.WrapText == tces2.WrapText
             && tces1.Indent == tces2.Indent
             && tces1.HorizontalAV == tces2.HorizontalAV
             && tces1.VerticalAV == tces2.VerticalAV)
            return true;
        else return false;
        }
        public int GetHashCode(ExcelCellExtraStyle tces)
        {
            // Only fields that Equals compares go into this value, so styles that Equals treats as
            // the same always give the same hash.
            return (Convert.ToInt32(tces.WrapText) ^ (tces.Indent << 2) ^ ((int)tces.HorizontalAV << 6) ^ ((int)tces.HorizontalAV << 12)).GetHashCode();
        }
    }
}
