using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// JSON over HTTP to the outside servers the trace-code dialog uses (trace platform, SPD,
    /// warehouse). Each answers {"code":"1" on success, "message":..., "data":...}. The base
    /// address of each comes from the local configuration under its key.
    /// </summary>
    public static class TracingHttp
    {
        public static string BaseUrl(string configKey)
        {
            string url = HisConfiguration.GetConfig(configKey, "");
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new Exception($"未配置接口地址({configKey})");
            }
            return url.TrimEnd('/') + "/";
        }

        public static string Post(string configKey, string path, string json)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                try
                {
                    return client.UploadString(BaseUrl(configKey) + path, json);
                }
                catch (WebException e) when (e.Response is HttpWebResponse r && (int)r.StatusCode >= 500)
                {
                    throw new OpenAPISystemException($"{path}: {(int)r.StatusCode} {r.StatusDescription}", e);
                }
            }
        }

        public static async Task<string> PostAsync(string configKey, string path, string json)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                try
                {
                    return await client.UploadStringTaskAsync(BaseUrl(configKey) + path, json);
                }
                catch (WebException e) when (e.Response is HttpWebResponse r && (int)r.StatusCode >= 500)
                {
                    throw new OpenAPISystemException($"{path}: {(int)r.StatusCode} {r.StatusDescription}", e);
                }
            }
        }

        public static bool IsSuccess(JObject answer) => "1".Equals((string)answer?["code"]);
    }

    /// <summary>
    /// The server side of an outside server failed (HTTP 5xx); the upload moves on to its next row.
    /// </summary>
    public class OpenAPISystemException : Exception
    {
        public OpenAPISystemException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// The text shown for a failed outside call.
    /// </summary>
    public static class Api<T>
    {
        public static string GetExceptionMessage(Exception e)
        {
            if (e is OpenAPISystemException) return "追溯平台异常：" + e.Message;
            if (e is WebException) return "网络异常：" + e.Message;
            return e?.Message;
        }
    }

    /// <summary>
    /// The trace platform's plain calls (SXZS: a code's sync state and trace information).
    /// </summary>
    public class Hr6Api
    {
        public const string UrlKey = "TracePlatformUrl";

        public Dictionary<string, object> CallSXZS(Dictionary<string, object> param) => Call("SXZS", param);

        public Dictionary<string, object> Call(string function, object param)
        {
            string answer = TracingHttp.Post(UrlKey, function, JsonConvert.SerializeObject(param));
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(answer) ?? new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// The trace platform's binding calls, each answered as a <see cref="TracingApiResult"/>
    /// filled from the answer's "data".
    /// </summary>
    public static class TracingCommonService
    {
        private static T Load<T>(string function, object body) where T : TracingApiResult, new()
        {
            string input = JsonConvert.SerializeObject(body);
            string answer = TracingHttp.Post(Hr6Api.UrlKey, function, input);
            var json = JObject.Parse(answer);
            var result = new T();
            if (json["data"] is JObject data)
            {
                JsonConvert.PopulateObject(data.ToString(), result);
            }
            result.IsSuccess = TracingHttp.IsSuccess(json);
            result.InputString = input;
            result.ResultVar = answer;
            return result;
        }

        /// <summary>
        /// Whether the code is already bound with the given status.
        /// </summary>
        public static DrugApiBindTrace GetCodeBind(int moduleId, string code, DrugQryType qryType, int bindingStatus, int ItemType = (int)Fragments.ItemType.药品)
        {
            return Load<DrugApiBindTrace>("GetCodeBind", new { moduleId, code, qryType = (int)qryType, bindingStatus, itemType = ItemType });
        }

        /// <summary>
        /// The code's licence, batch and packages from the given level on.
        /// </summary>
        public static DrugApiInPackages GetCodeInPackages(int moduleId, string code, int level, int pageIndex, string batchNo)
        {
            return Load<DrugApiInPackages>("GetCodeInPackages", new { moduleId, code, level, pageIndex, batchNo });
        }

        /// <summary>
        /// Binds the code to the drug; the answer carries the container it was put in.
        /// </summary>
        public static DrugApiBindTrace BindCode(int moduleId, string code, string itemName, ItemType itemType, int qryType, string batchNo, string spec,
            string uniqueId, int qty, int packNum, int category, HrApiInDetailCodes detail, int bindType, string remark)
        {
            return Load<DrugApiBindTrace>("BindCode", new
            {
                moduleId, code, itemName, itemType = (int)itemType, qryType, batchNo, spec, uniqueId, qty, packNum, category, detail, bindType, remark
            });
        }

        /// <summary>
        /// Registers the container with its trace rows; result holds the answer's data ("item",
        /// "validHospDate"), empty when the platform gives none.
        /// </summary>
        public static bool RegContainerCode(int moduleId, int reqType, string containerCode, ContainerType containerType, List<ExpandoObject> items,
            out Dictionary<string, object> result, bool isMulti)
        {
            string answer = TracingHttp.Post(Hr6Api.UrlKey, "RegContainerCode", JsonConvert.SerializeObject(new
            {
                moduleId, reqType, containerCode, containerType = (int)containerType, items, isMulti
            }));
            var json = JObject.Parse(answer);
            result = (json["data"] as JObject)?.Properties().ToDictionary(p => p.Name, p => (object)p.Value.ToString()) ?? new Dictionary<string, object>();
            return TracingHttp.IsSuccess(json);
        }

        /// <summary>
        /// Bindings are registered with the SPD (and undone there) when its address is configured.
        /// </summary>
        public static bool Reg3SyncCheck(int moduleId) => !string.IsNullOrWhiteSpace(HisConfiguration.GetConfig(RegContainerApi.UrlKey, ""));
    }

    /// <summary>
    /// How many times codes were uploaded, and what a combination code contains.
    /// </summary>
    public class BatchQueryTracingCountService : IDisposable
    {
        private readonly Dictionary<string, object> para;

        public BatchQueryTracingCountService() { }

        public BatchQueryTracingCountService(Dictionary<string, object> para) { this.para = para; }

        /// <summary>
        /// The upload counts of the codes in para["data"], under the key "data".
        /// </summary>
        public async Task<Dictionary<string, object>> GetDataModalAsync(Dictionary<string, object> para)
        {
            var json = JObject.Parse(await TracingHttp.PostAsync(Hr6Api.UrlKey, "BatchQueryTracingCount", JsonConvert.SerializeObject(para)));
            if (!TracingHttp.IsSuccess(json)) return null;
            return new Dictionary<string, object> { { "data", json["data"]?.ToObject<List<TraceCodeCounts>>() } };
        }

        /// <summary>
        /// One entry per code of the constructor's para, read dynamically (a missing field reads null).
        /// </summary>
        public async Task<dynamic[]> ExtDynamicModal()
        {
            var json = JObject.Parse(await TracingHttp.PostAsync(Hr6Api.UrlKey, "BatchQueryTracingContain", JsonConvert.SerializeObject(para)));
            if (!TracingHttp.IsSuccess(json)) throw new Exception((string)json["message"]);
            return ((json["data"] as JArray) ?? new JArray()).Cast<dynamic>().ToArray();
        }

        public void Dispose() { }
    }

    /// <summary>
    /// A code's upload state kept in YF_ZY_TracingCode.
    /// </summary>
    public class TracingCodeService
    {
        public class State : IDisposable
        {
            public string ZsUpCode { get; set; }
            public int ScanCount { get; set; }
            public void Dispose() { }
        }

        /// <summary>
        /// Null when the code has no row yet.
        /// </summary>
        public State GetFieldValue(string tracingCode)
        {
            DataTable dt = HisDBUtils.GetDatatableAsync("SELECT TOP 1 ZsUpCode,ScanCount FROM dbo.YF_ZY_TracingCode WHERE TracingCode=@TracingCode",
                new Dictionary<string, object> { { "@TracingCode", tracingCode } }).GetAwaiter().GetResult();
            if (dt.Rows.Count == 0) return null;
            return new State
            {
                ZsUpCode = Convert.ToString(dt.Rows[0][0]),
                ScanCount = dt.Rows[0][1] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0][1])
            };
        }
    }

    /// <summary>
    /// The SPD's container registration (SPD27070R003: reqType 2 registers, 3 undoes).
    /// </summary>
    public class RegContainerApi
    {
        public const string UrlKey = "SpdUrl";
        private readonly Dictionary<string, object> para;

        public RegContainerApi(Dictionary<string, object> para) { this.para = para; }

        /// <summary>
        /// False when the SPD refuses. Inside a transaction a refusal throws instead, so the
        /// caller's database work is not committed.
        /// </summary>
        public bool ExecPostByZyCode(object owner, string pathAndQuery, SqlTransaction transaction = null)
        {
            var json = JObject.Parse(TracingHttp.Post(UrlKey, pathAndQuery, JsonConvert.SerializeObject(para)));
            bool ok = TracingHttp.IsSuccess(json);
            if (!ok && transaction != null) throw new Exception("SPD: " + (string)json["message"]);
            return ok;
        }
    }

    /// <summary>
    /// The SPD request that undoes the registrations of one dispensing.
    /// </summary>
    public class DrugApi3RegModal
    {
        public string DispId { get; set; }
        public List<string> TraceCodes { get; set; } = new List<string>();

        public DrugApi3RegModal DispidParseData(object owner, string dispId, SqlTransaction transaction)
        {
            DispId = dispId;
            using (var cmd = new SqlCommand("SELECT TracingCode FROM dbo.YF_ZY_TracingCode WHERE DispId=@DispId", transaction.Connection, transaction))
            {
                cmd.Parameters.AddWithValue("@DispId", dispId ?? "");
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read()) TraceCodes.Add(Convert.ToString(reader[0]));
                }
            }
            return this;
        }
    }

    /// <summary>
    /// Parses the JSON text the platform puts in its "message".
    /// </summary>
    public static class JsonHelper
    {
        public static JToken ParseJson(string json) => JToken.Parse(json);
    }

    /// <summary>
    /// A JSON object whose fields are read by name.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public T Property<T>(string name) => TryGetValue(name, out object v) && v != null ? JToken.FromObject(v).ToObject<T>() : default;

        public JsonValue Property(string name) => new JsonValue(TryGetValue(name, out object v) ? v : null);
    }

    /// <summary>
    /// A field of a <see cref="JsonObject"/>, usable as text or as a number.
    /// </summary>
    public class JsonValue
    {
        private readonly object value;

        public JsonValue(object value) { this.value = value; }

        public override string ToString() => Convert.ToString(value);

        public static implicit operator string(JsonValue v) => v?.value == null ? null : v.ToString();

        public static implicit operator int(JsonValue v) => v?.value == null ? 0 : Convert.ToInt32(v.value);
    }
}
