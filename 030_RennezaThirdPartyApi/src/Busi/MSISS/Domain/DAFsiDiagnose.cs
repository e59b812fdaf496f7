/*
 * Describes one diagnosis record as seven strings: disease ID, outpatient or emergency disease
 * type, main-diagnosis flag, sequence number, code, name and date. Each string is serialized under
 * a snake_case JSON name. Validate passes every one of the seven to RequestValidator, so no field
 * of this type is optional.
 */
using System;
using RenneZa.ThirdParty.Api.Core;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.His.Models;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// Marked for .NET runtime serialization as well as the JSON attribute mapping on each
    /// property.
    /// </summary>
    [Serializable]
    public class DAFsiDiagnose : IValidate
    {
        ///<summary>
        /// 疾病编号
        ///</summary>
        [JsonProperty(PropertyName = "dise_id")]
        public String DiseId { get; set; }

        ///<summary>
        /// 门急诊疾病类型
        ///</summary>
        [JsonProperty(PropertyName = "inout_dise_type")]
        public String InoutDiseType { get; set; }

        ///<summary>
        /// 主要诊断标志
        ///</summary>
        [JsonProperty(PropertyName = "maindise_flag")]
        public String MaindiseFlag { get; set; }

        ///<summary>
        /// 诊断序列号
        ///</summary>
        [JsonProperty(PropertyName = "dias_srt_no")]
        public String DiasSrtNo { get; set; }

        ///<summary>
        /// 疾病代码
        ///</summary>
        [JsonProperty(PropertyName = "dise_codg")]
        public String DiseCodg { get; set; }

        ///<summary>
        /// 疾病名称
        ///</summary>
        [JsonProperty(PropertyName = "dise_name")]
        public String DiseName { get; set; }

        ///<summary>
        /// 诊断日期
        ///</summary>
        [JsonProperty(PropertyName = "dise_date")]
        public String DiseDate { get; set; }

        /// <summary>
        /// Checks run in declaration order, each labelled with its JSON name, not the C# property
        /// name. Only presence is checked. DiseDate, DiasSrtNo and MaindiseFlag are plain strings
        /// whose format or allowed values are not examined here.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired("dise_id", DiseId);
            RequestValidator.ValidateRequired("inout_dise_type", InoutDiseType);
            RequestValidator.ValidateRequired("maindise_flag", MaindiseFlag);
            RequestValidator.ValidateRequired("dias_srt_no", DiasSrtNo);
            RequestValidator.ValidateRequired("dise_codg", DiseCodg);
            RequestValidator.ValidateRequired("dise_name", DiseName);
            RequestValidator.ValidateRequired("dise_date", DiseDate);
        }
    }
}
