/*
 * Pairs a routing type with its routing text for serialization as the RTType and RTText XML
 * attributes; the text setter trims the text and turns blank input into null.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
namespace VeldaTro.Britenix.Portable.Library
{
    [DataContract]
    [XmlSerializerFormat]
    public class RoutingAfterBlock
    {
        [XmlAttribute(AttributeName = "RTType")]
        public RoutingTypes RoutingType;
        string routingText;
        [XmlAttribute(AttributeName = "RTText")]
        public string RoutingText
        {
            get { return routingText; }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    routingText = value.Trim();
                }
                else
                {
                    routingText = null;
                }
            }
        }
        public RoutingAfterBlock()
        {
        }
        public RoutingAfterBlock(RoutingTypes rtNew, string sNew)
        {
            RoutingType = rtNew;
            // Assigns the field directly, so sNew is stored exactly as passed, without the
            // trimming and null conversion the RoutingText setter applies.
            routingText = sNew;
        }
        public RoutingAfterBlock Clone()
        {
            return (RoutingAfterBlock)this.MemberwiseClone();
        }
    }
}
