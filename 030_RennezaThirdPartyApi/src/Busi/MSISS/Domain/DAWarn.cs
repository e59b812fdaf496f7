using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// 警示信息
    /// </summary>
    [Serializable]
    public class DAWarn
    {
        /// <summary>
        /// 验证结果 ID
        /// </summary>
        [JsonProperty(PropertyName = "warn_rslt_id")]
        public string WarnRsltId { get; set; }
        /// <summary>
        /// 医疗服务机构疑似违规处理方式
        /// </summary>
        [JsonProperty(PropertyName = "dspo_way")]
        public string DspoWay { get; set; }
        /// <summary>
        /// 处理方式变更原因
        /// </summary>
        [JsonProperty(PropertyName = "dspo_way_rea")]
        public string DspoWayRea { get; set; }
    }
}
