using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;
using Renneza.Service.Client.Network;
using RenneZa.Common.Model;
using RenneZa.Common.Network;
using Xunit;

namespace Renneza.Service.Client.Tests
{
    public class ServerFixture : IDisposable
    {
        public LoopbackServer Server { get; } = new LoopbackServer();
        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("api server")]
    public class ApiServerCollection : ICollectionFixture<ServerFixture> { }

    [Collection("api server")]
    public class ServiceRequestTests
    {
        private readonly LoopbackServer server;

        public class Item { public int Id { get; set; } }

        public ServiceRequestTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // The program's server line: the ApiUrl setting, read whenever NetUtils holds no line.
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
        }

        private static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        [Fact]
        public void GetSendsTokenHeadersAndMergedQueryAndTakesTheNewToken()
        {
            ServiceRequestV2.Token = "t1";
            ServiceRequestV2.HEADER_HOSPITAL_CODE = "H01";
            server.Reply(Ok("{\"name\":\"Ann\",\"age\":\"12\"}"), 200, "Xc-Token", "t2");
            bool loaded = false;

            var res = ServiceRequestV2.Get("base/patient?id=1&").Arg("id", 9).Arg("dept", 3)
                .AddLoadedEvent((s, e) => loaded = e.Success).Request().ResponseEntity;

            Assert.Equal("GET", server.Method);
            Assert.Equal("/base/patient", server.Path);
            Assert.Equal("id=1&dept=3", server.Query);
            Assert.Equal("Bearer t1", server.Headers["token"]);
            Assert.Equal("H01", server.Headers["hospitalCode"]);
            Assert.Equal("0", server.Headers["Xc-Encrypt"]);
            Assert.Equal("Ann", res.One<string>("name"));
            Assert.Equal(12, res.One<int>("age"));
            Assert.Equal("t2", ServiceRequestV2.Token);
            Assert.True(loaded);
        }

        [Fact]
        public void WholeAddressAndPathPlaceholdersAreHonoured()
        {
            server.Reply(Ok("3"));
            var res = ServiceRequestV2.Get(server.Url + "/docs/{patient_id}/{doc_id}/version")
                .Arg("patient_id", "P 1").Arg("doc_id", 7).Arg("full", true).Request().ResponseEntity;
            Assert.Equal("/docs/P%201/7/version", server.Path);
            Assert.Equal("full=True", server.Query);
            Assert.Equal(3, res.One<int>());
        }

        [Fact]
        public void QueryValuesAreSentEscaped()
        {
            server.Reply(Ok("1"));
            ServiceRequestV2.Get("drug/find").Arg("name", "a&b=c d").Request();
            Assert.Equal("name=a%26b%3Dc%20d", server.Query);
        }

        [Fact]
        public async Task PostsFormAndJsonBodiesAndReadsListsAndPages()
        {
            server.Reply(Ok("[{\"id\":1,\"name\":\"asp\"}]"));
            var rows = ServiceRequestV2.Post("drug/list").Add("name", "asp").Add("page", 2).Request().ResponseEntity.Dynamics(true);
            Assert.Equal("POST", server.Method);
            Assert.StartsWith("application/x-www-form-urlencoded", server.ContentType);
            Assert.Equal("name=asp&page=2", server.RequestBody);
            Assert.Equal("1", ((IDictionary<string, object>)rows[0])["id"]);

            server.Reply(Ok("{\"totalCount\":7,\"list\":[{\"Id\":3}]}"));
            Paged<Item> page = await new ReqV2().Api("drug/page").Json().Add("page", 1).ListPage<Item>();
            Assert.StartsWith("application/json", server.ContentType);
            Assert.Equal("{\"page\":1}", server.RequestBody);
            Assert.Equal(7, page.Total);
            Assert.Equal(3, page.DataList[0].Id);

            // A chain started by ServiceRequestV2.Get pages the same way (017's ward returns, 028's rabies list).
            server.Reply(Ok("{\"totalCount\":4,\"data\":[{\"Id\":8}]}"));
            Paged<object> dyn = await ServiceRequestV2.Get("drug/page").Arg("page", 2).ListPageDynamics();
            Assert.Equal("GET", server.Method);
            Assert.Equal(4, dyn.Total);
            Assert.Equal(8L, ((IDictionary<string, object>)dyn.DataList[0])["Id"]);
        }

