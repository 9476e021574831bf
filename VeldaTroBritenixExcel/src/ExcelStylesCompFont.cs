/*
 * Describes a font by point size, bold, italic, underline and an ARGB colour string, and gives the
 * value equality that ExcelStyles uses to add each distinct font to the stylesheet once. The
 * colour string is never left null by the constructors because the hash code calls a method on it.
 */
using System;
using System.Collections.Generic;

using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Library
{
public class ExcelCellFontStyle
{
public int FontPointSize { get; set; }
public bool FontIsBold { get; set; }
public bool FontIsItalic { get; set; }
public bool FontIsUnderline { get; set; }
public string StrFontColourARGB { get; set; }

/// <summary>
/// Size 10 with the default colour string; all three style flags start false.
/// </summary>
public ExcelCellFontStyle()
{
    FontPointSize = 10;
    StrFontColourARGB = "00000000";
}

/// <summary>
/// Underline stays false with this constructor.
/// </summary>
public ExcelCellFontStyle(Int32 FontPointSizeNew, string strFontColourARGBNew, Boolean FontIsBoldNew, Boolean FontIsItalicNew)
{
    FontPointSize = FontPointSizeNew;
    FontIsBold = FontIsBoldNew;
    FontIsItalic = FontIsItalicNew;
    StrFontColourARGB = strFontColourARGBNew;

    // A null colour is replaced with the same default as the parameterless constructor, so
    // GetHashCode can call a method on it without a null reference.
    if (StrFontColourARGB == null)
        StrFontColourARGB = "00000000";
}

public ExcelCellFontStyle(Int32 FontPointSizeNew, string strFontColourARGBNew, 
    Boolean FontIsBoldNew, Boolean FontIsItalicNew, Boolean FontIsUnderlineNew)
{
    FontPointSize = FontPointSizeNew;
    FontIsBold = FontIsBoldNew;
    FontIsItalic = FontIsItalicNew;
    FontIsUnderline = FontIsUnderlineNew;
    StrFontColourARGB = strFontColourARGBNew;

    if (StrFontColourARGB == null)
        StrFontColourARGB = "00000000";
}

}

public class ExcelCellFontStyleEqualityComparer : System.Collections.Generic.IEqualityComparer<ExcelCellFontStyle>
{
public bool Equals(ExcelCellFontStyle tcfs1, ExcelCellFontStyle tcfs2)
{
    // The colour strings are compared with String.Compare, which is culture-sensitive, and every
    // other field must match exactly.
    if (tcfs1.FontPointSize == tcfs2.FontPointSize
     && tcfs1.FontIsBold == tcfs2.FontIsBold
     && tcfs1.FontIsItalic == tcfs2.FontIsItalic
     && tcfs1.FontIsUnderline == tcfs2.FontIsUnderline
     && String.Compare(tcfs1.StrFontColourARGB, tcfs2.StrFontColourARGB) == 0)
     return true;
    else return false;
}
    
public int GetHashCode(ExcelCellFontStyle tcfs)
{
    // Each flag selects one of two constants, so a change in any flag changes the XOR. Example:
    // size 10 with no flags set gives 10 ^ 64 ^ 256 ^ 1024 = 1354, then XORed with the colour's
    // hash.
    int val = 64;
    if (tcfs.FontIsBold == true)
        val = 128;

    int vali = 256;
    if (tcfs.FontIsItalic == true)
        vali = 512;

    int valu = 1024;
    if (tcfs.FontIsUnderline == true)
         valu = 2014;

    return (tcfs.FontPointSize ^ val ^ vali ^  valu
       ^ tcfs.StrFontColourARGB.GetHashCode());
}

}
}
