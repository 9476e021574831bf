using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An arithmetic definition: its syntax text and, once CheckArithmeticClass has read it, its
  /// parts. The parts stand for the definition while there are any and it is not faulty.
  /// </summary>
  public class DefArithCollection : List<DefArith>
  {
    public string DefinitionArithSyntax;

    public DefStatus DefinitionStatus;

    public DefArithCollection()
    {
    }

    public DefArithCollection(string syntaxNew)
    {
      DefinitionArithSyntax = string.IsNullOrWhiteSpace(syntaxNew) ? null : syntaxNew.Trim();
    }

    /// <summary>
    /// A definition of one part.
    /// </summary>
    public DefArithCollection(DefArith daOne)
    {
      Add(daOne);
      DefinitionStatus = DefStatus.SyntaxOK;
      DefinitionArithSyntax = ToStringQDF();
    }

    private bool PartsValid { get { return Count > 0 && DefinitionStatus != DefStatus.Faulty; } }

    public DefArithCollection Clone()
    {
      DefArithCollection dac = new DefArithCollection(DefinitionArithSyntax) { DefinitionStatus = DefinitionStatus };
      foreach (DefArith da in this)
        dac.Add(da.Clone());
      return dac;
    }

    private string Join(string separator)
    {
      if (!PartsValid)
        return DefinitionArithSyntax;
      StringBuilder sb = new StringBuilder();
      foreach (DefArith da in this)
      {
        if (sb.Length > 0) sb.Append(separator);
        sb.Append(da.ToStringQDF());
      }
      return sb.ToString();
    }

    public string ToStringQDF() { return Join(""); }

    /// <summary>
    /// Readable text of the parts (the syntax text while there are none).
    /// </summary>
    public string ToText()
    {
      if (!PartsValid)
        return DefinitionArithSyntax;
      return string.Join(" ", ConvertAll(da => da.ToText()));
    }

    /// <summary>
    /// Sets each part's bracket depth (a bracket takes the outer depth) and returns the deepest.
    /// </summary>
    public int GetLevels()
    {
      int level = 0, max = 0;
      foreach (DefArith da in this)
      {
        if (da.ArithIsClose && level > 0) level--;
        da.OrderLevel = level;
        if (da.ArithIsOpen) level++;
        if (level > max) max = level;
      }
      return max;
    }

    public string ToStringSpaced() { return Join(" "); }

    public override string ToString() { return ToStringSpaced(); }

    public void ReplaceSyntax()
    {
      if (PartsValid)
        DefinitionArithSyntax = ToStringQDF();
    }

    public DefArithEntry GetFirstWithEntry() { return (DefArithEntry)Find(da => da is DefArithEntry); }

    public DefArithEntry GetLastWithEntry() { return (DefArithEntry)FindLast(da => da is DefArithEntry); }

    public DefArithValueConstant GetLastWithConstant() { return (DefArithValueConstant)FindLast(da => da is DefArithValueConstant); }

    /// <summary>
    /// Repairs the order of parts until nothing changes: doubled operators keep the first, an
    /// operator at the start or end or inside a bracket's edge goes, empty brackets go, and two
    /// values side by side are joined with "+". An empty result becomes the constant 0.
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
          DefArith prev = i > 0 ? this[i - 1] : null;
          DefArith next = i + 1 < Count ? this[i + 1] : null;
          if (this[i].ArithIsOperator && (prev == null || prev.ArithIsOperator || prev.ArithIsOpen || next == null || next.ArithIsClose))
          {
            RemoveAt(i);
            again = true;
          }
          else if (this[i].ArithIsOpen && next != null && next.ArithIsClose)
          {
            RemoveRange(i, 2);
            again = true;
          }
          else if (!this[i].ArithIsOperator && !this[i].ArithIsOpen && next != null && !next.ArithIsOperator && !next.ArithIsClose)
          {
            Insert(i + 1, new DefArith(DefArithTypes.ControlPlus));
            again = true;
          }
        }
        hasChanged |= again;
      }
      if (Count == 0)
      {
        Add(new DefArithValueConstant(new MRdouble(0.0)));
        hasChanged = true;
      }
      return hasChanged;
    }
  }
}
