namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A test on one named entry, possibly negated. Syntax: [!]Name/E (empty), /M (multi coded),
  /// /S (single coded), /N (not valid); the subclasses add values, texts and comparisons.
  /// </summary>
  public class DefTestEntry : DefTest
  {
    public string EntryName;

    public bool NegativeTest;

    /// <summary>
    /// One-based position of the entry found by the reference check; 0 if not found.
    /// </summary>
    public int LastBase1;

    public DefTestEntry()
    {
    }

    public DefTestEntry(string nameNew, bool isNot, DefTestTypes typeNew) : base(typeNew)
    {
      EntryName = nameNew == null ? null : nameNew.Trim();
      NegativeTest = isNot;
    }

    public bool TestIsNegative { get { return NegativeTest; } }

    public virtual bool TestIsInteger { get { return false; } }

    public virtual bool TestIsFloat { get { return false; } }

    public virtual bool TestIsCharacter { get { return false; } }

    public new DefTestEntry Clone()
    {
      return (DefTestEntry)base.Clone();
    }

    /// <summary>
    /// The part after "Name/" in the syntax.
    /// </summary>
    protected virtual string SpecToString()
    {
      switch (TestType)
      {
        case DefTestTypes.Empty: return "E";
        case DefTestTypes.MultiCoded: return "M";
        case DefTestTypes.SingleCoded: return "S";
        case DefTestTypes.NotValid: return "N";
      }
      return "?";
    }

    /// <summary>
    /// The syntax of this test with other entry names (as when names are exported or renamed);
    /// null for compareName keeps the compared entry's own name.
    /// </summary>
    public virtual string ToStringThisName(string name, string compareName)
    {
      return (NegativeTest ? "!" : "") + name + "/" + SpecToString();
    }

    public override string ToStringQDF()
    {
      return ToStringThisName(EntryName, null);
    }
  }
}
