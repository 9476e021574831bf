using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A question: its answers are read from the data at DataLocation (or at each response's own
  /// location). Adds instructions, routing, pre-selection, valid range and layout values.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class QuestionEntry : QueVarEntry
  {
    [XmlArray("QAdditions"), XmlArrayItem("QAddition")]
    public AdditionalTextCollection AdditionalTextList;

    [XmlElement()]
    public TextColourBlock Instruct;

    [XmlElement()]
    public RoutingAfterBlock RoutingAfter;

    [XmlElement()]
    public EntryPreSelectBlock EntryPreSelect;

    [XmlElement()]
    public EntryValidRangeBlock EntryValidRange;

    [XmlElement()]
    public LayoutValuesBlock LayoutValues;

    /// <summary>
    /// Name of the random section whose seed orders the responses.
    /// </summary>
    [XmlAttribute(AttributeName = "QRandom")]
    public string StrRandomName;

    [XmlAttribute(AttributeName = "QCodeTo")]
    public string strCodeToEntryName;

    [XmlAttribute(AttributeName = "QPicture")]
    public string strPictureFullPath;

    [XmlAttribute(AttributeName = "QProcess")]
    public string strProcessRecord;

    /// <summary>
    /// Response texts (any case) to response numbers; built by GetValidResponseTexts and reset
    /// to null whenever the list changes.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, int> DictResponseTexts;

    public QuestionEntry()
    {
      EntryType = EntryTypes.Question;
    }

    public override bool HasAnswerInData { get { return AnswerType != AnswerType.None && AnswerType != AnswerType.Unknown; } }

    /// <summary>
    /// Low bound of the valid range; setting it creates the range block.
    /// </summary>
    [XmlIgnore]
    public string ValidRangeLow
    {
      get { return EntryValidRange == null ? null : EntryValidRange.ValidRangeLow; }
      set { if (EntryValidRange == null) EntryValidRange = new EntryValidRangeBlock(); EntryValidRange.ValidRangeLow = value; }
    }

    [XmlIgnore]
    public string ValidRangeHigh
    {
      get { return EntryValidRange == null ? null : EntryValidRange.ValidRangeHigh; }
      set { if (EntryValidRange == null) EntryValidRange = new EntryValidRangeBlock(); EntryValidRange.ValidRangeHigh = value; }
    }

    public void CreateLayoutValuesBlock()
    {
      if (LayoutValues == null)
        LayoutValues = new LayoutValuesBlock();
    }

    /// <summary>
    /// True when there are no layout values or all are 0.
    /// </summary>
    public bool IsEmptyLayoutValuesBlock()
    {
      LayoutValuesBlock l = LayoutValues;
      return l == null || (l.ValueQuestBefore == 0 && l.ValueQuestCols == 0 && l.ValueQuestGridWidth == 0 && l.ValueQuestLength == 0
        && l.ValueQuestWidth == 0 && l.ValueTabsLength == 0 && l.ValueTabsWidth == 0);
    }

    /// <summary>
    /// Gives each response without a key its number as key; with useAllDigits the numbers are
    /// padded with zeros to the width of the highest number (01, 02 ... 10).
    /// </summary>
    public void AllocateResponseKeys(bool useAllDigits)
    {
      if (ResponseList == null) return;
      int width = useAllDigits ? ResponseList.HighestResponseNumber.ToString().Length : 1;
      foreach (Response r in ResponseList)
      {
        QuestionResponse qr = r as QuestionResponse;
        if (qr != null && qr.InputKey == null)
          qr.InputKey = r.ResponseNumber.ToString().PadLeft(width, '0');
      }
    }

    /// <summary>
    /// Fills DictResponseTexts from the responses that have a text; the first of equal texts wins.
    /// </summary>
    public void GetValidResponseTexts()
    {
      DictResponseTexts = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
      if (ResponseList == null) return;
      foreach (Response r in ResponseList)
        if (r.Text != null && !DictResponseTexts.ContainsKey(r.Text.Trim()))
          DictResponseTexts.Add(r.Text.Trim(), r.ResponseNumber);
    }

    /// <summary>
    /// Data locations for display: "start-end", or each response's "location/code" when the
    /// responses have their own locations.
    /// </summary>
    public string DisplayEntryLocations()
    {
      if (IndividualLocations && ResponseList != null)
      {
        StringBuilder sb = new StringBuilder();
        foreach (Response r in ResponseList)
        {
          QuestionResponse qr = r as QuestionResponse;
          if (qr == null || !qr.NeedsDataLocation) continue;
          if (sb.Length > 0) sb.Append(' ');
          sb.Append(qr.DataLocationDisplay(DataLocation));
        }
        return sb.ToString();
      }
      if (DataLocationEnd > DataLocation)
        return DataLocation.ToString() + "-" + DataLocationEnd.ToString();
      return DataLocation.ToString();
    }

    public override Entry Clone()
    {
      QuestionEntry qe = new QuestionEntry();
      CopyQuestionEntryTo(qe);
      return qe;
    }

    protected void CopyQuestionEntryTo(QuestionEntry qe)
    {
      CopyQueVarEntryTo(qe);
      qe.AdditionalTextList = AdditionalTextList == null ? null : AdditionalTextList.Clone();
      qe.Instruct = Instruct == null ? null : Instruct.Clone();
      qe.RoutingAfter = RoutingAfter == null ? null : RoutingAfter.Clone();
      qe.EntryPreSelect = EntryPreSelect == null ? null : EntryPreSelect.Clone();
      qe.EntryValidRange = EntryValidRange == null ? null : EntryValidRange.Clone();
      qe.LayoutValues = LayoutValues == null ? null : LayoutValues.Clone();
      qe.StrRandomName = StrRandomName;
      qe.strCodeToEntryName = strCodeToEntryName;
      qe.strPictureFullPath = strPictureFullPath;
      qe.strProcessRecord = strProcessRecord;
    }
  }
}
