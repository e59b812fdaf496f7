/*
 * Computes a request signature for a POST call and defines the types that carry the call's
 * outcome. Signature hashes the JSON body and builds a canonical request from it. It hashes that
 * request, derives a key from the client id, salt and timestamp, and HMAC-signs the timestamp plus
 * the request hash. SHA256, HMACSHA256 and HexString are the building blocks it calls, and
 * CurrentUnixTime yields a millisecond timestamp. KeDongRequestException pairs an error code with
 * a message, and KeDongResponseEntity holds the parsed result, the raw strings and any violation
 * items.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace RenneZa.ThirdParty.Interface.KeDong
{
    /// <summary>
    /// 科东验签工具类
    /// </summary>
    public class KeDongUtil
    {
        /// <summary>
        /// 生成验签值
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="clientId">服务商ID</param>
        /// <param name="salt">密钥</param>
        /// <param name="appkey">应用ID</param>
        /// <param name="requestTimestamp">请求时间</param>
        /// <param name="api">接口地址</param>
        /// <param name="body">json请求内容</param>
        /// <returns></returns>
        public static string Signature(string host, string clientId, string salt, string appkey, string requestTimestamp, string api, string body)
        {
            string method = "POST";
            string uri = api;
            string query = "";
            // The header block ends with a newline, so joining it below with another newline
            // leaves an empty line before headerKeys.
            string headers = "x-qmds-appkey:" + appkey + "\nhost:" + host + "\n";

            string headerKeys = "host;x-qmds-appkey;x-qmds-clientid";
            // The body hash is the lowercase hex SHA-256 of the UTF-8 body; an empty body still
            // hashes to a fixed 64-character value.
            string bodyHash = HexString(SHA256(body)).ToLower();
            // The six parts are joined by newlines in this order: method, path, the empty query,
            // the header block, the header names and the body hash.
            string canonicalRequest = method + "\n" + uri + "\n" + query + "\n" + headers + "\n" + headerKeys + "\n" + bodyHash;
            string hashCanonicalRequest = HexString(SHA256(canonicalRequest)).ToLower();
            // The same requestTimestamp must appear here and in the key derivation below, or the
            // two HMAC steps will not match.
            string stringToSign = requestTimestamp + "\n" + hashCanonicalRequest;
            string signKey = salt;
            // The signing key is derived first: HMAC keyed with clientId followed by salt over the
            // timestamp, rendered as hex text.
            string keying = HexString(HMACSHA256(clientId + signKey, requestTimestamp)).ToLower();
            // The hex text from the previous step, not its raw bytes, is used as the UTF-8 key for
            // the final HMAC.
            string signature = HexString(HMACSHA256(keying, stringToSign)).ToLower();

            Console.WriteLine($"验签步骤:\n1) 规范请求内容:");
            Console.WriteLine($"     method:{method}");
            Console.WriteLine($"     uri:{uri}");
            Console.WriteLine($"     query:{query}");
            Console.WriteLine($"     headers:{headers.Replace("\n", "\\n")}");
            Console.WriteLine($"     headerKeys:{headerKeys}");
            Console.WriteLine($"     bodyHash:{bodyHash}");
            Console.WriteLine($"     经过验签规范处理后的请求内容为:{canonicalRequest.Replace("\n", "\\n")}");
            Console.WriteLine($"2) 对【1】中的请求按照SHA256算法签名得到值为：{hashCanonicalRequest}");

            Console.WriteLine($"3) 生成待签名字符串:{stringToSign.Replace("\n", "\\n")}");
            // The derived key value is masked in the console output.
            Console.WriteLine($"4) 生成加密key:******");
            Console.WriteLine($"5) 对key和请求时间戳做HMACSHA256加密:{keying}");
            Console.WriteLine($"6) 对第【3】步中的待签名字符串做HMACSHA256加密得到验签值:{signature}");
            return signature;
        }
        /// <summary>
        /// HMACSHA256
        /// </summary>
        /// <param name="signKey"></param>
        /// <param name="secret"></param>
        /// <returns></returns>
        public static byte[] HMACSHA256(string signKey, string secret)
        {
            // Both the key and the message are UTF-8 encoded before hashing.
            using (System.Security.Cryptography.HMACSHA256 hmac = new System.Security.Cryptography.HMACSHA256(Encoding.UTF8.GetBytes(signKey)))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(secret));
            }
        }

        /// <summary>
        /// SHA256
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] SHA256(string data)
        {
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            return System.Security.Cryptography.SHA256.Create().ComputeHash(dataBytes);
        }

        /// <summary>
        /// 转16进制串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string HexString(byte[] bytes)
        {
            // For a null array the result is an empty string rather than null.
            string str = string.Empty;
            if (bytes != null)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff".
                    sb.Append(bytes[i].ToString("x2"));
                }
                str = sb.ToString();
            }
            return str;
        }

        /// <summary>
        /// 请求时间戳，linux时间戳
        /// </summary>
        public static long CurrentUnixTime
        {
            get
            {
                DateTime now = DateTime.Now;
                now = now.ToUniversalTime();
                // A tick is 100 ns and the constant is the tick count at the Unix epoch.
                // Subtracting it and dividing by 10000 therefore gives milliseconds since the
                // epoch, not seconds.
                return (now.Ticks - 621355968000000000L) / 10000L;
            }
        }
    }
    /// <summary>
    /// 科东接口异常
    /// </summary>
    public class KeDongRequestException : Exception
    {
        /// <summary>
        /// 错误代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// The code is kept in its own property, and the message goes to the base Exception.
        /// </summary>
        public KeDongRequestException(string code, string msg) : base(msg)
        {
            this.Code = code;
        }
    }
    /// <summary>
    /// 科东接口返回实体
    /// </summary>
    public class KeDongResponseEntity
    {
        /// <summary>
        /// 错误代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 错误描述
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 结果返回对象
        /// </summary>
        public JObject Result { get; set; }
        /// <summary>
        /// 结果字符串
        /// </summary>
        public string ResultJson { get; set; }
        /// <summary>
        /// 审方结果集
        /// </summary>
        public List<Dictionary<string, string>> ViolationItems { get; set; }
        /// <summary>
        /// 接口数据对象
        /// </summary>
        public JObject Data => Result?.Value<JObject>("data");
        /// <summary>
        /// 异常信息
        /// </summary>
        public KeDongRequestException Exception { get; set; }
        /// <summary>
        /// 调用的接口
        /// </summary>
        public string RequestApi { get; set; }
        /// <summary>
        /// 发送的内容
        /// </summary>
        public string RequestBody { get; set; }
        /// <summary>
        /// 响应内容
        /// </summary>
        public string ResponseContent { get; set; }
    }
}
