/*
 * Holds one goods line of auxiliary data inside a payment book's detail, mapped to snake_case JSON
 * names through Newtonsoft.Json, and checks its own scalar fields in Validate.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 收款书明细中的辅助信息
    /// </summary>
    [Serializable]
    public class AssistInfo : IValidate
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName="name")]
        public string Name { get; set; }

        /// <summary>
        /// 商品单价
        /// </summary>
        [JsonProperty(PropertyName="price")]
        public decimal Price { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        [JsonProperty(PropertyName="number")]
        public long Number { get; set; }

        /// <summary>
        /// 商品金额
        /// </summary>
        [JsonProperty(PropertyName="amt")]
        public decimal Amt { get; set; }

        [JsonProperty(PropertyName="extend_infos")]
        public List<ExtendInfo> ExtendInfos { get; set; }

        public void Validate() 
        {
            // Each check is given the JSON field name from the matching JsonProperty, not the C#
            // property name, so keep the two in step if either is renamed.
            RequestValidator.ValidateRequired("name", Name);
            // Price and amt use the decimal variant with zero as the bound, and number uses the
            // long overload with 0L, so a negative price, quantity or amount falls below its
            // bound.
            RequestValidator.ValidateDecimalMinValue("price", Price, decimal.Zero);
            RequestValidator.ValidateMinValue("number", Number, 0L);
            RequestValidator.ValidateDecimalMinValue("amt", Amt, decimal.Zero);
        }
    }
}
