namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How a weighting target is used.
    /// </summary>
    public enum TargetUsage
    {
        /// <summary>
        /// Not used.
        /// </summary>
        Ignore = 0,
        /// <summary>
        /// Weighted to the target.
        /// </summary>
        Target,
        /// <summary>
        /// Given a fixed weight.
        /// </summary>
        Fixed,
        /// <summary>
        /// Keeps the weight it has.
        /// </summary>
        KeepExisting,
        /// <summary>
        /// All weighted to zero.
        /// </summary>
        AllZero
    }
}
