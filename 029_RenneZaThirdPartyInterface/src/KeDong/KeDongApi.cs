/*
 * Sends signed JSON POST requests to the rule-audit gateway using one bearer token shared by the
 * whole process. Post asks CheckExpires whether the static token is missing or near expiry and, if
 * so, calls RequestAccessToken. It then adds the token, signature, timestamp and fingerprint
 * headers and branches on the reply's code. A RULE1004 reply clears the token and retries once.
 * Other non-success codes produce a KeDongRequestException that is either returned in the response
 * entity or thrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using RenneZa.His.YiBao.Util;

namespace RenneZa.ThirdParty.Interface.KeDong
{
    public class KeDongApi
    {
        /// <summary>
        /// Key under which the static constructor registers the logger and under which Post writes
        /// each request and response log.
        /// </summary>
        public static readonly int ID = 523001;//医药智能审核平台-4.0.1

        public static string GatewayUrl = "http://gw.medicalgw.healthcare.med.kedong.com/"; // 正式

        public static string ClientId { get; set; } = "YOUR_CLIENT_ID";

        public static string ClientSecret { get; set; } = "YOUR_CLIENT_SECRET";

        public static string Scope { get; set; } = "medic/com/rule/";

        public static string GrantType { get; set; } = "client_credential";

        public static string AccessToken { get; set; } = null;

        public static int ExpiresIn { get; set; } = 0;

        public static DateTime? ExpiresStart { get; set; } = null;

        public static string Appkey { get; set; } = "YOUR_CLIENT_ID";

        public static string Host { get; set; } = "hospital.example";

        public static string Salt { get; set; } = "YOUR_SALT";

        /// <summary>
        /// Guards token refresh so that concurrent Post calls which all see an expired token
        /// request only one new token.
        /// </summary>
        private static object lockObj = new object();

        static KeDongApi()
        {
            YBLogger.RegisterLog(KeDongApi.ID, log4net.LogManager.GetLogger("KeDongApi"));
        }

        /// <param name="throwException">是否抛异常</param>
        public static KeDongResponseEntity Post(string api, string jsonBody, bool throwException = false)
        {
            string logRequest = string.Empty;
            string logResponse = string.Empty;

            try
            {
                // Records whether this call already fetched a token, so a RULE1004 reply retries
                // only when the token was reused from before; this stops endless retries.
                bool refreshed = false;
                if (CheckExpires())
                {
                    RequestAccessToken();
                    refreshed = true;
                }

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + AccessToken);

                    // The same path is both signed and appended to the URL, so both must carry the
                    // leading slash; for example "rule/check" becomes "/rule/check".
                    api = api.StartsWith("/") ? api : "/" + api;

                    var timestamp = KeDongUtil.CurrentUnixTime.ToString();
                    var signature = KeDongUtil.Signature(KeDongApi.Host, KeDongApi.ClientId, KeDongApi.Salt, KeDongApi.Appkey, timestamp, api, jsonBody);
                    var requestId = DateTime.Now.Ticks.ToString();
                    var fingerprint = "appkey=" + KeDongApi.Appkey + ";host=" + KeDongApi.Host + ";";

                    var URI = GatewayUrl + @"api/v2" + api;

                    client.DefaultRequestHeaders.Add("x-client-id", KeDongApi.ClientId);
                    client.DefaultRequestHeaders.Add("x-request-id", requestId);
                    client.DefaultRequestHeaders.Add("x-timestamp", timestamp);
                    client.DefaultRequestHeaders.Add("x-signature", signature);
                    client.DefaultRequestHeaders.Add("x-fingerprint", fingerprint);


                    var content = new StringContent(jsonBody);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    logRequest += "x-current-API" + ":" + URI + "\r\n";
                    logRequest += "x-client-id" + ":" + KeDongApi.ClientId + "\r\n";
                    logRequest += "x-timestamp" + ":" + timestamp + "\r\n";
                    logRequest += "x-signature" + ":" + signature + "\r\n";
                    logRequest += "x-fingerprint" + ":" + fingerprint + "\r\n";
                    logRequest += "jsonBody" + ":" + jsonBody + "\r\n";

                    var result = client.PostAsync(new Uri(URI), content).Result.Content.ReadAsStringAsync().Result;

                    logResponse += "请求结果:" + result;
                    var jobj = JsonConvert.DeserializeObject<JObject>(result);

                    var code = jobj.Value<string>("code");
                    var message = jobj.Value<string>("message");
                    KeDongRequestException ex = null;
                    List<Dictionary<string, string>> ViolationItems = null;

                    if ("RULE1000".Equals(code))
                    {
                        //  RULE1000：校验成功 Api调用成功 
                    }
                    else if ("RULE1004".Equals(code) && !refreshed)
                    {
                        //  RULE1004：AccessToken或签名错误，清空AccessToken后重新调用
                        AccessToken = "";

                        // AccessToken is now empty, so CheckExpires returns true in the nested
                        // call, which fetches a new token and sets its own refreshed flag. A
                        // second RULE1004 then falls to the else branch instead of recursing
                        // again. Each attempt writes its own log through its own finally block.
                        return KeDongApi.Post(api, jsonBody, throwException);
                    }
                    else
                    {
                        var items = jobj.Value<JArray>("violation_item");

                        ViolationItems = items?.ToObject<List<Dictionary<string, string>>>();

                        // Any code other than RULE1000, or a RULE1004 after a fresh token, yields
                        // an exception object that is returned in the entity and thrown only when
                        // throwException is set.
                        ex = new KeDongRequestException(code, message);
                        if (throwException)
                            throw ex;
                    }

                    return new KeDongResponseEntity
                    {
                        Code = code,
                        Message = message,
                        ResultJson = result,
                        Result = jobj,
                        Exception = ex,
                        ViolationItems = ViolationItems
                    };
                }
            }
            catch (Exception e) when (!throwException || !(e is KeDongRequestException))
            {
                // The filter lets a KeDongRequestException escape only when throwException is
                // true. Every other exception, such as a network error or a failed token request
                // when throwException is false, becomes an entity with an empty code and the
                // exception message.
                var s = e.Message;
                return new KeDongResponseEntity
                {
                    Exception = new KeDongRequestException("", s)
                };
            }
            finally
            {
                // Runs on both success and failure; if the failure came before the headers were
                // built, the request log is empty.
                Console.WriteLine("======= 请求：" + logRequest);
                Console.WriteLine("======= 响应:" + logResponse);

                YBLogger.Log(KeDongApi.ID, api, logRequest, logResponse);
            }
        }

        /// <summary>
        /// Returns true when a new token is needed: there is no token, no recorded start time, or
        /// fewer than five minutes remain of ExpiresIn, which is compared against elapsed minutes.
        /// For example, with ExpiresIn 120 the token is refreshed once 115 minutes have passed.
        /// </summary>
        private static bool CheckExpires()
        {
            if (!string.IsNullOrEmpty(AccessToken) && ExpiresStart != null)
            {
                return (DateTime.Now - ExpiresStart.Value).TotalMinutes >= ExpiresIn - 5;
            }
            return true;
        }

        /// <summary>
        /// Double-checked under lockObj: a thread that waited while another thread refreshed finds
        /// a valid token and returns without a second request. A reply without access_token throws
        /// KeDongRequestException carrying the server's code and message.
        /// </summary>
        private static void RequestAccessToken()
        {
            lock (lockObj)
            {
                if (!CheckExpires())
                { // 刚好别的线程已经刷新了token
                    return;
                }

                using (var client = new HttpClient())
                {
                    var body = JsonConvert.SerializeObject(new Dictionary<string, string>
                    {
                        { "client_id", ClientId},
                        { "client_secret",ClientSecret},
                        { "scope",Scope },
                        { "grant_type",GrantType }
                    });
                    var content = new StringContent(body);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var URI = GatewayUrl + @"api/v2/auth/token"; //请求的自定义API

                    var result = client.PostAsync(new Uri(URI), content).Result.Content.ReadAsStringAsync().Result;

                    Console.WriteLine("RequestAccessToken 获取AccessToken：");
                    Console.WriteLine("URI:" + URI);
                    // The client secret is masked before the request body is written to the
                    // console.
                    Console.WriteLine("body:" + (string.IsNullOrEmpty(ClientSecret) ? body : body.Replace(ClientSecret, "******")));
                    Console.WriteLine("请求结果:" + result);

                    var jobj = JsonConvert.DeserializeObject<JObject>(result);

                    if (!jobj.ContainsKey("access_token"))
                    {
                        throw new KeDongRequestException(jobj.Value<string>("code"), jobj.Value<string>("message"));
                    }

                    AccessToken = jobj.Value<string>("access_token");
                    // Scope is overwritten with the scope the server returns, and that value is
                    // sent on the next token request.
                    Scope = jobj.Value<string>("scope");
                    ExpiresIn = jobj.Value<int>("expires_in");
                    ExpiresStart = DateTime.Now;
                }
            }
        }
    }
}