        [Fact]
        public void ThirdPartyRequestSendsItsOwnHeadersToTheGivenUrl()
        {
            NetUtils.SetApiUrl("http://localhost:1");
            server.Reply("{\"code\":\"0\",\"success\":true,\"data\":{\"orderNo\":\"A1\"}}");

            var res = ServiceRequestV2.Get("pay/query").Header("appKey", "k1").Request(server.Url, false, 2).ResponseEntity;

            Assert.Null(server.Headers["token"]);
            Assert.Equal("k1", server.Headers["appKey"]);
            Assert.Equal("A1", res.One<string>("orderNo"));
        }

        [Fact]
        public void ErrorRepliesRaiseNetworkOrServerExceptions()
        {
            server.Reply("", 500);
            Assert.Throws<NetworkException>(() => ServiceRequestV2.Get("e/1").Request());
            server.Reply("");
            Assert.Throws<ServerException>(() => ServiceRequestV2.Get("e/2").Request());
            server.Reply("{\"status\":500,\"message\":\"库存不足\"}");
            Assert.Equal("库存不足", Assert.Throws<ServerException>(() => ServiceRequestV2.Get("e/3").Request()).Message);
            server.Reply("{\"status\":400,\"message\":\"success_tip_msg\",\"result\":\"已处理\"}");
            Assert.Equal("已处理", Assert.Throws<ServerException>(() => ServiceRequestV2.Get("e/4").Request()).Message);
            server.Reply("{\"status\":200,\"code\":400,\"message\":\"参数错误\"}");
            Assert.Equal("参数错误", Assert.Throws<ServerException>(() => ServiceRequestV2.Get("e/5").Request()).Message);

            server.Reply("{\"status\":403,\"message\":\"登录过期\"}");
            int calls = 0;
            var req = ServiceRequestV2.Get("e/6");
            req.OnAuthError += (s, e) => { calls++; return false; };
            Assert.Equal("登录过期", Assert.Throws<ServerException>(() => req.Request()).Message);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void SamePostWithinOneSecondIsRefusedUnlessTimeCheckIsIgnored()
        {
            server.Reply(Ok("1"));
            ServiceRequestV2.Post("order/save").Add("id", 5).Request();
            var ex = Assert.Throws<Exception>(() => ServiceRequestV2.Post("order/save").Add("id", 5).Request());
            Assert.Contains("一秒内", ex.Message);
            Assert.True(ServiceRequestV2.Post("order/save").Add("id", 5).IgnoreTimeCheck().Request().Status);
        }

        [Fact]
        public void LinesComeFromTheEmbeddedListAndMatchTheCurrentUrl()
        {
            dynamic line = NetUtils.AddreeSettings()[0];
            Assert.Equal("http://localhost:8080", (string)line.url);
            Assert.Equal(new[] { "0" }, (string[])line.groupIds);
            Assert.Single(NetUtils.AddressJsons("5"));

            NetUtils.SetApiUrl("http://localhost:8080");
            Assert.Equal("localhost", (string)NetUtils.AddressRowByCurrentUrl().Name);
            // The hospital's own address, on no line of the list, gives no line name (the main window's read).
            NetUtils.SetApiUrl("http://127.0.0.1:9");
            Assert.Equal("", (string)(NetUtils.AddressRowByCurrentUrl()?.IndexName ?? ""));
            NetUtils.SetApiUrl("");
            AppConfig.Config.GroupIds = "5";
            AppConfig.Config.ApiUrl = "http://localhost:8080";
            NetUtils.InitSvrName();
            Assert.Equal("本机", NetUtils.GetLineName());
        }

        [Fact]
        public async Task NetTestTimesTheLineOrGivesMinusOne()
        {
            server.Reply(Ok("1"));
            Assert.True(await NetUtils.NetTest(server.Url, 2) >= 0);
            Assert.Equal("/base/appPub/signal", server.Path);
            Assert.Equal(-1, await NetUtils.NetTest("http://127.0.0.1:1"));
        }
    }
}
