namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One part of an arithmetic definition: an operator or bracket here ("+ - * / ( )"); values,
  /// entries and functions in the subclasses. Not saved itself: the collection is saved as its
  /// syntax text.
  /// </summary>
  public class DefArith
  {
    public DefArithTypes ArithType;

    /// <summary>
    /// Bracket depth, for display.
    /// </summary>
    public int OrderLevel;

    public DefArith()
    {
    }

    public DefArith(DefArithTypes typeNew)
    {
      ArithType = typeNew;
    }

    public bool ArithIsOpen { get { return ArithType == DefArithTypes.ControlOpen; } }

    public bool ArithIsClose { get { return ArithType == DefArithTypes.ControlClose; } }

    public bool ArithIsOperator
    {
      get
      {
        return ArithType == DefArithTypes.ControlPlus || ArithType == DefArithTypes.ControlMinus
          || ArithType == DefArithTypes.ControlTimes || ArithType == DefArithTypes.ControlDivide;
      }
    }

    public bool ArithIsFunction { get { return ArithType >= DefArithTypes.FunctionCount; } }

    public bool ArithIsConstant { get { return ArithType == DefArithTypes.ValueConstant; } }

    public bool ArithRefersToEntry { get { return ArithType == DefArithTypes.ValueEntry; } }

    /// <summary>
    /// A function of one entry (count or score).
    /// </summary>
    public bool ArithIsSimpleFunction { get { return ArithType == DefArithTypes.FunctionCount || ArithType == DefArithTypes.FunctionScore; } }

    /// <summary>
    /// Anything giving a value: constant, entry or function.
    /// </summary>
    public bool ArithIsValue { get { return ArithType >= DefArithTypes.ValueConstant; } }

    /// <summary>
    /// Operators by precedence: minus reports plus, divide reports times; others unchanged.
    /// </summary>
    public DefArithTypes ArithTypeMerged
    {
      get
      {
        if (ArithType == DefArithTypes.ControlMinus) return DefArithTypes.ControlPlus;
        if (ArithType == DefArithTypes.ControlDivide) return DefArithTypes.ControlTimes;
        return ArithType;
      }
    }

    public virtual DefArith Clone()
    {
      return (DefArith)MemberwiseClone();
    }

    public virtual string ToStringQDF()
    {
      switch (ArithType)
      {
        case DefArithTypes.ControlPlus: return "+";
        case DefArithTypes.ControlMinus: return "-";
        case DefArithTypes.ControlTimes: return "*";
        case DefArithTypes.ControlDivide: return "/";
        case DefArithTypes.ControlOpen: return "(";
        case DefArithTypes.ControlClose: return ")";
      }
      return "?";
    }

    /// <summary>
    /// Readable text: operators in words, other parts as in the syntax.
    /// </summary>
    public virtual string ToText()
    {
      switch (ArithType)
      {
        case DefArithTypes.ControlPlus: return AllTexts.CON_Arithmetic_Plus;
        case DefArithTypes.ControlMinus: return AllTexts.CON_Arithmetic_Minus;
        case DefArithTypes.ControlTimes: return AllTexts.CON_Arithmetic_Times;
        case DefArithTypes.ControlDivide: return AllTexts.CON_Arithmetic_Divide;
      }
      return ToStringQDF();
    }

    public override string ToString()
    {
      return ToStringQDF();
    }
  }
}
