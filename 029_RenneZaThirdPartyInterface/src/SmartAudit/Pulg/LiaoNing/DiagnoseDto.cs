/*
 * Describes one diagnosis record that Newtonsoft.Json maps to and from snake_case JSON keys
 * through the JsonProperty attributes. Every field, dates and sequence numbers included, is a
 * plain string, so nothing is parsed or checked during serialization.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    public class DiagnoseDto
    {
        /// <summary>
        /// 诊断唯一标识
        /// </summary>
        [JsonProperty("dise_id")]
        public string DiseId { get; set; }
        /// <summary>
        /// 门诊住院诊断类型
        /// </summary>
        [JsonProperty("inout_dise_type")]
        public string InoutDiseType { get; set; }
        /// <summary>
        /// 主诊断标志
        /// </summary>
        [JsonProperty("maindise_flag")]
        public string MaindiseFlag { get; set; }
        /// <summary>
        /// 诊断疾病顺序号
        /// </summary>
        [JsonProperty("dias_srt_no")]
        public string DiasSrtNo { get; set; }
        /// <summary>
        /// 诊断疾病代码
        /// </summary>
        [JsonProperty("dise_codg")]
        public string DiseCodg { get; set; }
        /// <summary>
        /// 诊断疾病名称
        /// </summary>
        [JsonProperty("dise_name")]
        public string DiseName { get; set; }
        /// <summary>
        /// 诊断日期
        /// </summary>
        [JsonProperty("dise_date")]
        public string DiseDate { get; set; }
        /// <summary>
        /// Written under the key "infno" on each diagnosis object, next to the clinical fields.
        /// </summary>
        [JsonProperty("infno")]
        public string Infno { get; set; }
        /// <summary>
        /// Written under the key "trig_scen" on each diagnosis object.
        /// </summary>
        [JsonProperty("trig_scen")]
        public string TrigScen { get; set; }
    }
}
