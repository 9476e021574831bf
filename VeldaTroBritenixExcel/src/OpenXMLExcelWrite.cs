/*
 * Collects the border sides that each worksheet cell should carry, keyed by the cell's packed row
 * and column, merging sides when the same cell is marked more than once. Helper methods add left,
 * right, top and bottom edges for table rows and column ranges. AddAdjacentBorders copies onto a
 * cell any edge that a neighbouring cell already draws on their shared side. CellBorder holds one
 * cell's position and four side flags, orders cells by row and then column, and treats two cells
 * as equal when their positions match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
public class CellBorderCollection : Dictionary<Int64, CellBorder>
{
public Dictionary<string, Int32> BorderStyles {get;set;}
public Dictionary<string, Int32> BorderSets { get; set; }

public CellBorderCollection() : base()
{
    BorderStyles = new  Dictionary<string, Int32>();
    BorderSets = new Dictionary<string, Int32>();
}

public void AddOrMergeBorder(CellBorder cb)
{
    // Packs the position into one key. Example: column 3, row 2 gives 3 + 2 * 16384 = 32771. Keys
    // stay distinct while columns are below 16384.
    Int64 idx = cb.Col + (cb.Row * 16384L);

    CellBorder tcb;

    // If Exists Merge Borders

    if (this.TryGetValue(idx, out tcb) == true)
    {
        // Sides are only ever switched on, never off, so repeated calls accumulate edges on the
        // stored object. The passed object is then dropped and not stored.
        if (cb.Left == true) tcb.Left = true;
        if (cb.Top == true) tcb.Top = true;
        if (cb.Right == true) tcb.Right = true;
        if (cb.Bottom == true) tcb.Bottom = true;
        return;
    }

    this.Add(idx, cb);
}

/// <summary>
/// Modifies and returns the same object it is given, and does not add it to the collection. For
/// example, if the cell to the left already has Right set, the passed cell gains Left.
/// </summary>
public CellBorder AddAdjacentBorders(CellBorder cb)
{
    CellBorder tcb = cb;
    Int64 idx = (cb.Col - 1L) + (cb.Row * 16384L);

    CellBorder tcblr = null;

    // Check Left
    if (this.TryGetValue(idx, out tcblr) == true)
    {
        if (tcblr.Right == true)
        tcb.Left = true;    // Match Left With Right
    }

    idx = (cb.Col + 1L) + (cb.Row * 16384L);

    // Check Right
    if (this.TryGetValue(idx, out tcblr) == true)
    {
        if (tcblr.Left == true)
        tcb.Right = true;    // Match Right With Left
    }
 
    idx = (cb.Col) + ((cb.Row - 1L) * 16384L);

    // Check Top
    if (this.TryGetValue(idx, out tcblr) == true)
    {
        if (tcblr.Bottom == true)
        tcb.Top = true;
    }

    idx = (cb.Col) + ((cb.Row + 1L) * 16384L);

    // Check Bottom
    if (this.TryGetValue(idx, out tcblr) == true)
    {
        if (tcblr.Top == true)
        tcb.Bottom = true;
    }
    
    return tcb;
}
       
/// <summary>
/// Marks the left edge of the first column and the right edge of the last column in one row. The
/// cells between them get no side edges.
/// </summary>
public void AddRightAndLeftBorders(Int32 Row, Int32 ColFirst, Int32 ColLast)
{
    AddOrMergeBorder(new CellBorder(ColFirst, Row, true, false, false, false));
    AddOrMergeBorder(new CellBorder(ColLast, Row, false, false, true, false));
}

public void AddRightBorders(ExcelTableInfo Xti)
{

// Each column listed in RightBorders gets a right edge on the current row, RowsSoFar.
foreach (int i in Xti.RightBorders)
{
AddOrMergeBorder(new CellBorder(i, Xti.RowsSoFar, false, false, true, false));
}

}

public void AddRightMostBorder(ExcelTableInfo Xti)
{
    AddOrMergeBorder(new CellBorder(Xti.RightMostBorder, Xti.RowsSoFar, false, false, true, false));    
}

public void AddTableTopBorder(Int32 Row, Int32 ColStart, Int32 ColEnd)
{
// The column range is inclusive at both ends; when ColStart is greater than ColEnd, nothing is
// added.
for (Int32 iCol = ColStart;iCol<=ColEnd;iCol++)
{
    AddOrMergeBorder(new CellBorder(iCol, Row, false, true, false, false));
}
}

public void AddTableBottomBorder(Int32 Row, Int32 ColStart, Int32 ColEnd)
{
for (Int32 iCol = ColStart; iCol <= ColEnd; iCol++)
{
    AddOrMergeBorder(new CellBorder(iCol, Row, false, false, false, true));
}
}

}

public class CellBorder : IComparable
{
    public Int32 Col { get; set; }
    public Int32 Row { get; set; }
    public Boolean Left { get; set; }
    public Boolean Top { get; set; }
    public Boolean Right { get; set; }
    public Boolean Bottom { get; set; }

public CellBorder()
{
}

public CellBorder(Int32 ColIn, Int32 RowIn)
{
    Col = ColIn;
    Row = RowIn;
}

public CellBorder(bool LeftNew, bool TopNew, bool RightNew, bool bottomNew)
{
    Left = LeftNew;
    Top = TopNew;
    Right = RightNew;
    Bottom = bottomNew;
}

public CellBorder(Int32 ColIn, Int32 RowIn, bool LeftNew, bool TopNew, bool RightNew, bool bottomNew)
{
    Col = ColIn;
    Row = RowIn;
    Left = LeftNew;
    Top = TopNew;
    Right = RightNew;
    Bottom = bottomNew;
}

/// <summary>
/// Letters follow a fixed order of L, T, R and B. For example, Left with Bottom gives "LB", and a
/// cell with no sides gives an empty string.
/// </summary>
public string GetBorderAsString()
{
    StringBuilder sb = new StringBuilder();

    if (Left == true) sb.Append('L');
    if (Top == true) sb.Append('T');
    if (Right == true) sb.Append('R');
    if (Bottom == true) sb.Append('B');

    return sb.ToString();
}

/// <summary>
/// Sorts by row and then by column, so row 1 column 5 comes before row 2 column 0. The cast throws
/// if obj is not a CellBorder.
/// </summary>
int IComparable.CompareTo(object obj)
{
    CellBorder tcb = (CellBorder)obj;

    // Compare Rows
    if (Row > tcb.Row)
        return 1;
    else if (Row < tcb.Row)
        return -1;

    // Row Same Check Col
    if (Col > tcb.Col)
        return 1;
    else if (Col < tcb.Col)
        return -1;

    return 0;
 
}

public override Int32 GetHashCode()
{
    return ((Int64)(Row * Col)).GetHashCode();     
}

     
// Check Matches OK
public override bool Equals(Object obj)
{
    // Only the position is compared, so two borders at the same cell are equal even when their
    // side flags differ.
    CellBorder tcbOther = (CellBorder)obj;

    if (this.Row == tcbOther.Row && this.Col == tcbOther.Col)
        return true;
    else
        return false;
}

}

}
