/*
 * Builds and sends HTTP calls to a service through a fluent builder. The static factories (Post,
 * Get, Put, Delete) create an instance, and chained methods fill Data, QueryParams, Headers,
 * DataType and flags. Request then performs one blocking call. It fills path placeholders, merges
 * query args, and picks headers and a logger by type. For certain paths it refreshes a shared DES
 * key at most every 360 seconds and encrypts the query and body. It encodes the body by DataType,
 * rejects an identical POST or PUT repeated within one second, then decrypts, checks and parses
 * the reply into ResponseEntityV2 and raises OnLoaded. Token, Code, EncryptKey and ExpDate are
 * static and shared by every instance and thread, and RequestAsync and the Request* helpers run
 * Request on the thread pool.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Renneza.Service.Client.Data;
using Renneza.Service.Client.Network;
using RenneZa.Common.Network;
using RenneZa.Common.Util;

namespace Renneza.Service.Client
{
    /// <summary>
    /// One instance describes one call. Request rewrites ApiPath and removes entries from
    /// QueryParams as it builds the URL, so a second Request on the same instance starts from the
    /// rewritten path and args.
    /// </summary>
    public class ServiceRequestV2 : RequestEntityV2
    {
        /// <summary>
        /// When non-empty, type 1 requests send it as Xc-SoftVersion together with XC_SOFT_TYPE as
        /// clientType. When empty, clientType is "0" and XC_SOFT_TYPE is not sent.
        /// </summary>
        public static string XC_SOFT_VERSION = "";
        public static string XC_SOFT_TYPE = "";
        public static readonly string METHOD_POST = "POST";
        public static readonly string METHOD_GET = "GET";
        public static readonly string METHOD_DELETE = "DELETE";
        public static readonly string METHOD_PUT = "PUT";

        /// <summary>
        /// DataType chooses the body encoding in Request, and only for POST and PUT. GET and DELETE
        /// never send a body.
        /// </summary>
        public static readonly string DATA_TYPE_FORM = "form";
        public static readonly string DATA_TYPE_JSON = "json";
        public static readonly string DATA_TYPE_FILE = "file";

        /// <summary>
        /// Gets its camelCase resolver in the static constructor. It is used by the useCamelCase
        /// options and to serialize the encrypted request envelope.
        /// </summary>
        public static readonly JsonSerializerSettings CamelCaseSettings = new JsonSerializerSettings();

        /// <summary>
        /// thisLock serializes key refreshes. thisCacheObj guards the duplicate-call check and is
        /// also the value stored in the cache.
        /// </summary>
        private static readonly object thisLock = new object();
        private static readonly object thisCacheObj = new object();

        public event LoadedEventHandleV2 OnLoaded;
        public event AuthErrorEventHandle OnAuthError;

        /// <summary>
        /// Request picks one logger per call: requestLog for ordinary type 1 calls, lisLog or
        /// pacsLog for two type 1 paths, eleLog for types 4 and 5, and thirdLog for every other
        /// type.
        /// </summary>
        private static readonly log4net.ILog requestLog = log4net.LogManager.GetLogger("RequestLog");
        private static readonly log4net.ILog lisLog = log4net.LogManager.GetLogger("RequestLog_Lis");
        private static readonly log4net.ILog pacsLog = log4net.LogManager.GetLogger("RequestLog_Pacs");
        private static readonly log4net.ILog thirdLog = log4net.LogManager.GetLogger("RequestLog_Third");
        private static readonly log4net.ILog eleLog = log4net.LogManager.GetLogger("RequestLog_Ele");

        /// <summary>
        /// Shared by all requests. It goes out as "Bearer " + Token in the token header on type 1
        /// calls and is replaced whenever a checked reply carries an Xc-Token header.
        /// </summary>
        public static string Token = "";
        /// <summary>
        /// Code and EncryptKey are set together by GetSecurityKey. Code travels in clear beside
        /// encrypted data, and EncryptKey is the DES key for both directions.
        /// </summary>
        public static string Code = "";
        private static string EncryptKey = "";
        /// <summary>The key the server handed for encrypted requests (blank until one was fetched).</summary>
        public static string SessionEncryptKey => EncryptKey;

        /// <summary>
        /// A per-call copy of EncryptKey taken before encrypting. The request is encrypted and its
        /// reply decrypted with the same key even if another thread replaces the shared key in
        /// between.
        /// </summary>
        private string requestEncryptKey = "";

        /// <summary>
        /// AES key for type 8 calls; the IV comes from Headers["sendIv"].
        /// </summary>
        public string SecurityKey = "";

        /// <summary>
        /// Time of the last successful key fetch, not an expiry. MinValue makes the first encrypted
        /// request fetch a key.
        /// </summary>
        private static DateTime ExpDate = DateTime.MinValue;

        public ServiceResponseV2 Response { get; private set; }

        /// <summary>
        /// When true, type 1 calls to encrypted paths still send Xc-Encrypt 1 but send query and
        /// body unencrypted. Other types ignore it.
        /// </summary>
        public static bool IS_NO_ENCRYPTION_REQUEST = false;

        /// <summary>
        /// Sent as hospitalCode on every type 1 call, even when empty.
        /// </summary>
        public static string HEADER_HOSPITAL_CODE = "";

        static ServiceRequestV2()
        {
            CamelCaseSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
        }

        /// <summary>
        /// Defaults to POST with a form-encoded body and empty collections, so the builder methods
        /// can write into them directly.
        /// </summary>
        public ServiceRequestV2()
        {
            Method = METHOD_POST;
            DataType = DATA_TYPE_FORM;
            Data = new Dictionary<string, object>();
            QueryParams = new Dictionary<string, string>();
            Headers = new Dictionary<string, string>();
        }

        public ServiceRequestV2 Api(string api)
        {
            ApiPath = api;
            return this;
        }

        /// <summary>
        /// With useCamelCase the value is round-tripped through JSON so property names become
        /// camelCase. For example, new { UserName = "a" } is stored as an ExpandoObject with key
        /// userName. Without it the value is stored as given and encoded later by DataType.
        /// </summary>
        public ServiceRequestV2 Add(string key, object value, bool useCamelCase = false)
        {
            if (useCamelCase)
            {
                var str = JsonConvert.SerializeObject(value, CamelCaseSettings);
                // A JSON array cannot become a single ExpandoObject, so arrays and lists become a
                // list of them.
                if (value is Array || value is System.Collections.IList)
                {
                    var list = JsonConvert.DeserializeObject<List<ExpandoObject>>(str);
                    Data[key] = list;
                }
                else
                {
                    var obj = JsonConvert.DeserializeObject<ExpandoObject>(str);
                    Data[key] = obj;
                }
            }
            else
            {
                Data[key] = value;
            }
            return this;
        }

        /// <summary>
        /// A null value is stored as an empty string. In Request the arg either fills a matching
        /// {key} placeholder in the path or becomes an escaped query arg.
        /// </summary>
        public ServiceRequestV2 Arg(string key, object value)
        {
            QueryParams[key] = value?.ToString() ?? "";
            return this;
        }

        /// <summary>
        /// Same conversion as Arg. A key already present is overwritten by the later value.
        /// </summary>
        public ServiceRequestV2 Args(Dictionary<string, object> args)
        {
            foreach (var kv in args)
            {
                QueryParams[kv.Key] = kv.Value?.ToString() ?? "";
            }
            return this;
        }

        /// <summary>
        /// Only the FileInfo is stored. The file is opened when Request builds a multipart body,
        /// which happens only after File().
        /// </summary>
        public ServiceRequestV2 AddFile(string key, string path)
        {
            Data[key] = new FileInfo(path);
            return this;
        }

        public ServiceRequestV2 Json()
        {
            DataType = DATA_TYPE_JSON;
            return this;
        }

        /// <summary>
        /// Skips the one-second duplicate check that Request applies to POST and PUT.
        /// </summary>
        public ServiceRequestV2 IgnoreTimeCheck()
        {
            this.IsIgnoreTimeCheck = true;
            return this;
        }

        /// <summary>
        /// Suppresses info logging of the URL, parameters and reply. Error logs are still written.
        /// </summary>
        public ServiceRequestV2 NotPrintLog()
        {
            this.IsNotPrintLog = true;
            return this;
        }

        public ServiceRequestV2 File()
        {
            DataType = DATA_TYPE_FILE;
            return this;
        }

        public ServiceRequestV2 Header(string key, string value)
        {
            Headers[key] = value;
            return this;
        }

        /// <summary>
        /// With useCamelCase the dictionary is round-tripped through JSON with the camelCase
        /// resolver before copying. With removeNull, null entries are skipped rather than stored,
        /// so they are absent from the body.
        /// </summary>
        public ServiceRequestV2 AddDataValues(Dictionary<string, object> data, bool removeNull = false, bool useCamelCase = false)
        {
            if (useCamelCase)
            {
                var str = JsonConvert.SerializeObject(data, CamelCaseSettings);
                data = JsonConvert.DeserializeObject<Dictionary<string, object>>(str);
            }
            foreach (var kv in data)
            {
                if (removeNull && kv.Value == null)
                {
                    continue;
                }
                // DateTime values are turned into a numeric timestamp by DateTimeUtil so they
                // serialize as numbers. All other values are copied as they are.
                if (kv.Value is DateTime dateTime)
                {
                    Data[kv.Key] = DateTimeUtil.DateTimeToLongTimeStamp(dateTime);
                }
                else
                {
                    Data[kv.Key] = kv.Value;
                }
            }

            return this;
        }

        /// <summary>
        /// Turns the object's serialized properties into a dictionary and hands it to the other
        /// overload. Note the parameter order differs from that overload, with useCamelCase before
        /// removeNull, so positional arguments mean different things.
        /// </summary>
        public ServiceRequestV2 AddDataValues(object obj, bool useCamelCase = false, bool removeNull = false)
        {
            if (obj != null)
            {
                string str;
                if (useCamelCase)
                {
                    str = JsonConvert.SerializeObject(obj, CamelCaseSettings);
                }
                else
                {
                    str = JsonConvert.SerializeObject(obj);
                }
                var objv = JsonConvert.DeserializeObject<Dictionary<string, object>>(str);
                // Naming was already applied during serialization here, so only removeNull is
                // passed on.
                return AddDataValues(objv, removeNull);
            }
            return this;
        }

        /// <summary>
        /// A null handler is ignored. Handlers run only after Request completes without throwing.
        /// </summary>
        public ServiceRequestV2 AddLoadedEvent(LoadedEventHandleV2 handle)
        {
            if (handle != null)
            {
                OnLoaded += handle;
            }
            return this;
        }

        /// <summary>
        /// Fetches connect_key_v5 with a 3-second limit and expects a JSON envelope with status
        /// 200. It DES-decodes result.code and result.key with a fixed key into Code and
        /// EncryptKey, then stamps ExpDate. An AggregateException from the blocking waits becomes a
        /// NetworkException. Any other exception is only written to the console, which leaves the
        /// previous Code, key and ExpDate in place.
        /// </summary>
        private void GetSecurityKey(HttpClient client, string baseUrl)
        {
            try
            {
                var keyurl = baseUrl + "/api/connect_key_v5?action=2";
                HttpResponseMessage res;
                using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(3)))
                {
                    res = client.GetAsync(new Uri(keyurl), cts.Token).Result;
                }
                if (!res.IsSuccessStatusCode)
                {
                    throw new NetworkException("获取服务接口密钥请求异常：" + res.ReasonPhrase);
                }
                JToken key_org = JsonConvert.DeserializeObject<JToken>(res.Content.ReadAsStringAsync().Result);
                if (key_org.Value<int>("status") != 200)
                {
                    throw new ServerException(key_org["message"]?.ToString());
                }
                var data = key_org.Value<JToken>("result");
                Code = DeEncryption.DecodeDES(data.Value<string>("code"), "extOwf8S");
                EncryptKey = DeEncryption.DecodeDES(data.Value<string>("key"), "extOwf8S");
                // Request compares against this stamp and refetches once more than 360 seconds
                // have passed.
                ExpDate = DateTime.Now;
            }
            catch (AggregateException aex)
            {
                throw new NetworkException("获取服务接口密钥请求异常：" + aex.Message);
            }
            catch (Exception mex)
            {
                Console.WriteLine(mex.Message);
            }
        }

        /// <summary>
        /// Sends the call synchronously with a new HttpClient and blocks on each task. newUrl goes
        /// to NetUtils.GetApiUrl for the base address. checkResult enables the status check and
        /// token renewal. type selects the mode: 1 is the service's own calls with token headers
        /// and optional DES, 4 sends Data["image"] as the body, 8 uses AES, 99 accepts a non-JSON
        /// reply, and other values send only the caller's Headers.
        /// </summary>
        public ServiceResponseV2 Request(string newUrl = "", bool checkResult = true, int type = 1)
        {
            Console.WriteLine(ApiPath);
            var result = new ServiceResponseV2();
            using (var client = new HttpClient())
            {
                var tmp = new CacheKeyHolder { cacheKey = "" };
                // Timeout is in seconds and can be set by SetTimeout.
                client.Timeout = TimeSpan.FromSeconds(Timeout);
                if (type == 1)
                {
                    client.DefaultRequestHeaders.Add("token", "Bearer " + Token);
                    var fv = ServiceRequestV2.XC_SOFT_VERSION;
                    if (!string.IsNullOrEmpty(fv))
                    {
                        client.DefaultRequestHeaders.Add("clientType", XC_SOFT_TYPE);
                        client.DefaultRequestHeaders.Add("Xc-SoftVersion", fv);
                    }
                    else
                    {
                        client.DefaultRequestHeaders.Add("clientType", "0");
                    }
                }
                else
                {
                    // Header() values are sent only for types other than 1. Type 1 calls send
                    // their fixed headers instead.
                    foreach (var kv in Headers)
                    {
                        client.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                    }
                }

                HttpResponseMessage response = null;
                // An arg whose name stands in the path as {name} fills that place and leaves the query.
                foreach (var key in QueryParams.Keys.Where(k => ApiPath.Contains("{" + k + "}")).ToList())
                {
                    // The keys were copied to a list first because entries are removed inside the
                    // loop. For example, "user/{id}" with Arg("id", "a b") becomes "user/a%20b",
                    // and id is no longer a query arg.
                    ApiPath = ApiPath.Replace("{" + key + "}", Uri.EscapeDataString(QueryParams[key]));
                    QueryParams.Remove(key);
                }
                var q = "";
                // When the path already holds a query, its args win and same-named QueryParams are
                // dropped. For example, "a?x=1&" with args x=2 and y=3 gives path "a" and q
                // "x=1&y=3". The args already in the path are not escaped again.
                int qIndex = ApiPath.IndexOf("?", StringComparison.Ordinal);
                if (qIndex != -1)
                {
                    var q1 = ApiPath.Substring(qIndex + 1).TrimEnd('&');
                    if (!string.IsNullOrWhiteSpace(q1))
                    {
                        var params1 = q1.Split('&');
                        q = q1;
                        var qb = new StringBuilder();
                        foreach (var p in params1)
                        {
                            if (string.IsNullOrWhiteSpace(p)) continue;
                            var kv = p.Split('=');
                            if (QueryParams.ContainsKey(kv[0]))
                            {
                                QueryParams.Remove(kv[0]);
                            }
                        }
                        foreach (var kv in QueryParams)
                        {
                            qb.Append($"&{kv.Key}={Uri.EscapeDataString(kv.Value ?? "")}");
                        }
                        q += qb.ToString();
                    }
                    ApiPath = ApiPath.Substring(0, qIndex);
                }
                else
                {
                    // Without a "?" in the path, every arg is joined as "k=v&", and the trailing
                    // "&" is trimmed just below.
                    foreach (var kv in QueryParams)
                    {
                        q += $"{kv.Key}={Uri.EscapeDataString(kv.Value ?? "")}&";
                    }
                }
                q = q.TrimEnd('&');
                var baseUrl = NetUtils.GetApiUrl(newUrl);
                // ServicePointManager.SecurityProtocol is process-wide, so this setting also
                // applies to every other connection the process makes.
                if (baseUrl.StartsWith("https"))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3
                    | SecurityProtocolType.Tls
                    | SecurityProtocolType.Tls11
                    | SecurityProtocolType.Tls12;
                }

                // Only paths containing one of these fragments, anywhere in the string, take the
                // DES-encrypted route.
                var isEncr = ApiPath.Contains("medical/medicalgroup")
                    || ApiPath.Contains("medical/hospitalgroup")
                    || ApiPath.Contains("/registration/his/okLis")
                    || ApiPath.Contains("/registration/his/okPacs")
                    || ApiPath.Contains("/registrationgroup/appCommon/oldHisInterface");

                // For type 1 the Xc-Encrypt header follows the path alone, while
                // IS_NO_ENCRYPTION_REQUEST can still turn local encryption off. For other types
                // isEncr stays path-based, so their bodies and replies are encrypted but their
                // queries are not.
                if (type == 1)
                {
                    client.DefaultRequestHeaders.Add("hospitalCode", HEADER_HOSPITAL_CODE);
                    if (isEncr)
                    {
                        client.DefaultRequestHeaders.Add("Xc-Encrypt", "1");
                        isEncr = !ServiceRequestV2.IS_NO_ENCRYPTION_REQUEST;
                    }
                    else
                    {
                        client.DefaultRequestHeaders.Add("Xc-Encrypt", "0");
                    }
                }
                // Double-checked refresh: the first test avoids the lock while the key is fresh,
                // and the second keeps threads that queued behind a refresh from fetching again.
                // With ExpDate at 10:00:00, a call at 10:06:01 (361 s) refetches and one at
                // 10:05:59 reuses the key. If a fetch fails quietly, ExpDate stays old and the
                // next encrypted call tries again.
                if (isEncr)
                {
                    var dt = DateTime.Now - ServiceRequestV2.ExpDate;
                    if (dt.TotalSeconds > 360)
                    {
                        lock (thisLock)
                        {
                            dt = DateTime.Now - ServiceRequestV2.ExpDate;
                            if (dt.TotalSeconds > 360)
                            {
                                GetSecurityKey(client, baseUrl);
                            }
                        }
                    }
                    requestEncryptKey = EncryptKey;
                }

                // For type 1, the okLis path logs to lisLog, the oldHisInterface path to pacsLog,
                // and every other path, okPacs included, to requestLog.
                log4net.ILog log;
                if (type == 1)
                {
                    var printLog = true;
                    var isLis = false;
                    if (ApiPath.Contains("/registration/his/okLis") || ApiPath.Contains("/registrationgroup/appCommon/oldHisInterface"))
                    {
                        printLog = false;
                        if (ApiPath.Contains("/registration/his/okLis"))
                        {
                            isLis = true;
                        }
                    }
                    log = printLog ? requestLog : isLis ? lisLog : pacsLog;
                }
                else
                {
                    if (type == 4 || type == 5)
                    {
                        log = eleLog;
                    }
                    else
                    {
                        log = thirdLog;
                    }
                }
                var cCode = Code;
                if (type == 1)
                {
                    // An encrypted type 1 call sends the whole query DES-encrypted as data, with
                    // Code in clear. For example, "a=1&b=2" becomes "?code=<Code>&data=<cipher>".
                    // With no args it still carries "?code=".
                    if (!string.IsNullOrEmpty(q))
                    {
                        if (isEncr)
                        {
                            var encq = DeEncryption.EncryptDes(q, requestEncryptKey);
                            q = "?code=" + cCode + "&data=" + encq;
                        }
                        else
                        {
                            q = "?" + q;
                        }
                    }
                    else if (isEncr)
                    {
                        q = "?code=" + cCode;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(q))
                    {
                        q = "?" + q;
                    }
                }

                tmp.cacheKey = "";
                string url = baseUrl + (string.IsNullOrEmpty(ApiPath) ? "" : "/" + ApiPath.TrimStart('/')) + q;
                if (ApiPath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || ApiPath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    // A whole address as the api goes there as it stands.
                    url = ApiPath + q;
                }
                // The duplicate-check key starts with the full URL, so two calls count as the same
                // only if URL and body both match.
                if (METHOD_POST.Equals(Method) || METHOD_PUT.Equals(Method))
                {
                    tmp.cacheKey = url;
                    HttpContent httpContent = null;
                    var reqWithEncrypt = new RequestWithEncrypt();
                    // Data is serialized with default names, DES-encrypted, and wrapped in a
                    // RequestWithEncrypt with Code and a Json flag. The envelope is always sent as
                    // camelCase JSON, whether DataType is form or json. File bodies are never
                    // encrypted. With empty Data, an error is logged and the envelope goes without
                    // data.
                    if (isEncr && !DATA_TYPE_FILE.Equals(DataType))
                    {
                        reqWithEncrypt.Code = Code;
                        if (DATA_TYPE_JSON.Equals(DataType))
                        {
                            reqWithEncrypt.Json = true;
                        }
                        else
                        {
                            reqWithEncrypt.Json = false;
                        }
                        if (Data?.Count > 0)
                        {
                            var jsData = JsonConvert.SerializeObject(Data);
                            tmp.cacheKey += jsData;
                            reqWithEncrypt.Data = DeEncryption.EncryptDes(jsData, requestEncryptKey);
                        }
                        else
                        {
                            log.Error($"{url}，参数为 null ，加密数据接口将返回500错误！");
                        }
                        httpContent = new StringContent(JsonConvert.SerializeObject(reqWithEncrypt, CamelCaseSettings));
                        httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    } else if (DATA_TYPE_FORM.Equals(DataType))
                    {
                        Dictionary<string, string> postData = new Dictionary<string, string>();
                        Data.ToList().ForEach(kv =>
                        {
                            tmp.cacheKey += string.Format("{0}={1}", kv.Key, kv.Value);
                            postData[kv.Key] = kv.Value?.ToString();
                        });
                        httpContent = new FormUrlEncodedContent(postData.ToList());
                        httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    else if (DATA_TYPE_JSON.Equals(DataType))
                    {
                        // The duplicate-check key uses the serialized Data before any
                        // type-specific change. Type 4 sends only the "image" entry's text as the
                        // body. Type 8 AES-CBC encrypts the JSON with SecurityKey and the sendIv
                        // header, which must both be present.
                        var jsData = JsonConvert.SerializeObject(Data);
                        tmp.cacheKey += jsData;
                        if (type == 4)
                        {
                            jsData = Data["image"].ToString();
                        }
                        else if (type == 8)
                        {
                            var key = SecurityKey;
                            var iv = Headers["sendIv"];
                            jsData = EncryptUtil.AesCbcEncrypt(jsData, key, iv);
                            log.Info("加密请求：" + jsData);
                        }
                        httpContent = new StringContent(jsData);
                        httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    }
                    else if (DATA_TYPE_FILE.Equals(DataType))
                    {
                        // FileInfo entries are opened and sent with a MIME type taken from the
                        // file name. Stream entries go as octet-stream under the file name "file".
                        // Anything else becomes a text field, with null as "".
                        var content = new MultipartFormDataContent();
                        this.Data.ToList().ForEach(kv =>
                        {
                            var fileInfo = kv.Value as FileInfo;
                            if (fileInfo != null)
                            {
                                var sCont = new StreamContent(fileInfo.OpenRead());
                                sCont.Headers.ContentType = new MediaTypeHeaderValue(MimeMapping.GetMimeMapping(fileInfo.Name));
                                content.Add(sCont, kv.Key, fileInfo.Name);
                                tmp.cacheKey += kv.Key + "=" + fileInfo.FullName;
                            }
                            else if (kv.Value is Stream stream)
                            {
                                var sCont = new StreamContent(stream);
                                sCont.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                                content.Add(sCont, kv.Key, "file");
                                tmp.cacheKey += kv.Key + "=Stream";
                            }
                            else
                            {
                                tmp.cacheKey += string.Format("{0}={1}", kv.Key, kv.Value);
                                content.Add(new StringContent(kv.Value?.ToString() ?? ""), kv.Key);
                            }
                        });
                        httpContent = content;
                    }
                    else
                    {
                        throw new Exception($"未实现的请求数据编码类型 {DataType} ");
                    }
                    // The MD5 of the key is stored in MemoryCache.Default for one second, and the
                    // lock makes check and store one step across threads. Two identical POSTs 0.5
                    // s apart make the second throw before sending; at 1.2 s apart both go. The
                    // key is stored before sending, so a failed call also blocks a retry within
                    // that second.
                    if (!IsIgnoreTimeCheck && !string.IsNullOrEmpty(tmp.cacheKey))
                    {
                        lock (thisCacheObj)
                        {
                            var md5key = NetUtils.Md5(tmp.cacheKey);
                            if (GetCache(md5key) != null)
                            {
                                var errMsg = $"{ApiPath}，一秒内请求了多次相同参数的接口";
                                log.Error(errMsg);
                                throw new Exception(errMsg);
                            }
                            SetCache(md5key, thisCacheObj);
                        }
                    }
                    if (METHOD_POST.Equals(Method))
                    {
                        response = client.PostAsync(new Uri(url), httpContent).Result;
                    }
                    else
                    {
                        response = client.PutAsync(new Uri(url), httpContent).Result;
                    }
                }
                else if (METHOD_GET.Equals(Method))
                {
                    response = client.GetAsync(new Uri(url)).Result;
                }
                else if (METHOD_DELETE.Equals(Method))
                {
                    response = client.DeleteAsync(new Uri(url)).Result;
                }
                else
                {
                    throw new Exception($"未实现的请求类型 {Method} ");
                }
                
                // Any non-success HTTP status logs the request message and Data and throws without
                // reading the body.
                if (!response.IsSuccessStatusCode)
                {
                    log.Error(url + "，请求异常，请求报文：" + response.RequestMessage?.ToString());
                    log.Error("原始请求数据：" + JsonConvert.SerializeObject(Data));
                    throw new NetworkException("请求服务时发生了异常！" + response.ReasonPhrase);
                }

                // Calls to decodeTokenNew never log info. For other paths, NotPrintLog decides.
                var isPrintLog = !ApiPath.Contains("/appCommon/decodeTokenNew");
                if(isPrintLog)
                {
                    isPrintLog = !IsNotPrintLog;
                }
                var res = response.Content.ReadAsStringAsync().Result;
                if (isPrintLog)
                {
                    log.Info($"请求：{url}");
                    // Headers are logged only for types other than 1, which are the only ones that
                    // send them.
                    if (type > 1 && Headers.Count > 0)
                    {
                        log.Info($"请求头：{JsonConvert.SerializeObject(Headers)}");
                    }
                }
                if (METHOD_POST.Equals(Method) || METHOD_PUT.Equals(Method))
                {
                    try
                    {
                        // The try keeps a Data value that cannot be serialized from failing a call
                        // that already succeeded; only the parameter log is skipped.
                        var postParams = JsonConvert.SerializeObject(Data);
                        if (isPrintLog)
                        {
                            log.Info($"参数：{postParams}");
                        }
                    }
                    catch { }
                }
                // An empty body throws even when checkResult is false.
                if (string.IsNullOrEmpty(res))
                {
                    throw new ServerException("服务器响应为空！");
                }
                // Decrypts with the per-call key snapshot. When DecodeDES gives a blank result, a
                // reply that starts with <!DOCTYPE or ends with </html> is kept as it is and goes
                // on to parsing. Any other such reply is logged and thrown as a ServerException
                // carrying the raw text.
                if (isEncr)
                {
                    var decry = DeEncryption.DecodeDES(res, requestEncryptKey);
                    if (string.IsNullOrWhiteSpace(decry))
                    {
                        if (!res.StartsWith("<!DOCTYPE")
                            && !res.EndsWith("</html>"))
                        {
                            log.Error("请求错误：Code==>" + Code + ",Message==>" + res);
                            throw new ServerException(res);
                        }
                    }
                    else
                    {
                        res = decry;
                    }
                }
                // Type 8 logs its reply only after AES decryption below.
                if (isPrintLog && type != 8)
                {
                    log.Info($"原始响应：{res}{Environment.NewLine}");
                }

                JToken jsonData = null;
                if (type == 8)
                {
                    _ = Headers["status"];
                    var key = SecurityKey;
                    var iv = Headers["sendIv"];
                    log.Info("解密前：" + res);
                    // Decrypts with the same key and IV that encrypted the request body.
                    res = EncryptUtil.AesCbcDecrypt(res, key, iv);
                    log.Info($"原始响应：{res}{Environment.NewLine}");
                    jsonData = JsonConvert.DeserializeObject<JToken>(res);
                }
                else if(type == 99)
                {
                    try
                    {
                        jsonData = JsonConvert.DeserializeObject<JToken>(res);
                    }
                    catch (Exception)
                    {
                        jsonData = JToken.FromObject(res);
                    }
                }
                else
                {
                    jsonData = JsonConvert.DeserializeObject<JToken>(res);
                }
                // The envelope's status must be 200. On 403 an OnAuthError handler returning true
                // suppresses the exception. On 500 with "NO AUTH" the key is fetched again at
                // once, but the call still throws. With the message "success_tip_msg", the text in
                // result is thrown instead of the message.
                if (checkResult)
                {
                    var status = jsonData.Value<int>("status");
                    var resultMessage = jsonData["message"]?.ToString();
                    if (status != 200)
                    {
                        var stop = false;
                        if (status == 403 && OnAuthError != null)
                        {
                            stop = OnAuthError(this, new EventArgs());
                        }
                        else if (status == 500 && "NO AUTH".Equals(resultMessage))
                        {
                            //未授权，重新获取密钥
                            GetSecurityKey(client, baseUrl);
                        }
                        if (!stop)
                        {
                            if ("success_tip_msg".Equals(resultMessage))
                            {
                                throw new ServerException(jsonData["result"]?.ToString());
                            }
                            else
                            {
                                throw new ServerException(resultMessage);
                            }
                        }
                    }
                    // The new token replaces the shared Token for all later calls in the process.
                    // This only happens when checkResult is true.
                    if (response.Headers.TryGetValues("Xc-Token", out IEnumerable<string> newToken) && newToken.Any())
                    {
                        Token = newToken.First();
                    }
                }

                // ResponseEntityV2 applies its own status check, which throws even when
                // checkResult is false.
                var response1 = new ResponseEntityV2(jsonData, type);
                if (!response1.Status)
                {
                    throw new ServerException(response1.Message);
                }
                result.ResponseEntity = response1;
                result.ServiceResult = res;
                result.Status = true;
            }
            // Runs after the HttpClient is disposed. Status is always true here, since every
            // failure has already thrown.
            OnLoaded?.Invoke(this, new LoadedEventV2(result.ResponseEntity.Status, result));
            return result;
        }

        /// <summary>
        /// Uses an absolute expiry, one second by default. Set replaces any existing entry under
        /// the same key.
        /// </summary>
        public static void SetCache(string md5key, object obj, int seconds = 1)
        {
            var cachePolicy = new System.Runtime.Caching.CacheItemPolicy
            {
                AbsoluteExpiration = DateTime.Now.AddSeconds(seconds)
            };
            System.Runtime.Caching.MemoryCache.Default.Set(md5key, obj, cachePolicy);
        }

        /// <summary>
        /// Returns null when the key is absent or expired, and also when the cache lookup throws.
        /// </summary>
        public static object GetCache(string md5key)
        {
            try
            {
                return System.Runtime.Caching.MemoryCache.Default[md5key];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs the blocking Request on the thread pool. Its exceptions surface when the task is
        /// awaited. The url argument is passed on as newUrl.
        /// </summary>
        public Task<ResponseEntityV2> RequestAsync(string url = "", bool checkResult = true, int type = 1)
        {
            return Task.Run(() => Request(url, checkResult, type).ResponseEntity);
        }

        /// <summary>
        /// These helpers always use the defaults: type 1, checkResult true and no base override.
        /// </summary>
        public async Task<List<object>> RequestList()
        {
            var result = await RequestAsync();
            return result.Dynamics();
        }

        public async Task<object> RequestOne()
        {
            var result = await RequestAsync();
            return result.One();
        }

        /// <summary>
        /// filed is passed on unchanged as the field to read from the reply, "result" by default.
        /// </summary>
        public async Task<List<T>> RequestList<T>(string filed = "result")
        {
            var result = await RequestAsync();
            return result.List<T>(filed);
        }

        public async Task<T> RequestOne<T>(string filed = "result")
        {
            var result = await RequestAsync();
            return result.One<T>(filed);
        }

        /// <summary>
        /// POST is already the constructor default, so only the path is set here.
        /// </summary>
        public static ServiceRequestV2 Post(string api = "")
        {
            return new ServiceRequestV2
            {
                ApiPath = api
            };
        }

        public static ServiceRequestV2 Get(string api = "")
        {
            return new ServiceRequestV2
            {
                Method = METHOD_GET,
                ApiPath = api
            };
        }

        public static ServiceRequestV2 Delete(string api = "")
        {
            return new ServiceRequestV2
            {
                Method = METHOD_DELETE,
                ApiPath = api
            };
        }

        public static ServiceRequestV2 Put(string api = "")
        {
            return new ServiceRequestV2
            {
                Method = METHOD_PUT,
                ApiPath = api
            };
        }

        /// <summary>
        /// Seconds, applied as HttpClient.Timeout when Request runs.
        /// </summary>
        public ServiceRequestV2 SetTimeout(double timeout)
        {
            this.Timeout = timeout;
            return this;
        }

        /// <summary>
        /// Holds the duplicate-check key while the body branches, including their ForEach lambdas,
        /// append to it.
        /// </summary>
        private sealed class CacheKeyHolder
        {
            public string cacheKey;
        }
    }
}
