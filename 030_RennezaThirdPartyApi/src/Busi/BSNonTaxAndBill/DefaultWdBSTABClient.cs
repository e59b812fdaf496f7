/*
 * Sends a request to the non-tax gateway either through a native library or as an HTTP POST, and
 * turns the reply into a typed response. Execute validates the request, builds the payload with
 * BuildRequestMessage, signs a sorted parameter set with an MD5 over the app key, then picks the
 * transport by whether the request implements ICallDllInterface. Replies are base64-decoded and,
 * unless parsing is disabled, read as JSON. Validation failures, transport failures and gateway
 * errors all come back as response objects rather than exceptions.
 */
using EasyHttp.Http;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

using RenneZa.Common.Encrypt;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.DLL;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill
{
    /// <summary>
    /// 默认的百胜非税客户端
    /// 同时支持DLL,HTTP(s)两种调用方式
    /// </summary>
    public class DefaultWdBSTABClient : EltaLiaBase
    {
        private string appId;
        private string appKey;
        private string agencyCode;
        private string regionCode;
        private string serverUrl;
        private string format = "json";
        /// <summary>
        /// One HttpClient per instance, set up once in the constructor to accept JSON with UTF-8
        /// content, and reused for every HTTP call this client makes.
        /// </summary>
        private HttpClient httpClient;

        private string leftKey = null;
        private string rightKey = null;




        /// <summary>
        /// 默认的构造函数
        /// </summary>
        /// <param name="appId">提供给第三方系统调用的ID</param>
        /// <param name="appKey">提供给第三方系统调用的密钥</param>
        /// <param name="serverUrl">百胜非税的调用地址</param>
        /// <param name="agencyCode">财政机构编码</param>
        /// <param name="regionCode">地市代码。如不填则默认最高值（6位）</param>
        public DefaultWdBSTABClient(string appId, string appKey, string serverUrl, string agencyCode, string regionCode = "")
        {            
            this.appId = appId;
            this.appKey = appKey;
            this.agencyCode = agencyCode;
            this.regionCode = regionCode;
            this.serverUrl = serverUrl;

            httpClient = new HttpClient();

            httpClient.Request.Accept = HttpContentTypes.ApplicationJson;
            httpClient.Request.ContentEncoding = HttpContentEncoding.UTF8;

            //初始化密钥
            if (appKey.Length >= 16)
            {
                // A null appKey throws at the length check above. With a 20-character key, leftKey
                // is its first 16 characters and rightKey is the remaining 4 padded with '0' to
                // 16. Characters past the 32nd are dropped.
                leftKey = appKey.Substring(0, 16);
                rightKey = appKey.Substring(16, appKey.Length - 16 >= 16 ? 16 : appKey.Length - 16);
                rightKey = rightKey.PadRight(16, '0');
            }
            else
            {
                // A key shorter than 16, such as "abc", gives leftKey "abc" followed by 13 zeros
                // and a rightKey of 16 zeros. Both halves are then padded with '0' again, to 32
                // characters.
                leftKey = appKey.PadRight(16, '0');
                rightKey = "".PadRight(16, '0');
            }
            leftKey = leftKey.PadRight(32, '0');
            rightKey = rightKey.PadRight(32, '0');
        }





        /// <summary>
        /// 默认的接口执行方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                // When validation fails nothing is sent, and the exception's code and message go
                // into an error response.
                request.Validate();
            }
            catch (WdException ex)
            {
                return (createErrorResponse<T>(ex.ErrorCode, ex.ErrorMsg));
            }


            //业务发起加密步骤
            //组成参数
            //1、包含标志位、应用id、格式、时间、版本号、区划代码、财政机构编码、flag、唯一标识。
            //2、对参数排序，按照小写参数字母顺序，如果后一个比前一个小，则统一后移。
            //3、拼接APPKEY+"加密数据按照已排序的顺序进行拼接"+APPKEY
            //4、最后求出md5值
            var bizToken = new WdDictionary()
            {
                { "serviceName", request.ServiceName },
                { "appId", appId},
                { "format", format},
                { "timeStamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                { "version", "2.0"},
                { "regionCode", regionCode },//地区是地市级 6位，非地市级 4 为
                { "agencyCode", agencyCode},
                { "bizEncryptType", "MD5"},  //bizEncryptType 必须为 MD5
                { "nonstr", Guid.NewGuid().ToString("N")},
                { "bizRequestMessage", BuildRequestMessage<T>(request) }
            }.OrderBy(pair => pair.Key)
            .ToDictionary(pair => pair.Key, pair => pair.Value);
            // The values were ordered by key with the default string comparer. The signature input
            // is appKey, then those values joined without separators, then appKey again. param is
            // reused below to hold the decoded reply.
            var param = appKey + string.Join("", bizToken.Values) + appKey;
            // bizToken is added after sorting, so its own value is not part of what it signs. The
            // hash is 32 hex characters in upper case.
            bizToken.Add("bizToken", EncryptProvider.Md5(param, MD5Length.L32).ToUpper());

            // This key=value&... string is not URL-encoded. The library path receives it, and
            // ReqBody records it.
            string paramStr = CreateLinkStringUrlencode(bizToken);

            //如果接口类型需要操作DLL的，则优先调用DLL接口，同一个client不能同时使用HTTP和DLL方式访问
            try
            {
                // The transport is chosen per request type. initParams must return 1, or the call
                // ends as an error response with code D00100.
                if (request is ICallDllInterface)
                {
                    var res = CallDll.initParams(serverUrl, appId, appKey);
                    if (res != 1)
                    {
                        throw new Exception("调用initParams接口初步化网络连接错误！");
                    }

                    //循环调用网络服务端
                    StringBuilder SB3 = new StringBuilder(1024);
                    // The library call repeats, with no limit on attempts, until it writes a
                    // non-blank reply into SB3. That reply is base64 text.
                    do
                    {
                        CallDll.callagency3intfc(new StringBuilder(paramStr), SB3);
                    }
                    while (string.IsNullOrWhiteSpace(SB3.ToString()));
                    
                    param = EncryptProvider.Base64Decrypt(SB3.ToString());
                }
                else
                {
                    // On the HTTP path every signed parameter travels in the query string, with
                    // each value escaped and null sent as empty. The POST body is empty.
                    var reqUrl = serverUrl + "/invoke?" + string.Join("&", bizToken.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? "")));

                    var result = httpClient.Post(reqUrl, null, "application/x-www-form-urlencoded", null);

                    // Any status other than 200 becomes an exception. The catch below turns it,
                    // like every transport error, into an error response with code D00100.
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        param = EncryptProvider.Base64Decrypt(result.RawText);
                    }
                    else
                    {
                        throw new Exception("代理网关发起代理请求出错:" + result.RawText);
                    }
                }
            }
            catch (Exception ex)
            {
                return this.createErrorResponse<T>("D00100", ex.Message);
            }


            T respons = default(T);

            //将响应按照会成功的情况解析，然后将错误时的单个值解析，确保不丢失
            if (IsDisableParser)
            {
                respons = Activator.CreateInstance<T>();
                respons.ResBody = param;
            }
            else
            {
                if (format.Equals("json"))
                {
                    // A top-level gwExecResult object marks a gateway error. Its resultCode and
                    // resultMessage are copied onto an empty T when T derives from WdBSTABReponse.
                    // Otherwise the bizResponseMessage member is deserialized into T.
                    JObject rs = JObject.Parse(param);
                    if (rs.ContainsKey("gwExecResult"))
                    {//如果父元素出现异常
                        respons = Activator.CreateInstance<T>();
                        var errorinfo = rs["gwExecResult"] as JObject;
                        var respbase = respons as WdBSTABReponse;
                        if (respbase != null)
                        {
                            respbase.ErrMsg = errorinfo.GetValue("resultMessage").ToString();
                            respbase.ErrorCode = errorinfo.GetValue("resultCode").ToString().ToString();
                        }
                    }
                    else
                    {
                        respons = JsonNewtonsoft.FromJSON<T>(rs.GetValue("bizResponseMessage").ToString());
                    }

                }
            }

            // respons stays null when parsing is enabled and format is not json.
            if (respons != null)
            {
                respons.ResBody = param;
                respons.ReqUrl = this.serverUrl;
                respons.ReqBody = paramStr;
            }
            return respons;
        }



        /// <summary>
        /// 构造请求报文
        /// 先生成Jsonstr，再对jsonstr进行Base64编码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        private string BuildRequestMessage<T>(IWdRequest<T> request) where T : WdResponse
        {
            // Requests implementing ICusGenJsonInterface supply their own JSON; all others have
            // their BuildParams result serialized without indentation. The JSON is prefixed with
            // an XML declaration naming UTF-8 and then base64-encoded.
            var reqmessage = "";
            var task = request as ICusGenJsonInterface;
            if (task != null)
            {
                reqmessage = task.GenJsonData(null);
            }
            else
            {
                reqmessage = Newtonsoft.Json.JsonConvert.SerializeObject(request.BuildParams(), Newtonsoft.Json.Formatting.None);
            }
            var parmobj = new JObject();
            parmobj.Add("bizRequestMessage", reqmessage);

            //构造请求报文
            return Base64Helper.EncodeBase64(Encoding.UTF8.BodyName, "<?xml version=\"1.0\" encoding=\"" + Encoding.UTF8.BodyName + "\"?>" + reqmessage + "");
        }

        /// <summary>
        /// 创建错误时的通用响应报文
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            // T needs a public parameterless constructor. Error fields are set only when format is
            // json and T derives from WdBSTABReponse; otherwise an empty T is returned.
            var rsp = Activator.CreateInstance<T>();

            if (format.Equals("json"))
            {
                var resp = rsp as WdBSTABReponse;
                if (resp != null)
                {
                    resp.ErrorCode = errCode;
                    resp.ErrMsg = errMsg;
                }
            }

            return rsp;
        }

        /// <summary>
        /// 这里的签名不同与其他，字典序是根据小写后的字符进行比较的
        /// 获取按照小写后参数名后的KEY的字典序
        /// </summary>
        /// <param name="dicArray"></param>
        /// <param name="code"></param>
        /// <param name="urlEncode"></param>
        /// <returns></returns>
        public static string CreateLinkStringUrlencode(Dictionary<string, string> dicArray, Encoding code = null, bool urlEncode = false)
        {
            if (code == null) code = Encoding.UTF8;
            StringBuilder str = new StringBuilder();
            // Pairs are joined in the dictionary's enumeration order and nothing is sorted here,
            // which is why Execute sorts before calling this.
            var keys = dicArray.ToList();

            foreach (var temp in keys)
            {
                // Null values become empty strings. When urlEncode is true each value, never the
                // key, is URL-encoded with the given encoding, which defaults to UTF-8.
                str.Append(temp.Key + "=" + (!urlEncode ? temp.Value ?? "" : System.Web.HttpUtility.UrlEncode(temp.Value ?? "", code)) + "&");
            }

            //去掉最后一个&
            int strLen = str.Length;
            str.Remove(strLen - 1, 1);

            return str.ToString();
        }
    }
}
