using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The card dialogs' view models (their windows are WPF and don't open under Mono) with the
    /// plug-ins' dictionaries, and the typed-number query and the LiaoNing sign-in against a
    /// listener on loopback standing for the insurance centre.
    /// </summary>
    [Collection("yb hosts")]
    public class CardDialogTests
    {
        private const string HospitalList = "yb-hospital-use-rec/list";
        private readonly Host api;

        public CardDialogTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public void EachCardDialogOpensOnItsListsWithItsDefaultsAmongThem()
        {
            var gz = new GzOrgReadCardFgmVM();
            gz.Init(true);
            Assert.Null(gz.Message);
            Assert.Equal("门诊挂号", gz.MED_TYPE_Map[gz.MED_TYPE]);
            Assert.Equal("医保电子凭证", gz.MDTRT_CERT_TYPE_MAP[gz.MDTRT_CERT_TYPE]);
            Assert.Equal("居民身份证（户口簿）", gz.PSN_CERT_TYPE_MAP["01"]);
            Assert.Contains(gz.OPT_TYPE, gz.OPT_TYPE_Map.Keys);
            Assert.NotEmpty(gz.BIZ_APPY_TYPE_Map);

            var hlj = new RaldaVioReadCardFgmVM();
            hlj.Init(true);
            Assert.Null(hlj.Message);
            Assert.Equal("普通门诊", hlj.MED_TYPE_Map[hlj.MED_TYPE]);
            Assert.Equal("社会保障卡", hlj.MDTRT_CERT_TYPE_MAP[hlj.MDTRT_CERT_TYPE]);
            Assert.Contains(hlj.OPT_TYPE, hlj.OPT_TYPE_Map.Keys);

            var ln = new HuaXinReadCardFgmVM();
            ln.Init();
            Assert.Null(ln.Message);
            Assert.Equal("门诊", ln.MED_TYPE_Map[ln.MED_TYPE]);
            Assert.Equal("居民身份证", ln.MDTRT_CERT_TYPE_MAP[ln.MDTRT_CERT_TYPE]);
            Assert.Contains(ln.OPT_TYPE, ln.OPT_TYPE_Map.Keys);

            // LiaoNing's outside-hospital filing form takes its lists from the same dictionary.
            var filing = new EditHuaXinYWSHBeiAnFgmVM();
            Assert.Equal("汉族", filing.NationalityOptions["01"]);
            Assert.Equal("男", filing.GenderOptions["1"]);
            Assert.Equal("职工基本医疗保险", filing.insutype["310"]);
            Assert.Contains("01", filing.psn_cert_type.Keys);
            Assert.NotEmpty(filing.dcla_souc);
            Assert.NotEmpty(filing.hosp_lv);
        }

        [Fact]
        public void ATypedIdNumberReachesTheHeiLongJiangCentreAndGivesItsPatientBack()
        {
            using (var centre = new Host())
            {
                api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "2306", IsRequestYb = true, YbParams1 = centre.Url + "/fsi", YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "230100;230200", YbParams8 = "" },
                }));
                YBCommUtil.hospitalUseYB = null;
                var plug = new RaldaVioYbPlug();
                Assert.True(plug.Init(new YBContext()));

                // The first call names the person behind the typed number, the second gives them.
                centre.Answer = r => JObject.Parse(r.Body)["input"]["data"]["mdtrtCertNo"] == null
                    ? Reply(new { baseinfo = new { mdtrtCertType = "02", mdtrtCertNo = "110101199003074514", psnCertType = "01", certno = "110101199003074514", psnName = "张三", insuinfo = new[] { new { admdvs = "230100" } } } })
                    : Reply(new
                    {
                        baseinfo = new { psn_no = "P01", psnCertType = "01", certno = "110101199003074514", psnName = "张三", sex = "1", naty = "01", brdy = "1990-03-07", age = "36" },
                        insuinfo = new[] { new { insutype = "310", admdvs = "230100", balc = "12.5", psn_insu_stas = "1", hospLv = "05" } },
                        idetinfo = new object[0],
                    });

                var vm = new RaldaVioReadCardFgmVM();
                vm.Init(true);
                vm.OnQueryPatients = Handler<RaldaVioReadCardFgmVM>(plug, "LoadPatientData");
                // An ID-card query asks for no data confirmation code (only the card, 03, does).
                vm.MDTRT_CERT_NO = "110101199003074514";
                vm.QueryCommand.Execute(null);

                Assert.Equal("02", vm.MDTRT_CERT_TYPE);
                var sent = centre.Requests.Select(r => JObject.Parse(r.Body)).ToList();
                Assert.Equal(new[] { "cardInfoRead", "cardInfoRead" }, sent.Select(s => s["infno"].ToString()));
                Assert.Equal("110101199003074514", sent[0]["input"]["data"]["certno"].ToString());
                Assert.Equal("02", sent[1]["input"]["data"]["mdtrtCertType"].ToString());
                // The first insured record is picked, and with it the patient the dialog hands back.
                Assert.Equal("P01", vm.SelectedPatient.Id);
                Assert.Equal("张三", vm.SelectedPatient.Name);
                Assert.Equal("310", vm.SelectedPatient.InsureType);
                Assert.Equal("230100", vm.SelectedPatient.CenterCode);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheHeiLongJiangPatientKeepsTheCentresCodesForSexIdTypeAndEthnicGroup()
        {
            using (var centre = new Host())
            {
                api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "2306", IsRequestYb = true, YbParams1 = centre.Url + "/fsi", YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "230100;230200", YbParams8 = "" },
                }));
                YBCommUtil.hospitalUseYB = null;
                var plug = new RaldaVioYbPlug();
                Assert.True(plug.Init(new YBContext()));

                // The e-certificate (52) asks the centre once.
                centre.Answer = r => Reply(new
                {
                    baseinfo = new { psn_no = "P02", psnCertType = "01", certno = "110101199003074514", psnName = "李四", sex = "2", naty = "01", brdy = "1990-03-07", age = "36" },
                    insuinfo = new[] { new { insutype = "310", admdvs = "230100", balc = "0", psn_insu_stas = "1", hospLv = "05" } },
                    idetinfo = new object[0],
                });
                var vm = new RaldaVioReadCardFgmVM();
                vm.Init(true);
                vm.MDTRT_CERT_TYPE = "52";
                vm.InsuOrg = "230100";
                Handler<RaldaVioReadCardFgmVM>(plug, "LoadPatientData")(vm);

                var patient = vm.Patients.Single();
                Assert.Equal("2", patient.Sex);
                Assert.Equal("01", patient.IDType);
                Assert.Equal("01", patient.EthnicGroupCode);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void ATypedIdNumberPassesTheLiaoNingDialogsChecksToItsQuery()
        {
            var vm = new HuaXinReadCardFgmVM();
            vm.Init();
            HuaXinReadCardFgmVM asked = null;
            vm.OnQueryPatients = q => asked = q;
            // An ID-card query asks for no card identification code (only the card, 03, does).
            vm.MDTRT_CERT_NO = "110101199003074514";
            vm.QueryCommand.Execute(null);

            Assert.Null(vm.Message);
            Assert.Same(vm, asked);
        }

        [Fact]
        public void TheHeiLongJiang5303QueryListsTheRowsOfTheCentresData()
        {
            using (var centre = new Host())
            {
                api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "2306", IsRequestYb = true, YbParams1 = centre.Url + "/fsi", YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "230100;230200", YbParams8 = "" },
                }));
                YBCommUtil.hospitalUseYB = null;
                var plug = new RaldaVioYbPlug();
                Assert.True(plug.Init(new YBContext()));

                centre.Answer = r => Reply(new { data = new[] { new { psn_no = "P01", fixmedins_name = "定点医院" } } });
                var vm = new RaldaVioReadCardFgmVM();
                vm.Init(true);
                vm.BASEINFO = JObject.FromObject(new { PSN_NO = "P01" });
                vm.SelectedPatient = new YBPatient { CenterCode = "230100" };
                vm.BEGNTIME_5303 = new DateTime(2024, 1, 1);
                vm.ENDTIME_5303 = new DateTime(2024, 1, 31);
                Handler<RaldaVioReadCardFgmVM>(plug, "LoadPeriodData")(vm);

                Assert.Equal("5303", JObject.Parse(centre.Requests.Last().Body)["infno"].ToString());
                Assert.Equal("P01", (string)((dynamic)vm.DATA5303.Single()).psn_no);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheHeiLongJiangCardReadEndsInNoCard()
        {
            // The reader's assembly is loaded from the program's folder as BaseDirectory + name;
            // the test host gives that folder without its closing separator (a program's own
            // domain has it), so it is added here, through Mono's domain setup.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            string home = setup.ApplicationBase;
            setup.ApplicationBase = home.TrimEnd('/') + "/";
            try
            {
                var vm = new RaldaVioReadCardFgmVM();
                vm.Init(true);
                vm.MDTRT_CERT_TYPE = "03";
                vm.CARD_PWD = "D1";
                vm.ReadCardCommand.Execute(null);
                Assert.StartsWith("查询参保信息失败:-1,未检测到社保卡", vm.Message);
            }
            finally
            {
                setup.ApplicationBase = home;
            }
        }

        [Fact]
        public void TheGuizhouDialogsReadAsksTheECertificateServiceAndACardReadEndsInNoCard()
        {
            using (var ec = new Host())
            {
                string before = GzOrgReadEc.REQUEST_URL;
                GzOrgReadEc.REQUEST_URL = ec.Url + "/TRANS/";
                try
                {
                    ec.Answer = r => JsonConvert.SerializeObject(new
                    {
                        code = "200",
                        data = new { ecToken = "EC9", userName = "李四", idNo = "110101199003074514", idType = "01", ecQrCode = "QR9", insuOrg = "520100" },
                    });
                    GzOrgReadCardFgmVM asked = null;
                    // A dialog as it opens, read once (a command runs at most once in 500 ms).
                    Func<string, GzOrgReadCardFgmVM> read = certType =>
                    {
                        var m = new GzOrgReadCardFgmVM();
                        m.Init(true);
                        m.OnQueryPatients = q => asked = q;
                        if (certType != null) m.MDTRT_CERT_TYPE = certType;
                        m.ReadCardCommand.Execute(null);
                        return m;
                    };

                    // The dialog opens on the e-certificate; reading asks the service (2.2) and
                    // queries the person it names.
                    var vm = read(null);
                    Assert.Same(vm, asked);
                    Assert.Equal("2.2", JObject.Parse(ec.Requests.Single().Body)["funcId"].ToString());
                    Assert.Equal("EC9", vm.MDTRT_CERT_NO);
                    Assert.Equal("李四", vm.PSN_NAME);
                    Assert.Equal("520100", vm.InsuOrg);

                    // A refused code comes back as its message.
                    ec.Answer = r => "{\"code\":\"54114\"}";
                    Assert.Contains("电子凭证码已被使用", read(null).Message);

                    // With the social-security card chosen, the reader answers that no card is
                    // present, and the dialog says so.
                    Assert.Contains("未检测到社保卡", read("03").Message);

                    // An unreachable service: the library's failure answer is what the dialog shows.
                    using (var gone = new Host()) GzOrgReadEc.REQUEST_URL = gone.Url + "/TRANS/";
                    Assert.Contains("读卡失败，原因：未知错误", read(null).Message);
                }
                finally
                {
                    GzOrgReadEc.REQUEST_URL = before;
                }
            }
        }

        [Fact]
        public void TheGuizhouDialogsMonthlyTotalsKeepTheChronicRowsInOrder()
        {
            using (var centre = new Host())
            {
                api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN6\\\"}}\"}";
                var plug = new GzOrgYbPlug();
                Assert.True(plug.Init(new YBContext()));

                var output = JsonConvert.SerializeObject(new
                {
                    data = new[]
                    {
                        new { ID_REL = "2", MED_TYPE = "21", insutype = "310", EXT = "E1", CUM = "30" },
                        new { ID_REL = "0", MED_TYPE = "11", insutype = "310", EXT = "E1", CUM = "99" },
                        new { ID_REL = "1", MED_TYPE = "21", insutype = "310", EXT = "E1", CUM = "10" },
                    }
                });
                centre.Answer = r => JsonConvert.SerializeObject(new { respinfo = "000", transcode = "0000", msgid = "m2", sign_string = "", output });
                var vm = new GzOrgReadCardFgmVM();
                vm.Init(true);   // the month to query is this one
                vm.BASEINFO = JObject.FromObject(new { psn_no = "P01" });
                vm.SelectedPatient = new YBPatient { CenterCode = "520100" };
                vm.OnQueryLeiJi = Handler<GzOrgReadCardFgmVM>(plug, "LoadCumulativeInfo");
                vm.LeiJiSearchCommand.Execute(null);

                Assert.Null(vm.Message);
                Assert.Equal("P01", JObject.Parse(centre.Requests.Last().Body)["input"]["data"]["psn_no"].ToString());
                // With a month, only the chronic-disease rows (21) are shown, in ID_REL order.
                Assert.Equal(new[] { "10", "30" }, vm.CUMINFO.Select(d => (string)((dynamic)d).CUM));
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheLiaoNingPlugSignsInThroughTheCentreLibraryAndARefusalFailsInit()
        {
            using (var centre = new Host())
            {
                api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "2106", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "210100", YbParams8 = "", YbParams9 = "" },
                }));
                YBCommUtil.hospitalUseYB = null;
                // The centre library's stand-in hands each message to the address of this setting.
                Environment.SetEnvironmentVariable("YB_CENTRE_URL", centre.Url + "/fsi");
                try
                {
                    centre.Answer = r => "{\"infcode\":\"-1\",\"err_msg\":\"操作员未登记\"}";
                    var refused = new YBContext();
                    Assert.False(new HuaXinYbPlug().Init(refused));
                    Assert.True(refused.Exception.Message.Contains("操作员未登记"), refused.Exception.ToString());

                    centre.Answer = r => "{\"infcode\":\"0\",\"output\":{\"Response\":{\"heusBizCode\":\"0\",\"output\":\"SN21\"}}}";
                    var context = new YBContext();
                    Assert.True(new HuaXinYbPlug().Init(context), context.Exception?.ToString());
                    var signIn = JObject.Parse(centre.Requests.Last().Body);
                    Assert.Equal("/fsi", centre.Requests.Last().Path);
                    Assert.Equal("210100", signIn["mdtrtarea_admvs"].ToString());
                    Assert.NotNull(signIn["input"]["inputParam"]["user"]);

                    // Later calls carry the sign-in number the centre gave.
                    centre.Answer = r => "{\"infcode\":\"0\",\"output\":\"{}\"}";
                    string result = null;
                    Assert.Null(HuaXinYbPlug.CallService(context, "1101", "人员信息获取", new Dictionary<string, object>(), ref result));
                    Assert.Equal("SN21", JObject.Parse(centre.Requests.Last().Body)["sign_no"].ToString());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("YB_CENTRE_URL", null);
                    YBCommUtil.hospitalUseYB = null;
                }
            }
        }

        [Fact]
        public void TheLiaoNingSignOutReachesTheCentreWithItsNumber()
        {
            using (var centre = new Host())
            {
                api.Routes[HospitalList] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "2106", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "210100", YbParams8 = "", YbParams9 = "" },
                }));
                YBCommUtil.hospitalUseYB = null;
                Environment.SetEnvironmentVariable("YB_CENTRE_URL", centre.Url + "/fsi");
                try
                {
                    // The sign-in is refused, so the sign-in state other tests rely on stays as it is.
                    centre.Answer = r => r.Body.Contains("\"9001\"") ? "{\"infcode\":\"-1\",\"err_msg\":\"refused\"}" : "{\"infcode\":\"0\",\"output\":\"{}\"}";
                    var plug = new HuaXinYbPlug();
                    plug.Init(new YBContext());
                    plug.SignOut("SN9");
                    var sent = JObject.Parse(centre.Requests.Last().Body);
                    Assert.Equal("9002", sent["infno"].ToString());
                    Assert.Equal("SN9", sent["input"]["inputParam"]["output"].ToString());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("YB_CENTRE_URL", null);
                    YBCommUtil.hospitalUseYB = null;
                }
            }
        }

        private static string Reply(object output) =>
            JsonConvert.SerializeObject(new { infcode = "0", output });

        /// <summary>The plug-in's handler for the dialog's query, as its GetPatients attaches it.</summary>
        private static Action<T> Handler<T>(object plug, string name) =>
            (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), plug,
                plug.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic));
    }
}
