using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Header of an analysis file: who made it and when, its key, and its encrypted parts
    /// </summary>
    public class AnalysisFileHeader
    {
        /// <summary>
        /// Version of the file layout
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Name of the project the file was made from
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// User that made the file
        /// </summary>
        public string UserCreated { get; set; }
        /// <summary>
        /// When the file was made
        /// </summary>
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Random part of the key
        /// </summary>
        public byte[] Key { get; set; }
        /// <summary>
        /// Encrypted AnalysisFileOptions
        /// </summary>
        public byte[] Options { get; set; }
        /// <summary>
        /// Encrypted questionnaire (the project)
        /// </summary>
        public byte[] Questionnaire { get; set; }
        /// <summary>
        /// Encrypted data set
        /// </summary>
        public byte[] DataSet { get; set; }
    }
}
