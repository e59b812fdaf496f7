using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The Guizhou stock plug (picked for 5206 by YBJinXiaoCunService) uploading a visit's sale rows
    /// to a listener on loopback standing for the insurance centre.
    /// </summary>
    [Collection("yb hosts")]
    public class GzOrgJinXiaoCunTests
    {
        private const string SignIn = "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN1\\\"}}\"}";
        private const string Accepted = "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m2\",\"sign_string\":\"\",\"output\":\"{}\"}";
        private const string Refused = "{\"respinfo\":\"999\",\"transcode\":\"0000\",\"msgid\":\"m3\",\"sign_string\":\"\",\"exp_content\":\"追溯码无效\"}";

        private readonly Host api;

        public GzOrgJinXiaoCunTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        private static object Row(string itemCode, string tracingCode, string state = null)
        {
            IDictionary<string, object> row = new ExpandoObject();
            row["ItemCode"] = itemCode;
            row["TracingCode"] = tracingCode;
            if (state != null) row["UploadXSMxState"] = state;
            return row;
        }

        private static object State(object row) => ((IDictionary<string, object>)row).TryGetValue("UploadXSMxState", out var v) ? v : null;

        private Host StartCentre(Func<string, string> answer)
        {
            var centre = new Host();
            api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
            {
                new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                      YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100", YbParams8 = "", YbParams9 = "key9" },
            }));
            YBCommUtil.hospitalUseYB = null;
            centre.Answer = r => JObject.Parse(r.Body)["infno"].ToString() == "9001" ? SignIn : answer(r.Body);
            return centre;
        }

        [Fact]
        public async Task EachCodedRowGoesToTheCentreOnceAndUploadedOrUncodedRowsAreSkipped()
        {
            using (var centre = StartCentre(body => Accepted))
            {
                // The third row has no traceability code, the fourth is already uploaded.
                var rows = new List<object> { Row("X1", "A1"), Row("X2", "B1,B2"), Row("X3", ""), Row("X4", "C1", "1") };
                var seen = new List<int>();

                int accepted = await YBJinXiaoCunService.New(5206).UploadXiaoShou("2", "Z1", rows, true, (i, r) => seen.Add(i), true);

                Assert.Equal(2, accepted);
                Assert.Equal(new[] { 0, 1 }, seen);
                var sales = centre.Requests.Select(q => JObject.Parse(q.Body)).Where(b => b["infno"].ToString() != "9001").ToList();
                Assert.Equal(2, sales.Count);
                // One code goes as the bare record (2202, method SaleInfo), several as a one-record
                // list (2210, SaleInfoNew).
                Assert.Equal("SaleInfo", sales[0]["infno"].ToString());
                Assert.Equal("X1", sales[0]["input"]["data"]["ItemCode"].ToString());
                Assert.Single(sales[0]["input"]["data"]["dets"]);
                Assert.Equal("SaleInfoNew", sales[1]["infno"].ToString());
                Assert.Equal(2, sales[1]["input"]["data"][0]["dets"].Count());
                Assert.Equal("1", State(rows[0]));
                Assert.Null(State(rows[2]));
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public async Task ARefusedRowKeepsTheCentresTextAndStopsTheRunUnlessAskedToGoOn()
        {
            using (var centre = StartCentre(body => Refused))
            {
                var plug = YBJinXiaoCunService.New(5206);
                var rows = new List<object> { Row("X1", "A1"), Row("X2", "A2") };

                Assert.Equal(0, await plug.UploadXiaoShou("2", "Z1", rows, true, null, true));
                Assert.Contains("追溯码无效", (string)State(rows[1]));

                var again = new List<object> { Row("X1", "A1"), Row("X2", "A2") };
                var ex = await Assert.ThrowsAnyAsync<Exception>(() => plug.UploadXiaoShou("2", "Z1", again, true, null, false));
                Assert.Contains("追溯码无效", ex.Message);
                Assert.Null(State(again[1]));
                Assert.Throws<ArgumentException>(() => YBJinXiaoCunService.New(9999));
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheSaleDialogTakesTheTradeFlagOfEachRecordItIsGiven()
        {
            var vm = new GzOrg3505YiDianFgmVM();
            vm.SetRec(new UploadModel3505 { medListCodg = "X1" },
                new UploadModel3505 { medListCodg = "X1", trdnFlag = "1" });
            Assert.True(vm.IsTran);

            // The next record's insurer copy has no trade flag, so the count cannot be built.
            vm.ResetRec();
            vm.SetRec(new UploadModel3505 { medListCodg = "X2" },
                new UploadModel3505 { medListCodg = "X2" });
            Assert.Null(vm.IsTran);
            vm.BuildCommand.Execute(null);
            Assert.Equal("获取不到交易非周期字段", vm.Message);
        }
    }
}
