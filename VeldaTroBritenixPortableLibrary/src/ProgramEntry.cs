using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A program entry: marks the begin or end of a random section (or runs a file). RandomName
  /// names the ZZZRAN question whose value seeds the section.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class ProgramEntry : Entry
  {
    [XmlAttribute(AttributeName = "PType")]
    public ProgramEntryTypes ProgramEntryType;

    private string randomName;

    [XmlAttribute(AttributeName = "PRandom")]
    public string RandomName
    {
      get { return randomName; }
      set { randomName = string.IsNullOrWhiteSpace(value) ? null : value.Trim(); }
    }

    /// <summary>
    /// Seed found for the section while a case is read; 0 means use the respondent seed.
    /// </summary>
    [XmlIgnore]
    public int RandomSeed;

    public ProgramEntry()
    {
      EntryType = EntryTypes.Program;
    }

    public bool HasValidProgramType { get { return ProgramEntryType != ProgramEntryTypes.Unknown; } }

    public override Entry Clone()
    {
      ProgramEntry pe = new ProgramEntry();
      CopyEntryTo(pe);
      pe.ProgramEntryType = ProgramEntryType;
      pe.randomName = randomName;
      pe.RandomSeed = RandomSeed;
      return pe;
    }
  }
}
