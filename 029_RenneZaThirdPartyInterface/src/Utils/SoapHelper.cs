/*
 * Builds, sends and parses SOAP messages for an external web service. A caller wraps an
 * already-serialized body with BuildSoapEnvelope and posts it with SendSoapRequestAsync, which can
 * AES-encrypt the request and decrypt the reply as hex. DeserializeFromSoapResponse then turns the
 * reply into a typed object. All three take a SoapVersion, which picks the envelope namespace, the
 * content type and the namespace used to find Fault and Body. The same value must therefore be
 * passed through the whole chain, or the parser will not find the nodes it expects.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.Utils
{
    public static class SoapHelper
    {
        /// <summary>
        /// 构造 SOAP 信封（Soap11 / Soap12）
        /// </summary>
        /// <param name="bodyXml">业务 XML（已序列化的 Service Input）</param>
        /// <param name="version">SOAP 版本</param>
        /// <param name="soapHeaderXml">SOAP Header（可选）</param>
        /// <returns>完整 SOAP XML</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildSoapEnvelope(
            string bodyXml,
            SoapVersion version = SoapVersion.Soap11,
            string soapHeaderXml = null)
        {
            // Soap11 maps to the SOAP 1.1 envelope namespace; any other SoapVersion value is
            // treated as SOAP 1.2.
            var ns = version == SoapVersion.Soap11
                ? "http://schemas.xmlsoap.org/soap/envelope/"
                : "http://www.w3.org/2003/05/soap-envelope";

            var sb = new StringBuilder();

            // bodyXml and soapHeaderXml are inserted verbatim without escaping, so both must
            // already be well-formed XML fragments.
            sb.Append($@"<?xml version=""1.0"" encoding=""utf-8""?>
<soapenv:Envelope xmlns:soapenv=""{ns}"">");

            // SOAP Header（可选）
            if (!string.IsNullOrEmpty(soapHeaderXml))
            {
                // The Header element is left out entirely when soapHeaderXml is null or empty.
                sb.Append($@"
  <soapenv:Header>
    {soapHeaderXml}
  </soapenv:Header>");
            }

            // SOAP Body
            sb.Append($@"
  <soapenv:Body>
    {bodyXml}
  </soapenv:Body>
</soapenv:Envelope>");

            return sb.ToString();
        }


        /// <summary>
        /// 发送 WebService 请求
        /// </summary>
        /// <param name="url">外网 WS 地址</param>
        /// <param name="soapEnvelopeXml">标准 SOAP 1.1 / 1.2 XML</param>
        /// <param name="version">SOAP 版本</param>
        /// <param name="useEncryption">是否使用 AES 加密</param>
        /// <param name="aesKey">AES Key（32 字节）</param>
        /// <returns>WS 响应（明文）</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<string> SendSoapRequestAsync(
            string url,
            string soapEnvelopeXml,
            SoapVersion version = SoapVersion.Soap11,
            bool useEncryption = false,
            string aesKey = null)
        {
            var payload = soapEnvelopeXml;

            // 可选：AES 加密请求
            if (useEncryption && !string.IsNullOrEmpty(aesKey))
            {
                // Encryption happens only when the flag is set and a key is given; a flag without
                // a key sends plain XML. When encryption does apply, the posted body is a hex
                // string while the content type still says SOAP.
                payload = His.Common.Util.AesUtil.EncryptToHex(soapEnvelopeXml, aesKey);
            }


            // SOAP 1.2 expects application/soap+xml, while 1.1 uses text/xml together with the
            // SOAPAction header added below.
            var contentType = version == SoapVersion.Soap11
                ? "text/xml"
                : "application/soap+xml";

            // A new HttpClient is created and disposed on every call. If the 120-second timeout
            // expires, PostAsync throws a cancellation exception instead of returning.
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(120);

                var content = new StringContent(payload, Encoding.UTF8, contentType);

                if (version == SoapVersion.Soap11)
                {
                    // Soap1.1 必须带 SOAPAction（兼容 WCF / ASMX）
                    content.Headers.Add("SOAPAction", "");
                }

                // The HTTP status is not checked, so an error response body is still read and
                // returned, leaving SOAP Fault handling to DeserializeFromSoapResponse.
                var response = await client.PostAsync(url, content);
                var result = await response.Content.ReadAsStringAsync();

                // 可选：AES 解密响应
                if (useEncryption && !string.IsNullOrEmpty(aesKey))
                {
                    // Decryption runs on whatever the server sent, so the reply must be hex
                    // produced with the same key.
                    result = His.Common.Util.AesUtil.DecryptFromHex(result, aesKey);
                }

                return result;
            }
        }


        /// <summary>
        /// 从外网 SOAP XML 中反序列化指定类型
        /// 自动兼容 XmlSerializer 生成的 z1:namespace 结构
        /// </summary>
        /// <typeparam name="T">外网返回或响应类型</typeparam>
        /// <param name="soapResponseXml">完整 SOAP XML</param>
        /// <param name="version">SOAP 版本（Soap11 / Soap12）</param>
        /// <returns>指定类型实例</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T DeserializeFromSoapResponse<T>(string soapResponseXml, SoapVersion version = SoapVersion.Soap11)
        {
            // 根据 SOAP 版本确定命名空间
            string soapNs = version == SoapVersion.Soap11
                ? "http://schemas.xmlsoap.org/soap/envelope/"
                : "http://www.w3.org/2003/05/soap-envelope";

            // 去掉可能的 BOM 或零宽空格
            soapResponseXml = soapResponseXml.TrimStart('\uFEFF', '\u200B');

            // Malformed XML makes Parse throw; nothing here catches it.
            XDocument doc = XDocument.Parse(soapResponseXml);

            // 1️⃣ 优先查找 Fault
            var fault = doc.Descendants().FirstOrDefault(x => x.Name.LocalName == "Fault" && x.Name.NamespaceName == soapNs);
            // A SOAP Fault is checked before the body, so a fault response never reaches the
            // serializer.
            if (fault != null)
            {
                // Children are matched by local name in any namespace, using the SOAP 1.1 names.
                // Missing parts default to 'Server' and a fixed message, and detail keeps its full
                // markup.
                var faultCodeNode = fault.Elements().FirstOrDefault(x => x.Name.LocalName == "faultcode");
                var faultStringNode = fault.Elements().FirstOrDefault(x => x.Name.LocalName == "faultstring");
                var detailNode = fault.Elements().FirstOrDefault(x => x.Name.LocalName == "detail");

                string faultCode = faultCodeNode?.Value ?? "Server";
                string faultString = faultStringNode?.Value ?? "No faultstring provided";
                string detail = detailNode?.ToString() ?? string.Empty;

                string message = $"SOAP Fault received: Code={faultCode}, Message={faultString}";
                if (!string.IsNullOrEmpty(detail))
                {
                    message += $", Detail={detail}";
                }

                // 如果泛型类型正好是 Response，强行返回 Result
                if (typeof(T) == typeof(RenneZa.ThirdParty.Interface.MellaTix.Response))
                {
                    // When T is MellaTix.Response, the fault comes back as a Result with Code
                    // "400" and the built message in Desc; every other T gets an
                    // InvalidOperationException.
                    return (T)(object)new RenneZa.ThirdParty.Interface.MellaTix.Response
                    {
                        Result = new RenneZa.ThirdParty.Interface.MellaTix.Result()
                         {
                             Code = "400",
                             Desc = message
                         }
                    };
                }

                throw new InvalidOperationException(message);
            }

            // 2️⃣ 查找业务节点，z1:unifyReceiveMsg
            var bodyNode = doc.Descendants().FirstOrDefault(x => x.Name.LocalName == "Body" && x.Name.NamespaceName == soapNs);
            if (bodyNode == null)
                throw new InvalidOperationException("SOAP Body not found.");

            // Only direct children of Body are searched, matched by local name regardless of
            // prefix or namespace.
            var z1Node = bodyNode.Elements().FirstOrDefault(x => x.Name.LocalName == "unifyReceiveMsg");
            if (z1Node == null)
                throw new InvalidOperationException("unifyReceiveMsg node not found.");

            // 3️⃣ 查找真正的 XML 数据节点（ReturnXML）
            var returnXMLNode = z1Node.Elements().FirstOrDefault(x => x.Name.LocalName == "ReturnXML");
            if (returnXMLNode == null)
                throw new InvalidOperationException("ReturnXML node not found.");

            // Value returns the element's text, so the payload is expected as escaped text or
            // CDATA inside ReturnXML. For example, &lt;Response&gt;...&lt;/Response&gt; becomes
            // <Response>...</Response> before deserializing.
            string innerXml = returnXMLNode.Value;

            // 4️⃣ 反序列化成目标类型
            using (var reader = new StringReader(innerXml))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // The reader above prohibits DTDs and resolves no external entities. If the
                // payload's root element does not match T, Deserialize throws
                // InvalidOperationException to the caller.
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(xmlReader);
            }
        }
    }
}
