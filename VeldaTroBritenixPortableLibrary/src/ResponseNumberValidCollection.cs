using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Response numbers read from the data.
  /// </summary>
  public class ResponseNumberValidCollection : List<ResponseNumberValid>
  {
  }
}
