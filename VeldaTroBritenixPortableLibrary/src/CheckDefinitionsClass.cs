using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Checks of all the definitions of a project, and the shared clean-up of definition text.
  /// </summary>
  public class CheckDefinitionsClass
  {
    /// <summary>
    /// Checks every filter, variable response test and variable arithmetic of the project
    /// (syntax, references and order); faults go to the log.
    /// </summary>
    public static void CheckBuildDefsAll(EntryLog elLog, ProjectDetailsPortable pdpCheck)
    {
      for (int i = 0; i < pdpCheck.Entries.Count; i++)
      {
        Entry e = pdpCheck.Entries[i];
        FilterEntry fe = e as FilterEntry;
        VariableEntry ve = e as VariableEntry;
        if (fe != null && fe.dtc != null)
          CheckFilterClass.CheckBuildFilterAt(elLog, pdpCheck, e.Name, i + 1, false, fe.dtc);
        if (ve == null) continue;
        if (ve.HasResponseAsValue && ve.dac != null)
        {
          CheckArithmeticClass.CheckBuildArithSyntax(elLog, pdpCheck, e.Name, i + 1, ve.dac);
          CheckArithmeticClass.CheckBuildArithRefs(elLog, pdpCheck, e.Name, i + 1, ve.dac, null);
          CheckArithmeticClass.CheckBuildArithOrder(elLog, pdpCheck, e.Name, i + 1, ve.AllowForward, ve.dac);
        }
        if (ve.HasOnePlusResponses)
          foreach (Response r in ve.ResponseList)
          {
            VariableResponse vr = r as VariableResponse;
            if (vr != null && vr.dtc != null)
              CheckFilterClass.CheckBuildFilterAt(elLog, pdpCheck, e.Name + "/" + r.ResponseNumber.ToString(), i + 1, ve.AllowForward, vr.dtc);
          }
      }
    }

    /// <summary>
    /// Removes white space except inside 'single' or "double" quotes.
    /// </summary>
    public static string StripExceptQuoted(string text)
    {
      if (text == null) return null;
      StringBuilder sb = new StringBuilder();
      char quote = '\0';
      foreach (char c in text)
      {
        if (quote != '\0')
        {
          if (c == quote) quote = '\0';
        }
        else if (c == '\'' || c == '"')
          quote = c;
        else if (char.IsWhiteSpace(c))
          continue;
        sb.Append(c);
      }
      return sb.ToString();
    }
  }
}
