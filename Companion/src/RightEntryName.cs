/*
 * Pairs an existing name with a replacement name.
 */
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;

namespace VeldaTro.Britenix.Program
{
    public class RightEntryName
    {
        public string StrOldName { get; set; }
        public string StrNewName { get; set; }

        public RightEntryName() { }
        /// <summary>
        /// Sets the replacement to an empty string rather than null; the parameterless constructor
        /// leaves both names null.
        /// </summary>
        public RightEntryName(string StrName)
        {
            StrOldName = StrName;
            StrNewName = "";
        }

    }

}
