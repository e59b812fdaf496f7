using System;
using System.Linq;
using System.Web.Services.Protocols;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The Guizhou insurance centre's two exchanges that stand alone: the case-upload web service
    /// (hisWsService, SOAP) and the online card encryption (serial first, then the card request).
    /// A loopback host stands for the centre.
    /// </summary>
    public class CaseUploadAndCardTests
    {
        private static string SoapReply(string body) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";

        [Fact]
        public void CaseUploadCallCarriesItsSevenFieldsAndReadsTheReturnOrTheFault()
        {
            using (var centre = new Host())
            {
                centre.Answer = r => SoapReply("<ns:sendRecv4HISResponse xmlns:ns=\"http://service.ws.scpdec.yy.com/\"><return>&lt;CONTENT&gt;&lt;MsgCode&gt;0&lt;/MsgCode&gt;&lt;/CONTENT&gt;</return></ns:sendRecv4HISResponse>");
                var ws = new hisWsService(centre.Url + "/services/hisWsService");

                string reply = ws.sendRecv4HIS("svc", "addr", "H52", "F01", "5001", "SIGN", "<ROWS>a&b</ROWS>");

                Assert.Equal("<CONTENT><MsgCode>0</MsgCode></CONTENT>", reply);
                var sent = centre.Requests.Single();
                Assert.Equal("POST", sent.Method);
                Assert.Contains("sendRecv4HIS xmlns=\"http://service.ws.scpdec.yy.com/\"", sent.Body);
                // Unqualified elements, in the order the service declares them.
                var fields = new[] { "sUser", "svc", "sPwd", "addr", "sJgbm", "H52", "sVersion", "F01", "sXxlx", "5001", "sSign", "SIGN", "xmlData", "&lt;ROWS&gt;a&amp;b&lt;/ROWS&gt;" };
                int at = 0;
                for (int i = 0; i < fields.Length; i += 2)
                {
                    at = sent.Body.IndexOf("<" + fields[i], at, StringComparison.Ordinal);
                    Assert.True(at >= 0, fields[i]);
                    Assert.Contains(">" + fields[i + 1] + "</" + fields[i] + ">", sent.Body.Substring(at));
                }

                centre.Answer = r => SoapReply("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>签名错误</faultstring></soap:Fault>");
                var fault = Assert.ThrowsAny<SoapException>(() => ws.sendRecv4HIS("svc", "addr", "H52", "F01", "5001", "BAD", ""));
                Assert.Contains("签名错误", fault.Message);
            }
        }

        [Fact]
        public void OnlineCardEncryptionAsksASerialThenSendsTheCardUnderIt()
        {
            using (var centre = new Host())
            {
                // The centre wraps its XML answer as text: the serial reply's text is itself XML.
                centre.Answer = r => r.Body.Contains("public.jylsh.create")
                    ? "<r>&lt;d&gt;&lt;jylsh&gt;L0001&lt;/jylsh&gt;&lt;jyyzm&gt;Y9&lt;/jyyzm&gt;&lt;/d&gt;</r>"
                    : "<r>card-ok</r>";

                string result = OnlineEncryptionReadCard.OnlineEncry(centre.Url + "/yb", new OnlineEncryCard { IdCardNo = "520101", CardNo = "C1" });

                Assert.Equal("card-ok", result);
                var sent = centre.Requests.ToList();
                Assert.Equal(2, sent.Count);
                Assert.Contains("<jybh>2206</jybh>", sent[0].Body);
                Assert.Contains("<jylsh></jylsh>", sent[0].Body);
                Assert.StartsWith("<card.online.encry><jylsh>L0001</jylsh><jyyzm>Y9</jyyzm><jybh>5101</jybh>", sent[1].Body);
                Assert.Contains("<data><online_encry>", sent[1].Body);
                Assert.Contains("<aac002>520101</aac002><aaz500>C1</aaz500>", sent[1].Body);

                // A serial reply without exactly one jylsh and one jyyzm stops before the card request.
                centre.Answer = r => "<r>&lt;d&gt;&lt;jylsh&gt;L1&lt;/jylsh&gt;&lt;/d&gt;</r>";
                var ex = Assert.Throws<Exception>(() => OnlineEncryptionReadCard.OnlineEncry(centre.Url + "/yb", new OnlineEncryCard()));
                Assert.Equal("交易流水数据格式错误！", ex.Message);
                Assert.Equal(3, centre.Requests.Count);
            }
        }
    }
}
