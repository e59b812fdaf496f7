/*
 * Builds RSA-signed HTTP requests for an open platform. InitRequestFormParam reads a
 * pipe-separated HIS system parameter into the shared static RequestUrl, HospitalCode and OrgCode.
 * RequestForGet signs the sorted query parameters and RequestForPost signs a SHA-256 digest of the
 * JSON body, each combined with a timestamp. InitHeadersBeforeRequest then attaches the app id,
 * both codes, the signature and that same timestamp as headers. Because the codes are shared
 * statics, InitRequestFormParam must run before requests are built, or the headers carry whatever
 * values were last set.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Org.BouncyCastle.Security;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen.Utils
{
    /// <summary>
    /// 筑云开放平台工具类
    /// </summary>
    public class ZyOpenPlatformUtil
    {
        public static readonly string APP_SECRET = "YOUR_APP_PRIVATE_KEY";
        public static readonly string APP_ID = "YOUR_APP_ID";
        /// <summary>
        /// Stays empty until InitRequestFormParam finds the service enabled.
        /// </summary>
        public static string RequestUrl = "";

        // 机构码
        public static string OrgCode = "";

        // 医院代码
        public static string HospitalCode = "";

        /// <summary>
        /// 申请类别
        /// </summary>
        public static Dictionary<Object, Object> ApplyType = new Dictionary<object, object>
        {
            { "1", "紧急绿色通道" },
            { "2", "纳入疑似" }
        };

        /// <summary>
        /// 申请级别
        /// </summary>
        public static Dictionary<Object, Object> ApplyLevel = new Dictionary<object, object>
        {
            { "1", "重症" },
            { "2", "危症" }
        };

        /// <summary>
        /// 性别
        /// </summary>
        public static Dictionary<Object, Object> Sex = new Dictionary<object, object>
        {
            { "2", "女" },
            { "1", "男" },
            { "9", "未知" }
        };

        /// <summary>
        /// 申请单来源
        /// </summary>
        public static Dictionary<Object, Object> ApplySource = new Dictionary<object, object>
        {
            { "1", "门诊患者" },
            { "2", "急诊患者" },
            { "3", "住院病人" },
            { "4", "外地来筑人员" },
            { "5", "已确诊的新冠肺炎" },
            { "6", "疑似患者" }
        };

        /// <summary>
        /// 初始化接口请求信息
        /// </summary>
        public static void InitRequestFormParam()
        {
            // Reset first so a missing or disabled parameter leaves no earlier URL behind;
            // HospitalCode and OrgCode are not reset and keep their previous values.
            RequestUrl = "";
            // Key地址|已配置已启动|医院编码|机构码
            String hisParam = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100096, "", false);
            if (string.IsNullOrEmpty(hisParam))
            {
                return;
            }
            // RemoveEmptyEntries drops blank segments, so a value with an empty field, such as
            // "url||H1|O1", yields three parts and throws instead of shifting the fields.
            var values = hisParam.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length != 4)
            {
                throw new Exception("HIS参数100096应该为四位值。请检查后再重试");
            }

            // Only "1" in the second field enables the interface; any other flag leaves RequestUrl
            // empty without an error.
            if ("1".Equals(values[1]))
            {
                // For example, ".../api/indexctrl" becomes ".../api".
                RequestUrl = values[0].Replace("/indexctrl", "");
                HospitalCode = values[2];
                OrgCode = values[3];
            }
        }

        /// <summary>
        /// 请求时进行签名
        /// </summary>
        /// <param name="apiPath"></param>
        /// <param name="paramsMap"></param>
        /// <returns></returns>
        public static ServiceRequestV2 RequestForGet(string apiPath, Dictionary<string, object> paramsMap)
        {
            // 根据参数名按照字典序排列
            var builder = new StringBuilder("");
            // A null or empty map leaves the builder empty, so only the timestamp is signed and
            // the URL ends with "?".
            if (paramsMap?.Count > 0)
            {
                // Keys are ordered with the default string comparer; a source Dictionary cannot
                // hold duplicate keys.
                IEnumerator<KeyValuePair<string, object>> enumerator = (new SortedDictionary<string, object>(paramsMap)).GetEnumerator();
                if (enumerator != null)
                {
                    while (enumerator.MoveNext())
                    {
                        string key = enumerator.Current.Key;
                        string value = enumerator.Current.Value?.ToString() ?? "";
                        // Null or empty values are skipped for both the signature and the query
                        // string, so the two stay identical.
                        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                        {
                            // 预签名字符串 审批类型=1&医院code=ABC&
                            builder.Append(key + "=" + value + "&");
                        }
                    }
                    if (builder.Length > 0)
                    {
                        // Removes the trailing "&" left by the last pair.
                        builder.Length -= 1;
                    }
                }
            }

            var timestamp = DateTimeUtil.DateTimeToLongTimeStamp(null);
            // For {b:2, a:1, c:null}, the signed text is "a=1&b=2" followed directly by the
            // timestamp digits, with no separator.
            string sign = GetSign(builder + "" + timestamp, APP_SECRET);

            // Values go into the URL without encoding, exactly as they were signed.
            var request = ServiceRequestV2.Get($"{apiPath}?{builder}");
            // The header timestamp must be the same value that was signed.
            InitHeadersBeforeRequest(request, sign, timestamp + "");
            return request;
        }

        /// <summary>
        /// 请求时进行签名
        /// </summary>
        /// <param name="requestV2"></param>
        /// <returns></returns>
        public static ServiceRequestV2 RequestForPost(ServiceRequestV2 requestV2)
        {
            var json = JsonConvert.SerializeObject(requestV2.Data);
            var timestamp = DateTimeUtil.DateTimeToLongTimeStamp(null);
            // The digest of JSON plus timestamp is hex-encoded, and that hex string, not the raw
            // JSON, is what gets signed.
            var sha256 = RsaUtil.ToHexString(DigestUtilities.CalculateDigest("SHA-256", Encoding.UTF8.GetBytes(json + timestamp)));
            string sign = GetSign(sha256, APP_SECRET);

            InitHeadersBeforeRequest(requestV2, sign, timestamp + "");
            return requestV2;
        }

        /// <summary>
        /// 进行签名
        /// </summary>
        /// <param name="preStr">预签名字符串</param>
        /// <param name="appSecret">私钥</param>
        /// <returns></returns>
        private static string GetSign(string preStr, string appSecret)
        {
            // SHA256
            var rsa = RsaUtil.LoadPrivateKey(appSecret, "SHA256withRSA");
            var dataBytes = Encoding.UTF8.GetBytes(preStr);
            // SHA256withRSA signature over the UTF-8 bytes, returned as Base64.
            return Convert.ToBase64String(rsa.SignData(dataBytes, "SHA256"));
        }

        /// <summary>
        /// 设置请求头
        /// </summary>
        /// <param name="responseV2"></param>
        /// <param name="sign">签名数据</param>
        /// <param name="timestamp"></param>
        public static void InitHeadersBeforeRequest(ServiceRequestV2 responseV2, string sign, string timestamp)
        {
            // Reads the static codes set by InitRequestFormParam.
            responseV2.Header("appid", APP_ID);
            responseV2.Header("sinature_type", "RSA");
            responseV2.Header("org_code", OrgCode);
            responseV2.Header("hospital_code", HospitalCode);
            responseV2.Header("sign", sign);
            responseV2.Header("timestamp", timestamp);
        }
    }
}
