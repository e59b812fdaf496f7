using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RenneZa.DB.SQLite;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using RenneZa.His.YaoFang.Fragments;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.YaoFang.Tests
{
    // A return of a traced drug, as the return pages run it: their rows from TracingBindingBack, the trace-code dialog's
    // model (its window does not load under Mono) given the pages' details, codes scanned into the scan box, then "保存".
    // The server is a listener on loopback; the drug cache is the local SQLite one.
    public class TuiYaoTests : IDisposable
    {
        private const string Prefix = "8690001";
        private readonly HttpListener http = new HttpListener();
        private readonly List<KeyValuePair<string, string>> posts = new List<KeyValuePair<string, string>>();

        public TuiYaoTests()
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
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (posts) posts.Add(new KeyValuePair<string, string>(ctx.Request.Url.AbsolutePath, body));
                    // Every call succeeds; the drug dictionary entry: trace type 2, identification prefix, 10 codes allowed, cost category 11 (no length or format rule).
                    var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"data\":{\"TracingCode\":2,\"IdentificationCode\":\"" + Prefix + "\",\"TracingCount\":10,\"CostCategoryId\":\"11\"}}}");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
            NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "440100";
            // No label printing after binding (it asks first, in a window).
            RenneZa.His.Common.His.his.SysParam = new Dictionary<string, object> { { HisSysParam.SYS_PA_100343.ToString(), "0" } };
            Directory.CreateDirectory(Path.GetDirectoryName(LocalDbCacheHelper.DbFilePath()));
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.Project_Unit);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.Project_Unit + " (R_ConversionID TEXT, UnitName TEXT)");
            LocalDbCacheHelper.ExecutSql("insert into " + HisLocalCacheUtil.Project_Unit + " values('1', '盒')");
            // The drug Y1 as the dialog's lists read it (the dictionary keys of the other lists differ from its code).
            LocalDbCacheHelper.ExecutSql("DROP TABLE IF EXISTS " + HisLocalCacheUtil.YaoPin_Info);
            LocalDbCacheHelper.ExecutSql("CREATE TABLE " + HisLocalCacheUtil.YaoPin_Info + " (ItemCode TEXT, YdbwId TEXT, SpecifID TEXT, IdentificationCode TEXT, GY_DICT_DRUG_INFO_ID TEXT, DIRUG_PACK_CODE TEXT, PH_NAT_HISTORY_CODE TEXT, MINIMUM_SELLING_PACK_CODE TEXT, GYPH_DRUG_INFO_ID TEXT, TRACING_CODE TEXT, STATUS INTEGER)");
            LocalDbCacheHelper.ExecutSql("insert into " + HisLocalCacheUtil.YaoPin_Info + " values('Y1', '1', 'S1', '" + Prefix + "', 'D1', 'P1', 'H1', 'M1', 'G1', 'T1', 0)");
            HisLocalCacheUtil.ResetYaoPinDatas();
        }

        public void Dispose() => http.Close();

        // The page's dialog start (InitDatas), a scan of two codes of the drug and one of no known drug, then "保存".
        private bool ScanAndSave(YfSendDrugBindTracingModal modal)
        {
            var closed = new TaskCompletionSource<bool>();
            modal.OnDialogCloseAction = ok => closed.TrySetResult(ok);
            modal.InitDatas();
            modal.TraceCodes = Prefix + "1234567890101\r\n" + Prefix + "1234567890102\r\n9999999123\r\n";
            Assert.Equal(Prefix + "1234567890101", modal.TracingDatas[0].TracingCode);
            Assert.Equal(Prefix + "1234567890102", modal.TracingDatas[1].TracingCode);
            Assert.Equal("9999999123", modal.ShowErrorCodes);
            modal.CommandSave.Execute(null);
            Assert.True(closed.Task.Wait(TimeSpan.FromSeconds(20)), "the dialog did not close: " + modal.Message);
            return closed.Task.Result;
        }

        private string Posted(string path)
        {
            lock (posts) return posts.Find(p => p.Key.EndsWith(path)).Value;
        }

        [Fact]
        public void OutpatientReturn_ScannedCodesAreBoundAndTheReturnIsPostedWithItsDetails()
        {
            var details = new List<MzYaoFangPrescriptionDetail>
            {
                new MzYaoFangPrescriptionDetail { Id = 11, SettlementCode = "CF1", ItemCode = "Y1", ItemName = "阿莫西林", Quantity = 2, BackCount = 2 }
            };
            var modal = new YfSendDrugBindTracingModal
            {
                TracingDatas = YfSendDrugBindTracingModal.TracingBindingBack("R1", "张三", details),
                MzZyType = 1,
                MzBackDetails = details,
            };

            Assert.True(ScanAndSave(modal));

            string bound = Posted("/Fy/Drug/BindSend/v2/OutBindTracingCode");
            Assert.Contains(Prefix + "1234567890101", bound);
            Assert.Contains(Prefix + "1234567890102", bound);
            string back = Posted("MzClinicService/MZBackDrug");
            Assert.Contains("\"details\"", back);
            Assert.Contains("\"settlementCode\":\"CF1\"", back);
        }

        [Fact]
        public void WardReturn_ScannedCodesAreBoundAndTheReturnIsPostedWithItsEntries()
        {
            var details = new List<ZyYaoFangPrescriptionDetail>
            {
                new ZyYaoFangPrescriptionDetail { Id = 21, PrescriptNo = "CF2", PatientCode = "P2", ItemCode = "Y1", ItemName = "阿莫西林", Quantity = 2, BackCount = 2 }
            };
            // The entries the ward page posts (one per returned line).
            dynamic entry = new ExpandoObject();
            entry.PrecriptionDetailId = 21L;
            entry.Quantity = 2;
            var modal = new YfSendDrugBindTracingModal
            {
                TracingDatas = YfSendDrugBindTracingModal.TracingBindingBack("P2", "李四", details),
                MzZyType = 2,
                ZyBackDetails = new List<object> { entry },
            };

            Assert.True(ScanAndSave(modal));

            Assert.Contains(Prefix + "1234567890102", Posted("/Fy/Drug/BindSend/v2/InBindTracingCode"));
            Assert.Contains("\"Entity\":[{\"PrecriptionDetailId\":21,\"Quantity\":2}]", Posted("InpatientYf/ZyYao/UserBack"));
        }
    }
}
