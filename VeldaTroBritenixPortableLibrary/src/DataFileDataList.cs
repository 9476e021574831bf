using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Data files to read or in use, as indexes into the program's DataFileDataCollection.
    /// </summary>
    public class DataFileDataList : List<int>
    {
    }
}
