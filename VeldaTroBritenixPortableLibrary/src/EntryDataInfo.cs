namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An entry whose answers are in the data, with its column in the data table.
  /// </summary>
  public class EntryDataInfo
  {
    public Entry entry;
    public int columnInData;

    /// <summary>
    /// Type of the entry's data column.
    /// </summary>
    public System.Type dataType;
  }
}
