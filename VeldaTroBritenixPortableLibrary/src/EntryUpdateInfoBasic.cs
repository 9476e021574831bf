namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// The entry being edited and the working copies the editing controls share: the entry in
  /// general and as question or variable, the response and definitions being edited, and the
  /// state of the edit.
  /// </summary>
  public class EntryUpdateInfoBasic
  {
    public Entry EntryShowing;
    public QuestionEntry QeShowing;
    public VariableEntry VeShowing;
    public EntryListInfo EliShowing;
    public Response ResponseActive;

    /// <summary>
    /// Working copies of the test and arithmetic definitions, and the text going with them.
    /// </summary>
    public DefTestCollection Dtc;
    public DefArithCollection Dac;
    public string DefinitionText;
    public bool DefinitionUndoDone;
    public bool UndefinedAsZero;

    /// <summary>
    /// What the filter being edited belongs to: a filter entry, a variable response, or data.
    /// </summary>
    public bool FilterIsEntry;
    public bool FilterIsResponse;
    public bool FilterIsData;

    /// <summary>
    /// Name for a filter made here, and the entry its first test starts from.
    /// </summary>
    public string StrNameForEntry;
    public string StrNameForFirstTest;

    public bool NewThisEntry;
    public bool ChangedThisEntry;
    /// <summary>
    /// Set while the controls are being filled, so their change events are ignored.
    /// </summary>
    public bool InEntryShow;
    public bool ForbidNewEntries;
    public bool ForbidMoveEntries;
  }
}
