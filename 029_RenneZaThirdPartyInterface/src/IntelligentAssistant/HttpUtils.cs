using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// Posts JSON to the assistant's REST service and returns its reply as T; a ResponseEntityV2
    /// carries the whole reply text in Data. The reply text stays readable through GetResult on
    /// the calling thread until its next post.
    /// </summary>
    internal static class HttpUtils
    {
        [ThreadStatic]
        private static string result;

        public static string GetResult()
        {
            return result;
        }

        public static T HttpPost<T>(string url, object data, IDictionary<string, string> headers = null)
        {
            result = null;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=utf-8";
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                result = reader.ReadToEnd();
            }
            JToken reply = JToken.Parse(result);
            if (typeof(T) == typeof(ResponseEntityV2))
            {
                return (T)(object)new ResponseEntityV2(reply, 99);
            }
            return reply.ToObject<T>();
        }
    }

    /// <summary>
    /// The assistant's error log (log4net).
    /// </summary>
    internal static class SystemLogging
    {
        public static void LogError(string message, Exception e = null)
        {
            RenneZa.His.Common.LogUtil.GetErrorLogger(typeof(IFlytekPlug)).Error(message, e);
        }
    }
}
