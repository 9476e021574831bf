namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How reading one input file went.
    /// </summary>
    public enum ReadStatus
    {
        /// <summary>
        /// Not read yet.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Read without problems.
        /// </summary>
        AllOK,
        /// <summary>
        /// The file has no data.
        /// </summary>
        Empty,
        /// <summary>
        /// Reading failed.
        /// </summary>
        Failed
    }
}
