using System;
using System.Linq;
using System.Reflection;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Names of enum values for showing. A value that has other names (aliases) may come out of
    /// ToString under any of them, so these give the name it was declared under first.
    /// </summary>
    public static class EnumNames
    {
        /// <summary>
        /// The first name declared for a value (e.g. Character, not DataAlphaNumeric), or its
        /// ToString when no member has it.
        /// </summary>
        public static string FirstName(Enum value)
        {
            FieldInfo fi = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => value.Equals(f.GetValue(null)));
            return fi == null ? value.ToString() : fi.Name;
        }
    }
}
