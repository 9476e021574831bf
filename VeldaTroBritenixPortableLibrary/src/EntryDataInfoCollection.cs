using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One item per entry of the project, in its order, with the entry's data table column (after
  /// the fixed columns file, serial, sequence, selected and input, as DataRecordBlock lays them);
  /// -1 for an entry with no answer in the data.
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
      int column = FixedColumns;
      foreach (Entry e in pdp.Entries)
        Add(new EntryDataInfo { entry = e, columnInData = e.HasAnswerInData ? column++ : -1 });
    }
  }
}
