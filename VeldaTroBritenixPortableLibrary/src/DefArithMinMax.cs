/*
 * A min or max part of an arithmetic definition, holding each entry it compares together with its
 * stored position. Clone builds new DefArithMMEntry objects that carry the name and LastBase1, and
 * keeps the type and OrderLevel. ToStringQDF writes the part back as min(A,B) text, with names as
 * stored, that is, without any '$'.
 */
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// The lowest or highest value of several entries: min(A,B,...) or max(A,B,...).
  /// </summary>
  public class DefArithMinMax : DefArith
  {
    public List<DefArithMMEntry> EntryNames = new List<DefArithMMEntry>();

    public DefArithMinMax(DefArithTypes typeNew) : base(typeNew)
    {
    }

    public override DefArith Clone()
    {
      DefArithMinMax dam = new DefArithMinMax(ArithType) { OrderLevel = OrderLevel };
      foreach (DefArithMMEntry de in EntryNames)
        dam.EntryNames.Add(new DefArithMMEntry(de.EntryName) { LastBase1 = de.LastBase1 });
      return dam;
    }

    public override string ToStringQDF()
    {
      // Any type other than FunctionMin is written as max.
      return (ArithType == DefArithTypes.FunctionMin ? "min(" : "max(") + string.Join(",", EntryNames.ConvertAll(de => de.EntryName)) + ")";
    }
  }
}
