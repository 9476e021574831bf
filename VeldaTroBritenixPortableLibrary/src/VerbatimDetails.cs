using System.Data;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One verbatim answer as read from a verbatim file row; Used once placed in the data.
  /// </summary>
  public class VerbatimDetails
  {
    public DataRow drOriginal;
    public string EntryName;
    public bool Used;

    public VerbatimDetails(DataRow drNew, string entryNew)
    {
      drOriginal = drNew;
      EntryName = entryNew;
    }
  }
}
