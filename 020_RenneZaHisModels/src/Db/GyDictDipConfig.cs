using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// DIP设置
    /// GY_DICT_DIP_CONFIG
    /// </summary>
    public class GyDictDipConfig : DictionaryModel
    {
        /// <summary>
        /// HOSPITAL_CODE
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// AREA_CODE
        /// 地区代码
        /// </summary>
        [JsonProperty]
        public string AreaCode { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// DIP_VERSION
        /// DIP版本号
        /// </summary>
        [JsonProperty]
        public string DipVersion { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// HOSPITAL_FACTOR
        /// 医院费用系数
        /// </summary>
        [JsonProperty]
        public decimal HospitalFactor { get => GetDecimal(); set => SetValue(value); }
        /// <summary>
        /// SETTLEMENT_POINT
        /// 结算点值
        /// </summary>
        [JsonProperty]
        public decimal SettlementPoint { get => GetDecimal(); set => SetValue(value); }
        /// <summary>
        /// ENABLE_SIGN
        /// 是否启用
        /// </summary>
        [JsonProperty]
        public long? EnableSign { get => (long?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// REMARK
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString(); set => SetValue(value); }
        /// <summary>
        /// CREATE_TIME
        /// createTime
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? CreateTime { get => (System.DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// UPDATE_TIME
        /// updateTime
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? UpdateTime { get => (System.DateTime?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SELT_POINT_LOCAL_EMPLOYEE
        /// 本市从业人员职工结算点值
        /// </summary>
        [JsonProperty]
        public decimal? SeltPointLocalEmployee { get => (decimal?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SELT_POINT_LOCAL_RESIDENT
        /// 本市从业人员居民结算点值
        /// </summary>
        [JsonProperty]
        public decimal? SeltPointLocalResident { get => (decimal?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SELT_POINT_REMOTE_EMPLOYEE
        /// 外地从业人员职工结算点值
        /// </summary>
        [JsonProperty]
        public decimal? SeltPointRemoteEmployee { get => (decimal?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SELT_POINT_REMOTE_RESIDENT
        /// 外地从业人员居民结算点值
        /// </summary>
        [JsonProperty]
        public decimal? SeltPointRemoteResident { get => (decimal?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SELT_POINT_PROV_EMPLOYEE
        /// 省内从业人员职工结算点值
        /// </summary>
        [JsonProperty]
        public decimal? SeltPointProvEmployee { get => (decimal?)GetValue(); set => SetValue(value); }
        /// <summary>
        /// SELT_POINT_PROV_RESIDENT
        /// 省内从业人员居民结算点值
        /// </summary>
        [JsonProperty]
        public decimal? SeltPointProvResident { get => (decimal?)GetValue(); set => SetValue(value); }
    }
}
