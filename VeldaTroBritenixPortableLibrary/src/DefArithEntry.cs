namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An arithmetic part taking the value of a named entry (Name), or a function of one entry:
  /// count(Name) (answers given) or score(Name) (score of the answer).
  /// </summary>
  public class DefArithEntry : DefArith
  {
    public string EntryName;

    /// <summary>
    /// One-based position of the entry found by the reference check; 0 if not found.
    /// </summary>
    public int LastBase1;

    public DefArithEntry()
    {
    }

    public DefArithEntry(string nameNew) : this(DefArithTypes.ValueEntry, nameNew)
    {
    }

    public DefArithEntry(DefArithTypes typeNew, string nameNew) : base(typeNew)
    {
      EntryName = nameNew == null ? null : nameNew.Trim();
    }

    public override string ToStringQDF()
    {
      if (ArithType == DefArithTypes.FunctionCount) return "count(" + EntryName + ")";
      if (ArithType == DefArithTypes.FunctionScore) return "score(" + EntryName + ")";
      return EntryName;
    }
  }
}
