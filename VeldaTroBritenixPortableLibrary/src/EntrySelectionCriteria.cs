using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// What to select entries by (kind, answer type, name, text, reference to a name) and how to
  /// combine the result with the current selection.
  /// </summary>
  public class EntrySelectionCriteria
  {
    public EntrySelectActions esa;

    public bool EntryTypesAll = true;
    public bool EntryTypesQuestions;
    public bool EntryTypesVariables;
    public bool EntryTypesFilters;
    public bool EntryTypesFiltersHold;
    public bool EntryTypesFiltersOther;
    public bool EntryTypesOther;

    public bool ResponseTypesAll = true;
    public bool ResponseTypesSingle;
    public bool ResponseTypesMulti;
    public bool ResponseTypesInteger;
    public bool ResponseTypesFloat;
    public bool ResponseTypesCharacter;
    public bool ResponseTypesDate;
    public bool ResponseTypesTime;
    public bool ResponseTypesVerbatim;
    public bool ResponseTypesInterviewer;

    /// <summary>
    /// Name searched for: simple text (contained, any case) or a regular expression (regexName).
    /// </summary>
    public SearchTypes stName;
    public string sName;
    public Regex regexName;

    /// <summary>
    /// Text searched for, and where: entry text, instructions, responses, base text.
    /// </summary>
    public SearchTypes stText;
    public string sText;
    public Regex regexText;
    public bool TextEntry;
    public bool TextInstructions;
    public bool TextResponse;
    public bool TextBase;

    /// <summary>
    /// Entries that refer to sRefName (or are referred to by it), when ertRefName is not None.
    /// </summary>
    public EntryReferenceTypes ertRefName;
    public string sRefName;

    /// <summary>
    /// Applies the criteria to the project's selection: only the matches, add them, take them
    /// away, or all but the matches.
    /// </summary>
    public void ChangeSelectedList(ProjectDetailsPortable pdp)
    {
      EntryListInfoCollection elicOld = pdp.EntryListInfoSelected ?? new EntryListInfoCollection();
      EntryListInfoCollection elicNew = new EntryListInfoCollection();
      List<Entry> related = Related(pdp);
      for (int i = 0; i < pdp.Entries.Count; i++)
      {
        Entry e = pdp.Entries[i];
        bool wasSelected = elicOld.Exists(eli => eli.EntryGet == e);
        bool matches = Matches(e, related);
        bool select;
        switch (esa)
        {
          case EntrySelectActions.Add: select = wasSelected || matches; break;
          case EntrySelectActions.Deselect: select = wasSelected && !matches; break;
          case EntrySelectActions.AllBut: select = !matches; break;
          default: select = matches; break;
        }
        if (select) elicNew.AddKnownBase1(i + 1, e);
      }
      pdp.EntryListInfoSelected = elicNew;
    }

    private bool Matches(Entry e, List<Entry> related)
    {
      if (!EntryTypesAll && !TypeMatches(e)) return false;
      if (!ResponseTypesAll && !AnswerMatches(e.AnswerType)) return false;
      if (!string.IsNullOrEmpty(sName) && !Found(stName, sName, regexName, e.Name)) return false;
      if (!string.IsNullOrEmpty(sText) && !TextMatches(e)) return false;
      return related == null || related.IndexOf(e) > 0;
    }

    /// <summary>
    /// With a reference criterion: the entry named sRefName, then the entries that refer to it (or
    /// that it refers to); the indirect kinds follow references through the entries found until
    /// nothing new is added. Null without a reference criterion.
    /// </summary>
    private List<Entry> Related(ProjectDetailsPortable pdp)
    {
      if (ertRefName == EntryReferenceTypes.None || string.IsNullOrEmpty(sRefName)) return null;
      bool refersTo = ertRefName == EntryReferenceTypes.RefersToDirect || ertRefName == EntryReferenceTypes.RefersToIndirect;
      bool indirect = ertRefName == EntryReferenceTypes.RefersToIndirect || ertRefName == EntryReferenceTypes.NeededForIndirect;
      List<Entry> found = new List<Entry>();
      Entry other = pdp.Entries.GetEntry(sRefName);
      if (other != null) found.Add(other);
      for (int i = 0; i < found.Count && (i == 0 || indirect); i++)
        foreach (Entry e in pdp.Entries)
          if (!found.Contains(e) && (refersTo ? pdp.Entries.DoesEntryReferToName(found[i].Name, e) : pdp.Entries.DoesEntryReferToName(e.Name, found[i])))
            found.Add(e);
      return found;
    }

    private bool TypeMatches(Entry e)
    {
      switch (e.EntryType)
      {
        case EntryTypes.Question: return EntryTypesQuestions;
        case EntryTypes.Variable: return EntryTypesVariables;
        case EntryTypes.Filter:
          if (EntryTypesFilters) return true;
          bool hold = ((FilterEntry)e).FilterEntryType == FilterEntryTypes.Hold;
          return hold ? EntryTypesFiltersHold : EntryTypesFiltersOther;
      }
      return EntryTypesOther;
    }

    private bool AnswerMatches(AnswerType at)
    {
      switch (at)
      {
        case AnswerType.Single: return ResponseTypesSingle;
        case AnswerType.Multi: return ResponseTypesMulti;
        case AnswerType.Integer: return ResponseTypesInteger;
        case AnswerType.Float: return ResponseTypesFloat;
        case AnswerType.Character: return ResponseTypesCharacter;
        case AnswerType.Date: return ResponseTypesDate;
        case AnswerType.Time: return ResponseTypesTime;
        case AnswerType.Verbatim: return ResponseTypesVerbatim;
      }
      return ResponseTypesInterviewer;
    }

    private bool TextMatches(Entry e)
    {
      if (TextEntry && Found(stText, sText, regexText, e.Text)) return true;
      QuestionEntry qe = e as QuestionEntry;
      if (TextInstructions && qe != null && qe.Instruct != null && Found(stText, sText, regexText, qe.Instruct.Text)) return true;
      QueVarEntry qve = e as QueVarEntry;
      if (qve == null) return false;
      if (TextResponse && qve.ResponseList != null && qve.ResponseList.Exists(r => Found(stText, sText, regexText, r.Text))) return true;
      return TextBase && qve.FiltersApplied != null && Found(stText, sText, regexText, qve.FiltersApplied.BaseText);
    }

    private static bool Found(SearchTypes st, string s, Regex regex, string where)
    {
      if (where == null) return false;
      if (st == SearchTypes.REGEX && regex != null) return regex.IsMatch(where);
      return where.IndexOf(s, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }
  }
}
