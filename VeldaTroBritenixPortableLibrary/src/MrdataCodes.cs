namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Main codes of the record introductions in binary data files (see RawDataIntroSubs for the
    /// subtypes).
    /// </summary>
    public enum MrdataCodes : short
    {
        Dead = 0,
        /// <summary>
        /// A raw data line follows.
        /// </summary>
        RAWDATAINTRO = 100
    }
}
