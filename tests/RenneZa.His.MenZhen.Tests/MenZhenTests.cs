using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Tests;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Model;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.MenZhen.Tests
{
    public class ServerFixture : IDisposable
    {
        public DocServer Server { get; } = new DocServer();
        public void Dispose() => Server.Dispose();
    }

    // One class: the API address and the signed-in user are process-wide.
    public class MenZhenTests : IClassFixture<ServerFixture>
    {
        private readonly DocServer server;

        public MenZhenTests(ServerFixture fixture)
        {
            server = fixture.Server;
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            server.Requests.Clear();
        }

        [Fact]
        public async Task InvoiceNumber_FollowsTheLastOneTheServerConfirms_ElseTheServerIssuesOne()
        {
            His.Common.His.his.IsInvoiceEnable = true;
            His.Common.His.his.MZInvoiceCode = "AB12";
            server.Answer = (r, b) => r.Contains("/GetApplyIdByTicketNo?") ? DocServer.Ok("{\"data\":\"7\"}") : null;
            Assert.Equal("AB13", await CommUtil.GetFPcode((short)SysConstant.MZ));
            Assert.Contains("ticketNo=AB13", string.Join(" ", server.Requests));

            // A number the server refuses is dropped, and the server hands out the next one.
            server.Answer = (r, b) => r.Contains("/SelectNewTicketNo?") ? DocServer.Ok("{\"data\":\"C0001\"}") : null;
            Assert.Equal("C0001", await CommUtil.GetFPcode((short)SysConstant.MZ));
            Assert.Equal("", His.Common.His.his.MZInvoiceCode);

            His.Common.His.his.IsInvoiceEnable = false;
            Assert.Equal("", await CommUtil.GetFPcode((short)SysConstant.MZ));
        }

        [Fact]
        public async Task SelfPayRegistration_SettlesUnderANewRegisterId_ARefusalThrowsTheServersMessage()
        {
            // The registration page's self-pay path: a new id, no insured person, the fee rows, one settlement call.
            server.Answer = (r, b) => r.Contains("/wudiapi/File/SnowId") ? DocServer.Ok("{\"data\":\"R77\"}")
                : r.Contains("RegisterSettlement") ? DocServer.Ok("{\"Id\":\"S1\",\"RegisterId\":\"R77\",\"ShiShouMoney\":12.5}") : null;
            string registerId = await BaseModuleApi.GetSnowId();
            Assert.Equal("R77", registerId);
            Assert.Null(CommUtil.GetYbTyGrxx01(null));
            var param = new Dictionary<string, object>
            {
                ["settlement"] = new MzSettlement { RegisterId = registerId, TotalMoney = 12.5m, ShiShouMoney = 12.5m },
                ["registerFees"] = new List<MzSettlementDetail> { new MzSettlementDetail { FeeCode = "GH01", FeeName = "挂号费", Price = 12.5m, Money = 12.5m } },
                ["hasFare"] = "1",
            };
            MzSettlement settlement = await MzSettlementApi.RegisterSettlement(param);
            Assert.Equal("S1", settlement.Id);
            Assert.Equal(12.5m, settlement.ShiShouMoney);
            var body = JObject.Parse(server.Bodies.Single(kv => kv.Key.Contains("RegisterSettlement")).Value);
            Assert.Equal("R77", (string)body["settlement"]["RegisterId"]);
            Assert.Equal("GH01", (string)body["registerFees"][0]["FeeCode"]);

            // A settlement the server refuses (the next attempt, under a new id) reaches the page as an error with the server's message.
            ((MzSettlement)param["settlement"]).RegisterId = "R78";
            server.Answer = (r, b) => "{\"status\":500,\"code\":500,\"message\":\"号源已满\"}";
            var ex = await Assert.ThrowsAnyAsync<Exception>(() => MzSettlementApi.RegisterSettlement(param));
            Assert.Contains("号源已满", ex.Message);
        }

        [Fact]
        public void InsuranceSettlementGroups_BecomeOneRecordPerProperty_StampedWithTheSettlement()
        {
            His.Common.His.his.HospitalCode = "H01";
            var js = new YBMenZhenJieSuan { GeRenCode = "P1", YBJieSuanId = "JS9", YiBaoDengJiId = "DJ3" };
            Assert.Null(CommUtil.GetYbJsxx02(js));

            js.Properties = new List<YBJieSuanPropertyGroup>
            {
                new YBJieSuanPropertyGroup(),
                (YBJieSuanPropertyGroup)new YBJieSuanPropertyGroup().Add("tczf", "统筹支付", "12.5").Add("grzf", "个人支付", "3", false),
            };
            var rows = CommUtil.GetYbJsxx02(js);
            Assert.Equal(new[] { "tczf:12.5:True", "grzf:3:False" }, rows.Select(r => r.Code + ":" + r.Value + ":" + r.IsShow));
            Assert.All(rows, r => Assert.Equal("H01|P1|JS9|DJ3", string.Join("|", r.HospitalCode, r.Grbm, r.YbJslsh, r.YbDjlsh)));
        }

        [Fact]
        public void NewOrders_AHeadStandsAlone_AChildJoinsItsHeadsGroup()
        {
            var head = ChuFangUtil.AddInitYz(false, 0, "Y", null);
            Assert.Equal(SysConstant.YzGroupSolo, head.FyzCode);
            Assert.Equal(1, head.GroupOrder);
            Assert.StartsWith("Y", head.YzCode);
            Assert.Equal(10, head.Status);

            head.FrequenceCode = "bid";
            var child = ChuFangUtil.AddInitYz(true, head.GroupOrder.Value, "Y", head);
            Assert.Equal(head.YzCode, child.FyzCode);
            Assert.Equal(2, child.GroupOrder);
            Assert.Equal("bid", child.FrequenceCode);
        }

        [Fact]
        public async Task Prescription_SavedForTheVisitsRegistration_TheEntryClearsOnlyWhenTheServerTookIt()
        {
            His.Common.His.his.HospitalCode = "H01";
            server.Answer = (r, b) => r.Contains("/pw/addDrugRecordByRegister") ? DocServer.Ok("null") : null;
            var drugs = new List<PwDrugDetail> { new PwDrugDetail { RxNo = "RX1", FixmedinsHilistId = "D01", DrugCnt = 2 } };
            var service = new DoctorApiService();
            bool cleared = false;
            await service.AddDrugRecordByRegister(drugs, JObject.Parse("{\"registerId\":\"R9\"}"), () => cleared = true);
            Assert.True(cleared);
            var body = JObject.Parse(server.Bodies.Single(kv => kv.Key.Contains("/pw/addDrugRecordByRegister")).Value);
            Assert.Equal("R9", (string)body["registerId"]);
            Assert.Equal("H01", (string)body["hospitalCode"]);
            Assert.Equal("RX1", (string)body["drugDetails"][0]["RxNo"]);

            // A save the server refuses keeps the entry and tells why.
            server.Answer = (r, b) => "{\"status\":200,\"code\":400,\"message\":\"处方已提交\"}";
            cleared = false;
            var ex = await Assert.ThrowsAnyAsync<Exception>(() =>
                service.AddDrugRecordByRegister(drugs, JObject.Parse("{\"registerId\":\"R10\"}"), () => cleared = true));
            Assert.Contains("处方已提交", ex.Message);
            Assert.False(cleared);
        }

        [Fact]
        public async Task PatientState_ARefusalShowsTheServersMessage_AnUnreachedChangeIsSentAgainLater()
        {
            server.Answer = (r, b) => "{\"status\":500,\"code\":500,\"message\":\"病人已结账\"}";
            var visit = new MzJiuZhenHuanZheInfo { HuanZheXingMing = "张三", HuanZheZhuangTai = MzJiuZhenHuanZheInfo.HuanZheStatus.结账 };
            var refused = SaveHttpRequest.Post(WebApiServices.MzKaiDan.修改病人就诊状态(),
                new PatientStatusHttpContent { YuanQuId = "H01", BingRenXinXi = visit, HuanZheZhuangTai = 1 });
            Assert.Equal(SaveHttpResult.Failed, refused.Result);
            Assert.Equal("病人已结账", refused.ErrMsg);

            // The server's address answers nothing (a page error): the change is kept and sent again before the next one.
            server.Answer = (r, b) => null;
            var lost = SaveHttpRequest.Post(WebApiServices.MzKaiDan.删除病人A(), new DelPatientHttpContent { YuanQuId = "H01", BingRenXinXi = visit });
            Assert.Equal(SaveHttpResult.Failed, lost.Result);
            server.Requests.Clear();
            server.Answer = (r, b) => DocServer.Ok("null");
            await Task.Delay(1100); // the client refuses the same call twice within a second
            RalriDorApi.Instance.DelayForwardData();
            Assert.Contains(server.Requests, r => r.Contains("/MzKaiDan/DeletePatient"));
        }
    }
}
