namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A response number read from the data (as for the codes of a multi answer).
  /// </summary>
  public class ResponseNumberValid
  {
    public int Number;
  }
}
