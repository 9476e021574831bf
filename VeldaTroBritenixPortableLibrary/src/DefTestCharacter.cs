namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A test of a character entry against a text: [!]Name/"text".
  /// </summary>
  public class DefTestCharacter : DefTestEntry
  {
    public string TestString;

    public DefTestCharacter()
    {
    }

    public DefTestCharacter(string nameNew, bool isNot, string textNew) : base(nameNew, isNot, DefTestTypes.OneValue)
    {
      TestString = textNew ?? "";
    }

    public override bool TestIsCharacter { get { return true; } }

    /// <summary>
    /// Pads the text with spaces, or cuts it, to the field width it is compared with.
    /// </summary>
    public void SetLength(int length)
    {
      if (length < 0) return;
      TestString = TestString.Length > length ? TestString.Substring(0, length) : TestString.PadRight(length);
    }

    protected override string SpecToString()
    {
      return "\"" + TestString + "\"";
    }
  }
}
