using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Renneza.Service.Client.Network;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Models.Db;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>The front-page export page's workbook export and its calls to the API server on loopback.</summary>
    public class FrontPageExportTests
    {
        [Fact]
        public async Task TheDipExportWritesAWorkbookWithTheHeaderRowThenRunsTheFirstPage()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var pages = new List<string>();
            try
            {
                bool written = await ExcelUtil.CreateWorkBookAsync(file, 10000, (start, end, path) =>
                {
                    pages.Add($"{start}-{end}:{path}");
                    return Task.CompletedTask;
                }, new[] { "OUT_HOSP_ID_NOTE", "SETTLE_SERIES_NO", "姓名" });

                Assert.True(written);
                Assert.Equal(new[] { $"0-10000:{file}" }, pages);
                using (var stream = File.OpenRead(file))
                {
                    IRow header = new XSSFWorkbook(stream).GetSheetAt(0).GetRow(0);
                    Assert.Equal(3, header.LastCellNum);
                    Assert.Equal("OUT_HOSP_ID_NOTE", header.GetCell(0).StringCellValue);
                    Assert.Equal("姓名", header.GetCell(2).StringCellValue);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task TheBilledPatientsAreQueriedOnTheirRouteAndReadFromTheResult()
        {
            string path = null, body = null;
            await WithServer("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":[{\"Patient\":\"{\\\"PKey\\\":\\\"K1\\\",\\\"PatientNo\\\":\\\"B01\\\"}\",\"PatientCost\":\"1\"}]}",
                (p, b) => { path = p; body = b; },
                async () =>
                {
                    var result = await RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingList,
                        new Dictionary<string, object> { { "hospital_code", "H1" } }, "检索患者费用信息失败", true);
                    var rows = result.As<List<PatientBillingDetail>>();

                    Assert.Equal(RenneZaApi.patientBillingList, path);
                    Assert.Contains("H1", body);
                    Assert.Equal("1", Assert.Single(rows).PatientCost);
                    Assert.Equal("B01", Newtonsoft.Json.JsonConvert.DeserializeObject<PatientCaseSheetPrint>(rows[0].Patient).PatientNo);
                });
        }

        [Fact]
        public async Task AFailedQueryIsReportedWithTheCallersMessage()
        {
            await WithServer("{\"code\":500,\"message\":\"服务器错误\"}", (p, b) => { }, async () =>
            {
                var ex = await Assert.ThrowsAsync<Exception>(() => RenneZaCaller.CallApiWithTokenAsync(RenneZaApi.main, RenneZaApi.patientBillingList,
                    new Dictionary<string, object>(), "检索患者费用信息失败", true));
                Assert.StartsWith("检索患者费用信息失败", ex.Message);
            });
        }

        [Fact]
        public void OpeningAFrontPageLeavesTheStayAddressAsStored()
        {
            var model = new PatientCaseModel
            {
                Info = new PatientInfo { Name = "张三" },
                CaseInfo = new PatientCaseInfo { Address = "广州市天河区" },
                ZhuYuanInfo = new ZyRegisterInfo { Address = "深圳市南山区" },
            };
            var page = new HomePatientInfo();
            page.SetData(model);

            Assert.Equal("广州市天河区", page.Address);
            Assert.Equal("深圳市南山区", model.ZhuYuanInfo.Address);
        }

        [Fact]
        public void TheCostsOfACategoryAreSummedAgainOnEachReconciliation()
        {
            // The row's cost summary (what BuildN042Cost makes for each pass over a case's costs).
            Type summary = typeof(PatientBLHomeExportFgmVM).GetNestedType("CostSummary", BindingFlags.NonPublic);
            var row = new Dictionary<string, object>();
            void Sum()
            {
                object s = Activator.CreateInstance(summary, true);
                summary.GetField("detail").SetValue(s, row);
                foreach (decimal cost in new[] { 10m, 5m })
                    summary.GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, new object[] { new PatientCostRec { CostType = "2", Cost = cost } });
            }

            Sum();
            Assert.Equal(15m, row["key_47832"]);
            // The export sums the same row again after fetching the costs once more.
            Sum();
            Assert.Equal(15m, row["key_47832"]);
        }

        private static async Task WithServer(string answer, Action<string, string> seen, Func<Task> run)
        {
            var listener = new HttpListener();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            var served = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    seen(ctx.Request.Url.AbsolutePath, reader.ReadToEnd());
                var bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            });
            try
            {
                AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                await run();
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
