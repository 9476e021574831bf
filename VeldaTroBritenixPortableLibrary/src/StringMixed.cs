using System;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Compares texts in natural order: runs of digits by their number (so "Q2" before "Q10"),
  /// other characters ignoring case. Null comes first.
  /// </summary>
  public class StringMixed
  {
    public static int DoCompare(string a, string b)
    {
      if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
      int i = 0, j = 0;
      while (i < a.Length && j < b.Length)
      {
        if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
        {
          int si = i, sj = j;
          while (i < a.Length && char.IsDigit(a[i])) i++;
          while (j < b.Length && char.IsDigit(b[j])) j++;
          string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
          int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
          if (c != 0) return c;
        }
        else
        {
          int c = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
          if (c != 0) return c;
          i++;
          j++;
        }
      }
      return (a.Length - i).CompareTo(b.Length - j);
    }
  }
}
