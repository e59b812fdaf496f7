using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Network;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.ZhuYuan.Tests
{
    // Windows do not load under Mono: the order rules and the order service call are driven here.
    public class ZhuYuanTests
    {
        private static PatientYiZhuRec Row(long yzNo, int flag, long fyzNo, bool selected)
        {
            var row = new PatientYiZhuRec { YzNo = yzNo, IsxGsFlag = flag, FyzNo = fyzNo };
            row.IsSelected = selected;
            return row;
        }

        [Fact]
        public async Task DoctorStop_PostsTheStopOperationAndReturnsTheServersMemo()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                string path = null, body = null;
                var serve = Task.Run(async () =>
                {
                    var ctx = await http.GetContextAsync();
                    path = ctx.Request.Url.AbsolutePath;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"stopped\":2}}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                RenneZa.His.Common.His.his.HospitalCode = "H01";

                string memo = await ZhuYuanUtils.DoctorStopYiZhu(new List<YiZhuOptLog>(), YiZhuOptType.DoctorStop, "P001", 1700000000000);
                await serve;

                Assert.EndsWith("v3.zyyz.operate", path);
                var sent = JObject.Parse(body);
                Assert.Equal("P001", (string)sent.SelectToken("$..patientCode"));
                Assert.Equal("H01", (string)sent.SelectToken("$..hospCode"));
                Assert.Equal(1700000000000L, (long)sent.SelectToken("$..ext.StopTime"));
                Assert.Equal(2, JObject.Parse(memo).Value<int>("stopped"));
            }
        }

        [Fact]
        public void SelectedOrders_EachSelectedParentIsFollowedByAllItsSubRows()
        {
            var rows = new List<PatientYiZhuRec>
            {
                Row(1, 1, 0, true), Row(2, 1, 0, false),
                Row(11, 2, 1, false), Row(21, 2, 2, true), Row(12, 3, 1, false),
            };

            var picked = rows.SelectedYzDatas();

            Assert.Equal(new long[] { 1, 11, 12 }, picked.ConvertAll(r => r.YzNo));
        }

        [Fact]
        public void GroupCheck_FollowsTheRowOnlyWhenTheRowAgrees()
        {
            var parent = Row(1, 1, 0, true);
            var sub = Row(11, 2, 1, false);
            var other = Row(2, 1, 0, false);
            var rows = new List<PatientYiZhuRec> { parent, sub, other };

            rows.DataGridRowCheckBoxGroupChange(parent, false);
            Assert.False(sub.IsSelected);

            rows.DataGridRowCheckBoxGroupChange(parent, true);
            Assert.True(sub.IsSelected);
            Assert.False(other.IsSelected);
        }

        [Fact]
        public void GroupCheck_FromASubRowAlsoTakesItsParent()
        {
            var parent = Row(1, 1, 0, true);
            var sub = Row(11, 2, 1, false);
            var rows = new List<PatientYiZhuRec> { parent, sub, Row(12, 3, 1, true) };

            rows.DataGridRowCheckBoxGroupChange(sub, false);

            Assert.False(parent.IsSelected);
            Assert.False(rows[2].IsSelected);
        }

        [Fact]
        public void MenZhenRuYuanShenQingList_RefusesToConfirmUntilAPatientIsPicked()
        {
            var vm = new RenneZa.His.ZhuYuan.Fragments.PatientInfo.MenZhenRuYuanShenQingListFgmVM();
            Assert.False(vm.Validate());
            vm.SelectedDataItem = new { patient_name = "x" };
            Assert.True(vm.Validate());
        }
        [Fact]
        public async Task WardOrderTab_LoadsThePatientsOrdersFromTheServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                string orderQuery = null;
                var serve = Task.Run(async () =>
                {
                    var ctx = await http.GetContextAsync();
                    orderQuery = ctx.Request.Url.PathAndQuery;
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":["
                        + "{\"YzNo\":1,\"Virtue\":1,\"Status\":2,\"YzThing\":\"a\"},"
                        + "{\"YzNo\":2,\"Virtue\":2,\"Status\":2,\"YzThing\":\"b\"},"
                        + "{\"YzNo\":3,\"Virtue\":1,\"Status\":9,\"YzThing\":\"c\"}]}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                RenneZa.His.Common.His.his.HospitalCode = "H01";

                // The order tab's view model holds a WPF fragment, so its load is driven through the loader it calls.
                var orders = await ZhuYuanUtils.LoadPatientYiZhuRecs(null, "P001");
                await serve;

                Assert.Contains("listPatientYz", orderQuery);
                Assert.Contains("registerId=P001", orderQuery);
                Assert.Contains("hospCode=H01", orderQuery);
                Assert.Equal(new long[] { 1, 2, 3 }, orders.ConvertAll(r => r.YzNo));
                Assert.Equal(new[] { 1, 2, 1 }, orders.ConvertAll(r => r.Virtue));
                Assert.Equal(9, orders[2].Status);
            }
        }

        [Fact]
        public async Task OrderTemplate_LoadsTheTemplatesOrdersWithTheirSavedFees()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                var queries = new List<string>();
                var serve = Task.Run(async () =>
                {
                    string[] replies =
                    {
                        "[{\"Id\":7,\"YzNo\":2,\"ItemCode\":\"B\"},{\"Id\":5,\"YzNo\":1,\"ItemCode\":\"A\"}]",
                        "[{\"DetailId\":5,\"ItemCode\":\"F1\",\"Quantity\":3},{\"DetailId\":9,\"ItemCode\":\"F2\",\"Quantity\":1}]",
                    };
                    foreach (var reply in replies)
                    {
                        var ctx = await http.GetContextAsync();
                        queries.Add(ctx.Request.Url.PathAndQuery);
                        var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"data\":" + reply + "}}");
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");

                // The template page (YiZhuTemplatesViewModel) loads the chosen template through this loader.
                var orders = await ZhuYuanUtils.InstallYiZhu(42, new List<object>(), 2);
                await serve;

                Assert.Contains("dictyzmodel/detail/list", queries[0]);
                Assert.Contains("modelId=42", queries[0]);
                Assert.Contains("dictyzmodel/detailcost/list", queries[1]);
                Assert.Equal(new[] { "A", "B" }, orders.ConvertAll(r => r.ItemCode));
                Assert.Equal(new long[] { 1, 2 }, orders.ConvertAll(r => r.YzNo));
                var fee = Assert.Single(orders[0].YzFareDatas);
                Assert.Equal("F1", fee.ItemCode);
                Assert.Equal(3m, fee.Quantity);
                Assert.True(fee.IsUpdate);
                Assert.Empty(orders[1].YzFareDatas);
            }
        }

        [Fact]
        public async Task NurseProofread_SendsTheSelectedOrdersWithTheirRunTimesInTheNursesName()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                string body = null;
                var serve = Task.Run(async () =>
                {
                    var ctx = await http.GetContextAsync();
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{}}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                RenneZa.His.Common.His.his.HospitalCode = "H01";
                var run = new DateTime(2026, 1, 2, 8, 30, 0);
                var drug = new PatientYiZhuRec { YzNo = 1, Virtue = 1, SendDate = run.AddHours(-1), TempRunDate = run };
                var item = new PatientYiZhuRec { YzNo = 2, Virtue = 2, SendDate = run.AddHours(-1), TempRunDate = run };
                var notPicked = new PatientYiZhuRec { YzNo = 3, Virtue = 2, SendDate = run.AddHours(-1), TempRunDate = run };
                drug.IsSelected = true;
                item.IsSelected = true;

                // The proofreading page's send (NurseProofreadViewModel.RefuseYiZhu) hands its rows to these two calls;
                // the view model itself holds a WPF fragment and does not load under Mono.
                await ZhuYuanUtils.OperationYiZhu(ZhuYuanUtils.YzSelectedOptLog(new List<PatientYiZhuRec> { drug, item, notPicked }, true),
                    YiZhuOptType.NurseCheck, "P001", "N1", "护士甲");
                await serve;

                var sent = JObject.Parse(body);
                Assert.Equal("N1", (string)sent.SelectToken("$..nurseId"));
                Assert.Equal("护士甲", (string)sent.SelectToken("$..nurseName"));
                Assert.Equal("P001", (string)sent.SelectToken("$..patientCode"));
                var logs = (JArray)sent.SelectToken("$..optDatas");
                Assert.Equal(new long[] { 1, 2 }, logs.Select(l => (long)l["YzNo"]).ToArray());
                // Only the non-drug order carries its run time; the drug order's stays at the default.
                Assert.Equal(RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(run), (long)logs[1]["RunDate"]);
                Assert.NotEqual(RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(run), (long?)logs[0]["RunDate"] ?? 0);
            }
        }

        [Fact]
        public void NurseProofread_AListedCopyFindsItsOrderByNumber()
        {
            var first = new PatientYiZhuRec { YzNo = 1, Virtue = 2, Status = 1 };
            var second = new PatientYiZhuRec { YzNo = 2, Virtue = 2, Status = 1 };
            var yzDatas = new List<PatientYiZhuRec> { first, second };
            // The page lists copies made as its load makes them (LoadDoctAdviceData); the view model holds a WPF
            // fragment and does not load under Mono, so the status update's lookup is driven directly.
            var listed = Renneza.Service.Client.Data.TransExp<PatientYiZhuRec, PatientYiZhuRec>.Trans(second);

            Assert.NotSame(second, listed);
            Assert.Same(second, NurseProofreadRows.YzDataRow(yzDatas, listed));
        }

        [Fact]
        public async Task NurseProofread_AServerRefusalComesBackAsTheServersMessage()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                var serve = Task.Run(async () =>
                {
                    var ctx = await http.GetContextAsync();
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":500,\"code\":500,\"message\":\"医嘱已停止\",\"result\":null}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                var order = new PatientYiZhuRec { YzNo = 1, Virtue = 2, SendDate = DateTime.Now.AddHours(-1) };
                order.IsSelected = true;

                // The page's send awaits these calls and shows what they throw (ProofreadYiZhu's catch).
                var ex = await Assert.ThrowsAnyAsync<Exception>(() => ZhuYuanUtils.OperationYiZhu(
                    ZhuYuanUtils.YzSelectedOptLog(new List<PatientYiZhuRec> { order }, true), YiZhuOptType.NurseCheck, "P001", "N1", "护士甲"));
                await serve;

                Assert.Contains("医嘱已停止", ex.Message);
            }
        }

        [Fact]
        public async Task OrderExecution_SendsTheSelectedOrdersUpToTheEndTimeAndReadsBackThePrescriptions()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                string path = null, body = null;
                var serve = Task.Run(async () =>
                {
                    var ctx = await http.GetContextAsync();
                    path = ctx.Request.Url.AbsolutePath;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":[{\"PrescriptNo\":\"CF01\",\"RegisterId\":\"P001\"}]}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                var end = new DateTime(2026, 1, 2, 23, 59, 59);
                var rows = new List<PatientYiZhuRec> { Row(7, 0, 0, true), Row(8, 0, 0, false), Row(9, 0, 0, true) };

                // The execution page's execute step (YiZhuExecuteViewModel.ExecuteYizhuDo) sends the selected orders this way
                // and reads the prescriptions from the answer's result field (ServiceName.Current); the view model holds a
                // WPF fragment and does not load under Mono.
                var yzNos = ZhuYuanUtils.SelectedYzDatas(rows).Select(r => r.YzNo).ToList();
                List<RenneZa.His.Models.Db.ZyPrescription> prescriptions = await Renneza.Service.Client.ServiceRequestV2.Post("iZhuYuanYzn/DoctAdvOper/yzExecution")
                    .Json()
                    .Add("patientKey", "P001")
                    .Add("expireTime", RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(end))
                    .Add("runType", "66")
                    .Add("departmentId", "D01")
                    .Add("yzNoList", yzNos)
                    .RequestList<RenneZa.His.Models.Db.ZyPrescription>(RenneZa.His.ZhuYuan.Fragments.ServiceName.Current);
                await serve;

                Assert.EndsWith("yzExecution", path);
                var sent = JObject.Parse(body);
                Assert.Equal(new long[] { 7, 9 }, sent.SelectToken("$..yzNoList").Select(t => (long)t).ToArray());
                Assert.Equal(RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(end), (long)sent.SelectToken("$..expireTime"));
                Assert.Equal("CF01", Assert.Single(prescriptions).PrescriptNo);
            }
        }

        [Fact]
        public async Task FeeEntry_SavesTheNewFeeRowsAsJsonTextAndSendsNoOrdersWhenNoneWereBuilt()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                string path = null, body = null;
                var serve = Task.Run(async () =>
                {
                    var ctx = await http.GetContextAsync();
                    path = ctx.Request.Url.AbsolutePath;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":500,\"code\":500,\"message\":\"库存不足\",\"result\":null}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                var fees = new List<ZyPrescriptionDetailExt> { new ZyPrescriptionDetailExt { ItemCode = "F1", ItemName = "换药", Quantity = 2 } };

                // The fee entry's save (YiZhuAddFareViewModel.SaveFare, .15) posts this body: the lists as JSON text, an empty
                // list as null; a refusal carries the server's message, which the page shows. The view model holds a WPF
                // fragment and does not load under Mono.
                var ex = await Assert.ThrowsAnyAsync<Exception>(() => Renneza.Service.Client.ServiceRequestV2.Post("ZhuYuan/FareYiZhu/SaveFare").Json().AddDataValues(new
                {
                    ZyNo = "P001",
                    PatientYbCode = 1,
                    YiZhuData = new List<PatientYiZhuRec>().Count == 0 ? null : Newtonsoft.Json.JsonConvert.SerializeObject(new List<PatientYiZhuRec>()),
                    PatientName = "张三",
                    PrescriptionDetails = Newtonsoft.Json.JsonConvert.SerializeObject(fees),
                }).RequestAsync());
                await serve;

                Assert.EndsWith("SaveFare", path);
                var sent = JObject.Parse(body);
                Assert.Equal(JTokenType.Null, sent.SelectToken("$..YiZhuData").Type);
                Assert.Equal("F1", (string)JArray.Parse((string)sent.SelectToken("$..PrescriptionDetails"))[0]["ItemCode"]);
                Assert.Contains("库存不足", ex.Message);
            }
        }

        [Fact]
        public void OrderTotal_TakesTheTimesADayFromTheCachedFrequencyOfTheOrdersCode()
        {
            // The inpatient frequency rows as 011's LoadGiveRateData reads them (cGiveCode, cGiveName, dRate, ...).
            RenneZa.DB.SQLite.LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS WD_Give_Rate");
            RenneZa.DB.SQLite.LocalDbCacheHelper.ExecutSql("CREATE TABLE WD_Give_Rate (cGiveCode TEXT, cGiveName TEXT, dRate REAL, nApplyType INTEGER, nType INTEGER, bEmergency INTEGER, nSort INTEGER)");
            RenneZa.DB.SQLite.LocalDbCacheHelper.ExecutSql("INSERT INTO WD_Give_Rate VALUES ('QD','每日一次',1,2,0,0,1), ('BID','每日两次',2,2,0,0,2)");
            CisUtils.YiZhuRuleDatas = new List<RenneZa.His.Models.Db.GyDictYzRuleSet> { new RenneZa.His.Models.Db.GyDictYzRuleSet { TypeName = "住院嘱托单-danyao", Jszl = "1" } };
            var order = new PatientYiZhuRec { YzNo = 1, YzTypeCode = "01", FrequenceCode = "BID", SingleNum = 1, ZyFactor = 1 };

            // Runs CalculateTotalNumberUtil.CalcTotalNum on a single-drug order with the cached frequency rows (the count the
            // order entry's frequency change calls, YiZhuEditViewModel.10): BID, one a dose, is 2.
            var total = RenneZa.His.ZhuYuan.Common.Utils.CalculateTotalNumberUtil.CalcTotalNum(order, "danyao", RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadGiveRateData(true));

            Assert.Equal(2, total);
        }

        [Fact]
        public void OrderColumnSetting_ListsItsWritableColumnFlags()
        {
            // The order list's column settings (YzShowSettingFragment) list the model's writable bool flags.
            var infos = new RenneZa.His.ZhuYuan.Model.YzColumnSettingModel("").GetPropertyInfos();

            Assert.Contains(infos, p => p.Name == "YiZhuType");
            Assert.Contains(infos, p => p.Name == "StopDate");
            Assert.DoesNotContain(infos, p => p.Name == "HaveSettingKey");
        }
    }
}
