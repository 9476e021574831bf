namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Which kind of applied filter is added to an entry.
    /// </summary>
    public enum FiltersAppliedImages
    {
        /// <summary>
        /// Those who answered a question.
        /// </summary>
        Question = 0,
        /// <summary>
        /// Those who did not answer a question.
        /// </summary>
        NotQuestion,
        /// <summary>
        /// Those who gave a response.
        /// </summary>
        Response,
        /// <summary>
        /// Those who did not give a response.
        /// </summary>
        NotResponse
    }
}
