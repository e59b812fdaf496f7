namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// 判定结果
    /// </summary>
    public class DLJudgeResult
    {
        /// <summary>
        /// 波动内容
        /// </summary>
        [JsonProperty("vola_cont")]
        public string VolatilityContent { get; set; }

        /// <summary>
        /// 严重度
        /// </summary>
        [JsonProperty("sev_deg")]
        public string SeverityDegree { get; set; }

        /// <summary>
        /// 医药机构 ID
        /// </summary>
        [JsonProperty("medins_id")]
        public string MedicalInsuranceId { get; set; }

        /// <summary>
        /// 规则版本
        /// </summary>
        [JsonProperty("rule_ver")]
        public string RuleVersion { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        [JsonProperty("patn_id")]
        public string PatientId { get; set; }

        /// <summary>
        /// 判定结果明细
        /// </summary>
        [JsonProperty("judge_result_detail_dtos")]
        public List<DlJudgeResultDetailDto> JudgeResultDetails { get; set; }

        /// <summary>
        /// 判定结果ID
        /// </summary>
        [JsonProperty("jr_id")]
        public string JudgeResultId { get; set; }

        /// <summary>
        /// 波动金额
        /// </summary>
        [JsonProperty("vola_amt")]
        public decimal VolatilityAmount { get; set; }

        /// <summary>
        /// 规则名称
        /// </summary>
        [JsonProperty("rule_name")]
        public string RuleName { get; set; }

        /// <summary>
        /// 波动证据
        /// </summary>
        [JsonProperty("vola_ev_id")]
        public string VolatilityEvidence { get; set; }

        /// <summary>
        /// 规则ID
        /// </summary>
        [JsonProperty("rule_id")]
        public string RuleId { get; set; }

        /// <summary>
        /// 就诊ID
        /// </summary>
        [JsonProperty("mdtrt_id")]
        public string MedicalTreatmentId { get; set; }

        /// <summary>
        /// 波动状态
        /// </summary>
        [JsonProperty("vola_amt_stas")]
        public string VolatilityAmountStatus { get; set; }

        /// <summary>
        /// 波动行为类型
        /// </summary>
        [JsonProperty("vola_bhvr_type")]
        public string VolatilityBehaviorType { get; set; }
    }
}
