using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Encrypt.SM;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery;
using RenneZa.ThirdParty.Api.Busi.DIP;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request;
using RenneZa.ThirdParty.Api.Busi.MCCS;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using Xunit;

namespace RenneZa.ThirdParty.Api.Tests
{
    /// <summary>
    /// One request of each client family against a listener on 127.0.0.1, given to the client as
    /// its server address.
    /// </summary>
    public class ClientTests
    {
        private static string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        private static string FromB64(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text));

        private static string Md5Hex(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private static BelviVexMEBGetEBillPicUrlRequest PicUrlRequest() =>
            new BelviVexMEBGetEBillPicUrlRequest { BillBatchCode = "B1", BillNo = "N1", Random = "1234567", ChannelMode = "WeChat" };

        [Fact]
        public void MedicalEBill_SignsEnvelopeWithMd5_AndDecodesTheTwiceEncodedReply()
        {
            using (var server = new LoopbackServer())
            {
                string message = B64("{\"pictureUrl\":\"http://pic/1.png\",\"pictureNetUrl\":\"http://net/1.png\"}");
                server.Reply("{\"data\":\"" + B64("{\"Result\":\"S0000\",\"Message\":\"" + message + "\"}") + "\"}");

                var rsp = new DefaultWdMEBClient(server.Url, "APP01", "KEY01").Execute(PicUrlRequest());

                Assert.Equal("/services/BelviVexMEBGetEBillPicUrlRequest", server.Path);
                var sent = JObject.Parse(server.Body);
                string data = (string)sent["data"];
                Assert.Equal(Md5Hex("APP01" + data + sent["version"] + "KEY01" + sent["noise"]), (string)sent["sign"]);
                Assert.Equal("N1", (string)JObject.Parse(FromB64(data))["BillNo"]);
                Assert.True(rsp.Success);
                Assert.Equal("http://pic/1.png", rsp.PictureUrl);
            }
        }

        [Fact]
        public void NonTax_BizTokenIsUpperMd5OfSortedValuesInsideAppKey_AndReplyIsBase64Json()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply(B64("{\"bizResponseMessage\":{\"bill_no\":\"0001\",\"state\":\"1\"}}"));
                var client = new DefaultWdBSTABClient("APPID", "0123456789abcdefKEY", server.Url, "AG01", "4501");

                var rsp = client.Execute(new BelviVexBSNTABInvoiceStateGetRequest { BillBatchCode = "45010120", BillNo = "0001" });

                Assert.Equal("/invoke", server.Path);
                var query = server.Query.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                    .ToDictionary(kv => kv[0], kv => Uri.UnescapeDataString(kv[1]));
                string token = query["bizToken"];
                query.Remove("bizToken");
                string source = "0123456789abcdefKEY" + string.Concat(query.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value)) + "0123456789abcdefKEY";
                Assert.Equal(Md5Hex(source).ToUpperInvariant(), token);
                Assert.Equal("BSNTAB.Invoice.State.Get", query["serviceName"]);
                Assert.Contains("\"BillNo\":\"0001\"", FromB64(query["bizRequestMessage"]));
                Assert.False(rsp.IsError);
                Assert.Equal("1", rsp.State);
            }
        }

        [Fact]
        public void NonTax_QueryValuesAreUrlEncoded_SoPlusSignsInTheBase64PayloadSurviveFormDecoding()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply(B64("{\"bizResponseMessage\":{\"state\":\"1\"}}"));
                new DefaultWdBSTABClient("APPID", "0123456789abcdefKEY", server.Url, "AG01", "4501")
                    .Execute(new BelviVexBSNTABInvoiceStateGetRequest { BillBatchCode = "45010120", BillNo = "~~~~~~" });

                var query = System.Web.HttpUtility.ParseQueryString(server.Query);
                Assert.Contains("\"BillNo\":\"~~~~~~\"", FromB64(query["bizRequestMessage"]));
            }
        }

        [Fact]
        public void SmartAudit_SendsApiKeyAndSm3OfTheInput_AndReadsTheOutput()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply("{\"infcode\":0,\"output\":{\"data\":{\"signno\":\"S-9\",\"sign_time\":\"2024-01-02 03:04:05\"}}}");
                var header = new ReqHeader
                {
                    MdtrtareaAdmvs = "520100", RecerSysCode = "HIS", OpterType = "1", Opter = "001", OpterName = "Op",
                    InfTime = "2024-01-02 03:04:05", FixmedinsCode = "H52", FixmedinsName = "Hospital",
                };
                var client = new DefaultWdMSISSClient(server.Url, "API-KEY", header);

                var rsp = client.Execute(new BelviVexMSISSSignInRequest { OpterNo = "001", Mac = "00-11", Ip = "10.0.0.1" });

                Assert.Equal("API-KEY", server.Headers["api_key"]);
                var sent = JObject.Parse(server.Body);
                Assert.Equal("busi.drugcontrol.doutinggsp.signin", (string)sent["serviceName"]);
                Assert.Equal(Sm3Crypto.ToSM3byte(sent["input"].ToString(Newtonsoft.Json.Formatting.None)), (string)sent["datasign"]);
                Assert.True(rsp.Success);
                Assert.Equal("S-9", rsp.SignNo);
            }
        }

        [Fact]
        public void SmartAudit_TransportFailureIsAnError()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply("boom", 500);
                var header = new ReqHeader
                {
                    MdtrtareaAdmvs = "520100", RecerSysCode = "HIS", OpterType = "1", Opter = "001", OpterName = "Op",
                    InfTime = "2024-01-02 03:04:05", FixmedinsCode = "H52", FixmedinsName = "Hospital",
                };

                var rsp = new DefaultWdMSISSClient(server.Url, "API-KEY", header)
                    .Execute(new BelviVexMSISSSignInRequest { OpterNo = "001", Mac = "00-11", Ip = "10.0.0.1" });

                Assert.Equal(-2, rsp.InfCode);
                Assert.True(rsp.IsError);
            }
        }

        [Fact]
        public void Dip_PostsParametersAsPairs_AndReadsCodeAndData()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply("{\"CODE\":200,\"MESSAGE\":\"ok\",\"DATA\":[]}");

                var rsp = new DefaultWdDIPClient(server.Url).Execute(new BelviVexDIPSettleQCQueryRequest
                { AppId = "A1", OrgCode = "O1", YLJGDM = "Y1", StartDate = "2024-01-01", EndDate = "2024-01-31" });

                Assert.Equal("/BelviVexDIPSettleQCQuery", server.Path);
                Assert.Equal("AppId=A1&OrgCode=O1&YLJGDM=Y1&StartDate=2024-01-01&EndDate=2024-01-31", server.Body);
                Assert.True(rsp.Success);
                Assert.Empty(rsp.Data);
            }
        }

        [Fact]
        public void MaternalChildRecords_PostsTokenMethodAndPayloadAsForm()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply("{\"state\":\"0\",\"data\":\"done\"}");
                var data = new JObject { ["ORG_CODE"] = "O1", ["PERSON_CODE"] = "P1", ["ESSENTIAL"] = "1" };

                var rsp = new DefaultWdMCCSClient(server.Url, "SYS-TOKEN")
                    .Execute(new BelviVexMCCSOrgPersonRelationRequest("M-1") { Data = data });

                var form = System.Web.HttpUtility.ParseQueryString(server.Body);
                Assert.Equal("SYS-TOKEN", form["sysToken"]);
                Assert.Equal("M-1", form["method"]);
                Assert.Equal(data.ToString(), form["reqStr"]);
                Assert.True(rsp.Success);
                Assert.Equal("done", rsp.Data);
            }
        }

        [Fact]
        public void HealthCard_PostsJsonToServiceName_AndReadsHeadersAndBody()
        {
            using (var server = new LoopbackServer())
            {
                server.Reply("{\"headers\":{\"result_code\":\"202100\",\"err_msg\":\"\"},\"body\":{\"healthCardId\":\"HC1\",\"name\":\"Li\"}}");

                var rsp = new DefaultWdGXEHBClient(server.Url).Execute(new BelviVexGXEHBGetHealthCardRequest { IdCard = "450101199001011234" });

                Assert.Equal("/GXEleHealthBill.GetHealthCard", server.Path);
                Assert.Equal("01", (string)JObject.Parse(server.Body)["cardType"]);
                Assert.True(rsp.Success);
                Assert.Equal("HC1", rsp.HealthCardId);
            }
        }

        [Fact]
        public void NonTax_PaybookConfirmsAcceptsAnOrdinaryPageSize()
        {
            new BelviVexBSNTABPaybookConfirmsGetRequest { DateBgn = DateTime.Today, DateEnd = DateTime.Today, PageNo = 1, PageSize = 20 }.Validate();
        }

        [Fact]
        public void FinanceBill_WriteBackIsAnErrorUnlessTheNativeTextReportsSuccess()
        {
            Assert.False(new Busi.GXFinanceBill.Response.BelviVexGXFBTransInBillDataResponse { ResBody = "票据回写成功" }.IsError);
            Assert.True(new Busi.GXFinanceBill.Response.BelviVexGXFBTrashBillResponse { ResBody = "票据不存在" }.IsError);
        }

        [Fact]
        public void ErrorResponses_FromValidationTransportAndGateway()
        {
            using (var server = new LoopbackServer())
            {
                var meb = new DefaultWdMEBClient(server.Url, "APP01", "KEY01");
                var invalid = PicUrlRequest();
                invalid.BillNo = " ";
                Assert.Equal("-125101", meb.Execute(invalid).Data.Result);
                Assert.Null(server.Body);

                server.Reply("boom", 500);
                var failed = meb.Execute(PicUrlRequest());
                Assert.Equal("-1ClientError", failed.Data.Result);
                Assert.Contains("boom", failed.Data.Message);

                server.Reply(B64("{\"gwExecResult\":{\"resultCode\":\"E09\",\"resultMessage\":\"bad sign\"}}"));
                var gateway = new DefaultWdBSTABClient("APPID", "KEY", server.Url, "AG01")
                    .Execute(new BelviVexBSNTABInvoiceStateGetRequest { BillBatchCode = "1", BillNo = "2" });
                Assert.True(gateway.IsError);
                Assert.Equal("E09", gateway.ErrorCode);
                Assert.Equal("bad sign", gateway.ErrMsg);
            }
        }
    }
}
