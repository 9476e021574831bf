/*
 * Models a named entry group whose name alone drives sorting, equality and hashing through
 * StringMixed.DoCompare and the string hash. The group also carries an optional hex colour, a hide
 * flag and an entry count that is not written to XML. ClipboardResponses pairs an entry name with
 * a ResponseCollection so that a set of responses can be serialised as one unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  // /////////////////////////////
  // Entry Group Class Definitions
  // /////////////////////////////

  [DataContract()]
  [XmlSerializerFormat()]
  public class EntryGroup : IComparable<EntryGroup>, IEqualityComparer<EntryGroup>
  {
    // Data
    [XmlAttribute("GName")]
    public string strGroupName { get; set; }

    [XmlAttribute("GColour")]
    public string GroupColourARGB { get; set; }

    [XmlAttribute("GHide")]
    public bool HideGroup { get; set; }

    /// <summary>
    /// Kept out of XML, so after loading it reads 0 until the entries are counted again.
    /// </summary>
    [XmlIgnore]
    public int NumberOfEntries { get; set; }
    
    // Constructor
    public EntryGroup()
    {
      // A null colour makes GroupColourAsInt fall back to its default.
      strGroupName = "";
      GroupColourARGB = null;
      NumberOfEntries = 0;
    }

    public EntryGroup( string strGroupNameNew)
    {
      strGroupName = strGroupNameNew;
      GroupColourARGB = null;
      NumberOfEntries = 0;
    }

    // Clone -------------

    public EntryGroup Clone()
    {
      // A shallow copy is enough here because every member is a string, a bool or an int.
      return (EntryGroup)MemberwiseClone();
    }

    public string NumberAsString
    {
      get
      {
        return AllTexts.INF_Group_Entries + " " + NumberOfEntries.ToString();
      }
    }

    public string NameAsString
    {
      get
      {
        return strGroupName;
      }
    }

    public int GroupColourAsInt
    {
      get
      {
        // Hex text is parsed into a signed int, so values with the top bit set come out negative:
        // the default "FFFFFFFF" gives -1 and "FF0000FF" gives -16776961. Text that is not hex
        // throws FormatException.
        if (string.IsNullOrWhiteSpace(GroupColourARGB))
          return int.Parse("FFFFFFFF", NumberStyles.HexNumber);
        else
          return int.Parse(GroupColourARGB, NumberStyles.HexNumber);
      }
    }

    // Interface Implementation -------

    // IComparable
    public int CompareTo(EntryGroup eg)
    {
      // Ordering follows StringMixed.DoCompare on the names, so sorting a list of groups orders
      // them by name.
      return StringMixed.DoCompare(this.strGroupName, eg.strGroupName);
    }

    // IEqualityComparer
    bool IEqualityComparer<EntryGroup>.Equals(EntryGroup eg1, EntryGroup eg2)
    {
      int ires = StringMixed.DoCompare(eg1.strGroupName, eg2.strGroupName);
      return ((ires == 0) ? true : false);
    }

    int IEqualityComparer<EntryGroup>.GetHashCode(EntryGroup eg)
    {
      // strGroupName must be non-null here, otherwise hashing throws.
      return eg.strGroupName.GetHashCode();
    }

    public override bool Equals(Object obj)
    {
      // Only an exact EntryGroup can match; a derived type or any other object returns false.
      if (obj == null || obj.GetType() != typeof(EntryGroup))
        return false;
      int ires = StringMixed.DoCompare(((EntryGroup)obj).strGroupName, this.strGroupName);
      return ((ires == 0) ? true : false);
    }

    public override int GetHashCode()
    {
      return strGroupName.GetHashCode();
    }

    public override string ToString()
    {
      return strGroupName;
    }
  } // End Of EntryGroup

  // Supplemental Responses in Paste-able format 

  // /////////////////////////////
  // ClipboardResponses Definitions
  // /////////////////////////////

  [DataContract()]
  [XmlSerializerFormat()]
  public class ClipboardResponses
  {
    // Data
    [XmlElement()]
    public string EntryName;

    [XmlElement()]
    public ResponseCollection rc;

    // Constructor
    public ClipboardResponses()
    {
    }

    // Constructor
    public ClipboardResponses(string EntryNameNew, ResponseCollection rcNew)
    {
      EntryName = EntryNameNew;
      rc = rcNew;
    }

  } // End Of ClipboardResponses


}
