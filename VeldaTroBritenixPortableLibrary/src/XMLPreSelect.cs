/*
 * Describes how an entry's value is preselected, either from another named entry or as a constant,
 * and adds a plain syntax-and-text pair; both classes are shaped for XML serialization.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
namespace VeldaTro.Britenix.Portable.Library
{
    [DataContract]
    [XmlSerializerFormat]
    public class EntryPreSelectBlock
    {
        string selectFromEntryName;
        [XmlAttribute(AttributeName = "AutoSelect")]
        public bool AutoSelect;
        [XmlAttribute(AttributeName = "ConstantSelect")]
        public bool ConstantSelect;
        [XmlAttribute(AttributeName = "EntrySelect")]
        public string SelectFromEntryName
        {
            get { return selectFromEntryName; }
            set
            {
                // Whitespace-only or null names become null; others are stored trimmed, so " Q1 "
                // becomes "Q1".
                if (!String.IsNullOrWhiteSpace(value))
                {
                    selectFromEntryName = value.Trim();
                }
                else
                {
                    selectFromEntryName = null;
                }
            }
        }
        public EntryPreSelectBlock()
        {
        }
        public EntryPreSelectBlock(string EntryName, bool AutoSelectNew, bool ConstantSelectNew)
        {
            // Bypasses the setter, so EntryName keeps any surrounding spaces.
            selectFromEntryName = EntryName;
            AutoSelect = AutoSelectNew;
            ConstantSelect = ConstantSelectNew;
        }
        public EntryPreSelectBlock Clone()
        {
            return (EntryPreSelectBlock)this.MemberwiseClone();
        }
        public bool RefersToEntry
        {
            // True whenever ConstantSelect is false, whatever SelectFromEntryName holds.
            get { return !ConstantSelect; }
        }
    }

    [DataContract]
    [XmlSerializerFormat]
    public class SyntaxAndText
    {
        [XmlElement]
        public string Syntax;
        [XmlElement]
        public string Text;

        public SyntaxAndText()
        {
        }
    }
}
