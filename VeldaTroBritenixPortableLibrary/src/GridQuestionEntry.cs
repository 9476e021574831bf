using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A grid question while a questionnaire file is read: one question asked for each element
  /// (row), turned into plain questions afterwards.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class GridQuestionEntry : QuestionEntry
  {
    [XmlArray("GElements"), XmlArrayItem("GElement")]
    public List<string> GridInElements = new List<string>();

    public GridQuestionEntry()
    {
      EntryType = EntryTypes.GridIn;
    }

    /// <summary>
    /// A plain question copy of this grid (without its elements).
    /// </summary>
    public QuestionEntry TurnIntoQuestion()
    {
      QuestionEntry qe = new QuestionEntry();
      CopyQuestionEntryTo(qe);
      return qe;
    }

    public override Entry Clone()
    {
      GridQuestionEntry g = new GridQuestionEntry();
      CopyQuestionEntryTo(g);
      g.GridInElements = new List<string>(GridInElements);
      return g;
    }
  }
}
