/*
 * Holds project settings as mutable auto-properties with no validation or behavior, so each value
 * is whatever a caller last assigned.
 */
using System;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly.
    /// </summary>
    class QifDetails
    {
        public string strProjectFile 
        {
            get;
            set;
        }
        public string Type
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }
        public string DataFile
        {
            get;
            set;
        }
        /// <summary>
        /// Typed as a string rather than a bool, as is HasQuotas, so callers must agree on its
        /// values.
        /// </summary>
        public string HasSample
        {
            get;
            set;
        }
        public string SampleFile
        {
            get;
            set;
        }
        public string HasQuotas
        {
            get;
            set;
        }
        public string QuotaFile
        {
            get;
            set;
        }
        public string SerialMethod
        {
            get;
            set;
        }
        public string SerialFile
        {
            get;
            set;
        }
        public string InputLoc
        {
            get;
            set;
        }
        /// <summary>
        /// Defaults to zero until set, while the string properties default to null.
        /// </summary>
        public long QSNLastSerial
        {
            get;
            set;
        }
    }
}
