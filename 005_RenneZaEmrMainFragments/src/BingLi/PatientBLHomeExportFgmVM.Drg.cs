using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Reloads the list's current page after the DRG uploads, so the rows show their new status.
        /// </summary>
        private Task ResetAsyncCommand()
        {
            LoadData(PageIndex);
            return Task.CompletedTask;
        }

        /// <summary>
        /// An answer of the DRG service: success (code 200), its message and its data.
        /// </summary>
        private sealed class DrgResult
        {
            public bool IsSuccess;
            public string message;
            public object data;
        }

        /// <summary>
        /// The DRG service, an outside host at DRG_SERVICE_HOST (HIS parameter SYS_PA_100237), answering
        /// JSON posts with {Code, Message, Data} as DRGBack's route does. Routes are this build's choice.
        /// </summary>
        private static class DrgService
        {
            public static async Task<DrgResult> Post(string route, object body)
            {
                HttpContent content = new StringContent(JsonConvert.SerializeObject(body));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(600);
                    var response = await client.PostAsync(new Uri(DRG_SERVICE_HOST + route), content);
                    var text = await response.Content.ReadAsStringAsync();
                    var answer = JsonConvert.DeserializeObject<JObject>(text);
                    var data = answer?.GetValue("Data", StringComparison.OrdinalIgnoreCase);
                    return new DrgResult
                    {
                        IsSuccess = answer?.GetValue("Code", StringComparison.OrdinalIgnoreCase)?.ToObject<int?>() == 200,
                        message = answer?.GetValue("Message", StringComparison.OrdinalIgnoreCase)?.ToString(),
                        data = data is JObject jo ? jo.ToObject<Dictionary<string, object>>() : data?.ToObject<object>(),
                    };
                }
            }
        }

        /// <summary>
        /// A case's DRG report on the DRG service: the check before the submit, the submit, the removal.
        /// </summary>
        private static class DRGController
        {
            public static Task<DrgResult> DRGCheckSubmit(long drgId, string checkCode, string uploadInsuId)
            {
                return DrgService.Post("/drgchecksubmit", new Dictionary<string, object>
                {
                    { "drg_id", drgId },
                    { "check_code", checkCode },
                    { "upload_insu_id", uploadInsuId },
                });
            }

            public static Task<DrgResult> DRGSubmit(long drgId, string expenseType, object expenses)
            {
                return DrgService.Post("/drgsubmit", new Dictionary<string, object>
                {
                    { "drg_id", drgId },
                    { "expense_type", expenseType },
                    { "expenses", expenses },
                });
            }

            public static Task<DrgResult> DRGDelete(long drgId)
            {
                return DrgService.Post("/drgdelete", new Dictionary<string, object>
                {
                    { "drg_id", drgId },
                });
            }
        }

        /// <summary>
        /// The DIP declaration rows of a period on the DRG service, by row range.
        /// </summary>
        private static class DipController
        {
            public static Task<DrgResult> DipQuery(DateTime? begin, DateTime? end, int startRow, int endRow, bool settledOnly)
            {
                return DrgService.Post("/dipquery", new Dictionary<string, object>
                {
                    { "begin_date", begin },
                    { "end_date", end },
                    { "start", startRow },
                    { "end", endRow },
                    { "settled_only", settledOnly },
                });
            }
        }

        /// <summary>
        /// Kind of case list of the DRG service.
        /// </summary>
        private enum BodyType
        {
            Inpatient
        }

        /// <summary>
        /// Paged case lists of the DRG service, filtered by a condition on its tables and a date range.
        /// </summary>
        private static class ListController
        {
            public static Task<DrgResult> GetPages(BodyType type, int status, string whereSql, string orderBy, int pageSize, int pageIndex, DateTime from, DateTime to)
            {
                return DrgService.Post("/listpages", new Dictionary<string, object>
                {
                    { "body_type", type.ToString() },
                    { "status", status },
                    { "where", whereSql },
                    { "order_by", orderBy },
                    { "page_size", pageSize },
                    { "page_index", pageIndex },
                    { "begin_date", from },
                    { "end_date", to },
                });
            }
        }

        /// <summary>
        /// Statements run on the DRG service's tables, each with its own parameters, all in one request.
        /// </summary>
        private static class MutliParameterCmd
        {
            public static Task<DrgResult> ExecuteAsyncAll(string[] statements, Dictionary<string, object>[] parameters)
            {
                return DrgService.Post("/executeall", new Dictionary<string, object>
                {
                    { "statements", statements },
                    { "parameters", parameters },
                });
            }
        }
    }
}
