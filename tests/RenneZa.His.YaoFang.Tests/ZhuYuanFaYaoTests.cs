using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YaoFang.Fragments;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.YaoFang.Tests
{
    // The inpatient dispensing pages (per order and summarised) hand their prescription lines to the trace-code dialog's
    // binding list (their view models need windows and do not load under Mono). A drug the local drug cache does not
    // hold is looked up on the server (here a listener on loopback).
    public class ZhuYuanFaYaoTests : IDisposable
    {
        private readonly HttpListener http = new HttpListener();
        private string drugQuery;

        public ZhuYuanFaYaoTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            http.Prefixes.Add(url + "/");
            http.Start();
            Task.Run(async () =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await http.GetContextAsync(); } catch { return; }
                    drugQuery = ctx.Request.Url.PathAndQuery;
                    // The drug dictionary entry: tracing type 2 (large package code).
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"data\":{\"TracingCode\":2}}}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
            NetUtils.SetApiUrl("");
            Directory.CreateDirectory(Path.GetDirectoryName(LocalDbCacheHelper.DbFilePath()));
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.YaoPin_Info);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.YaoPin_Info + " (GY_DICT_DRUG_INFO_ID TEXT, TRACING_CODE TEXT, STATUS INTEGER)");
            LocalDbCacheHelper.ExecutSql("insert into " + HisLocalCacheUtil.YaoPin_Info + " values('OTHER', 'T9', 0)");
            HisLocalCacheUtil.ResetYaoPinDatas();
        }

        public void Dispose() => http.Close();

        private static ZyYaoFangPrescriptionDetail Line(string prescriptNo, long id, decimal quantity) => new ZyYaoFangPrescriptionDetail
        {
            PrescriptNo = prescriptNo, Id = id, PatientCode = "P1", ItemCode = "Y1", ItemName = "阿莫西林", Quantity = quantity, ProduceBatchNo = "B1"
        };

        [Fact]
        public void PerOrder_ALineOfAnotherPrescriptionIsRefused_SummarisedSkipsItAndBindsOneCodePerUnit()
        {
            var lines = new List<ZyYaoFangPrescriptionDetail> { Line("CF1", 11, 2), Line("CF2", 12, 1) };

            var refused = Assert.Throws<Exception>(() => YfSendDrugBindTracingModal.TracingBindingOrRepeat("P1", "张三", lines, null, false));
            Assert.Equal("配药单号需一致,不可跨单配药.", refused.Message);

            var units = YfSendDrugBindTracingModal.TracingBindingOrRepeat("P1", "张三", lines, null, true);

            Assert.Contains("tracing_code=Y1", drugQuery);
            Assert.Equal(2, units.Count);
            Assert.All(units, u =>
            {
                Assert.Equal("CF1", u.PrescriptNo);
                Assert.Equal(11L, u.ZyId);
                Assert.Equal(2, u.TracingType);
                Assert.Equal(1, u.Quantity);
                Assert.Equal("B1", u.ProduceBatchNo);
                Assert.Equal("张三", u.PatientName);
            });
            Assert.NotEqual(units[0].Id, units[1].Id);
        }

        [Fact]
        public void PerOrder_RebindingReusesTheDrugsScannedCodesInStateZero()
        {
            var lines = new List<ZyYaoFangPrescriptionDetail> { Line("CF1", 11, 2) };
            var scanned = new List<YfTracingCode>
            {
                new YfTracingCode { Id = 501, ItemCode = "Y1", TracingCode = "81000000000000000001", State = 0 },
                new YfTracingCode { Id = 502, ItemCode = "Y1", TracingCode = "81000000000000000002", State = 0 },
            };

            var units = YfSendDrugBindTracingModal.TracingBindingOrRepeat("P1", "张三", lines, scanned, false);

            Assert.Equal(2, units.Count);
            Assert.Equal(new long[] { 501, 502 }, units.Select(u => u.Id));
            Assert.Equal(new[] { "81000000000000000001", "81000000000000000002" }, units.Select(u => u.TracingCode));
            Assert.All(units, u => Assert.Equal(1, u.Update));
            Assert.All(scanned, c => Assert.True(c.IsUsed));
        }
    }
}
