/*
 * Holds seven integer layout measurements for questions and tabs as public fields, each written as
 * a short XML attribute such as LVCols or LVTWidth. Every value starts at 0, and Clone gives a
 * fully independent copy because all fields are ints.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
namespace VeldaTro.Britenix.Portable.Library
{
    [DataContract]
    [XmlSerializerFormat]
    public class LayoutValuesBlock
    {
        [XmlAttribute(AttributeName = "LVBefore")]
        public int ValueQuestBefore;
        [XmlAttribute(AttributeName = "LVCols")]
        public int ValueQuestCols;
        [XmlAttribute(AttributeName = "LVGWidth")]
        public int ValueQuestGridWidth;
        [XmlAttribute(AttributeName = "LVLength")]
        public int ValueQuestLength;
        [XmlAttribute(AttributeName = "LVWidth")]
        public int ValueQuestWidth;
        [XmlAttribute(AttributeName = "LVTLength")]
        public int ValueTabsLength;
        [XmlAttribute(AttributeName = "LVTWidth")]
        public int ValueTabsWidth;
        public LayoutValuesBlock()
        {
        }
        public LayoutValuesBlock Clone()
        {
            return (LayoutValuesBlock)this.MemberwiseClone();
        }
    }
}
