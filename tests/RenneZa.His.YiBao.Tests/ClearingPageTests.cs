using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The clearing page's model against the API server on loopback, and for the undo a listener
    /// standing for the Guizhou centre (5206).
    /// </summary>
    [Collection("yb hosts")]
    public class ClearingPageTests
    {
        private readonly Host api;

        public ClearingPageTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        private static YiBaoQingSuanFgmVM Page()
        {
            var vm = new YiBaoQingSuanFgmVM();
            // The setter stores the type, then fills the pick lists from the plug-in's dictionaries,
            // which hold no "YBClassifyType" list and throw.
            Record.Exception(() => vm.YBType = "5206");
            return vm;
        }

        [Fact]
        public void TheSettlementQueryTotalsTheRowsAndAsksForTheClearingNumber()
        {
            api.Routes["His/PatientCost/ListYbSettlementRec"] = Host.Ok("[{\"totalCost\":100,\"deyCost\":20,\"medInsurePay\":80,\"officialPay\":0,\"officialEnjoyPay\":0,\"accountCash\":0},"
                + "{\"totalCost\":50,\"deyCost\":0,\"medInsurePay\":40,\"officialPay\":0,\"officialEnjoyPay\":0,\"accountCash\":0}]");
            api.Routes["400276"] = Host.Ok("{\"DATA\":\"QS01\"}");
            var vm = Page();
            // As YBType, the setter stores the value and throws on the missing "QingSuanType" list.
            Record.Exception(() => vm.InsureType = "310");
            vm.QingSuanType = "1";
            vm.SearchCommand.Execute(null);
            for (int i = 0; i < 200 && vm.ClrNumber == null; i++) Thread.Sleep(25);
            Assert.Equal(170m, vm.Zje);
            Assert.Equal(120m, vm.JjzfZje);
            Assert.Equal(2, vm.Count);
            Assert.Equal("QS01", vm.ClrNumber);
            Assert.Contains("insureType=310", api.To("400276")[0].Query);
        }

        [Fact]
        public void TheUndoSendsThePickedPlatformRecordToTheCentre()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN1\\\"}}\"}";
                var vm = Page();
                vm.MainTabIndex = 2;
                // A platform clearing record as the grid picks it (an ExpandoObject row).
                IDictionary<string, object> row = new ExpandoObject();
                row["ClrYbSerialNumber"] = "S77";
                row["YBHospitalCode"] = "Y1";
                row["ClrNumber"] = "202601";
                row["InsureType"] = "310";
                row["QingSuanType"] = "月结";
                vm.SelYBQingSanRecItem = row;
                vm.QingSuanUndoCommand.Execute(null);
                for (int i = 0; i < 200 && centre.Requests.Count < 2; i++) Thread.Sleep(25);
                var undo = centre.Requests.Select(q => JObject.Parse(q.Body)).FirstOrDefault(b => b["infno"].ToString() == "3199");
                Assert.True(undo != null, vm.Message);
                Assert.Equal("S77", undo["input"]["input"]["jylsh"].ToString());
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheReconciliationSendsTheTotalsOfTheLedgerTabAfterASearchOnAnotherTab()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN1\\\"}}\"}";
                var vm = new YiBaoDuiZhangFgmVM();
                // The setters store the value, then fill the pick lists from the plug-in's dictionaries.
                Record.Exception(() => vm.YBType = "5206");
                Record.Exception(() => vm.InsureType = "310");
                vm.QingSuanType = "1";
                // The ledger tab (0), then the local-detail tab (1).
                api.Routes["His/PatientCost/ListYbSettlementRec"] = Host.Ok("[{\"Zje\":100,\"JjzfZje\":80,\"ZhzfZje\":20},{\"Zje\":50,\"JjzfZje\":40,\"ZhzfZje\":10}]");
                vm.Search();
                for (int i = 0; i < 200 && vm.JieSuanList == null; i++) Thread.Sleep(25);
                api.Routes["His/PatientCost/ListYbSettlementRec"] = Host.Ok("[{\"Zje\":999,\"JjzfZje\":900,\"ZhzfZje\":99}]");
                vm.MainTabIndex = 1;
                vm.Search();
                for (int i = 0; i < 200 && vm.MxJieSuanList == null; i++) Thread.Sleep(25);
                vm.MainTabIndex = 0;
                vm.DuiZhangYBActive();
                JToken sent = null;
                for (int i = 0; i < 200 && sent == null; i++)
                {
                    Thread.Sleep(25);
                    sent = centre.Requests.Select(q => JObject.Parse(q.Body).SelectToken("$..zfy")?.Parent?.Parent).FirstOrDefault(t => t != null);
                }
                Assert.True(sent != null, vm.Message);
                Assert.Equal(150m, sent["zfy"].Value<decimal>());
                Assert.Equal(120m, sent["tczfe"].Value<decimal>());
                Assert.Equal(30m, sent["zhzfe"].Value<decimal>());
                Assert.Equal(2, sent["ljsl"].Value<int>());
                YBCommUtil.hospitalUseYB = null;
            }
        }
    }
}
