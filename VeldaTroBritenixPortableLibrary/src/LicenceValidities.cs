namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How far a licence is in force
    /// </summary>
    public enum LicenceValidities
    {
        /// <summary>
        /// In force
        /// </summary>
        Valid,
        /// <summary>
        /// Past its end date
        /// </summary>
        Expired,
        /// <summary>
        /// Demonstration only
        /// </summary>
        Demonstration,
        /// <summary>
        /// In force for archive use
        /// </summary>
        Valid_Archive,
        /// <summary>
        /// In force for evaluation
        /// </summary>
        Valid_Evaluation
    }
}
