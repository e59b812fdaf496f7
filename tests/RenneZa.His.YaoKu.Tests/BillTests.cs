using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Model;
using RenneZa.Common.Network;
using RenneZa.His.YaoKu.Common;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.YaoKu.Tests
{
    /// <summary>
    /// The drug-store bills' pages and view models are WPF types (FragmentList; ListViewModel names WPF's MultiSelector),
    /// which Mono can't load (README, 019). These tests go through the pieces of their jobs that do load: the drug box's
    /// stock listing and the pick's copy into a line (Commons.FillDynamicModel), and the saves' line conversion
    /// (DbDataConvert, '_') with the post of the stock-out bill.
    /// </summary>
    public class BillTests : IClassFixture<ApiServer>
    {
        private readonly ApiServer server;

        public BillTests(ApiServer server)
        {
            this.server = server;
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
        }

        [Fact]
        public async Task DrugBoxListsTheStoresStockAndThePickKeepsTheTypedQuantity()
        {
            server.Reply = "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"totalCount\":1,\"data\":" +
                "[{\"DrugId\":7,\"DrugName\":\"阿莫西林\",\"Cost\":1.25,\"Retail\":2.5,\"MinUnit\":\"片\",\"PackCount\":10}]}}";
            // As the box's panel asks in its service-2 mode (003 SearchBoxPanel).
            var response = await ServiceRequestV2.Get(YkDrugStockRoutes.ListStock).Arg("QueryPageSize", "20").Arg("QueryPage", "1")
                .Arg("QueryKeyword", "阿").Arg("QueryColumns", ",K1,,%阿%").Arg("QuerySql", "%阿%").RequestAsync();
            Assert.Equal("GET", server.Method);
            Assert.Equal("/" + YkDrugStockRoutes.ListStock, server.Path);
            Assert.Equal(1, response.One<int>("totalCount"));

            // The boxes hand the row to the view models' DrugName (an ExpandoObject), which copies it into the line.
            var row = Assert.IsType<ExpandoObject>(response.Dynamics().Single());
            dynamic line = new ExpandoObject();
            line.Quantity = "3";
            Commons.FillDynamicModel(line, row);
            Assert.Equal("3", line.Quantity);
            Assert.Equal(1.25, (double)line.Cost);
            Assert.Equal(7L, (long)line.DrugId);
        }

        [Fact]
        public void StockOutLineConvertsTheTypedQuantityToTheKeyTheSaveReads()
        {
            // A stock-out line: the picked row's packing fields plus the typed 出库数量 (operationCount).
            var line = (IDictionary<string, object>)new ExpandoObject();
            foreach (var kv in new Dictionary<string, object> { { "PACKING_GOODS_CODE", "Y7" }, { "PACKING_QUANTITY", 100 }, { "operationCount", "3" } })
                line[kv.Key] = kv.Value;
            var row = DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(new List<IDictionary<string, object>> { line }, '_').Single();
            // YaoPinChuKuFragment.6.xaml.cs reads Num from "Operationcount" and Code from "PackingGoodsCode".
            Assert.Equal("3", row["Operationcount"]);
            Assert.Equal("Y7", row["PackingGoodsCode"]);
        }
    }
}
