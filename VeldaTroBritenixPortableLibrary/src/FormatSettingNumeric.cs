namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A numeric format setting, written as the code followed by the number (U when unset)
    /// </summary>
    public class FormatSettingNumeric : FormatSetting
    {
        /// <summary>
        /// Value set, long.MinValue for U
        /// </summary>
        public long ValueLong { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FormatSettingNumeric(int whichFormat, string strFormat, long valueLong)
            : base(whichFormat, strFormat)
        {
            ValueLong = valueLong;
        }

        /// <summary>
        /// As in the format syntax, e.g. DPS2 or IFFU
        /// </summary>
        public override string ToString()
        {
            return StrFormat + (ValueLong == long.MinValue ? "U" : ValueLong.ToString());
        }
    }
}
