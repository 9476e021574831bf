namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Key of a verbatim answer: respondent serial and entry (or column); equal when both are.
  /// </summary>
  public struct VerbatimKey
  {
    public long Serial;
    public int Entry;

    public VerbatimKey(long serialNew, int entryNew)
    {
      Serial = serialNew;
      Entry = entryNew;
    }
  }
}
