namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A format holding a char value
    /// </summary>
    public class FormatInfoCharacter : FormatInfo
    {
        /// <summary>
        /// Value of the format
        /// </summary>
        public char ValueChar { get; set; }

        /// <summary>
        /// Constructor, the value given is the default
        /// </summary>
        public FormatInfoCharacter(string strName, string strDescription, FormatUsable usable, char value)
            : base(strName, strDescription, usable)
        {
            ValueChar = value;
        }

        /// <summary>
        /// A copy of this format holding another value, so that arrays sharing this one stay unchanged
        /// </summary>
        public FormatInfoCharacter NewValue(char value)
        {
            FormatInfoCharacter fiNew = (FormatInfoCharacter)MemberwiseClone();
            fiNew.ValueChar = value;
            return fiNew;
        }
    }
}
