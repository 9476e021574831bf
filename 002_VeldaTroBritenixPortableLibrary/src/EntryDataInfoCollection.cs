using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// The entries with answers in the data, in data order, with their data table columns (after
  /// the fixed columns file, serial, sequence, selected and input, as DataRecordBlock lays them).
  /// </summary>
  public class EntryDataInfoCollection : List<EntryDataInfo>
  {
    private const int FixedColumns = 5;

    /// <summary>
    /// Index here of the level entry; -1 when there is none.
    /// </summary>
    public int IndexOfLevel = -1;

    public EntryDataInfoCollection()
    {
    }

    public EntryDataInfoCollection(ProjectDetailsPortable pdp)
    {
      foreach (Entry e in pdp.Entries)
        if (e.HasAnswerInData)
          Add(new EntryDataInfo { entry = e, columnInData = FixedColumns + Count });
    }
  }
}
