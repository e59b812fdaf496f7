using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Xml.Linq;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request;
using Xunit;

namespace RenneZa.ThirdParty.Api.Tests
{
    /// <summary>
    /// The SOAP clients go through Connection/MethodCommand: the service description is read from
    /// "?wsdl", a client for it is built, and the call goes to the connection's address.
    /// </summary>
    public class SoapClientTests
    {
        private const string Wsdl = @"<?xml version=""1.0"" encoding=""utf-8""?>
<wsdl:definitions xmlns:soap=""http://schemas.xmlsoap.org/wsdl/soap/"" xmlns:tns=""http://tempuri.org/"" xmlns:s=""http://www.w3.org/2001/XMLSchema"" xmlns:wsdl=""http://schemas.xmlsoap.org/wsdl/"" targetNamespace=""http://tempuri.org/"">
  <wsdl:types>
    <s:schema elementFormDefault=""qualified"" targetNamespace=""http://tempuri.org/"">
      <s:element name=""Process""><s:complexType><s:sequence>
        <s:element minOccurs=""0"" maxOccurs=""1"" name=""pInfoHeader"" type=""s:string"" />
        <s:element minOccurs=""0"" maxOccurs=""1"" name=""pInfoMessage"" type=""s:string"" />
      </s:sequence></s:complexType></s:element>
      <s:element name=""ProcessResponse""><s:complexType><s:sequence>
        <s:element minOccurs=""0"" maxOccurs=""1"" name=""ProcessResult"" type=""s:string"" />
      </s:sequence></s:complexType></s:element>
    </s:schema>
  </wsdl:types>
  <wsdl:message name=""ProcessSoapIn""><wsdl:part name=""parameters"" element=""tns:Process"" /></wsdl:message>
  <wsdl:message name=""ProcessSoapOut""><wsdl:part name=""parameters"" element=""tns:ProcessResponse"" /></wsdl:message>
  <wsdl:portType name=""ServiceSoap""><wsdl:operation name=""Process""><wsdl:input message=""tns:ProcessSoapIn"" /><wsdl:output message=""tns:ProcessSoapOut"" /></wsdl:operation></wsdl:portType>
  <wsdl:binding name=""ServiceSoap"" type=""tns:ServiceSoap"">
    <soap:binding transport=""http://schemas.xmlsoap.org/soap/http"" />
    <wsdl:operation name=""Process""><soap:operation soapAction=""http://tempuri.org/Process"" style=""document"" />
      <wsdl:input><soap:body use=""literal"" /></wsdl:input><wsdl:output><soap:body use=""literal"" /></wsdl:output></wsdl:operation>
  </wsdl:binding>
  <wsdl:service name=""Service""><wsdl:port name=""ServiceSoap"" binding=""tns:ServiceSoap""><soap:address location=""http://localhost/Service.asmx"" /></wsdl:port></wsdl:service>
</wsdl:definitions>";

        private static string SoapReply(string result) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
            "<ProcessResponse xmlns=\"http://tempuri.org/\"><ProcessResult>" + SecurityElement.Escape(result) +
            "</ProcessResult></ProcessResponse></soap:Body></soap:Envelope>";

        [Fact]
        public void PublicHealth_CallsProcessWithMd5SignedHeader_AndReadsTheResultXml()
        {
            using (var server = new LoopbackServer())
            {
                server.Handler = (request, body) => request.HttpMethod == "GET"
                    ? Tuple.Create(200, Wsdl)
                    : Tuple.Create(200, SoapReply("<root><result>true</result><description>ok</description><data><list><dah>D1</dah><xm>Wang</xm></list></data></root>"));
                var client = new DefaultWdZPHClient(server.Url + "/Service.asmx", "acc", "pwd", "4501");

                var rsp = client.Execute(new BelviVexZPHPersonalHealthDocRequest { Sfzh = "450101199001011234" });

                Assert.Equal("/Service.asmx", server.Path);
                XNamespace ns = "http://tempuri.org/";
                var call = XDocument.Parse(server.Body).Descendants(ns + "Process").Single();
                string message = (string)call.Element(ns + "pInfoMessage");
                var head = XDocument.Parse(((string)call.Element(ns + "pInfoHeader")).TrimStart('\uFEFF')).Root;
                Assert.Equal("PMA_SDK_QUERYJKDA", (string)head.Element("operCode"));
                Assert.Equal("4501", (string)head.Element("xjbm"));
                using (var md5 = MD5.Create())
                    Assert.Equal(string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(message)).Select(b => b.ToString("x2"))), (string)head.Element("rsa"));
                Assert.Equal("450101199001011234", (string)XDocument.Parse(message.TrimStart('\uFEFF')).Root.Element("sfzh"));
                Assert.True(rsp.Success);
                Assert.Equal("ok", rsp.Message);
                Assert.Equal("D1", rsp.Dah);

                server.Handler = (request, body) => request.HttpMethod == "GET"
                    ? Tuple.Create(200, Wsdl)
                    : Tuple.Create(200, SoapReply("<root><result>false</result><description>no record</description></root>"));
                var failed = client.Execute(new BelviVexZPHPersonalHealthDocRequest { Sfzh = "1" });
                Assert.False(failed.State);
                Assert.Equal("no record", failed.Message);
            }
        }
    }
}
