using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// One card (record line) number of a card data layout, with its kind.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class CardNumber : System.IComparable<CardNumber>
  {
    [XmlAttribute(AttributeName = "CNumber")]
    public short CardNumberValue;

    [XmlAttribute(AttributeName = "CType")]
    public CardTypes CardType;

    public CardNumber()
    {
    }

    public CardNumber(short numberNew, CardTypes typeNew)
    {
      CardNumberValue = numberNew;
      CardType = typeNew;
    }

    /// <summary>
    /// Cards sort by number, as the card list and the .qdf reader sort them.
    /// </summary>
    public int CompareTo(CardNumber other)
    {
      return CardNumberValue.CompareTo(other.CardNumberValue);
    }
  }
}
