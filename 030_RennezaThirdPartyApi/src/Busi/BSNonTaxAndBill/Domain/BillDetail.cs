/*
 * Describes one range of bills drawn under a batch: bill code, batch code, copy count, and first
 * and last bill numbers, serialized under snake_case JSON names.
 */
using System;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 票证信息实体
    /// </summary>
    [Serializable]
    public class BillDetail : IValidate
    {
        /// <summary>
        /// 票据代码
        /// </summary>
        [JsonProperty(PropertyName="bill_code")]
        public string BillCode { get; set; }

        /// <summary>
        /// 领用批次号
        /// </summary>
        [JsonProperty(PropertyName="bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 领用份数
        /// </summary>
        [JsonProperty(PropertyName="copy_num")]
        public int CopyNum { get; set; }

        /// <summary>
        /// 起始号码
        /// </summary>
        [JsonProperty(PropertyName="bgn_no")]
        public string BgnNo { get; set; }

        /// <summary>
        /// 终止号码
        /// </summary>
        [JsonProperty(PropertyName="end_no")]
        public string EndNo { get; set; }

        /// <summary>
        /// All five fields go through ValidateRequired, and nothing here relates copy_num to the
        /// string numbers bgn_no and end_no. A count of 3 with numbers 0001 to 0010 is not rejected
        /// by this method.
        /// </summary>
        public void Validate() 
        {
            RequestValidator.ValidateRequired("bill_code", BillCode);
            RequestValidator.ValidateRequired("bill_batch_code", BillBatchCode);
            // CopyNum is an int, so it is never null here, and an unset count arrives as 0.
            RequestValidator.ValidateRequired("copy_num", CopyNum);
            RequestValidator.ValidateRequired("bgn_no", BgnNo);
            RequestValidator.ValidateRequired("end_no", EndNo);
        }
    }
}
