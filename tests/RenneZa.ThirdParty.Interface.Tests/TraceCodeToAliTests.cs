using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Interface.Soldevex;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    /// <summary>
    /// The trace-code page's upload of one line (TraceCodeToAliViewModel.UploadRowToSoldevex, as UpLoadTraceItems
    /// runs it): the line's codes, at most its quantity, each sent to the drug-trace platform. The view model
    /// itself can't be made under Mono (its list base reads WPF), so its write-back isn't run here.
    /// </summary>
    [Collection("loopback")]
    public class TraceCodeToAliTests
    {
        private readonly LoopbackServer server;

        public TraceCodeToAliTests(ServerFixture fixture)
        {
            server = fixture.Server;
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = server.Url;
            Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
        }

        [Fact]
        public void ALinesCodesUpToItsQuantityGoToThePlatformOneByOne()
        {
            var retail = new System.Collections.Concurrent.ConcurrentBag<string>();
            server.Handler = (path, body) =>
            {
                var form = body.Split('&').ToDictionary(kv => Uri.UnescapeDataString(kv.Split('=')[0]), kv => Uri.UnescapeDataString(kv.Split('=')[1].Replace('+', ' ')));
                if (form["method"].EndsWith("uploadretail"))
                {
                    retail.Add(form["trace_codes"]);
                    return "{\"alibaba_alihealth_drugtrace_top_yljg_uploadretail_response\":{\"response_success\":true}}";
                }
                return JsonConvert.SerializeObject(new { alibaba_alihealth_drugtrace_top_yljg_query_billstatus_response = new { result = new { response_success = true, msg_info = "ok", model = new { result_list = new[] { new { result_type = "0" } } } } } });
            };
            AliSoldevexApiUtil.ApiUrl = server.Url + "/top";
            AliSoldevexApiUtil.Init("REF1", "ENT1", "ak", "as");
            dynamic patient = new ExpandoObject();
            patient.IdCardNo = "110101199001011234";
            patient.Name = "李四";
            patient.MedicalCode = "M1";
            dynamic rec = new ExpandoObject();
            rec.BillName = "阿莫西林";
            rec.FeeBillType = 1;
            rec.BillNo = "B1";
            rec.BillDate = "2024-03-05 10:00:00";
            rec.Doctor = "王医生";
            rec.Operator = "赵药师";
            rec.条码号 = "TC1, TC2，TC1;TC3";
            rec.发药数量 = 2L;

            List<string> codes = TraceCodeToAliHelper.GetTraceCode(rec.条码号, length: rec.发药数量).GetAwaiter().GetResult();
            UploadTracingCodeResult result = TraceCodeToAliHelper.UploadTracingCodeToSoldevex(rec, patient.MedicalCode, codes, patient).GetAwaiter().GetResult();

            Assert.Equal(new[] { "TC1", "TC2" }, retail.OrderBy(c => c));
            Assert.True(result.NoError);
            Assert.Equal(new[] { "TC1", "TC2" }, result.SuccessList);
        }
    }
}
