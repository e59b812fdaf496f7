using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Model;
using RenneZa.Common.Network;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.YaoKu.Tests
{
    /// <summary>
    /// The stock-in page's bill (save, audit, return), its audit list, its edit list's delete and the price-change review, as the
    /// pages send them (YaoPinRuKuFragment.3.cs / _UI.cs, RuChuKuTiaoJiaShenHeFragment, RuChuKuTiaoJiaEditFragment,
    /// ChengBenTiaoJiaFragment, LingShouTiaoJiaFragment).
    /// </summary>
    public class StockInTests : IClassFixture<ApiServer>
    {
        private readonly ApiServer server;

        public StockInTests(ApiServer server)
        {
            this.server = server;
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
        }

        private static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        [Fact]
        public async Task StockInBillIsSavedAuditedAndReturned()
        {
            server.Reply = Ok("\"RK0001\"");
            var number = await YkInStockRecApi.Save(new Dictionary<string, object>
            {
                { "remark", "r" }, { "ysId", "D1" }, { "departmentId", "K1" }, { "totalRetail", 12.00m }, { "totalCost", 7.50m },
                { "isSave", "否" }, { "czyId", "H01u1" }, { "hospitalCode", "H01" }, { "detailList", "[{\"drug_num\":3}]" }, { "numberprice", 3 }
            });
            Assert.Equal("RK0001", number);
            Assert.Equal("POST", server.Method);
            Assert.Equal("/drugStockRec", server.Path);
            var body = JObject.Parse(server.Body);
            Assert.Equal("否", (string)body["isSave"]);
            Assert.Equal("[{\"drug_num\":3}]", (string)body["detailList"]);

            var audit = new Dictionary<string, object> { { "hospitalCode", "H01" }, { "userCode", "H01u1" }, { "documentNumber", number } };
            Assert.Equal("RK0001", await YkInStockRecApi.Audit(audit));
            Assert.Equal("/yk-in-stock-rec/audit", server.Path);
            Assert.Equal("RK0001", (string)JObject.Parse(server.Body)["documentNumber"]);

            server.Reply = Ok("1");
            Assert.Equal(1, await YkInStockRecApi.Back(audit));
            Assert.Equal("/yk-in-stock-rec/back", server.Path);
        }

        [Fact]
        public async Task RefusedAuditRaisesTheServersMessage()
        {
            server.Reply = "{\"status\":500,\"message\":\"库存不足\"}";
            var e = await Assert.ThrowsAsync<ServerException>(() => YkInStockRecApi.Audit(new Dictionary<string, object> { { "documentNumber", "RK0001" } }));
            Assert.Equal("库存不足", e.Message);
        }

        [Fact]
        public async Task AuditListPagesTheChosenBillTypeAndEditListDeletesByBillNumber()
        {
            server.Reply = Ok("{\"totalCount\":2,\"list\":[{\"id\":\"RK1\"},{\"id\":\"RK2\"}]}");
            var page = await YkCoreApi.ListByPage("RU_KU", new Dictionary<string, object> { { "hospitalCode", "H01" }, { "state", "0" } }, 999, 1);
            Assert.Equal(2, page.Total);
            var query = JObject.Parse(server.Body);
            Assert.Equal("0", (string)query["state"]);
            Assert.Equal(999, (int)query["size"]);

            server.Reply = Ok("1");
            await YkInStockRecApi.Delete("RK1", "H01");
            Assert.Equal("DELETE", server.Method);
            Assert.Equal("id=RK1&hospitalCode=H01", server.Query);
        }
        [Fact]
        public async Task CostAndRetailPriceChangesAreReviewedOnTheirOwnRoutes()
        {
            server.Reply = Ok("{\"id\":\"TJ01\"}");
            var cost = await YkPriceAdjustmentRecApi.Audit(new Dictionary<string, object>
                { { "hospitalCode", "H01" }, { "auditor", "H01u1" }, { "documentNumber", "TJ01" } });
            Assert.Equal("TJ01", cost);
            Assert.Equal("/his/ypjdbg/audit", server.Path);
            Assert.Equal("H01u1", (string)JObject.Parse(server.Body)["auditor"]);

            var retail = await YkRetailPriceAdjustmentRecApi.Audit(new Dictionary<string, object>
                { { "hospitalCode", "H01" }, { "loginUser", "H01u1" }, { "documentNumber", "TJ01" } });
            Assert.Equal("TJ01", retail);
            Assert.Equal("/his/ypjdbg/auditzy", server.Path);
        }
    }
}
