/*
 * Holds the low and high bounds of an entry's valid range as text, serialized as the RangeLow and
 * RangeHigh XML attributes. Both setters normalize the same way, so a bound is either a trimmed
 * non-blank string or null.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
namespace VeldaTro.Britenix.Portable.Library
{
    [DataContract]
    [XmlSerializerFormat]
    public class EntryValidRangeBlock
    {
        string validRangeLow;
        [XmlAttribute(AttributeName = "RangeLow")]
        public string ValidRangeLow
        {
            get
            {
                return validRangeLow;
            }
            set
            {
                // Blank input and the single letter u (compared case-insensitively after trimming)
                // both clear the bound: " 5 " is stored as "5", while " U " and "" become null.
                if ((!String.IsNullOrWhiteSpace(value)) && (string.Compare(value.Trim(), "u", StringComparison.CurrentCultureIgnoreCase) != 0))
                {
                    validRangeLow = value.Trim();
                }
                else
                {
                    validRangeLow = null;
                }
            }
        }
        string validRangeHigh;
        [XmlAttribute(AttributeName = "RangeHigh")]
        public string ValidRangeHigh
        {
            get
            {
                return validRangeHigh;
            }
            set
            {
                if ((!String.IsNullOrWhiteSpace(value)) && (string.Compare(value.Trim(), "u", StringComparison.CurrentCultureIgnoreCase) != 0))
                {
                    validRangeHigh = value.Trim();
                }
                else
                {
                    validRangeHigh = null;
                }
            }
        }
        public EntryValidRangeBlock()
        {
            validRangeLow = null;
            validRangeHigh = null;
        }

        /// <summary>
        /// MemberwiseClone copies only the two string references, which is enough for an
        /// independent copy because strings are immutable.
        /// </summary>
        public EntryValidRangeBlock Clone()
        {
            return (EntryValidRangeBlock)this.MemberwiseClone();
        }
    }
}
