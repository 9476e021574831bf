namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The kind of a licence
    /// </summary>
    public enum LicenceTypes
    {
        /// <summary>
        /// Not known
        /// </summary>
        Unknown = 0
    }
}
