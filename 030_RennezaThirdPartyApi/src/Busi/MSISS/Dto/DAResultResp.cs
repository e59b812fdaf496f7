using System;
using System.Collections.Generic;
using log4net;
using RenneZa.ThirdParty.Api.Core;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Dto
{
    /// <summary>
    /// 审核结果返回
    /// </summary>
    [Serializable]
    public class DAResultResp
    {

        ///<summary>
        /// 审核任务-触发记录ID，唯一
        ///</summary>
        [JsonProperty(PropertyName = "jr_id")]
        public String JrId { get; set; }

        ///<summary>
        /// 规则ID，唯一
        ///</summary>
        [JsonProperty(PropertyName = "rule_id")]
        public String RuleId { get; set; }

        ///<summary>
        /// No name:item-default-label; Les than 2000 characters;
        ///</summary>
        [JsonProperty(PropertyName = "rule_name")]
        public String RuleName { get; set; }

        ///<summary>
        /// 违规内容。
        ///</summary>
        [JsonProperty(PropertyName = "vola_cont")]
        public String VolaCont { get; set; }

        ///<summary>
        ///患者ID，诊断、开药事件独有。
        ///</summary>
        [JsonProperty(PropertyName = "patn_id")]
        public String PatnId { get; set; }

        /// <summary>
        ///  就诊ID，诊断、开药事件独有。
        /// </summary>
        [JsonProperty(PropertyName = "mdtrt_id")]
        public String MdtrtId { get; set; }

        /// <summary>
        /// 审核结论详情，根据审核规则调整时，可能存在一次审核多个结果的情况。
        /// </summary>
        [JsonProperty(PropertyName = "judge_result_detail_dtos")]
        public List<DAJudgeResultDetail> JudgeResultDetailList { get; set; }

        /// <summary>
        /// 违规金额，医药费用相关才会有的属性。
        /// </summary>
        [JsonProperty(PropertyName = "vola_amt")]
        public String VolaAmt { get; set; }

        /// <summary>
        /// 违规详情，需展示在弹窗界面上的信息。违规金额、含医嘱的违规描述
        /// </summary>
        [JsonProperty(PropertyName = "vola_amt_stas")]
        public String VolaAmtStas { get; set; }

        ///<summary>
        /// 严重级别。
        ///</summary>
        [JsonProperty(PropertyName = "sev_deg")]
        public String SevDeg { get; set; }

        /// <summary>
        /// 依据说明
        /// </summary>
        [JsonProperty(PropertyName = "vola_evid")]
        public String VolaEvid { get; set; }

        /// <summary>
        /// 违约了两个行为定义：待改正、加强监管。
        /// </summary>
        [JsonProperty(PropertyName = "vola_bhvr_type")]
        public String VolaBhvrType { get; set; }

        ///<summary>
        /// 任务ID，可唯一定位
        ///</summary>
        [JsonProperty(PropertyName = "task_id")]
        public String TaskId { get; set; }
    }

}
