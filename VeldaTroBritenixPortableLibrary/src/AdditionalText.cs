using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// An extra text of a question or response; AddType says where it is shown.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class AdditionalText
  {
    [XmlAttribute(AttributeName = "AType")]
    public AdditionalTexts AddType;

    [XmlText()]
    public string AddText;

    public AdditionalText()
    {
    }

    /// <summary>
    /// Blank text is stored as null, other text trimmed at the end.
    /// </summary>
    public AdditionalText(AdditionalTexts typeNew, string textNew)
    {
      AddType = typeNew;
      AddText = string.IsNullOrWhiteSpace(textNew) ? null : textNew.TrimEnd();
    }

    public AdditionalText Clone()
    {
      return (AdditionalText)MemberwiseClone();
    }
  }
}
