using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A filter: a named test definition (dtc) over other entries, true or false for each case.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class FilterEntry : Entry
  {
    [XmlAttribute(AttributeName = "FType")]
    public FilterEntryTypes FilterEntryType;

    /// <summary>
    /// Whether the result (0 or 1) is also written to the data file.
    /// </summary>
    [XmlAttribute(AttributeName = "FStore")]
    public bool StoreInData;

    [XmlIgnore]
    public DefTestCollection dtc;

    public FilterEntry()
    {
      EntryType = EntryTypes.Filter;
      FilterEntryType = FilterEntryTypes.Filter;
      dtc = new DefTestCollection();
    }

    public override bool HasAnswerInData { get { return StoreInData; } }

    public bool HasValidFilterType { get { return FilterEntryType != FilterEntryTypes.Unknown; } }

    /// <summary>
    /// The definition as saved (spaced form); blank gives an empty definition.
    /// </summary>
    [XmlAttribute(AttributeName = "FSyntax")]
    public string DefinitionTestSyntaxSpaced
    {
      get { return dtc == null ? null : dtc.ToStringSpaced(); }
      set { DefinitionTestSyntax = value; }
    }

    [XmlIgnore]
    public string DefinitionTestSyntax
    {
      get { return dtc == null ? null : dtc.ToStringQDF(); }
      set { dtc = string.IsNullOrWhiteSpace(value) ? new DefTestCollection() : new DefTestCollection(value.Trim()); }
    }

    public override Entry Clone()
    {
      FilterEntry fe = new FilterEntry();
      CopyEntryTo(fe);
      fe.FilterEntryType = FilterEntryType;
      fe.StoreInData = StoreInData;
      fe.dtc = dtc == null ? null : dtc.Clone();
      return fe;
    }
  }
}
