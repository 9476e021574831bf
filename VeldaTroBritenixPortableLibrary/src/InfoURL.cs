/*
 * Groups a URL with a user name and password as three XML elements, and Clone returns a shallow
 * copy whose string fields share the same immutable values.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
namespace VeldaTro.Britenix.Portable.Library
{
    [DataContract]
    [XmlSerializerFormat]
    public class InfoURL
    {
        [XmlElement]
        public string URL { get; set; }
        [XmlElement]
        public string UserName { get; set; }
        [XmlElement]
        public string Password { get; set; }
        public InfoURL()
        {
        }
        public InfoURL Clone()
        {
            return (InfoURL)this.MemberwiseClone();
        }
    }
}
