namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One part of a test definition: a control (bracket, and, or, true, false, reject) here, a test
  /// on an entry in the subclasses. Syntax of a control: "(" "!(" ")" "+" (or) "*" (and) "t" "f" "r".
  /// Not saved itself: the collection is saved as its syntax text.
  /// </summary>
  public class DefTest
  {
    public DefTestTypes TestType;

    /// <summary>
    /// Bracket depth, set by DefTestCollection.GetLevels.
    /// </summary>
    public int OrderLevel;

    public DefTest()
    {
    }

    public DefTest(DefTestTypes typeNew)
    {
      TestType = typeNew;
    }

    public bool TestIsOpen { get { return TestType == DefTestTypes.ControlOpen || TestType == DefTestTypes.ControlNotOpen; } }

    public bool TestIsClose { get { return TestType == DefTestTypes.ControlClose || TestType == DefTestTypes.ControlNotClose; } }

    public bool TestIsOperator { get { return TestType == DefTestTypes.ControlAnd || TestType == DefTestTypes.ControlOr; } }

    public bool TestIsSpecial
    {
      get { return TestType == DefTestTypes.ControlSpecialFalse || TestType == DefTestTypes.ControlSpecialReject || TestType == DefTestTypes.ControlSpecialTrue; }
    }

    /// <summary>
    /// A test of one entry (value, range, character or answer kind).
    /// </summary>
    public bool TestRefersToEntry
    {
      get
      {
        switch (TestType)
        {
          case DefTestTypes.Empty:
          case DefTestTypes.MultiCoded:
          case DefTestTypes.SingleCoded:
          case DefTestTypes.NotValid:
          case DefTestTypes.OneValue:
          case DefTestTypes.GreaterThan:
          case DefTestTypes.LessThan:
          case DefTestTypes.Range:
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// A comparison of two entries.
    /// </summary>
    public bool TestRefersToEntryCompare
    {
      get { return TestType == DefTestTypes.CompareEqualTo || TestType == DefTestTypes.CompareGreaterThan || TestType == DefTestTypes.CompareLessThan; }
    }

    public virtual DefTest Clone()
    {
      return (DefTest)MemberwiseClone();
    }

    public virtual string ToStringQDF()
    {
      switch (TestType)
      {
        case DefTestTypes.ControlOpen: return "(";
        case DefTestTypes.ControlNotOpen: return "!(";
        case DefTestTypes.ControlClose:
        case DefTestTypes.ControlNotClose: return ")";
        case DefTestTypes.ControlOr: return "+";
        case DefTestTypes.ControlAnd: return "*";
        case DefTestTypes.ControlSpecialTrue: return "t";
        case DefTestTypes.ControlSpecialFalse: return "f";
        case DefTestTypes.ControlSpecialReject: return "r";
      }
      return "?";
    }

    public override string ToString()
    {
      return ToStringQDF();
    }
  }
}
