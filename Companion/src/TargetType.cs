namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How the figure of a weighting target is given.
    /// </summary>
    public enum TargetType
    {
        /// <summary>
        /// No figure.
        /// </summary>
        Ignore = 0,
        /// <summary>
        /// A percentage.
        /// </summary>
        Percentage,
        /// <summary>
        /// A value.
        /// </summary>
        Value,
        /// <summary>
        /// As it is without weighting.
        /// </summary>
        AsNotWeighted
    }
}
