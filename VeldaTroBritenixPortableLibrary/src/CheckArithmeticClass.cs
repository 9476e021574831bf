/*
 * Checks one arithmetic definition in three steps that all work on the same DefArithCollection.
 * CheckBuildArithSyntax breaks the text into DefArith parts, CheckBuildArithRefs looks up each
 * entry name and stores its position in LastBase1, and CheckBuildArithOrder compares those
 * positions with the variable's own. The order step reads positions that only the refs step sets,
 * so the steps must run in that order. DefinitionStatus carries state between the steps: SyntaxOK,
 * then RefsOK, or Faulty on any fault, which makes the refs step return false at once. Each fault
 * is logged against indexEntryBase1 under the label strWhatToCheck.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Checks of arithmetic definitions of variables: read the syntax into parts, find the entries
  /// named and check their order. Faults go to the log and set the definition's status.
  /// </summary>
  public class CheckArithmeticClass
  {
    /// <summary>
    /// Reads DefinitionArithSyntax into parts; text not understood, an empty function or
    /// unbalanced brackets make the definition faulty. An empty syntax is valid.
    /// </summary>
    public static bool CheckBuildArithSyntax(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, DefArithCollection dac)
    {
      // Cleared first so a recheck never keeps parts from an earlier syntax; an empty or
      // white-space syntax then leaves no parts and status SyntaxOK.
      dac.Clear();
      dac.DefinitionStatus = DefStatus.SyntaxOK;
      if (string.IsNullOrWhiteSpace(dac.DefinitionArithSyntax)) return true;

      string strToCheck = CheckDefinitionsClass.StripExceptQuoted(dac.DefinitionArithSyntax);
      // Removing every match leaves only the text no pattern accepts; if any remains, no parts are
      // read and that leftover is what gets logged.
      string strRest = RegexStore.regexDefArith.Replace(strToCheck, "");
      // Open brackets minus close brackets seen so far; it must end at zero.
      int depth = 0;
      if (strRest.Length == 0)
        foreach (Match m in RegexStore.regexDefArith.Matches(strToCheck))
        {
          DefArith da = ReadPart(m);
          // A function with no names, or count or score without exactly one name, gives null; its
          // matched text becomes the leftover to log, and the parts read before it stay in dac.
          if (da == null) { strRest = m.Value; break; }
          if (da.ArithIsOpen) depth++;
          // A close with no open stops reading with depth below zero, so the definition is faulty:
          // for parts ( A ) ) depth runs 1, 0, -1.
          if (da.ArithIsClose && --depth < 0) break;
          dac.Add(da);
        }
      if (strRest.Length > 0 || depth != 0)
      {
        // Leftover text is logged when there is any; otherwise the fault is unbalanced brackets
        // and the whole syntax is logged.
        elLog.AddFault(indexEntryBase1, strWhatToCheck, strRest.Length > 0 ? strRest : dac.DefinitionArithSyntax, AllTexts.ERR_Arith_Syntax);
        dac.DefinitionStatus = DefStatus.Faulty;
        return false;
      }
      // Only a definition that passed gets GetLevels run on its parts.
      dac.GetLevels();
      return true;
    }

    /// <summary>
    /// Makes one part from a match, chosen by the first named group that succeeded: control,
    /// constant, entry, otherwise a function with its args. Returns null for a function that cannot
    /// be built.
    /// </summary>
    private static DefArith ReadPart(Match m)
    {
      if (m.Groups["control"].Success)
      {
        switch (m.Groups["control"].Value)
        {
          case "+": return new DefArith(DefArithTypes.ControlPlus);
          case "-": return new DefArith(DefArithTypes.ControlMinus);
          case "*": return new DefArith(DefArithTypes.ControlTimes);
          case "/": return new DefArith(DefArithTypes.ControlDivide);
          case "(": return new DefArith(DefArithTypes.ControlOpen);
          // Any other control text is taken as a close bracket.
          default: return new DefArith(DefArithTypes.ControlClose);
        }
      }
      if (m.Groups["constant"].Success)
        return new DefArithValueConstant(new MRdouble(double.Parse(m.Groups["constant"].Value, CultureInfo.InvariantCulture)));
      if (m.Groups["entry"].Success)
        return new DefArithEntry(m.Groups["entry"].Value);
      // Empty pieces are dropped: args "A,,B" give two names, and args with only commas give none.
      string[] names = m.Groups["args"].Value.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
      if (names.Length == 0) return null;
      switch (m.Groups["function"].Value.ToLower())
      {
        // The function name is compared without case, and a leading '$' is cut from each name.
        case "count": return names.Length == 1 ? new DefArithEntry(DefArithTypes.FunctionCount, names[0].TrimStart('$')) : null;
        case "score": return names.Length == 1 ? new DefArithEntry(DefArithTypes.FunctionScore, names[0].TrimStart('$')) : null;
      }
      // Any function other than count or score is built as max unless its name is min.
      DefArithMinMax dam = new DefArithMinMax(m.Groups["function"].Value.ToLower() == "min" ? DefArithTypes.FunctionMin : DefArithTypes.FunctionMax);
      foreach (string name in names)
        dam.EntryNames.Add(new DefArithMMEntry(name.TrimStart('$')));
      return dam;
    }

    /// <summary>
    /// Finds each entry named (keeping its position); a name found only in pdpMain is accepted.
    /// Returns false when any is missing.
    /// </summary>
    public static bool CheckBuildArithRefs(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, DefArithCollection dac, ProjectDetailsPortable pdpMain)
    {
      // A faulty syntax stops here, before any lookup or log line.
      if (dac.DefinitionStatus == DefStatus.Faulty) return false;
      bool ok = true;
      foreach (DefArith da in dac)
      {
        DefArithEntry dae = da as DefArithEntry;
        DefArithMinMax dam = da as DefArithMinMax;
        if (dae != null)
          dae.LastBase1 = FindRef(pdpCheck, pdpMain, dae.EntryName, dae.LastBase1, ref ok, elLog, strWhatToCheck, indexEntryBase1);
        else if (dam != null)
          foreach (DefArithMMEntry de in dam.EntryNames)
            de.LastBase1 = FindRef(pdpCheck, pdpMain, de.EntryName, de.LastBase1, ref ok, elLog, strWhatToCheck, indexEntryBase1);
      }
      // RefsOK is set only from SyntaxOK, so any other status is kept.
      if (ok && dac.DefinitionStatus == DefStatus.SyntaxOK)
        dac.DefinitionStatus = DefStatus.RefsOK;
      return ok;
    }

    /// <summary>
    /// Returns the position found in pdpCheck, 0 or less when not there. A name missing from
    /// pdpCheck but found in pdpMain is not logged, yet the position returned stays 0 or less.
    /// </summary>
    private static int FindRef(ProjectDetailsPortable pdpCheck, ProjectDetailsPortable pdpMain, string name, int lastBase1, ref bool ok, EntryLog elLog, string strWhatToCheck, int indexEntryBase1)
    {
      int found = pdpCheck.Entries.EntryFindEntryBase1(name, lastBase1);
      if (found <= 0 && (pdpMain == null || pdpMain.Entries.EntryFindEntryBase1(name, 0) <= 0))
      {
        elLog.AddFault(indexEntryBase1, strWhatToCheck, name, AllTexts.ERR_Entry_Missing);
        ok = false;
      }
      return found;
    }

    /// <summary>
    /// Unless forward references are allowed, every entry named must come before the variable.
    /// </summary>
    public static void CheckBuildArithOrder(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, bool allowForward, DefArithCollection dac)
    {
      // An indexEntryBase1 of 0 or less gives nothing to compare against, so nothing is checked.
      if (allowForward || indexEntryBase1 <= 0) return;
      foreach (DefArith da in dac)
      {
        DefArithEntry dae = da as DefArithEntry;
        DefArithMinMax dam = da as DefArithMinMax;
        // A name at the variable's own position counts as forward: with the variable at 5,
        // positions 5 or 7 fail and 4 passes. Positions of 0 or less always pass.
        if ((dae != null && dae.LastBase1 >= indexEntryBase1) || (dam != null && dam.EntryNames.Exists(de => de.LastBase1 >= indexEntryBase1)))
        {
          // Each offending part is logged on its own; callers see the result only through
          // DefinitionStatus.
          elLog.AddFault(indexEntryBase1, strWhatToCheck, da.ToStringQDF(), AllTexts.ERR_Definition_Forward);
          dac.DefinitionStatus = DefStatus.Faulty;
        }
      }
    }
  }
}
