namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One entry named inside a min or max function.
  /// </summary>
  public class DefArithMMEntry
  {
    public string EntryName;

    /// <summary>
    /// One-based position found by the reference check; 0 if not found.
    /// </summary>
    public int LastBase1;

    public DefArithMMEntry(string nameNew)
    {
      EntryName = nameNew == null ? null : nameNew.Trim();
    }
  }
}
