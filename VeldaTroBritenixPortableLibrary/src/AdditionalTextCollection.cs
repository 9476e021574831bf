/*
 * A serializable list of AdditionalText. Clone returns a new list holding each item's Clone in the
 * same order, so adding to or removing from one list leaves the other unchanged.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// The additional texts of a question or response.
  /// </summary>
  [DataContract()]
  [XmlSerializerFormat()]
  public class AdditionalTextCollection : List<AdditionalText>
  {
    public AdditionalTextCollection Clone()
    {
      AdditionalTextCollection atc = new AdditionalTextCollection();
      foreach (AdditionalText at in this)
        atc.Add(at.Clone());
      return atc;
    }
  }
}
