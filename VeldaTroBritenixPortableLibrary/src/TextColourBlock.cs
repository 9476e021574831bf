using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// A text with its colour as hex ARGB (null for the default colour).
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class TextColourBlock
  {
    [XmlText()]
    public string Text;

    [XmlAttribute(AttributeName = "ARGB")]
    public string ARGB;

    public TextColourBlock()
    {
    }

    public TextColourBlock(string textNew, string argbNew)
    {
      Text = string.IsNullOrWhiteSpace(textNew) ? null : textNew;
      ARGB = string.IsNullOrWhiteSpace(argbNew) ? null : argbNew.Trim();
    }

    public TextColourBlock Clone()
    {
      return (TextColourBlock)MemberwiseClone();
    }
  }
}
