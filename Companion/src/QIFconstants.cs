namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The keys and values of the lines of a classic input (QIF) file; each line is a key
    /// followed by its value.
    /// </summary>
    public static class QIFconstants
    {
        /// <summary>Key of the project file.</summary>
        public const string StrProjectFile = "PROJECT FILE=";
        /// <summary>Key of the kind of input.</summary>
        public const string StrInputType = "INPUT TYPE=";
        /// <summary>Key of the title.</summary>
        public const string StrTitle = "TITLE=";
        /// <summary>Key of the main data file.</summary>
        public const string StrMainDataFile = "MAIN DATA FILE=";
        /// <summary>Key of whether there is a sample.</summary>
        public const string StrHasSample = "HAS SAMPLE=";
        /// <summary>Key of the sample file.</summary>
        public const string StrSampleFile = "SAMPLE FILE=";
        /// <summary>Key of whether there are quotas.</summary>
        public const string StrHasQuotas = "HAS QUOTAS=";
        /// <summary>Key of the quota file.</summary>
        public const string StrQuotaFile = "QUOTA FILE=";
        /// <summary>Key of how serial numbers are given.</summary>
        public const string StrSerialMethod = "SERIAL METHOD=";
        /// <summary>Key of the serial number file.</summary>
        public const string StrSerialFile = "SERIAL FILE=";
        /// <summary>Key of where the input files are.</summary>
        public const string StrInputLocation = "INPUT LOCATION=";
        /// <summary>Key of whether usage is logged.</summary>
        public const string StrLogUsage = "LOG USAGE=";
        /// <summary>Key of the last serial number used.</summary>
        public const string StrLastSerialUsed = "LAST SERIAL USED=";
        /// <summary>Key of the last serial number issued.</summary>
        public const string StrLastIssuedSerial = "LAST ISSUED SERIAL=";
        /// <summary>Input on paper.</summary>
        public const string StrPaper = "PAPER";
        /// <summary>Input by personal interview on a computer.</summary>
        public const string StrCAPI = "CAPI";
        /// <summary>Input by telephone.</summary>
        public const string StrTelephone = "TELEPHONE";
        /// <summary>Serial numbers are issued.</summary>
        public const string StrIssue = "ISSUE";
        /// <summary>Serial numbers are chosen and remembered.</summary>
        public const string StrRemember = "REMEMBER";
        /// <summary>Files named in full, on this computer.</summary>
        public const string StrLocal = "LOCAL";
        /// <summary>Files named without folder.</summary>
        public const string StrRemote = "REMOTE";
        /// <summary>Yes.</summary>
        public const string StrYes = "YES";
        /// <summary>No.</summary>
        public const string StrNo = "NO";
    }
}
