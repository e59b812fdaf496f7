using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// The Guizhou plug-in (5206) set up from the hospital's insurance parameters on the API server,
    /// calling a listener on loopback that stands for the insurance centre.
    /// </summary>
    [Collection("yb hosts")]
    public class GzOrgCentreTests
    {
        private readonly Host api;

        public GzOrgCentreTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        [Fact]
        public void ASettlementCallCarriesItsCodeAndInputAndReadsTheReplyOrTheRefusal()
        {
            using (var centre = new Host())
            {
                // Parameters 1-9 of the hospital's 5206 record: centre address, version, SM4 key
                // (none: the reply is plain), secret, user, password, areas, card-reader net, API key.
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                var plug = new GzOrgYbPlug();
                var context = new YBContext();
                // Init reads the parameters, then signs in (9001); the listener answers nothing yet,
                // so only the parameters are used here.
                plug.Init(context);

                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"setlinfo\\\":{\\\"setl_id\\\":\\\"S1\\\"}}\"}";
                string result = null;
                var input = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["mdtrt_id"] = "M9" } };
                Assert.Null(GzOrgYbPlug.CallService(context, "2207", "门诊结算", input, ref result));
                Assert.Equal("S1", JObject.Parse(result)["setlinfo"]["setl_id"].ToString());

                var sent = JObject.Parse(centre.Requests.Last().Body);
                Assert.Equal("2207", sent["infno"].ToString());
                Assert.Equal("M9", sent["input"]["data"]["mdtrt_id"].ToString());
                Assert.Equal("520100", sent["mdtrtarea_admvs"].ToString());
                Assert.Equal("V1.0", sent["transver"].ToString());
                Assert.Equal("H01", sent["fixmedins_code"].ToString());

                // A refusal comes back as the returned exception, with the centre's text.
                centre.Answer = r => "{\"respinfo\":\"999\",\"transcode\":\"0000\",\"msgid\":\"m2\",\"sign_string\":\"\",\"exp_content\":\"参保人不存在\"}";
                YBException refused = GzOrgYbPlug.CallService(context, "2207", "门诊结算", input, ref result);
                Assert.NotNull(refused);
                Assert.Contains("参保人不存在", refused.Message);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void InitSignsInAtTheCentreAndARefusedSignInFailsInit()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN7\\\",\\\"respond_info\\\":\\\"ok\\\"}}\"}";
                var context = new YBContext();
                Assert.True(new GzOrgYbPlug().Init(context), context.Exception?.ToString());
                var signIn = JObject.Parse(centre.Requests.Last().Body);
                Assert.Equal("9001", signIn["infno"].ToString());
                Assert.NotNull(signIn["input"]["input"]["opter_id"]);

                // The next call carries the sign-in number the centre gave.
                string result = null;
                GzOrgYbPlug.CallService(context, "2207", "门诊结算", new Dictionary<string, object>(), ref result);
                Assert.Equal("SN7", JObject.Parse(centre.Requests.Last().Body)["sign_no"].ToString());

                centre.Answer = r => "{\"respinfo\":\"999\",\"transcode\":\"0000\",\"msgid\":\"m2\",\"sign_string\":\"\",\"exp_content\":\"操作员未登记\"}";
                var refused = new YBContext();
                Assert.False(new GzOrgYbPlug().Init(refused));
                Assert.Contains("操作员未登记", refused.Exception.Message);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void ThePanelsReversalSendsTheLoggedCallAsIs()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN8\\\"}}\"}";
                var plug = new GzOrgYbPlug();
                Assert.True(plug.Init(new YBContext()));

                // The manager panel's reversal passes the call picked from the log, under the panel's keys.
                Func<string, Dictionary<string, object>> typed = msgid => new Dictionary<string, object> { ["PSN_NO"] = "P1", ["OMSGID"] = msgid, ["OINFNO"] = "2207", ["INSUPLC_ADMDVS"] = "" };
                plug.Reversal(typed("M7"));
                var sent = JObject.Parse(centre.Requests.Last().Body);
                Assert.Equal("2405", sent["infno"].ToString());
                Assert.Equal("M7", sent["input"]["input"]["OMSGID"].ToString());

                // A refused reversal comes back as the exception.
                centre.Answer = r => "{\"respinfo\":\"999\",\"transcode\":\"0000\",\"msgid\":\"m2\",\"sign_string\":\"\",\"exp_content\":\"原交易不存在\"}";
                var ex = Assert.ThrowsAny<YBException>(() => plug.Reversal(typed("M8")));
                Assert.Contains("原交易不存在", ex.Message);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheSettlementsDiagnosisUploadGoesThroughTheGatewayLibrary()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                // The gateway library's stand-in hands its input to the address of this setting.
                Environment.SetEnvironmentVariable("YB_CENTRE_URL", centre.Url + "/gateway");
                try
                {
                    centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN5\\\"}}\"}";
                    var context = new YBContext();
                    Assert.True(new GzOrgYbPlug().Init(context));

                    // The formal outpatient settlement's 3204, as MenZhenJieSuan sends it (that
                    // method asks a WPF question, so it isn't run under Mono).
                    string result = null;
                    var input = new Dictionary<string, object> { ["mdtrt_cert_no"] = "C1", ["psn_name"] = "张三" };
                    Assert.Null(GzOrgYbPlug.CallService(context, "3204", "诊断上传", input, ref result, "520100", false, "", true));
                    Assert.Equal("{\"output\":{\"sign_no\":\"SN5\"}}", result);
                    var sent = centre.Requests.Last();
                    Assert.Equal("/gateway", sent.Path);
                    Assert.Equal("3204", JObject.Parse(sent.Body)["infno"].ToString());
                    Assert.Equal("张三", JObject.Parse(sent.Body)["input"]["psn_name"].ToString());

                    // An unreachable centre ends the call with the library's reason.
                    Environment.SetEnvironmentVariable("YB_CENTRE_URL", null);
                    Assert.Contains("医保中心无法连接", Assert.ThrowsAny<YBException>(() => GzOrgYbPlug.CallService(context, "3204", "诊断上传", input, ref result, "520100", false, "", true)).Message);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("YB_CENTRE_URL", null);
                    YBCommUtil.hospitalUseYB = null;
                }
            }
        }

        [Fact]
        public void TheInpatientQueryFetchesEveryPageAndStopsAtTheLast()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN6\\\"}}\"}";
                var plug = new GzOrgYbPlug();
                Assert.True(plug.Init(new YBContext()));

                // Two pages of one inpatient each.
                centre.Answer = r =>
                {
                    var pageIndex = JObject.Parse(r.Body)["input"]["params"]["pageIndex"].ToString();
                    var output = JsonConvert.SerializeObject(new
                    {
                        Output = new { totlecount = 2, pageCount = 2 },
                        hospInfoOutput = new[] { new { CARD_NO = "C" + pageIndex, AAE170 = "P" + pageIndex, AAE140 = "310", AKA130 = "21", AAE135 = "张三" } }
                    });
                    return JsonConvert.SerializeObject(new { respinfo = "000", transcode = "0000", msgid = "m" + pageIndex, sign_string = "", output });
                };
                int before = centre.Requests.Count;
                var result = plug.ZhuYuanPatientQuery(new YBZhuYuanPatientQueryParams { TimeType = "AAE030", Begin = DateTime.Today, End = DateTime.Today });

                Assert.Equal(new[] { "C1", "C2" }, result.PatientList.Select(p => p.YiBaoId));
                Assert.Equal(2, centre.Requests.Count - before);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void UndoingAnOutpatientSettlementCallsTheCentreForEveryPendingStep()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN4\\\"}}\"}";
                var plug = new GzOrgYbPlug();
                var context = new YBContext();
                Assert.True(plug.Init(context));

                // The second and third undo steps pending on the context (the keys the settlement
                // left there), for a patient with its visit and batch numbers.
                var patient = new YBMenZhenPatient { GeRenCode = "P1" };
                patient["193748"] = "M1";
                patient["200750"] = "B1";
                patient["191254"] = "520100";
                context["202668"] = "S2";
                context["202756"] = "S3";
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m2\",\"sign_string\":\"\",\"output\":\"{}\"}";
                int before = centre.Requests.Count;
                plug.MenZhenJieSuanUndo(patient);

                var sent = centre.Requests.Skip(before).Select(r => JObject.Parse(r.Body)).ToList();
                Assert.Equal(2, sent.Count);
                Assert.Contains("B1", sent[0]["input"].ToString());
                Assert.Contains("M1", sent[1]["input"].ToString());
                Assert.False(context.ContainsKey("202668"));
                Assert.False(context.ContainsKey("202756"));
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void ACatalogueQueryFillsTheListOfItsCode()
        {
            using (var centre = new Host())
            {
                api.Routes["yb-hospital-use-rec/list"] = Host.Ok(JsonConvert.SerializeObject(new object[]
                {
                    new { YlType = "5206", IsRequestYb = true, YbParams1 = centre.Url, YbParams2 = "V1.0", YbParams3 = "",
                          YbParams4 = "", YbParams5 = "u1", YbParams6 = "", YbParams7 = "520100;520200", YbParams8 = "", YbParams9 = "key9" },
                }));
                YBCommUtil.hospitalUseYB = null;
                centre.Answer = r => "{\"respinfo\":\"000\",\"transcode\":\"0000\",\"msgid\":\"m1\",\"sign_string\":\"\",\"output\":\"{\\\"output\\\":{\\\"sign_no\\\":\\\"SN9\\\"}}\"}";
                var plug = new GzOrgYbPlug();
                Assert.True(plug.Init(new YBContext()));

                var output = JsonConvert.SerializeObject(new
                {
                    ivocmid_data = new
                    {
                        fnatlleveitptflag = "1", fmedmatdicatlg = "1", fifmedinflag = "1", fszerptcostflag = "0",
                        fselfpayprop = "0.1", fszhifattcashpayflag = "0", fifgenediflag = "0", fifbasimedinsdrugflag = "0",
                        fifbasidrgflag = (string)null, fifbsidrgflag = "1"
                    }
                });
                centre.Answer = r => JsonConvert.SerializeObject(new { respinfo = "000", transcode = "0000", msgid = "m2", sign_string = "", output });
                var args = new RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments.CallMuLuArgs { MuLuApi = "11302", MuLuApiName = "目录查询", med_list_codg = "X1" };
                plug.CallMuLuApi(args);

                var sent = JObject.Parse(centre.Requests.Last().Body);
                Assert.Equal("11302", sent["infno"].ToString());
                Assert.Equal("X1", sent["input"]["data"]["med_list_codg"].ToString());
                Assert.Single(args.list11302);
                Assert.Null(args.list_11301);
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void AReferralFilingSavedLocallyKeepsItsEndDate()
        {
            api.Routes["api/entity8/zyPatientZybas"] = Host.Ok("1");
            var vm = new EditGzOrgZhuanYuanBeiAnFgmVM();
            vm.BEGNDATE = new DateTime(2026, 1, 5);
            vm.ENDDATE = new DateTime(2026, 1, 25);
            vm.SaveCommand.Execute(null);

            for (int i = 0; i < 100 && api.To("zyPatientZybas").Count == 0; i++) System.Threading.Thread.Sleep(20);
            var saved = JObject.Parse(api.To("zyPatientZybas").Single().Body);
            Assert.Equal(20L * 86400000, (long?)saved["EndDate"] - (long?)saved["BegnDate"]);
        }
    }
}
