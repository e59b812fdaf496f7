using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DocView.Api.Tests;
using RenneZa.His.Common;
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
    }
}
