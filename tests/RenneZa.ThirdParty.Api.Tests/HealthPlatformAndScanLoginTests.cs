using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Parser;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Response;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Domain;
using RenneZa.ThirdParty.Api.Util;
using Xunit;

namespace RenneZa.ThirdParty.Api.Tests
{
    /// <summary>
    /// Health platform replies, the XML text the SOAP clients send, and the certificate lookup of
    /// the scan-login service.
    /// </summary>
    public class HealthPlatformAndScanLoginTests
    {
        private const string PersonReply =
            "<Root><JqSoftXmlRoot><Count>1</Count><PersoninfoItems>" +
            "<Person><sCardNo>450101199001011234</sCardNo><isSign></isSign></Person>" +
            "</PersoninfoItems></JqSoftXmlRoot></Root>";

        [Fact]
        public void HealthPlatform_BlankSignStatusReadsAsNotSigned()
        {
            var rsp = new WdHPXmlParser<BelviVexHPGetPersonInformationResponse>("0").Parse(PersonReply);

            Assert.Equal("无", rsp.PersonsItem[0].IsSign);
        }

        [Fact]
        public void HealthPlatform_ReplyWithCodeZeroIsASuccess()
        {
            var rsp = new WdHPXmlParser<BelviVexHPGetPersonInformationResponse>("0").Parse(PersonReply);

            Assert.Equal("0", rsp.ResultCode);
            Assert.False(rsp.IsError);
            Assert.Equal((short)1, rsp.Count);
        }

        [Fact]
        public void ScanLogin_CertificateLookupSendsTheIdNumberAsCardNumber()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"name\":\"Li\",\"status\":2,\"userSealCert\":\"C-1\"}}");
                BjYxRequest.YxRequestUrl = server.Url;
                BjYxRequest.YxClientId = "CID";
                BjYxRequest.YxAppSecret = "SECRET";
                try
                {
                    string cert = BjYxRequest.CheckOptUser("Li", "450101199001011234", "13800000000").GetAwaiter().GetResult();

                    Assert.Equal("/QueryCert", server.Path);
                    var reqInfo = JObject.Parse(server.Body)["reqInfo"];
                    Assert.Equal("450101199001011234", (string)reqInfo["cardNo"]);
                    Assert.Equal("01", (string)reqInfo["cardType"]);
                    Assert.Equal("C-1", cert);
                }
                finally
                {
                    BjYxRequest.YxRequestUrl = "";
                    BjYxRequest.YxClientId = "";
                    BjYxRequest.YxAppSecret = "";
                }
            }
        }

        [Fact]
        public void XmlSerialize_Utf8TextStartsWithTheMarkup_AndParses()
        {
            string xml = XmlSerializeManager.XmlSerialize(new HeaderInfo { OperCode = "PMA_SDK_QUERYJKDA", Xjbm = "4501" }, true, true, false, "utf-8");

            Assert.StartsWith("<head>", xml);
            Assert.Equal("4501", (string)XDocument.Parse(xml).Root.Element("xjbm"));
        }
    }
}
