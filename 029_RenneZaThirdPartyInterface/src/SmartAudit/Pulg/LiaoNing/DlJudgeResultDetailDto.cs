namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    using Newtonsoft.Json;

    /// <summary>
    /// 判定结果明细
    /// </summary>
    public class DlJudgeResultDetailDto
    {
        /// <summary>
        /// 单据类别
        /// </summary>
        [JsonProperty("transaction_type")]
        public string TransactionType { get; set; }

        /// <summary>
        /// 波动金额
        /// </summary>
        [JsonProperty("vola_amt")]
        public decimal VolatilityAmount { get; set; }

        /// <summary>
        /// 处方ID
        /// </summary>
        [JsonProperty("rx_id")]
        public string PrescriptionId { get; set; }

        /// <summary>
        /// 波动项目类型
        /// </summary>
        [JsonProperty("volaitem_type")]
        public string VolatilityItemType { get; set; }

        /// <summary>
        /// 医药机构 ID
        /// </summary>
        [JsonProperty("medins_id")]
        public string MedicalInsuranceId { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        [JsonProperty("patn_id")]
        public string PatientId { get; set; }

        /// <summary>
        /// 判定结果明细ID
        /// </summary>
        [JsonProperty("jrd_id")]
        public string JudgeResultDetailId { get; set; }

        /// <summary>
        /// 就诊ID
        /// </summary>
        [JsonProperty("mdtrt_id")]
        public string MedicalTreatmentId { get; set; }
    }
}
