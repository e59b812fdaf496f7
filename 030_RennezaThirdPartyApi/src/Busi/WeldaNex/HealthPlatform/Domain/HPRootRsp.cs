/*
 * Wraps an XML document whose root element is Root, exposing the child element JqSoftXmlRoot
 * deserialized as T for the parser.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Domain
{
    [XmlRoot("Root")]
    public class HPRootRsp<T>
    {
        private T contentData;

        [XmlElement("JqSoftXmlRoot")]
        public T ContentData
        {
            get
            {
                return this.contentData;
            }
            set
            {
                this.contentData = value;
            }
        }
    }
}
