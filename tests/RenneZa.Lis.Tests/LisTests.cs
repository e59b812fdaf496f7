using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Model;
using RenneZa.Lis.Api;
using RenneZa.Lis.Business.ViewModel;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Net;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.Lis.Tests
{
    // One class: the jobs share the server line and the session (His.his). The request pages'
    // view models hold Fragment fields (WPF), which Mono cannot load, so the jobs are driven
    // through the models, utilities and DAOs those pages call.
    public class LisTests : IDisposable
    {
        private readonly LoopbackServer server = new LoopbackServer();

        public LisTests()
        {
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            RenneZa.His.Common.His.his.HospitalCode = "H01";
            RenneZa.His.Common.His.his.DepartmentId = "D01";
        }

        public void Dispose() => server.Dispose();

        private static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) await Task.Delay(50);
        }

        [Fact]
        public async Task Request_NewPatientPassesTheFormCheck_IsCreatedOnlyWithGroups_KeepsTheSavedIds_ThenReceivedAuditedAndReported()
        {
            server.Handler = (path, query, body) =>
                path.EndsWith("/SaveApplyData") ? LoopbackServer.Ok("{\"applyBill\":{\"Id\":\"A1\",\"State\":2},\"patientInfo\":{\"Id\":\"P1\"},\"groups\":[]}")
                : query.Contains("applyId=A1&state=") ? LoopbackServer.Ok(query.Substring(query.Length - 1))
                : LoopbackServer.Ok("null");
            var bill = new ApplyBillModel { IsAddApply = true, Patient = new PatientInfo { PatientName = "张三", Sex = 1 } };
            bill.ApplyInfo = new ApplyBill { Age = 30, ApplyDept = "D02", ApplyDoctor = "U1", HospitalEquipId = "E1" };
            bill.ApplyInfo.AgeUnit = "1";
            // The form's check (before the save) takes the patient source from the bill, as the save does.
            Assert.True(bill.Valid());

            Assert.Null(await bill.SaveApplyInfo(false));
            Assert.Empty(server.Requests);

            bill.ApplyGroupDatas = new ObservableCollection<AppplyGroup> { new AppplyGroup { Id = "G1", CombinationName = "血常规" } };
            var saved = await bill.SaveApplyInfo(false);
            Assert.Equal("A1", saved.ApplyInfo.Id);
            // The projects are saved against the ids the save gave the bill and the patient.
            Assert.Equal("A1", bill.ApplyInfo.Id);
            Assert.Equal("P1", bill.Patient.Id);
            Assert.Equal(2, bill.ApplyInfo.State);
            Assert.Contains("\"ExamineDept\":\"D01\"", server.Requests.Single());
            Assert.StartsWith("POST /RenneZaLis/LisApiUtils/SaveApplyData", server.Requests.Single());

            foreach (var state in new[] { 3, 5, 6 })
            {
                bill.ApplyInfo.State = await LisApiUtils.ChangeApplyState(saved.ApplyInfo.Id, state);
                Assert.Equal(state, bill.ApplyInfo.State);
            }
            Assert.Equal(4, server.Requests.Count);
        }

        [Fact]
        public async Task ResultEntry_CommitSendsEveryChannelValueAsJson_AndListsTheReply()
        {
            server.Handler = (path, query, body) => body.Contains("channelModel") ? LoopbackServer.Ok("{\"list\":[{\"ChannelName\":\"WBC\",\"ResultValue\":\"5.1\"}]}")
                : path.EndsWith("/GroupDatas") ? LoopbackServer.Ok("{\"datas\":[]}") : LoopbackServer.Ok("[]");
            var model = new ApplyProjectModel { ApplyId = "A100" };
            model.InitDatas();
            await Until(() => model.CommandCommit != null);
            model.ApplyTordaVioatas = new ObservableCollection<ApplyProject> {
                new ApplyProject { ChannelName = "WBC", ResultValue = "5.1", IsValueChanged = true }, new ApplyProject { ChannelName = "RBC", ResultValue = "4.2" } };
            model.CommandCommit.Execute(null);
            await Until(() => model.ApplyTordaVioatas.Count == 1);

            var save = server.Requests.Last();
            Assert.StartsWith("POST ", save);
            Assert.Contains("\"applyId\":\"A100\"", save);
            Assert.Contains("{\"ChannelCode\":\"WBC\",\"ChannelValue\":\"5.1\"", save);
            Assert.Contains("{\"ChannelCode\":\"RBC\",\"ChannelValue\":\"4.2\"", save);
            Assert.Equal("5.1", model.ApplyTordaVioatas.Single().ResultValue);
        }

        [Fact]
        public async Task LisClient_FailedReplyIsHandedBack_AndRemoteInterfacesThrowIt()
        {
            server.Handler = (path, query, body) => path.EndsWith("/MachineNumberExists") ? LoopbackServer.Ok("null", -1)
                : path.EndsWith("/ReportPrinted") ? LoopbackServer.Ok("true")
                : LoopbackServer.Ok("null", 500);

            Assert.False(await LisApiUtils.MachineNumberExists("20240101", "12"));
            Assert.Contains("{\"applyDate\":\"20240101\",\"no\":\"12\"}", server.Requests[0]);

            var api = LisApi.GetClient<IHospitalApplyApi>();
            Assert.True(await api.ReportPrinted("S9"));
            Assert.StartsWith("POST /RenneZaLis/HospitalApplyApi/ReportPrinted", server.Requests[1]);
            Assert.Contains("\"applySerial\":\"S9\"", server.Requests[1]);
            await Assert.ThrowsAsync<RenneZa.Common.Network.ServerException>(() => api.FindApplyBill("S9"));
        }

        [Fact]
        public async Task HisOrderLookup_CrmBarcodesGoOnlyToTheCrm()
        {
            server.Handler = (path, query, body) => LoopbackServer.Ok("[{\"apply_id\":\"" + (path.Contains("CRM") ? "T9" : "B7") + "\"}]");
            var saved = LisConstant.CRM_PATIENT_INFO;
            LisConstant.CRMRequestUrl = server.Url;
            LisConstant.CRM_PATIENT_INFO = "CRM/PatientInfo";
            try
            {
                var his = await LisApiUtils.HisApplyInfoDatas("B7", "", "", "");
                Assert.Equal(2, server.Requests.Count);
                server.Requests.Clear();
                var crm = await LisApiUtils.HisApplyInfoDatas("T9", "", "", "");
                Assert.Single(server.Requests);
                Assert.Contains("\"applyCode\":\"9\"", server.Requests[0]);
                Assert.Equal("T9", crm.Last().ApplyCode);
            }
            finally
            {
                LisConstant.CRMRequestUrl = "";
                LisConstant.CRM_PATIENT_INFO = saved;
            }
        }

        [Fact]
        public void QcChart_MarksAnOutOfControlDayRedAndAnInControlDayGreen()
        {
            var project = new QcSampleProject { TargetValue = "10", StandardDeviation = "1", Ccv = "10" };
            var file = LisImageUtils.QualityControlImage(new QcSampleInfo { QualityControlName = "QC", Batch = "1" }, project, "2024年01月", "E1",
                new[] { 10.0, 13.5 }, new[] { false, true }, 400, 300);
            using (var bmp = new Bitmap(file))
            {
                // 3 days across 300 px: day 1 at x=130, day 2 at x=230; 1 SD is 50 px from y=260.
                var inControl = bmp.GetPixel(130, 260);
                var outOfControl = bmp.GetPixel(233, 85);
                Assert.True(inControl.G > 100 && inControl.R < 50, inControl.ToString());
                Assert.True(outOfControl.R > 200 && outOfControl.G < 50, outOfControl.ToString());
            }
            File.Delete(file);
        }

        [Fact]
        public async Task PatientChecks_AreListedByKindForThePatient_AndExamResultsComeAsSent()
        {
            server.Handler = (path, query, body) => LoopbackServer.Ok(path.EndsWith("listPatientCheck")
                ? "[{\"CHECK_TYPE\":\"Lab\",\"ITEM_NAME\":\"血常规\"}]" : "{\"ReportResult\":\"未见异常\"}");
            var checks = await RenneZa.Emr.Main.Dao.LisPacsRisDao.ListPatientCheck("P1", RenneZa.His.Common.SysConstant.ZY, RenneZa.Lis.ApplyType.Jy);
            Assert.Equal("GET /wudiapp/api/yiji/lispacsris/listPatientCheck patientCode=P1&applySource=2&applyKind=0&hospitalCode=H01 ", server.Requests[0]);
            Assert.Equal("血常规", (string)((dynamic)checks.Single()).ITEM_NAME);

            dynamic result = await RenneZa.Emr.Main.Dao.LisPacsRisDao.ListAppJCResult("J1");
            Assert.Equal("未见异常", (string)result.ReportResult);
        }

        [Fact]
        public void BarcodeRuleAndSysParam_FailedCheckShowsItsMessage()
        {
            // The code-rule and system-parameter dialogs alert ErrorMessage when Validate fails.
            var rule = new EquipMachineNumber { MachineLength = 8, MachineMin = "1001", MachineNumber = "1002" };
            Assert.False(rule.Validate());
            Assert.Equal("请设置初始条码！", rule.ErrorMessage);

            var param = new DictSysParam { Code = "C1" };
            Assert.False(param.Validate());
            Assert.Equal("参数名称不能为空！", param.ErrorMessage);
        }
    }
}
