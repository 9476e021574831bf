using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A variable: its answer is worked out from other entries, by a test definition per response
  /// (list answers) or by the arithmetic definition dac (value answers).
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class VariableEntry : QueVarEntry
  {
    /// <summary>
    /// Whether the worked-out answer is also written to the data file.
    /// </summary>
    [XmlAttribute(AttributeName = "VStore")]
    public bool StoreInData;

    [XmlIgnore]
    public DefArithCollection dac;

    public VariableEntry()
    {
      EntryType = EntryTypes.Variable;
    }

    public override bool HasAnswerInData { get { return StoreInData; } }

    /// <summary>
    /// The arithmetic as saved (spaced form); blank gives an empty definition.
    /// </summary>
    [XmlAttribute(AttributeName = "VSyntax")]
    public string DefinitionArithSyntaxSpaced
    {
      get { return dac == null ? null : dac.ToStringSpaced(); }
      set { DefinitionArithSyntax = value; }
    }

    [XmlIgnore]
    public string DefinitionArithSyntax
    {
      get { return dac == null ? null : dac.ToStringQDF(); }
      set { dac = string.IsNullOrWhiteSpace(value) ? new DefArithCollection() : new DefArithCollection(value.Trim()); }
    }

    /// <summary>
    /// A question with the same settings; responses keep number, text, score and flags only.
    /// </summary>
    public QuestionEntry ConvertToQuestion()
    {
      QuestionEntry qe = new QuestionEntry();
      CopyQueVarEntryTo(qe);
      qe.ResponseList = ResponseList == null ? null : ResponseList.CloneVToQ();
      return qe;
    }

    public override Entry Clone()
    {
      VariableEntry ve = new VariableEntry();
      CopyQueVarEntryTo(ve);
      ve.StoreInData = StoreInData;
      ve.dac = dac == null ? null : dac.Clone();
      return ve;
    }
  }
}
