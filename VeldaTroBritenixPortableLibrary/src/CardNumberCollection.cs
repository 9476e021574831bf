using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// The card numbers of a card data layout.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class CardNumberCollection : List<CardNumber>
  {
    /// <summary>
    /// Whether the card number is one of the layout's.
    /// </summary>
    public bool IsThisCardValid(int card)
    {
      return Exists(cn => cn.CardNumberValue == card);
    }
  }
}
