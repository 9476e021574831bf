using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A test definition: its syntax text and, once CheckFilterClass has read the syntax, its parts
  /// in order. The parts stand for the definition once read (or while there are any) and it is not
  /// faulty, so a read definition whose parts are all removed is empty; otherwise the syntax text does.
  /// </summary>
  public class DefTestCollection : List<DefTest>
  {
    public string DefinitionTestSyntax;

    public DefStatus DefinitionStatus;

    public DefTestCollection()
    {
    }

    /// <summary>
    /// Keeps the syntax (trimmed, blank as null) to be read by CheckFilterClass.
    /// </summary>
    public DefTestCollection(string syntaxNew)
    {
      DefinitionTestSyntax = string.IsNullOrWhiteSpace(syntaxNew) ? null : syntaxNew.Trim();
    }

    /// <summary>
    /// A definition of one test.
    /// </summary>
    public DefTestCollection(DefTest dtOne)
    {
      Add(dtOne);
      DefinitionStatus = DefStatus.SyntaxOK;
      DefinitionTestSyntax = ToStringQDF();
    }

    private bool PartsValid { get { return (Count > 0 || DefinitionStatus >= DefStatus.SyntaxOK) && DefinitionStatus != DefStatus.Faulty; } }

    public DefTestCollection Clone()
    {
      DefTestCollection dtc = new DefTestCollection(DefinitionTestSyntax) { DefinitionStatus = DefinitionStatus };
      foreach (DefTest dt in this)
        dtc.Add(dt.Clone());
      return dtc;
    }

    private string Join(string separator)
    {
      if (!PartsValid)
        return DefinitionTestSyntax;
      StringBuilder sb = new StringBuilder();
      foreach (DefTest dt in this)
      {
        if (sb.Length > 0) sb.Append(separator);
        sb.Append(dt.ToStringQDF());
      }
      return sb.Length > 0 ? sb.ToString() : null;
    }

    public string ToStringQDF() { return Join(""); }

    public string ToStringSpaced() { return Join(" "); }

    public override string ToString() { return ToStringSpaced(); }

    /// <summary>
    /// Rewrites the syntax text from the parts.
    /// </summary>
    public void ReplaceSyntax()
    {
      if (PartsValid)
        DefinitionTestSyntax = ToStringQDF();
    }

    public DefTestEntry GetFirstWithEntry()
    {
      return (DefTestEntry)Find(dt => dt is DefTestEntry);
    }

    public DefTestEntry GetLastWithEntry()
    {
      return (DefTestEntry)FindLast(dt => dt is DefTestEntry);
    }

    /// <summary>
    /// Sets each part's bracket depth (a bracket takes the outer depth) and returns the deepest.
    /// </summary>
    public int GetLevels()
    {
      int level = 0, max = 0;
      foreach (DefTest dt in this)
      {
        if (dt.TestIsClose && level > 0) level--;
        dt.OrderLevel = level;
        if (dt.TestIsOpen) level++;
        if (level > max) max = level;
      }
      return max;
    }

    /// <summary>
    /// Repairs the order of parts until nothing changes: doubled operators keep the first, an
    /// operator at the start, end or next to a bracket's inside goes, empty brackets go, and two
    /// tests side by side are joined with "or". Returns whether anything changed, or whether the parts
    /// are all gone while a syntax text is left.
    /// </summary>
    public bool TidyUpDefinition()
    {
      bool hasChanged = false;
      bool again = true;
      while (again)
      {
        again = false;
        for (int i = 0; i < Count && !again; i++)
        {
          DefTest prev = i > 0 ? this[i - 1] : null;
          DefTest next = i + 1 < Count ? this[i + 1] : null;
          if (this[i].TestIsOperator && (prev == null || prev.TestIsOperator || prev.TestIsOpen || next == null || next.TestIsClose))
          {
            RemoveAt(i);
            again = true;
          }
          else if (this[i].TestIsOpen && next != null && next.TestIsClose)
          {
            RemoveRange(i, 2);
            again = true;
          }
          else if (!this[i].TestIsOperator && !this[i].TestIsOpen && next != null && !next.TestIsOperator && !next.TestIsClose)
          {
            Insert(i + 1, new DefTest(DefTestTypes.ControlOr));
            again = true;
          }
        }
        hasChanged |= again;
      }
      return hasChanged || (Count == 0 && DefinitionTestSyntax != null);
    }

    /// <summary>
    /// Joins "or"-ed integer value tests of one entry whose values touch or overlap into one range,
    /// so "Q1/1+Q1/2+Q1/3" becomes "Q1/1-3".
    /// </summary>
    public void TidyMergeRanges()
    {
      for (int i = 0; i + 2 < Count; i++)
      {
        DefTestValue a = this[i] as DefTestValue, b = this[i + 2] as DefTestValue;
        if (a == null || b == null || this[i + 1].TestType != DefTestTypes.ControlOr || !a.TestIsInteger || !b.TestIsInteger
          || a.NegativeTest || b.NegativeTest || string.Compare(a.EntryName, b.EntryName, true) != 0
          || !IsRange(a) || !IsRange(b) || a.TestValueHigh + 1 < b.TestValue || b.TestValueHigh + 1 < a.TestValue)
          continue;
        DefTestValue merged = new DefTestValue(a.EntryName, false, System.Math.Min(a.TestValue, b.TestValue), System.Math.Max(a.TestValueHigh, b.TestValueHigh));
        if (merged.TestValue == merged.TestValueHigh) merged.TestType = DefTestTypes.OneValue;
        merged.DefToInteger();
        merged.LastBase1 = a.LastBase1;
        this[i] = merged;
        RemoveRange(i + 1, 2);
        i--;
      }
    }

    private static bool IsRange(DefTestValue v)
    {
      return v.TestType == DefTestTypes.OneValue || v.TestType == DefTestTypes.Range;
    }
  }
}
