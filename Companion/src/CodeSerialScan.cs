/*
 * Plain data holders describing one serial scan: SerialScanDetails groups a serial number with its
 * call history, the entries to report, the content type, how it ended, its status, the try count
 * and a percent. The two smaller classes each describe one history record and one reported entry.
 * CodeSerialScan has no members.
 */
namespace VeldaTro.Britenix.Program
{
    using VeldaTro.Britenix.Portable.Library;
    using System;
    using System.Collections.Generic;
    class CodeSerialScan
    {
    }

    public class SerialScanDetails
    {
        public long Serial { get; set; }
        public List<SerialHistoryDetails> ShdList { get; set; }

        public List<SerialEntriesToReport> SetrWithData { get; set; }

        public FileContentType Fct { get; set; }

        public HowEnded HeEnded { get; set; }
        public SampleStatus SsStatus { get; set; }
        public int NumberOfTries { get; set; }
        public int Percent { get; set; }
    }

    public class SerialHistoryDetails
    {
        public DateTime DtCalled { get; set; }
        public string StrResult { get; set; }
        public string StrAgent { get; set; }
    }
    public class SerialEntriesToReport
    {
        public Entry EntryToReport { get; set; }
        public int ResponseNumber { get; set; }
    }

}
