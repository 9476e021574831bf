using System.Data;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Data set of the licensed modules, read from the program's module list resource; its tables come from the XML read into it
    /// </summary>
    public class ModuleList : DataSet
    {
    }
}
