namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A character format setting, written as the code followed by the character in quotes
    /// </summary>
    public class FormatSettingCharacter : FormatSetting
    {
        /// <summary>
        /// Character set
        /// </summary>
        public char ValueChar { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FormatSettingCharacter(int whichFormat, string strFormat, char valueChar)
            : base(whichFormat, strFormat)
        {
            ValueChar = valueChar;
        }

        /// <summary>
        /// As in the format syntax, e.g. CAZ'-'
        /// </summary>
        public override string ToString()
        {
            return StrFormat + "'" + ValueChar + "'";
        }
    }
}
