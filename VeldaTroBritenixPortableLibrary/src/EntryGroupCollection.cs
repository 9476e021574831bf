using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Entry groups, of a project or of one entry.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class EntryGroupCollection : List<EntryGroup>
  {
    public EntryGroupCollection Clone()
    {
      EntryGroupCollection egc = new EntryGroupCollection();
      foreach (EntryGroup eg in this)
        egc.Add(eg.Clone());
      return egc;
    }
  }
}
