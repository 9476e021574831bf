namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Extension codes of the record introductions in binary data files.
    /// </summary>
    public enum MRDataCodeExtensions : short
    {
        None = 0,
        /// <summary>
        /// Records identified by serial number and sequence (second version).
        /// </summary>
        UniqueIDV2 = 2
    }
}
