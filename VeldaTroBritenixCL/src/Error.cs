/*
 * An error record that can be serialized to XML, plus a list of such records. The XmlElement
 * attributes set the element names, so TypeOfError is written as Type, and DisplayName is left
 * out. CLGeneral.SerializeErrors can turn an ErrorList into XML text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.CL
{
    #region Errors and Error Collections
    
    public class Error {
      [XmlElement(ElementName = "Type")]
      public string TypeOfError { get; set; }
      [XmlElement(ElementName = "Severity")]
      public string Severity { get; set; }
      [XmlElement(ElementName = "Sequence")]
      public int Sequence { get; set; }
      [XmlElement(ElementName = "Context")]
      public string Context { get; set; }
      [XmlElement(ElementName = "Description")]
      public string Description { get; set; }
      [XmlElement(ElementName = "File")]
      public string File { get; set; }
      [XmlElement(ElementName = "Line")]
      public int Line { get; set; }
      [XmlElement(ElementName = "Position")]
      public int Position { get; set; }
      [XmlElement(ElementName = "LastFew")]
      public string LastFew { get; set; }
      [XmlIgnore]
      public string DisplayName { get; set; }

    }
    /// <summary>
    /// An ErrorList serializes under the root element Errors.
    /// </summary>
    [XmlRoot(ElementName = "Errors")]
    public class ErrorList : List<Error> { }
    #endregion
}
