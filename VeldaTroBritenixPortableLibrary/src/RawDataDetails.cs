/*
 * Indexes one or more raw survey data files of several text and binary kinds, groups their lines
 * by serial number, and lets callers read, edit, tidy and write those lines. A Prepare method
 * registers or reconfigures a file. RawDataBackground then runs RawSetType, which settles the kind
 * and encoding, starts an in-memory file and scans every line into RawLinePosition entries holding
 * file index, byte offset, length, serial and card. RawCollate groups those entries into
 * RawSerialDetail blocks, and RawCollateCheck flags faulty, duplicated and missing data. Edits and
 * tidies append each changed line to the memory stream and repoint its entry there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.ComponentModel;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Holds the state for one raw data session: the registered files, the line index, the serial
    /// grouping and running sizes, all tied to the project settings in Pdp. Disposing or finalising
    /// clears and closes every registered file.
    /// </summary>
    public class RawDataDetails: IDisposable
    {
        /// <summary>
        /// Worker stored by each Prepare method. Every long loop checks it for cancellation and
        /// reports progress through it; a null worker skips both.
        /// </summary>
        private BackgroundWorker bwRaw;
        public ProjectDetailsPortable Pdp { get; set; }
        public bool BuildingSampleForCATI { get; set; } = false;
        public bool FixedLength { get; set; } = false;

        /// <summary>
        /// Number of characters read from the start of a file whose kind is still Unknown, used to
        /// count character classes and guess the kind.
        /// </summary>
        private const int MaxFirstBlock = 100000;
        private const int MinFirstBlock = 1;

        #region Private variables

        /// <summary>
        /// Registered files, addressed by Int16 index. The current source file sits at
        /// indexCurrentFile and the in-memory edit file at indexMemory, and every RawLinePosition
        /// refers back into this list by that index.
        /// </summary>
        private RawFileDetailsCollection rfdc;          // possibly more than one raw data file

        /// <summary>
        /// One entry per accepted line, in scan order until sorted; each scan builds a new
        /// collection, so earlier entries are dropped.
        /// </summary>
        private RawLinePositionCollection rlpc;         // the line array
        /// <summary>
        /// Serial blocks built by RawCollate; null before collation and after RawCollateOff.
        /// </summary>
        private RawSerialDetailCollection rsdc;         // the serial array
        /// <summary>
        /// Log that RawDataBackground passes to the type check, the scan and collation, and that
        /// text writes use for failures.
        /// </summary>
        private DataLog dlLogCurrent = null;
        /// <summary>
        /// Widest line seen, in columns or characters, seeded with the largest of the job, serial
        /// and card end locations; fixed-size reads, edits and new lines can widen it.
        /// </summary>
        private int maxLineLength;
        private int serialsInTotal;
        /// <summary>
        /// Length of a whole serial record. For card data it covers each card's slot at card times
        /// DigitsForCardDivisor; otherwise collation raises it to at least maxLineLength.
        /// </summary>
        private int maxSerialLength;
        /// <summary>
        /// Counts of records whose serial or card field RawGetID could not read; they accumulate
        /// over every call, including rescans and edits.
        /// </summary>
        private int faultySerials;
        private int faultyCards;
        /// <summary>
        /// Index of the current file in rfdc; -1 means none, and the properties below then return
        /// false, zero, Unknown or null.
        /// </summary>
        private Int16 indexCurrentFile = -1;
        /// <summary>
        /// Slot of the in-memory file in rfdc, -1 until RawMemoryStart registers it.
        /// </summary>
        private Int16 indexMemory = -1;
        /// <summary>
        /// Set by RawSetType and RawDataOpenWrite. It chooses between the Int16 and string paths in
        /// edits and tidies, and the memory file's encoding.
        /// </summary>
        private bool isBinary;               // true if txt from binary .CBA, .CBE or CSI
        private bool hasBeenChanged = false; // true if edited
        private bool showHowType = true;     // to check if user wants type of file to be checked
        /// <summary>
        /// Cleared by each Prepare method and set when a scan or collation sees a cancellation
        /// request.
        /// </summary>
        private bool wasStopped;             // to tell me whether reading and collation complete
        #endregion

        #region Public properties
           
        /// <summary>
        /// Set this before RawDataBackground, because that method hands it to RawSetType and
        /// RawCollate as their log.
        /// </summary>
        public DataLog DataLogCurrent { get => dlLogCurrent; set => dlLogCurrent = value; }
        public int MaxLineLength { get => maxLineLength; }
        public int SerialsInTotal { get => serialsInTotal; }
        public int MaxSerialLength { get => maxSerialLength; }
        public int FaultySerials { get => faultySerials; }
        public int FaultyCards { get => faultyCards; }
        public bool IsBinary { get => isBinary; }
        public bool HasBeenChanged { get => hasBeenChanged; }
        public bool WasStopped { get => wasStopped; }
        public bool ShowHowType { get => showHowType; }
        public RawSerialDetailCollection RawSerialDetailCollection { get => rsdc; }
        public RawLinePositionCollection RawLinePositions { get => rlpc; }
        /// <summary>
        /// Zero until a scan has built the line index.
        /// </summary>
        public int LinesInTotal
        {
            get
            {
                if (rlpc != null) { return rlpc.Count; }
                return 0;
            }
        }
        /// <summary>
        /// These settings read through to the current file, so they change whenever a new file is
        /// registered or RawDataTreatmentPrepare alters it.
        /// </summary>
        public bool SplitLines
        {
            get {
                if (indexCurrentFile < 0) { return false; }
                return rfdc[indexCurrentFile].SplitLines;
            }
        }
        public bool AcceptBlankLines
        {
            get
            {
                if (indexCurrentFile < 0) { return false; }
                return rfdc[indexCurrentFile].AcceptBlankLines;
            }
        }
        public bool IsFixedLineSize
        {
            get
            {
                if (indexCurrentFile < 0) { return false; }
                return rfdc[indexCurrentFile].IsFixedLineSize;
            }
        }
        public bool CombineShortLines
        {
            get
            {
                if (indexCurrentFile < 0) { return false; }
                return rfdc[indexCurrentFile].CombineShortLines;
            }
        }
        public int FixedColumnWidth
        {
            get
            {
                if (indexCurrentFile < 0) { return 0; }
                return rfdc[indexCurrentFile].FixedColumnWidth;
            }
        }
        public int PaddingAfter
        {
            get
            {
                if (indexCurrentFile < 0) { return 0; }
                return rfdc[indexCurrentFile].PaddingAfter;
            }
        }
        public int ColumnsPerLine
        {
            get
            {
                if (indexCurrentFile < 0 )            { return 0; }
                return rfdc[indexCurrentFile].ColumnsPerLine;
            }
        }
        public RawDataTypes RawDataType
        {
            get
            {
                if (indexCurrentFile < 0) { return RawDataTypes.Unknown; }
                return rfdc[indexCurrentFile].RawDataType;
            }
        }
        public RawDataTypes RawDataTypeExtension
        {
            get
            {
                if (indexCurrentFile < 0) { return RawDataTypes.Unknown; }
                return rfdc[indexCurrentFile].RawDataTypeExtension;
            }
        }
        public string FullFileName
        {
            get
            {
                if (indexCurrentFile < 0) { return null; }
                return rfdc[indexCurrentFile].FullFileName;
            }
        }
        public string FileName
        {
            get
            {
                if (indexCurrentFile < 0) { return null; }
                return rfdc[indexCurrentFile].FileName;
            }
        }
        /// <summary>
        /// Position order is reported when no line index exists yet.
        /// </summary>
        public RawLinePositionOrders RawLinePositionOrder
        {
            get
            {
                if (rlpc != null) { return rlpc.RawLinePositionOrder; }
                return RawLinePositionOrders.Position;
            }
        }

        #endregion

        #region initialisation and clearing up
        /// <summary>
        /// Pdp must be supplied, because SetMaxSerialLength reads it at once and most methods use
        /// it without a null check.
        /// </summary>
        public RawDataDetails(ProjectDetailsPortable pdpIn)
        {
            indexCurrentFile = -1;
            indexMemory = -1;
            this.Pdp = pdpIn;
            SetMaxSerialLength();
        }
        /// <summary>
        /// Runs the same clearing as Dispose, so registered files get closed even when Dispose is
        /// never called; both paths swallow any exception.
        /// </summary>
        ~RawDataDetails()
        {
            ClearAllFiles();
        }
        public void Dispose()
        {
            ClearAllFiles();
        }
        /// <summary>
        /// Closes every file, forgets both indexes and drops the list. After this the properties
        /// report no current file, and rfdc must be rebuilt by RawDataOpenReadPrepare with restart
        /// or by RawDataOpenWrite before files are used again.
        /// </summary>
        public void ClearAllFiles()
        {
            try
            {
                CloseAllFiles();
                indexCurrentFile = -1;
                indexMemory = -1;
                if (rfdc != null)
                {
                    rfdc.Clear();
                    rfdc = null;
                }
            }
            catch
            {
                // continue
            }
        }
        /// <summary>
        /// Closes each file but keeps the list and both indexes, so stored line entries still name
        /// valid slots; an exception from one file ends the loop and is swallowed.
        /// </summary>
        public void CloseAllFiles()
        {
            try
            {
                if (rfdc != null)
                {
                    foreach (RawFileDetails rfd in rfdc)
                    {
                        rfd.CloseAll();
                    }
                }
            }
            catch
            {
                // continue
            }
        }
        /// <summary>
        /// First registered file, or null when none are registered.
        /// </summary>
        public RawFileDetails FirstRawFile()
        {
            if (rfdc != null && rfdc.Count > 0) { return rfdc[0]; }
            return null;
        }
        /// <summary>
        /// Starts from LocationLastUsed and, for card data, extends to the end of the highest
        /// card's slot. With DigitsForCardDivisor 100 and card 3 the slot ends at 3 * 100 + 100 - 1
        /// = 399, so maxSerialLength becomes at least 399.
        /// </summary>
        public void SetMaxSerialLength()
        {
            // Set the maximum record length for the card data format
            maxSerialLength = Pdp.LocationLastUsed();
            if (Pdp.CardDataFormat && Pdp.CardNumberCollection != null)
            {
                foreach (CardNumber cn in Pdp.CardNumberCollection)
                {
                    int serialPosition = cn.CardNumberValue * Pdp.DigitsForCardDivisor + Pdp.DigitsForCardDivisor - 1;
                    if (serialPosition > maxSerialLength)
                    {
                        maxSerialLength = serialPosition;
                    }
                }
            }
        }
        #endregion
        #region Reading

        // to open and set the object ready to read and collate a raw data file
        public bool RawDataOpenReadPrepare(bool restart, RawFileDetails rfd, bool ShowHow, bool DoCollate, BackgroundWorker bwRawIn)
        {
            // Stores the worker and clears the stop flag so the coming background run reports and
            // can be cancelled afresh.
            bwRaw = bwRawIn;
            wasStopped = false;
            showHowType = ShowHow;

            // A restart drops every earlier file, line and serial count and seeds maxLineLength
            // with the largest identifier end location. Without a restart rfdc must already exist,
            // because the file is appended to it.
            if (restart)
            {
                SetMaxSerialLength();
                rlpc = null;
                maxLineLength = 0;
                if (Pdp.LocationJobEnd > maxLineLength) { maxLineLength = Pdp.LocationJobEnd; }
                if (Pdp.LocationSerialEnd > maxLineLength) { maxLineLength = Pdp.LocationSerialEnd; }
                if (Pdp.LocationCardEnd > maxLineLength) { maxLineLength = Pdp.LocationCardEnd; }
                serialsInTotal = 0;
                if (rfdc != null)
                {
                    ClearAllFiles();
                }
                rfdc = new RawFileDetailsCollection();
            }

            // Defaults for a fresh read: 80 columns, no padding, blank lines dropped, no fixed
            // size or splitting. The kind expected comes from the extension, and RawSetType
            // confirms or replaces it.
            rfd.DoRead = true;
            rfd.DoCollate = DoCollate;
            rfd.RawDataTypeExtension = RawDataConvert.RawDataTypeFromExtension(Path.GetExtension(rfd.FullFileName));
            rfd.ColumnsPerLine = 80;
            rfd.PaddingAfter = 0;
            rfd.AcceptBlankLines = false;
            rfd.IsFixedLineSize = false;
            rfd.SplitLines = false;
            rfd.FixedColumnWidth = 80;
            // The new file's index is the count before adding it, so it becomes current; every
            // line entry the scan creates stores this Int16 index.
            indexCurrentFile = (Int16)(rfdc.Count);
            rfdc.Add(rfd);

            return true;
        }
        /// <summary>
        /// Marks the current file to skip reading and only collate, so RawDataBackground regroups
        /// the existing line index; a current file must exist.
        /// </summary>
        public bool RawDataCollatePrepare(BackgroundWorker bwRawIn)
        {
            bwRaw = bwRawIn;
            wasStopped = false;
            RawFileDetails rfd = rfdc[indexCurrentFile];
            rfd.DoRead = false;
            rfd.DoCollate = true;
            return true;
        }
        // to open and set the object ready to read and collate a raw data file
        public bool RawDataTreatmentPrepare(bool DoCollate, BackgroundWorker bwRawIn, RawDataTypes rdtNew, int ColumnsPerLineNew,
                    int PaddingAfterNew, bool IsAcceptBlankLinesNew, bool IsFixedLineSizeNew, bool CombineShortLinesNew, bool SplitLinesNew,
                    int FixedColumnWidthNew)
        {
            // Reuses the current file with layout options chosen by the caller; RawDataBackground
            // then rescans it from the start with these settings.
            bwRaw = bwRawIn;
            wasStopped = false;
            RawFileDetails rfd = rfdc[indexCurrentFile];

            rfd.DoRead = true;
            rfd.DoCollate = DoCollate;
            rfd.ColumnsPerLine = ColumnsPerLineNew;
            rfd.PaddingAfter = PaddingAfterNew;
            rfd.AcceptBlankLines = IsAcceptBlankLinesNew;
            rfd.IsFixedLineSize = IsFixedLineSizeNew;
            rfd.CombineShortLines = CombineShortLinesNew;
            rfd.SplitLines = SplitLinesNew;
            rfd.FixedColumnWidth = FixedColumnWidthNew;
            // Only the five readable kinds are kept. Any other choice becomes Unknown, which makes
            // RawSetType guess the kind from the file's first block.
            switch (rdtNew)
            {
                case RawDataTypes.ASC:
                case RawDataTypes.CBA:
                case RawDataTypes.CBE:
                case RawDataTypes.CSI:
                case RawDataTypes.UNI:
                    rfd.RawDataType = rdtNew;
                    break;
                default:
                    rfd.RawDataType = RawDataTypes.Unknown;
                    break;
            }
            // RawSetType takes the kind from here, so the kind chosen stands for the read.
            rfd.RawDataTypeExtension = rfd.RawDataType;

            return true;
        }
        // to read a raw data file in the background
        public void RawDataBackground()
        {
            // Runs on the worker thread after a Prepare method. A read goes through RawSetType,
            // which also scans all lines; collation follows if asked, otherwise the line index is
            // only sorted. Any exception is swallowed, and the finally block always reports 100 so
            // the caller's progress completes.
            try
            {
                RawFileDetails rfd = rfdc[indexCurrentFile];
                if (rfd.DoRead)
                {
                    RawSetType(dlLogCurrent);               // set the type of raw data file
                    // The widest line found becomes the file's fixed width, which fixed-size reads
                    // then pad to and which the CombineShortLines tests compare against.
                    rfd.FixedColumnWidth = maxLineLength;
                }
                if (rfd.DoCollate)
                {
                    RawCollate(dlLogCurrent);   // collate the raw data file
                }
                else
                {
                    if (bwRaw != null) { bwRaw.ReportProgress(0, RawDataProgress.SortingLines); }
                    SortDo();
                    if (bwRaw != null) { bwRaw.ReportProgress(100); }
                }
            }
            catch
            {
                // continue
            }
            finally
            {
                if (bwRaw != null) { bwRaw.ReportProgress(100); }
            }
        }
        // to check whether a raw data file is recognisable, if not set it to .ASC type, also set record lines if .ASC type
        // note that this procedure is called whenever a file is opened, including tidies
        public void RawSetType(DataLog dlLog)
        {
            // Settles the file's kind and encoding, resets the line index and sizes, opens a
            // BinaryReader, starts the memory file and scans all lines. A kind from the extension
            // is kept, except that ASC may turn into UNI; Unknown is sensed from the contents.
            // FirstBlock holds how many characters that sensing read.
            int FirstBlock = 0;
            if (bwRaw != null) { bwRaw.ReportProgress(0, RawDataProgress.CheckingType); }
            Int16 FileIndex = indexCurrentFile;
            RawFileDetails rfd = rfdc[FileIndex];

            // The five known extensions pass straight through as the kind; anything else becomes
            // Unknown and is sensed further down.
            if (rfd.RawDataTypeExtension == RawDataTypes.ASC)
            {
                rfd.RawDataType = rfd.RawDataTypeExtension;
            }
            else if (rfd.RawDataTypeExtension == RawDataTypes.CBA)
            {
                rfd.RawDataType = rfd.RawDataTypeExtension;
            }
            else if (rfd.RawDataTypeExtension == RawDataTypes.CBE)
            {
                rfd.RawDataType = rfd.RawDataTypeExtension;
            }
            else if (rfd.RawDataTypeExtension == RawDataTypes.CSI)
            {
                rfd.RawDataType = rfd.RawDataTypeExtension;
            }
            else if (rfd.RawDataTypeExtension == RawDataTypes.UNI)
            {
                rfd.RawDataType = rfd.RawDataTypeExtension;
            }
            else
            {
                rfd.RawDataType = RawDataTypes.Unknown;
            }

            // start again 
            rlpc = null;
            // Same reset as a restart in RawDataOpenReadPrepare, so a rescan after new treatment
            // options starts from zero lines and the project's identifier widths.
            maxLineLength = 0;
            if (Pdp.LocationJobEnd > maxLineLength) { maxLineLength = Pdp.LocationJobEnd; }
            if (Pdp.LocationSerialEnd > maxLineLength) { maxLineLength = Pdp.LocationSerialEnd; }
            if (Pdp.LocationCardEnd > maxLineLength) { maxLineLength = Pdp.LocationCardEnd; }
            serialsInTotal = 0;
            SetMaxSerialLength();
            if (bwRaw != null) { bwRaw.ReportProgress(50, RawDataProgress.CheckingType); }

            // try ascii (.ASC file)
            if (rfd.RawDataType == RawDataTypes.ASC)
            {
                // Encoding.Default stays unless a byte order mark shows the text is UTF-16 or
                // UTF-8 with a mark.
                rfd.Encoding = System.Text.Encoding.Default;
                try
                {
                    rfd.StreamRawData.Position = 0;
                    // A file whose name ends with " Partial.asc" keeps Encoding.Default without
                    // any mark check.
                    if (!rfd.FileName.EndsWith(" Partial.asc"))   // do not discriminate from the partial file
                    {
                        char[] CheckBuffer = new char[1];
                        StreamReader SRcheck = null;
                        // A detecting StreamReader reads one character so that its CurrentEncoding
                        // reflects any byte order mark at the start.
                        SRcheck = new StreamReader(rfd.StreamRawData, true);
                        SRcheck.Read(CheckBuffer, 0, 1);
                        Int64 ChangePointer = rfd.StreamRawData.Position;
                        // A StreamReader that finds no mark still reports UTF-8, so the first
                        // three bytes are compared with UTF8.GetPreamble and only a real match
                        // turns the file into UNI.
                        if (SRcheck.CurrentEncoding.EncodingName == System.Text.Encoding.UTF8.EncodingName)
                        {
                            // if detected as UTF8, is it actually unicode, since .Net thinks the reverse
                            rfd.StreamRawData.Position = 0;
                            byte[] PreambleCheck = new byte[3];
                            int FirstBytesRead = rfd.StreamRawData.Read(PreambleCheck, 0, 3);
                            if (FirstBytesRead == 3)
                            {
                                byte[] EncodingUTF8Preamble = System.Text.Encoding.UTF8.GetPreamble();
                                if (EncodingUTF8Preamble.Length == 3)
                                {
                                    bool allsame = true;
                                    for (int m = 0; m < 3; m++)
                                    {
                                        if (PreambleCheck[m] != EncodingUTF8Preamble[m])
                                        {
                                            allsame = false;
                                        }
                                    }
                                    if (allsame)
                                    {
                                        rfd.Encoding = SRcheck.CurrentEncoding;
                                        string encodingName = rfd.Encoding.EncodingName;
                                        dlLog.AddItem(DataLogItemTypes.WarningFileIsUnicode, null, null, encodingName);
                                        rfd.RawDataType = RawDataTypes.UNI;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other detected mark sets the encoding. Names starting with
                            // "Unicode" belong to the UTF-16 encodings, which also make the file
                            // UNI and are logged as a warning.
                            rfd.Encoding = SRcheck.CurrentEncoding;
                            string encodingName = rfd.Encoding.EncodingName;
                            if (encodingName.StartsWith("Unicode", StringComparison.CurrentCultureIgnoreCase))
                            {
                                dlLog.AddItem(DataLogItemTypes.WarningFileIsUnicode, null, null, encodingName);
                                rfd.RawDataType = RawDataTypes.UNI;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // try unicode (.UNI file)
            else if (rfd.RawDataType == RawDataTypes.UNI)
            {
                // UNI files take the encoding the StreamReader detects after one character, UTF-8
                // when no mark is found; StreamAsText keeps that reader on the file.
                rfd.Encoding = System.Text.Encoding.UTF8;
                try
                {
                    rfd.StreamRawData.Position = 0;
                    char[] CheckBuffer = new char[1];
                    rfd.StreamAsText = new StreamReader(rfd.StreamRawData, true);
                    rfd.StreamAsText.Read(CheckBuffer, 0, 1);
                    rfd.Encoding = rfd.StreamAsText.CurrentEncoding;
                }
                catch
                {
                }
            }
            else if (rfd.RawDataType == RawDataTypes.CBA || rfd.RawDataType == RawDataTypes.CBE || rfd.RawDataType == RawDataTypes.CSI)
            {
                // The binary card kinds are read byte by byte with Encoding.Default.
                rfd.Encoding = System.Text.Encoding.Default;
            }

            // try sensing by the contents of the first block
            if (rfd.RawDataType == RawDataTypes.Unknown)
            {
                try
                {
                    // Reads up to 100000 characters with Encoding.Default and mark detection, then
                    // sorts each into newline, other whitespace, letter or digit, asterisk,
                    // character 127, punctuation or symbol, and other. The order of the tests
                    // matters, so a newline is never counted as whitespace.
                    rfd.StreamRawData.Position = 0;
                    char[] FirstBlockBuffer = new char[MaxFirstBlock];
                    StreamReader SR = new StreamReader(rfd.StreamRawData, System.Text.Encoding.Default, true);
                    FirstBlock = SR.Read(FirstBlockBuffer, 0, MaxFirstBlock);
                    rfd.Encoding = SR.CurrentEncoding;
                    int numberWhiteSpace = 0;
                    int numberLetterOrDigit = 0;
                    int numberNewline = 0;
                    int numberAsterisk = 0;
                    int numberDelete = 0;
                    int numberPunctuation = 0;
                    int numberOther = 0;
                    for (int m = 0; m < FirstBlock; m++)
                    {
                        char c = FirstBlockBuffer[m];
                        if (c == '\n')
                        {
                            numberNewline++;
                        }
                        else if (Char.IsWhiteSpace(c))
                        {
                            numberWhiteSpace++;
                        }
                        else if (Char.IsLetterOrDigit(c))
                        {
                            numberLetterOrDigit++;
                        }
                        else if (c == '*')
                        {
                            numberAsterisk++;
                        }
                        else if (c == 127)
                        {
                            numberDelete++;
                        }
                        else if (Char.IsPunctuation(c) || Char.IsSymbol(c))
                        {
                            numberPunctuation++;
                        }
                        else
                        {
                            numberOther++;
                        }
                    }
                    if (rfd.RawDataType == RawDataTypes.Unknown)
                    {
                        // An empty file is taken as ASC.
                        if (FirstBlock <= 0)
                        {
                            rfd.RawDataType = RawDataTypes.ASC;
                        }
                        else if (numberNewline > 0)
                        {
                            if (numberOther == 0 && numberDelete == 0 && numberAsterisk == 0 && numberPunctuation > numberLetterOrDigit && numberWhiteSpace > 0)
                            {
                                rfd.RawDataType = RawDataTypes.CBA;
                            }
                            else if (numberDelete > 0 && numberAsterisk > 0 && numberPunctuation == 0)
                            {
                                rfd.RawDataType = RawDataTypes.CBE;
                            }
                            else if (numberOther == 0 && numberDelete == 0 && numberPunctuation == 0 && numberAsterisk == 0 && numberLetterOrDigit > 0)
                            {
                                rfd.RawDataType = RawDataTypes.ASC;
                            }
                            // With line breaks present, these tests weigh the counts. Punctuation
                            // outnumbering letters and digits, with no other characters and no
                            // character 127, means CBA. Character 127 with asterisks means CBE.
                            // Other characters outnumbering both letters and newlines means CSI.
                            // The rest is ASC. For example, 500 punctuation marks, 200 digits and
                            // 10 newlines with nothing else give CBA.
                            if (numberOther == 0 && numberDelete == 0 && numberPunctuation > numberLetterOrDigit)
                            {
                                rfd.RawDataType = RawDataTypes.CBA;
                            }
                            else if (numberDelete > 0 && numberAsterisk > 0)
                            {
                                rfd.RawDataType = RawDataTypes.CBE;
                            }
                            else if (numberOther > numberLetterOrDigit && numberOther > numberNewline)
                            {
                                rfd.RawDataType = RawDataTypes.CSI;
                            }
                            else
                            {
                                rfd.RawDataType = RawDataTypes.ASC;
                            }
                        }
                        else
                        {
                            // Without any newline: mostly punctuation with no stray characters
                            // means CBA; exactly one character 127 with asterisks and no
                            // punctuation means CBE; letters or digits with nothing unclassed
                            // means ASC; anything else means CSI.
                            if (numberOther == 0 && numberDelete == 0 && numberAsterisk == 0 && numberPunctuation > numberLetterOrDigit)
                            {
                                rfd.RawDataType = RawDataTypes.CBA;
                            }
                            else if (numberDelete == 1 && numberAsterisk > 0 && numberPunctuation == 0)
                            {
                                rfd.RawDataType = RawDataTypes.CBE;
                            }
                            else if (numberDelete == 0 && numberOther == 0 && numberLetterOrDigit > 0)
                            {
                                rfd.RawDataType = RawDataTypes.ASC;
                            }
                            else
                            {
                                rfd.RawDataType = RawDataTypes.CSI;
                            }
                        }
                    }

                    // if considered text see whether unicode if so let this be known
                    if (rfd.RawDataType == RawDataTypes.ASC)
                    {
                        // Text sensed as ASC becomes UNI when the reader's detected encoding is
                        // UTF-16 in either byte order, or UTF-8.
                        if (rfd.Encoding.EncodingName == System.Text.Encoding.Unicode.EncodingName || rfd.Encoding.EncodingName == System.Text.Encoding.BigEndianUnicode.EncodingName
                            || rfd.Encoding.EncodingName == System.Text.Encoding.UTF8.EncodingName)
                        {
                            rfd.RawDataType = RawDataTypes.UNI;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A read failure is logged and the stream dropped, and the method returns
                    // before the memory file and the scan, leaving the file without lines.
                    dlLog.AddItem(DataLogItemTypes.ErrorRawRead, null, null, ex);
                    rfd.StreamRawData = null;
                    return;
                }
            }

            // Only CBA, CBE and CSI count as binary; this flag then governs the memory file's
            // encoding and every edit path.
            isBinary = (rfd.RawDataType == RawDataTypes.CBA || rfd.RawDataType == RawDataTypes.CBE || rfd.RawDataType == RawDataTypes.CSI);
            // A fresh BinaryReader over the same stream, with the chosen encoding, serves both the
            // scan and later RawDataGetLine calls.
            rfd.BinaryReader = new System.IO.BinaryReader(rfd.StreamRawData, rfd.Encoding);
            rfd.StreamRawData.Position = 0;
            if (bwRaw != null) { bwRaw.ReportProgress(100, RawDataProgress.CheckingType); }

            // The memory file is started before scanning, so its slot in rfdc follows the source
            // file.
            RawMemoryStart();

            // read all raw data lines
            RawDataScanLines(FileIndex, dlLog);
        }
        // read all raw data lines
        private void RawDataScanLines(Int16 FileIndex, DataLog dlLog)
        {
            // Builds a new line index for one file by walking its stream from the start, with a
            // separate loop per kind. Each kept line becomes a RawLinePosition with the byte
            // offset of its start, its length and the serial and card read by RawGetID. A missing
            // or empty stream leaves an empty index.
            try
            {

                rlpc = new RawLinePositionCollection();
                RawFileDetails rfd = rfdc[FileIndex];
                if (rfd.StreamRawData == null || rfd.FileSize <= 0)
                {
                    return;
                }
                int iPercent = (int)((rfd.FileSize + 99) / 100);
                Int64 iRangeProgress = 0;

                if (bwRaw != null) { bwRaw.ReportProgress(0, RawDataProgress.ScanningFile); }
                rfd.StreamRawData.Position = 0;
                bool endOfFile = false;
                bool notAfterPartialDisrupt = false;
                // When a fixed line size is wider than any line so far, it sets the width from the
                // start.
                if (rfd.IsFixedLineSize && rfd.FixedColumnWidth > maxLineLength) { maxLineLength = rfd.FixedColumnWidth; }
                // .ASC or .TXT files
                if (rfd.RawDataType == RawDataTypes.ASC)
                {
                    // If the file opens with the encoding's preamble, the preamble is skipped so
                    // the first line's offset starts after it; otherwise reading restarts at
                    // offset zero.
                    byte[] aPreamble = rfd.Encoding.GetPreamble();
                    // first check if we need to discard a beginning preamble
                    if (aPreamble != null && aPreamble.Length > 0)
                    {
                        // as if this is preamble
                        byte[] FileStart = rfd.BinaryReader.ReadBytes(aPreamble.Length);
                        if (FileStart != null && FileStart.Length == aPreamble.Length)
                        {
                            bool aPreambleFound = true;
                            for (int I = 0; I < aPreamble.Length; I++)
                            {
                                if (FileStart[I] != aPreamble[I])
                                {
                                    aPreambleFound = false;
                                    rfd.StreamRawData.Position = 0;
                                    break;
                                }
                            }
                            if (aPreambleFound)
                            {
                                rfd.StreamRawData.Position = aPreamble.Length;
                            }
                        }
                    }
                    // Set when a fixed-size line was cut at its width, so the next pass knows it
                    // is reading the rest of that same physical line.
                    bool lastBlankOrComma = false;
                    while (rfd.StreamRawData.Position < rfd.FileSize)
                    {
                        // collect one raw data line
                        if (bwRaw != null && bwRaw.CancellationPending)
                        {
                            wasStopped = true;
                            endOfFile = true;
                            dlLog.AddItem(DataLogItemTypes.ErrorUserCancelled);
                            break;
                        }
                        // Progress is reported only when the position passes the next one-percent
                        // mark. With a 1000-byte file at position 250 the progress is 25, and the
                        // next report waits for a position above 1000 * 26 / 100 = 260.
                        if (rfd.StreamRawData.Position > iRangeProgress)
                        {
                            int iProgress = (int)(rfd.StreamRawData.Position * 100 / rfd.FileSize);
                            if (bwRaw != null) { bwRaw.ReportProgress(iProgress); }
                            iRangeProgress = (int)(rfd.FileSize * (iProgress + 1) / 100);

                            // seems to be quite hungry for time so allow screen catch-up
                            System.Threading.Thread.Sleep(0);
                        }
                        // Per-line state: the text collected, the byte offset where the line
                        // starts, and its length in characters.
                        StringBuilder sbRecord = new StringBuilder();
                        long PositionLine = rfd.StreamRawData.Position;
                        Int64 LengthLine = 0;
                        bool allBlank = true;   // this restarts if at end no data lines
                        // Captures whether this line continues a cut line before the inner loop
                        // overwrites lastBlankOrComma for the line after it.
                        bool lastBlankOrCommaNow = lastBlankOrComma;    // set the next time if have to continue straight onwards
                        bool partialDisrupt = false;
                        bool trimLastChar1A = false;

                        // scan to end of line or end of file
                        while (true)
                        {
                            int Integer;
                            char[] CharToRead = new char[4];
                            // The position before each read lets a failed decode retry from the
                            // same byte with two and then three characters.
                            long onEntryDisruptEnd = rfd.StreamRawData.Position;
                            try
                            {
                                // BinaryReader.Read decodes characters with the file's encoding; a
                                // decoding failure throws and is handled below.
                                Integer = rfd.BinaryReader.Read(CharToRead, 0, 1);
                            }
                            catch (Exception ex1)
                            {
                                // now encountering partial file for this collation
                                if (rfd.FileName.EndsWith(" Partial.asc"))
                                {
                                    // In the partial file, the rest of a locked record is skipped
                                    // by jumping RecordLength plus two bytes past the line start,
                                    // and the line is not stored.
                                    dlLog.AddItem(DataLogItemTypes.WarningRecordLocked, null, null, ex1);
                                    rfd.StreamRawData.Position = PositionLine + Pdp.RecordLength + 2;
                                    notAfterPartialDisrupt = true;
                                    break;
                                }
                                try
                                {
                                    rfd.StreamRawData.Position = onEntryDisruptEnd;
                                    Integer = rfd.BinaryReader.Read(CharToRead, 0, 2);
                                }
                                catch
                                {
                                    try
                                    {
                                        rfd.StreamRawData.Position = onEntryDisruptEnd;
                                        Integer = rfd.BinaryReader.Read(CharToRead, 0, 3);
                                    }
                                    catch (Exception ex2)
                                    {
                                        dlLog.AddItem(DataLogItemTypes.ErrorRawRead, null, null, ex2);
                                        endOfFile = true;
                                        break;
                                    }
                                }
                            }
                            // When the reader returns more than one character, such as a surrogate
                            // pair, all of them are appended and counted without the end-of-line
                            // or blank tests.
                            if (CharToRead[1] != 0)     // more than one character read at once
                            {
                                LengthLine += 2;
                                sbRecord.Append(CharToRead[0]);
                                sbRecord.Append(CharToRead[1]);
                                if (CharToRead[2] != 0)
                                {
                                    LengthLine++;
                                    sbRecord.Append(CharToRead[2]);
                                }
                                if (CharToRead[3] != 0)
                                {
                                    LengthLine++;
                                    sbRecord.Append(CharToRead[3]);
                                }
                                if (rfd.IsFixedLineSize)
                                {
                                    if (LengthLine >= rfd.FixedColumnWidth)
                                    {
                                        lastBlankOrComma = true;
                                        break;
                                    }
                                }
                                continue;
                            }
                            char c = CharToRead[0];
                            // Integer is the count of characters read; zero means the stream is
                            // exhausted.
                            if (Integer == 0)   // end of file
                            {
                                endOfFile = true;
                                break;
                            }
                            if (c == '\n')  // line feed only - end of line
                            {
                                lastBlankOrComma = false;
                                // With CombineShortLines, a break inside a line still shorter than
                                // FixedColumnWidth - 1 becomes a comma and reading goes on, so
                                // several short physical lines form one record; RawDataGetLine
                                // makes the same swap when the line is read back.
                                if (rfd.CombineShortLines && LengthLine < rfd.FixedColumnWidth - 1)
                                {
                                    LengthLine++;
                                    sbRecord.Append(',');
                                    continue;
                                }
                                break;
                            }
                            if (c == '\r')  // maybe carriage return and line feed - end of line
                            {
                                lastBlankOrComma = false;
                                // Looks one character past a carriage return. A line feed
                                // completes the break; anything else is put back by restoring the
                                // position, so it starts the next line.
                                Int64 PositionBookmark = rfd.StreamRawData.Position;
                                char[] peekbehind = new char[2];
                                int haveReadAtEof = rfd.BinaryReader.Read(peekbehind, 0, 1);
                                char cNext = peekbehind[0];
                                if (haveReadAtEof == 0)
                                {
                                    endOfFile = true;
                                    break;
                                }
                                if (Char.IsSurrogate(cNext))    // catch error of saving non-unicode as unicode
                                {
                                    cNext = '?';
                                }
                                if (cNext == '\n')
                                {
                                    // Same joining as for a lone line feed, but the two-character
                                    // break becomes comma and space, so the counted length stays
                                    // in step with the bytes.
                                    if (rfd.CombineShortLines && LengthLine < rfd.FixedColumnWidth - 1)
                                    {
                                        LengthLine += 2;
                                        sbRecord.Append(", ");
                                        continue;
                                    }
                                    break;
                                }
                                else
                                {
                                    rfd.StreamRawData.Position = PositionBookmark;  // reset file pointer
                                    break;
                                }
                            }
                            if (!partialDisrupt)
                            {
                                // After a zero character the rest of the physical line is read but
                                // left out of the text and the length.
                                if (c == 0)  // ignore the rest of the line after a termination
                                {
                                    partialDisrupt = true;
                                }
                                else
                                {
                                    // Character 26 is kept in the text but flagged; if it ends the
                                    // line, the stored length is cut by one below.
                                    if (c == (char)26)
                                    {
                                        trimLastChar1A = true;
                                    }
                                    else
                                    {
                                        trimLastChar1A = false;
                                        if (c != 32)
                                        {
                                            allBlank = false;
                                        }
                                    }
                                    // continue with line
                                    LengthLine++;    // useful counter and also StringBuilder means perhaps trailing space can be trimmmed away
                                    sbRecord.Append(c);

                                    // A fixed line size cuts the record at FixedColumnWidth
                                    // characters; the remainder is read as a continuation on the
                                    // next pass.
                                    if (rfd.IsFixedLineSize)
                                    {
                                        if (LengthLine >= rfd.FixedColumnWidth)
                                        {
                                            lastBlankOrComma = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        } // scan for new line

                        // maybe add line
                        if (notAfterPartialDisrupt)
                        {
                            // A line passed over because of a locked record in the partial file is
                            // not stored.
                            notAfterPartialDisrupt = false;
                        }
                        else
                        {
                            // The line is kept when blank lines are accepted or when it has a
                            // character other than a space.
                            if (!(!rfd.AcceptBlankLines & allBlank))
                            {
                                // The rest of a cut fixed-size line is stored as its own line only
                                // when SplitLines is on and it has characters; otherwise it is
                                // dropped.
                                if (lastBlankOrCommaNow)
                                {
                                    if (LengthLine == 0 || rfd.SplitLines == false)
                                    {
                                        if (endOfFile)
                                        {
                                            break;
                                        }
                                        continue;

                                    }
                                }
                                // Lengths are stored as int, so a longer count is capped.
                                if (LengthLine > int.MaxValue)
                                {
                                    LengthLine = int.MaxValue;
                                }
                                // A trailing character 26 is left out of the stored length, so
                                // "ABC" followed by it is stored with length 3. If that leaves
                                // nothing and blank lines are not accepted, the line is dropped.
                                if (trimLastChar1A)
                                {
                                    LengthLine--;
                                    if (!rfd.AcceptBlankLines)
                                    {
                                        if (LengthLine == 0)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                Int64 SerialNumber;
                                Int16 CardNumber;
                                RawGetID(sbRecord.ToString(), out SerialNumber, out CardNumber);
                                // For ASC the stored length counts characters, which
                                // RawDataGetLine reads back with ReadChars from the stored byte
                                // offset.
                                RawLinePosition rlp = new RawLinePosition(FileIndex, PositionLine, (int)LengthLine, SerialNumber, CardNumber);
                                rlpc.Add(rlp);
                                if (LengthLine > maxLineLength) { maxLineLength = (int)LengthLine; }
                                if (endOfFile) { break; }
                            }
                        }
                    } // not at end of file
                }
                // else Universal file
                else if (rfd.RawDataType == RawDataTypes.UNI)
                {
                    // For UNI the line start and the stored length are byte offsets, while the
                    // scan reads one character at a time with ReadChars.
                    Int64 PositionLine = 0;
                    byte[] aPreamble = rfd.Encoding.GetPreamble();
                    // first check if we need to discard a beginning preamble
                    if (aPreamble != null && aPreamble.Length > 0)
                    {
                        // as if this is preamble
                        byte[] FileStart = rfd.BinaryReader.ReadBytes(aPreamble.Length);
                        if (FileStart != null && FileStart.Length == aPreamble.Length)
                        {
                            bool aPreambleFound = true;
                            for (int I = 0; I < aPreamble.Length; I++)
                            {
                                if (FileStart[I] != aPreamble[I])
                                {
                                    aPreambleFound = false;
                                    rfd.StreamRawData.Position = 0;
                                    break;
                                }
                            }
                            if (aPreambleFound)
                            {
                                PositionLine = aPreamble.Length;
                            }
                        }
                    }
                    // One builder is reused for every line and cleared at the start of each.
                    StringBuilder sbRecord = new StringBuilder();
                    while (rfd.StreamRawData.Position < rfd.FileSize)
                    {
                        // collect one raw data line
                        if (bwRaw != null && bwRaw.CancellationPending)
                        {
                            wasStopped = true;
                            endOfFile = true;
                            dlLog.AddItem(DataLogItemTypes.ErrorUserCancelled);
                            break;
                        }
                        if (rfd.StreamRawData.Position > iRangeProgress)
                        {
                            int iProgress = (int)(rfd.StreamRawData.Position * 100 / rfd.FileSize);
                            if (bwRaw != null) { bwRaw.ReportProgress(iProgress); }
                            iRangeProgress = (int)(rfd.FileSize * (iProgress + 1) / 100);

                            // seems to be quite hungry for time so allow screen catch-up
                            System.Threading.Thread.Sleep(0);
                        }
                        sbRecord.Clear();
                        long positionDynamic = PositionLine;
                        bool allBlank = true;
                        bool nextReadContinues = false;
                        while (rfd.StreamRawData.Position < rfd.FileSize)
                        {
                            long rawPosition = rfd.StreamRawData.Position;
                            try
                            {
                                char c = rfd.BinaryReader.ReadChars(1)[0];
                                // A break before any text of the line only moves the line start
                                // past a line feed, so CR LF pairs and empty lines add no record;
                                // a leading carriage return ends an empty line, which is dropped
                                // unless blank lines are accepted.
                                if (c == '\r' || c == '\n')
                                {
                                    // start of line obviously
                                    if (!nextReadContinues)
                                    {
                                        if (c == '\n')
                                        {
                                            PositionLine = rfd.StreamRawData.Position;
                                            positionDynamic = PositionLine;
                                            continue;
                                        }
                                    }
                                    // With CombineShortLines, a break inside a short line is
                                    // passed over so the next physical line joins this record.
                                    if (rfd.CombineShortLines && sbRecord.Length < rfd.FixedColumnWidth - 1)
                                    {
                                        nextReadContinues = true;
                                        continue;
                                    }
                                    // finished line, done
                                    break;
                                }
                                else
                                {
                                    if (c != ' ')
                                    {
                                        allBlank = false;
                                    }
                                    sbRecord.Append(c);
                                }
                            }
                            catch (ArgumentException)
                            {
                                try
                                {
                                    // A decode failure on one character is retried from the same
                                    // byte reading two, then three, then four characters, for
                                    // sequences that do not decode alone.
                                    rfd.StreamRawData.Position = rawPosition;
                                    char[] cc = rfd.BinaryReader.ReadChars(2);
                                    sbRecord.Append(cc);
                                    allBlank = false;
                                }
                                catch (ArgumentException)
                                {
                                    try
                                    {
                                        rfd.StreamRawData.Position = rawPosition;
                                        char[] cc = rfd.BinaryReader.ReadChars(3);
                                        sbRecord.Append(cc);
                                        allBlank = false;
                                    }
                                    catch (ArgumentException)
                                    {
                                        rfd.StreamRawData.Position = rawPosition;
                                        char[] cc = rfd.BinaryReader.ReadChars(4);
                                        sbRecord.Append(cc);
                                        allBlank = false;
                                    }
                                }
                            }
                            // After the first character any break ends the line. positionDynamic
                            // tracks the byte just past the last character read, so the stored
                            // length excludes the break.
                            nextReadContinues = true;
                            // should always get out if finished file
                            positionDynamic = rfd.StreamRawData.Position;
                        }
                        // A blank line is skipped by moving the line start to the current
                        // position.
                        if (!rfd.AcceptBlankLines & allBlank)
                        {
                            PositionLine = rfd.StreamRawData.Position;
                            positionDynamic = PositionLine;
                            continue;
                        }

                        Int64 SerialNumber;
                        Int16 CardNumber;
                        RawGetID(sbRecord.ToString(), out SerialNumber, out CardNumber);
                        // Length in bytes from the line start to the end of its last character. A
                        // line starting at byte 3, after a three-byte preamble, whose last
                        // character ends at byte 13 is stored with length 10.
                        int LengthLine = (int)(positionDynamic - PositionLine);
                        RawLinePosition rlp = new RawLinePosition(FileIndex, PositionLine, LengthLine, SerialNumber, CardNumber);
                        rlpc.Add(rlp);
                        // maxLineLength grows by the character count, not by the byte length.
                        if (sbRecord.Length > maxLineLength) { maxLineLength = sbRecord.Length; }
                        if (endOfFile) { break; }
                        PositionLine = rfd.StreamRawData.Position;
                    }
                }
                // .CBA or .CBE files
                else if (rfd.RawDataType == RawDataTypes.CBA || rfd.RawDataType == RawDataTypes.CBE)
                {

                    // CBA and CBE lines are read byte by byte up to a line feed or carriage
                    // return. bytesAfterMarker records whether the previous pass stopped mid-line,
                    // which happens when a fixed-size CBA line reaches its width.
                    bool bytesAfterMarker = false;
                    while (rfd.StreamRawData.Position < rfd.FileSize)
                    {
                        // collect one raw data line
                        if (bwRaw != null && bwRaw.CancellationPending)
                        {
                            wasStopped = true;
                            endOfFile = true;
                            dlLog.AddItem(DataLogItemTypes.ErrorUserCancelled);
                            break;
                        }
                        if (rfd.StreamRawData.Position > iRangeProgress)
                        {
                            if (bwRaw != null)
                            {
                                int iProgress = (int)(rfd.StreamRawData.Position * 100 / rfd.FileSize);
                                bwRaw.ReportProgress(iProgress);
                                iRangeProgress = (int)(rfd.FileSize * (iProgress + 1) / 100);
                            }

                            // seems to be quite hungry for time so allow screen catch-up
                            System.Threading.Thread.Sleep(0);
                        }

                        // The bytes of the line are gathered in a list. PositionAfterMarker will
                        // hold the stream position just past the first byte 127, and LengthLine
                        // counts the bytes kept.
                        ArrayList alBytes = new ArrayList();
                        Int64 PositionLine = rfd.StreamRawData.Position;
                        Int64 PositionAfterMarker = -1;
                        Int64 LengthLine = 0;   // these are in bytes so will turn into just half if one byte per character which is CBE

                        // scan to end of line or end of file
                        Int64 allBytesCount = 0;     // the dynamic count of all bytes
                        bool allBlank = true;           // switches to false as we find line things for CBA at least
                        bool isPartialConclusion = bytesAfterMarker;    // restarts only when not breaking line before time
                        // The loop also stops once a fixed-size CBA line holds two bytes per
                        // column, FixedColumnWidth * 2 bytes; CBE lines are never cut here.
                        do
                        {
                            byte b = 0;
                            // Reaching the end of the file finishes this line and the scan.
                            if (rfd.StreamRawData.Position >= rfd.FileSize)  // no chance of another byte
                            {
                                bytesAfterMarker = false;
                                endOfFile = true;
                                break;
                            }
                            try
                            {
                                b = rfd.BinaryReader.ReadByte();
                            }
                            catch     // problems catch-get-out
                            {
                                bytesAfterMarker = false;
                                endOfFile = true;
                                break;
                            }

                            allBytesCount++;
                            if (PositionAfterMarker < 0 && b == 127)
                            {
                                PositionAfterMarker = rfd.StreamRawData.Position;
                            }
                            // A line feed ends the line and is not counted in its length.
                            if (b == 10)
                            {
                                // line feed, end of line
                                bytesAfterMarker = false;
                                break;
                            }
                            // A carriage return followed by a line feed consumes both; any other
                            // next byte is put back for the next line.
                            if (b == 13)
                            {
                                bytesAfterMarker = false;
                                Int64 PositionBook = rfd.StreamRawData.Position;
                                byte bNext = rfd.BinaryReader.ReadByte();
                                if (bNext < 0)
                                {
                                    endOfFile = true;
                                    break;
                                }
                                if (bNext == 10)
                                {   // all OK, add next just move on
                                }
                                else
                                {
                                    rfd.StreamRawData.Position = PositionBook;
                                }
                                break;
                            }

                            if (b != 32)
                            {
                                allBlank = false;
                            }
                            LengthLine++;
                            alBytes.Add(b);
                            bytesAfterMarker = true;
                        }
                        while (!(rfd.RawDataType == RawDataTypes.CBA && rfd.IsFixedLineSize && LengthLine >= rfd.FixedColumnWidth * 2));

                        if (allBytesCount < 0)    // dummy that will never be used to check that broke at end of file due to no further new line data and therefore getting out of loop
                        {
                            endOfFile = true;
                            break;
                        }

                        // calculate length of line in bytes by numbers of bytes in StringBuilder for CBA and all for CBE
                        if (!(!rfd.AcceptBlankLines & allBlank))
                        {
                            // A continuation of a cut CBA line is kept as its own line only when
                            // SplitLines is on and it has bytes.
                            if (isPartialConclusion)
                            {
                                if (LengthLine == 0 || rfd.SplitLines == false)
                                {
                                    if (endOfFile)
                                    {
                                        break;
                                    }
                                    continue;
                                }
                            }

                            // save line - of limited length
                            if (LengthLine > 2147483646)
                            {
                                // Caps the byte count so that it fits the int stored in
                                // RawLinePosition.
                                LengthLine = 2147483646;
                            }
                            // The kept bytes are converted to columns and then to text only so
                            // that RawGetID can read the serial and card fields.
                            var bytes = new byte[LengthLine];
                            alBytes.CopyTo(0, bytes, 0, (int)LengthLine);
                            Int16[] BinaryRecord;
                            if (rfd.RawDataType == RawDataTypes.CBA)
                            {
                                BinaryRecord = RawDataConvert.CBAtoBinary(bytes);
                            }
                            else
                            {
                                BinaryRecord = RawDataConvert.CBEtoBinary(bytes);
                            }
                            string sRecord = RawDataConvert.BinaryToString(BinaryRecord);
                            Int64 SerialNumber;
                            Int16 CardNumber;
                            RawGetID(sRecord, out SerialNumber, out CardNumber);
                            // The length is stored in bytes, which RawDataGetLine passes to
                            // ReadBytes before converting.
                            RawLinePosition rlp = new RawLinePosition(FileIndex, PositionLine, (int)LengthLine, SerialNumber, CardNumber);
                            rlpc.Add(rlp);
                            // Width in columns for maxLineLength. CBA uses two bytes per column,
                            // so 161 bytes give (161 + 1) / 2 = 81. CBE counts the bytes before
                            // its first byte 127: a line starting at 1000 with that byte at 1080
                            // has PositionAfterMarker 1081, giving 1081 - 1000 - 1 = 80.
                            Int64 LineToTest = 0;
                            if (rfd.RawDataType == RawDataTypes.CBA)
                            {
                                LineToTest = (LengthLine + 1) / 2;
                            }
                            else if (rfd.RawDataType == RawDataTypes.CBE && PositionAfterMarker >= 0)
                            {
                                LineToTest = PositionAfterMarker - PositionLine - 1;
                            }
                            if (LineToTest > maxLineLength) { maxLineLength = (int)LineToTest; }
                            if (endOfFile) { break; }
                        }
                    }
                }
                // .CSI files
                else if (rfd.RawDataType == RawDataTypes.CSI)
                {
                    // CSI has no line breaks. Each record is ColumnsPerLine columns of two bytes,
                    // followed by PaddingAfter bytes that are skipped.
                    if (!rfd.IsFixedLineSize && rfd.ColumnsPerLine > maxLineLength) { maxLineLength = rfd.ColumnsPerLine; }
                    while (rfd.StreamRawData.Position < rfd.FileSize)
                    {
                        // collect one raw data line
                        if (bwRaw != null && bwRaw.CancellationPending)
                        {
                            wasStopped = true;
                            endOfFile = true;
                            dlLog.AddItem(DataLogItemTypes.ErrorUserCancelled);
                            break;
                        }
                        if (rfd.StreamRawData.Position > iRangeProgress)
                        {
                            if (bwRaw != null)
                            {
                                int iProgress = (int)(rfd.StreamRawData.Position * 100 / rfd.FileSize);
                                bwRaw.ReportProgress(iProgress);
                                iRangeProgress = (int)(rfd.FileSize * (iProgress + 1) / 100);
                            }

                            // seems to be quite hungry for time so allow screen catch-up
                            System.Threading.Thread.Sleep(0);
                        }

                        // Record start; the record itself is the next ColumnsPerLine * 2 bytes, or
                        // fewer at the end of the file.
                        Int64 PositionLine = rfd.StreamRawData.Position;

                        // scan to end of line or end of file
                        Int16[] BinaryRecord = RawDataConvert.CSItoBinary(rfd.BinaryReader.ReadBytes(rfd.ColumnsPerLine * 2));

                        // if last block near end of block bytes read might be less than wanted read
                        bool isBlank = true;
                        // A record whose columns are all zero counts as blank.
                        foreach (Int16 I in BinaryRecord)
                        {
                            if (I != 0)
                            {
                                isBlank = false;
                                break;
                            }
                        }
                        // Blank records that are not accepted are skipped together with their
                        // padding.
                        if (!rfd.AcceptBlankLines & isBlank)
                        {
                            rfd.StreamRawData.Position += rfd.PaddingAfter;
                        }
                        else
                        {
                            string RecordAsString = RawDataConvert.BinaryToString(BinaryRecord);
                            Int64 PositionDynamic = rfd.StreamRawData.Position;
                            Int64 LengthLine = PositionDynamic - PositionLine;

                            // Without SplitLines, a fixed-size record longer than FixedColumnWidth
                            // columns keeps only its first FixedColumnWidth * 2 bytes, so the
                            // split below runs only when SplitLines is on.
                            if (rfd.IsFixedLineSize && LengthLine > rfd.FixedColumnWidth * 2 && rfd.SplitLines == false)
                            {
                                LengthLine = rfd.FixedColumnWidth * 2;
                            }

                            // Splits a long record into pieces of FixedColumnWidth columns, each
                            // with its own offset and serial. With ColumnsPerLine 160 and
                            // FixedColumnWidth 80, 320 bytes give two entries of 160 bytes, at the
                            // start and at start + 160, reading text from characters 0 and 80.
                            if (rfd.IsFixedLineSize && LengthLine > rfd.FixedColumnWidth * 2)
                            {
                                int pointerRecordAsString = 0;
                                Int64 lengthDynamic = LengthLine;
                                while (true)
                                {
                                    if (PositionLine >= PositionDynamic) { break; }
                                    if (lengthDynamic < 0) { break; }
                                    LengthLine = lengthDynamic;
                                    if (LengthLine > rfd.FixedColumnWidth * 2) { LengthLine = rfd.FixedColumnWidth * 2; }
                                    Int64 SerialNumber;
                                    Int16 CardNumber;
                                    RawGetID(RecordAsString.Substring(pointerRecordAsString, (int)LengthLine / 2), out SerialNumber, out CardNumber);
                                    RawLinePosition rlp = new RawLinePosition(FileIndex, PositionLine, (int)LengthLine, SerialNumber, CardNumber);
                                    rlpc.Add(rlp);
                                    PositionLine += rfd.FixedColumnWidth * 2;
                                    lengthDynamic -= rfd.FixedColumnWidth * 2;
                                    pointerRecordAsString += (int)LengthLine / 2;
                                }
                            }
                            else
                            {
                                Int64 SerialNumber;
                                Int16 CardNumber;
                                RawGetID(RecordAsString, out SerialNumber, out CardNumber);
                                RawLinePosition rlp = new RawLinePosition(FileIndex, PositionLine, (int)LengthLine, SerialNumber, CardNumber);
                                rlpc.Add(rlp);

                            }
                            if (endOfFile) { break; }

                            // The padding after a kept record is skipped, so the next read starts
                            // on the next record.
                            rfd.StreamRawData.Position += rfd.PaddingAfter;
                        }
                    } // not at end of file
                }
                if (bwRaw != null) { bwRaw.ReportProgress(100); }
            }
            catch (Exception ex)
            {
                // Any unexpected failure is logged and scanning stops, keeping the lines indexed
                // so far.
                dlLog.AddItem(DataLogItemTypes.ErrorRawRead, null, null, ex);
            }
        }
        // to start memory to serve as the 'simulated raw data file'
        private void RawMemoryStart()
        {
            // Registers the in-memory file that receives every edited, renumbered or added line.
            // The first call appends it to rfdc and records its slot in indexMemory. It uses
            // Encoding.Default for binary data and UTF-16 otherwise, and it is marked MRDATA, so
            // reads and writes use the MRDATA record framing. With no file list, nothing is done.
            if (rfdc == null) { return; }
            RawFileDetails rfd = new RawFileDetails(AllTexts.CON_File_Memory);
            if (indexMemory < 0)
            {
                indexMemory = (Int16)rfdc.Count;
                rfdc.Add(rfd);
            }
            else
            {
                rfdc[indexMemory].CloseAll();
            }
            System.IO.MemoryStream mstream = new System.IO.MemoryStream();
            rfd.StreamRawData = mstream;
            if (isBinary)
            {
                rfd.Encoding = System.Text.Encoding.Default;
            }
            else
            {
                rfd.Encoding = System.Text.Encoding.Unicode;
            }
            rfd.BinaryWriter = new System.IO.BinaryWriter(rfd.StreamRawData, rfd.Encoding);
            rfd.BinaryReader = new System.IO.BinaryReader(rfd.StreamRawData, rfd.Encoding);
            rfd.StreamRawData.Position = 0;
            rfd.RawDataType = RawDataTypes.MRDATA;
        }
        // to get a raw data record or card set for a particular serial number, works out in the same way as RawDataGetLine
        public bool RawDataGetSerial(DataNeeded dn, int SerialToGet, out string RecordAsString, out Int16[] BinaryRecord, out RawSerialDetail rsd)
        {
            // Assembles one serial's full record from its lines. Out of range or before collation
            // it returns false with all outputs null; an exception also gives false, though rsd
            // may already be set.
            BinaryRecord = null;
            RecordAsString = null;
            rsd = null;

            if (rsdc == null || SerialToGet < 0 || SerialToGet >= serialsInTotal)
            {
                return false;
            }

            try
            {
                rsd = rsdc[SerialToGet];
                // Card data: each valid card's line is laid into a blank record of maxSerialLength
                // at Card * DigitsForCardDivisor. With divisor 100, an 80-character card 2 fills
                // positions 200 to 279, and Remove then Insert keeps the record's length. Lines
                // with invalid cards are left out.
                if (Pdp.CardDataFormat)
                {
                    StringBuilder sbRecord = null;
                    // A binary-only request leaves RecordAsString null, and a string-only request
                    // leaves BinaryRecord null.
                    if (dn != DataNeeded.BinaryOnly)
                    {
                        sbRecord = new StringBuilder(maxSerialLength);
                        sbRecord.Append(' ', maxSerialLength);
                    }
                    if (dn != DataNeeded.StringOnly)
                    {
                        BinaryRecord = new Int16[maxSerialLength];
                        BinaryRecord.Initialize();
                    }

                    foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                    {
                        if (Pdp.CardNumberCollection.IsThisCardValid(rlp.Card))
                        {
                            string CardAsString;
                            Int16[] CardBinary;
                            RawDataGetLine(dn, rlp, out CardAsString, out CardBinary);
                            int destinationPosition = rlp.Card * Pdp.DigitsForCardDivisor;
                            if (dn != DataNeeded.BinaryOnly)
                            {
                                sbRecord.Remove(destinationPosition, CardAsString.Length);   // fill the gap where the card data is to go
                                sbRecord.Insert(destinationPosition, CardAsString);          // put this text into the gap removed
                            }
                            if (dn != DataNeeded.StringOnly)
                            {
                                CardBinary.CopyTo(BinaryRecord, destinationPosition);
                            }
                        }
                    }
                    if (dn != DataNeeded.BinaryOnly)
                    {
                        RecordAsString = sbRecord.ToString();
                    }
                }
                else
                {
                    // Without card data only the first line of the serial is returned.
                    RawLinePosition rlp = rsd.RawLinePositionCollection[0];
                    RawDataGetLine(dn, rlp, out RecordAsString, out BinaryRecord);
                }
                return true;
            }
            catch
            {
            }
            return false; 
        }
        // to get a raw data line, works out whether text or binary and gets what is wanted accordingly, can be used when files open
        public bool RawDataGetLine(DataNeeded dn, int LineToGet, out string RecordAsString, out Int16[] BinaryRecord, out RawLinePosition rlp)
        {
            // Looks up the entry at an index of the current line order, which depends on the last
            // sort, then reads it.
            BinaryRecord = null;
            RecordAsString = null;
            rlp = null;

            if (rlpc == null || LineToGet < 0 || LineToGet >= rlpc.Count)
            {
                return false;
            }
            rlp = rlpc[LineToGet];    // rawlineposition for that line

            return RawDataGetLine(dn, rlp, out RecordAsString, out BinaryRecord);
        }
        public bool RawDataGetLine(DataNeeded dn, RawLinePosition rlp, out string RecordAsString, out Int16[] BinaryRecord)
        {
            // Reads a stored line back from whichever file holds it, source or memory, by moving
            // that file's shared stream to the stored offset, so no other read or write on the
            // file may run at the same time. The stored length means characters for ASC and bytes
            // for the other kinds.
            BinaryRecord = null;
            RecordAsString = null;
            if (rlp == null) { return false; }
            Int16 FileIndex = rlp.FileIndex;
            RawFileDetails rfd = rfdc[FileIndex];
            if (rfd.StreamRawData == null || rfd.BinaryReader == null) { return false; }
            try
            {
                if (rfd.StreamRawData.Position != rlp.Position)
                {
                    rfd.StreamRawData.Position = rlp.Position;
                }

                // Memory records start with an MRDATA intro giving the payload length and whether
                // it is binary; the payload follows.
                if (rfd.RawDataType == RawDataTypes.MRDATA)
                {
                    int length;
                    bool isBinaryInBytes;
                    MRDATA.InterpretIntro(rfd.BinaryReader.ReadBytes(MRDATA.BytesForMRDATAIntro), out length, out isBinaryInBytes);
                    if (isBinaryInBytes)
                    {
                        BinaryRecord = MRDATA.RawDataBinaryIn(rfd.BinaryReader.ReadBytes(length));
                        // Fixed-size files pad a shorter record to FixedColumnWidth, with zero
                        // columns for binary and spaces for text; longer records are left as they
                        // are.
                        if (rfd.IsFixedLineSize)
                        {
                            if (BinaryRecord.Length < rfd.FixedColumnWidth)
                            {
                                Int16[] CopyBinRec = (Int16[])BinaryRecord.Clone();
                                BinaryRecord = new Int16[rfd.FixedColumnWidth];
                                CopyBinRec.CopyTo(BinaryRecord, 0);
                            }
                        }
                        if (dn != DataNeeded.BinaryOnly)
                        {
                            RecordAsString = RawDataConvert.BinaryToString(BinaryRecord);
                        }
                    }
                    else
                    {
                        StringBuilder sbRecord = new StringBuilder(length / 2);
                        sbRecord.Append(MRDATA.RawDataUnicodeIn(rfd.BinaryReader.ReadBytes(length)));
                        if (rfd.IsFixedLineSize)
                        {
                            if (sbRecord.Length < rfd.FixedColumnWidth)
                            {
                                sbRecord.Append(' ', rfd.FixedColumnWidth - sbRecord.Length);
                            }
                        }
                        RecordAsString = sbRecord.ToString();
                        if (dn != DataNeeded.StringOnly)
                        {
                            BinaryRecord = RawDataConvert.StringToBinary(RecordAsString);
                        }
                        return true;

                    }
                    return true;
                }

                // text based files
                if (rfd.RawDataType == RawDataTypes.ASC)
                {
                    // ASC lengths count characters, so ReadChars returns exactly the stored line
                    // from its offset.
                    StringBuilder sbRecord = new StringBuilder(rlp.Length);
                    sbRecord.Append(rfd.BinaryReader.ReadChars(rlp.Length));
                    if (rfd.IsFixedLineSize)
                    {
                        if (sbRecord.Length < rfd.FixedColumnWidth)
                        {
                            sbRecord.Append(' ', rfd.FixedColumnWidth - sbRecord.Length);
                        }
                    }
                    RecordAsString = sbRecord.ToString();
                    // Line breaks joined by CombineShortLines are still in the characters read, so
                    // they are swapped here for the same comma text the scan used.
                    if (rfd.CombineShortLines)
                    {
                        RecordAsString = RecordAsString.Replace("\r\n", ", ");
                        RecordAsString = RecordAsString.Replace('\n', ',');     // in case there is just LF                            
                    }
                    if (dn != DataNeeded.StringOnly)
                    {
                        BinaryRecord = RawDataConvert.StringToBinary(RecordAsString);
                    }
                    return true;
                }
                else if (rfd.RawDataType == RawDataTypes.UNI)
                {
                    byte[] DataBytes = rfd.BinaryReader.ReadBytes(rlp.Length);
                    // UNI records are decoded from their stored bytes with the file's encoding.
                    RecordAsString = rfd.Encoding.GetString(DataBytes);
                    if (rfd.IsFixedLineSize)
                    {
                        if (RecordAsString.Length < rfd.FixedColumnWidth)
                        {
                            RecordAsString = RecordAsString.PadRight(rfd.FixedColumnWidth);
                        }
                    }
                    if (dn != DataNeeded.StringOnly)
                    {
                        BinaryRecord = RawDataConvert.StringToBinary(RecordAsString);
                    }
                    return true;
                }
                else if (rfd.RawDataType == RawDataTypes.CBA)
                {
                    // CBA bytes become columns; a fixed-size CBA file pads short records with zero
                    // columns.
                    BinaryRecord = RawDataConvert.CBAtoBinary(rfd.BinaryReader.ReadBytes(rlp.Length));
                    if (rfd.IsFixedLineSize)
                    {
                        if (BinaryRecord.Length < rfd.FixedColumnWidth)
                        {
                            Int16[] CopyBinRec = (Int16[])BinaryRecord.Clone();
                            BinaryRecord = new Int16[rfd.FixedColumnWidth];
                            CopyBinRec.CopyTo(BinaryRecord, 0);
                        }
                    }
                    if (dn != DataNeeded.BinaryOnly)
                    {
                        RecordAsString = RawDataConvert.BinaryToString(BinaryRecord);
                    }
                    return true;
                }
                else if (rfd.RawDataType == RawDataTypes.CBE)
                {
                    // CBE records are returned at their stored length, without padding.
                    BinaryRecord = RawDataConvert.CBEtoBinary(rfd.BinaryReader.ReadBytes(rlp.Length));
                    if (dn != DataNeeded.BinaryOnly)
                    {
                        RecordAsString = RawDataConvert.BinaryToString(BinaryRecord);
                    }
                    return true;
                }
                else if (rfd.RawDataType == RawDataTypes.CSI)
                {
                    // CSI bytes become columns, padded like CBA for fixed-size files.
                    BinaryRecord = RawDataConvert.CSItoBinary(rfd.BinaryReader.ReadBytes(rlp.Length));
                    if (rfd.IsFixedLineSize)
                    {
                        if (BinaryRecord.Length < rfd.FixedColumnWidth)
                        {
                            Int16[] CopyBinRec = (Int16[])BinaryRecord.Clone();
                            BinaryRecord = new Int16[rfd.FixedColumnWidth];
                            CopyBinRec.CopyTo(BinaryRecord, 0);
                        }
                    }
                    if (dn != DataNeeded.BinaryOnly)
                    {
                        RecordAsString = RawDataConvert.BinaryToString(BinaryRecord);
                    }
                    return true;
                }
            }
            catch
            {
            }
            // Unknown kinds and any exception give false.
            return false;
        }
        // to get a raw data line position, works out whether text or binary, can be used when files open
        public bool RawDataGetLinePosition(int LineToGet, out RawLinePosition rlp)
        {
            rlp = null;

            // Only the entry is returned; no file is read, so this is cheap even for lines outside
            // memory.
            if (rlpc == null || LineToGet < 0 || LineToGet >= rlpc.Count)
            {
                return false;
            }
            rlp = rlpc[LineToGet];    // rawlineposition for that line

            return true;
        }
        // to identify a record line, to form its text and display record item catagories, note this can be used whilst reading so it needs the fully open stream
        private bool RawGetID(string RecordAsString, out Int64 SerialNumber, out Int16 CardNumber)
        {
            // Reads the serial and card fields from a record's text using the project's one-based
            // locations. A field is skipped when its location or width is zero. A serial that does
            // not parse stays 0 and counts in faultySerials; a card must parse and lie from 1 to
            // 32767, otherwise it stays 0 and counts in faultyCards. Empty text or no project
            // gives false with both 0.
            SerialNumber = 0;
            CardNumber = 0;
            if (Pdp == null || RecordAsString == null || RecordAsString.Length == 0) { return false; }
            try
            {
                if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                {
                    long SerialNumberChecking;
                    // LocationSerial is one-based, so a serial in columns 5 to 10 is read from
                    // index 4 with width 6.
                    DataValueTypes dvt = RawDataConvert.GetValueFromString(RecordAsString, Pdp.LocationSerial - 1, Pdp.WidthSerial, out SerialNumberChecking);
                    if (dvt == DataValueTypes.Good)
                    {
                        SerialNumber = SerialNumberChecking;
                    }
                    else
                    {
                        faultySerials++;
                    }
                }

                if (Pdp.LocationCard > 0 && Pdp.WidthCard > 0)
                {
                    int CardNumberChecking;
                    DataValueTypes dvt = RawDataConvert.GetValueFromString(RecordAsString, Pdp.LocationCard - 1, Pdp.WidthCard, out CardNumberChecking);
                    if (dvt == DataValueTypes.Good && CardNumberChecking > 0 && CardNumberChecking <= 32767)
                    {
                        CardNumber = (Int16)CardNumberChecking;
                    }
                    else
                    {
                        faultyCards++;
                    }
                }

            }
            catch
            {
                return false;
            }

            return true;
        }
        #endregion
        #region Writing
        // to open raw data file for writing
        public bool RawDataOpenWrite(string FileNameFull, DataLog dlLog, out RawDataTypes rdtOfExtension)
        {
            // Starts a fresh session for writing: drops all earlier files and lines, creates the
            // named file, overwriting any existing one, and makes it the only and current file.
            // The kind comes from the extension, compared without regard to case; an unrecognised
            // extension returns false. On success the stream is emptied and any preamble written.
            rdtOfExtension = RawDataTypes.Unknown;
            rlpc = null;
            maxLineLength = 0;
            if (rfdc != null)
            {
                ClearAllFiles();
            }
            rfdc = new RawFileDetailsCollection();
            // open raw data
            RawFileDetails rfd = new RawFileDetails(FileNameFull);
            Int16 FileIndex = (Int16)(rfdc.Count);
            indexCurrentFile = FileIndex;
            rfdc.Add(rfd);
            try
            {
                // The file is opened write-only with no sharing, so no one else can open it while
                // it stays open.
                rfd.StreamRawData = new System.IO.FileStream(FileNameFull, System.IO.FileMode.Create, System.IO.FileAccess.Write, FileShare.None);
            }
            catch (Exception ex)
            {
                dlLog.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
                rfd.StreamRawData = null;
                return false;
            }

            if (rfd.StreamRawData == null)
            {
                dlLog.AddItem(DataLogItemTypes.ErrorRawWrite, null, null);
                return false;
            }

            string sExt = Path.GetExtension(rfd.FullFileName);
            if (String.Compare(sExt, ".ASC", true) == 0)
            {
                rdtOfExtension = RawDataTypes.ASC;
                rfd.Encoding = System.Text.Encoding.Default;
            }
            else if (String.Compare(sExt, ".UNI", true) == 0)
            {
                rdtOfExtension = RawDataTypes.UNI;
                // UTF8Encoding(true, false) supplies a byte order mark, which RawDataWritePreamble
                // writes first.
                rfd.Encoding = new System.Text.UTF8Encoding(true, false);
            }
            else if (String.Compare(sExt, ".CBA", true) == 0)
            {
                rdtOfExtension = RawDataTypes.CBA;
                rfd.Encoding = System.Text.Encoding.Default;
                // Binary kinds set isBinary; text kinds leave it as it was.
                isBinary = true;
            }
            else if (String.Compare(sExt, ".CBE", true) == 0)
            {
                rdtOfExtension = RawDataTypes.CBE;
                rfd.Encoding = System.Text.Encoding.Default;
                isBinary = true;
            }
            else if (String.Compare(sExt, ".CSI", true) == 0)
            {
                rdtOfExtension = RawDataTypes.CSI;
                rfd.Encoding = System.Text.Encoding.Default;
                isBinary = true;
            }
            else
            {
                rdtOfExtension = RawDataTypes.Unknown;
                return false;
            }

            rfd.RawDataType = rdtOfExtension;
            RawDataWritePreamble(rfd, dlLog);

            return true;

        }
        // to write a preamble to the raw data file here so initialised at the end of writing the raw data file rather than at open
        public bool RawDataWritePreamble(RawFileDetails rfd, DataLog dlLog)
        {
            // Empties the stream and builds a new BinaryWriter. ASC is forced back to
            // Encoding.Default and gets no preamble; other kinds write whatever preamble their
            // encoding returns, so only an encoding with a mark adds bytes. Failures are logged
            // and give false.
            try
            {
                rfd.StreamRawData.Position = 0;
                rfd.StreamRawData.SetLength(0);
                if (rfd.RawDataType == RawDataTypes.ASC)    // because this is a special case writing a character even though actually binary, i.e. in unicode
                {
                    rfd.Encoding = System.Text.Encoding.Default;
                    rfd.BinaryWriter = new System.IO.BinaryWriter(rfd.StreamRawData, rfd.Encoding);
                }
                else
                {
                    rfd.BinaryWriter = new System.IO.BinaryWriter(rfd.StreamRawData, rfd.Encoding);
                    byte[] aPreamble = rfd.Encoding.GetPreamble();
                    if (aPreamble != null && aPreamble.Length > 0)
                    {
                        rfd.BinaryWriter.Write(aPreamble);
                    }
                }
            }
            catch (Exception ex)
            {
                dlLog.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
                return false;
            }
            return true;
        }
        // to put string onto current raw data file ready to write
        public bool RawDataPutLine(string RecordAsString, out Int64 PositionPut)
        {
            // Writes to the file at indexCurrentFile, the one set by RawDataOpenWrite or the last
            // file registered for reading.
            return RawDataPutLine(indexCurrentFile, RecordAsString, out PositionPut);
        }
        // to put binary onto current raw data file ready to write
        public bool RawDataPutLine(Int16[] BinaryRecord, out Int64 PositionPut)
        {
            return RawDataPutLine(indexCurrentFile, BinaryRecord, out PositionPut);
        }
        public bool RawDataPutLine(int FileIndex, string RecordAsString, out Int64 PositionPut)
        {
            // Appends a text record at the end of the chosen file and returns its start offset in
            // PositionPut, the offset a RawLinePosition stores; -1 means the file had no stream or
            // writer. Only MRDATA, ASC and UNI take text; other kinds return false without
            // writing.
            PositionPut = -1;
            RawFileDetails rfd = rfdc[FileIndex];
            if (rfd.StreamRawData == null || rfd.BinaryWriter == null) { return false; }

            rfd.StreamRawData.Seek(0, System.IO.SeekOrigin.End);
            PositionPut = rfd.StreamRawData.Position;

            try
            {
                // not quite the inverse of above because character different byte count. It has a return anyway
                if (rfd.RawDataType == RawDataTypes.MRDATA)
                {
                    // MRDATA frames the record itself and adds no line break; a null record writes
                    // nothing but still returns true.
                    if (RecordAsString != null )
                    {
                        byte[] data = MRDATA.RawDataOut(RecordAsString);
                        rfd.BinaryWriter.Write(data);
                    }
                    return true;
                }
                if (rfd.RawDataType == RawDataTypes.ASC)
                {
                    if (RecordAsString != null && RecordAsString.Length > 0)
                    {
                        // ASC is written as Encoding.Default bytes and UNI as UTF-8 bytes, each
                        // followed by the platform newline in the same encoding, so the scan later
                        // finds a line break after every record.
                        byte[] bData = System.Text.Encoding.Default.GetBytes(RecordAsString);
                        rfd.BinaryWriter.Write(bData);
                    }
                    byte[] bNewLine = System.Text.Encoding.Default.GetBytes(Environment.NewLine);
                    rfd.BinaryWriter.Write(bNewLine);
                    return true;
                }
                if (rfd.RawDataType == RawDataTypes.UNI)
                {
                    if (RecordAsString != null && RecordAsString.Length > 0)
                    {
                        byte[] bData = System.Text.Encoding.UTF8.GetBytes(RecordAsString);
                        rfd.BinaryWriter.Write(bData);
                    }
                    byte[] bNewLine = System.Text.Encoding.UTF8.GetBytes(Environment.NewLine);
                    rfd.BinaryWriter.Write(bNewLine);
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (dlLogCurrent != null)
                {
                    dlLogCurrent.AddItem(DataLogItemTypes.ErrorRawWrite, null, null, ex);
                }
                return false;
            }
            return false;
        }
        public bool RawDataPutLine(int FileIndex, Int16[] BinaryRecord, out Int64 PositionPut)
        {
            // Appends a binary record at the end of the file and returns its start offset. MRDATA,
            // CBA, CBE and CSI take binary; text kinds and any exception return false.
            PositionPut = -1;
            RawFileDetails rfd = rfdc[FileIndex];
            if (rfd.StreamRawData == null || rfd.BinaryWriter == null) { return false; }

            rfd.StreamRawData.Seek(0, System.IO.SeekOrigin.End);
            PositionPut = rfd.StreamRawData.Position;

            try
            {
                if (rfd.RawDataType == RawDataTypes.MRDATA)
                {
                    if (BinaryRecord != null)
                    {
                        byte[] data = MRDATA.RawDataOut(BinaryRecord);
                        rfd.BinaryWriter.Write(data);
                    }
                    return true;
                }
                if (rfd.RawDataType == RawDataTypes.CBA)
                {
                    if (BinaryRecord != null && BinaryRecord.Length > 0)
                    {
                        rfd.BinaryWriter.Write(RawDataConvert.BinarytoCBA(BinaryRecord)); 
                    }
                    // The line break is written one character at a time through the writer, so its
                    // bytes follow the writer's encoding.
                    string sNewLine = Environment.NewLine;
                    for (int i = 0; i < sNewLine.Length; i++)
                    {
                        char c = sNewLine[i];
                        rfd.BinaryWriter.Write(c);
                    }
                    return true;
                }

                if (rfd.RawDataType == RawDataTypes.CBE)
                {
                    if (BinaryRecord != null && BinaryRecord.Length > 0)
                    {
                        rfd.BinaryWriter.Write(RawDataConvert.BinarytoCBE(BinaryRecord));
                    }
                    string sNewLine = Environment.NewLine;
                    for (int i = 0; i < sNewLine.Length; i++)
                    {
                        char c = sNewLine[i];
                        rfd.BinaryWriter.Write(c);
                    }
                    return true;
                }

                // CSI records are fixed blocks and get no separator.
                if (rfd.RawDataType == RawDataTypes.CSI)
                {
                    if (BinaryRecord != null && BinaryRecord.Length > 0)
                    {
                        rfd.BinaryWriter.Write(RawDataConvert.BinarytoCSI(BinaryRecord));
                    }
                    return true;
                }
            }
            catch
            { 
            }
            return false;
        }
        #endregion
        #region Sorting and rationalising
        // to sort the raw data file as wanted
        public void SortBy(RawLinePositionOrders rlpoNew)
        {
            // Sorting reorders the line index, which changes what an index passed to
            // RawDataGetLine or RawDeleteLine refers to.
            if (rlpc != null)
            {
                rlpc.SortBy(rlpoNew);
            }
        }
        public void SortDo()
        {
            if (rlpc != null)
            {
                rlpc.SortDo();
            }
        }
        // to rationalise and collate the raw data file
        public bool RawCollate(DataLog dlLog)
        {
            // Rebuilds the serial grouping from the line index. Lines are first sorted by serial
            // and then walked in order. Without card data every line forms its own block. With
            // card data a new block starts when the serial changes, or when a valid card is 1 or
            // already present in the current block; a block with no valid card is dropped, counted
            // and logged. RawCollateCheck then flags the rest.
            RawCollateOff();

            rsdc = new RawSerialDetailCollection();
            if (rlpc == null)
            {
                return false;
            }

            try
            {
                int iPercent = (rlpc.Count + 99) / 100;
                Int64 iRangeProgress = 0;

                if (bwRaw != null) { bwRaw.ReportProgress(0, RawDataProgress.Collating); }
                // sort into valid order
                rlpc.SortBy(RawLinePositionOrders.Serial);

                // now split up
                RawSerialDetail rsd = null;
                for (int i = 0; i < rlpc.Count; i++)
                {
                    if (bwRaw != null && bwRaw.CancellationPending)
                    {
                        wasStopped = true;
                        dlLog.AddItem(DataLogItemTypes.ErrorUserCancelled);
                        break;
                    }
                    RawLinePosition rlp = rlpc[i];

                    if (i > iRangeProgress)
                    {
                        if (bwRaw != null)
                        {
                            int iProgress = i * 100 / rlpc.Count;
                            bwRaw.ReportProgress(iProgress);
                            iRangeProgress = rlpc.Count * (iProgress + 1) / 100;
                        }
                        System.Threading.Thread.Sleep(0);
                    }
                    // put each serial number to a block of lines
                    if (Pdp.CardDataFormat)
                    {
                        if (rsd == null)
                        {
                            rsd = new RawSerialDetail(rlp.Serial);
                        }
                        else
                        {
                            // By precedence this reads: serial changed, or (card valid and (card
                            // is 1 or card repeated)). Lines for serial 5 with cards 1, 2, 1 thus
                            // form two blocks for serial 5, which RawCollateCheck numbers as
                            // duplicates.
                            if (rlp.Serial != rsd.Serial || Pdp.CardNumberCollection.IsThisCardValid(rlp.Card) && ((rlp.Card == 1) || rsd.ContainsCard(rlp.Card)))
                            {
                                if (HasSerialValidCard(rsd))
                                {
                                    rsdc.Add(rsd);
                                }
                                else
                                {
                                    rsdc.RemovedSerialNumbers++;
                                    dlLog.AddItem(DataLogItemTypes.ErrorRawRead, rsd, null, AllTexts.ERR_Serial_Removed);
                                    hasBeenChanged = true;
                                }
                                rsd = new RawSerialDetail(rlp.Serial);
                            }
                        }
                    }
                    else
                    {
                        // Without card data, the previous line's block is stored and every line
                        // opens its own.
                        if (rsd != null)
                        {
                            rsdc.Add(rsd);
                        }
                        rsd = new RawSerialDetail(rlp.Serial);
                    }
                    rsd.AddLine(rlp);
                }

                // The last open block is stored after the loop, in card data only when it holds a
                // valid card.
                if (rsd != null)
                {
                    if (Pdp.CardDataFormat)
                    {
                        if (HasSerialValidCard(rsd))
                        {
                            rsdc.Add(rsd);
                        }
                    }
                    else
                    {
                        rsdc.Add(rsd);
                    }
                }
                if (bwRaw != null) { bwRaw.ReportProgress(100); }
            }
            catch (Exception ex)
            {

                dlLog.AddItem(DataLogItemTypes.ErrorRawRead, null, null, ex);
                return false;
            }
            // The serial count, and for non-card data a record length at least as wide as the
            // widest line, are set before the first check.
            if (rsdc != null)
            {
                serialsInTotal = rsdc.Count;
                if (!Pdp.CardDataFormat)
                {
                    if (maxLineLength > maxSerialLength) { maxSerialLength = maxLineLength; }
                }
                RawCollateCheck(true, dlLog);
            }
            return true;
        }
        // to check over if this is useful
        public bool RawCollateCheck(bool IsFirstTime, DataLog dlLog)
        {
            // Recounts faulty, duplicated and missing data over the grouped serials and logs each
            // finding. The counters are zeroed first; RemovedSerialNumbers survives on the first
            // check because RawCollate has just counted removals. Faulty-card entries are logged
            // and flagged only on the first check. Returns false before collation or on an
            // exception.
            if (rsdc == null)
            {
                return false;
            }
            rsdc.DuplicatedSerialNumbers = 0;
            rsdc.FaultyCards = 0;
            rsdc.FaultySerialNumbers = 0;
            rsdc.MissingCards = 0;
            if (!IsFirstTime)
            {
                rsdc.RemovedSerialNumbers = 0;
            }

            // do own basic checks
            try
            {
                // Sorting brings equal serials together, which the duplicate numbering below
                // depends on; RawTidyDiscardDuplicates relies on this order too.
                rsdc.Sort();
                int hMinDuplicatedMinus = 0;
                RawSerialDetail rsdPrevious = null;
                foreach (RawSerialDetail rsd in rsdc)
                {
                    rsd.Sequence = 0;
                    // the first record has no previous one: it counts for the lowest and highest
                    {
                        // A run of equal serials is numbered from 1: serials 7, 7, 7 get Sequence
                        // 1, 2 and 3, while a serial without a twin keeps 0. Lowest and highest
                        // serial are tracked only on the first of each run, and the lowest ignores
                        // serials of 0 or less.
                        if (rsdPrevious != null && rsd.Serial == rsdPrevious.Serial)
                        {
                            if (hMinDuplicatedMinus == 0)
                            {
                                rsdPrevious.Sequence = ++hMinDuplicatedMinus;
                            }
                            rsd.Sequence = ++hMinDuplicatedMinus;
                        }
                        else
                        {
                            hMinDuplicatedMinus = 0;
                            // low serial number where greater than 0?
                            if (rsd.Serial > 0 && rsd.Serial < rsdc.LowestSerialNumber)
                            {
                                rsdc.LowestSerialNumber = rsd.Serial;
                            }
                            // highest serial number?
                            {
                                if (rsd.Serial > rsdc.HighestSerialNumber)
                                {
                                    rsdc.HighestSerialNumber = rsd.Serial;
                                }
                            }
                        }
                    }
                    rsdPrevious = rsd;
                }

                // check faulty and duplicated serial numbers
                // check faulty cards, missing cards will be added later
                for (int i = 0; i < rsdc.Count; i++)
                {
                    RawSerialDetail rsd = rsdc[i];
                    // A serial of 0 or less counts as faulty, otherwise any Sequence above 0 as
                    // duplicated; a faulty serial is never also counted as a duplicate.
                    if (rsd.Serial <= 0)
                    {
                        dlLog.AddItem(DataLogItemTypes.ErrorRawRead, rsd, null, AllTexts.ERR_Serial_Faulty);
                        rsdc.FaultySerialNumbers++;
                    }
                    else if (rsd.Sequence > 0)
                    {
                        dlLog.AddItem(DataLogItemTypes.ErrorRawRead, rsd, null, AllTexts.ERR_Serial_Duplicate);
                        rsdc.DuplicatedSerialNumbers++;
                    }

                    // check cards if valid
                    if (Pdp.CardDataFormat)
                    {
                        foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                        {
                            // Invalid cards are flagged, while valid ones widen maxSerialLength to
                            // cover the card's slot plus the widest line. With divisor 100, card 3
                            // and a widest line of 80, it becomes at least 380.
                            if (!Pdp.CardNumberCollection.IsThisCardValid(rlp.Card))
                            {
                                if (IsFirstTime)
                                {
                                    dlLog.AddItem(DataLogItemTypes.ErrorRawRead, rsd, null, AllTexts.ERR_Card_Faulty);
                                    rsd.HasFaultyCards = true;
                                    rsdc.FaultyCards++;
                                    hasBeenChanged = true;
                                }
                            }
                            else if (rlp.Card * Pdp.DigitsForCardDivisor + maxLineLength > maxSerialLength)
                            {
                                maxSerialLength = (rlp.Card * Pdp.DigitsForCardDivisor + maxLineLength);
                            }
                        }

                        // build up a list of missing cards
                        System.Text.StringBuilder sbMissing = new StringBuilder();
                        // A serial lacking any card of type Fixed is flagged and counted once,
                        // however many cards it lacks, and its lines are then resorted by serial
                        // and card.
                        foreach (CardNumber cardnumber in Pdp.CardNumberCollection)
                        {
                            if (cardnumber.CardType == CardTypes.Fixed)
                            {
                                bool hasFoundCardNumber = false;
                                foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                                {
                                    if (rlp.Card == cardnumber.CardNumberValue)
                                    {
                                        hasFoundCardNumber = true;
                                        break;
                                    }
                                }
                                if (!hasFoundCardNumber)
                                {
                                    sbMissing.Append(cardnumber.CardNumberValue.ToString());
                                    sbMissing.Append(" ");
                                }
                            }
                        }
                        if (sbMissing.Length > 0)
                        {
                            dlLog.AddItem(DataLogItemTypes.ErrorRawRead, rsd, null, AllTexts.ERR_Card_Missing);
                            rsd.HasFaultyCards = true;
                            rsdc.MissingCards++;
                        }
                        // rearrange in card order
                        rsd.RawLinePositionCollection.SortBy(RawLinePositionOrders.SerialAndCard);
                    }
                }
            }
            catch (Exception ex)
            {
                dlLog.AddItem(DataLogItemTypes.ErrorRawRead, null, null, ex);
                return false;
            }
            if (rsdc != null)
            {
                // Keeps the serial count and the non-card record length in step after the checks.
                serialsInTotal = rsdc.Count;
                if (!Pdp.CardDataFormat)
                {
                    if (maxLineLength > maxSerialLength) { maxSerialLength = maxLineLength; }
                }
            }
            return true;
        }
        /// <summary>
        /// True when at least one line of the block has a card the project accepts; with no card
        /// list, the block counts as having none.
        /// </summary>
        private bool HasSerialValidCard(RawSerialDetail rsdCheck)
        {
            if (Pdp.CardNumberCollection == null) { return false; }
            foreach (RawLinePosition rlpCheck in rsdCheck.RawLinePositionCollection)
            {
                if (Pdp.CardNumberCollection.IsThisCardValid(rlpCheck.Card))
                {
                    return true;
                }
            }
            return false;
        }
        // to turn off the raw data change
        public void RawCollateOff()
        {
            // Drops the grouping and restores the record length from the project alone, undoing
            // any widening by earlier checks.
            rsdc = null;
            serialsInTotal = 0;
            SetMaxSerialLength();
        }
        // discard any lines whose serial numbers seem to be faulty
        public void RawTidyDiscardFaulty()
        {
            // Removes serial blocks with serial 0 or less, walking backwards so removals do not
            // shift blocks still to be visited; their lines stay in the line index.
            if (rsdc == null) { return; }
            for (int i = rsdc.Count - 1; i >= 0; i--)
            {
                if (rsdc[i].Serial <= 0)
                {
                    rsdc.RemoveAt(i);
                    serialsInTotal--;
                    hasBeenChanged = true;
                }
            }
            // The count is then taken from the list itself, and the faulty counter is cleared
            // since no such block remains.
            serialsInTotal = rsdc.Count;
            rsdc.FaultySerialNumbers = 0;
        }
        // newly allocate serial numbers for lines with faulty serial numbers or duplicated serial numbers
        public void RawTidyAllocateFaulty(Int64 StartSerial)
        {
            // Gives each block with serial 0 or less a new serial, counting up from StartSerial in
            // list order: with StartSerial 1000 and two such blocks they get 1000 and 1001. Each
            // rewritten line goes to the memory file through RawTidyChangeSerial.
            if (rsdc == null) { return; }
            Int64 iSerialNumber = StartSerial;
            foreach (RawSerialDetail rsd in rsdc)
            {
                if (rsd.Serial <= 0)
                {
                    RawTidyChangeSerial(rsd, iSerialNumber);
                    iSerialNumber++;
                }
            }
        }
        // discard any serial numbers that are missing card entries
        public void RawTidyDiscardMissing()
        {
            // Only blocks flagged by RawCollateCheck are tested again. A block is removed when any
            // card of type Fixed is absent, so a block flagged only for an invalid card stays.
            if (rsdc == null || !Pdp.CardDataFormat) { return; }
            for (int i = rsdc.Count - 1; i >= 0; i--)
            {
                RawSerialDetail rsd = rsdc[i];
                if (rsd.HasFaultyCards)
                {
                    bool missingCard = false;

                    // build up a list of missing cards
                    foreach (CardNumber cardnumber in Pdp.CardNumberCollection)
                    {
                        if (cardnumber.CardType == CardTypes.Fixed)
                        {
                            bool hasFoundCardNumber = false;
                            foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                            {
                                if (rlp.Card == cardnumber.CardNumberValue)
                                {
                                    hasFoundCardNumber = true;
                                    break;
                                }
                            }
                            if (!hasFoundCardNumber)
                            {
                                missingCard = true;
                                break;
                            }
                        }
                    }
                    if (missingCard)
                    {
                        rsdc.RemoveAt(i);
                        serialsInTotal--;
                        hasBeenChanged = true;
                    }
                }
            }
            // The count is taken from the list and the missing counter cleared after the removals.
            serialsInTotal = rsdc.Count;
            rsdc.MissingCards = 0;
        }
        // add any lines needed to fill lines with faulty card entries
        public void RawTidyAddMissing()
        {
            // For each flagged block, every absent card of type Fixed gets a filler line of
            // maxLineLength carrying the job name, serial and card number at their project
            // locations. The filler is appended to the memory file and added to the block, which
            // is then resorted by serial and card.
            if (rsdc == null || !Pdp.CardDataFormat) { return; }
            foreach (RawSerialDetail rsd in rsdc)
            {
                if (rsd.HasFaultyCards)
                {
                    // build up a list of missing cards
                    foreach (CardNumber cardnumber in Pdp.CardNumberCollection)
                    {
                        if (cardnumber.CardType == CardTypes.Fixed)
                        {
                            bool hasFoundCardNumber = false;
                            foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                            {
                                if (rlp.Card == cardnumber.CardNumberValue)
                                {
                                    hasFoundCardNumber = true;
                                    break;
                                }
                            }
                            if (!hasFoundCardNumber)
                            {
                                // create a "space" line
                                if (IsBinary)
                                {
                                    // Binary filler starts as zero columns; text filler starts as
                                    // spaces.
                                    Int16[] FillLine = new Int16[maxLineLength];
                                    if (Pdp.LocationJob > 0 && !string.IsNullOrEmpty(Pdp.JobName))
                                    {
                                        RawDataConvert.StringToBinary(Pdp.JobName).CopyTo(FillLine, Pdp.LocationJob - 1); // presumes one byte per character
                                    }
                                    if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                                    {
                                        Int16[] p;
                                        RawDataConvert.PutValueToBinary(rsd.Serial, Pdp.WidthSerial, out p);
                                        p.CopyTo(FillLine, Pdp.LocationSerial - 1);

                                    }
                                    if (Pdp.LocationCard > 0 && Pdp.WidthCard > 0)
                                    {
                                        Int16[] p;
                                        RawDataConvert.PutValueToBinary(cardnumber.CardNumberValue, Pdp.WidthCard, out p);
                                        p.CopyTo(FillLine, Pdp.LocationCard - 1);
                                    }

                                    Int64 LinePosition;
                                    // The filler lands at the end of the memory file; its offset
                                    // and the width maxLineLength make up its new RawLinePosition.
                                    RawDataPutLine(indexMemory, FillLine, out LinePosition);
                                    RawLinePosition rlp = new RawLinePosition(indexMemory, LinePosition, maxLineLength, rsd.Serial, cardnumber.CardNumberValue);
                                    rsd.AddLine(rlp);
                                }
                                else
                                {
                                    StringBuilder sbFillLine = new StringBuilder(maxLineLength);
                                    sbFillLine.Append(' ', maxLineLength);      // soon to be replaced by more text
                                    if (Pdp.LocationJob > 0 && !string.IsNullOrEmpty(Pdp.JobName))
                                    {
                                        // Remove then Insert of the same length overwrites the
                                        // field in place, keeping the filler at maxLineLength.
                                        sbFillLine.Remove(Pdp.LocationJob - 1, Pdp.JobName.Length);
                                        sbFillLine.Insert(Pdp.LocationJob - 1, Pdp.JobName);
                                    }
                                    if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                                    {
                                        string sNewSerial;
                                        RawDataConvert.PutValueToString(rsd.Serial, Pdp.WidthSerial, out sNewSerial);
                                        sbFillLine.Remove(Pdp.LocationSerial - 1, Pdp.WidthSerial);
                                        sbFillLine.Insert(Pdp.LocationSerial - 1, sNewSerial);
                                    }
                                    if (Pdp.LocationCard > 0 && Pdp.WidthCard > 0)
                                    {
                                        string sNewCard;
                                        RawDataConvert.PutValueToString(cardnumber.CardNumberValue, Pdp.WidthCard, out sNewCard);
                                        sbFillLine.Remove(Pdp.LocationCard - 1, Pdp.WidthCard);
                                        sbFillLine.Insert(Pdp.LocationCard - 1, sNewCard);
                                    }
                                    Int64 LinePosition;
                                    RawDataPutLine(indexMemory, sbFillLine.ToString(), out LinePosition);
                                    RawLinePosition rlp = new RawLinePosition(indexMemory, LinePosition, maxLineLength, rsd.Serial, cardnumber.CardNumberValue);
                                    rsd.AddLine(rlp);
                                }
                                hasBeenChanged = true;
                            }
                        }
                    }
                    rsd.RawLinePositionCollection.SortBy(RawLinePositionOrders.SerialAndCard);
                }
            }
            // The missing-card count is cleared, while the HasFaultyCards flags on the blocks stay
            // set.
            rsdc.MissingCards = 0;
        }
        // discard duplicated serial entries
        public void RawTidyDiscardDuplicates()
        {
            // Walks the sorted blocks from the end and removes any whose serial equals the one
            // after it, so of each run of equal serials only the last in sorted order stays. For
            // example, serials 4, 7, 7, 9 become 4, 7, 9, with the second 7 kept.
            if (rsdc == null) return;
            Int64 SerialPrevious = 0;
            for (int i = rsdc.Count - 1; i >= 0; i--)
            {
                RawSerialDetail rsd = rsdc[i];
                if (rsd.Serial == SerialPrevious)
                {
                    rsdc.RemoveAt(i);
                    serialsInTotal--;
                    hasBeenChanged = true;
                }
                SerialPrevious = rsd.Serial;
            }
            serialsInTotal = rsdc.Count;
            rsdc.DuplicatedSerialNumbers = 0;
        }
        // newly allocate serial numbers for lines with faulty serial numbers or duplicated serial numbers
        public void RawTidyAllocateDuplicates(Int64 StartSerial)
        {
            // Every block with Sequence above 0 gets a new serial from StartSerial upward. That
            // includes the first of each run, since RawCollateCheck numbers it 1 as well.
            if (rsdc == null) { return; }
            Int64 iSerialNumber = StartSerial;
            foreach (RawSerialDetail rsd in rsdc)
            {
                if (rsd.Sequence > 0)
                {
                    RawTidyChangeSerial(rsd, iSerialNumber);
                    iSerialNumber++;
                }
            }
        }
        // newly allocate serial numbers for all lines
        public void RawTidyAllocateNew(Int64 StartSerial, EntryLog elLog)
        {
            // Renumbers every block from StartSerial in list order, logging each old and new pair
            // in elLog before the change.
            if (rsdc == null) { return; }
            Int64 iSerialNumber = StartSerial;
            foreach (RawSerialDetail rsd in rsdc)
            {
                elLog.AddInformation(rsd.Serial.ToString(), iSerialNumber.ToString());
                RawTidyChangeSerial(rsd, iSerialNumber);
                iSerialNumber++;
            }
        }
        // newly add serial numbers for all lines
        public void RawTidyAddNew(Int64 AddSerial, EntryLog elLog)
        {
            // Shifts every serial by AddSerial, so 120 with AddSerial 5000 becomes 5120, and logs
            // the pair.
            if (rsdc == null) { return; }
            foreach (RawSerialDetail rsd in rsdc)
            {
                Int64 iSerialNumber = rsd.Serial + AddSerial;
                elLog.AddInformation(rsd.Serial.ToString(), iSerialNumber.ToString());
                RawTidyChangeSerial(rsd, iSerialNumber);
            }
        }
        // newly combine with extra serial numbers for all lines
        public void RawTidyCombineNew(int newColumn1, int newWidth1, int newColumn2, int newWidth2, EntryLog elLog)
        {
            // Builds each serial from one or two numeric fields of its record, as assembled by
            // RawDataGetSerial. The first field is the high part: it is multiplied by valFactor +
            // 1, taken from MaxValueForWidth for the second field's width, and the second field is
            // added. If valFactor were 999, fields 12 and 345 would give 12345. A field that does
            // not parse makes the pair be logged as a fault; the computed value is applied in
            // either case.
            if (rsdc == null) { return; }
            for (int i = 0; i < rsdc.Count; i++)
            {
                bool doAssignNew = true;
                Int64 newSerial = 0;
                RawSerialDetail rsd = rsdc[i];
                string sWork;
                Int16[] bWork;
                // RawDataGetSerial replaces rsd with the block it fetches at the same index.
                if (RawDataGetSerial(DataNeeded.Both, i, out sWork, out bWork, out rsd))
                {
                    if (RawDataConvert.GetValueFromString(sWork, newColumn1 - 1, newWidth1, out newSerial) != DataValueTypes.Good)
                    {
                        doAssignNew = false;
                    }
                    if (newColumn2 > 0)
                    {
                        Int64 valToCheck = 0, valFactor = 0;
                        RawDataConvert.MaxValueForWidth(newWidth2, ref valToCheck, ref valFactor);
                        Int64 oldSerial;
                        if (RawDataConvert.GetValueFromString(sWork, newColumn2 - 1, newWidth2, out oldSerial) == DataValueTypes.Good)
                        {
                            try
                            {
                                newSerial *= valFactor + 1;
                                newSerial += oldSerial;
                            }
                            catch
                            {
                                doAssignNew = false;
                                newSerial = 0;
                            }
                        }
                        else
                        {
                            doAssignNew = false;
                            try
                            {
                                newSerial *= valFactor + 1;
                            }
                            catch
                            {
                                newSerial = 0;
                            }
                        }
                    }
                }
                else
                {
                    doAssignNew = false;
                }
                if (!doAssignNew)
                {
                    elLog.AddFault(rsd.Serial.ToString(), newSerial.ToString());
                }
                else
                {
                    elLog.AddInformation(rsd.Serial.ToString(), newSerial.ToString());
                }
                RawTidyChangeSerial(rsd, newSerial);
            }
        }
        // to change the serial number, used to allocate a new serial number to an old one (which should be obtained by rawdatagetserial first, full documentation above)
        private void RawTidyChangeSerial(RawSerialDetail rsd, Int64 NewSerial)
        {
            // Renames the block. When the project has a serial field, it then rewrites each line:
            // the line is read, padded to LocationSerialEnd if shorter, its serial field
            // overwritten, appended to the memory file and repointed there with the new serial and
            // its old card. A serial 6 wide at column 5 is written into positions 4 to 9.
            hasBeenChanged = true;
            rsd.SerialChanged(NewSerial);
            if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
            {
                foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                {
                    string sBuffer;
                    Int16[] bBuffer;
                    RawDataGetLine(DataNeeded.Both, rlp, out sBuffer, out bBuffer);
                    Int64 lineposition;
                    int lineLength;
                    // Binary lines are padded with zero columns, text lines with spaces.
                    if (isBinary)
                    {
                        lineLength = bBuffer.Length;
                        if (Pdp.LocationSerialEnd > lineLength)
                        {
                            lineLength = Pdp.LocationSerialEnd;
                            Int16[] bOldBuffer = bBuffer;
                            bBuffer = new Int16[lineLength];
                            bOldBuffer.CopyTo(bBuffer, 0);
                        }
                        Int16[] CoreSerial;
                        RawDataConvert.PutValueToBinary(NewSerial, Pdp.WidthSerial, out CoreSerial);
                        CoreSerial.CopyTo(bBuffer, Pdp.LocationSerial - 1);
                        RawDataPutLine(indexMemory, bBuffer, out lineposition);
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder(sBuffer.Length);
                        sb.Append(sBuffer);
                        lineLength = sBuffer.Length;
                        if (Pdp.LocationSerialEnd > lineLength)
                        {
                            sb.Append(' ', Pdp.LocationSerialEnd - sBuffer.Length); // .ASD or .TXT
                            lineLength = Pdp.LocationSerialEnd;
                        }
                        string coreSerial;
                        RawDataConvert.PutValueToString(NewSerial, Pdp.WidthSerial, out coreSerial);
                        sb.Remove(Pdp.LocationSerial - 1, Pdp.WidthSerial); // .ASD or .TXT
                        sb.Insert(Pdp.LocationSerial - 1, coreSerial);
                        RawDataPutLine(indexMemory, sb.ToString(), out lineposition);
                    }
                    rlp.LineReplaced(indexMemory, lineposition, lineLength, NewSerial, rlp.Card);
                }
            }
        }
        // to edit a single coluimn (character) to a new columns or a new character (first one overwrittem only)
        public void RawEditColumn(RawLinePosition rlp, int ColumnToChange, Int16 NewColumn)
        {
            // Sets one column, counted from 1, of a binary line to a raw column value, widening
            // the line and maxLineLength as needed. The entry is repointed to a memory copy, with
            // serial and card read again from the new text. This overload changes lines only for
            // binary data; the changed flag is set either way.
            int sPosnToChange = ColumnToChange;
            if (sPosnToChange > maxLineLength) { maxLineLength = sPosnToChange; }     // notice one-index-based convention for user, hence above

            if (isBinary)
            {
                // put in new Int16 column into sbText
                string sBuffer;
                Int16[] bBuffer;
                RawDataGetLine(DataNeeded.Both, rlp, out sBuffer, out bBuffer);
                if (sPosnToChange > bBuffer.Length)
                {
                    Int16[] bOldBuffer = bBuffer;
                    bBuffer = new Int16[sPosnToChange];
                    bOldBuffer.CopyTo(bBuffer, 0);
                }
                bBuffer[ColumnToChange - 1] = NewColumn;

                // return to AsciiData
                string sText = RawDataConvert.BinaryToString(bBuffer);

                // get serial and card number
                Int64 SerialNumber;
                Int16 CardNumber;
                RawGetID(sText, out SerialNumber, out CardNumber);

                // add line to memory file
                Int64 LinePosition;
                RawDataPutLine(indexMemory, bBuffer, out LinePosition);

                // set line positions to new line
                rlp.LineReplaced(indexMemory, LinePosition, sText.Length, SerialNumber, CardNumber);
            }
            hasBeenChanged = true;
        }
        // to edit a single coluimn (character) to a new character (first one overwrittem only)
        public void RawEditColumn(RawLinePosition rlp, int ColumnToChange, char NewChar)
        {
            // Sends a single character through the string version.
            RawEditColumn(rlp, ColumnToChange, NewChar.ToString());
        }
        // to edit a the line at columns columns to begin at a column position with new character(s) (string overwritten)
        public void RawEditColumn(RawLinePosition rlp, int ColumnToChange, string sNewChars)
        {
            // Overwrites characters starting at a column counted from 1. Column 5 with "AB" ends
            // at column 6, so a line shorter than 6 is first widened with zero columns or spaces.
            // The edited line is appended to the memory file and its entry repointed, with serial
            // and card read again, so later collation sees edited identifiers.
            int sPosnToChange = ColumnToChange + sNewChars.Length - 1;
            if (sPosnToChange > maxLineLength) { maxLineLength = sPosnToChange; }

            if (isBinary)
            {
                string sBuffer;
                Int16[] bBuffer;
                RawDataGetLine(DataNeeded.Both, rlp, out sBuffer, out bBuffer);
                if (sPosnToChange > bBuffer.Length)
                {
                    Int16[] bOldBuffer = bBuffer;
                    bBuffer = new Int16[sPosnToChange];
                    bOldBuffer.CopyTo(bBuffer, 0);
                }

                // put in new Int16 column into sbText
                for (int i = 0; i < sNewChars.Length; i++)
                {
                    // Each character is turned into its column value by CharToBinaryColumn.
                    bBuffer[ColumnToChange + i - 1] = RawDataConvert.CharToBinaryColumn(sNewChars[i]);
                }

                // return to String
                string sText = RawDataConvert.BinaryToString(bBuffer);

                // get serial and card number
                Int64 SerialNumber;
                Int16 CardNumber;
                RawGetID(sText, out SerialNumber, out CardNumber);

                // add line to memory file
                Int64 LinePosition;
                RawDataPutLine(indexMemory, bBuffer, out LinePosition);

                // set line positions to new line
                rlp.LineReplaced(indexMemory, LinePosition, sText.Length, SerialNumber, CardNumber);
            }
            else
            {
                string sBuffer;
                Int16[] bBuffer;
                RawDataGetLine(DataNeeded.StringOnly, rlp, out sBuffer, out bBuffer);
                // put in new character into sbText
                StringBuilder sbBuffer = new StringBuilder(sBuffer.Length);
                sbBuffer.Append(sBuffer);
                int lineLength = sBuffer.Length;
                if (sPosnToChange > sbBuffer.Length)
                {
                    sbBuffer.Append(' ', sPosnToChange - sbBuffer.Length);      // pad to end
                }
                // put in new characters into sbText
                for (int i = 0; i < sNewChars.Length; i++)
                {
                    sbBuffer[ColumnToChange + i - 1] = sNewChars[i];
                }
                string sText = sbBuffer.ToString();

                // get serial and card number
                Int64 SerialNumber;
                Int16 CardNumber;
                RawGetID(sText, out SerialNumber, out CardNumber);

                // add line to memory file
                Int64 LinePosition;
                RawDataPutLine(indexMemory, sText, out LinePosition);

                // set line positions to new line
                rlp.LineReplaced(indexMemory, LinePosition, sText.Length, SerialNumber, CardNumber);
            }
            hasBeenChanged = true;

        }
        // add an existing line to the memory file which contains all new lines, as list is sorted afterwards fine
        public void RawLineToMemory(RawLinePosition rlp)
        {
            // Copies a line that lives outside memory into the memory file and repoints its entry,
            // keeping its serial, card and stored length; a line already in memory is left alone.
            if (rlp.FileIndex == indexMemory) { return; }

            Int64 olds = rlp.Serial;
            Int16 oldc = rlp.Card;
            int oldl = rlp.Length;
            Int64 LinePosition;
            string sBuffer;
            Int16[] bBuffer;
            if (isBinary)
            {
                RawDataGetLine(DataNeeded.BinaryOnly, rlp, out sBuffer, out bBuffer);
                RawDataPutLine(indexMemory, bBuffer, out LinePosition);
                rlp.LineReplaced(indexMemory, LinePosition, oldl, olds, oldc);
            }
            else
            {
                RawDataGetLine(DataNeeded.StringOnly, rlp, out sBuffer, out bBuffer);
                RawDataPutLine(indexMemory, sBuffer, out LinePosition);
                rlp.LineReplaced(indexMemory, LinePosition, oldl, olds, oldc);
            }
            hasBeenChanged = true;
        }
        // add a new line to the memory file which read then should contain loads of spaces to be field in on demand
        // for the background to throw away after reading it needs to know where right now to extend the array 
        public void RawNewLineToMemory(int WhereInsert)
        {
            // Appends a blank line of maxLineLength, in zero columns or spaces, to the memory file
            // and inserts its entry with serial and card 0 at WhereInsert, or at the end when
            // WhereInsert is past the last line. A negative position does nothing, and the line
            // index must exist.
            if (WhereInsert < 0) { return; }
            Int64 LinePosition;
            RawLinePosition rlpOut;
            // do not know what file yet
            if (IsBinary)
            {
                Int16[] blankLine = new Int16[maxLineLength];
                blankLine.Initialize();
                RawDataPutLine(indexMemory, blankLine, out LinePosition);
            }
            else
            {
                StringBuilder sb = new StringBuilder(maxLineLength);
                sb.Append(' ', maxLineLength);
                RawDataPutLine(indexMemory, sb.ToString(), out LinePosition);
            }
            rlpOut = new RawLinePosition(indexMemory, LinePosition, maxLineLength, 0, 0);
            if (WhereInsert >= rlpc.Count) // needs to be last
            {
                rlpc.Add(rlpOut);            // any line will sort to wherever needed
            }
            else  // only for new lines
            {
                rlpc.Insert(WhereInsert, rlpOut);
            }
            hasBeenChanged = true;
        }
        // to delete a line which is very simple
        // only finish before writing to new raw data file?
        // otherwise need to alter the background reading code to watch out for lines which aren't there
        public bool RawDeleteLine(int LineToDelete)
        {
            // Removes only the entry from the line index. The bytes stay in their file, and a
            // serial block holding the same entry keeps it.
            if (rlpc == null || LineToDelete < 0 || LineToDelete >= rlpc.Count) { return false; }
            rlpc.RemoveAt(LineToDelete);
            hasBeenChanged = true;
            return true;
        }
        // to check whether a line is already in memory, saves time for operations with new lines - won't have to move from raw data stream to memory
        public bool IsLineInMemory(int LineToCheck)
        {
            // True only for a valid index whose entry already points at the memory file.
            if (rlpc == null || LineToCheck < 0 || LineToCheck >= rlpc.Count) { return false; }
            if (rlpc[LineToCheck].FileIndex != indexMemory) { return false; }
            return true;
        }

		// to make a string builder for the maximum length (i.e. no filling of length)
        // used in enter, in choose to add records, used for serial numbers
            public void MakeRawRecord(out StringBuilder sbRecord)
            {
                // used in enter
                sbRecord = new StringBuilder(maxSerialLength);
                // A record of maxSerialLength spaces, the same width RawDataGetSerial builds,
                // ready for IdentifiersToRawRecord.
                sbRecord.Append(' ', maxSerialLength);
            }
        // to clear a string builder for the maximum length (i.e. no filling of length)
            public void MakeRawRecord(out Int16[] BinaryRecord)
            {
                // The binary form is maxSerialLength zero columns.
                BinaryRecord = new Int16[maxSerialLength];
                BinaryRecord.Initialize();
            }

            // to put positions for serial number, card numbers, job name from project structure into the record structures
            public void IdentifiersToRawRecord(Int64 Serial, ProjectDetailsPortable Pdp, StringBuilder sbRecord)
            {
                // Writes the identifiers into a whole record. With card data each card's slot
                // starts at CardNumberValue * DigitsForCardDivisor; an optional card whose span of
                // RecordLength is blank is skipped, and the others get job name, serial and card
                // number at their one-based locations in the slot. With divisor 100 and
                // LocationSerial 5, card 2's serial starts at index 204. Without cards only job
                // name and serial are written.
                if (Pdp.CardDataFormat)
                {
                    int RecordLength = Pdp.RecordLength;

                    foreach (CardNumber cn in Pdp.CardNumberCollection)
                    {
                        Int32 offset = cn.CardNumberValue * Pdp.DigitsForCardDivisor;
                        if (cn.CardType == CardTypes.Optional)
                        {
                            if (RawDataConvert.IsBlankSB(sbRecord, offset, RecordLength))
                            {
                                continue;
                            }
                        }
                        if (Pdp.LocationJob > 0 && !string.IsNullOrEmpty(Pdp.JobName))
                        {
                            RawDataConvert.PutStringToSB(sbRecord, offset + Pdp.LocationJob - 1, Pdp.JobName.Length, Pdp.JobName);
                        }
                        if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                        {
                            RawDataConvert.PutValueToSB(sbRecord, offset + Pdp.LocationSerial - 1, Pdp.WidthSerial, Serial);
                        }
                        if (Pdp.LocationCard > 0 && Pdp.WidthCard > 0)
                        {
                            RawDataConvert.PutValueToSB(sbRecord, offset + Pdp.LocationCard - 1, Pdp.WidthCard, cn.CardNumberValue);
                        }
                    }
                }
                else
                {
                    if (Pdp.LocationJob > 0 && !string.IsNullOrEmpty(Pdp.JobName))
                    {
                        RawDataConvert.PutStringToSB(sbRecord, Pdp.LocationJob - 1, Pdp.JobName.Length, Pdp.JobName); // presumes one byte per character
                    }
                    if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                    {

                        RawDataConvert.PutValueToSB(sbRecord, Pdp.LocationSerial - 1, Pdp.WidthSerial, Serial);
                    }
                }

            }
            // to do the same with binary
            public void IdentifiersToRawRecord(Int64 Serial, ProjectDetailsPortable Pdp, Int16[] BinaryRecord)
            {
                // Binary counterpart with the same slots and skips, judging blankness on the Int16
                // columns.
                if (Pdp.CardDataFormat)
                {
                    int RecordLength = Pdp.RecordLength;

                    foreach (CardNumber cn in Pdp.CardNumberCollection)
                    {
                        Int32 offset = cn.CardNumberValue * Pdp.DigitsForCardDivisor;
                        if (cn.CardType == CardTypes.Optional)
                        {
                            if (RawDataConvert.IsBlankBinary(BinaryRecord, offset, RecordLength))
                            {
                                continue;
                            }
                        }
                        if (Pdp.LocationJob > 0 && !string.IsNullOrEmpty(Pdp.JobName))
                        {
                            RawDataConvert.PutStringToBinary(BinaryRecord, offset + Pdp.LocationJob - 1, Pdp.JobName.Length, Pdp.JobName); // presumes one byte per character
                        }
                        if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                        {
                            RawDataConvert.PutValueToBinary(BinaryRecord, offset + Pdp.LocationSerial - 1, Pdp.WidthSerial, Serial);
                        }
                        if (Pdp.LocationCard > 0 && Pdp.WidthCard > 0)
                        {
                            RawDataConvert.PutValueToBinary(BinaryRecord, offset + Pdp.LocationCard - 1, Pdp.WidthCard, cn.CardNumberValue);
                        }
                    }
                }
                else
                {
                    if (Pdp.LocationJob > 0 && !string.IsNullOrEmpty(Pdp.JobName))
                    {
                        RawDataConvert.PutStringToBinary(BinaryRecord, Pdp.LocationJob - 1, Pdp.JobName.Length, Pdp.JobName); // presumes one byte per character
                    }
                    if (Pdp.LocationSerial > 0 && Pdp.WidthSerial > 0)
                    {
                        RawDataConvert.PutValueToBinary(BinaryRecord, Pdp.LocationSerial - 1, Pdp.WidthSerial, Serial);
                    }
                }

            }
        #endregion
    }
}
