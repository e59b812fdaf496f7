using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Model
{
    /// <summary>
    /// 研判结果传参
    /// </summary>
    public  class JudgeResult
    {
        /// <summary>
        /// 违规内容
        /// </summary>
        [JsonProperty("volaCont")]
        public string VolatilityContent { get; set; }

        /// <summary>
        /// 严重程度
        /// </summary>
        [JsonProperty("sevDeg")]
        public string SeverityDegree { get; set; }

        /// <summary>
        /// 医保药品编码
        /// </summary>
        [JsonProperty("medinsId")]
        public string MedicalInsuranceId { get; set; }

        /// <summary>
        /// 规则版本|
        /// </summary>
        [JsonProperty("ruleVer")]
        public string RuleVersion { get; set; }

        /// <summary>
        /// 人员ID	
        /// </summary>
        [JsonProperty("patnId")]
        public string PatientId { get; set; }

        /// <summary>
        /// 判定结果详情
        /// </summary>
        [JsonProperty("judgeResultDetailDtos")]
        public List<JudgeResultDetailDto> JudgeResultDetails { get; set; }

        /// <summary>
        /// 判决结果ID
        /// </summary>
        [JsonProperty("jrId")]
        public string JudgeResultId { get; set; }

        /// <summary>
        /// 违规金额
        /// </summary>
        [JsonProperty("volaAmt")]
        public decimal VolatilityAmount { get; set; }

        /// <summary>
        /// 规则名称|
        /// </summary>
        [JsonProperty("ruleName")]
        public string RuleName { get; set; }

        /// <summary>
        /// 违规依据|
        /// </summary>
        [JsonProperty("volaEvid")]
        public string VolatilityEvidence { get; set; }
        /// <summary>
        /// 规则ID
        /// </summary>
        [JsonProperty("ruleId")]
        public string RuleId { get; set; }

        /// <summary>
        /// 就诊ID
        /// </summary>
        [JsonProperty("mdtrtId")]
        public string MedicalTreatmentId { get; set; }

        /// <summary>
        /// 违规金额状态
        /// </summary>
        [JsonProperty("volaAmtStas")]
        public string VolatilityAmountStatus { get; set; }

        /// <summary>
        /// 违规行为类型|
        /// </summary>
        [JsonProperty("volaBhvrType")]
        public string VolatilityBehaviorType { get; set; }
    }

    /// <summary>
    /// 判定结果详情
    /// </summary>
    public class JudgeResultDetailDto
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        /// <summary>
        /// 违规金额
        /// </summary>
        [JsonProperty("volaAmt")]
        public decimal VolatilityAmount { get; set; }

        /// <summary>
        /// 处方编号
        /// </summary>
        [JsonProperty("rxId")]
        public string PrescriptionId { get; set; }

        /// <summary>
        /// 违规项目类型
        /// </summary>
        [JsonProperty("volaItemType")]
        public string VolatilityItemType { get; set; }

        /// <summary>
        /// 医保项目编码	
        /// </summary>
        [JsonProperty("medinsId")]
        public string MedicalInsuranceId { get; set; }

        /// <summary>
        /// 人员ID	
        /// </summary>
        [JsonProperty("patnId")]
        public string PatientId { get; set; }

        /// <summary>
        /// 判决结果明细ID
        /// </summary>
        [JsonProperty("jrdId")]
        public string JudgeResultDetailId { get; set; }

        /// <summary>
        /// 就诊ID
        /// </summary>
        [JsonProperty("mdtrtId")]
        public string MedicalTreatmentId { get; set; }
    }
}
