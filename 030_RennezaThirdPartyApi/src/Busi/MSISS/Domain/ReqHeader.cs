/*
 * Holds the common header fields sent with MSISS requests, mapped to snake_case JSON names.
 * SignType and Infver have default values, so a header built without setting them still carries
 * "SHA256" and "V1.0". Validate requires nine of the thirteen fields. InsuplcAdmdvs, DevNo,
 * DevSafeInfo and SignType are not checked, so a header can pass with those left null.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// 信息请求
    /// </summary>
    [Serializable]
    public class ReqHeader : IValidate
    {
        /// <summary>
        /// 医疗就诊类型编码范围
        /// </summary>
        [JsonProperty(PropertyName = "mdtrtarea_admvs")]
        public string MdtrtareaAdmvs { get; set; }
        /// <summary>
        /// 参保就医地
        /// </summary>
        [JsonProperty(PropertyName = "insuplc_admdvs")]
        public string InsuplcAdmdvs { get; set; }
        /// <summary>
        /// 请求方系统代码
        /// </summary>
        [JsonProperty(PropertyName = "recer_sys_code")]
        public string RecerSysCode { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        [JsonProperty(PropertyName = "dev_no")]
        public string DevNo { get; set; }
        /// <summary>
        /// 设备安全信息域
        /// </summary>
        [JsonProperty(PropertyName = "dev_safe_info")]
        public string DevSafeInfo { get; set; }
        /// <summary>
        /// 签名类型
        /// </summary>
        [JsonProperty(PropertyName = "signtype")]
        public string SignType { get; set; } = "SHA256";
        /// <summary>
        /// 接口版本
        /// </summary>
        [JsonProperty(PropertyName = "infver")]
        public string Infver { get; set; } = "V1.0";
        /// <summary>
        /// 经办人类型
        /// </summary>
        [JsonProperty(PropertyName = "opter_type")]
        public string OpterType { get; set; }
        /// <summary>
        /// 经办人
        /// </summary>
        [JsonProperty(PropertyName = "opter")]
        public string Opter { get; set; }
        /// <summary>
        /// 经办人姓名
        /// </summary>
        [JsonProperty(PropertyName = "opter_name")]
        public string OpterName { get; set; }
        /// <summary>
        /// 接口调用时间
        /// </summary>
        [JsonProperty(PropertyName = "inf_time")]
        public string InfTime { get; set; }
        /// <summary>
        /// 定点医药机构编号
        /// </summary>
        [JsonProperty(PropertyName = "fixmedins_code")]
        public string FixmedinsCode { get; set; }
        /// <summary>
        /// 定点医药机构名称
        /// </summary>
        [JsonProperty(PropertyName = "fixmedins_name")]
        public string FixmedinsName { get; set; }

        #region 验证

        /// <summary>
        /// Passes each required field through RequestValidator.ValidateRequired in turn, with a
        /// label and its current value. The class adds no other rules beyond presence.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired("医疗就诊类型编码范围", MdtrtareaAdmvs);
            RequestValidator.ValidateRequired("请求方系统代码", RecerSysCode);
            // Infver starts as "V1.0", so this check only matters when a caller overwrites that
            // default.
            RequestValidator.ValidateRequired("设备安全信息域", Infver);
            // OpterType, Opter and OpterName are all required, so the operator must be fully
            // identified.
            RequestValidator.ValidateRequired("经办人类型编码", OpterType);
            RequestValidator.ValidateRequired("经办人", Opter);
            RequestValidator.ValidateRequired("经办人姓名", OpterName);
            // InfTime is a plain string. Only its presence is checked here, not its format.
            RequestValidator.ValidateRequired("调用接口时间", InfTime);
            // The institution code and name are checked separately, so both must be supplied.
            RequestValidator.ValidateRequired("定点医药机构编号", FixmedinsCode);
            RequestValidator.ValidateRequired("定点医药机构名称", FixmedinsName);
        }

        #endregion
    }
}
