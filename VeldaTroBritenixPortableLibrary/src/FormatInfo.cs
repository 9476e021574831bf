namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One format of the format table (FiArray): its code, description, where it may be used and its value
    /// </summary>
    public abstract class FormatInfo
    {
        /// <summary>
        /// Three letter code of the format
        /// </summary>
        public string StrName { get; set; }
        /// <summary>
        /// Description shown to the user
        /// </summary>
        public string StrDescription { get; set; }
        /// <summary>
        /// Where the format may be used
        /// </summary>
        public FormatUsable Usable { get; set; }
        /// <summary>
        /// The format may not be set in global settings
        /// </summary>
        public bool NotAllowedInGlobal { get; set; }
        /// <summary>
        /// The format may be set on an overlay table
        /// </summary>
        public bool AllowedOnOverlay { get; set; }
        /// <summary>
        /// Ask for the format when no printer is found (STP)
        /// </summary>
        public bool AskForSTP { get; set; }

        /// <summary>
        /// The format is obsolete or unknown, so no longer valid
        /// </summary>
        public bool NotValidFormat
        {
            get { return Usable == FormatUsable.Obsolete || Usable == FormatUsable.Unknown; }
        }

        /// <summary>
        /// The format can only be used by the CL language
        /// </summary>
        public bool CLOnlyFormat
        {
            get { return Usable == FormatUsable.CLCompile || Usable == FormatUsable.CLExecute || Usable == FormatUsable.CLPrint; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected FormatInfo(string strName, string strDescription, FormatUsable usable)
        {
            StrName = strName;
            StrDescription = strDescription;
            Usable = usable;
        }
    }
}
