namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// What a weighting target stands for. The value is also the image index of the target in
    /// the image list of the weighting forms.
    /// </summary>
    public enum TargetCategory
    {
        /// <summary>
        /// Not used in the weighting.
        /// </summary>
        Ignore = 0,
        /// <summary>
        /// The target for all respondents.
        /// </summary>
        AllTarget = 1,
        /// <summary>
        /// Those outside the base.
        /// </summary>
        NotBase = 2,
        /// <summary>
        /// Those in the base.
        /// </summary>
        Base = 3,
        /// <summary>
        /// A response of a single response question.
        /// </summary>
        SingleResponse = 4,
        /// <summary>
        /// A response of a multiple response question.
        /// </summary>
        MultiResponse = 5,
        /// <summary>
        /// A rejected response.
        /// </summary>
        RejectResponse = 6,
        /// <summary>
        /// A quantity.
        /// </summary>
        Quantity = 7
    }
}
