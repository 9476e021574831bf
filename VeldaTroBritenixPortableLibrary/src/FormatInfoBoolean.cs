namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A format holding a bool value
    /// </summary>
    public class FormatInfoBoolean : FormatInfo
    {
        /// <summary>
        /// Value of the format
        /// </summary>
        public bool ValueBool { get; set; }

        /// <summary>
        /// Constructor, the value given is the default
        /// </summary>
        public FormatInfoBoolean(string strName, string strDescription, FormatUsable usable, bool value)
            : base(strName, strDescription, usable)
        {
            ValueBool = value;
        }

        /// <summary>
        /// A copy of this format holding another value, so that arrays sharing this one stay unchanged
        /// </summary>
        public FormatInfoBoolean NewValue(bool value)
        {
            FormatInfoBoolean fiNew = (FormatInfoBoolean)MemberwiseClone();
            fiNew.ValueBool = value;
            return fiNew;
        }
    }
}
