/*
 * Holds one refund line (an item code and an amount) under snake_case JSON names, and checks
 * itself through the IValidate contract.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 退款项目明细
    /// </summary>
    [Serializable]
    public class RefundItemDetail : IValidate
    {
        /// <summary>
        /// 项目编码
        /// </summary>
        [JsonProperty(PropertyName = "item_code")]
        public string ItemCode { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        [JsonProperty(PropertyName = "refund_amt")]
        public decimal RefundAmt { get; set; }

        public void Validate()
        {
            // The first argument is the JSON property name, not the C# name.
            RequestValidator.ValidateRequired("item_code", this.ItemCode);
            // The amount is checked against a minimum of 0.
            RequestValidator.ValidateDecimalMinValue("refund_amt", this.RefundAmt, 0);
        }
    }
}
