/*
 * Adds question-specific data to Response: a data location stored as an offset from a starting
 * location, a one-character data code, an input key, a base filter, routing and additional texts.
 * The XML attributes expose string forms that return null for defaults (offset 0, blank code), so
 * those attributes are left out. Response.Clone runs CopyResponseTo and then
 * CopyQuestionResponseTo, which deep-copies the reference members. The conversions to
 * VariableResponse keep only the base fields.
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
  [XmlType("QR")]
  public class QuestionResponse : Response
  {
    private int dataLocationPlusValue;
    private char dataCode;
    private string inputKey;

    [XmlElement()]
    public BaseFilter BaseFilter;

    [XmlElement()]
    public RoutingAfterBlock RoutingAfter;

    [XmlArray("RAdditions"), XmlArrayItem("RAddition")]
    public AdditionalTextCollection AdditionalTextList;
    

    [XmlAttribute(AttributeName = "RKey")]
    public string InputKey
    {
      get
      {
        return inputKey;
      }
      set
      {
        if (!string.IsNullOrWhiteSpace(value))
          this.inputKey = value.Trim();
        else
          this.inputKey = null;
      }
    }

    //Offset
    [XmlAttribute(AttributeName = "RPlus")]
    public string DataLocationPlus
    {
      get
      {
        // A zero offset returns null, so no RPlus attribute is written.
        if (dataLocationPlusValue == 0)
          return null;
        return this.dataLocationPlusValue.ToString();
      }
      set
      {
        // Convert.ToInt32 gives 0 for null and throws FormatException on text that is not a
        // number.
        this.dataLocationPlusValue = Convert.ToInt32(value);
      }
    }

    [XmlAttribute(AttributeName = "RCode")]
    public string DataCodeAsString
    {
      get
      {
        // Both '\0' and a space count as no code.
        if (dataCode == 0 || dataCode == ' ')
          return null;
        return this.dataCode.ToString();
      }
      set
      {
        // Only the first character is kept, so "XY" stores 'X'; an empty string stores a space.
        if (value.Length == 0)
          this.dataCode = ' ';
        else
          this.dataCode = value[0];
      }
    }

    // Constructor
    public QuestionResponse()
    {
      typeOfEntry = EntryTypes.Question;
      // A space marks no code, matching the test in DataCodeAsString.
      dataCode = ' ';
    }

    // Copy remaining data fields
    public void CopyQuestionResponseTo(QuestionResponse qrTo)
    {
      qrTo.dataLocationPlusValue = this.dataLocationPlusValue;
      qrTo.dataCode = this.dataCode;
      qrTo.inputKey = this.inputKey;
      // Each reference member is cleared and then cloned from the source, so the target never
      // shares lists, routing or filter with this response. A null source member leaves the
      // target's member null.
      qrTo.AdditionalTextList = null;
      if (this.AdditionalTextList != null)
        qrTo.AdditionalTextList = this.AdditionalTextList.Clone();
      qrTo.RoutingAfter = null;
      if (this.RoutingAfter != null)
        qrTo.RoutingAfter = this.RoutingAfter.Clone();
      qrTo.BaseFilter = null;
      if (this.BaseFilter != null)
        qrTo.BaseFilter = this.BaseFilter.Clone();
      
      }

    public VariableResponse TurnIntoVariableResponse(string strName)
    {
      VariableResponse vrOut = new VariableResponse();

      CopyResponseTo(vrOut);
      // CopyResponseTo copied the Question type, so the type is set to Variable afterwards.
      vrOut.EntryType = EntryTypes.Variable;
      // Example: name "Q5" and ResponseNumber 3 give the definition "$Q5/3".
      vrOut.dtc = new DefTestCollection("$" + strName + "/" + this.ResponseNumber.ToString());

      return vrOut;
    }

    public static explicit operator VariableResponse(QuestionResponse qr)
    {
      // Unlike TurnIntoVariableResponse, the result keeps the constructor's default definition,
      // and no question-specific field is copied.
      VariableResponse vrOut = new VariableResponse();
      qr.CopyResponseTo(vrOut);
      vrOut.EntryType = EntryTypes.Variable;
      return vrOut;
    }

    [XmlIgnore]
    public int DataLocationPlusValue
    {
      get { return dataLocationPlusValue; }
      set { dataLocationPlusValue = value; }
    }

    [XmlIgnore]
    public char DataCodeAsCharUser
    {
      get { return dataCode; }
      set { dataCode = value; }
    }

    public char DataCodeAsCharReal
    {
      get
      {
        // The letters V and X, in either case, are accepted in place of '&' and '-' and are turned
        // back into them here.
        if ((this.dataCode == 'V') || (this.dataCode == 'v'))
          return '&';
        if ((this.dataCode == 'X') || (this.dataCode == 'x'))
          return '-';
        return this.dataCode;
      }
    }

    // Include Key if available
    public string KeyAndText
    {
      get
      {
        if (!string.IsNullOrEmpty(InputKey))
          return this.InputKey + AllTexts.INF_Separator_NumberText + this.Text;
        return this.Text;
      }
    }
    public int DataCodeAsIntBase1(string DataCodeOrder)
    {
      // Example: order "ABC" with code 'B' gives 2. A code absent from the order gives 0, because
      // IndexOf returns -1.
      return (DataCodeOrder.IndexOf(this.dataCode) + 1);
    }

    public void SetDataCodeAsIntBase1(string DataCodeOrder, int DataCodeAsIntBase1New)
    {
      // Only positions 1 to 12 are taken, and DataCodeOrder must be at least that long; any other
      // position resets the code to a space.
      if ((DataCodeAsIntBase1New > 0) && (DataCodeAsIntBase1New <= 12))
        this.dataCode = DataCodeOrder[DataCodeAsIntBase1New - 1];
      else
        this.dataCode = ' ';
    }

    public int DataLocationGet(int StartAt)
    {
      // Example: StartAt 10 with offset 3 gives 13, and DataLocationSet(10, 13) stores that same
      // 3.
      return DataLocationPlusValue + StartAt;
    }

    public void DataLocationSet(int StartAt, int DataLocation)
    {
      DataLocationPlusValue = DataLocation - StartAt;
    }

    public string DataLocationDisplay(int EntryDataLocation)
    {
      string strRes;
      try
      {
        // Example: entry location 10, offset 3 and code '5' show "13/5"; any exception shows "?".
        strRes = DataLocationGet(EntryDataLocation).ToString() + "/" + this.dataCode.ToString();
      }
      catch
      {
        strRes = "?";
      }
      return strRes;
    }
    

  } // End Of QuestionResponse

}
