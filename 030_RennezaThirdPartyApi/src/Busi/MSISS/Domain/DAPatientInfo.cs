/*
 * Carries a patient's identity and current visit data for MSISS requests, serialized with
 * Newtonsoft.Json under snake_case wire names. Validate checks the six scalar fields and the visit
 * list, then hands the visit entries to a batch validator. FsiHisDataDto starts as an empty list
 * and is not validated.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
    /// <summary>
    /// 患者基本信息和就诊信息
    /// </summary>
    [Serializable]
    public class DAPatientInfo : IValidate
    {
        /// <summary>
        /// 定点医药机构患者 ID
        /// </summary>
        [JsonProperty(PropertyName = "patn_id")]
        public string PatnId { get; set; }
        /// <summary>
        /// 定点医药机构患者姓名
        /// </summary>
        [JsonProperty(PropertyName = "patn_name")]
        public string PatnName { get; set; }
        /// <summary>
        /// 定点医药机构患者性别
        /// </summary>
        [JsonProperty(PropertyName = "gend")]
        public string Gend { get; set; }
        /// <summary>
        /// 定点医药机构患者出生日期
        /// </summary>
        [JsonProperty(PropertyName = "brdy")]
        public string Brdy { get; set; }
        /// <summary>
        /// 当前病房
        /// </summary>
        [JsonProperty(PropertyName = "poolarea")]
        public string PoolArea { get; set; }
        /// <summary>
        /// 当前医疗服务机构就诊 ID
        /// </summary>
        [JsonProperty(PropertyName = "curr_mdtrt_id")]
        public string CurrMdtrtId { get; set; }
        /// <summary>
        /// 定点单位病人就诊列表
        /// </summary>
        [JsonProperty(PropertyName = "fsi_encounter_dtos")]
        public List<DAFsiEncounter> FsiEncounterDtos { get; set; }
        /// <summary>
        /// 定点单位病人 HIS 数据表
        /// </summary>
        [JsonProperty(PropertyName = "fsi_his_data_dto")]
        public List<DAFsiHisData> FsiHisDataDto { get; set; } = new List<DAFsiHisData>();

        #region 验证

        /// <summary>
        /// Each check passes a descriptive label with the value. The labels are the field
        /// descriptions, not the JSON names.
        /// </summary>
        public void Validate()
        {
            // The scalar fields are checked in declaration order, from patient ID through current
            // visit ID.
            RequestValidator.ValidateRequired("定点医药机构患者 ID", PatnId);
            RequestValidator.ValidateRequired("患者姓名", PatnName);
            RequestValidator.ValidateRequired("性别", Gend);
            RequestValidator.ValidateRequired("出生日期", Brdy);
            RequestValidator.ValidateRequired("当前病房/床位", PoolArea);
            RequestValidator.ValidateRequired("当前医疗服务机构就诊 ID", CurrMdtrtId);
            // The list itself goes through the required check before its entries are passed to
            // BatchValidateObject. FsiHisDataDto gets neither check.
            RequestValidator.ValidateRequired("定点单位病人就诊列表", FsiEncounterDtos);
            // Runs only after every required check above, so entry validation is the last step of
            // Validate.
            BelviVexUtils.BatchValidateObject(FsiEncounterDtos, false);
        }

        #endregion
    }
}
