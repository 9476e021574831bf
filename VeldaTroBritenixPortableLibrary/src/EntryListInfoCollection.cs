using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A list of entries with their positions (as the entries selected).
  /// </summary>
  public class EntryListInfoCollection : List<EntryListInfo>
  {
    public EntryListInfoCollection()
    {
    }

    /// <summary>
    /// Every entry of the list with its position.
    /// </summary>
    public EntryListInfoCollection(EntryCollection ec)
    {
      for (int i = 0; i < ec.Count; i++)
        Add(new EntryListInfo(i + 1, ec[i]));
    }

    public void AddKnownBase1(int positionBase1, Entry entryNew)
    {
      Add(new EntryListInfo(positionBase1, entryNew));
    }

    /// <summary>
    /// A new list of new items for the same entries.
    /// </summary>
    public EntryListInfoCollection CloneList()
    {
      EntryListInfoCollection elic = new EntryListInfoCollection();
      foreach (EntryListInfo eli in this)
        elic.AddKnownBase1(eli.LastKnownBase1, eli.EntryGet);
      return elic;
    }

    /// <summary>
    /// Takes out of a definition every test on an entry in this list (entries being deleted).
    /// Returns whether any was taken out; the caller then tidies the definition.
    /// </summary>
    public bool TestDefinitionDeleteReferences(DefTestCollection dtc)
    {
      if (dtc == null) return false;
      return dtc.RemoveAll(dt => dt is DefTestEntry && Exists(eli => eli.EntryGet != null
        && (string.Compare(eli.EntryGet.Name, ((DefTestEntry)dt).EntryName, true) == 0
        || (dt is DefTestValueCompare && string.Compare(eli.EntryGet.Name, ((DefTestValueCompare)dt).CompareEntryName, true) == 0)))) > 0;
    }

    /// <summary>
    /// Keeps only entries whose answers are in the data.
    /// </summary>
    public void RemoveAllNonData()
    {
      RemoveAll(eli => !eli.EntryGet.HasAnswerInData);
    }
  }
}
