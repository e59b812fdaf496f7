using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace RenneZa.ThirdParty.Api.Busi.MSISS
{
    /// <summary>
    /// Fields map the top-level reply keys. Each subclass reads its own payload from output.
    /// </summary>
    [Serializable]
    public abstract class WdMSISSReponse : WdResponse
    {
        /// <summary>
        /// 出参集合
        /// 返回值类型: int?
        /// 取值说明：0-成功；-1-身份认证失败；-2-调用异常；404-业务异常
        /// </summary>
        [JsonProperty("infcode")]
        public int? InfCode { get; set; }

        /// <summary>
        /// 出参集合
        /// 返回值类型: string
        /// </summary>
        [JsonProperty("inf_refmsgid")]
        public string InfRefMsgId { get; set; }
        /// <summary>
        /// 出参集合
        /// 返回值类型: string
        /// </summary>
        [JsonProperty("refmsg_time")]
        public string RefmsgTime { get; set; }
        /// <summary>
        /// 出参集合
        /// 返回值类型: string
        /// </summary>
        [JsonProperty("respond_time")]
        public string RespondTime { get; set; }


        /// <summary>
        /// 出参集合
        /// 返回值类型: string
        /// </summary>
        [JsonProperty("err_msg")]
        public string ErrMsg { get; set; }

        /// <summary>
        /// 出参集合
        /// 返回值类型: object
        /// </summary>
        [JsonProperty("output")]
        public object Output { get; set; }

        /// <summary>
        /// Only -1, -2 and 404 count as errors. The -3 code set by the client, and a null code,
        /// do not, so those responses skip the warning log.
        /// </summary>
        public override bool IsError
        {
            get
            {
                //业务系统出错，身份鉴别错误
                return (InfCode == -1 || InfCode == -2 || InfCode == 404);
            }
        }

        /// <summary>
        /// Receives the output token, which may be null when the reply has none.
        /// </summary>
        public abstract void AnalysisData(JToken data);
    }
}
