using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One format set in a list of formats (of a table, globally or in an overlay), pointing to the format table
    /// </summary>
    public abstract class FormatSetting : IComparable<FormatSetting>
    {
        /// <summary>
        /// Index of the format in the format table (FiArray)
        /// </summary>
        public int WhichFormat { get; set; }
        /// <summary>
        /// Three letter code of the format
        /// </summary>
        public string StrFormat { get; set; }
        /// <summary>
        /// Description shown to the user
        /// </summary>
        public string StrDescription { get; set; }
        /// <summary>
        /// Set here rather than shown with its default value
        /// </summary>
        public bool IsSetHere { get; set; }

        /// <summary>
        /// A logical format that is set true
        /// </summary>
        public virtual bool IsLogicalTrue
        {
            get { return false; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected FormatSetting(int whichFormat, string strFormat)
        {
            WhichFormat = whichFormat;
            StrFormat = strFormat;
        }

        /// <summary>
        /// A copy of this setting
        /// </summary>
        public FormatSetting Clone()
        {
            return (FormatSetting)MemberwiseClone();
        }

        /// <summary>
        /// Sort by position in the format table
        /// </summary>
        public int CompareTo(FormatSetting other)
        {
            return other == null ? 1 : WhichFormat.CompareTo(other.WhichFormat);
        }
    }
}
