/*
 * Plain data classes that Newtonsoft.Json maps to and from JSON through their JsonProperty names.
 * PayChannelDetail and PayMentVoucher implement IValidate and pass their required strings to
 * RequestValidator.ValidateRequired. The other classes only carry values. PayChannelCodeEnum is a
 * computed view over the raw PayChannelCode string.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    [Serializable]
    public class PayChannelDetail : IValidate
    {
        //支付渠道编码
        [JsonProperty("payChannelCode")]
        public string PayChannelCode { get; set; }
        /// <summary>
        /// JSON ignores this property, so serialization writes only the string code, and the enum
        /// is worked out again on each read.
        /// </summary>
        [JsonIgnore]
        public MEBPayChannelEnum PayChannelCodeEnum
        {
            get
            {
                // Each enum member's string value is compared with the stored code by a
                // case-sensitive ordinal Equals, and the first match wins.
                foreach (MEBPayChannelEnum item in Enum.GetValues(typeof(MEBPayChannelEnum)))
                {
                    // A null code makes the ?. chain yield null, and null == true is false, so no
                    // member can match.
                    if (PayChannelCode?.Equals(StringEnum.GetStringValue(item)) == true)
                    {
                        return item;
                    }
                }
                // This is reached for a null code or one with no matching member, for example
                // "XYZ".
                return MEBPayChannelEnum.None;
            }
            set
            {
                // Writing the enum overwrites the string code, which keeps the two properties in
                // step.
                PayChannelCode = StringEnum.GetStringValue(value);
            }
        }

        //支付渠道合计金额
        [JsonProperty("payChannelValue")]
        public decimal? PayChannelValue { get; set; }

        /// <summary>
        /// Only the code is checked, and PayChannelValue may stay null.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired(nameof(PayChannelCode), PayChannelCode);
        }
    }

    [Serializable]
    public class PayMentVoucher : IValidate
    {
        //支付凭证批次号
        [JsonProperty("voucherBatchCode")]
        public string VoucherBatchCode { get; set; }

        //支付凭证号码
        [JsonProperty("voucherNo")]
        public string VoucherNo { get; set; }

        /// <summary>
        /// The batch code is checked before the voucher number.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired(nameof(VoucherBatchCode), VoucherBatchCode);
            RequestValidator.ValidateRequired(nameof(VoucherNo), VoucherNo);
        }
    }

    [Serializable]
    public class ResultData
    {
        public string Result { get; set; }
        public string Message { get; set; }
    }

    [Serializable]
    public class WriteOffEBillRspData
    {
        //电子红票批次号
        [JsonProperty("eScarletBillBatchCode")]
        public string EScarletBillBatchCode { get; set; }

        //电子红票号码
        [JsonProperty("eScarletBillNo")]
        public string EScarletBillNo { get; set; }

        //随机数
        [JsonProperty("eScarletRandom")]
        public string EScarletRandom { get; set; }

        //创建时间
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }

        //电子业务单二维码
        [JsonProperty("billQRCode")]
        public string BillQRCode { get; set; }

        //相对路径url图片
        [JsonProperty("pictureUrl")]
        public string PictureUrl { get; set; }

        //图片全路径（网络地址）url图片
        [JsonProperty("pictureNetUrl")]
        public string PictureNetUrl { get; set; }
    }

    public class ValidBillNoRspData
    {
        /// <summary>
        /// Count is set separately from BillNoList, and nothing here ties it to the list's length.
        /// </summary>
        [JsonProperty("count")]//开票张数
        public int Count { get; set; }

        [JsonProperty("billNoList")]//实体对象集合
        public List<ValidBillNo> BillNoList { get; set; }

        [Serializable]
        public class ValidBillNo
        {
            [JsonProperty("billCode")]//业务单代码
            public string BillCode { get; set; }

            [JsonProperty("billBatchCode")]//批次号
            public string BillBatchCode { get; set; }

            [JsonProperty("billBgnNo")]//起始号
            public string BillBgnNo { get; set; }

            [JsonProperty("billEndNo")]//终止号
            public string BillEndNo { get; set; }
        }
    }
}
