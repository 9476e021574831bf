namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// The kind of a report.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// The questionnaire.
        /// </summary>
        Questionnaire = 0,
        /// <summary>
        /// The questionnaire, as a file to view.
        /// </summary>
        eQuestionnaire,
        /// <summary>
        /// The data summary, as a file to view.
        /// </summary>
        eSummary,
        /// <summary>
        /// Saved to a file.
        /// </summary>
        Save
    }
}
