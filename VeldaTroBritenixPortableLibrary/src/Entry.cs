using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Base of every questionnaire entry: name, text, kind, answer type, data location, groups and
  /// the undo history. EntryType is fixed by the subclass constructor.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  [XmlInclude(typeof(QuestionEntry)), XmlInclude(typeof(VariableEntry)), XmlInclude(typeof(FilterEntry))]
  [XmlInclude(typeof(ProgramEntry)), XmlInclude(typeof(GridQuestionEntry))]
  public abstract class Entry
  {
    private string name;
    private string text = "";

    /// <summary>
    /// Blank names are stored as null, others trimmed.
    /// </summary>
    [XmlAttribute(AttributeName = "EName")]
    public string Name
    {
      get { return name; }
      set { name = string.IsNullOrWhiteSpace(value) ? null : value.Trim(); }
    }

    /// <summary>
    /// Trailing white space is removed; an empty text stays empty, as a new entry's text starts.
    /// </summary>
    [XmlElement("EText")]
    public string Text
    {
      get { return text; }
      set { text = value?.TrimEnd(); }
    }

    [XmlIgnore]
    public EntryTypes EntryType { get; protected set; }

    [XmlAttribute(AttributeName = "EAnswer")]
    public AnswerType AnswerType;

    /// <summary>
    /// One-based start column in the data; 0 means none.
    /// </summary>
    [XmlAttribute(AttributeName = "ELoc")]
    public int DataLocation;

    /// <summary>
    /// One-based column in a CSV file being read; 0 means not found.
    /// </summary>
    [XmlIgnore]
    public int ColumnCSV;

    [XmlArray("EGroups"), XmlArrayItem("EGroup")]
    public EntryGroupCollection EntryGroupCollection;

    /// <summary>
    /// Set by the entry check when the entry has no faults.
    /// </summary>
    [XmlIgnore]
    public bool IsEntryUsable;

    /// <summary>
    /// Undo and redo histories, newest last. Not saved.
    /// </summary>
    [XmlIgnore]
    public List<UpdateDetails> UndoList = new List<UpdateDetails>();
    [XmlIgnore]
    public List<UpdateDetails> RedoList = new List<UpdateDetails>();

    /// <summary>
    /// Whether the entry can be put into groups: questions, variables and filters, the entries whose groups the project file holds.
    /// </summary>
    public bool HasEntryGroups { get { return IsQuestionOrVariable || EntryType == EntryTypes.Filter; } }

    public bool IsQuestionOrVariable { get { return EntryType == EntryTypes.Question || EntryType == EntryTypes.Variable; } }

    public bool HasResponseFromList { get { return AnswerType == AnswerType.Single || AnswerType == AnswerType.Multi; } }

    public bool HasResponseAsValue
    {
      get { return AnswerType == AnswerType.Integer || AnswerType == AnswerType.Float || AnswerType == AnswerType.Date || AnswerType == AnswerType.Time; }
    }

    public bool HasResponseAsText { get { return AnswerType == AnswerType.Character || AnswerType == AnswerType.Verbatim; } }

    /// <summary>
    /// Whether the entry takes columns in the data file.
    /// </summary>
    public virtual bool HasAnswerInData { get { return false; } }

    /// <summary>
    /// System entries are named with a ZZZ prefix (any case).
    /// </summary>
    public bool IsZZZ { get { return name != null && name.StartsWith("ZZZ", StringComparison.OrdinalIgnoreCase); } }

    /// <summary>
    /// A ZZZ entry must be a question or variable; other entries always pass.
    /// </summary>
    public bool IsValidZZZType { get { return !IsZZZ || IsQuestionOrVariable; } }

    public string NameAndText { get { return name + AllTexts.INF_Separator_NumberText + text; } }

    /// <summary>
    /// The text with a leading copy of the name (as "NAME text" or "NAME. text") removed with the
    /// separators after it (spaces, . : ; , - but no opening bracket or quote), where no letter, digit or underscore follows the name.
    /// </summary>
    public string TextWithoutName
    {
      get
      {
        if (text != null && name != null && text.StartsWith(name, StringComparison.OrdinalIgnoreCase)
          && (text.Length == name.Length || !(char.IsLetterOrDigit(text[name.Length]) || text[name.Length] == '_')))
          return new string(text.Skip(name.Length).SkipWhile(c => char.IsWhiteSpace(c) || ".:;,-)\u2013\u2014".IndexOf(c) >= 0).ToArray()).Trim();
        return text;
      }
    }

    public int NumberOfResponses()
    {
      QueVarEntry qve = this as QueVarEntry;
      if (qve == null || qve.ResponseList == null)
        return 0;
      return qve.ResponseList.Count;
    }

    /// <summary>
    /// The valid range as "low - high" for messages; only questions have one.
    /// </summary>
    public string ShowValidRange()
    {
      QuestionEntry qe = this as QuestionEntry;
      if (qe == null)
        return "";
      return qe.ValidRangeLow + " - " + qe.ValidRangeHigh;
    }

    public string ToStringType()
    {
      return EnumNames.FirstName(EntryType) + " (" + EnumNames.FirstName(AnswerType) + ")";
    }

    /// <summary>
    /// Name with its one-based position, for messages.
    /// </summary>
    public string ToStringFull(int positionBase1)
    {
      return positionBase1.ToString() + AllTexts.INF_Separator_NumberText + name;
    }

    public override string ToString()
    {
      return name;
    }

    /// <summary>
    /// Whether an edited part belongs to one response (so undo keeps a ResponseOne).
    /// </summary>
    public static bool EntryPartIsResponseOne(EntryParts part)
    {
      switch (part)
      {
        case EntryParts.ResponseOneDefinition:
        case EntryParts.ResponseOneFilter:
        case EntryParts.ResponseOneLocation:
        case EntryParts.ResponseOneRouting:
        case EntryParts.ResponseOneSettings:
        case EntryParts.ResponseOneScore:
        case EntryParts.ResponseOneSyntaxAndText:
        case EntryParts.ResponseOneText:
          return true;
      }
      return false;
    }

    // Undo -------------

    /// <summary>
    /// Stores a copy of the entry (or of the changed response) before a change; clears redo.
    /// </summary>
    public void KeepForUndo(EntryParts part)
    {
      object stored;
      QueVarEntry qve = this as QueVarEntry;
      if (EntryPartIsResponseOne(part) && qve != null && qve.ResponseThatChanged != null)
        stored = new ResponseOne(qve.ResponseThatChanged);
      else
        stored = Clone();
      UndoList.Add(new UpdateDetails(part, stored, part.ToString()));
      RedoList.Clear();
    }

    public UpdateDetails UndoPeek() { return UndoList.Count > 0 ? UndoList[UndoList.Count - 1] : null; }

    public UpdateDetails RedoPeek() { return RedoList.Count > 0 ? RedoList[RedoList.Count - 1] : null; }

    public bool UndoAvailable() { return UndoList.Count > 0; }

    public bool RedoAvailable() { return RedoList.Count > 0; }

    /// <summary>
    /// The undo steps kept for one part, oldest first.
    /// </summary>
    public List<UpdateDetails> GetUndoList(EntryParts part)
    {
      return UndoList.FindAll(u => u.EntryPart == part);
    }

    // Clone -------------

    /// <summary>
    /// Deep copy of the entry as its own kind; the undo history is not copied.
    /// </summary>
    public abstract Entry Clone();

    protected void CopyEntryTo(Entry eTo)
    {
      eTo.name = name;
      eTo.text = text;
      eTo.AnswerType = AnswerType;
      eTo.DataLocation = DataLocation;
      eTo.ColumnCSV = ColumnCSV;
      eTo.IsEntryUsable = IsEntryUsable;
      eTo.EntryGroupCollection = EntryGroupCollection == null ? null : EntryGroupCollection.Clone();
      eTo.UndoList = new List<UpdateDetails>();
      eTo.RedoList = new List<UpdateDetails>();
    }
  }
}
