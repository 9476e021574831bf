using System;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One undo (or redo) step of an entry: the part changed, when, and the copy kept before the
  /// change (the whole entry, or a ResponseOne for a single response).
  /// </summary>
  public class UpdateDetails
  {
    public EntryParts EntryPart;
    public object AsObject;
    public string AsString;
    public DateTime DateTimeStored;

    public UpdateDetails(EntryParts part, object stored, string description)
    {
      EntryPart = part;
      AsObject = stored;
      AsString = description;
      DateTimeStored = DateTime.UtcNow;
    }
  }
}
