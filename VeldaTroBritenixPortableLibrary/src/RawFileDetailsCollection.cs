using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The raw data files being read together, plus the memory file for edited lines.
    /// </summary>
    public class RawFileDetailsCollection : List<RawFileDetails>
    {
    }
}
