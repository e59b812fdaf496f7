using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Common.Network;
using RenneZa.His.Common;

namespace RenneZa.Lis.Net
{
    /// <summary>
    /// The laboratory service's call-by-name client: <c>Request(service, method, args)</c> posts the
    /// arguments as JSON to <c>{ApiUrl}/RenneZaLis/{service}/{method}</c> and hands back the reply
    /// envelope as it came, a failed code included (callers check <c>Status</c>/<c>Code</c>).
    /// </summary>
    public class LisClient
    {
        public static LisClient This { get; } = new LisClient();

        /// <summary>Path segment in front of the service and method names.</summary>
        public string BasePath { get; set; } = "RenneZaLis";

        /// <summary>Caption of the alerts shown for this client's failed replies.</summary>
        public string Caption { get; set; } = LisConstant.APP_TITLE;

        public double Timeout { get; set; } = 600;

        public async Task<ResponseEntityV2> Request(string service, string method, object args = null)
        {
            var url = NetUtils.GetApiUrl().TrimEnd('/') + "/" + BasePath + "/" + service + "/" + method;
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(Timeout) })
            {
                client.DefaultRequestHeaders.Add("token", "Bearer " + ServiceRequestV2.Token);
                client.DefaultRequestHeaders.Add("hospitalCode", ServiceRequestV2.HEADER_HOSPITAL_CODE ?? "");
                var content = new StringContent(JsonConvert.SerializeObject(args ?? new object()), Encoding.UTF8);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await client.PostAsync(new Uri(url), content).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    throw new NetworkException("请求服务时发生了异常！" + response.ReasonPhrase);
                }
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(text))
                {
                    throw new ServerException("服务器响应为空！");
                }
                return new ResponseEntityV2(JToken.Parse(text), 1);
            }
        }
    }

    /// <summary>Alerts for a reply envelope that failed.</summary>
    public static class LisResponseExtensions
    {
        /// <summary>Shows the reply's message under the client's caption.</summary>
        public static void AlertCaption(this ResponseEntityV2 response, LisClient client)
        {
            WdWinUtils.Alert(response?.Message ?? "", client?.Caption ?? LisConstant.APP_TITLE);
        }
    }

    /// <summary>Conversions of the reply envelopes into the models.</summary>
    public class JsonHelper
    {
        public static JsonHelper Util { get; } = new JsonHelper();

        /// <summary>The reply's rows (its result, or the result's <c>data</c> node) as T; null when there are none.</summary>
        public List<T> DataConvert<T>(ResponseEntityV2 response)
        {
            CheckRseponse(response);
            var rows = response.Data as JToken;
            if (rows != null && rows.Type == JTokenType.Object)
            {
                rows = rows["data"] ?? rows["list"];
            }
            if (rows == null || rows.Type != JTokenType.Array)
            {
                return null;
            }
            return rows.Select(r => r.Type == JTokenType.Object && typeof(T) == typeof(object)
                ? (T)(object)JsonConvert.DeserializeObject<System.Dynamic.ExpandoObject>(r.ToString())
                : r.ToObject<T>()).ToList();
        }

        /// <summary>A reply value (a JSON node, text or object) as T.</summary>
        public T Serializer<T>(object data)
        {
            if (data == null)
            {
                return default(T);
            }
            if (data is JToken token)
            {
                return token.Type == JTokenType.Null ? default(T) : token.ToObject<T>();
            }
            if (data is string text && typeof(T) != typeof(string))
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            return JToken.FromObject(data).ToObject<T>();
        }

        /// <summary>Throws the reply's message when the reply failed.</summary>
        public void CheckRseponse(ResponseEntityV2 response)
        {
            if (response == null)
            {
                throw new ServerException("服务器响应为空！");
            }
            if (!response.Status)
            {
                throw new ServerException(response.Message);
            }
        }
    }
}
