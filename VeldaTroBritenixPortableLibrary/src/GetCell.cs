using System;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Reads typed values from the cells of a data row. An empty cell (DBNull or null) gives the
    /// type's empty value: 0, false, DateTime.MinValue or an empty string.
    /// </summary>
    public static class GetCell
    {
        private static bool IsEmpty(object cell)
        {
            return cell == null || cell == DBNull.Value;
        }

        public static int GetIntFromDR(this object cell)
        {
            return IsEmpty(cell) ? 0 : Convert.ToInt32(cell);
        }

        public static long GetLongFromDR(object cell)
        {
            return IsEmpty(cell) ? 0L : Convert.ToInt64(cell);
        }

        public static double GetDoubleFromDR(object cell)
        {
            return IsEmpty(cell) ? 0.0 : Convert.ToDouble(cell);
        }

        public static bool GetBoolFromDR(object cell)
        {
            return !IsEmpty(cell) && Convert.ToBoolean(cell);
        }

        public static DateTime GetDateTimeFromDR(this object cell)
        {
            return IsEmpty(cell) ? DateTime.MinValue : Convert.ToDateTime(cell);
        }

        /// <summary>
        /// The cell as text in the current culture, using Format for values that take one.
        /// </summary>
        public static string GetStringFromDR(object cell, string Format = null)
        {
            return ToText(cell, Format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The cell as text; with NullIfEmpty an empty cell gives null rather than an empty string.
        /// </summary>
        public static string GetStringFromDR(object cell, bool NullIfEmpty)
        {
            return NullIfEmpty && IsEmpty(cell) ? null : GetStringFromDR(cell);
        }

        /// <summary>
        /// The cell as text that reads back the same on any machine (invariant culture).
        /// </summary>
        public static string GetPortableStringFromDR(object cell, string Format = null)
        {
            return ToText(cell, Format, CultureInfo.InvariantCulture);
        }

        private static string ToText(object cell, string Format, IFormatProvider ifp)
        {
            if (IsEmpty(cell))
                return string.Empty;
            if (!string.IsNullOrEmpty(Format) && cell is IFormattable f)
                return f.ToString(Format, ifp);
            return Convert.ToString(cell, ifp);
        }
    }
}
