namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A format holding a long value
    /// </summary>
    public class FormatInfoNumeric : FormatInfo
    {
        /// <summary>
        /// Value of the format
        /// </summary>
        public long ValueLong { get; set; }

        /// <summary>
        /// Lowest value allowed
        /// </summary>
        public long Min { get; set; }
        /// <summary>
        /// Highest value allowed
        /// </summary>
        public long Max { get; set; }

        /// <summary>
        /// Constructor, the value given is the default
        /// </summary>
        public FormatInfoNumeric(string strName, string strDescription, FormatUsable usable, long value, long min, long max)
            : base(strName, strDescription, usable)
        {
            ValueLong = value;
            Min = min;
            Max = max;
        }

        /// <summary>
        /// A copy of this format holding another value, so that arrays sharing this one stay unchanged
        /// </summary>
        public FormatInfoNumeric NewValue(long value)
        {
            FormatInfoNumeric fiNew = (FormatInfoNumeric)MemberwiseClone();
            fiNew.ValueLong = value;
            return fiNew;
        }
    }
}
