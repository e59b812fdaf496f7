using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    // In the hosts collection: the plug-in types load one test at a time (Mono can fail a type load
    // that two threads start at once).
    [Collection("yb hosts")]
    public class GuiZhouPlugTests
    {
        private readonly Host api;

        public GuiZhouPlugTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public void TheFactoryServesTheGuizhouPlugUnderItsId()
        {
            IYBInterface plug = YBInterfaceFactory.Create(5206, null);
            Assert.IsType<GzOrgYbPlug>(plug);
            Assert.Equal(GzOrgYbPlug.ID, plug.Id());
            Assert.IsType<GzOrgYbPlug>(YBInterfaceFactory.CreateStatic(5206));
        }

        [Fact]
        public void TheYinhaiPlugIsServedUnderItsIdAndTellsTheAreaOfAnInsuredPlace()
        {
            // The plug reads the Yinhai request template of its install folder when its type loads;
            // a one-slot template stands for it here.
            string template = Environment.CurrentDirectory + @"\Plug\GuiZhou\WelriRen\YbFun\YinHayb_Jsr_入参格式.xml";
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(template));
            if (!System.IO.File.Exists(template)) System.IO.File.WriteAllText(template, "<input>{0}</input>");
            var plug = Assert.IsType<GzWelriRenYbPlug>(YBInterfaceFactory.Create(5202, null));
            Assert.Equal(5202, plug.Id());
            string centre = RenneZa.His.Common.His.his.YBCenterCode;
            try
            {
                RenneZa.His.Common.His.his.YBCenterCode = "440100";
                Assert.Equal(0, plug.GetAreaType(null));
                Assert.Equal(0, plug.GetAreaType("440199"));   // same city as the centre
                Assert.Equal(1, plug.GetAreaType("440300"));   // same province, other city
                Assert.Equal(2, plug.GetAreaType("520100"));   // other province
            }
            finally
            {
                RenneZa.His.Common.His.his.YBCenterCode = centre;
            }
        }

        [Fact]
        public void DictionaryLookupsReadTheCentreCodesAndRefuseAnUnknownDictionary()
        {
            // A known code reads its text; an unknown one comes back as given.
            Assert.Equal("医保待遇暂停", GzOrgYbPlug.GetFieldValueByKey("DUTY_CODE", "2"));
            Assert.Equal("X9", GzOrgYbPlug.GetFieldValueByKey("DUTY_CODE", "X9"));
            Assert.Equal("医保待遇享受中", GzOrgYbPlug.GetMapByField("DUTY_CODE")["1"]);
            var ex = Assert.Throws<Exception>(() => GzOrgYbPlug.GetMapByField("NO_SUCH_DICT"));
            Assert.Contains("NO_SUCH_DICT", ex.Message);
        }

        [Fact]
        public void AWeldaNexValueWhoseBase64HoldsAPlusReachesTheCentreUnchanged()
        {
            using (var centre = new Host())
            {
                // Parameters 1-5 of the hospital's 5201 record: user, password, centre, hospital code, service address.
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5201", IsRequestYb = true, YbParams1 = "u1", YbParams2 = "p1", YbParams3 = "520100", YbParams4 = "H01", YbParams5 = centre.Url },
                }));
                Func<string, string> b64 = s => Convert.ToBase64String(Encoding.Default.GetBytes(s));
                centre.Answer = r => JsonConvert.SerializeObject(new { akc190 = b64("ZY1") });
                var context = new YBContext();
                context.SetInput(InputProperty.ChosCode, "H01");
                var plug = new GzWeldaNexYbPlug();
                Assert.True(plug.Init(context));
                var card = new YBPatient { Id = "P1" };
                card["381"] = "C1";
                context.SetData(YBDataProperty.Patient, card);

                // The admission diagnosis 冠心病 encodes with a '+', which a query reads as a space unless escaped.
                Assert.Contains("+", b64("冠心病"));
                plug.ZhuYuanDengJi(new YBZhuYuanPatient { ZhuYuanNo = "Z1", OtherZhenDuanId = "冠心病" });

                var sent = centre.Requests.Last();
                Assert.EndsWith("/InHosReg", sent.Path);
                string value = sent.Query.Split('&').Single(p => p.StartsWith("Diseasename=")).Substring("Diseasename=".Length);
                Assert.Equal(b64("冠心病"), Uri.UnescapeDataString(value.Replace('+', ' ')));
            }
        }

        [Fact]
        public void TheYinhaiBaselineSettlementTrialSendsTheTotalCostAsTheFeeTotal()
        {
            string template = Environment.CurrentDirectory + @"\Plug\GuiZhou\WelriRen\YbFun\YinHayb_Jsr_入参格式.xml";
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(template));
            if (!System.IO.File.Exists(template)) System.IO.File.WriteAllText(template, "<input>{0}</input>");
            using (var centre = new Host())
            {
                // The trial goes through the Guizhou plug-in (5206), which signs in first.
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN3\\\"},\\\"stt_rslt_no\\\":\\\"R1\\\"}\"}";
                try
                {
                    var plug = (GzWelriRenYbPlug)YBInterfaceFactory.Create(5202, null);
                    var param = new YBQingSuanParam { QingSuanType = "11", TotalCost = 1234.56m, TotalNum = 3, BegnDate = DateTime.Today, EndDate = DateTime.Today, ClrApplyDate = DateTime.Now };
                    Assert.Equal("R1", plug.YBQingSuanBaseLine(param).ClrYbSerialNumber);

                    var sent = JObject.Parse(centre.Requests.Last().Body);
                    Assert.Equal(1234.56m, sent["input"]["data"]["medfee_sumamt"].Value<decimal>());
                }
                finally
                {
                    YBCommUtil.hospitalUseYB = null;
                }
            }
        }
    }
}
