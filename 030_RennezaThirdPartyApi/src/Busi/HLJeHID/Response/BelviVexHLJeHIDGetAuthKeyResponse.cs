/*
 * Response that carries one authKey value on top of the inherited Message and ResultCode.
 */
using System;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID.Response
{
    [Serializable]
    public class BelviVexHLJeHIDGetAuthKeyResponse : WdHLJeHIDResponse
    {
        [XmlElement(ElementName = "authKey")]
        public string AuthKey { get; set; }
    }
}
