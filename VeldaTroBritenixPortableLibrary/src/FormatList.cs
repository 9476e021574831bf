using System.Data;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Data set of the formats; its tables come from the XML read into it
    /// </summary>
    public class FormatList : DataSet
    {
    }
}
