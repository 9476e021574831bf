using System;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A test of an entry against a value (response number or number): Name/3 (one value),
  /// Name/3-5 (range), Name/&gt;3, Name/&lt;3. Values start as floats; DefToInteger rounds them.
  /// </summary>
  public class DefTestValue : DefTestEntry
  {
    public double TestValueFloat;

    public double TestValueHighFloat;

    private bool isInteger;

    public DefTestValue()
    {
    }

    public DefTestValue(string nameNew, bool isNot, DefTestTypes typeNew, double value) : base(nameNew, isNot, typeNew)
    {
      TestValueFloat = value;
      TestValueHighFloat = value;
    }

    /// <summary>
    /// A range test from one value to another (in either order).
    /// </summary>
    public DefTestValue(string nameNew, bool isNot, double from, double to) : base(nameNew, isNot, DefTestTypes.Range)
    {
      TestValueFloat = Math.Min(from, to);
      TestValueHighFloat = Math.Max(from, to);
    }

    public long TestValue { get { return (long)Math.Round(TestValueFloat); } }

    public long TestValueHigh { get { return (long)Math.Round(TestValueHighFloat); } }

    public override bool TestIsInteger { get { return isInteger; } }

    public override bool TestIsFloat { get { return !isInteger; } }

    /// <summary>
    /// Rounds the values to whole numbers and marks the test as integer.
    /// </summary>
    public void DefToInteger()
    {
      isInteger = true;
      TestValueFloat = TestValue;
      TestValueHighFloat = TestValueHigh;
    }

    /// <summary>
    /// The most decimal places either value needs (0 for integer tests).
    /// </summary>
    public int HowManyDecimalPlaces()
    {
      if (isInteger) return 0;
      return Math.Max(Decimals(TestValueFloat), Decimals(TestValueHighFloat));
    }

    private static int Decimals(double d)
    {
      string s = d.ToString("R", CultureInfo.InvariantCulture);
      int i = s.IndexOf('.');
      return i < 0 ? 0 : s.Length - i - 1;
    }

    private string Show(double d)
    {
      return isInteger ? Math.Round(d).ToString(CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
    }

    public string ValueToString() { return Show(TestValueFloat); }

    public string ValueEndToString() { return Show(TestValueHighFloat); }

    protected override string SpecToString()
    {
      switch (TestType)
      {
        case DefTestTypes.Range: return ValueToString() + "-" + ValueEndToString();
        case DefTestTypes.GreaterThan: return ">" + ValueToString();
        case DefTestTypes.LessThan: return "<" + ValueToString();
      }
      return ValueToString();
    }
  }
}
