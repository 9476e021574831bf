/*
 * Carries the settings, open streams and status flags for one spreadsheet-style file. These
 * include the loaded data set, encoding, separator and header and data row positions. CloseAll
 * closes the file stream and resets the status, and the finalizer calls it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Portable.Library
{
    public class SpreadFileDetails
    {
        public DataSet DsSpread { get; set; }

        public DataTable DtInUse { get; set; }

        public EntryLog ElLogSpread { get; set; }

        public DataLog DlLogSpread { get; set; }

        public Encoding EncodingSpread { get; set; }

        public BackgroundWorker BwSpread { get; set; }

        public FileStream FsSpread { get; set; }

        public TextReader TrSpread { get; set; }

        public GZipStream GzsSpread { get; set; }

        public StreamWriter SwSpread { get; set; }

        public DateTime WhenLastChanged { get; set; }

        public Regex RegexCSVSplit { get; set; }

        public MemoryStream MsSpread { get; set; }

        public ProjectDetailsPortable PdpForTripleS { get; set; }

        public CSVFileType CftSpread { get; set; }

        public long FileSize { get; set; }

        public long LinesShort { get; set; }

        public int WhichWorksheet { get; set; }

        public int HeaderLine { get; set; }

        public int MaxColumnsUsed { get; set; }

        public int DataStartRow { get; set; }

        public int LastEntryUsedBase1 { get; set;}

        public int[] EntriesBase1 { get; set; }

        public int[] EntriesMultiResponse { get; set; }

        public bool FromClipboard { get; set; }

        public bool UseTheseSettings { get; set; }

        public bool CombineShort { get; set; }

        public bool WasStopped { get; set; }

        public bool MessageEmpty { get; set; }

        public bool HasBeenLocked { get; set; }

        public bool HasFailedToLock { get; set; }

        public bool HasBeenChanged { get; set; }

        public bool Extracted { get; set; }

        public bool OutputUTF8BOM { get; set; }

        public bool NoHistory { get; set; }

        public string StrFullFileName { get; set; }

        public string StrFromString { get; set; }

        public string StrSeparator { get; set; }

        /// <summary>
        /// Leaves every member at its default, so no encoding, separator or row positions are set.
        /// </summary>
        public SpreadFileDetails()
        {
        }

        public SpreadFileDetails(bool ClassicUsable)
        {
            if (ClassicUsable)
            {
                EncodingSpread = Encoding.Default;
                StrSeparator = ",";
                OutputUTF8BOM = false;
            }
            else
            {
                EncodingSpread = new UTF8Encoding(true, false);
                StrSeparator = ",";
                OutputUTF8BOM = true;
            }
            WhenLastChanged = DateTime.Now;
            CftSpread = CSVFileType.Unknown;
            HeaderLine = 1;
            DataStartRow = 2;
        }

        /// <summary>
        /// Calls CloseAll again at collection. A repeat call only finds FsSpread already null and
        /// resets the flags once more.
        /// </summary>
        ~SpreadFileDetails()
        {
            CloseAll();
        }

        /// <summary>
        /// Only FsSpread is closed here. Errors from Close are swallowed, so the flags, FileSize
        /// and LinesShort are reset even if closing fails.
        /// </summary>
        public void CloseAll()
        {
            try
            {
                if (FsSpread != null)
                    FsSpread.Close();
            }
            catch
            {
            }
            FsSpread = null;
            HasBeenLocked = false;
            HasFailedToLock = false;
            HasBeenChanged = false;
            WasStopped = false;
            MessageEmpty = false;
            FileSize = 0;
            LinesShort = 0;
        }
    }
}
