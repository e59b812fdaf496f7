using System;
using RenneZa.ThirdParty.Api.Busi.ComLib.Enum;

namespace RenneZa.ThirdParty.Api.Busi.DIP.Domain.Resp
{
    /// <summary>
    /// 月度生成质控报告集合
    /// </summary>
    [Serializable]
    public class SettleQCResp
    {
        /// <summary>
        /// 医院统一编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("YLJGDM")]
        public string YLJGDM { get; set; }
        /// <summary>
        /// 清单流水号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("QDLSH")]
        public string QDLSH { get; set; }
        /// <summary>
        /// 医院名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("HOS_NAME")]
        public string HosName { set; get; }
        /// <summary>
        /// 生成时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty("GENERATE_DATE")]
        public DateTime GenerateDate { set; get; }
        /// <summary>
        /// 清单状态
        /// </summary>
        [Newtonsoft.Json.JsonProperty("STATUS")]
        public short Status { set; get; }
        /// <summary>
        /// 分组规则状态
        /// </summary>
        [Newtonsoft.Json.JsonProperty("GROUP_STATUS")]
        public short GroupStatus { set; get; }
        /// <summary>
        /// 清单入组失败编号和病患ID的清单列表
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ERRORINFOS")]
        public Newtonsoft.Json.Linq.JArray ErrorInfos { set; get; }
        /// <summary>
        /// 规则明细
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RULE")]
        public string Rule { set; get; }
        /// <summary>
        /// 接口处理结果提示信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MSG")]
        public string Msg { set; get; }
        /// <summary>
        /// 清单错误类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ERR_TYPE")]
        public short ErrType { set; get; }
    }


}
