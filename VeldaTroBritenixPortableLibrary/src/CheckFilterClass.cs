using System.Globalization;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Checks of test definitions (filters, variable responses, table filters): read the syntax
  /// into parts, find the entries named, check their order, tidy. Faults go to the log and set
  /// the definition's status.
  /// </summary>
  public class CheckFilterClass
  {
    /// <summary>
    /// Full check of a definition standing outside the entry list (may refer to every entry).
    /// </summary>
    public static void CheckBuildFilter(EntryLog elLog, ProjectDetailsPortable pdpCheck, DefTestCollection dtc)
    {
      CheckBuildFilterAt(elLog, pdpCheck, "", pdpCheck.Entries.Count + 1, false, dtc);
    }

    /// <summary>
    /// Syntax, references, order and tidy of the definition of the entry at indexEntryBase1.
    /// </summary>
    public static void CheckBuildFilterAt(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, bool allowForward, DefTestCollection dtc)
    {
      if (!CheckBuildFilterSyntax(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, dtc)) return;
      CheckBuildFilterRefs(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, dtc, null);
      CheckBuildFilterOrder(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, allowForward, dtc);
      CheckBuildFilterTidy(elLog, pdpCheck, strWhatToCheck, indexEntryBase1, dtc);
    }

    /// <summary>
    /// Reads DefinitionTestSyntax into parts. Anything not understood, or unbalanced brackets,
    /// makes the definition faulty. An empty syntax gives an empty, valid definition.
    /// </summary>
    public static bool CheckBuildFilterSyntax(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, DefTestCollection dtc)
    {
      dtc.Clear();
      dtc.DefinitionStatus = DefStatus.SyntaxOK;
      if (string.IsNullOrWhiteSpace(dtc.DefinitionTestSyntax)) return true;

      string strToCheck = CheckDefinitionsClass.StripExceptQuoted(dtc.DefinitionTestSyntax);
      string strRest = RegexStore.regexDefTest.Replace(strToCheck, "");
      int depth = 0;
      if (strRest.Length == 0)
        foreach (Match m in RegexStore.regexDefTest.Matches(strToCheck))
        {
          DefTest dt = ReadPart(m);
          if (dt == null) { strRest = m.Value; break; }
          if (dt.TestIsOpen) depth++;
          if (dt.TestIsClose && --depth < 0) break;
          dtc.Add(dt);
        }
      if (strRest.Length > 0)
        elLog.AddFault(indexEntryBase1, strWhatToCheck, strRest, AllTexts.ERR_Definition_Syntax);
      else if (depth != 0)
        elLog.AddFault(indexEntryBase1, strWhatToCheck, dtc.DefinitionTestSyntax, AllTexts.ERR_Logic_Parens);
      else
        return true;
      dtc.DefinitionStatus = DefStatus.Faulty;
      return false;
    }

    private static DefTest ReadPart(Match m)
    {
      if (m.Groups["notopen"].Success) return new DefTest(DefTestTypes.ControlNotOpen);
      if (m.Groups["control"].Success)
      {
        switch (m.Groups["control"].Value)
        {
          case "(": return new DefTest(DefTestTypes.ControlOpen);
          case ")": return new DefTest(DefTestTypes.ControlClose);
          case "+": return new DefTest(DefTestTypes.ControlOr);
          default: return new DefTest(DefTestTypes.ControlAnd);
        }
      }
      if (m.Groups["special"].Success)
      {
        switch (char.ToLower(m.Groups["special"].Value[0]))
        {
          case 't': return new DefTest(DefTestTypes.ControlSpecialTrue);
          case 'f': return new DefTest(DefTestTypes.ControlSpecialFalse);
          default: return new DefTest(DefTestTypes.ControlSpecialReject);
        }
      }
      string name = m.Groups["name"].Value;
      bool isNot = m.Groups["not"].Success;
      if (m.Groups["compare"].Success)
      {
        string op = m.Groups["compare"].Value;
        DefTestTypes dtt = op == ">" ? DefTestTypes.CompareGreaterThan : (op == "<" ? DefTestTypes.CompareLessThan : DefTestTypes.CompareEqualTo);
        return new DefTestValueCompare(name, isNot, dtt, m.Groups["name2"].Value);
      }
      string spec = m.Groups["spec"].Value;
      switch (spec.ToUpper())
      {
        case "E": return new DefTestEntry(name, isNot, DefTestTypes.Empty);
        case "M": return new DefTestEntry(name, isNot, DefTestTypes.MultiCoded);
        case "S": return new DefTestEntry(name, isNot, DefTestTypes.SingleCoded);
        case "N": return new DefTestEntry(name, isNot, DefTestTypes.NotValid);
      }
      if (spec.StartsWith("\""))
        return new DefTestCharacter(name, isNot, spec.Substring(1, spec.Length - 2));
      Match mv = RegexStore.regexDefTestValue.Match(spec);
      if (!mv.Success) return null;
      double low = double.Parse(mv.Groups["low"].Value, CultureInfo.InvariantCulture);
      DefTestValue dtv;
      if (mv.Groups["high"].Success)
        dtv = new DefTestValue(name, isNot, low, double.Parse(mv.Groups["high"].Value, CultureInfo.InvariantCulture));
      else
      {
        string op = mv.Groups["op"].Value;
        dtv = new DefTestValue(name, isNot, op == ">" ? DefTestTypes.GreaterThan : (op == "<" ? DefTestTypes.LessThan : DefTestTypes.OneValue), low);
      }
      if (spec.IndexOf('.') < 0) dtv.DefToInteger();
      return dtv;
    }

    /// <summary>
    /// Finds each entry named (keeping its position in LastBase1). A name found only in pdpMain
    /// (when checking a pasted copy) is accepted. Returns false when any is missing.
    /// </summary>
    public static bool CheckBuildFilterRefs(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, DefTestCollection dtc, ProjectDetailsPortable pdpMain)
    {
      if (dtc.DefinitionStatus == DefStatus.Faulty) return false;
      bool ok = true;
      foreach (DefTest dt in dtc)
      {
        DefTestEntry dte = dt as DefTestEntry;
        if (dte == null) continue;
        dte.LastBase1 = FindRef(pdpCheck, pdpMain, dte.EntryName, dte.LastBase1, ref ok, elLog, strWhatToCheck, indexEntryBase1);
        DefTestValueCompare dtvc = dt as DefTestValueCompare;
        if (dtvc != null)
          dtvc.CompareLastBase1 = FindRef(pdpCheck, pdpMain, dtvc.CompareEntryName, dtvc.CompareLastBase1, ref ok, elLog, strWhatToCheck, indexEntryBase1);
      }
      if (ok && dtc.DefinitionStatus == DefStatus.SyntaxOK)
        dtc.DefinitionStatus = DefStatus.RefsOK;
      return ok;
    }

    private static int FindRef(ProjectDetailsPortable pdpCheck, ProjectDetailsPortable pdpMain, string name, int lastBase1, ref bool ok, EntryLog elLog, string strWhatToCheck, int indexEntryBase1)
    {
      int found = pdpCheck.Entries.EntryFindEntryBase1(name, lastBase1);
      if (found <= 0 && !General.IsSerialName(name) && (pdpMain == null || pdpMain.Entries.EntryFindEntryBase1(name, 0) <= 0))
      {
        elLog.AddFault(indexEntryBase1, strWhatToCheck, name, AllTexts.ERR_Entry_Missing);
        ok = false;
      }
      return found;
    }

    /// <summary>
    /// Unless forward references are allowed, every entry named must come before the entry at
    /// indexEntryBase1.
    /// </summary>
    public static void CheckBuildFilterOrder(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, bool allowForward, DefTestCollection dtc)
    {
      if (allowForward || indexEntryBase1 <= 0) return;
      foreach (DefTest dt in dtc)
      {
        DefTestEntry dte = dt as DefTestEntry;
        DefTestValueCompare dtvc = dt as DefTestValueCompare;
        if ((dte != null && dte.LastBase1 >= indexEntryBase1) || (dtvc != null && dtvc.CompareLastBase1 >= indexEntryBase1))
        {
          elLog.AddFault(indexEntryBase1, strWhatToCheck, dte.EntryName, AllTexts.ERR_Definition_Forward);
          dtc.DefinitionStatus = DefStatus.Faulty;
        }
      }
    }

    /// <summary>
    /// Tidies the parts (see DefTestCollection.TidyUpDefinition), rewrites the syntax from them
    /// and sets bracket levels. Returns whether anything changed.
    /// </summary>
    public static bool CheckBuildFilterTidy(EntryLog elLog, ProjectDetailsPortable pdpCheck, string strWhatToCheck, int indexEntryBase1, DefTestCollection dtc)
    {
      if (dtc.DefinitionStatus == DefStatus.Faulty) return false;
      bool changed = dtc.TidyUpDefinition();
      dtc.ReplaceSyntax();
      dtc.GetLevels();
      return changed;
    }
  }
}
