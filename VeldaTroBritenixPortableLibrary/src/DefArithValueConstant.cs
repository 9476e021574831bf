using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An arithmetic part holding a constant (which may also be "missing").
  /// </summary>
  public class DefArithValueConstant : DefArith
  {
    public MRdouble ArithConstant;

    public DefArithValueConstant(MRdouble constantNew) : base(DefArithTypes.ValueConstant)
    {
      ArithConstant = constantNew;
    }

    /// <summary>
    /// Invariant number text; a constant that is not a valid value writes as empty.
    /// </summary>
    public override string ToStringQDF()
    {
      return ArithConstant.Gt == GeneralTypes.ValidValue ? ArithConstant.Value.ToString("R", CultureInfo.InvariantCulture) : "";
    }
  }
}
