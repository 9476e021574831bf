namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A comparison of an entry's value with another entry's: [!]Name=Other, Name&gt;Other, Name&lt;Other.
  /// </summary>
  public class DefTestValueCompare : DefTestEntry
  {
    public string CompareEntryName;

    /// <summary>
    /// One-based position of the compared entry found by the reference check; 0 if not found.
    /// </summary>
    public int CompareLastBase1;

    public DefTestValueCompare()
    {
    }

    public DefTestValueCompare(string nameNew, bool isNot, DefTestTypes typeNew, string compareNew) : base(nameNew, isNot, typeNew)
    {
      CompareEntryName = compareNew == null ? null : compareNew.Trim();
    }

    public override string ToStringThisName(string name, string compareName)
    {
      string op = TestType == DefTestTypes.CompareGreaterThan ? ">" : (TestType == DefTestTypes.CompareLessThan ? "<" : "=");
      return (NegativeTest ? "!" : "") + name + op + (compareName ?? CompareEntryName);
    }
  }
}
