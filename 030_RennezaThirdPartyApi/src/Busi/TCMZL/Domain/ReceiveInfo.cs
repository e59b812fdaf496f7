/*
 * Holds the organization code and transaction serial number that the XmlSerializer maps to a
 * Receive element. Validate requires both fields, passing each one's XML element name.
 */
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    [System.Serializable]
    [XmlRoot(ElementName = "Receive")]
    public class ReceiveInfo : IValidate
    {
        [XmlElement(ElementName = "orgCode")]
        public string OrgCode { get; set; }   //机构编码

        [XmlElement(ElementName = "serialNo")]
        public string SerialNo { get; set; }   //交易流水号

        public void Validate()
        {
            RequestValidator.ValidateRequired("orgCode", OrgCode);
            RequestValidator.ValidateRequired("serialNo", SerialNo);
        }
    }
}
