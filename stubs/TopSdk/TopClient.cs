// A stand-in for the TOP (Taobao Open Platform) SDK, which is not served as a package: the client
// and the drug-trace requests the program calls. It speaks the platform's public REST protocol:
// a form POST of the system parameters (method, app_key, timestamp, format, v, sign_method) and the
// API's own parameters, signed with MD5(secret + sorted name/value pairs + secret), answered by JSON
// under "<api>_response" or "error_response".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Top.Api
{
    public interface ITopClient
    {
        T Execute<T>(ITopRequest<T> request) where T : TopResponse, new();
    }

    public interface ITopRequest<out T> where T : TopResponse
    {
        /// <summary>The API's method name, e.g. alibaba.alihealth.drugtrace.top.yljg.getdruglist.</summary>
        string GetApiName();

        /// <summary>The API's own parameters by their wire names.</summary>
        IDictionary<string, string> GetParameters();
    }

    public abstract class TopResponse
    {
        [JsonIgnore] public string ErrCode { get; set; }
        [JsonIgnore] public string ErrMsg { get; set; }
        [JsonIgnore] public string SubErrCode { get; set; }
        [JsonIgnore] public string SubErrMsg { get; set; }
        [JsonIgnore] public string Body { get; set; }

        [JsonIgnore]
        public bool IsError => !string.IsNullOrEmpty(ErrCode) || !string.IsNullOrEmpty(SubErrCode);
    }

    internal static class TopJson
    {
        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatString = "yyyy-MM-dd HH:mm:ss"
        });

        internal static string Snake(string name) => new SnakeCaseNamingStrategy().GetPropertyName(name.TrimEnd('_'), false);
    }

    /// <summary>
    /// Builds a request's wire parameters from its public properties: snake_case names (a trailing
    /// "_" dropped), dates as "yyyy-MM-dd HH:mm:ss", objects and lists as JSON; null values left out.
    /// The method name comes from the class name (AlibabaAlihealthDrugtraceTopYljgGetdruglistRequest
    /// gives alibaba.alihealth.drugtrace.top.yljg.getdruglist).
    /// </summary>
    public abstract class BaseTopRequest<T> : ITopRequest<T> where T : TopResponse
    {
        public virtual string GetApiName()
        {
            string name = GetType().Name;
            if (name.EndsWith("Request")) name = name.Substring(0, name.Length - "Request".Length);
            return string.Join(".", System.Text.RegularExpressions.Regex.Matches(name, "[A-Z][a-z0-9]*").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value.ToLowerInvariant()));
        }

        public IDictionary<string, string> GetParameters()
        {
            var result = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = p.GetValue(this);
                if (v == null) continue;
                string text;
                if (v is string s) text = s;
                else if (v is DateTime d) text = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                else if (v is bool b) text = b ? "true" : "false";
                else if (v.GetType().IsPrimitive || v is decimal) text = Convert.ToString(v, CultureInfo.InvariantCulture);
                else text = JObject.FromObject(v, TopJson.Serializer).ToString(Formatting.None);
                result[TopJson.Snake(p.Name)] = text;
            }
            return result;
        }
    }

    public class DefaultTopClient : ITopClient
    {
        private readonly string serverUrl, appKey, appSecret, format;
        private static readonly HttpClient Http = new HttpClient();

        public DefaultTopClient(string serverUrl, string appKey, string appSecret, string format)
        {
            this.serverUrl = serverUrl;
            this.appKey = appKey;
            this.appSecret = appSecret;
            this.format = string.IsNullOrEmpty(format) ? "json" : format;
        }

        public T Execute<T>(ITopRequest<T> request) where T : TopResponse, new()
        {
            var parameters = new SortedDictionary<string, string>(request.GetParameters(), StringComparer.Ordinal)
            {
                ["method"] = request.GetApiName(),
                ["app_key"] = appKey,
                ["timestamp"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ["format"] = format,
                ["v"] = "2.0",
                ["sign_method"] = "md5"
            };
            parameters["sign"] = Sign(parameters, appSecret);
            string body;
            try
            {
                var response = Http.PostAsync(serverUrl, new FormUrlEncodedContent(parameters)).Result;
                body = response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception e)
            {
                return new T { ErrCode = "-1", ErrMsg = (e.InnerException ?? e).Message };
            }
            return Parse<T>(body, request.GetApiName());
        }

        /// <summary>MD5 of secret + name1value1name2value2... (names in order) + secret, upper-case hex.</summary>
        public static string Sign(IDictionary<string, string> parameters, string secret)
        {
            var sb = new StringBuilder(secret);
            foreach (var kv in parameters.OrderBy(k => k.Key, StringComparer.Ordinal))
            {
                if (!string.IsNullOrEmpty(kv.Key) && !string.IsNullOrEmpty(kv.Value)) sb.Append(kv.Key).Append(kv.Value);
            }
            sb.Append(secret);
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString())).Select(b => b.ToString("X2")));
            }
        }

        private static T Parse<T>(string body, string apiName) where T : TopResponse, new()
        {
            JObject root;
            try { root = JObject.Parse(body); }
            catch (JsonException) { return new T { ErrCode = "-1", ErrMsg = "invalid response: " + body, Body = body }; }
            if (root["error_response"] is JObject err)
            {
                return new T
                {
                    Body = body,
                    ErrCode = err.Value<string>("code"),
                    ErrMsg = err.Value<string>("msg"),
                    SubErrCode = err.Value<string>("sub_code"),
                    SubErrMsg = err.Value<string>("sub_msg")
                };
            }
            var content = root[apiName.Replace('.', '_') + "_response"] as JObject ?? root.Properties().Select(p => p.Value).OfType<JObject>().FirstOrDefault() ?? new JObject();
            var result = content.ToObject<T>(TopJson.Serializer) ?? new T();
            result.Body = body;
            return result;
        }
    }
}
