/*
 * Response to a QR download call. It adds the empi, vuid and img values, mapped by these XML
 * element names, to the shared result fields.
 */
using System;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.HLJeHID.Response
{
    [Serializable]
    public class BelviVexHLJeHIDDownQrResponse : WdHLJeHIDResponse
    {

        [XmlElement(ElementName = "empi")]
        public string Empi { get; set; }

        [XmlElement(ElementName = "vuid")]
        public string Vuid { get; set; }

        [XmlElement(ElementName = "img")]
        public string Img { get; set; }
    }
}
