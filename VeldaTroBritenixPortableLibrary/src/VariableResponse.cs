/*
 * Adds a DefTestCollection definition to Response, read and written as text in two forms: the
 * spaced form is stored in the VRSyntax attribute, and the QDF form is not serialised. Blank text
 * in either setter gives an empty collection, and a new response starts with the definition "f".
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  [DataContract()]
  [XmlSerializerFormat()]
  [XmlType("VR")]
  public class VariableResponse : Response
  {
    [XmlAttribute(AttributeName = "VRSyntax")]
    public string DefinitionTestSyntaxSpaced
    {
      get
      {
        if (this.dtc == null)
          return null;
        return this.dtc.ToStringSpaced();
      }
      set
      {
        // The value is trimmed before it is parsed into a new collection.
        if (!string.IsNullOrWhiteSpace(value))
          this.dtc = new DefTestCollection(value.Trim());
        else
          this.dtc = new DefTestCollection();
      }
    }

    // -------------

    [XmlIgnore]
    public DefTestCollection dtc;

    // -------------

    // Constructor
    public VariableResponse()
    {
      typeOfEntry = EntryTypes.Variable;
      dtc = new DefTestCollection("f");
    }

    // Copy remaining data fields
    public void CopyVariableResponseTo(VariableResponse vrTo)
    {
      vrTo.dtc = null;
      // The definition is cloned so the source and the copy do not share it; a null source leaves
      // the target null.
      if (this.dtc != null)
        vrTo.dtc = this.dtc.Clone();
    }

    public static explicit operator QuestionResponse(VariableResponse vr)
    {
      QuestionResponse qrOut = new QuestionResponse();
      // Only the base fields come across; the question's offset, code and key keep their defaults.
      vr.CopyResponseTo(qrOut);
      qrOut.EntryType = EntryTypes.Question;
      return qrOut;
    }

    [XmlIgnore]
    public string DefinitionTestSyntax
    {
      get
      {
        if (this.dtc == null)
          return null;
        return this.dtc.ToStringQDF();
      }
      set
      {
        if (!string.IsNullOrWhiteSpace(value))
          this.dtc = new DefTestCollection(value.Trim());
        else
          this.dtc = new DefTestCollection();
      }
    }

    public string NumberAndText
    {
      get
      {
        return this.ResponseNumber.ToString() + AllTexts.INF_Separator_NumberText + this.Text;
      }
    }

  } // End Of VariableResponse

}
