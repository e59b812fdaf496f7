using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///     门诊结算诊断表
    /// </summary>
    public class MzSettlementDiagRecord : DictionaryModel
    {
        /// <summary>
        ///     医保结算请求ID
        /// </summary>
        [JsonProperty]
        public string SettlementId { get { return GetString("settlementId"); } set { SetValue(value, "settlementId"); } }

        /// <summary>
        ///     医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString("hospitalCode"); } set { SetValue(value, "hospitalCode"); } }

        /// <summary>
        ///     ICD
        /// </summary>
        [JsonProperty]
        public string Icd { get { return GetString("icd"); } set { SetValue(value, "icd"); } }

        /// <summary>
        ///     ICD名称
        /// </summary>
        [JsonProperty]
        public string IcdName { get { return GetString("icdName"); } set { SetValue(value, "icdName"); } }

        /// <summary>
        ///     ICD国际码
        /// </summary>
        [JsonProperty]
        public string IcdCountry { get { return GetString("icdCountry"); } set { SetValue(value, "icdCountry"); } }

        /// <summary>
        ///     ICD名称国际码
        /// </summary>
        [JsonProperty]
        public string IcdNameCountry { get { return GetString("icdNameCountry"); } set { SetValue(value, "icdNameCountry"); } }

        /// <summary>
        ///     排序
        /// </summary>
        [JsonProperty]
        public int? Ord { get { return (int?)GetValue("ord"); } set { SetValue(value, "ord"); } }

        /// <summary>
        ///     诊断类型
        /// </summary>
        [JsonProperty]
        public int? DiagnosisType { get { return (int?)GetValue("diagnosisType"); } set { SetValue(value, "diagnosisType"); } }

        /// <summary>
        ///     记录日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate { get { return (DateTime?)GetValue("recDate"); } set { SetValue(value, "recDate"); } }

        /// <summary>
        /// 医院端记录id
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong(nameof(Id)); } set { SetValue(value, nameof(Id)); } }
    }
}
