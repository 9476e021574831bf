using System;

namespace VeldaTro.Britenix.Library
{
    //------------------------------------------------
    public class ReportDetails
    {
        /// <summary>
        /// Settings for one report; every field is public and unset until the caller fills it, so
        /// ExtraTypes may be null.
        /// </summary>
        public ReportType rt;           // format of the report
        public string FileName;         // file in which to save report
        public string strStyleHTML;         // style, if report is in html
        public object ClassObjectToReport;    // class object to be reported on
        public Type[] ExtraTypes;       // any "composite" classes within object (needed for XML serialisation)  
        //---------------------------------------------
        public ReportDetails()
        { }
    }
}
