namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Options stored, encrypted, in an analysis file (see AnalysisFileHeader.Options)
    /// </summary>
    public class AnalysisFileOptions
    {
        /// <summary>
        /// Name of the analysis file, without its folder and ending
        /// </summary>
        public string StrFileName { get; set; }
    }
}
