/*
 * Declares a settable holder for flags, two counters, a DataFileData and a DataTable, plus an
 * empty CodeReflectExport class with no members.
 */
using VeldaTro.Britenix.Portable.Library;
using System.Data;

namespace VeldaTro.Britenix.Program
{
    public class VerbatimInfo
    {
        /// <summary>
        /// With no constructor, the flags start false, the counters zero and the object references
        /// null until a caller assigns them.
        /// </summary>
        public bool HasEntryColumn { get; set; }

        public bool WarnedUsingEntry { get; set; }
        public bool UseVerbatimRejected { get; set; }
        public int VerbatimReplaced { get; set; }
        public int VerbatimDuplicated { get; set; }
        public DataFileData Dfd { get; set; }
        public DataTable DtVerbatimRejected { get; set; }
    }
    public class CodeReflectExport
    {
    }
}
