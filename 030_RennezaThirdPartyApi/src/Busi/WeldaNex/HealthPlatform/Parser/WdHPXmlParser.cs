/*
 * Turns a service response body into T. A body with the UNKNOW_ERROR code yields only its ErrorMsg
 * text. Any other code deserializes Root/JqSoftXmlRoot into T. Both paths keep the raw body and
 * the code on WdHPResponse results.
 */
using System;
using System.Text;
using System.Xml;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Domain;
using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Parser
{
    public class WdHPXmlParser<T> : IWdParser<T> where T : WdResponse
    {
        private string resCode;
        public WdHPXmlParser(string resCode)
        {
            this.resCode = resCode;
        }
        public T Parse(string body)
        {
            // Requires a public parameterless constructor; when T is not a WdHPResponse, this
            // empty instance is returned unchanged.
            T rsp = Activator.CreateInstance<T>();
            WdHPResponse hpRsp = rsp as WdHPResponse;
            if (hpRsp != null)
            {
                hpRsp.ResBody = body;
                hpRsp.ResultCode = resCode;
                if (resCode == Constant.EltaLiaErrorCode.UNKNOW_ERROR)
                {
                    XmlDocument doc = new XmlDocument();
                    // A null resolver stops the document from loading external resources;
                    // malformed XML still throws to the caller.
                    doc.XmlResolver = null;
                    doc.LoadXml(body);
                    XmlNode node = doc.SelectSingleNode("/Root/ErrorContent/ErrorMsg");
                    if (node != null)
                    {
                        hpRsp.Message = node.InnerText;
                    }
                }
                else
                {
                    // The deserialized T replaces rsp; its fields come from the XML inside
                    // Root/JqSoftXmlRoot, plus the raw body and result code.
                    rsp = XmlSerializeManager.XmlDeserialize<HPRootRsp<T>>(body, Encoding.UTF8.WebName).ContentData;
                    WdHPResponse dataRsp = rsp as WdHPResponse;
                    if (dataRsp != null)
                    {
                        dataRsp.ResBody = body;
                        dataRsp.ResultCode = resCode;
                    }
                }
            }
            return rsp;
        }
    }
}
