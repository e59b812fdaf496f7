using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.Lis.Udp;
using Renneza.Service.Client.Network;
using Xunit;
using HisApp = RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Tests
{
    // Admission, ward entry, settlement and deposits: the pages' handlers open dialogs, so their requests are driven
    // through the API calls the handlers make, each answered by a listener on loopback standing for the server.
    public class ZhuYuanJobTests
    {
        private class Seen { public string Method, Path, Body; }

        // Runs the call while a loopback listener answers each request with the next result, in order.
        private static async Task<List<Seen>> Serve(Func<Task> call, params string[] results)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var seen = new List<Seen>();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url + "/");
                http.Start();
                var serve = Task.Run(async () =>
                {
                    foreach (var result in results)
                    {
                        var ctx = await http.GetContextAsync();
                        using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                            seen.Add(new Seen { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.PathAndQuery, Body = reader.ReadToEnd() });
                        var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}");
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                });
                RenneZa.Common.Model.AppConfig.Config.ApiUrl = url;
                NetUtils.SetApiUrl("");
                HisApp.his.HospitalCode = "H01";
                await call();
                await serve;
            }
            return seen;
        }

        [Fact]
        public async Task Admission_RegistersThePatientThenEntersThemIntoTheWardBed()
        {
            string registerId = null;
            var seen = await Serve(async () =>
            {
                // The admission page's save (ZhuYuanDengJiFragmentVM.OnSaveDengJi) registers and reads the new ids back;
                // the ward page's entry (RuChuZhuanKeMgrFragmentVM.OnRuKeOk) then puts the patient on the chosen bed.
                var jRes = await ZyRegisterInfoApi.Register(new ZyRegisterInfoModel { Name = "张三", IdNo = "110101199001011234", IsZyhOnlyOnce = true });
                registerId = jRes.Value<string>("RegisterId");
                await ZyRegisterInfoApi.RuKe(new ZyRegisterInfoModel
                {
                    RegisterId = registerId, EnterDeptId = "12", EnterDeptName = "内科", IsZaiYuan = true, BedId = 5, RuYuanBedId = "5",
                });
            }, "{\"ZyRegisterInfo\":{\"RegisterId\":\"ZY0001\",\"ZhuYuanNo\":\"0001\"}}", "1");

            Assert.Equal("ZY0001", registerId);
            Assert.Equal("POST", seen[0].Method);
            Assert.EndsWith("ZyRegisterInfo/Register", seen[0].Path);
            Assert.Equal("张三", (string)JObject.Parse(seen[0].Body).SelectToken("$..Name"));
            Assert.Equal("PUT", seen[1].Method);
            Assert.EndsWith("ZyRegisterInfo/RuKe", seen[1].Path);
            var entry = JObject.Parse(seen[1].Body);
            Assert.Equal("ZY0001", (string)entry.SelectToken("$..RegisterId"));
            Assert.Equal("12", (string)entry.SelectToken("$..EnterDeptId"));
            Assert.Equal(5L, (long)entry.SelectToken("$..BedId"));
        }

        [Fact]
        public void OrderNotice_ReachesTheNurseStationsListenerAsTheMessageItCompares()
        {
            // The order pages notify the nurses through 015's LANBroadcast, whose first address wins; here it is
            // loopback, so the page's later calls (which name the LAN broadcast address) land on the listener below.
            int port;
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            LANBroadcast.New("127.0.0.1", port);
            var got = new TaskCompletionSource<string>();
            // The nurse station (WorkStationFragment.InitTimeOrBroadcast) listens with WorkstationMsg.
            var listener = new WorkstationMsg(HisApp.his.HospitalCode, port);
            listener.DataReceivedAction += e => got.TrySetResult(Encoding.UTF8.GetString(e.RecDates));
            listener.Start();
            try
            {
                HisApp.his.DepartmentId = "12";
                HisApp.his.DepartmentIdInt = 12;
                // As the doctor's stop sends it (StopDoctorAdviceViewModel, after the stop is saved).
                Assert.True(LANBroadcast.New("255.255.255.255", 9999).BroadcastMessage(SysConstant.BroadcastNurse, HisApp.his.DepartmentId, SysConstant.SplitText));

                Assert.True(got.Task.Wait(5000));
                // WorkStations_DataReceived reloads the nurse's notices only on this exact text.
                Assert.Equal(SysConstant.BroadcastNurse + SysConstant.SplitText + HisApp.his.DepartmentIdInt, got.Task.Result);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task Settlement_IsSentAndReturnsItsNumberThenItsUndoSendsThatNumber()
        {
            long settlementId = 0;
            var seen = await Serve(async () =>
            {
                // The self-pay settlement (ZiFeiJieSuanFgmVM) posts its F-fields and keeps the number it gets back;
                // the cost manager's undo (ZhuYuanCostMgrFragmentVM.RefundSettlement) sends that number back.
                settlementId = await PatientCostApi.Settlement(new Dictionary<string, object>
                {
                    ["FZONGJIN"] = 300m, ["FYUJIAOJIN"] = 500m, ["FTUIJIN"] = 200m, ["FPAY"] = 0, ["FJSID"] = "ZY0001", ["PayType"] = "1",
                });
                await PatientCostApi.UndoSettlement("H01", "ZY0001", settlementId, "1", "退结算", null);
            }, "9001", "null");

            Assert.Equal(9001L, settlementId);
            Assert.EndsWith("PatientCost/Settlement", seen[0].Path);
            // Settlement sends its keys camel-cased (026's AddDataValues(data, false, true)): "FTUIJIN" goes as "ftuijin".
            var sent = JObject.Parse(seen[0].Body);
            Assert.Equal(200m, (decimal)sent["ftuijin"]);
            Assert.Equal("ZY0001", (string)sent["fjsid"]);
            Assert.EndsWith("PatientCost/UndoSettlement", seen[1].Path);
            var undo = JObject.Parse(seen[1].Body);
            Assert.Equal(9001L, (long)undo.SelectToken("$..settlementId"));
            Assert.Equal("ZY0001", (string)undo.SelectToken("$..registerId"));
            Assert.Equal("退结算", (string)undo.SelectToken("$..remark"));
        }

        [Fact]
        public async Task Deposit_IsPaidThenReversedByTheRecordsId()
        {
            long revenueId = 0;
            var seen = await Serve(async () =>
            {
                // The deposit page's pay (YuJiaoJinMgrFragmentVM.OnJiaoFeiCommand) records the paid deposit with this
                // body; its refund (OnDeleteCommand) undoes the record by its id.
                revenueId = await ZyAdvancePaymentRecApi.Pay(new Dictionary<string, object>
                {
                    ["registerId"] = "ZY0001", ["deposit"] = 500m, ["payType"] = "1", ["remainMoney"] = 800m, ["status"] = 0, ["payOrderNo"] = "PO1",
                });
                await ZyAdvancePaymentRecApi.UndoPay(revenueId);
            }, "77", "null");

            Assert.Equal(77L, revenueId);
            Assert.EndsWith("ZyAdvancePayment/pay", seen[0].Path);
            var sent = JObject.Parse(seen[0].Body);
            Assert.Equal(500m, (decimal)sent.SelectToken("$..deposit"));
            Assert.Equal("PO1", (string)sent.SelectToken("$..payOrderNo"));
            Assert.Equal("/His/api/ZyAdvancePayment/undoPay?payId=77", seen[1].Path);
        }
    }
}
