namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// The kind of a report: the questionnaire, or the data summary saved to a file.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// The questionnaire.
        /// </summary>
        Questionnaire = 0,
        /// <summary>
        /// The data summary, saved to a file.
        /// </summary>
        Save = 1,
        /// <summary>
        /// The names the report form checks, the same kinds as above.
        /// </summary>
        eQuestionnaire = Questionnaire,
        eSummary = Save
    }
}
