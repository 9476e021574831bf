namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An entry with the one-based position it had when listed (to be found again quickly).
  /// </summary>
  public class EntryListInfo
  {
    public int LastKnownBase1;
    public Entry EntryGet;

    public EntryListInfo(int positionBase1, Entry entryNew)
    {
      LastKnownBase1 = positionBase1;
      EntryGet = entryNew;
    }
  }
}
