/*
 * Response envelope carrying sign, noise and the decoded data object, with success meaning
 * Data.Result equals "S0000". Subclasses read Message fields through GetValueFromMessageBody,
 * which parses Data.Message as JSON on each call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill
{
    [Serializable]
    public class WdMEBResponse : WdResponse
    {
        /// <summary>
        /// 签名
        /// </summary>
        private string sign;
        /// <summary>
        /// 随机数
        /// </summary>
        private string noise;

        private ResultData data;

        /// <summary>
        /// 签名
        /// </summary>
        public string Sign { get => sign; set => sign = value; }

        /// <summary>
        /// 随机数
        /// </summary>
        public string Noise { get => noise; set => noise = value; }

        public ResultData Data { get => data; set => data = value; }

        public override bool IsError { get { return (Data == null || !Data.Result.Equals("S0000")); } }
        public override bool Success { get { return !IsError; } }

        protected string GetValueFromMessageBody(string key)
        {
            if (!string.IsNullOrEmpty(ResBody))
            {
                JObject jo = JObject.Parse(Data.Message);
                if (jo != null)
                {
                    // A missing key yields null rather than "", and callers using TryParse then
                    // fall back to 0.
                    return jo[key]?.ToString();
                }
            }
            return "";
        }

    }
}
