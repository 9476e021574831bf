using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The project: its entries and groups, data layout, formats and global settings, and the state of its file.
    /// Written as text by QDFParsingClass, and as XML (with General.GetExtraTypes) in packages; members not written are [XmlIgnore].
    /// </summary>
    public partial class ProjectDetailsPortable
    {
        /// <summary>
        /// The entries of the questionnaire
        /// </summary>
        public EntryCollection Entries { get; set; }
        /// <summary>
        /// Card numbers in use
        /// </summary>
        public CardNumberCollection CardNumberCollection { get; set; }
        /// <summary>
        /// Reserved serial numbers (six)
        /// </summary>
        public List<long> ReservedSerials { get; set; }
        /// <summary>
        /// Layout of questions
        /// </summary>
        public LayoutValuesBlock GlobalLayoutValues { get; set; }
        /// <summary>
        /// Groups of entries
        /// </summary>
        public EntryGroupCollection egc { get; set; }
        /// <summary>
        /// How data locations are given
        /// </summary>
        public DataLocationTreatments DataLocationTreatment { get; set; }
        /// <summary>
        /// Socket of the dialler
        /// </summary>
        public SocketCATI SocketToUse { get; set; }
        /// <summary>
        /// Options of the analysis file
        /// </summary>
        public AnalysisFileOptions afo { get; set; }
        /// <summary>
        /// Name of the project (the file name without its ending)
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// Title of the project
        /// </summary>
        public string ProjectTitle { get; set; }
        /// <summary>
        /// Job name written in the data
        /// </summary>
        public string JobName { get; set; }
        /// <summary>
        /// Title of the analysis
        /// </summary>
        public string AnalysisTitle { get; set; }
        /// <summary>
        /// Footer of outputs
        /// </summary>
        public string Footer { get; set; }
        /// <summary>
        /// Full name of the data file
        /// </summary>
        public string DataFullPath { get; set; }
        /// <summary>
        /// Full name of the quota file
        /// </summary>
        public string QuotaFullPath { get; set; }
        /// <summary>
        /// Full name of the tables file
        /// </summary>
        public string TablesFullPath { get; set; }
        /// <summary>
        /// Order of the codes in a data column
        /// </summary>
        public string DataCodeOrder { get; set; }
        /// <summary>
        /// Version of the program that wrote the project
        /// </summary>
        public string ProgramVersion { get; set; }
        /// <summary>
        /// Folder of the questionnaires reports
        /// </summary>
        public string PRSQuestionnaires { get; set; }
        /// <summary>
        /// Folder of the reports
        /// </summary>
        public string PRSReports { get; set; }
        /// <summary>
        /// Folder of the tables reports
        /// </summary>
        public string PRSTables { get; set; }
        /// <summary>
        /// Download address (scrambled)
        /// </summary>
        public string StrDownloadURL { get; set; }
        /// <summary>
        /// Download user (scrambled)
        /// </summary>
        public string StrDownloadUser { get; set; }
        /// <summary>
        /// Download password (scrambled)
        /// </summary>
        public string StrDownloadPassword { get; set; }
        /// <summary>
        /// Upload address (scrambled)
        /// </summary>
        public string StrUploadURL { get; set; }
        /// <summary>
        /// Upload user (scrambled)
        /// </summary>
        public string StrUploadUser { get; set; }
        /// <summary>
        /// Upload password (scrambled)
        /// </summary>
        public string StrUploadPassword { get; set; }
        /// <summary>
        /// File run after input
        /// </summary>
        public string StrExecuteFile { get; set; }
        /// <summary>
        /// Default formats of the project, in format syntax
        /// </summary>
        public string StrGlobalFormats { get; set; }
        /// <summary>
        /// Identifier of the project key
        /// </summary>
        public string StrKeyIdentifier { get; set; }
        /// <summary>
        /// Project key
        /// </summary>
        public string StrProjectKey { get; set; }
        /// <summary>
        /// Password key
        /// </summary>
        public string StrPasswordKey { get; set; }
        /// <summary>
        /// Address of the dialler
        /// </summary>
        public string strDiallerAddress { get; set; }
        /// <summary>
        /// Port of the dialler
        /// </summary>
        public string strDiallerPort { get; set; }
        /// <summary>
        /// Name of the pipe
        /// </summary>
        public string strPipeName { get; set; }
        /// <summary>
        /// Type of the pipe
        /// </summary>
        public string strPipeType { get; set; }
        /// <summary>
        /// Name of the study
        /// </summary>
        public string strStudyName { get; set; }
        /// <summary>
        /// Length of a data record
        /// </summary>
        public int RecordLength { get; set; }
        /// <summary>
        /// Longest entry name allowed
        /// </summary>
        public int EntryNameMax { get; set; }
        /// <summary>
        /// Digits of the card number
        /// </summary>
        public int DigitsForCard { get; set; }
        /// <summary>
        /// Data location of the card number
        /// </summary>
        public int LocationCard { get; set; }
        /// <summary>
        /// Width of the card number
        /// </summary>
        public int WidthCard { get; set; }
        /// <summary>
        /// Data location of the serial number
        /// </summary>
        public int LocationSerial { get; set; }
        /// <summary>
        /// Width of the serial number
        /// </summary>
        public int WidthSerial { get; set; }
        /// <summary>
        /// Data location of the job name
        /// </summary>
        public int LocationJob { get; set; }
        /// <summary>
        /// Fewest responses shown
        /// </summary>
        public int MinimumToShow { get; set; }
        /// <summary>
        /// First response of appointments
        /// </summary>
        public int ResponseAppStart { get; set; }
        /// <summary>
        /// Last response of appointments
        /// </summary>
        public int ResponseAppEnd { get; set; }
        /// <summary>
        /// First response of dead calls
        /// </summary>
        public int ResponseDeadStart { get; set; }
        /// <summary>
        /// Last response of dead calls
        /// </summary>
        public int ResponseDeadEnd { get; set; }
        /// <summary>
        /// Hours to wait for my appointments
        /// </summary>
        public int HoursWaitForMeAPP { get; set; }
        /// <summary>
        /// Seconds to wait for the dialler (90 unless set, as the project file leaves 90 out)
        /// </summary>
        public int SecondsWaitForPDS { get; set; } = 90;
        /// <summary>
        /// Entries may have empty texts
        /// </summary>
        public bool AllowEmptyTexts { get; set; }
        /// <summary>
        /// Back up every record in input
        /// </summary>
        public bool BackupEveryRecord { get; set; }
        /// <summary>
        /// Data is binary
        /// </summary>
        public bool BinaryDataFormat { get; set; }
        /// <summary>
        /// Data is in cards
        /// </summary>
        public bool CardDataFormat { get; set; }
        /// <summary>
        /// Input the classic way
        /// </summary>
        public bool ClassicInput { get; set; }
        /// <summary>
        /// Texts are in a Far East language
        /// </summary>
        public bool FarEast { get; set; }
        /// <summary>
        /// Grids were converted to questions while reading
        /// </summary>
        public bool GridsConverted { get; set; }
        /// <summary>
        /// Data is CSV
        /// </summary>
        public bool HasCSVData { get; set; }
        /// <summary>
        /// Hide the add serial button
        /// </summary>
        public bool HideButtonAddSerial { get; set; }
        /// <summary>
        /// Hide the not tried button
        /// </summary>
        public bool HideButtonNotTried { get; set; }
        /// <summary>
        /// Hide the dialler button
        /// </summary>
        public bool HideButtonPDS { get; set; }
        /// <summary>
        /// Hide the sample button
        /// </summary>
        public bool HideButtonSample { get; set; }
        /// <summary>
        /// Ignore ambiguous names
        /// </summary>
        public bool IgnoreAmbiguous { get; set; }
        /// <summary>
        /// Ignore carry forward
        /// </summary>
        public bool IgnoreCarryForward { get; set; }
        /// <summary>
        /// New questions have individual locations
        /// </summary>
        public bool IndividualForNew { get; set; }
        /// <summary>
        /// Show locations in input
        /// </summary>
        public bool LocationsInInput { get; set; }
        /// <summary>
        /// Means are shown as a question
        /// </summary>
        public bool MeansAsQuestion { get; set; }
        /// <summary>
        /// Multi responses are fixed
        /// </summary>
        public bool MultiFixedResponses { get; set; }
        /// <summary>
        /// Entry names are upper case
        /// </summary>
        public bool NamesUpper { get; set; }
        /// <summary>
        /// Input asks for call end information
        /// </summary>
        public bool NeedsCallEndInfo { get; set; }
        /// <summary>
        /// Input uses a dialler
        /// </summary>
        public bool NeedsDialler { get; set; }
        /// <summary>
        /// Input uses a pipe
        /// </summary>
        public bool NeedsPipe { get; set; }
        /// <summary>
        /// Export no empty entries
        /// </summary>
        public bool NoExportEmpty { get; set; }
        /// <summary>
        /// Export no unallocated entries
        /// </summary>
        public bool NoExportUnallocated { get; set; }
        /// <summary>
        /// No scan before saving
        /// </summary>
        public bool NoScanBeforeSave { get; set; }
        /// <summary>
        /// Labels the old way in STP
        /// </summary>
        public bool OldStyleLabelsSTP { get; set; }
        /// <summary>
        /// Paste as multi response
        /// </summary>
        public bool PasteAsMulti { get; set; }
        /// <summary>
        /// Hide phone numbers
        /// </summary>
        public bool PhoneNumbersHide { get; set; }
        /// <summary>
        /// Show question names
        /// </summary>
        public bool QuestionNames { get; set; }
        /// <summary>
        /// Reject unallocated responses
        /// </summary>
        public bool RejectUnallocated { get; set; }
        /// <summary>
        /// Start counts at zero
        /// </summary>
        public bool StartAsZero { get; set; }
        /// <summary>
        /// Blank counts as zero
        /// </summary>
        public bool BlankAsZero { get; set; }
        /// <summary>
        /// Texts are Unicode
        /// </summary>
        public bool UniText { get; set; }
        /// <summary>
        /// Response keys use all digits
        /// </summary>
        public bool UseAllDigits { get; set; }
        /// <summary>
        /// Data is downloaded
        /// </summary>
        public bool UsesDownload { get; set; }
        /// <summary>
        /// A file is run after input
        /// </summary>
        public bool UsesExecute { get; set; }
        /// <summary>
        /// Data is uploaded
        /// </summary>
        public bool UsesUpload { get; set; }
        /// <summary>
        /// Responses are zero filled
        /// </summary>
        public bool ZeroFillResponses { get; set; }
        /// <summary>
        /// The project reflects data
        /// </summary>
        public bool ProjectIsReflect { get; set; }
        /// <summary>
        /// Only the CL language is used
        /// </summary>
        public bool CLOnly { get; set; }
        /// <summary>
        /// The project is only for data entry
        /// </summary>
        public bool DataEntryOnly { get; set; }
        /// <summary>
        /// The project is only for analysis
        /// </summary>
        public bool AnalysisOnly { get; set; }
        /// <summary>
        /// Full name of the project file
        /// </summary>
        [XmlIgnore]
        public string FullPath { get; set; }
        /// <summary>
        /// Folder of the project file
        /// </summary>
        [XmlIgnore]
        public string ProjectDirectory { get; set; }
        /// <summary>
        /// User of the project
        /// </summary>
        [XmlIgnore]
        public string strUserName { get; set; }
        /// <summary>
        /// Data file when the project was read
        /// </summary>
        [XmlIgnore]
        public string DataFullPathAtStart { get; set; }
        /// <summary>
        /// The project holds entries from the clipboard
        /// </summary>
        [XmlIgnore]
        public bool IsClipboard { get; set; }
        /// <summary>
        /// A reflected project is being written
        /// </summary>
        [XmlIgnore]
        public bool IsMakingReflect { get; set; }
        /// <summary>
        /// Changed since saved
        /// </summary>
        [XmlIgnore]
        public bool HasChanged { get; set; }
        /// <summary>
        /// The project file is held open
        /// </summary>
        [XmlIgnore]
        public bool HasBeenLocked { get; set; }
        /// <summary>
        /// Holding the project file open failed
        /// </summary>
        [XmlIgnore]
        public bool HasFailedToLock { get; set; }
        /// <summary>
        /// The last check found errors
        /// </summary>
        [XmlIgnore]
        public bool HasErrors { get; set; }
        /// <summary>
        /// The last check found warnings
        /// </summary>
        [XmlIgnore]
        public bool HasWarnings { get; set; }
        /// <summary>
        /// The last check found duplicate names
        /// </summary>
        [XmlIgnore]
        public bool HasDuplicates { get; set; }
        /// <summary>
        /// The user was warned of errors
        /// </summary>
        [XmlIgnore]
        public bool WarnedProjectErrors { get; set; }
        /// <summary>
        /// No warning of extended names
        /// </summary>
        [XmlIgnore]
        public bool NoWarningExtended { get; set; }
        /// <summary>
        /// Column of the serial number in a CSV file
        /// </summary>
        [XmlIgnore]
        public int columnCSVSerial { get; set; }
        /// <summary>
        /// When the project file was last written (UTC)
        /// </summary>
        [XmlIgnore]
        public DateTime DtLastChangedQDF { get; set; }
        /// <summary>
        /// Kind of project file in use
        /// </summary>
        [XmlIgnore]
        public FileTypeInUse ftiu { get; set; }
        /// <summary>
        /// Show supplemental warnings
        /// </summary>
        [XmlIgnore]
        public WarningsToShow WarningSupplemental { get; set; }
        /// <summary>
        /// Show verbatim warnings
        /// </summary>
        [XmlIgnore]
        public WarningsToShow WarningVerbatim { get; set; }
        /// <summary>
        /// The format table
        /// </summary>
        [XmlIgnore]
        public FormatInfo[] FiArray { get; set; }
        /// <summary>
        /// The format table of the tables
        /// </summary>
        [XmlIgnore]
        public FormatInfo[] FiArrayTables { get; set; }
        /// <summary>
        /// Position of each format in the format table
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, int> DictFormats { get; set; }
        /// <summary>
        /// Data locations in use
        /// </summary>
        [XmlIgnore]
        public DataLocInfoCollection DataLocs { get; set; }
        /// <summary>
        /// Entries selected
        /// </summary>
        [XmlIgnore]
        public EntryListInfoCollection EntryListInfoSelected { get; set; }
        /// <summary>
        /// Entries flagged by the last check
        /// </summary>
        [XmlIgnore]
        public EntryListInfoCollection EntryListInfoFlagged { get; set; }
        /// <summary>
        /// Options of the input file
        /// </summary>
        [XmlIgnore]
        public InputFileOptions ifo { get; set; }
        /// <summary>
        /// Key part
        /// </summary>
        [XmlIgnore]
        public byte[] Key1 { get; set; }
        /// <summary>
        /// Key part
        /// </summary>
        [XmlIgnore]
        public byte[] Key2 { get; set; }
        /// <summary>
        /// Key part
        /// </summary>
        [XmlIgnore]
        public byte[] Key3 { get; set; }
        /// <summary>
        /// Key part
        /// </summary>
        [XmlIgnore]
        public byte[] Key4 { get; set; }
        /// <summary>
        /// Key of input files
        /// </summary>
        [XmlIgnore]
        public byte[] InputFileKey { get; set; }
        /// <summary>
        /// Start vector of input files
        /// </summary>
        [XmlIgnore]
        public byte[] InputFileIV { get; set; }
        /// <summary>
        /// Positions used with the input file key
        /// </summary>
        [XmlIgnore]
        public int[] InputFileWhich { get; set; }
        /// <summary>
        /// Key of analysis files
        /// </summary>
        [XmlIgnore]
        public byte[] AnalysisFileKey { get; set; }
        /// <summary>
        /// Start vector of analysis files
        /// </summary>
        [XmlIgnore]
        public byte[] AnalysisFileIV { get; set; }

        /// <summary>
        /// Divisor of the card number (10 for one digit, 100 for two...)
        /// </summary>
        [XmlIgnore]
        public int DigitsForCardDivisor
        {
            get { return (int)General.GetMaxLong(DigitsForCard) + 1; }
        }
        /// <summary>
        /// Last data location of the card number
        /// </summary>
        [XmlIgnore]
        public int LocationCardEnd { get { return LocationCard + WidthCard - 1; } }
        /// <summary>
        /// Last data location of the serial number
        /// </summary>
        [XmlIgnore]
        public int LocationSerialEnd { get { return LocationSerial + WidthSerial - 1; } }
        /// <summary>
        /// Last data location of the job name
        /// </summary>
        [XmlIgnore]
        public int LocationJobEnd { get { return LocationJob + General.TextLength(JobName) - 1; } }

        /// <summary>
        /// Empty project with the format table made
        /// </summary>
        public ProjectDetailsPortable()
        {
            Entries = new EntryCollection();
            GlobalLayoutValues = new LayoutValuesBlock();
            egc = new EntryGroupCollection();
            EntryListInfoSelected = new EntryListInfoCollection();
            DataLocs = new DataLocInfoCollection(this);
            EntryNameMax = 30;
            DataCodeOrder = EntryConstants.StrDataCodeOrderDefault;
            DigitsForCard = 2;
            HandleFormats.MakeFormatInfoArray(this);
            HandleFormats.MakeFormatDictionary(this);
            SetTempValues();
        }

        /// <summary>
        /// Empty project of the user given
        /// </summary>
        public ProjectDetailsPortable(string strUserNameStart)
            : this()
        {
            strUserName = strUserNameStart;
        }

        /// <summary>
        /// Clear the global options that a project file sets when present, before reading one
        /// </summary>
        public void ClearGlobalFlags()
        {
            AllowEmptyTexts = false;
            BackupEveryRecord = false;
            BinaryDataFormat = false;
            CardDataFormat = false;
            ClassicInput = false;
            FarEast = false;
            GridsConverted = false;
            HasCSVData = false;
            HideButtonAddSerial = false;
            HideButtonNotTried = false;
            HideButtonPDS = false;
            HideButtonSample = false;
            IgnoreAmbiguous = false;
            IgnoreCarryForward = false;
            IndividualForNew = false;
            LocationsInInput = false;
            MeansAsQuestion = false;
            MultiFixedResponses = false;
            NamesUpper = false;
            NeedsCallEndInfo = false;
            NeedsDialler = false;
            NeedsPipe = false;
            NoExportEmpty = false;
            NoExportUnallocated = false;
            NoScanBeforeSave = false;
            OldStyleLabelsSTP = false;
            PasteAsMulti = false;
            PhoneNumbersHide = false;
            RejectUnallocated = false;
            UniText = false;
            UseAllDigits = false;
            UsesDownload = false;
            UsesExecute = false;
            UsesUpload = false;
            ZeroFillResponses = false;
        }
    }
}
