using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Util;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// 冲正 of the HeiLongJiang and LiaoNing manager panels (their view models hold sub-lists that
    /// don't load under Mono): the plug-ins' Reversal with the keys each panel sends, calling a
    /// listener on loopback that stands for the insurance centre; and the HeiLongJiang panel's
    /// catalogue query.
    /// </summary>
    [Collection("yb hosts")]
    public class PanelReversalTests
    {
        private const string HospitalList = "yb-hospital-use-rec/list";
        private readonly Host api;

        public PanelReversalTests(HostsFixture hosts)
        {
            api = hosts.Api;
        }

        /// <summary>What both panels' OnChongZhengCommand send.</summary>
        private static Dictionary<string, object> Typed(string place) =>
            new Dictionary<string, object> { ["psn_no"] = "P1", ["omsgid"] = "M7", ["oinfno"] = "2207", ["insuplc_admdvs"] = place };

        [Fact]
        public void TheHeiLongJiangReversalReachesTheCentreOfTheTypedPlaceOrGivesItsRefusal()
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

                centre.Answer = r => "{\"infcode\":\"0\",\"output\":{}}";
                plug.Reversal(Typed("230200"));
                var sent = JObject.Parse(centre.Requests.Last().Body);
                Assert.Equal("230200", sent["insuplc_admdvs"].ToString());
                Assert.Equal("M7", sent["input"]["payload"]["omsgid"].ToString());
                Assert.Equal("P1", sent["input"]["payload"]["psn_no"].ToString());

                centre.Answer = r => "{\"infcode\":\"-1\",\"err_msg\":\"原交易不存在\"}";
                Assert.Contains("原交易不存在", Assert.ThrowsAny<YBException>(() => plug.Reversal(Typed(null))).Message);
                Assert.Equal("230100", JObject.Parse(centre.Requests.Last().Body)["insuplc_admdvs"].ToString());
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheHeiLongJiangCatalogueQueryEmptiesTheBlankFieldsItKnows()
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

                centre.Answer = r => JsonConvert.SerializeObject(new
                {
                    infcode = "0",
                    output = new
                    {
                        lmtpric_list = new[] { new { limit_begndate = "", limit_enddate = "2024-12-31", pric = 5 } },
                        selfpay_array = new[] { new { protYn = "", lmt_used_flag = " " } },
                        lmtpric_list_hi_list = new { caty = "", inscp_scp_amt = "8" },
                        med_list_codg_iteminfo = new { fpric = "", tisode = "T1" },
                    },
                });
                var args = new RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments.CallMuLuArgs { MuLuApi = "20111119", MuLuApiName = "目录查询", med_list_codg = "X1" };
                plug.CallMuLuApi(args);

                // A present "" becomes null, other values stay, and absent keys are not added.
                Func<List<object>, JObject> row = list => JObject.FromObject(list.Single());
                Assert.Equal("{\"limit_begndate\":null,\"limit_enddate\":\"2024-12-31\",\"pric\":5}", row(args.lmtpric_list).ToString(Formatting.None));
                Assert.Equal("{\"protYn\":null,\"lmt_used_flag\":\" \"}", row(args.selfpay_array).ToString(Formatting.None));
                Assert.Equal("{\"caty\":null,\"inscp_scp_amt\":\"8\"}", row(args.hilist_list).ToString(Formatting.None));
                Assert.Equal("{\"fpric\":null,\"tisode\":\"T1\"}", row(args.list_11301).ToString(Formatting.None));
                Assert.Equal("X1", JObject.Parse(centre.Requests.Last().Body)["input"]["data"]["med_list_codg"].ToString());
                YBCommUtil.hospitalUseYB = null;
            }
        }

        [Fact]
        public void TheLiaoNingReversalReachesTheCentreOfTheTypedPlace()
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
                    plug.Reversal(Typed("210200"));
                    var sent = JObject.Parse(centre.Requests.Last().Body);
                    Assert.Equal("210200", sent["insuplc_admdvs"].ToString());
                    Assert.Equal("M7", sent["input"]["inputParam"]["omsgid"].ToString());
                    Assert.Equal("2207", sent["input"]["inputParam"]["oinfno"].ToString());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("YB_CENTRE_URL", null);
                    YBCommUtil.hospitalUseYB = null;
                }
            }
        }
    }
}
