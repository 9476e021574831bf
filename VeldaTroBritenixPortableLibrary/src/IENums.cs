using System.ComponentModel;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What is in the Additional texts file (AT#)
    /// </summary>
    public enum AdditionalTexts
    {
        /// <summary>
        /// Not set.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Lines are just added at the end of each record.
        /// </summary>
        DataEntry = 1,
        /// <summary>
        /// Lines are added by @PAFT entries.
        /// </summary>
        PaperAfter = 2,
        /// <summary>
        /// Lines are added by @PBFT entries.
        /// </summary>
        PaperBefore = 3,
        After = 4,
        Before = 5,
        ButtonTitle = 6,
        DataAfter = 7,
        DataBefore = 8,
        ExtraText = 9,
        ListNumbers = 10
    }

    /// <summary>
    /// Types of analysis eligible for VarAnalAt::typeMask.
    /// </summary>
    [System.Flags]
    public enum AnalysisFlags
    {
        // Main statistics.

        /// <summary>
        /// Hide a minimum and/or maximum which is zero.
        /// </summary>
        ZeroSuppress = 1 << 0,  // Use this to hide '0' results.

        // Percents

        /// <summary>
        /// Find cumulative percentages, instead of 'running' (re-based), which is the default.
        /// </summary>
        PercentCumulative = 1 << 1,  // Make percentages cumulative not re-based.
        NoFlags = 0
    }

    /// <summary>
    /// The response type being used in an entry.
    /// </summary>
    public enum AnswerType : short
    {
        /// <summary>
        /// Undefined or we don't know yet.
        /// </summary>
        Unknown,

        /// <summary>
        /// Single code only.
        /// </summary>
        Single,

        /// <summary>
        /// Multiple codes allowed.
        /// </summary>
        Multi,

        /// <summary>
        /// An integer value.
        /// </summary>
        Integer,

        /// <summary>
        /// A value allowing decimal points.
        /// </summary>
        Float,

        /// <summary>
        /// Just a single character.
        /// </summary>
        Character,

        /// <summary>
        /// A date converted to and from a number.
        /// </summary>
        Date,

        /// <summary>
        /// A time in hours and minutes converted to and from a number.
        /// </summary>
        Time,

        /// <summary>
        /// Not saved but put into the final output exactly as typed.
        /// </summary>
        Verbatim,

        /// <summary>
        /// Only text allowed.
        /// </summary>
        None,
        AlphaNumVerbatim = Verbatim,
        AmountFromList = Single,
        AmountInitialList = 12,
        AnsDate = Date,
        AnsTime = Time,
        AsCharacter = Character,
        AsCurrency = Character,
        AsFloat = Float,
        AsInteger = Integer,
        AsMemo = Verbatim,
        AsMontetary = Float,
        AsResponseSingle = Single,
        AsText = Multi,
        AutoNumber = Multi,
        AutoText = Single,
        CS_multi = Multi,
        CS_open = Verbatim,
        CategoriesMultiple = 27,
        CategoriesOrthogonal = 28,
        CheckBoxes = Multi,
        Choice = Single,
        CodeInitialList = Single,
        CompanionDate = Date,
        CompanionTime = Time,
        Currency = Character,
        DMY = Date,
        DataAlphaNumeric = Character,
        DataMoney = Float,
        DataNumeric = Integer,
        DateDDMMYYYY = Date,
        DateDay = Date,
        DateMMYYYY = Time,
        DateTime = Time,
        DisplayOnly = None,
        Double = Float,
        Empty = None,
        EnteredCharacter = Character,
        EnteredNumber = Integer,
        EnteredText = Character,
        FIGURE = Float,
        FloatNumber = Float,
        FoundListByNumber = Single,
        FreeText = 52,
        InformationObject = None,
        Input = Character,
        Int = Single,
        IntLists = Single,
        IntTicked = Multi,
        LongText = Verbatim,
        Memo = Verbatim,
        MultiCoded = Multi,
        MultiOrInteger = Multi,
        MultiResponse = Multi,
        MultiResponseList = Multi,
        MultiTick = Multi,
        Multichoice = Multi,
        Multiple = Multi,
        NA = None,
        NUMBER = Integer,
        NoAnswerNeeded = None,
        NoResponse = None,
        Number = Integer,
        NumberFloat = Float,
        NumberInteger = Integer,
        NumberOrText = Single,
        NumberReal = Float,
        NumeralAutocode = 76,
        NumeralDecimal = Float,
        NumeralInteger = Integer,
        NumeralOnly = None,
        Numeric = Float,
        NumericAbsolute = Integer,
        NumericPicture = None,
        NumericRelative = Float,
        OTHER = 84,
        OpenDate = Float,
        OpenDateTime = Integer,
        Other = Time,
        Periods = 88,
        Pic = None,
        ProcessRecord = 90,
        PunchList = Multi,
        QShortDate = Date,
        QShortTime = Time,
        Q_Numeric = Integer,
        Q_Single = Single,
        Quantity = Integer,
        QueEC = Single,
        ReadAfterInterview = Multi,
        ReadBeforeInterview = Single,
        Scan = Date,
        SelectOne = Single,
        Serial = Integer,
        ShortText = Character,
        SingleHtmlList = Single,
        SingleLine = Single,
        Strict = Single,
        Table = 107,
        Text = Character,
        TextAnswer = Character,
        TextOption = Multi,
        TextResponse = Character,
        TextSingle = Single,
        Time4 = Time,
        Time6 = 114,
        Variable = Multi,
        VariableText = Verbatim,
        VerbatimText = Verbatim,
        Weights = Multi,
        YN = Integer,
        YearCE = 120,
        YearMonthCE = 121,
        YesNo = 122,
        idDate = Date,
        idTime = Time,
        single_CI = Character,
        single_MCIF = Single,
        // Other names of the types above, as the project file and the exports use them.
        SingleChoice = Single,
        MultiChoice = Multi,
        MultipleChoice = Multi,
        Decimal = Float,
        Real = Float
    }

    /// <summary>
    /// Match one of the arith types in DefArithTypes.
    /// </summary>
    public enum ArithOps : short
    {
        /// <summary>
        /// No arithmetic operation.
        /// </summary>
        Nothing, // For none defined.

        /// <summary>
        ///  ControlPlus
        /// </summary>
        Plus,

        /// <summary>
        /// ControlMinus
        /// </summary>
        Minus,

        /// <summary>
        /// ControlTimes
        /// </summary>
        Times,

        /// <summary>
        /// ControlDivide
        /// </summary>
        Divide
    }

    /// <summary>
    /// After we have read the CSV column types, we may have read the contents of the cells so far.
    /// </summary>
    public enum CSVDataProgress
    {
        /// <summary>
        /// Not started reading yet.
        /// </summary>
        NoData = 0,
        /// <summary>
        /// Something has gone wrong before we tried to load the cells.
        /// </summary>
        Preparing = 1,
        /// <summary>
        /// We are in the middle of loading the cell contents.
        /// </summary>
        LoadFile = 2,
        /// <summary>
        /// We have only read some of the cells.
        /// </summary>
        Partial = 3, // Incomplete.
        /// <summary>
        /// The cells have all been read if we need them.
        /// </summary>
        Ready = 4, // All done.
        CSVLoaded = Ready,
        CSVOpening = Preparing,
        DataLoad = LoadFile,
        DataSet = Ready,
        Loading = LoadFile,
        SeparatorCheck = Preparing,
        Stopped = Partial,
        binaryScan = LoadFile,
        binaryType = Preparing
    }

    /// <summary>
    /// The type of file we are trying to read in.
    /// </summary>
    public enum CSVFileType
    {
        /// <summary>
        /// We have not checked it yet.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Value 1 sits between Unknown and the file-based types.
        /// </summary>
        qpsmrdaView = 1, // Union of different changes in data.

        /// <summary>
        /// A string in memory instead of a file.
        /// </summary>
        FromString = 2, // Testing only for [FIND].

        /// <summary>
        /// CSV file.
        /// </summary>
        CSV = 3, // ASCII.

        /// <summary>
        /// QPSMR data file version 1 ASCII format.
        /// </summary>
        qpsmrda = 4, // ASCII only.

        /// <summary>
        /// XML table file.
        /// </summary>
        XML = 5, // XML.

        /// <summary>
        /// Only reading header information.
        /// </summary>
        tripleS = 6, // XML.

        /// <summary>
        /// XLS file loaded using ExcelDataReader.
        /// </summary>
        Excel8 = 7,

        /// <summary>
        /// XLSX or XLSM file loaded using ExcelDataReader.
        /// </summary>
        Excel12 = 8,
        CMA = CSV,
        CSVC = CSV,
        CSVSelect = CSV,
        CSVSurvey = qpsmrda,
        Excel = CSV,
        Excel10th = Excel12,
        FOD = 15,
        FODX = 16,
        FOP = 17,
        FOPX = 18,
        FromClipBoard = FromString,
        Internet = CSV,
        MRD = 21,
        OpenXML = Excel12,
        ProjectCSV = CSV,
        QPS = qpsmrda,
        QPSMR = qpsmrda,
        QPSMRda = qpsmrda,
        QTables = XML,
        QVid = qpsmrda,
        Standard = CSV,
        Tabbed = CSV,
        TripleS = tripleS,
        TxtOrBits = CSV,
        XLS = Excel8,
        XLSX = Excel12,
        compact = qpsmrda,
        csv = CSV,
        delimitText = FromString,
        extendedcomma = CSV,
        flatcomma = CSV,
        manual = 40,
        none = Unknown,
        qpsmrDa = qpsmrda,
        tabbed = CSV,
        unicodeText = CSV,
        unknown = Unknown,
        xml = XML
    }

    /// <summary>
    /// How we want to save the file.
    /// </summary>
    public enum CSVSaveType
    {
        /// <summary>
        /// Not set or not used.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Just save back to the original file we read.
        /// </summary>
        OriginalFile = 1,

        /// <summary>
        /// Save to a New device file.
        /// </summary>
        NewFile = 2,

        /// <summary>
        /// Copy the file to the clipboard.
        /// </summary>
        Clipboard = 3,

        /// <summary>
        /// The value passed to the input format program with '-c1'. For some QUETAR this will be the first column with data.
        /// </summary>
        InputStart = 4,
        AllFields = NewFile,
        AsCSV = NewFile,
        CSV_SN_NV = NewFile,
        CombineFilesVerbatim = NewFile,
        ExportTable = NewFile,
        None = Unknown,
        RESPSONSE = NewFile,
        RawData = OriginalFile,
        RawDataConvert = NewFile,
        SeparatedValueForm = Clipboard,
        UseForSpreadData = NewFile,
        Weighting = NewFile,
        With_VeldaTro_ProjectName = OriginalFile,
        ZZZSetQuotes = NewFile,
        compressN = Clipboard,
        directNew = NewFile,
        tempNew = OriginalFile
    }

    /// <summary>
    /// Whether there is a fixed expectation of how many cards for each record.
    /// </summary>
    public enum CardTypes
    {
        /// <summary>
        /// Don't know what this should be.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// A fixed number of cards per record coming from RDGn()
        /// </summary>
        Fixed = 1,
        /// <summary>
        /// Maybe more records, maybe not.
        /// </summary>
        Optional,
        Missing = Fixed,
        Normal = Fixed,
        OverCard = Optional,
        Reminder = Optional,
        SingleCard = Fixed,
        Variable = Optional
    }

    /// <summary>
    /// Status of this sample member, one of CS*
    /// </summary>
    public enum CatiSampleStatus
    {
        /// <summary>
        /// Not set or not valid.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// This sample not used before and has not been contacted.
        /// </summary>
        Live, // New sample (blank).

        /// <summary>
        /// Special for bTLIVE only. This person has been called successfully. The scrHH_Out field matches the value of Scripter variable mrOutcomeCode which is set to the value of CC_success when the outcome of this call is treated as successful.
        /// </summary>
        Contacted, // TLIVE Eligible and someone has spoken already.

        /// <summary>
        /// This person could not be contacted due to a wrong telephone number or poor connections etcetera. The scrHH_Out field matches the value of Scripter variable mrOutcomeCode which is set to the value of CC_failed. bGMULT clears this status because the telephone numbers may be correct this time.
        /// </summary>
        Failed
    }

    /// <summary>
    /// A specific type of data changed event.
    /// </summary>
    public enum ChangeInfoTypes
    {
        /// <summary>
        /// This change did not copy any data.
        /// </summary>
        Unknown = 0, // Unknown.

        /// <summary>
        /// Normal data pasting.
        /// </summary>
        PasteOK, // Text pasting done fine.

        /// <summary>
        /// Source was a program, so program used instead.
        /// </summary>
        PasteProgram, // Source text was a program, used instead.

        /// <summary>
        /// There were duplicate names for source columns.
        /// </summary>
        PasteDuplicate, // Duplicated source names can mess up things.

        /// <summary>
        /// The column had a problem which has been corrected and now any entries will read it correctly.
        /// </summary>
        ReferenceOK, // Was faulty before, explicit location.

        /// <summary>
        /// The column was changed so that different entries are now used for the same locations.
        /// </summary>
        ReferenceFaulty, // Column changed so references are faulty again.

        /// <summary>
        /// The last column using this location has been removed.
        /// </summary>
        ReferenceRemove,
        Block,
        DuplicateEntry,
        DuplicateTreatment,
        Erase,
        NeedToChange,
        Nothing,
        Overwrite,
        ReferenceNotFound,
        ReferenceToEntry,
        RemoveFromReference,
        Rename,
        Update
    }

    /// <summary>
    /// Different columns may have one of these data types.
    /// </summary>
    public enum ColumnDataType
    {
        /// <summary>
        /// Not yet set or not valid.
        /// </summary>
        Unknown = 0,  // Not yet set or not valid,

        /// <summary>
        /// An invariant decimal values.
        /// </summary>
        Value = 1,  // Invariant decimal value.

        /// <summary>
        /// Text in the native encoding that the CSV file was using.
        /// </summary>
        Text = 2,  // String text.

        /// <summary>
        /// 'Loaded' into a normal Windows DateTime, but copied as a string in ISO 8601 format.
        /// </summary>
        DateTime = 3, // Loaded as DateTime.
        Number = Value,
        String = Text
    }

    /// <summary>
    /// After the file was opened, there may data to be checked as well as just the column headings.
    /// </summary>
    public enum DataCheckProgress
    {
        /// <summary>
        /// No data yet; not even headings.
        /// </summary>
        NoData = 0,  // Nothing loaded.

        /// <summary>
        /// File was open but contained no data.
        /// </summary>
        Empty = 1,  // No rows after headings.

        /// <summary>
        /// File is open but we have only got some rows from it.
        /// </summary>
        Preparing = 2,  // Still reading headings.

        /// <summary>
        /// File is being checked.
        /// </summary>
        Checking = 3,  // Checking contents.

        /// <summary>
        /// Someone has asked us to stop reading the data.
        /// </summary>
        Partial = 4,  // Stopped by user before end.

        /// <summary>
        /// Everything is now okay.
        /// </summary>
        Ready = 5, // Read everything.
        AllDataCheck = Checking,
        CheckEmpty = Empty,
        CheckSet = Preparing,
        Checked = Ready,
        NoChecks = Empty,
        None = NoData,
        Queued = NoData,
        RunningOverallViolations = Checking,
        Started = Checking,
        Stopped = Partial,
        Unknown = NoData,
        Unneeded = 17
    }

    /// <summary>
    /// Columns which must be present in a data file, where any other numbers are the entry index for data columns.
    /// </summary>
    public enum DataConstants
    {
        /// <summary>
        /// Not used or saved.
        /// </summary>
        NotUsed = -1, // Dummy value.

        /// <summary>
        /// Sample number globally unique.
        /// </summary>
        ColumnFile = 0, // File and type = serial.

        /// <summary>
        /// Did the case come from a controll sample.
        /// </summary>
        ColumnSerial = 1, // Record sample membership.

        /// <summary>
        /// Sequence number for the normal run.
        /// </summary>
        ColumnSequence = 2, // Routines order.

        /// <summary>
        /// Intentionally included or not.
        /// </summary>
        ColumnSelected = 3, // Input is eligible.

        /// <summary>
        /// Reserved column for LOCAL input.
        /// </summary>
        ColumnInput = 4, // Who input first.

        /// <summary>
        /// There are 5 rows that are used for reserved columns.
        /// </summary>
        ReservedDataColumns = 5, // How many entries in this enum.
        DataSerial = ColumnSerial,
        Nothing = NotUsed,
        Serial = ColumnSerial
    }

    /// <summary>
    /// Whether to count cases, responses or texts.
    /// </summary>
    public enum DataCountType
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Normal counting.
        /// </summary>
        ResponsesOnly = 1,

        /// <summary>
        /// TXPASTs and TXPAFTetc.
        /// </summary>
        TextsOnly = 2,
        APPLY = 3,
        OnlyHighestValidValue = 4
    }

    /// <summary>
    /// Checks that may show more information about the response status.
    /// </summary>
    [System.Flags]
    public enum DataEditChecks
    {
        /// <summary>
        /// Flags: members may be OR-ed together, and only bits 0, 1, 4–6, 9–13, 15–17 and 20 are
        /// defined. For example, Empty | ResponseRefused = 16 + 4096 = 4112.
        /// </summary>
        Clean = 1 << 0,
        Hold = 1 << 1,
        Empty = 1 << 4,
        EmptyWithReject = 1 << 5,
        NotEmpty = 1 << 6,
        ResponseOutOfRange = 1 << 9,
        ResponseInvalid = 1 << 10,
        ResponseFiltered = 1 << 11,
        ResponseRefused = 1 << 12,
        ResponseUnallocated = 1 << 13,
        ResponseSingleOnly = 1 << 15,
        ResponseRefusedAsInvalid = 1 << 16,
        ResponseUnallocatedAsInvalid = 1 << 17,
        ValueOutOfRange = 1 << 20,
        NoCheck = 0,
        NoChecks = 0,
        None = 0
    }

    /// <summary>
    /// Different kinds of file for tables and CROSSTABs.
    /// </summary>
    public enum DataFileType
    {
        /// <summary>
        /// Not set.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Supported by the old versions of QTABLES.
        /// </summary>
        RawData, // ASC or UNI.

        /// <summary>
        /// New file format in QPSMR 8.0.
        /// </summary>
        CSV,

        /// <summary>
        /// A variation on CSV delimited by semi-colons instead of commas.
        /// </summary>
        Spreadsheet,

        /// <summary>
        /// XML double-encoded for a restricted upload file.
        /// </summary>
        Reflect,
        Ascii = CSV,
        BinaryIBM = RawData,
        BinaryType = RawData,
        CSVRaw = CSV,
        CSVResults = CSV,
        CSVTripleS = Spreadsheet,
        Combine = 11,
        Compress = 12,
        Dupli = RawData,
        Excel = Spreadsheet,
        IDF = 15,
        Invalid = Unknown,
        OpenXMLType = Spreadsheet,
        Other = RawData,
        PortableMd = RawData,
        QDT = 20,
        RFStat = Reflect,
        Raw = RawData,
        RawFileData = RawData,
        RawRespondent = RawData,
        ShowFileData = CSV,
        SpreadData = CSV,
        Table = 27,
        UnicodeType = CSV,
        excel = Spreadsheet,
        raw = RawData,
        spreadsheet = CSV
    }

    /// <summary>
    /// Whether an information list should contain response numbers, integers, doubles or strings.
    /// </summary>
    public enum DataInfoListType
    {
        /// <summary>
        /// Not used
        /// </summary>
        None,

        /// <summary>
        /// Normal.
        /// </summary>
        ResponseNumbers,

        /// <summary>
        /// eg. value ranges
        /// </summary>
        Integers,

        /// <summary>
        /// The values are implicit; Doubles is 3.
        /// </summary>
        Doubles,

        /// <summary>
        /// eg. scan lines
        /// </summary>
        Strings,

        /// <summary>
        /// Used for appointments.
        /// </summary>
        DateTimes,
        // Other names that callers use for the members above.
        QuestionResponseNo = ResponseNumbers,
        IntMulti = ResponseNumbers,
        Response = ResponseNumbers,
        DilReponses = ResponseNumbers,
        EntryDataFiguresResponseInfoList = ResponseNumbers,
        RespRimAndMarkers = ResponseNumbers,
        SliceEntryFigures = ResponseNumbers,
        Entry = ResponseNumbers,
        LongValue = Integers,
        LongValueList = Integers,
        Int = Integers,
        Integer = Integers,
        Long = Integers,
        DilLongs = Integers,
        DoubleValue = Doubles,
        DoubleValueList = Doubles,
        Dbl = Doubles,
        Double = Doubles,
        Real = Doubles,
        DilDoubles = Doubles,
        StringValue = Strings,
        StringInfoList = Strings,
        Str = Strings,
        String = Strings,
        Character = Strings,
        DilStrings = Strings,
        DateTimeValue = DateTimes,
        DateTimeValueList = DateTimes,
        Date = DateTimes,
        DateTime = DateTimes,
        DilDateTimes = DateTimes
    }

    /// <summary>
    /// Local input mode, one of 'INMO_*'.
    /// </summary>
    public enum DataInputMode
    {
        /// <summary>
        /// Not set or not relevant.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Normal PAPI.
        /// </summary>
        Input = 1,

        /// <summary>
        /// PAPVI.
        /// </summary>
        Verify = 2,

        /// <summary>
        /// Not supported yet.
        /// </summary>
        Update = 3,

        /// <summary>
        /// Backup mode not supported yet.
        /// </summary>
        Managed = 4
    }

    /// <summary>
    /// Whether this is local input using paper or CAPI format,
    /// </summary>
    public enum DataInputType
    {
        /// <summary>
        /// The values equal those of InputTypeToUse apart from Telephone; keep them aligned.
        /// </summary>
        Unknown = 0,

        Paper = 1,

        CAPI = 2
    }

    /// <summary>
    /// Where the data should be saved to after input.
    /// </summary>
    public enum DataInputWhereTo
    {
        /// <summary>
        /// Not yet set.
        /// </summary>
        Unknown,

        /// <summary>
        /// Central to FromView take 1 to 4 after Unknown.
        /// </summary>
        Central,
        Local,
        FTP,
        FromView,
        BothPublicPrivateData,
        None
    }

    /// <summary>
    /// Match the values of DataLocationInfo::usageArray[] for special columns.
    /// </summary>
    public enum DataLocInfoSpecials
    {
        /// <summary>
        /// Invalid.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Either system job number of local choice of name.
        /// </summary>
        JobNumber = 1,

        /// <summary>
        /// In CAPI.
        /// </summary>
        SerialNumber = 2,

        /// <summary>
        /// In CAPI.
        /// </summary>
        CardNumber = 3,

        /// <summary>
        /// Not used; were using 'mEntries'?
        /// </summary>
        Entry = 4,
        LocationICardN = CardNumber,
        LocationIFieldJobI = JobNumber,
        LocationIFieldSerI = SerialNumber,
        LocationISentry = Entry
    }

    /// <summary>
    /// How to handle a program entry that is a normal part of the route, or to place the entry before or after all the rest.
    /// </summary>
    public enum DataLocationPlacements : short
    {
        /// <summary>
        /// Keep this entry in its normal place.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Move this entry to before all the other entries.
        /// </summary>
        Beginning,

        /// <summary>
        /// Move this entry to the end of all the entries.
        /// </summary>
        End,
        Any = Normal,
        Begin = Beginning,
        Ends = End,
        Front = Beginning,
        Start = Beginning
    }

    /// <summary>
    /// Options for reads and writes of data into an NDF file.
    /// </summary>
    public enum DataLocationTreatments : short
    {
        /// <summary>
        ///  Look for a new position in the row if the previous one does not work.
        /// </summary>
        Automatic = 0,

        /// <summary>
        /// Only read or write in the designated locations, with no looking for alignment.
        /// </summary>
        Manual,

        /// <summary>
        /// Preserved the same alignment found for the rows when this set of data locations were loaded.
        /// </summary>
        Frozen,
        AlwaysTry = Manual,
        Area = Frozen,
        Columnar = Automatic,
        Continuous = Automatic,
        DtPerEntry = Frozen,
        DtPerProject = Manual,
        Error = 9,
        Exclude = Frozen,
        Exists = Frozen,
        FREE_ALL_LOCATIONS = Automatic,
        Fixed = Manual,
        FromColumn = 14,
        FrozenLocations = Frozen,
        Full = Manual,
        IfNewEntry = Frozen,
        Ignore = 18,
        ManualLocations = Manual,
        None = Automatic,
        Off = Automatic,
        Predefined = Frozen,
        ProjectFile = Frozen,
        QuestionsKeepDataWidth = Frozen,
        SET_LOCATIONS = Frozen,
        Specific = Manual,
        Standard = Automatic,
        Suppress = 28,
        Unmodified = Manual,
        WithEntry = Manual,
        WithResponses = Frozen
    }

    /// <summary>
    /// These are the useful log message for the user type; if necessary create a subtype message from one of these then embed it in a qualifier which takes up the rest of the integer, or allocate a sub-enumeration and just pack it in.
    /// </summary>
    public enum DataLogItemTypes
    {
        /// <summary>
        /// No log message.
        /// </summary>
        None = 0,

        /// <summary>
        /// To display on the console.
        /// </summary>
        Debug, // =1,  // To display when told to.

        /// <summary>
        /// If we haven't defined what this message is.
        /// </summary>
        Unknown, // = 2, // If we forgot something.

        /// <summary>
        /// Not absolutely sure, but possibly this row of data is flawed.
        /// </summary>
        InformationRowUnused, // = 3,  // Extra row of data not used.

        /// <summary>
        /// File position used more than once.
        /// </summary>
        InformationRowUsedTwicePlus, // = 4, // Same data used more than once.

        /// <summary>
        /// File is not in expected encoding.
        /// </summary>
        WarningFileIsUnicode, // = 5, // Was .ASC but actually .UNI, can fix.
        /// <summary>
        /// Value 6 counts from None = 0, as the trailing comments show.
        /// </summary>
        WarningRecordLocked, // = 6,

        /// <summary>
        /// E.g. user pressed the Abort Record appform.
        /// </summary>
        ErrorUserCancelled, // = 7, // Test case told me to leave record.
        /// <summary>
        /// From here to AbortProjectChanged, the trailing comments give the implicit values 8 to
        /// 31. Insertions would break them.
        /// </summary>
        ErrorRawException, // = 8, // If RawDataLine fails then ignore record.
        ErrorRawRead, // = 9, // Built in.
        ErrorRawWrite, // = 10, // NetTalk.
        ErrorEntryNotFound, // = 11, // NetTalk -- btw, NetTalk is an ISIS entity.
        ErrorEntryNotValid, // = 12, // The value does not satisfy the key set.
        ErrorNotReferenced, // = 13, // It has never been in a reference to the data.
        ErrorFaulty, // = 14, // Matches DataValueTypes[EVTY_FAULTY]
        ErrorHold, // = 15, // Responses for entry use Hold flag; may need to be read back.
        ErrorEmpty, // = 16, // Different from mEmptyError as its instance is tied to its edit.
        ErrorNotEmpty, // = 17, // Less common.
        ErrorTooManyDigits, // = 18, // Matches DataValueTypes[EVTY_RANGE]
        ErrorTooManyCharacters, // = 19,
        ErrorResponseOutOfRange, // = 20,
        ErrorResponseInvalid, // = 21,
        ErrorResponseFiltered, // = 22,
        ErrorResponseRefused, // = 23,
        ErrorResponseUnallocated, // = 24,
        ErrorResponseMulti, // = 25, // Matches DataValueTypes[EVTY_MULTI]
        ErrorResponseSingleOnly, // = 26,
        ErrorResponseTooMany, // = 27,
        ErrorValueOutOfRange, // = 28, // Outside limit for a numerical type.
        ErrorDuplicateSerial, // = 29, // People will put duplicate serial numbers in.
        ErrorDuplicateMatch, // = 30, // Provide what the duplicated information was.
        AbortProjectChanged, // = 31
        AttributeOK = None,
        Bad = 33,
        Blank = 34,
        CorrectValue = None,
        DefinitionColumnError = 36,
        DefinitionEntryNotValid = 37,
        FaultySet = 38,
        INVALID = 39,
        Information = None,
        IntegerTooHigh = 41,
        NoProblem = None,
        NotSet = 43,
        NumericNotInRange = 44,
        OtherColumnError = 45,
        OtherIDColumnDuplicate = 46,
        ProcessingError = 47,
        SerialColumnDuplicate = 48,
        SerialRowReused = 49,
        SerialRowUnused = 50,
        Serial_Duplicates = 51,
        SpreadTooManyResponses = 52,
        SpreadUnknown = 53,
        Success = None,
        TestListOverMax = 55,
        _NULL_ = None
    };

    /// <summary>
    /// Use to categorise the log messages.
    /// </summary>
    public enum DataLogLevels : short
    {
        /// <summary>
        /// No levels specified.
        /// </summary>
        None = 0,

        /// <summary>
        /// Only the tester and designer might want to read.
        /// </summary>
        Information, // =1, // Only the tester might want to read.

        /// <summary>
        /// Normal end.
        /// </summary>
        Warning, // =2, // Normal end.

        /// <summary>
        /// But fixable.
        /// </summary>
        Error, // =3, // But fixable.

        /// <summary>
        /// E.g. QPSMRtabl.exe where unable to open.
        /// </summary>
        Abort, // =4 // E.g. QPSMRtabl.exe where unable to open.
        Info = Information,
        Warn = Warning
    };

    /// <summary>
    /// Level of data accuracy needed.
    /// </summary>
    public enum DataNeeded : short
    {
        /// <summary>
        /// use as required.
        /// </summary>
        Both,

        /// <summary>
        /// Only string supported.
        /// </summary>
        StringOnly,

        /// <summary>
        /// Also needs DoubleData or IntegerData.
        /// </summary>
        BinaryOnly
    }

    /// <summary>
    /// Definition of how to deal with cases with data in a lines file but not referenced by any entries.
    /// </summary>
    public enum DataNotReferenced
    {
        /// <summary>
        /// DoNotCheck is 0 and is the default when nothing is set.
        /// </summary>
        DoNotCheck = 0,
        CountOnly,
        CountAndList,
        AsError,
        Combine,
        FileRead,
        FileRefresh,
        NotProgram
    }

    /// <summary>
    /// Subtype is important to help sort out file input, where the main type (sample or data file) is usually decided by the calling context rather than by the newly loaded file.
    /// </summary>
    public enum DataReadFileSubType
    {
        /// <summary>
        /// E.g. a compiled MAKESTP which is not a readable text file.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Multi-column ASCII data.
        /// </summary>
        asc = 1,

        /// <summary>
        /// Multi-column Unicode data.
        /// </summary>
        uni = 2,

        /// <summary>
        /// A bigger ASCII data file with C formatting.
        /// </summary>
        cba = 3,

        /// <summary>
        /// A UTF-8 Unicode C-formatted bigger data file.
        /// </summary>
        cbe = 4,

        /// <summary>
        /// ASCII specified columns and rows (only).
        /// </summary>
        csi = 5,

        /// <summary>
        /// QPSMR ASCII text file (ver 1).
        /// </summary>
        qpsmrda = 6, // TKT 237 new file type.

        /// <summary>
        /// Comma-separate file.
        /// </summary>
        csv = 7,

        /// <summary>
        /// Text file
        /// </summary>
        txt = 8,

        /// <summary>
        /// From the Reflect website
        /// </summary>
        xml = 9,

        /// <summary>
        /// MS Excel 1 and 2
        /// </summary>
        xls = 10,

        /// <summary>
        /// XLSX 
        /// </summary>
        xlsx = 11,

        /// <summary>
        /// XLSM 
        /// </summary>
        xlsm = 12,

        /// <summary>
        /// QPSMR .qrfx file from Reflect website
        /// </summary>
        qrfx = 13,

        /// <summary>
        /// QPSMR .qrf file from Reflect website
        /// </summary>
        qrf = 14,
        BDPcs = cba,
        BDTpc = cbe,
        BatPc = csi,
        fxdchar = asc,
        fxdcharWithEnds = uni
    }

    /// <summary>
    /// Data read progress.
    /// </summary>
    public enum DataReadProgress
    {
        /// <summary>
        /// No data loaded yet.
        /// </summary>
        NoData = 0,

        /// <summary>
        /// The data file didn't exist or we couldn't read it.
        /// </summary>
        Preparing,

        /// <summary>
        /// An XML file needs decompressing.
        /// </summary>
        Extracting,

        /// <summary>
        /// The three CSV stages take values 3, 4 and 5 between Extracting and EmptyFile. Inserting
        /// a stage here renumbers Partial and Ready.
        /// </summary>
        CSVColumns,

        CSVContent,

        CSVData,

        EmptyFile,

        /// <summary>
        /// Some of the data has loaded okay, but not everything.
        /// </summary>
        Partial,

        /// <summary>
        /// All the data has loaded okay.
        /// </summary>
        Ready,
        AllDataRead = 9,
        CSVDone = CSVData,
        Closed = NoData,
        ColumnCheck = CSVColumns,
        Complete = Ready,
        DataScanned = Ready,
        Empty = EmptyFile,
        IsComplete = Ready,
        Loaded = Ready,
        OkayRead = Ready,
        Opening = Preparing,
        PreparingDataFile = Preparing,
        SetRead = 21,
        Stopped = Partial,
        Unknown = NoData,
        Unneeded = 24
    }

    /// <summary>
    /// Types of file read request.
    /// </summary>
    public enum DataReadRequest
    {
        /// <summary>
        /// There is no Unknown member, so default(DataReadRequest) is UserToOpen.
        /// </summary>
        UserToOpen,
        UserToOpenFromCheck,
        ReadNamedFile,
        ReadAgainRaw,
        ReadAgainLoad,
        ReadAgainCheck,
        ReadAgainWhole,
        ReadAgainVerbatim,
        Append = ReadAgainVerbatim,
        ChooseFileToRead = UserToOpen,
        Existing = UserToOpen,
        FilePartOpenAll = ReadAgainWhole,
        FlexibleSingle = UserToOpen,
        LoadData = UserToOpen,
        MakeResultsFiles = ReadAgainLoad,
        NamedFileToLoad = ReadNamedFile,
        NotUsed = UserToOpen,
        OfficeMoving = ReadAgainCheck,
        OneFileFromOnline = ReadAgainWhole,
        Open = UserToOpen,
        PrepareFile = UserToOpenFromCheck,
        ReadFileWholeForce = ReadAgainWhole,
        ReadToCombine = ReadNamedFile,
        Reload = ReadAgainRaw,
        ReloadForOutput = ReadAgainLoad,
        ReloadSingle = ReadAgainRaw,
        Selected = UserToOpenFromCheck,
        StartLoadingThese = ReadAgainRaw,
        Summary = UserToOpen,
        VerbatimCheck = ReadAgainVerbatim,
        normal = UserToOpen
    }

    /// <summary>
    /// Status of newly loaded file.
    /// </summary>
    public enum DataReadStatus
    {
        /// <summary>
        /// Explicit values 0 to 7; keep them fixed if they are stored or compared as numbers.
        /// </summary>
        Unknown = 0,
        Prepared = 1,
        New = 2,
        Dying = 3,
        Dead = 4,
        Empty = 5,
        Partial = 6,
        Available = 7,
        AllChecksDone = Available,
        AllChecksToDo = 9,
        ClosedDown = Dying,
        Closing = Dying,
        Complete = Available,
        DetailsForEnquiries = 13,
        HasInternalErrors = Partial,
        Loaded = Available,
        LoadedOK = Prepared,
        NoDataAtAll = Empty,
        ReadyToStart = New,
        Stopped = Partial
    }

    /// <summary>
    /// Definition of how to deal with all cases or only those with column selected.
    /// </summary>
    public enum DataSelected
    {
        /// <summary>
        /// Default meaning whatever user selection is.
        /// </summary>
        All = 0,
        ColumnSelectedOnly,
        NotColumnSelectedOnly,
        AllColumns = All,
        AllData = All,
        Coded = ColumnSelectedOnly,
        Complete = All,
        DATA_ALL = All,
        None = All,
        Uncoded = NotColumnSelectedOnly
    }

    /// <summary>
    /// Match the letters of DataSession.session[DSES_TYPE].
    /// </summary>
    public enum DataSessionType
    {
        /// <summary>
        /// Neither RQDF nor RSTP enviroments.
        /// </summary>
        NotSession = 0,

        /// <summary>
        ///  San sequential sample.
        /// </summary>
        ZZZSEQ,

        /// <summary>
        ///  Ran random sample.
        /// </summary>
        ZZZRAN,

        /// <summary>
        ///  Uns unused sample.
        /// </summary>
        ZZZUNS,

        /// <summary>
        ///  Dts dates.
        /// </summary>
        ZZZDTS,

        /// <summary>
        ///  Tms times.
        /// </summary>
        ZZZTMS,

        /// <summary>
        /// Cns counts.
        /// </summary>
        ZZZCNS
    }

    /// <summary>
    /// What columns to include.
    /// </summary>
    public enum DataTableOutputScope
    {
        /// <summary>
        ///  All columns.
        /// </summary>
        WholeFile = 0,

        /// <summary>
        ///  Columns with locations specified.
        /// </summary>
        OnlyWithLocations, // ONLY_COLUMNS_WITH_LOCATIONS

        /// <summary>
        ///  Results for cases with column selected only.
        /// </summary>
        SelectedOnly, // COL_SELECTED_ONLY

        /// <summary>
        ///  Results for cases with column not selected only.
        /// </summary>
        NotSelectedOnly, // COL_NOT_SELECTED_ONLY
        All,
        AllCol,
        AllMeasurements,
        AllRows,
        Columns,
        Excluded,
        Included,
        Rows,
        Source,
        WithLocationsAndTotals
    }

    /// <summary>
    /// A summary of how bad the data is.
    /// </summary>
    public enum DataValueTypes : short
    {
        /// <summary>
        /// The values are implicit, 0 to 4, in the order shown.
        /// </summary>
        Unknown = 0,

        Faulty,

        OutOfRange,

        Blank,

        Good
    }

    /// <summary>
    /// Types of DEF arithmetic.
    /// </summary>
    public enum DefArithTypes : short
    {
        /// <summary>
        /// ControlTypes[ctTYPE_CONSTANT]
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The order differs from ArithOps: Plus is 1 there, while ControlPlus is 5 here. Map
        /// between the two by name, not by cast.
        /// </summary>
        ControlClose,
        ControlDivide,
        ControlMinus,
        ControlOpen,
        ControlPlus,
        ControlTimes,
        ValueConstant,
        ValueEntry,
        FunctionCount,
        FunctionScore,
        FunctionMin,
        FunctionMax,
        // Other names that callers use for the members above.
        Add = ValueEntry,
        DivideEntry = ValueEntry,
        Multiply = ValueEntry,
        MultiplyEntry = ValueEntry,
        Subtract = ValueEntry,
        ValueAddto = ValueEntry,
        Close = ControlClose,
        ConstantValue = ValueConstant,
        Count = FunctionCount,
        Divide = ControlDivide,
        Max = FunctionMax,
        MaxValue = FunctionMax,
        Min = FunctionMin,
        MinValue = FunctionMin,
        Minus = ControlMinus,
        Open = ControlOpen,
        Plus = ControlPlus,
        Score = FunctionScore,
        Times = ControlTimes
    }

    /// <summary>
    /// Whether there are syntax errors with each arith.
    /// </summary>
    // ReSharper disable once InconsistentNaming => don't rename as it'll mess up all the C++ code using this
    public enum DefStatus : short
    {
        /// <summary>
        /// Use this until the syntax has been checked.
        /// </summary>
        NotChecked = 0,

        /// <summary>
        /// The arithmetic has syntax errors.
        /// </summary>
        Faulty,

        /// <summary>
        /// The arithmetic has been checked and syntax is okay.
        /// </summary>
        SyntaxOK,

        /// <summary>
        /// The arithmetic has been checked and syntax and the referenced entries are okay.
        /// </summary>
        RefsOK,

        /// <summary>
        /// As syntax only but we can't run it yet.
        /// </summary>
        AllOK,

        /// <summary>
        /// Table arithmetic read from a tables file, syntax checked; its table links may be renamed.
        /// </summary>
        DEF_QTF,
        // Other names that callers use for the members above.
        CheckedRefs = RefsOK,
        CheckedSyntax = SyntaxOK,
        Active = SyntaxOK,
        BlackText = SyntaxOK,
        DefOK = SyntaxOK,
        IsInput = SyntaxOK,
        Loaded = SyntaxOK,
        Syntax = SyntaxOK,
        Complete = RefsOK,
        DTC_Valid = RefsOK,
        DefActive = RefsOK,
        Fixup = RefsOK,
        Set = RefsOK,
        DefinitionOk = AllOK,
        FullyValid = AllOK,
        High = AllOK,
        OK = AllOK,
        Used = AllOK,
        DTC_None = NotChecked,
        None = NotChecked
    }

    /// <summary>
    /// All the types allowed according to the FilterTypes debacle.
    /// </summary>
    public enum DefTestTypes : short
    {
        /// <summary>
        /// The values are implicit (0 to 20). Insert only at the end if the numbers are held
        /// anywhere.
        /// </summary>
        Unknown = 0,
        ControlSpecialFalse, // Only ControlTypes[ctTYPE_SPECIAL_FALSE]
        ControlSpecialReject, // Only ControlTypes[ctTYPE_SPECIAL_MISS]
        ControlSpecialTrue, // Only ControlTypes[ctTYPE_SPECIAL_TRUE]
        ControlAnd,
        ControlClose,
        ControlNotClose,
        ControlNotOpen,
        ControlOpen,
        ControlOr,
        Empty,
        MultiCoded,
        SingleCoded,
        NotValid,
        OneValue,
        GreaterThan,
        LessThan,
        Range,
        CompareEqualTo, // Only ControlTypes[ctTYPE_CONTROL_EQUAL]
        CompareGreaterThan, // Only ControlTypes[ctTYPE_CONTROL_GREATER]
        CompareLessThan, // Only ControlTypes[ctTYPE_CONTROL_LESS]
        RespTotals,
        ValueTotals,
        // Other names that callers use for the members above.
        AnswerIsThisOption = Empty,
        AnswerIsThisValue = Empty,
        AsCurrency = Empty,
        Multiple = MultiCoded,
        AnyAnswer = ControlSpecialTrue,
        Otherwise = ControlSpecialTrue,
        not = ControlSpecialFalse,
        SpecialPUSH = ControlSpecialReject,
        OB = ControlOr,
        And = ControlAnd,
        Close = ControlClose,
        DefAnd = ControlAnd,
        DefClose = ControlClose,
        DefFalse = ControlSpecialFalse,
        DefIsBigger = CompareGreaterThan,
        DefIsCompare = CompareEqualTo,
        DefIsEmpty = Empty,
        DefIsEqual = OneValue,
        DefIsGreater = GreaterThan,
        DefIsIllegal = NotValid,
        DefIsLess = LessThan,
        DefIsMulti = MultiCoded,
        DefIsRange = Range,
        DefIsSingle = SingleCoded,
        DefIsSmaller = CompareLessThan,
        DefOpen = ControlOpen,
        DefOr = ControlOr,
        DefReject = ControlSpecialReject,
        DefTrue = ControlSpecialTrue,
        EntryBlank = Empty,
        EntryMultiResponse = MultiCoded,
        EntrySingleResponse = SingleCoded,
        EntryUndefined = Empty,
        Equal = OneValue,
        EqualCompare = CompareEqualTo,
        Greater = CompareGreaterThan,
        Identical = CompareEqualTo,
        InRange = Range,
        IsBlank = Empty,
        IsResponse = OneValue,
        IsResponseMulti = MultiCoded,
        IsResponseSingle = SingleCoded,
        IsUndefined = Empty,
        IsWithRange = Range,
        LeftBracket = ControlOpen,
        Less = CompareLessThan,
        LessCompare = CompareLessThan,
        MoreCompare = CompareGreaterThan,
        MoreThan = GreaterThan,
        Open = ControlOpen,
        OperatorAnd = ControlAnd,
        OperatorOr = ControlOr,
        Or = ControlOr,
        RightBracket = ControlClose,
        SelectionMany = MultiCoded,
        SelectionOne = SingleCoded,
        Single = OneValue,
        SpecialClose = ControlClose,
        SpecialEmpty = Empty,
        SpecialFalse = ControlSpecialFalse,
        SpecialInvalid = NotValid,
        SpecialOpen = ControlOpen,
        SpecialReject = ControlSpecialReject,
        SpecialTrue = ControlSpecialTrue,
        True = OneValue,
        Value = OneValue,
        ValueCompareEqual = CompareEqualTo,
        ValueCompareGreater = CompareGreaterThan,
        ValueCompareLess = CompareLessThan,
        ValueEqual = OneValue,
        ValueEqualEntry = CompareEqualTo,
        ValueGreater = GreaterThan,
        ValueLess = LessThan,
        ValueLessEntry = CompareLessThan,
        ValueMore = GreaterThan,
        ValueMoreEntry = CompareGreaterThan,
        ValueRange = Range,
        and = ControlAnd,
        or = ControlOr,
        value = OneValue
    }

    /// <summary>
    /// The sampatrix compare type.
    /// </summary>
    public enum DistinctionCompareType
    {
        /// <summary>
        /// Unknown is 0, the default.
        /// </summary>
        Unknown,
        Response,
        MeanScore,
        MeanValue,
        // Other names that callers use for the members above.
        DifferenceInResponseRates = Response,
        HitMiss = Response,
        DifferenceInMeanScores = MeanScore,
        Mean = MeanScore,
        DifferenceInMeanValues = MeanValue,
        Value = MeanValue
    }

    public enum DraggingType
    {
        /// <summary>
        /// NotDragging is 0, so the default means no drag in progress.
        /// </summary>
        NotDragging = 0,
        Entry = 1,
        EntryCollection = 2,
        collection = 3,
        none = 4,
        single = 5
    }

    public enum EndOfRecordResult
    {
        /// <summary>
        /// NoAction is 0, so an unset result does nothing.
        /// </summary>
        NoAction,
        GoToEntry,
        NextRecord,
        CloseInput
    }

    /// <summary>
    /// Use to help decode the instruction in the entry editor.
    /// </summary>
    public enum EntryLogFaultTypes : short
    {
        /// <summary>
        /// Unknown is 0; Information, Warning and Error follow as 1 to 3.
        /// </summary>
        Unknown = 0,
        Information,
        Warning,
        Error
    }

    public enum EntryParts : short
    {
        /// <summary>
        /// The values are implicit, in alphabetical order. Inserting a member renumbers the rest.
        /// </summary>
        Unknown = 0,
        Additional,
        AdditionalText,
        All,
        Allowed,
        AnswerConnect,
        AnswerConnectGuess,
        AnswerConnectWait,
        AnswerNumeric,
        AnswerType,
        AppliedEntry,
        AppliedList,
        AQFExclamation,
        AQFQueFiltersApplied,
        AQFSearchPattern,
        AQFSearchPatternKind,
        ArithmeticAndText,
        ArithmeticDefinition,
        ArithmeticInputFlags,
        ArithmeticSyntax,
        ArithmeticText,
        BaseText,
        ClassicAuto,
        CodeTo,
        Command,
        DataLocation,
        DataLocationPlacement,
        DecimalPlaces,
        Decimals,
        Definition,
        EntryValidRange,
        EpDataLocation,
        EpFilterHold,
        EpFilterLogic,
        EpFilterTokens,
        EpFilterValue,
        EpName,
        EpNone,
        Execute,
        Field,
        Filter,
        FilterDefinition,
        FilterEntryType,
        Filters,
        FiltersAppliedBlock,
        FiltersAppliedText,
        FiltersLink,
        Fixture,
        GraphIsHistogram,
        IfThen,
        Ignore,
        Image,
        InputFlags,
        Instruct,
        Instruction,
        Lengths,
        Location,
        LR,
        Name,
        None,
        Open,
        Options,
        PageBreak,
        PartAll,
        PartFilterDefinitionText,
        PartQuestionResponse,
        PartStart,
        PartText,
        Picture,
        Placement,
        Plus,
        PostWriteProcess,
        PreSelect,
        QueDataWidth,
        QueForwardFiltersAllowed,
        Question,
        QuestionName,
        QuestionText,
        QueVarAnswerType,
        QueVarDecimalPlaces,
        QueVarDefList,
        QueVarDropDownWidth,
        QueVarFiltersApplied,
        QueVarIgnoreCase,
        QueVarLeftmostText,
        QueVarList,
        QueVarName,
        QueVarResponseList,
        QueVarStoreInData,
        QueVarText,
        RandomName,
        Response,
        ResponseAnalysis,
        ResponseList,
        ResponseMinOneAnswerPerUser,
        ResponseOneDefinition,
        ResponseOneFilter,
        ResponseOneLocation,
        ResponseOneRouting,
        ResponseOneSettings,
        ResponseOneScore,
        ResponseOneSyntaxAndText,
        ResponseOneText,
        Responses,
        ResponseScore,
        ResponseTextLengthMax,
        ResponseTexts,
        ResponseType,
        ResponseVisibleMax,
        Routing,
        Settings,
        Sizes,
        SyntaxAndText,
        TestsFilter,
        Text,
        TextFilter,
        Texts,
        TimeGap,
        TimeHardEnd,
        TimeInputNumberAttempts,
        TimeInputNumberAttemptsPerUser,
        TimePeriodToProcess,
        Type,
        UndefinedAsZero,
        UseForSample,
        UserLocationRequest,
        VariableResponse,
        VariableScore,
        VariableSetting,
        VariableSource,
        VariableText,
        VariableTypeChanged,
        VariableUndefinedAsZero,
        VariableValue,
        Week2,
        Week6,
        WholeText,
        // Other names that callers use for the members above.
        Exe = Execute,
        ProcessRecord = Execute,
        Repeat = Sizes,
        DataFormat = Sizes,
        SetDefault = DecimalPlaces,
        Locate = DataLocation,
        Display = FiltersAppliedText,
        FiltersAppliedBaseText = FiltersAppliedText,
        Click = DataLocationPlacement,
        Option = Settings,
        Flags = Settings,
        Range = EntryValidRange,
        QuestionResponses = ResponseList,
        QuestionResponseSelection = ResponseList,
        ResponseFlags = ResponseList,
        ResponseGroup = ResponseList,
        QuestionResponseFilter = ResponseList,
        QuestionResponseRouting = ResponseList,
        RelatesToOtherData = CodeTo,
        Preselect = PreSelect,
        Route = Routing,
        RoutingAfter = Routing,
        EntryTexts = AdditionalText,
        FilterApplied = FiltersAppliedBlock,
        FiltersApplied = FiltersAppliedBlock,
        ResponseText = ResponseOneText,
        QuestionResponseText = ResponseOneText,
        ResponseLocation = ResponseOneLocation,
        QuestionResponseLocation = ResponseOneLocation,
        RejectSupplemental = ResponseOneSettings,
        QuestionResponseSupplemental = ResponseOneSettings,
        Information = ResponseOneSettings,
        TermFull = ResponseOneScore,
        ResponseDefinition = ResponseOneDefinition,
        ResponseTextAndDefinition = ResponseOneSyntaxAndText
    }

    /// <summary>
    /// The types of relation one yntry has with another.
    /// </summary>
    public enum EntryReferenceTypes
    {
        /// <summary>
        /// None is 0, meaning no relation.
        /// </summary>
        None = 0,
        NeededForDirect, // IN_DIRECT
        NeededForIndirect, // IN_INDIRECT
        RefersToDirect, // OUT_DIRECT or OUT_ONLY_HERE
        RefersToIndirect, // OUT_INDIRECT
        // Other names that callers use for the members above.
        NEED_DIRECT = NeededForDirect,
        NEED_INDIRECT = NeededForIndirect,
        NONE = None,
        REF_DIRECT = RefersToDirect,
        REF_INDIRECT = RefersToIndirect
    }
    public enum EntrySelectActions
    {
        /// <summary>
        /// Only is 0, the default action.
        /// </summary>
        Only = 0, // To search one attribute.
        Add,      // From searching, add a synonym.
        Deselect, // After only, so search for exclusions.    
        AllBut, // All attributes but the selected (must have an already selection).
        // Other names that callers use for the members above.
        ADD = Add,
        ALL_BUT = AllBut,
        DESELECT = Deselect,
        ONLY = Only
    }

    /// <summary>
    /// Graphic image to use.
    /// </summary>
    public enum EntryTypeImage
    {
        /// <summary>
        /// Values 1 to 7 equal the matching EntryTypes values, so a cast from EntryTypes lands on
        /// the image of the same kind.
        /// </summary>
        Unknown = 0,
        Filter = 1, // 'flt'
        Grid = 2, // 'grd' or 'grf' or 'grm'
        Program = 3, // 'bpr' or 'epr'
        Question = 4, // 'qst' or 'bqe' or 'eqe'
        Syntax = 5, // 'stx'
        Table = 6, // 'tab'
        Variable = 7, // 'var'
        BegOfList = 8, // ***
        FilterHold = 9, // ***
        /// <summary>
        /// The values are explicit and leave gaps (10, 13, 18, 19, 25, 36, 37). Do not renumber or
        /// fill a gap without checking every place that stores or compares them.
        /// </summary>
        ProgramBegin = 11, // ***
        ProgramEnd = 12, // ***
        ResponseMulti = 14, // ***
        ResponseSingle = 15, // ***
        Supplemental = 16, // ***
        Refuse = 17, // ***
        Global = 20, // ***
        Constant = 21, // ***
        Arith = 22, // ***
        Special = 23, // ***
        Logic = 24, // ***
        Serial = 26, // ***
        AnswerTypeSingle = 27, // ***
        AnswerTypeMulti = 28, // ***
        AnswerTypeInteger = 29, // ***
        AnswerTypeFloat = 30, // ***
        AnswerTypeCharacter = 31, // ***
        AnswerTypeVerbatim = 32, // ***
        AnswerTypeDate = 33, // ***
        AnswerTypeTime = 34, // ***
        AnswerTypeNone = 35, // ***
        ListUp = 38, // ***
        ListDown = 39, // ***
        ResponseMultiSelected = 40, // ***
        ResponseSingleSelected = 41, // ***
        SupplementalSelected = 42 // ***
    }

    /// <summary>
    /// Types of entry stored here.
    /// </summary>
    public enum EntryTypes : short
    {
        /// <summary>
        /// These values are kept equal to EntryTypeImage 1 to 7; change both together.
        /// </summary>
        Unknown = 0,
        Filter = 1, // FLT
        GridIn = 2, // GRD
        Program = 3, // BPR/EPR
        Question = 4, // QST, BQE, EQE
        Syntax = 5, // STX
        Table = 6, // TAB
        Variable = 7, // VAR
        Category = 9,
        Compute = 10,
        EntryOperator = 12,
        EntryRoute = 14,
        HelpText = 23,
        Infor = 24,
        OriginalNumber = 28,
        QuestionOrVariable = 32,
        Questionnaire = 35,
        Remark = 36,
        Response = 37,
        Select = 39,
        Verify = 45,
        // Other names that callers use for the members above.
        None = Unknown,
        QUESTION = Question,
        EtQuestion = Question,
        EntryQuestion = Question,
        QuestionType = Question,
        ResponseType = Question,
        VARIABLE = Variable,
        VariableType = Variable,
        VariableE = Variable,
        WorkVariable = Variable,
        VariableChange = Variable,
        EntryFilter = Filter,
        EtFilterOnly = Filter,
        FILTERS = Filter,
        idFilter = Filter,
        FilterType = Filter,
        FilterDefined = Filter,
        Logic = Filter,
        Level = Filter,
        Paragraph = Program,
        Grid = GridIn,
        EtGridStarter = GridIn,
        GridEntry = Question,
        All = Program,
        PageBlank = Program,
        Questioning = Question,
        Special = Filter
    }

    /// <summary>
    /// These handlers take WPF KeyEventArgs, so they can read the key pressed and mark the event
    /// handled.
    /// </summary>
    public delegate void EventHandlerEntryChanged(object sender, EventArgsEntryChanged e);
    public delegate void EventHandlerFilterHasChanged(object sender, System.EventArgs e);
    public delegate void EventHandlerFilterShowLog(object sender, System.EventArgs e);
    public delegate void EventHandlerFilterUpdated(object sender, EventArgsFilterUpdated eaFilterUpdated);
    public delegate void EventHandlerInputCloseInterview(object sender, EventArgsInt e);
    public delegate void EventHandlerInputCompletedEntry(object sender, EventArgsBool e);
    public delegate void EventHandlerInputNewValue(object sender, EventArgsInt e);
    public delegate void EventHandlerInputNumlock(object sender, System.Windows.Input.KeyEventArgs e);
    public delegate void EventHandlerInputResetFocus(object sender, System.EventArgs e);
    public delegate void EventHandlerInputShowError(object sender, EventArgsString e);
    public delegate void EventHandlerInputShowText(object sender, EventArgsString e);
    public delegate void EventHandlerInputSkipEntry(object sender, System.Windows.Input.KeyEventArgs e);
    public delegate void EventHandlerInputUpDown(object sender, System.Windows.Input.KeyEventArgs e);
    public delegate void EventHandlerNextResponse(object sender, System.EventArgs e);
    public delegate void EventHandlerPreviousResponse(object sender, System.EventArgs e);
    public delegate void EventHandlerSelectedChanged(object sender, System.EventArgs e);

    /// <summary>
    /// ExportToType
    /// </summary>
    public enum ExportToType
    {
        /// <summary>
        /// Unknown is 0 and is the default.
        /// </summary>
        Unknown,
        SPSS,
        TripleS,
        MultiToSingle,
        NO_CHANGE = 4,
        SPLIT = MultiToSingle,
        SXSS = TripleS,
        TRIO = SPSS
    }

    /// <summary>
    /// Whether file is main marked or sample cases.
    /// </summary>
    public enum FileContentType
    {
        /// <summary>
        /// Explicit values 0 to 3.
        /// </summary>
        Unknown = 0,
        Main = 1,
        Partial = 2,
        Sample = 3
    }

    /// <summary>
    /// Any other format is no use.
    /// </summary>
    public enum FileTypeInUse
    {
        /// <summary>
        /// Unknown is 0; the remaining values are implicit, 1 to 4.
        /// </summary>
        Unknown = 0,
        StandardQDF,
        UnicodeQDF,
        QPSMRproject,
        QPSMRinput,
        BigEndianUnicode,
        DataEntryFile,
        OnlyQDF,
        QDF,
        Unicode
    }

    /// <summary>
    /// Beggining of the Standard or Unicode qtf and stp file.
    /// </summary>
    public enum FileTypeInUseTables
    {
        /// <summary>
        /// Unknown is 0, so an unset value means neither QTF kind.
        /// </summary>
        Unknown = 0,
        UsingQTF,
        DummyQTF,
        // Other names that callers use for the members above.
        CL = DummyQTF,
        Loaded = UsingQTF,
        Original = UsingQTF,
        QuickTables = UsingQTF,
        TOPLINE = UsingQTF
    }

    /// <summary>
    /// What the user intends to happen with the entry, which converts into a type for EntryStore.
    /// </summary>
    public enum FilterEntryTypes : short
    {
        /// <summary>
        /// Not known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Global filter for tables where the NCF_IN_FILTER flag is set.
        /// </summary>
        Filter = 1,

        /// <summary>
        /// Local filter for Scripter to EXCLUDE or COMPLETE.
        /// </summary>
        Hold = 2,
        Basic = 3,
        Notification = 9,
        Sort = 10,
        // Other names that callers use for the members above.
        CaseFilter = Hold,
        FilterHold = Hold,
        FtHold = Hold,
        IncludeRecordHL = Hold,
        FtPass = Filter
    }

    /// <summary>
    /// Whether filter or normal only for one sample of distinction.
    /// </summary>
    public enum FilterOrDistinction
    {
        /// <summary>
        /// Always passing.
        /// </summary>
        Overall = 0,
        /// <summary>
        /// Overall is 0, so a default value applies to both samples.
        /// </summary>
        SampleA, // 'A'
        SampleB, // 'B'
        // Other names that callers use for the members above.
        FILTER = Overall,
        Filter = Overall,
        DISTINCTION = SampleA,
        DistinctionA = SampleA,
        DistinctionListA = SampleA,
        DISTINCTION_A = SampleB,
        DistinctionB = SampleB,
        DistinctionListB = SampleB
    }

    /// <summary>
    /// In what way the filter excludes cases.
    /// </summary>
    public enum FilterTypes : short
    {
        /// <summary>
        /// Not yet existent or not valid.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A list of all the responses that must be present.
        /// </summary>
        WholeEntry,

        /// <summary>
        /// A list of all the responses that must not be present.
        /// </summary>
        NotWholeEntry,

        /// <summary>
        /// The definition is for those that must be included.
        /// </summary>
        Responses,

        /// <summary>
        /// The definition is for those that must be excluded.
        /// </summary>
        NotResponses,

        /// <summary>
        /// The definition is for any of the responses to qualify.
        /// </summary>
        OneResponse,
        // Other names that callers use for the members above.
        Filter = WholeEntry,
        Question = WholeEntry,
        AQuestion = WholeEntry,
        BaseQuestion = WholeEntry,
        IncludeBase = WholeEntry,
        BaseSelected = WholeEntry,
        ReportFilter = WholeEntry,
        NotFilter = NotWholeEntry,
        NotQuestion = NotWholeEntry,
        QuestionFlip = NotWholeEntry,
        NotAQuestion = NotWholeEntry,
        NotBaseQuestion = NotWholeEntry,
        ExcludeBase = NotWholeEntry,
        BaseIgnored = NotWholeEntry,
        Restrictor = Responses,
        Response = Responses,
        BaseResponses = Responses,
        IncludeResponse = Responses,
        Select = Responses,
        Quota = Responses,
        NotRestrictor = NotResponses,
        ResponseFlip = NotResponses,
        NotResponse = NotResponses,
        NotBaseResponses = NotResponses,
        ExcludeResponse = NotResponses,
        ResponseOnly = OneResponse,
        BaseFilter = OneResponse,
        ResponseFilter = OneResponse,
        ResponseUnique = OneResponse,
        WordListRepeat = OneResponse,
        User = OneResponse,
        ehBLANK = Unknown
    }

    /// <summary>
    /// What has changed: definition, name, text.
    /// </summary>
    public enum FilterWhatChanged : short
    {
        /// <summary>
        /// Not yet set or not valid.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Definition is 1; the two following members take 2 and 3.
        /// </summary>
        Definition,

        /// <summary>
        /// Filter doesn't use this property; delegate to its entry.
        /// </summary>
        Text,

        /// <summary>
        /// Filter doesn't use this property; delegate to its entry.
        /// </summary>
        SyntaxAndText,
        // Other names that callers use for the members above (a definition change, a text
        // change, or both as Definition | Text).
        ChangeLogic = Definition,
        Syntax = Definition,
        WhatLogicText = Definition,
        ChangeDescription = Text,
        FilterIndex = Text,
        UserClear = Text,
        WhatValue = Text,
        All = SyntaxAndText,
        TextAndDefinition = SyntaxAndText,
        WhatTokens = SyntaxAndText
    }

    /// <summary>
    /// Match elements of the FormatGroup array in AnalLibr.c
    /// </summary>
    public enum FormatID
    {
        /// <summary>
        /// The codes are numbered 1 to 217 in alphabetical order. Inserting a new code in its
        /// alphabetical place would shift every later number, so add new ones after ZBD.
        /// </summary>
        Unknown = 0,
        ABF = 1, // Alias for Frequencies.
        ADF = 2,
        AID = 3,
        ANC = 4,
        ANF = 5,
        ANR = 6,
        ANV = 7,
        ATF = 8,
        ATN = 9,
        AVG = 10,
        BAL = 11, // Akin to ANF but for one column.
        BCS = 12,
        BRS = 13,
        BST = 14,
        BTR = 15,
        BTS = 16,
        BTV = 17,
        CAP = 18,               // 23rd Feb 2015
        CAZ = 19,
        CDH = 20,
        CDI = 21,
        CDL = 22,
        CDO = 23,
        CDS = 24,
        CHG = 25,
        CHI = 26,
        CIT = 27,
        CKT = 28,
        CLG = 29,
        CLW = 30,
        CMS = 31,
        CNF = 32,
        CNT = 33,
        CNZ = 34,
        CON = 35,
        CPC = 36,
        CRH = 37,
        CRV = 38,               // 26th Apr 2015
        CTU = 39,
        CUM = 40,
        CUV = 41,
        CZP = 42,
        DAT = 43,
        DBL = 44,
        DIS = 45,
        DPA = 46,
        DPL = 47,
        DPR = 48,
        DPS = 49,
        DPT = 50,
        DPW = 51,
        EMS = 52,
        EMU = 53,
        ESR = 54,
        ESS = 55,
        EVR = 56,
        FAZ = 57,
        FNZ = 58,
        FSL = 59,
        FTC = 60,
        FTL = 61,
        FUV = 62,
        HAL = 63,
        HLS = 64,
        HTN = 65,
        IAJ = 66,
        IAT = 67,
        IBF = 68,
        IBH = 69,
        IBJ = 70,
        IBM = 71,
        IBR = 72,
        IBT = 73,
        ICC = 74,
        ICT = 75,
        IFB = 76,
        IFF = 77,
        ILE = 78,
        ILH = 79,
        ILL = 80,
        IMB = 81,
        IRO = 82,
        ITB = 83,
        ITC = 84,
        ITR = 85,
        JUX = 86,
        KST = 87,
        LAB = 88,
        LAH = 89,
        LBB = 90,
        LBF = 91,
        LBH = 92,
        LBJ = 93,
        LBR = 94,
        LBS = 95,
        LBT = 96,
        LMA = 97,
        LMB = 98,
        LPP = 99,
        LST = 100,
        MCB = 101,
        MCF = 102,
        MCM = 103,
        MCS = 104,
        MCT = 105,              // 21st Jul 2015
        MDR = 106,
        MED = 107,
        MMC = 108,
        MOD = 109,
        MPS = 110,
        MRC = 111,
        MSE = 112,              // 23rd May 2010
        MWW = 113,
        OBJ = 114,
        OFD = 115,
        OFO = 116,
        OFU = 117,
        ONO = 118,
        PBL = 119,
        PBT = 120,
        PCB = 121,
        PCS = 122,
        PCT = 123,
        PCZ = 124,
        PEC = 125,
        PGN = 126,
        PHG = 127,
        PHT = 128,
        PLM = 129,
        PNL = 130,
        PNN = 131,
        PNS = 132,              // 10th Apr 2015
        POP = 133,
        PRC = 134,
        PRO = 135,
        PSD = 136,
        PSP = 137,
        PSV = 138,              // 10th Apr 2015
        PTB = 139,
        PTC = 140,
        PTP = 141,
        PTR = 142,
        PUC = 143,
        PVT = 144,
        RBA = 145,
        RBL = 146,
        RHW = 147,
        RLW = 148,
        RMN = 149,
        RMX = 150,
        RNA = 151,
        RNB = 152,
        RNC = 153,
        RNI = 154,
        RNK = 155,
        RNS = 156,
        RTH = 157,
        RTI = 158,
        RTT = 159,
        RTV = 160,
        RWU = 161,
        SDV = 162,
        SER = 163,
        SFR = 164,
        SFX = 165,
        SHG = 166,
        SIG = 167,
        SLA = 168,
        SLB = 169,
        SLC = 170,
        SLD = 171,
        SMA = 172,
        SMB = 173,
        SMS = 174,              // 8th Jun 2015
        SPL = 175,
        SPN = 176,
        SSQ = 177,
        STN = 178,
        SUM = 179,
        TID = 180,
        TLT = 181,              // 22nd Jun 2015
        TOC = 182,
        TPC = 183,
        TRU = 184,
        TTB = 185,
        TTF = 186,
        TTR = 187,
        TTT = 188,
        TTV = 189,
        UAU = 190,              // 7th Apr 2015
        UCB = 191,
        UCH = 192,
        UCL = 193,
        UCR = 194,
        UCS = 195,              // 7th Apr 2015
        UNC = 196,
        UNE = 197,
        UNO = 198,
        UNR = 199,
        UPC = 200,
        URH = 201,
        URS = 202,
        UZA = 203,
        VNL = 204,
        VWL = 205,
        WBJ = 206,
        WBP = 207,
        WBZ = 208,
        WET = 209,
        WFS = 210,
        WOF = 211,
        WRT = 212,
        WRV = 213,
        WSH = 214,
        WST = 215,
        WVT = 216,
        ZBD = 217,
        // The program's names for the codes above (the slot of each is its code's).
        AutoTransposeEnable = PHT,
        AutoTransposedColumnPercentageBelowSubTotal = PTR,
        AutoTransposedColumnPercentageDisplay = PVT,
        AutoTransposedColumnPercentageOnSubTotal = PTC,
        CellSize = MCT,
        ColumnLabelWidth = CLW,
        Crossbreak_Interval_1 = SLA,
        Crossbreak_Interval_2 = SLB,
        Crossbreak_Interval_3 = SLC,
        Crossbreak_Multistat_Option = SIG,
        DTH = HTN,
        FiTableDrillColStats = SHG,
        FiTableDrillOverlapping = TTV,
        FiTableDrillRowStats = SIG,
        FootSig = FSL,
        FormatShowBases = UNC,
        FormatShowHiddenBases = BCS,
        FormatSigColumns = PSV,
        FormatSigTests = ESS,
        KeyPercHigh = SLC,
        KeyPercLow = SLA,
        KeyPercMid = SLB,
        KeyShowEnabled = FSL,
        LevelA = SLA,
        LevelB = SLB,
        LevelC = SLC,
        MeansKeyFigureDecPlaces = DPA,
        MinMean = MCM,
        MinProp = MCT,
        NPBF = PBT,
        NumericIsSignificanceLevel = SIG,
        PercentageBase = TTV,
        PercentageConfidenceLead = TTV,
        PercentageKeyFigureDecPlaces = DPR,
        RowLabelWidth = RLW,
        ShowSigLevelKey = FSL,
        SigDifferenceBracket = SIG,
        SigGroups = SHG,
        SigLevelThresholdLower = SLA,
        SigLevelThresholdMiddle = SLB,
        SigLevelThresholdUpper = SLC,
        SigLowerA = SLA,
        SigLowerB = SLB,
        SigLowerC = SLC,
        SigMean = TTV,
        SigProp = SIG,
        StandardDeviationsDecPlaces = DPS,
        Suppress = BTS,
        ThresholdForBoldb = SLC,
        ThresholdForDarkLettering = SLB,
        ThresholdForMention = SLA,
        TotalMarkerA = SMA,
        TotalMarkerB = SMB,
        WeightedFigureDecPlaces = DPT,
        fiStatsSigBlue = SLB,
        fiStatsSigLevel = SLA,
        fiStatsSigRed = SLC,
        fi_TablesSigLevel1 = SLA,
        fi_TablesSigLevel2 = SLB,
        fi_TablesSigLevel3 = SLC,
        idSigZRange = TTV,
        idSignificanceLevel = SIG,
        idSignificanceTests = SHG
    }

    /// <summary>
    /// Number formats to use with PrintFormatStruct::formatType.
    /// </summary>
    public enum FormatType
    {
        /// <summary>
        /// Explicit values 0 to 4.
        /// </summary>
        Unknown = 0,
        Logical = 1,
        Long = 2,
        Character = 3,
        Double = 4
    }

    // 3rd Dec 2013 - the 'compiler' can now print formats.

    /// <summary>
    /// Type of UINFMT program command lines to accept, one of FORMATS_*, and none for NEVER_USABLE or ALMOST_DEAD.
    /// </summary>
    public enum FormatUsable
    {
        /// <summary>
        /// The trailing comments name the matching FORMATS_* constants in the same order, 1 to 8.
        /// </summary>
        Unknown = 0,
        Obsolete, // FORMATS_ALMOST_DEAD.
        CLCompile, // FORMATS_COMPILE_ONLY.
        CLExecute, // FORMATS_EXECUTE_ONLY.
        CLPrint, // FORMATS_PRINT_ONLY.
        ExecuteOnly, // FORMATS_BOTH_EXECUTE.
        TXPrintOnly, // FORMATS_BOTH_PRINT.
        PrintOnly, // FORMATS_COMPILE_PRINT.
        ExecuteAndPrint, // FORMATS_EXECUTE_PRINT.
        TXT
    }

    /// <summary>
    /// Match the values of DataPacket::flagType to emphasise that EDA is not a with-data type.
    /// </summary>
    public enum GeneralTypes
    {
        /// <summary>
        /// Unset is 0, the default.
        /// </summary>
        Unset = 0,
        ArithWithU,     // Arith with expression starting '+U'.
        DivideByZero,   // Only for arithmetic.
        TooBig,         // Only for arithmetic.
        ValidValue,
        Missing
    }

    /// <summary>
    /// Match the first 16-bits of GlobalType.flags1 to describe various program modes.
    /// </summary>
    [System.Flags]
    public enum GlobalFlags
    {
        /// <summary>
        /// Flags: modes combine by OR. Bit 2 (value 4) has no member, so a stored value with that
        /// bit set will not show a name here.
        /// </summary>
        BinaryDataFormat = 1 << 0, // Not fully implemented.
        CardDataFormat = 1 << 1, // Uses data lines directly, sometimes fails.
        Unitext = 1 << 3,
        LocationsInInput = 1 << 4,
        RejectUnallocated = 1 << 5,
        UseAllDigits = 1 << 6,
        IgnoreAmbiguous = 1 << 7,
        MeansAsQuestion = 1 << 8,
        QuestionNames = 1 << 9,
        AllowEmptyTexts = 1 << 10,
        IgnoreCarryForward = 1 << 11,
        StartAsZero = 1 << 12,
        BlankAsZero = 1 << 13,
        FarEast = 1 << 14,
        PasteAsMulti = 1 << 15,
        NamesUpper = 1 << 16,
        NoExportUnallocated = 1 << 17, // Introduced July 2011, regretted.
        NoScanBeforeSave = 1 << 18, // Avoid checking out of range when unecessary, i.e. for piping.
        IndividualForNew = 1 << 19, // For new responses only.
        ZeroFillResponses = 1 << 20,
        ClassicInput = 1 << 21, // Different layout of controls.
        MultiFixedResponses = 1 << 22,
        NoExportEmpty = 1 << 23, // The opposite of 'keep all'.
        HideButtonNotTried = 1 << 24,
        HideButtonAddSerial = 1 << 25,
        HideButtonPDS = 1 << 26,
        HideButtonSample = 1 << 27,
        PhoneNumbersHide = 1 << 28,
        BackupEveryRecord = 1 << 29
    }

    /// <summary>
    /// Whether a call has been since getting a contact detail.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public enum HowEnded
    {
        /// <summary>
        /// This numbering is shared with InputWhyZZZEND; change both together.
        /// </summary>
        Unknown = 0,
        Success, // System.CatiOutcomes.Complete
        OutOfQuota, // System.CatiOutcomes.OutQuota
        Ineligible, // System.CatiOutcomes.Ineligible
        Aboterted,
        Partial
    }

    /// <summary>
    /// Type on input data file.
    /// </summary>
    public enum InputDataFileType
    {
        Unknown = 0,
        /// <summary>
        /// Explicit values 1 to 3 pick the file encoding.
        /// </summary>
        MBCS_ASC = 1,           // ASC file, local code page
        UTF8_UNI = 2,           // UNI file, UTF-8 encoded with signature.
        UTF8_CSV = 3            // CSV file in Microsoft Unicode format.
    };

    /// <summary>
    /// More options for how an entry is displayed.
    /// </summary>
    public enum InputEntryNeeded
    {
        /// <summary>
        /// As a Windows control.
        /// </summary>
        Normal = 0, // Default.

        /// <summary>
        /// As a Windows control and stop rendering after this entry.
        /// </summary>
        StopDrawingHere = 1, // Draw this one and then stop.

        /// <summary>
        /// Don't render at all so that the control doesn't exist.
        /// </summary>
        DoNotShow = 2 // Don't even add a control for this.
    }

    /// <summary>
    /// Tells us how the response was found for displaying.
    /// </summary>
    public enum InputEntryShowingStatus
    {
        /// <summary>
        /// Unknown (0) and OK (1) both count as normal display.
        /// </summary>
        Unknown = 0, // Normal.
        OK, // Normal.
        Faulty // Faulty data loaded or survived from RDATA+RDITM.
    }

    /// <summary>
    /// Comparison with DataValueTypes values.
    /// </summary>
    public enum InputEntryStatus
    {
        /// <summary>
        /// The values are implicit (0 to 17), so inserting a member in the middle renumbers
        /// everything after it. Add new members at the end.
        /// </summary>
        Untouched = 0, // Responses first set to EMPTY_VALUE.
        Skipped, // It was reached and EMPTY_VALUE set by program.
        Calculated, // Presents the results of an @EXEC.
        SetAsZZZ, // The whole record was aborted with @ZZZEND.
        Preset, // Reading prior data file value (or null one).
        Existing, // Reading an actual response from file.
        ExistingEmpty, // Reading actual 'empty' from file.
        AnswerLock, // Reading with mark from AnswerLock.rsp.
        RejectAdded, // Prior MISSING_VALUE changed to EMPTY_VALUE.
        RejectRemoved,
        Cleaned, // Reading prior data file value and checking.
        Merged, // Reading file which may have save problems.
        BlockUpdated, // Part of a block after updating later entry.
        ManualEmpty, // ------------------------------- 01NOV2011.
        ManualRefused,
        ManualDontKnow,
        ManualValue,
        ManualFaulty,
        AnswerError,
        AnswerNotYet,
        AnswerSet,
        Clear,
        ClickingMeansIWantToEmptyIt,
        DontKnow,
        EmptyError,
        Error,
        InputCompleted,
        Invalid,
        Keyed,
        Lock,
        Locked,
        NoChecksYet,
        Unknown,
        isUnknown,
        AnswerNonApp = ManualEmpty, // The Empty button of a blank-allowed answer (character, date).
        InputEmpty = ManualEmpty, // The Empty button of a blank-allowed time.
        Empty = ManualEmpty // The Empty button of a blank-allowed single or multi answer.
    }

    // Match the InputAttr enum of the array with input flags.

    /// <summary>
    /// See list below. Local input entry specification flags. Match array names in EntryTypeData::inFlags1[].
    /// </summary>
    [System.Flags]
    public enum InputFlags : short
    {
        /// <summary>
        /// The underlying type is short, so the highest usable bit is 1 &lt;&lt; 14. The constant 1
        /// &lt;&lt; 15 (32768) does not fit in a short and will not compile here.
        /// </summary>
        BlankAllowed = 1 << 0, // Responses can be blank (unless filtered).
        RandomizeResponses = 1 << 1,
        SuspendInput = 1 << 2,
        ZeroStart = 1 << 3, // Pad responses with zeroes at the front.
        CaseLower = 1 << 4,
        CaseUpper = 1 << 5,
        MoveOnFull = 1 << 6, // End text response at maximum size.
        AllowForward = 1 << 7, // Allow locked response to do not need to be entered.
        UseForSample = 1 << 8, // Include in ACSFIL.SPD for CATI.
        UseForQuota = 1 << 9, // Include in target.qta for CATI.
        IgnoreCase = 1 << 10, // This doesn't do anything yet.
        UndefinedAsZero = 1 << 11, // This doesn't do anything yet.
        AnswerLock = 1 << 12, // Definitive answer for further call.
        FromPreviousQuota = 1 << 13,
        FromPreviousSample = 1 << 14,
        NoFlags = 0
    }

    /// <summary>
    /// Whether a keystroke from the user was not accepted, was accepted, or may generate a move.
    /// </summary>
    public enum InputKeyUsed
    {
        /// <summary>
        /// Each value is one more than the integer code in its comment (-1→0, 0→1, 1→2, 2→3). Add
        /// or subtract one when mapping between the two.
        /// </summary>
        Ignored = 0, // -1/(setting not valid) -> do nothing
        Used = 1,    //  0/(draw and drop through and don't set finished) -> draw the new control and drop through
        Completed = 2, //  1/(set finished allowing stop) -> set change finished to stop a call
        Faulty = 3, //  2/(set finished but not allowed to stop) -> set Faulty.
        End = 4,
        Ended = 5,
        NothingKeyed = 6,
        Start = 7,
        Unused = 8,
        Unwanted = 9,
        Wanted = 10
    }

    /// <summary>
    /// Modes from option #31 of Scripter for the QPSMR input programs.
    /// </summary>
    public enum InputModeInUse
    {
        /// <summary>
        /// Close is 0, so an unset field of this type reads as Close.
        /// </summary>
        Close, // Invalid.
        Test, // Like Input but not used by Scripter.
        Input, // Normal.
        Update, // Choice of updating count.
        Verify, // Like Input but with Return_Original() instead of RETURN_INPUT.
        Options
    }

    /// <summary>
    /// Whether user wants to move back and forwards.
    /// </summary>
    public enum InputMoveDirection
    {
        /// <summary>
        /// Forwards is 0 and is the default value.
        /// </summary>
        Forwards,
        Backwards,
        Static,
        Checking
    }

    /// <summary>
    /// What the inputter plans to do to the old response with the new multi key.
    /// </summary>
    public enum InputMultiKeyMode
    {
        Replace = 0,    // Normal.
        /// <summary>
        /// For example, keying 2 in Add mode on an existing 1 gives 1+2; Subtract removes 2 from
        /// the response instead.
        /// </summary>
        Add,            // +, So 1 becomes 1+2
        Subtract, // -, so 1 becomes 1-2
        KeyOff,
        KeyOn,
        KeyToggle
    }

    // Basic types of valid character.

    /// <summary>
    /// Keys pressed to enter hexidecimal values.
    /// </summary>
    public enum InputMultiKeyType
    {
        /// <summary>
        /// Single is 0, the default.
        /// </summary>
        Single = 0,
        UsedMultiPrefix,
        NotRandom,
        Random
    }

    public enum InputPauseResult
    {
        /// <summary>
        /// NoAction is 0, the default. The first two members share their names with
        /// EndOfRecordResult, but the values are separate types.
        /// </summary>
        NoAction,
        GoToEntry,
        ChangedShow,
        SaveRecord,
        AbortRecord
    }

    /// <summary>
    /// Result of whether we want to render entry and does it need drawing.
    /// </summary>
    public enum InputShowEntry
    {
        /// <summary>
        /// Response not set or not possible to query.
        /// </summary>
        No = 0,

        /// <summary>
        /// All responses to the entry should be drawn.
        /// </summary>
        Yes,

        /// <summary>
        /// The rendering should stop after this entry.
        /// </summary>
        Stop
    }

    /// <summary>
    /// What colour the core of response borders should be.
    /// </summary>
    public enum InputStatusColour
    {
        /// <summary>
        /// NotAnswered is 0, the default colour state.
        /// </summary>
        NotAnswered = 0, // At any time.
        Answered, // Single or Multi = 0 now and >0 after.
        HasFocusNow, // Dynamic checking has now passed for DataEntry.EntryCurrentValueString.
        HasFocusError // Out of range or dynamic check still in force.
    };

    /// <summary>
    /// What the inputter wants to do with the serial number before progressing with record input.
    /// </summary>
    public enum InputTypeSerial
    { // USER_SERIAL_NEXT etc.
        /// <summary>
        /// Unknown is 0, so no serial choice has been made by default.
        /// </summary>
        Unknown = 0,
        Issue = 1,
        Choose = 2
    }

    /// <summary>
    /// The type of input: normal input is the same as CAPI, so we actually only need to know Verify or not.
    /// </summary>
    public enum InputTypeToUse
    {
        /// <summary>
        /// Paper and CAPI share their numbers with DataInputType (1 and 2). Telephone (3) has no
        /// counterpart there.
        /// </summary>
        Unknown = 0,
        Paper = 1,
        CAPI = 2,
        Telephone = 3
    }

    /// <summary>
    /// How we want change the rejection or acceptance of a whole response.
    /// </summary>
    public enum InputVerifyReturn
    {
        /// <summary>
        /// GoBack is 0 and so is the default value of this type. An unset field therefore selects
        /// the destructive choice.
        /// </summary>
        GoBack, // Destructive.
        Original, // Return orignal in VerifyInputData.
        New // Return new data from Input/VerifyInputData.
    }

    /// <summary>
    /// What we are wanting to do with the existing respones, and/or if no response yet then maybe it can be calculated from existing.
    /// </summary>
    public enum InputWhenChecking
    {
        Prepare = 0, // Before anything.
        MadeBlank, // Remove response.
        Changed, // User changed response (mNewKeyed).
        Leaving, // Just moved on.
        Backwards, // Just moved back.
        Closing, // Pause of closing input.
        AfterFilling,
        BeforeOperatorFocus,
        Empty,
        Emptying,
        FinalChecking,
        FromElementMenu,
        FromMultipleCatiSequence,
        None,
        OnLeave,
        PreparedScreen,
        UserValue,
        WhilstInputting
    }

    /// <summary>
    /// Why the serial number call was closed as used for a call result.
    /// </summary>
    public enum InputWhyZZZEND
    {
        Unknown = 0, // Not state yet.
        /// <summary>
        /// These numbers equal those in HowEnded (Success/Finished 1, OutOfQuota 2, Ineligible 3,
        /// Aborted 4, Partial 5). Keep the two in step.
        /// </summary>
        Finished = 1, // Normal interview done all the way through.
        OutOfQuota = 2, // Quota has been reached for GWID/Postcode sector.
        Ineligible = 3, // Screened out.
        Aborted = 4, // Call aborted, including by answering machine.
        Partial = 5, // Reaching the end of a STP, match CatiOutcomes.Partial, 'Clean' since Dec 2012
        Close = 6,
        NextSeq = 7,
        NoLeave = 8,
        NotRouting = 9,
        OnBadEnd = 10,
        OnGoodEnd = 11
    }

    /// <summary>
    /// Match the hag values of LogicTypes and use to emphasise the optional parnthetses,.
    /// </summary>
    public enum LogicOps : short
    {
        /// <summary>
        /// The values are implicit: Nothing 0, Not 1, And 2, Or 3.
        /// </summary>
        Nothing, // For none defined.
        Not, // From ctTYPE_LOGIC_NOT
        And, // Both true = true, so one false = false.
        Or, // Both false = false, so one true = true.
    }

    /// <summary>
    /// Match the tags used in ACC#### file for MRDARA/mrViewQPSMRParse_file_contents_embedded_decompress()
    /// </summary>
    public enum MRDATAIntroMains : short
    {
        /// <summary>
        /// The values are explicit and widely spaced. They are compared with tags read from file
        /// content, so they must not be renumbered.
        /// </summary>
        Dead = 0,
        FileHeader = 1001,
        BlockHeader = 2001,
        RawData = 3001
    }

    public enum PackageFileType
    {
        /// <summary>
        /// Unknown is 0, the default.
        /// </summary>
        Unknown,
        Image,
        Video,
        Project,
        InputFileDefinition, // STP/STZ [INPUT]
        InputFileCheck, // CHK/CHZ [INTEST]
        InputFileOptions, // OPT/OPZ [OPTION]
        InputFileHeader,
        MediaFile,
        PictureFile,
        ProjectMain = Project
    }

    /// <summary>
    /// Match the ProgramEntry RandomEngrave and Reservoir arrays.
    /// </summary>
    public enum ProgramEntryTypes : short
    {
        /// <summary>
        /// Unknown is 0; Begin and End are 1 and 2.
        /// </summary>
        Unknown = 0,
        RandomBegin = 1,
        RandomEnd = 2,
        FileExe = 5,
        FileProject = 6,
        // Other names that callers use for the members above.
        BeginRandom = RandomBegin,
        NamedRandomStart = RandomBegin,
        Randomization = RandomBegin,
        EndRandom = RandomEnd,
        NamedRandomEnd = RandomEnd
    }

    /// <summary>
    /// Possible state of reading the raw data lines in a file, even if EOF is not reached yet.
    /// </summary>
    public enum ProgressTypes
    {
        /// <summary>
        /// No data yet loaded.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The file didn't exist or we couldn't read it.
        /// </summary>
        ProcessStart,

        /// <summary>
        /// We are reading it ATM.
        /// </summary>
        ProcessDuring,

        /// <summary>
        /// Finished reading the rows, with or without errors.
        /// </summary>
        ProcessEnd,

        /// <summary>
        /// End the thread, i.e. either we succeeded or the program has aborted the whole thread.
        /// </summary>
        EndAll
    }

    /// <summary>
    /// Whether project is being made via STP file or the project is to be used to create one, or for tables.
    /// </summary>
    public enum PurposeOfSTP
    {
        /// <summary>
        /// Unknown is 0; the rest are implicit, 1 to 5.
        /// </summary>
        Unknown = 0,
        MakeSTP, // Used as the RDATA file for input.
        RunSTP, // Used to run live input tables run.
        Tables, // Used for analysis of offline input.
        CreateReflectFile, // In RSTP only
        ExportFromReflect, // In RSTP only
        ChangeView,
        CommentaryListing,
        CreateListing,
        PROJECTORBACKUP,
        Review,
        STPRun,
        TablesOverall,
        TabletExport,
        TabletImport,
        TabletReset,
        TemplateCreator,
        ToRun,
        CsvTC = CommentaryListing
    }

    /// <summary>
    /// Match the subtype in IntroductionStruct in Subroutine MRDATA.C.
    /// </summary>
    public enum RawDataIntroSubs : short
    {
        Dead = 0,
        /// <summary>
        /// Explicit values used as subtypes alongside MRDATAIntroMains. They must stay exactly as
        /// given.
        /// </summary>
        RawLineUnicode = 101,
        RawLineBinary = 102,
        RawLine = RawLineUnicode
    }

    /// <summary>
    /// Id of data progress.
    /// </summary>
    public enum RawDataProgress : short
    {
        /// <summary>
        /// Nothing loaded, not even the file header.
        /// </summary>
        NoData = 0,

        /// <summary>
        /// We couldn't access the data file.
        /// </summary>
        Preparing,

        /// <summary>
        /// Checking that we can read the file properly.
        /// </summary>
        CheckingType,

        /// <summary>
        /// Reading the lines in the file.
        /// </summary>
        ScanningFile,

        /// <summary>
        /// Sorting the lines in the file by something.
        /// </summary>
        SortingLines,

        /// <summary>
        /// Putting the data part of the lines into a display table.
        /// </summary>
        Collating,

        /// <summary>
        /// We have read the file outline, but not fully collated the data rows.
        /// </summary>
        Partial,

        /// <summary>
        /// We have collated all the bits ready for further use.
        /// </summary>
        Ready,
        AllDataScan = ScanningFile,
        CollateDone = Collating,
        None = NoData,
        Openineg = Preparing,
        ReadDone = Ready,
        ReadSet = Preparing,
        SortDone = SortingLines,
        Stopped = Partial,
        TypeCheck = CheckingType
    }

    /// <summary>
    /// Match indexes of RawMRDataFile::rmrs[]
    /// </summary>
    public enum RawDataTypes : short
    {
        /// <summary>
        /// Not set or not valid.
        /// </summary>
        Unknown,

        /// <summary>
        /// MRDATA V2 compressed.
        /// </summary>
        MRDATA,

        /// <summary>
        /// Standard ASCII text format.
        /// </summary>
        ASC,

        /// <summary>
        /// Unicode V2 variation of ASC.
        /// </summary>
        UNI,

        /// <summary>
        /// Compact ASCII file with Scripter compatibility.
        /// </summary>
        CBA,

        /// <summary>
        /// Compact Unicode file with Scripter compatibility.
        /// </summary>
        CBE,

        /// <summary>
        /// Specified columns and rows ASCII version of CBA/CBE.
        /// </summary>
        CSI,
        ACECompressed = UNI,
        Asc_1 = ASC,
        BibBinary = CBA,
        BibScrambled = CBE,
        BibZip = CSI,
        BinaryCBA = CBA,
        BinaryCBE = CBE,
        BinaryCSI = CSI,
        BinaryIBM = CSI,
        BinaryUnit = CBA,
        CQuantum = CBE,
        Cbe_4 = CBA,
        Cbe_5 = CBE,
        Cbe_6 = CSI,
        Character = ASC,
        CharacterASC = ASC,
        CharacterAsc = ASC,
        CharacterCNP = ASC,
        CharacterUNI = UNI,
        CharacterUni = UNI,
        CompanionBinary = CBA,
        DataStream = 28,
        FixedWidthEcipseText = CBA,
        FixedWidthSimpleText = ASC,
        IBMOLD = CSI,
        IBM_csi = CSI,
        LineDelimitedEclipseText = CBE,
        LineDelimitedOpenExcelText = CSI,
        LineDelimitedSimpleText = UNI,
        None = Unknown,
        Quantum = CBE,
        Quantum_cbe = CBE,
        UTF8 = ASC,
        Unicode = UNI,
        VELDATRO = CBA
    }

    /// <summary>
    /// Different sort orders for data.
    /// </summary>
    public enum RawLinePositionOrders : short
    {
        /// <summary>
        /// Ignore synthetic reserved columns.
        /// </summary>
        Position = 0,
        /// <summary>
        /// Position is 0 and is the default sort.
        /// </summary>
        Serial, // SERIAL_ONLY, only serial number.
        SerialAndCard // SERIAL_WITH_CARD, serial number then card.
    }

    /// <summary>
    /// Match the attribute flags defined in STPI1.C for local input, and also the same numbers that Scripter uses as a base in the CATI script (plus 100).
    /// </summary>
    [System.Flags]
    public enum ResponseFlags
    {
        /// <summary>
        /// Flags: several settings can share one value. For example, SingleOnly | FixedPosition =
        /// 256 + 512 = 768. Bits 2, 3, 6, 7, 11, 15, 22 and 23 are unused.
        /// </summary>
        RejectSupplemental = 1 << 0, // Normal.
        RejectEmbedded = 1 << 1, // Inverse logic for SPSS.
        RefuseInput = 1 << 4, // Allow and record declining to answer.
        SuspendInput = 1 << 5, // Make an option inaccessible until something else is selected.
        SingleOnly = 1 << 8, // This response can only be keyed by itself.
        FixedPosition = 1 << 9, // Normally prevented from appearing at start of list.
        IgnoreFilter = 1 << 10, // Not used in GWID.
        RankBegin = 1 << 12, // Normally only used in multicoded lists.
        RankEnd = 1 << 13, // Normally only used in multicoded lists.
        PageThrow = 1 << 14, // Not used in GWID.
        Suppress = 1 << 16, // Text avlid; value hidden.
        ZeroSuppress = 1 << 17, // Text blank; value shown.
        BaseForFollowing = 1 << 18, // Next response is the true base if a potential rank.
        NoFigures = 1 << 19, // Do not display figures when a response key available to see them.
        Sum = 1 << 20, // Used for both range and report lists.
        Ignore = 1 << 21, // Do not report this response.
        PrintOnly = 1 << 24, // Show only on printout.
        LayoutBlank = 1 << 25, // Allow and record declining to answer.
        LayoutDash = 1 << 26, // Match the dash print type for paper versions.
        LayoutUnderline = 1 << 27, // Match the underline print type for paper versions.
        NoFlags = 0
    }

    /// <summary>
    /// Match the array names in RangeTypes .... but we need to add EMPTY_VALUE = -1.  Don't change the numbering.
    /// </summary>
    public enum ResponseValids : short
    {
        /// <summary>
        /// The values run 0 to 6 in this order. There is no member for -1, so an empty response
        /// cannot be stored in this type and must be carried some other way.
        /// </summary>
        Faulty = 0,  // ResponseValidity does not have MISSING_VALUE for local input.
        OutOfRange,
        Invalid,
        Filtered,
        Refused,
        Unallocated,
        Valid
    }

    /// <summary>
    /// The types of node in the Routing tree.
    /// </summary>
    public enum RoutingTypes : short
    {
        /// <summary>
        /// None defined or not valid.
        /// </summary>
        None = 0,

        /// <summary>
        /// Instead of @EXCLUDE because it has to get cases logged in ZZZEND.
        /// </summary>
        Close,

        /// <summary>
        /// Ineligible case.
        /// </summary>
        Ineligible,

        /// <summary>
        /// For #ROUTE Routing_Question
        /// </summary>
        Question,

        /// <summary>
        /// For #ROUTE Routing_Text
        /// </summary>
        Text,
        // Other names that callers use for the members above.
        GoTo = Question,
        Entry = Question,
        EntryNumber = Question,
        NamedQuestion = Question,
        ToQuestion = Question,
        NextQuestion = Question,
        BackToQuestion = Question,
        NamedBranch = Question,
        Response = Question,
        Logic = Text,
        ToText = Text,
        Display = Text,
        ResponseText = Text,
        AllSkip = Text,
        Closing = Text,
        Postcode = Close,
        CloseCaseEnd = Close,
        ForceEndSurvey = Close,
        ForceEndEarly = Ineligible,
        NextSeq = Ineligible,
        NoRouting = None
    }

    /// <summary>
    /// One of the pre-defined columns at any time.
    /// </summary>
    public enum SampleColumnType
    {
        /// <summary>
        /// Sample number is all that is used for this column.
        /// </summary>
        None = 0,
        /// <summary>
        /// None is 0; the rest are implicit, 1 to 4.
        /// </summary>
        Serial, // Sample serial number to use.
        Key, // Sample key to target list (like a serial but doesn't mark as used).
        Number, // Sample record number of supplemental cases.
        Normal, // Sample attribute shown in target list.
        CopyCol,
        Encrypted
    }

    /// <summary>
    /// State of the whole SampleMember list. STARTING: initial (sequential names); STARTING2: used (loaded names); LOADING: reading file; DONE: ready.
    /// </summary>
    public enum SampleStatus
    {
        /// <summary>
        /// Live is 0 here, but CatiSampleStatus.Live is 1 because that enum has Unknown = 0 first.
        /// Converting between them with a plain cast shifts every value by one.
        /// </summary>
        Live = 0, // Match DataValueTypes[EVTY_BLANK] which matches CatiSampleStatus values.
        Contacted,
        Dead // Match DataValueTypes[EVTY_FAULTY] which matches CatiSampleStatus values.
    }

    /// <summary>
    /// Types of search handled by SearchType struct, but I should make it an object really.
    /// </summary>
    public enum SearchTypes : short
    {
        /// <summary>
        /// None is 0, the default.
        /// </summary>
        None = 0,
        Simple,
        Regular,
        // Other names that callers use for the members above.
        ANY = None,
        REGEX = Regular,
        SIMPLE = Simple
    }

    public enum SelectRangeType
    {
        /// <summary>
        /// Normal is 0, so a zero-initialised range type is already normal.
        /// </summary>
        Normal = 0, // Make sure SampleMember::member_d.range_type is SRT_NORMAL by default.
        AppointmentsOnly,
        DeadOnly,
        Appointments,
        CompareResponseRange,
        DeadlinesOnly,
        EPortable_Library_02_Names,
        EPortable_Library_04_Appointments,
        EPortable_Library_05_Dead,
        EditMatrix
    }

    public enum SerialReserve
    {
        /// <summary>
        /// The members come in Low/High pairs, so each Low value is even and its High partner is
        /// the next odd number.
        /// </summary>
        LowSample = 0, // Match the values of the ReserveSerials enum.
        HighSample,
        LowProgram,
        HighProgram,
        LowUser, // With program and sample.
        HighUser
    }

    /// <summary>
    /// SigMarkerFillColour
    /// </summary>
    public enum SigMarkerFillColour
    {
        /// <summary>
        /// None (3) sits in the middle. Each Higher value mirrors its Lower partner around it, e.g.
        /// LowerA 2 and HigherA 4 add up to 6. Keep this ordering if levels are added.
        /// </summary>
        LowerC = 0,
        LowerB,
        LowerA,
        None,
        HigherA,
        HigherB,
        HigherC,
        // Other names that callers use for the members above: the fill of a level below or
        // above, from the lowest level (A) to the highest (C).
        Grey = None,
        GreyBackground = None,
        MarkerFillColour_None = None,
        PaleYellow = LowerA,
        StrongYellow = LowerB,
        SoldYellow = LowerC,
        PaleCyan = HigherA,
        StrongCyan = HigherB,
        SoldCyan = HigherC,
        RedBackgroundLight = LowerA,
        RedBackgroundNormal = LowerB,
        RedBackgroundBold = LowerC,
        GreenBackgroundLight = HigherA,
        GreenBackgroundNormal = HigherB,
        GreenBackgroundBold = HigherC,
        MarkerFillColour_Red_Under = LowerA,
        MarkerFillColour_Yellow_Under = LowerB,
        MarkerFillColour_Blue_Under = LowerC,
        MarkerFillColour_Red_Over = HigherA,
        MarkerFillColour_Yellow_Over = HigherB,
        MarkerFillColour_Blue_Over = HigherC
    }

    /// <summary>
    /// Types of computer assisted telephone interview iSightsocket.
    /// </summary>
    public enum SocketCATI
    {
        /// <summary>
        ///  correspond to element of the array of sockets;
        /// </summary>
        Unknown = 0,
        /// <summary>
        ///  Via Scripter;
        /// </summary>
        Native,
        /// <summary>
        ///  Via dialler.
        /// </summary>
        Invade,
        BlaiseCAWI,
        Pause,
        RDD,
        ViglenBlack,
        // Other names that callers use for the members above: the dialler socket ("C T S I"), and None for Unknown.
        CATI2 = Invade,
        InVade = Invade,
        None = Unknown,
        PDSInvader = Invade,
        Simul = Invade,
        Study = Invade
    }

    public enum SortOrderPortable
    {
        /// <summary>
        /// None takes 0, so Ascending and Descending sit at 1 and 2. These are one above the
        /// ListSortDirection values, so converting needs more than a plain cast.
        /// </summary>
        None = 0,               // Match System.ComponentModel.ListSortDirection
        Ascending = 1,
        Descending = 2
    }

    /// <summary>
    /// Different types of table ARITH.
    /// </summary>
    public enum TableArithTypes : short
    {
        /// <summary>
        /// The order differs from DefArithTypes: ControlDivide is 1 here but 2 there. Convert by
        /// name.
        /// </summary>
        Unknown = 0,

        /// <summary>
        //// ControlTypes[ctTYPE_DIVIDE]
        /// </summary>
        ControlDivide,

        /// <summary>
        //// ControlTypes[ctTYPE_MINUS]
        /// </summary>
        ControlMinus,

        /// <summary>
        //// ControlTypes[ctTYPE_PLUS]
        /// </summary>
        ControlPlus,

        /// <summary>
        //// ControlTypes[ctTYPE_TIMES]
        /// </summary>
        ControlTimes,

        /// <summary>
        //// ControlTypes::ctTYPE_CONSTANT
        /// </summary>
        ValueConstant,

        /// <summary>
        /// Value 6, the last of the implicit values.
        /// </summary>
        ValueTable,
        // Other names that callers use for the members above.
        Addition = ControlPlus
    }

    /// <summary>
    /// Type of each cell in a table row.
    /// </summary>
    public enum TableCellType
    {
        /// <summary>
        /// Not used.
        /// </summary>
        None = 0,

        /// <summary>
        /// Base, count, sum, mean and any SPLIT one (options 11 to 16).
        /// </summary>
        Unweighted,
        /// <summary>
        /// Value 2; Marker below is 6.
        /// </summary>
        ESS,

        /// <summary>
        /// Just display the current margin once.
        /// </summary>
        Figure,

        /// <summary>
        /// Any other cell that has to do with formatting.
        /// </summary>
        VerticalPercent,

        /// <summary>
        /// P, S, T. No+NoE, NoSD+NoSDE.
        /// </summary>
        HorizontalPercent,
        Marker,
        Square,
        ToSigNotAllHidden,
        responseFirst,
        responseMiddle,
        // Other names that callers use for the members above.
        Counts = Figure,
        ColumnPercentage = VerticalPercent,
        VerticalPercentages = VerticalPercent,
        RowPercentage = HorizontalPercent,
        HorizontalPercentages = HorizontalPercent,
        IntMarkers = Marker,
        Markers = Marker,
        marker = Marker
    }

    public enum TableClassicExportType
    {
        /// <summary>
        /// None is 0, so no export happens by default.
        /// </summary>
        None = 0,

        /// <summary>
        /// Export to CSV file when the user presses Ctrl key and releases.
        /// </summary>
        CSV = 1,

        /// <summary>
        /// Export to an Excel file when the user presses Ctrl key and releases.
        /// </summary>
        XTabML = 2
    }

    /// <summary>
    /// Different ways of showing or using filter headings.
    /// </summary>
    public enum TableClassicFilters
    {
        /// <summary>
        /// Ignore or don't show.
        /// </summary>
        NotUsed = 0,

        /// <summary>
        /// Include only if filter is defined.
        /// </summary>
        Used = 1,

        /// <summary>
        /// Without any data.
        /// </summary>
        AlwaysShow = 2,
        // Other names that callers use for the members above.
        Off = NotUsed,
        Use = Used,
        UseFilter = Used,
        Show = AlwaysShow,
        ShowHide = AlwaysShow
    }

    /// <summary>
    /// Classic or standard table, grid, arithmetric, .
    /// </summary>
    public enum TableClassicType
    {
        /// <summary>
        /// Explicit values 0 to 7.
        /// </summary>
        Unknown = 0,

        Standard = 1,

        Grid = 2,

        Arithmetic = 3,

        SyntaxTables = 4,

        SyntaxManip = 5,

        SpecialHeader = 6,

        SpecialFooter = 7,
        // Other names that callers use for the members above.
        ARITH = Arithmetic,
        ColsDone = Standard,
        FOOTER = SpecialFooter,
        Footer = SpecialFooter,
        GRID = Grid,
        HEADER = SpecialHeader,
        Header = SpecialHeader,
        MANIP = SyntaxManip,
        NewGrid = Grid,
        None = Unknown,
        RootFooterEntry = SpecialFooter,
        RootSpecialEntry = SpecialHeader,
        SNIPPET = SyntaxTables,
        STANDARD = Standard
    }

    /// <summary>
    /// Column, row, or both = column and row.
    /// </summary>
    public enum TableColOrRow
    {
        /// <summary>
        /// Both is 1 and Unknown is 0, so a default value is not Both.
        /// </summary>
        Unknown = 0,
        Both = 1,
        Col = 2,
        Row = 3
    }

    /// <summary>
    /// Whether table results are weighted or unweighted.
    /// </summary>
    public enum TableFiguresType
    {
        // Don't change this order unless you also update NameContents2.WhatAbout enum WhatAbout and also TableStoreToString() switch::case WHAT_ABOUT
        Unweighted = 0,
        Weighted = 1,
        // Other names that callers use for the members above.
        HitMiss = Weighted,
        MoreOptions = Unweighted,
        Raw = Unweighted,
        RawCounts = Unweighted,
        Standard = Weighted,
        WeightedCounts = Weighted,
        weighted = Weighted
    }
   
    /// <summary>
    /// How complete is the TableData objects this class is storing.
    /// </summary>
    public enum TablePartStatus
    {
        /// <summary>
        /// Faulty is 0, so a newly created field of this type starts as Faulty.
        /// </summary>
        Faulty,
        Empty,
        OK,
        Varies,
        OldGrid,
        NewGrid,
        // Other names that callers use for the members above.
        Blank = Empty,
        Conflicting = Varies,
        Definition = Faulty,
        Filled = OK,
        FilledGrid = NewGrid,
        GridNameOK = NewGrid,
        Missing = Faulty,
        Multiple = Varies,
        NewGridOK = NewGrid,
        No = Faulty,
        NoEntryAndEmpty = Empty,
        None = Empty,
        NotApplicable = Faulty,
        OldGridChange = OldGrid,
        SpecialOK = OldGrid,
        Yes = OK
    }

    /// <summary>
    /// Different types of table rim data so that the exact replacment string can be determined from the dataframe that is generating it.
    /// </summary>
    public enum TableRimType
    {
        /// <summary>
        /// Normal is 0; the rest follow, 1 to 8.
        /// </summary>
        Normal = 0,
        TotalNormal,
        TotalUnweighted,
        TotalESS,
        Missing,
        Present,
        Count,
        StatsMean,
        StatsStandardDeviation,
        Aggregate,
        Combination,
        GrandTotalColumn,
        HorizontalPercentages,
        QuestionCommentMean,
        RowHeading,
        TotalColumn2,
        TotalColumnFrequency,
        // Other names that callers use for the members above.
        TrNormal = Normal,
        response = Normal,
        QueVar = Normal,
        Totals = TotalNormal,
        totals = TotalNormal,
        TrTotal = TotalNormal,
        TotalColumn = TotalNormal,
        TrColPercent = TotalNormal,
        TrUnweighted = TotalUnweighted,
        unweighted = TotalUnweighted,
        Unweighted = TotalUnweighted,
        effective = TotalESS,
        EffectiveSampleSize = TotalESS,
        TrMissing = Missing,
        missing = Missing,
        MissingColumn = Missing,
        TrCount = Count,
        counts = Count,
        CountColumn = Count,
        TrMean = StatsMean,
        statsMean = StatsMean,
        TrStdDev = StatsStandardDeviation,
        statsSDV = StatsStandardDeviation
    }

    /// <summary>
    /// Different meanings of TableInfo format: normal info about TND or TNDEX, normal info about StudyTable TABs, results for an internd table (whole body), results for an STP non-grid table (cell), or results for part of a drill down (whole body).
    /// </summary>
    public enum TableWhereFormat
    {
        /// <summary>
        /// TablesGlobal is 0, the default.
        /// </summary>
        TablesGlobal = 0,
        NormalTable,
        OverlayTable,
        FromSTP,
        FromDrillDown,
        // Other names that callers use for the members above.
        Global = TablesGlobal,
        GlobalForProject = TablesGlobal,
        TableAll = TablesGlobal,
        TOP = TablesGlobal,
        TABLE = NormalTable,
        Standard = NormalTable,
        TET_TableCell = NormalTable,
        Cells = NormalTable,
        OVERLAY = OverlayTable,
        Overlay = OverlayTable,
        TOL_TableOverlay = OverlayTable,
        STP = FromSTP,
        Banner = FromDrillDown
    }

    /// <summary>
    /// Available tools in project tools.
    /// </summary>
    public enum ToolsOptions
    {
        /// <summary>
        /// Explicit values 0 to 2.
        /// </summary>
        Unknown = 0,
        ProjectFolder = 1,
        RecentProjectFile = 2
    }
    
    /// <summary>
    /// Three-way choice allowed for ApplicationModel::UseDataAnswer
    /// </summary>
    public enum UseDataAnswer
    {
        /// <summary>
        /// DoNotUse is 0, the default.
        /// </summary>
        DoNotUse    = 0,
        YesUse      = 1,
        ReloadWhole = 2,
        AskAgain = ReadRawAgain,
        Cancel = DoNotUse,
        GoAhead = YesUse,
        ReadRawAgain = 6,
        UseFiledataList = 7,
        UseNow = YesUse
    }

    /// <summary>
    /// Match the INM_ constants in Declare.h, the number of bytes to store number data in.
    /// </summary>
    public enum ValueSizes
    {
        /// <summary>
        /// Unknown is 0; the others are implicit, 1 to 3.
        /// </summary>
        Unknown = 0,
        IsDouble,
        IsLong,
        IsInt
    }

    /// <summary>
    /// Used in project tools, just to test uncertainty in the logic.
    /// </summary>
    public enum WarningsToShow
    {
        /// <summary>
        /// NoneHere is 0, the default.
        /// </summary>
        NoneHere = 0,
        NotAsked = 1,
        Show = 2,
        NoShow = 3,
        Active = 4,
        Ask = 5,
        Hide = 6,
        Off = 7,
        On = 8
    }

    /// <summary>
    /// What the user has asked to open, to decide what sort of checks are needed.
    /// </summary>
    public enum WhyOpeningDataFile
    {
        /// <summary>
        /// Unknown is 0; the rest are implicit, 1 to 11, so add new members at the end.
        /// </summary>
        Unknown = 0,
        AnalysisMake,
        TripleSExport,
        SPSSExportProject,
        SPSSExportSingles,
        SPSSExportSpread,
        MultiToSingleExport,
        TextToVariables, // For creating entries from loaded texts.
        MultiCombinations,
        CodingFileExport,
        ToAnother,
        Combinations, // The combinations dialog.
        BLANK = Unknown,
        CSVNoSingleMultipleSuffixes = 12,
        DATA_EXPORT3SIG = TripleSExport,
        DATA_EXPORTMULTI = SPSSExportSpread,
        DATA_EXPORTSINGLE = SPSSExportProject,
        DATA_EXPORTSPLIT = MultiToSingleExport,
        DATA_EXPORTTRIO = SPSSExportSingles,
        DoNotOpen = Unknown,
        Excel = SPSSExportSingles,
        ExportedCodingSelected = CodingFileExport,
        ExportedData_Data = ToAnother,
        MakingAnalysis = AnalysisMake,
        None = Unknown,
        QuantumMultReasonably = SPSSExportSpread,
        QuantumMulti = MultiToSingleExport,
        ReadThenWriteDataDirectEdit = TextToVariables,
        ReflectIntegration_SPSS_PPState = SPSSExportProject,
        ReflectIntegration_SPSS_Values_Only = SPSSExportSingles,
        ReflectIntegration_SPSS_Variables_Values = SPSSExportSpread,
        ReflectIntegration_SSS = TripleSExport,
        ReportCrossTabTxt = Combinations,
        ReportTableCombinations = MultiCombinations,
        analysisFile = AnalysisMake,
        dataExportCodeFile = CodingFileExport,
        dataTextToVariables = TextToVariables,
        dataToAnother = ToAnother,
        dataViewCombinations = Combinations,
        exportSPSS = SPSSExportProject,
        exportSPSSSingles = SPSSExportSingles,
        exportSPSSWithGrids = SPSSExportSpread,
        exportSinglesNative = MultiToSingleExport,
        exportTripleS = TripleSExport,
        multiCombinations = MultiCombinations,
        none = Unknown
    }
}
