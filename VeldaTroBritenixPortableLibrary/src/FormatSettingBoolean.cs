namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A logical format setting, written as the code, or the code after N when false
    /// </summary>
    public class FormatSettingBoolean : FormatSetting
    {
        /// <summary>
        /// Value set
        /// </summary>
        public bool ValueBool { get; set; }

        /// <summary>
        /// True when the value is true
        /// </summary>
        public override bool IsLogicalTrue
        {
            get { return ValueBool; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FormatSettingBoolean(int whichFormat, string strFormat, bool valueBool)
            : base(whichFormat, strFormat)
        {
            ValueBool = valueBool;
        }

        /// <summary>
        /// As in the format syntax, e.g. ABF or NABF
        /// </summary>
        public override string ToString()
        {
            return (ValueBool ? "" : "N") + StrFormat;
        }
    }
}
