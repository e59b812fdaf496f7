using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenneZa.Common.Model;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Fragments.ID;
using RenneZa.His.Common.Fragments.YuYue;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Network;
using Xunit;

namespace RenneZa.His.Common.Tests
{
    /// <summary>
    /// Jobs of the shared pages as their forms fill the view models: an infectious-disease report
    /// checked and saved, an appointment refused for later the same day.
    /// </summary>
    public class PageJobTests : IDisposable
    {
        private readonly LoopbackServer server = new LoopbackServer();

        public PageJobTests()
        {
            AppConfig.Config.ApiUrl = server.Url;
            NetUtils.SetApiUrl("");
            His.his.HospitalCode = "H01";
            His.his.SysParam = new Dictionary<string, object>();
        }

        public void Dispose() => server.Dispose();

        [Fact]
        public void InfectiousDiseaseReport_TellsWhatIsMissing_ThenSavesTheCompleteCard()
        {
            var vm = new EditInfectiousDiseaseFgmVM { Domain = new DiseaseDomain(), PatientInfo = new GyInfectiousDisease() };
            vm.Init();

            Assert.False(vm.Validate());
            Assert.Equal(new[] { "请选择病人" }, vm.Errors.ToArray());

            var card = vm.PatientInfo;
            card.Code = "P1"; card.Name = "张三"; card.IdNo = "110101199001011234"; card.Age = 34; card.AgeUnit = "岁";
            card.Location = 1; card.Province = "甲省"; card.Classify = "1"; card.DiagnosisNoseType = "2";
            card.BeginDate = card.DiagnosisNoseDate = card.RecDate = new DateTime(2024, 3, 5);
            card.A = "1"; card.Doctor = "李医生";
            server.Reply("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":1}");

            Assert.True(vm.Validate());
            Assert.Contains("张三", server.RequestBody);
            Assert.Contains("110101199001011234", server.RequestBody);
        }

        [Fact]
        public void InfectiousDiseaseReport_WhoseFirstSaveFailed_IsSentAsNewOnTheRetry()
        {
            var vm = new EditInfectiousDiseaseFgmVM { Domain = new DiseaseDomain(), PatientInfo = new GyInfectiousDisease() };
            vm.Init();
            var card = vm.PatientInfo;
            card.Code = "P1"; card.Name = "张三"; card.IdNo = "110101199001011234"; card.Age = 34; card.AgeUnit = "岁";
            card.Location = 1; card.Province = "甲省"; card.Classify = "1"; card.DiagnosisNoseType = "2";
            card.BeginDate = card.DiagnosisNoseDate = card.RecDate = new DateTime(2024, 3, 5);
            card.A = "1"; card.Doctor = "李医生";
            server.Reply("{\"status\":500,\"code\":500,\"message\":\"busy\"}");
            Assert.False(vm.Validate());

            server.Reply("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":1}");
            Assert.True(vm.Validate());
            Assert.Equal("POST", server.Method);
        }

        [Fact]
        public void Appointment_LaterToday_IsRefusedBeforeAnythingIsSent()
        {
            var vm = new YuYueAddFragmentVM { YuYueInfo = YuYueAddFragmentVM.NewYuYueInfo() };
            var info = vm.YuYueInfo;
            info.PatientName = "张三"; info.CardNo = "110101199001011234"; info.PatientSex = "男";
            info.Patientage = "34"; info.ContactNumber = "13800000000";
            info.ReservationDate = DateTime.Today.AddHours(23).AddMinutes(59);
            server.Path = null;

            Assert.False(vm.Validate());
            Assert.Equal(new[] { "预约时间必须大于当前时间" }, vm.Errors.ToArray());
            Assert.Null(server.Path);
        }

        [Fact]
        public void RefundDialog_WhosePayTypeRequestFails_ShowsTheError()
        {
            server.Reply("{\"status\":500,\"code\":500,\"message\":\"busy\"}");
            var vm = new RefundFgmVM();

            vm.InitData();

            Assert.True(SpinWait.SpinUntil(() => vm.Message != null, 5000));
        }
    }
}
