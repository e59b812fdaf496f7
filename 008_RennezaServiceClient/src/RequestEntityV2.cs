/*
 * Holds the settings for one service request: method, API path, body data and its type, query
 * parameters, headers and timeout. It also carries three flags, for encryption, ignoring the time
 * check and not printing the log.
 */
using System.Collections.Generic;

namespace Renneza.Service.Client
{
    public class RequestEntityV2
    {
        public string Method { get; set; }
        public Dictionary<string, object> Data { get; set; }
        public string ApiPath { get; set; }
        public string DataType { get; set; }
        public double Timeout { get; set; }
        public Dictionary<string, string> QueryParams { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        /// <summary>
        /// 加密
        /// </summary>
        public bool IsEncrypt { get; set; }
        /// <summary>
        /// 忽略时效性
        /// </summary>
        public bool IsIgnoreTimeCheck { get; set; }
        /// <summary>
        /// 是否不打印log
        /// </summary>
        public bool IsNotPrintLog { get; set; }

        public RequestEntityV2()
        {
            // Every new entity starts with a Timeout of 600 unless the caller assigns another
            // value. All other properties keep their defaults of null or false.
            Timeout = 600;
        }

    }
}
