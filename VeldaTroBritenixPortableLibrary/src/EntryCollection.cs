using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// The entries of a project in questionnaire order. Names are matched ignoring case; positions
  /// are one-based (0 means not found).
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class EntryCollection : List<Entry>
  {
    /// <summary>
    /// Upper-cased names to zero-based positions, built by AddAllToDict; only a hint, every hit is
    /// checked against the list.
    /// </summary>
    private Dictionary<string, int> nameIndex;

    /// <summary>
    /// Position of the entry named; lastBase1 (its position last time) is tried first.
    /// </summary>
    public int EntryFindEntryBase1(string name, int lastBase1 = 0)
    {
      if (string.IsNullOrWhiteSpace(name)) return 0;
      name = name.Trim();
      if (IsNamed(lastBase1 - 1, name)) return lastBase1;
      int i;
      if (nameIndex != null && nameIndex.TryGetValue(name.ToUpper(), out i) && IsNamed(i, name)) return i + 1;
      return FindIndex(e => string.Compare(e.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0) + 1;
    }

    private bool IsNamed(int index, string name)
    {
      return index >= 0 && index < Count && string.Compare(this[index].Name, name, StringComparison.CurrentCultureIgnoreCase) == 0;
    }

    public Entry GetEntry(string name)
    {
      int b1 = EntryFindEntryBase1(name, 0);
      return b1 > 0 ? this[b1 - 1] : null;
    }

    public bool IsNameUsed(string name)
    {
      return EntryFindEntryBase1(name, 0) > 0;
    }

    /// <summary>
    /// Indexes every named entry by name (the first of equal names wins).
    /// </summary>
    public void AddAllToDict()
    {
      nameIndex = new Dictionary<string, int>();
      for (int i = 0; i < Count; i++)
        if (this[i].Name != null && !nameIndex.ContainsKey(this[i].Name.ToUpper()))
          nameIndex.Add(this[i].Name.ToUpper(), i);
    }

    /// <summary>
    /// The response numbers used for supplementals (reject responses) anywhere in the list.
    /// </summary>
    public List<int> GetAllSpecialResponseNumbers()
    {
      List<int> numbers = new List<int>();
      foreach (Entry e in this)
      {
        QueVarEntry qve = e as QueVarEntry;
        if (qve == null || qve.ResponseList == null) continue;
        foreach (Response r in qve.ResponseList)
          if (r.RejectSupplemental && !numbers.Contains(r.ResponseNumber))
            numbers.Add(r.ResponseNumber);
      }
      return numbers;
    }

    public bool HasVerbatimEntries()
    {
      return Exists(e => e.AnswerType == AnswerType.Verbatim);
    }

    /// <summary>
    /// A question may not go after the ZZZ entries that close the list: a position past them
    /// is moved to just before them.
    /// </summary>
    public int WhereToPutQuestionBase1(int positionBase1)
    {
      int firstZZZ = Count;
      while (firstZZZ > 0 && this[firstZZZ - 1].IsZZZ) firstZZZ--;
      return positionBase1 > firstZZZ + 1 ? firstZZZ + 1 : positionBase1;
    }

    public int EntryPositionFilterBase1(FilterEntry fe)
    {
      return IndexOf(fe) + 1;
    }

    /// <summary>
    /// Sets each filter's position (for sorting) from its entry, then removes repeats.
    /// </summary>
    public void BasesTidy(FiltersAppliedBlock fab)
    {
      if (fab == null || fab.BaseList == null) return;
      foreach (BaseFilter bf in fab.BaseList)
        bf.LastBase1 = EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
      fab.BaseList.BasesTidy(true);
    }

    /// <summary>
    /// Sets each filter's position (for sorting) from its entry, then removes repeats; with
    /// allowBoth the same name may stay once per filter type.
    /// </summary>
    public void BasesTidy(BaseFilterCollection bfc, bool allowBoth)
    {
      foreach (BaseFilter bf in bfc)
        bf.LastBase1 = EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
      bfc.BasesTidy(allowBoth);
    }

    /// <summary>
    /// The base text: the block's own text, else the texts of the entries filtered on.
    /// </summary>
    public string BaseTextUse(FiltersAppliedBlock fab)
    {
      if (fab == null) return null;
      if (fab.BaseText != null) return fab.BaseText;
      List<string> texts = new List<string>();
      foreach (BaseFilter bf in fab.BaseList)
      {
        Entry e = GetEntry(bf.BaseName);
        if (e != null && !string.IsNullOrEmpty(e.Text)) texts.Add(e.Text);
      }
      return string.Join(AllTexts.INF_Separator_Text, texts);
    }

    /// <summary>
    /// Whether entry e uses the name: in its filters applied, filter test, or a variable's
    /// response tests or arithmetic.
    /// </summary>
    public bool DoesEntryReferToName(string name, Entry e)
    {
      Predicate<string> same = n => string.Compare(n, name, StringComparison.CurrentCultureIgnoreCase) == 0;
      QueVarEntry qve = e as QueVarEntry;
      if (qve != null && qve.FiltersApplied != null && qve.FiltersApplied.BaseList.Exists(bf => same(bf.BaseName)))
        return true;
      FilterEntry fe = e as FilterEntry;
      if (fe != null && TestsReferTo(fe.dtc, same)) return true;
      VariableEntry ve = e as VariableEntry;
      if (ve == null) return false;
      if (ve.dac != null && ve.dac.Exists(da => (da is DefArithEntry && same(((DefArithEntry)da).EntryName))
        || (da is DefArithMinMax && ((DefArithMinMax)da).EntryNames.Exists(de => same(de.EntryName)))))
        return true;
      return ve.ResponseList != null && ve.ResponseList.Exists(r => r is VariableResponse && TestsReferTo(((VariableResponse)r).dtc, same));
    }

    private static bool TestsReferTo(DefTestCollection dtc, Predicate<string> same)
    {
      return dtc != null && dtc.Exists(dt => dt is DefTestEntry && (same(((DefTestEntry)dt).EntryName)
        || (dt is DefTestValueCompare && same(((DefTestValueCompare)dt).CompareEntryName))));
    }
  }
}
