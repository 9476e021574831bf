using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An entry that holds answers: the base of questions and variables. Holds the response list,
  /// data width and repeats, input and analysis flags and the filters applied.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public abstract class QueVarEntry : Entry
  {
    /// <summary>
    /// Widest text field, and the width of one card line.
    /// </summary>
    private const int MaxTextWidth = 255;
    private const int CardWidth = 80;

    [XmlAttribute(AttributeName = "QVWidth")]
    public int DataWidth;

    /// <summary>
    /// How many codes of DataWidth a multi answer keeps one after the other.
    /// </summary>
    [XmlAttribute(AttributeName = "QVRepeats")]
    public int DataRepeats;

    [XmlAttribute(AttributeName = "QVDecimals")]
    public int DecimalPlaces;

    /// <summary>
    /// Each response has its own location (QuestionResponse.DataLocationPlus) instead of codes.
    /// </summary>
    [XmlAttribute(AttributeName = "QVIndividual")]
    public bool IndividualLocations;

    [XmlAttribute(AttributeName = "QVPlacement")]
    public DataLocationPlacements DataLocationPlacement;

    [XmlAttribute(AttributeName = "QVInput")]
    public InputFlags FlagsInputQV;

    [XmlAttribute(AttributeName = "QVAnalysis")]
    public AnalysisFlags FlagsAnalysisQV;

    [XmlElement()]
    public FiltersAppliedBlock FiltersApplied;

    [XmlArray("Responses"), XmlArrayItem(typeof(QuestionResponse)), XmlArrayItem(typeof(VariableResponse))]
    public ResponseCollection ResponseList;

    /// <summary>
    /// Response number this entry was split out for from a multi answer (exports); 0 if none.
    /// </summary>
    [XmlIgnore]
    public int FromMultiSingle;

    /// <summary>
    /// Made by spreading a multi answer over several entries (exports).
    /// </summary>
    [XmlIgnore]
    public bool FromMultiSpread;

    /// <summary>
    /// The response being edited, kept by KeepForUndo for response parts.
    /// </summary>
    [XmlIgnore]
    public Response ResponseThatChanged;

    // Flags -------------

    private bool GetFlag(InputFlags f) { return (FlagsInputQV & f) != 0; }

    private void SetFlag(InputFlags f, bool value)
    {
      if (value) FlagsInputQV |= f;
      else FlagsInputQV &= ~f;
    }

    [XmlIgnore] public bool BlankAllowed { get { return GetFlag(InputFlags.BlankAllowed); } set { SetFlag(InputFlags.BlankAllowed, value); } }
    [XmlIgnore] public bool RandomizeResponses { get { return GetFlag(InputFlags.RandomizeResponses); } set { SetFlag(InputFlags.RandomizeResponses, value); } }
    [XmlIgnore] public bool SuspendInput { get { return GetFlag(InputFlags.SuspendInput); } set { SetFlag(InputFlags.SuspendInput, value); } }
    [XmlIgnore] public bool ZeroStart { get { return GetFlag(InputFlags.ZeroStart); } set { SetFlag(InputFlags.ZeroStart, value); } }
    [XmlIgnore] public bool CaseLower { get { return GetFlag(InputFlags.CaseLower); } set { SetFlag(InputFlags.CaseLower, value); } }
    [XmlIgnore] public bool CaseUpper { get { return GetFlag(InputFlags.CaseUpper); } set { SetFlag(InputFlags.CaseUpper, value); } }
    [XmlIgnore] public bool MoveOnFull { get { return GetFlag(InputFlags.MoveOnFull); } set { SetFlag(InputFlags.MoveOnFull, value); } }
    [XmlIgnore] public bool AllowForward { get { return GetFlag(InputFlags.AllowForward); } set { SetFlag(InputFlags.AllowForward, value); } }
    [XmlIgnore] public bool UseForSample { get { return GetFlag(InputFlags.UseForSample); } set { SetFlag(InputFlags.UseForSample, value); } }
    [XmlIgnore] public bool UseForQuota { get { return GetFlag(InputFlags.UseForQuota); } set { SetFlag(InputFlags.UseForQuota, value); } }
    [XmlIgnore] public bool IgnoreCase { get { return GetFlag(InputFlags.IgnoreCase); } set { SetFlag(InputFlags.IgnoreCase, value); } }
    [XmlIgnore] public bool UndefinedAsZero { get { return GetFlag(InputFlags.UndefinedAsZero); } set { SetFlag(InputFlags.UndefinedAsZero, value); } }
    [XmlIgnore] public bool AnswerLock { get { return GetFlag(InputFlags.AnswerLock); } set { SetFlag(InputFlags.AnswerLock, value); } }

    [XmlIgnore]
    public bool ZeroSuppress
    {
      get { return (FlagsAnalysisQV & AnalysisFlags.ZeroSuppress) != 0; }
      set { if (value) FlagsAnalysisQV |= AnalysisFlags.ZeroSuppress; else FlagsAnalysisQV &= ~AnalysisFlags.ZeroSuppress; }
    }

    [XmlIgnore]
    public bool PercentCumulative
    {
      get { return (FlagsAnalysisQV & AnalysisFlags.PercentCumulative) != 0; }
      set { if (value) FlagsAnalysisQV |= AnalysisFlags.PercentCumulative; else FlagsAnalysisQV &= ~AnalysisFlags.PercentCumulative; }
    }

    // Properties -------------

    public bool HasOnePlusResponses { get { return ResponseList != null && ResponseList.Count > 0; } }

    public bool HasFiltersApplied
    {
      get { return FiltersApplied != null && (FiltersApplied.BaseCount > 0 || FiltersApplied.BaseText != null); }
    }

    /// <summary>
    /// Some filter applied is on a whole entry (not on its responses).
    /// </summary>
    public bool HasEntryFiltersApplied
    {
      get
      {
        if (FiltersApplied == null || FiltersApplied.BaseList == null) return false;
        return FiltersApplied.BaseList.Exists(b => b.FilterType == FilterTypes.WholeEntry || b.FilterType == FilterTypes.NotWholeEntry);
      }
    }

    public bool HasScoreValues
    {
      get { return ResponseList != null && ResponseList.Exists(r => !double.IsNaN(r.Score)); }
    }

    public bool HasSupplementalReject
    {
      get { return ResponseList != null && ResponseList.Exists(r => r.RejectSupplemental); }
    }

    public bool HasSupplementalRejectLast
    {
      get { return ResponseList != null && ResponseList.Count > 0 && ResponseList[ResponseList.Count - 1].RejectSupplemental; }
    }

    public bool HasValidResponseType { get { return AnswerType != AnswerType.Unknown; } }

    public bool HasValidDataWidth { get { return DataWidth > 0 && DataWidth <= GetMaxWidth(); } }

    /// <summary>
    /// Numeric format for values of this entry, e.g. "F2" for two decimal places.
    /// </summary>
    public string FormatForDisplay { get { return "F" + DecimalPlaces.ToString(); } }

    /// <summary>
    /// Last data column used: the start plus width times repeats.
    /// </summary>
    public int DataLocationEnd
    {
      get { return DataLocation + DataWidth * (DataRepeats > 1 ? DataRepeats : 1) - 1; }
    }

    // Functions -------------

    /// <summary>
    /// The widest field the answer type can use.
    /// </summary>
    public int GetMaxWidth()
    {
      switch (AnswerType)
      {
        case AnswerType.Single:
        case AnswerType.Multi:
        case AnswerType.Integer:
          return 9;
        case AnswerType.Float:
          return 15;
        case AnswerType.Date:
          return 8;
        case AnswerType.Time:
          return 6;
        default:
          return MaxTextWidth;
      }
    }

    /// <summary>
    /// The widest field in card (classic) format: no more than one card line.
    /// </summary>
    public int GetMaxWidthClassic()
    {
      return Math.Min(GetMaxWidth(), CardWidth);
    }

    /// <summary>
    /// Lists take as many digits as the highest response number, other types their widest field.
    /// </summary>
    public void SetDefaultWidth()
    {
      if (HasResponseFromList)
        DataWidth = Math.Max(1, (ResponseList == null ? 0 : ResponseList.HighestResponseNumber).ToString().Length);
      else
        DataWidth = GetMaxWidthClassic();
    }

    /// <summary>
    /// With fixed multi responses there must be one repeat per real response; otherwise at least one.
    /// </summary>
    public bool HasValidDataRepeats(bool multiFixed)
    {
      if (DataRepeats < 1) return false;
      return !multiFixed || ResponseList == null || DataRepeats == ResponseList.RealResponsesCount;
    }

    public bool HasTooManyDataRepeats()
    {
      return ResponseList != null && DataRepeats > ResponseList.RealResponsesCount;
    }

    public void SetDefaultRepeats()
    {
      DataRepeats = ResponseList == null ? 1 : Math.Max(1, ResponseList.RealResponsesCount);
    }

    /// <summary>
    /// Index of the response in the list (the same object, else the same number); -1 if none.
    /// </summary>
    public int ResponseFindIndexOf(Response r)
    {
      if (ResponseList == null || r == null) return -1;
      int i = ResponseList.IndexOf(r);
      return i >= 0 ? i : ResponseList.FindIndexOfNumber(r.ResponseNumber);
    }

    /// <summary>
    /// Narrowest field: as many digits as the highest response number for lists, else 1.
    /// </summary>
    public int GetMinWidthClassic()
    {
      return HasResponseFromList && ResponseList != null ? Math.Max(1, ResponseList.HighestResponseNumber.ToString().Length) : 1;
    }

    /// <summary>
    /// Most repeats: one per real response.
    /// </summary>
    public int GetMaxRepeatsClassic()
    {
      return ResponseList == null ? 1 : Math.Max(1, ResponseList.RealResponsesCount);
    }

    public void ResponseListMake()
    {
      if (ResponseList == null)
        ResponseList = new ResponseCollection();
    }

    /// <summary>
    /// Numbers the responses 1, 2, 3... in list order.
    /// </summary>
    public void AllocateResponseNumbers()
    {
      if (ResponseList == null) return;
      for (int i = 0; i < ResponseList.Count; i++)
        ResponseList[i].ResponseNumber = i + 1;
    }

    /// <summary>
    /// Checks a typed value against the number format and the valid range of a question (a listed
    /// code is valid outside it); a text answer (Character or Verbatim) takes any text.
    /// </summary>
    public DataLogItemTypes IsValidValue(string value)
    {
      double d;
      if (HasResponseAsText)
        return DataLogItemTypes.CorrectValue;
      if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
        return DataLogItemTypes.ErrorEntryNotValid;
      QuestionEntry qe = this as QuestionEntry;
      if (qe != null && qe.ResponseList?.Exists(r => (r as QuestionResponse)?.InputKey == value.Trim()) == true)
        return DataLogItemTypes.CorrectValue;
      double limit;
      if (qe != null && qe.ValidRangeHigh != null && double.TryParse(qe.ValidRangeHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out limit) && d > limit)
        return DataLogItemTypes.IntegerTooHigh;
      if (qe != null && qe.ValidRangeLow != null && double.TryParse(qe.ValidRangeLow, NumberStyles.Float, CultureInfo.InvariantCulture, out limit) && d < limit)
        return DataLogItemTypes.NumericNotInRange;
      return DataLogItemTypes.CorrectValue;
    }

    public string ShowResponses()
    {
      return ResponseList == null ? "" : ResponseList.Count.ToString();
    }

    public string ShowBaseFilters()
    {
      return FiltersApplied == null ? "" : FiltersApplied.ToString();
    }

    protected void CopyQueVarEntryTo(QueVarEntry qvTo)
    {
      CopyEntryTo(qvTo);
      qvTo.DataWidth = DataWidth;
      qvTo.DataRepeats = DataRepeats;
      qvTo.DecimalPlaces = DecimalPlaces;
      qvTo.IndividualLocations = IndividualLocations;
      qvTo.DataLocationPlacement = DataLocationPlacement;
      qvTo.FlagsInputQV = FlagsInputQV;
      qvTo.FlagsAnalysisQV = FlagsAnalysisQV;
      qvTo.FromMultiSingle = FromMultiSingle;
      qvTo.FromMultiSpread = FromMultiSpread;
      qvTo.FiltersApplied = FiltersApplied == null ? null : FiltersApplied.Clone();
      qvTo.ResponseList = ResponseList == null ? null : ResponseList.Clone();
    }
  }
}
