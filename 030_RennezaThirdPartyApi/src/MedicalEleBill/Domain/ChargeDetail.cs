/*
 * Holds one charge line that is serialized to JSON under camelCase keys and checked by Validate
 * through the IValidate contract. Numeric fields are nullable, so a value that was never set stays
 * null instead of becoming 0. Unit and Remark are the only fields Validate does not require.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 交易明细
    /// </summary>
    [Serializable]
    public class ChargeDetail : IValidate
    {
        /// <summary>
        /// 行号
        /// </summary>
        [JsonProperty("sortNo")]
        public int? SortNo { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        [JsonProperty("chargeCode")]
        public string ChargeCode { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("chargeName")]
        public string ChargeName { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        [JsonProperty("std")]
        public decimal? Std { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("number")]
        public decimal? Number { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        [JsonProperty("amt")]
        public decimal? Amt { get; set; }

        /// <summary>
        /// 自付金额
        /// </summary>
        [JsonProperty("selfAmt")]
        public decimal? SelfAmt { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }

        /// <summary>
        /// Runs RequestValidator.ValidateRequired on each required field in the order shown,
        /// passing the C# property name rather than the JSON key.
        /// </summary>
        public void Validate()
        {
            // SortNo is int?, so an unset value is null rather than 0.
            RequestValidator.ValidateRequired("SortNo", SortNo);
            RequestValidator.ValidateRequired("ChargeCode", ChargeCode);
            RequestValidator.ValidateRequired("ChargeName", ChargeName);
            // Only presence is checked here; nothing compares Amt with Std × Number (for example
            // 2.5 × 4 = 10).
            RequestValidator.ValidateRequired("Std", Std);
            RequestValidator.ValidateRequired("Number", Number);
            RequestValidator.ValidateRequired("Amt", Amt);
            RequestValidator.ValidateRequired("SelfAmt", SelfAmt);
        }
    }
}
