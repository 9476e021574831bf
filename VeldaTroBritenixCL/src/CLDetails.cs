/*
 * Holds the state of one CL run that the helpers share: the project, table, PP and RT details,
 * file names, the log stream and run flags. The constructor stamps StartDateTime with the local
 * time of creation.
 */
using System;
using System.IO;

namespace VeldaTro.Britenix.CL
{
    public class CLDetails
    {
        public VeldaTro.Britenix.Portable.Library.ProjectDetailsPortable Pdp { set; get; }
        public VeldaTro.Britenix.Portable.Library.TablesDetailsClassic Tdc { set; get; }
        public PPDetails PPDetails { set; get; }
        public RTDetails RTDetails { set; get; }
        /// <summary>
        /// CLineToLog sets this to Failed when a log write fails, and after that writes nothing
        /// more.
        /// </summary>
        public CLProgress ClpProgress { set; get; }
        public DateTime StartDateTime { set; get; }
        public string StrPPOutFullName {set;get;}
        public int RunCLFailed { set; get; }
        /// <summary>
        /// Message boxes for PP warnings and errors are shown only when this is zero or below.
        /// </summary>
        public int Silent { set; get; }
        public int RunStopped { set; get; }
        public bool ShowDetails { set; get; }
        public bool IsUnicode { set; get; }
        public bool OldNames { set; get; }
        public string StrWholeScript { set; get; }
        public string StrSetupDir { set; get; }
        public string StrSetupFile { set; get; }
        public string StrHelpFullName { set; get; }
        public string StrScriptFullName { set; get; }
        public string StrLogFullName { set; get; }
        public string StrVersion { set; get; }
        public string StrProduct { set; get; }
        public StreamWriter StreamLog { set; get; }
        public  CLDetails()
        {
            StartDateTime = DateTime.Now;
        }
    }
}
