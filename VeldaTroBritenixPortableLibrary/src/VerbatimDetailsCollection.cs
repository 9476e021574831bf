using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Verbatim answers by serial and entry.
  /// </summary>
  public class VerbatimDetailsCollection : Dictionary<VerbatimKey, VerbatimDetails>
  {
  }
}
