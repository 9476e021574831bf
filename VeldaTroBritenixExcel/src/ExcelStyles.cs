/*
 * Keeps per-instance caches that map style descriptions to the indices they received in an OpenXML
 * stylesheet, so each distinct font, fill, number format and cell format is added once and then
 * reused. Font, fill and format indices are fetched first through their own methods and placed in
 * an ExcelCellStyle, which AddOrGetOpenXMLStyle turns into a cell format. Alignment settings are
 * held separately: AddOrGetExtraStyle gives them a position in a local list, and that position
 * travels in ExcelCellStyle.ExtraIndex. The caches do not record which stylesheet was passed, so
 * the returned indices refer to the stylesheet used when each entry was first added.
 */
using System;
using System.Collections.Generic;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Library
{
public class ExcelStyles
{
/// <summary>
/// Comparers make the dictionaries below match styles by their field values rather than by object
/// reference, so two separately built but identical styles share one index.
/// </summary>
private readonly ExcelCellStyleEqualityComparer tcsEC;
private readonly ExcelCellFontStyleEqualityComparer tcfsEC;
private readonly ExcelCellExtraStyleEqualityComparer tcesEC;

private readonly Dictionary<ExcelCellStyle, int> cellStyles;     // Styles Already Retrieved Range Map
private readonly Dictionary<ExcelCellFontStyle, int> fontStyles;     // Styles Already Retrieved Range Map
private readonly Dictionary<ExcelCellExtraStyle, int> extraStyles;     // Styles Already Retrieved Range Map


private readonly Dictionary<string, int> fillStyles;     // Styles Already Retrieved Range Map
private readonly Dictionary<string, int> formatStyles;     // Styles Already Retrieved Range Map
/// <summary>
/// Holds each distinct alignment style at the position returned by AddOrGetExtraStyle;
/// ExcelCellStyle.ExtraIndex is read back as an index into this list.
/// </summary>
private readonly List<ExcelCellExtraStyle> extraStylesList;

public ExcelStyles()
{
tcsEC = new ExcelCellStyleEqualityComparer();
cellStyles = new Dictionary<ExcelCellStyle, int>(tcsEC);

tcfsEC = new ExcelCellFontStyleEqualityComparer();
fontStyles = new Dictionary<ExcelCellFontStyle, int>(tcfsEC);

tcesEC = new ExcelCellExtraStyleEqualityComparer();
extraStyles = new Dictionary<ExcelCellExtraStyle, int>(tcesEC);
extraStylesList = new List<ExcelCellExtraStyle>();

fillStyles = new Dictionary<string, int>();
formatStyles = new Dictionary<string, int>();
}

/// <summary>
/// Returns the cached cell format index for an equal style, or adds a new cell format from the
/// style's font, fill and format indices. Alignment is attached only when the format is first
/// created, so a later call with an equal style returns the existing format unchanged.
/// </summary>
public int AddOrGetOpenXMLStyle(Stylesheet xlStyleSheet, ExcelCellStyle tcs)
{
// Get Index of this Style

int idxExist = 0;

if (cellStyles.TryGetValue(tcs, out idxExist) == false)
{   // Add the Combination
    idxExist = OpenXMLHandling.AddCellFormat(xlStyleSheet,
        tcs.FontStyleIndex, tcs.FillColourIndex, tcs.FormatIndex);
    cellStyles.Add(tcs, idxExist);

    // The returned index is used as the position of the new format within CellFormats, which is
    // how its alignment is reached and set.
    CellFormat cf = (CellFormat)xlStyleSheet.CellFormats.ChildElements[idxExist];

    // An ExtraIndex of -1, the ExcelCellStyle default, means no alignment element is added; any
    // value of zero or more must come from AddOrGetExtraStyle.
    if (tcs.ExtraIndex >= 0)
    {   // Not Default Additional Formatting Required
        ExcelCellExtraStyle tces = extraStylesList[tcs.ExtraIndex];
        Alignment al = new Alignment()
        {
            WrapText = tces.WrapText, 
            Horizontal = new EnumValue<HorizontalAlignmentValues>() {Value = tces.HorizontalAV},
            Vertical = new EnumValue<VerticalAlignmentValues>() {Value = tces.VerticalAV}            
        };

        // Indent is set only when positive, so an indent of 0 leaves the attribute off the
        // alignment element.
        if (tces.Indent > 0)
            al.Indent = (uint)tces.Indent;

        cf.Alignment = al; 
    }

}   

return idxExist;
}

/// <summary>
/// Font equality covers size, bold, italic, underline and the colour string, so fonts differing in
/// any of these get separate stylesheet entries.
/// </summary>
public int AddOrGetFontStyle(Stylesheet xlStyleSheet, ExcelCellFontStyle tcfs)
{

    int idxExist = 0;
    

    if (fontStyles.TryGetValue(tcfs, out idxExist) == false)
    {   // Add the Combination
        HexBinaryValue xlFontColour = new HexBinaryValue(){Value = tcfs.StrFontColourARGB};
            
            idxExist = OpenXMLHandling.AddExcelFont(xlStyleSheet, 
                tcfs.FontPointSize, xlFontColour,   
                tcfs.FontIsBold, tcfs.FontIsItalic, tcfs.FontIsUnderline);
            
        fontStyles.Add(tcfs, idxExist);
    }


    return idxExist;
}

/// <summary>
/// Number formats are cached by their exact format string; strings that differ only in case or
/// spacing are added as separate formats.
/// </summary>
public int AddOrGetFormatStyle(Stylesheet xlStyleSheet, string strFormat)
{

int idxExist = 0;



if (formatStyles.TryGetValue(strFormat, out idxExist) == false)
{   // Add the Combination       

    idxExist = OpenXMLHandling.AddNumberFormat(xlStyleSheet, strFormat);                        
    formatStyles.Add(strFormat, idxExist);
}

return idxExist;

}

/// <summary>
/// Fills are cached by their exact colour string, which is also passed unchanged as the fill colour
/// value.
/// </summary>
public int AddOrGetFillStyle(Stylesheet xlStyleSheet, string strFillColour)
{

int idxExist = 0;



if (fillStyles.TryGetValue(strFillColour, out idxExist) == false)
{   // Add the Combination       
    HexBinaryValue xlFillColour = new HexBinaryValue() { Value = strFillColour };
               
    idxExist = OpenXMLHandling.AddExcelFill(xlStyleSheet, xlFillColour);                        
    fillStyles.Add(strFillColour, idxExist);
}

return idxExist;

}

/// <summary>
/// Touches no stylesheet; it only assigns list positions. For example, the first distinct style
/// gets 0, the next distinct one gets 1, and passing an equal copy of the first returns 0 again.
/// </summary>
public int AddOrGetExtraStyle(ExcelCellExtraStyle tces)
{
Int32 iExtra;

if (extraStyles.TryGetValue(tces, out iExtra) == false)
{
    extraStylesList.Add(tces);
    iExtra = extraStylesList.Count - 1;
    extraStyles.Add(tces, iExtra);
}

return iExtra;
}

}
}
