using System;
using System.IO;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One raw data file being read or written: its name, type, line treatment and open streams.
    /// </summary>
    public class RawFileDetails
    {
        public string FullFileName { get; set; }

        public string FileName { get { return Path.GetFileName(FullFileName); } }

        public RawDataTypes RawDataType { get; set; }

        public RawDataTypes RawDataTypeExtension { get; set; }

        public Encoding Encoding { get; set; }

        public Stream StreamRawData { get; set; }

        public StreamReader StreamAsText { get; set; }

        public BinaryReader BinaryReader { get; set; }

        public BinaryWriter BinaryWriter { get; set; }

        public long FileSize { get; set; }

        public DateTime WhenLastChanged { get; set; }

        public bool DoRead { get; set; }

        public bool DoCollate { get; set; }

        public int ColumnsPerLine { get; set; }

        public int PaddingAfter { get; set; }

        public int FixedColumnWidth { get; set; }

        public bool AcceptBlankLines { get; set; }

        public bool IsFixedLineSize { get; set; }

        public bool CombineShortLines { get; set; }

        public bool SplitLines { get; set; }

        public bool HasBeenLocked { get; set; }

        public bool HasFailedToLock { get; set; }

        /// <summary>
        /// Set once the user has been told that the file is empty.
        /// </summary>
        public bool MessageEmpty { get; set; }

        /// <summary>
        /// True for the memory file that holds edited lines.
        /// </summary>
        public bool IsInMemory { get { return StreamRawData is MemoryStream; } }

        public RawFileDetails(string FullFileNameNew)
        {
            FullFileName = FullFileNameNew;
            Encoding = Encoding.Default;
        }

        /// <summary>
        /// Closes the readers, writer and stream; the file is no longer locked.
        /// </summary>
        public void CloseAll()
        {
            // The writer is flushed before the stream under it closes.
            BinaryWriter?.Flush();
            StreamAsText?.Dispose();
            BinaryReader?.Dispose();
            BinaryWriter?.Dispose();
            StreamRawData?.Dispose();
            StreamAsText = null;
            BinaryReader = null;
            BinaryWriter = null;
            StreamRawData = null;
            HasBeenLocked = false;
        }
    }
}
