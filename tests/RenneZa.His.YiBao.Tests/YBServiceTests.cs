using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    // The service's paths that need no plug-in.
    [Collection("yb hosts")]
    public class YBServiceTests
    {
        private const string HospitalList = "yb-hospital-use-rec/list";
        private readonly Host api;

        public YBServiceTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public void AnIdNoPlugInServesIsRefused()
        {
            var ex = Assert.Throws<ArgumentException>(() => YBService.New(9999));
            Assert.Contains("9999", ex.Message);
            Assert.Null(YBService.NewStatic(9999));
            Assert.Throws<ArgumentException>(() => YBService.ShowPropertiesString(9999, new List<object>()));
        }

        [Fact]
        public void ACommandNoPlugInServesEndsInAFailedCallback()
        {
            var told = new List<YBCallbackObject>();
            var ended = new System.Threading.ManualResetEventSlim();
            YBService.InputCommand(new YBCommandParameter
            {
                YBId = 9999,
                Option = YBCommand.就诊信息查询,
                Callback = o => { lock (told) told.Add(o); if (o.Event == YBCallbackEvent.EndCommand) ended.Set(); },
            });
            Assert.True(ended.Wait(5000));
            var failed = told.Single(o => !o.IsOk);
            Assert.Contains("9999", failed.Exception.Message);
        }

        [Fact]
        public void MenuOffersSelfPayPatientsEveryInsuranceTypeAndInsuredOnesOnlyWhatTheirPlugInServes()
        {
            // The hospital's insurance list: 21 is insured, 31 is listed without insurance.
            api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[] { new { YlType = "21", IsRequestYb = true }, new { YlType = "31" } }));
            YBCommUtil.hospitalUseYB = null;
            YBService.YBTypeMap = new Dictionary<int, string> { [21] = "21:职工医保", [5201] = "5201:贵州医保" };
            int asked = api.To(HospitalList).Count;
            Action<YBCallbackObject> callback = o => { };

            // 0 is self-pay without asking the server: one submenu per insurance type, each
            // offering 自费转医保 into that type, then a separator.
            var menu = YBService.CreateMenu(0, "patient", callback, null);
            Assert.Equal(asked, api.To(HospitalList).Count);
            Assert.Equal(new[] { "21:职工医保", "5201:贵州医保" }, menu.Take(2).Select(m => m.Header));
            var command = (YBCommandParameter)menu[1].Children.Single().CommandParameter;
            Assert.Equal(5201, command.YBId);
            Assert.Equal(YBCommand.自费转医保, command.Option);
            Assert.Equal("patient", command.Data);
            Assert.Same(callback, command.Callback);
            Assert.True(menu.Last().IsSeparator);
            Assert.Equal(3, menu.Count);

            // 31 is listed but not insured, so it counts as self-pay too; 21 is insured and no
            // plug-in serves it, so it gets no menu. The list is fetched once for the hospital.
            Assert.Equal(3, YBService.CreateMenu(31, null, callback, null).Count);
            Assert.Empty(YBService.CreateMenu(21, null, callback, null));
            Assert.Equal(asked + 1, api.To(HospitalList).Count);
            Assert.Contains("hospitalCode=H01", api.To(HospitalList).Last().Query);
            Assert.Null(YBCommUtil.GetYbParam(31));
        }
    }
}
