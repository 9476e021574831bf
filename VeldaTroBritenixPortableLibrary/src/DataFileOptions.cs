namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How a data file is to be opened and read: checks made, whether it is updated, must be read whole, and why it is read
    /// </summary>
    public class DataFileOptions
    {
        /// <summary>
        /// Checks made on the data while reading
        /// </summary>
        public DataEditChecks Dec { get; set; }
        /// <summary>
        /// The file will be updated (written back)
        /// </summary>
        public bool WillUpdate { get; set; }
        /// <summary>
        /// A partial read is not enough, the whole file must be read
        /// </summary>
        public bool MustBeWhole { get; set; }
        /// <summary>
        /// Why the data is not referenced by the project
        /// </summary>
        public DataNotReferenced Dnr { get; set; }
        /// <summary>
        /// Read for combining data files
        /// </summary>
        public bool ForCombine { get; set; }
        /// <summary>
        /// Read as the source file of input data
        /// </summary>
        public bool ForInputData { get; set; }
        /// <summary>
        /// The data has been cleaned
        /// </summary>
        public bool IsCleaned { get; set; }
        /// <summary>
        /// The data may need reloading after it was read
        /// </summary>
        public bool MayNeedReload { get; set; }
        /// <summary>
        /// The file may not be prepared first
        /// </summary>
        public bool MustNotBePrepared { get; set; }
        /// <summary>
        /// Read to build a sample for CATI
        /// </summary>
        public bool BuildingSampleForCATI { get; set; }
        /// <summary>
        /// Name of the file to read without asking
        /// </summary>
        public string StrReadNamedFile { get; set; }

        /// <summary>
        /// Default options: no checks, not updated, partial reads allowed
        /// </summary>
        public DataFileOptions()
        {
        }

        /// <summary>
        /// Options with the checks, update and whole read given
        /// </summary>
        public DataFileOptions(DataEditChecks dec, bool willUpdate, bool mustBeWhole)
        {
            Dec = dec;
            WillUpdate = willUpdate;
            MustBeWhole = mustBeWhole;
        }
    }
}
