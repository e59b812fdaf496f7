/*
 * Defines the abstract base for electronic bill requests: the shared payer, payee, amount, contact
 * and identity fields, plus lists of charge details, pay channels and other info. Each field is
 * mapped to a camelCase JSON key through Newtonsoft.Json attributes. The business type is stored
 * as text in BusType and exposed as an enum through BusTypeData, which converts in both
 * directions. Validate first checks the required scalar fields and lists, then passes the items in
 * each list to batch validation.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 电子票据基本类型
    /// </summary>
    [Serializable]
    public abstract class EBillBase:IValidate
    {
        /// <summary>
        /// 业务流水号
        /// </summary>
        [JsonProperty("busNo")]
        public string BusNo { get; set; }
        /// <summary>
        /// 业务类别
        /// </summary>
        [JsonProperty("busType")]
        protected string BusType { get; set; }
        /// <summary>
        /// 业务类别枚举(Json忽略)
        /// </summary>
        [JsonIgnore]
        public MEBBusTypeEnum BusTypeData
        {
            // Scans the MEBBusTypeEnum values in declaration order and returns the first whose
            // GetStringValue text equals BusType exactly, using ordinal, case-sensitive string
            // equality. For example, after BusTypeData is set to some value X, BusType holds
            // X.GetStringValue(), and the getter finds X again unless an earlier value shares the
            // same text.
            get
            {
                foreach (var item in Enum.GetValues(typeof (MEBBusTypeEnum)))
                {
                    // When BusType is null, the null-conditional gives a null bool?, and comparing
                    // that with true gives false. A missing type therefore falls through to None
                    // instead of throwing.
                    if (BusType?.Equals(((MEBBusTypeEnum) item).GetStringValue()) == true)
                    {
                        return (MEBBusTypeEnum) item;
                    }
                }
                // Also reached when BusType holds text that matches no enum value, so None alone
                // cannot tell an unset type from an unknown one.
                return MEBBusTypeEnum.None;
            }
            // Setting the enum is the public way to fill BusType, which is protected. Its
            // JsonProperty attribute still lets Newtonsoft.Json read and write that property under
            // the busType key.
            set { BusType = value.GetStringValue(); }
        }
        /// <summary>
        /// 缴款人
        /// </summary>
        [JsonProperty("payer")]
        public string Payer { get; set; }
        /// <summary>
        /// 业务发生日期
        /// </summary>
        [JsonProperty("busDateTime")]
        public string BusDateTime { get; set; }
        /// <summary>
        /// 开票地点编码
        /// </summary>
        [JsonProperty("placeCode")]
        public string PlaceCode { get; set; }
        /// <summary>
        /// 收款人
        /// </summary>
        [JsonProperty("payee")]
        public string Payee { get; set; }
        /// <summary>
        /// 开票人
        /// </summary>
        [JsonProperty("author")]
        public string Author { get; set; }
        /// <summary>
        /// 复核人
        /// </summary>
        [JsonProperty("checker")]
        public string Checker { get; set; }
        /// <summary>
        /// 票据总金额
        /// </summary>
        [JsonProperty("totalAmt")]
        public decimal? TotalAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// 支付宝付款码
        /// </summary>
        [JsonProperty("alipayCode")]
        public string AlipayCode { get; set; }
        /// <summary>
        /// 微信订单号
        /// </summary>
        [JsonProperty("weChatOrderNo")]
        public string WeChatOrderNo { get; set; }
        /// <summary>
        /// OpenID
        /// </summary>
        [JsonProperty("openID")]
        public string OpenID { get; set; }
        /// <summary>
        /// 缴款人联系电话
        /// </summary>
        [JsonProperty("tel")]
        public string Tel { get; set; }
        /// <summary>
        /// 缴款人邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// 缴款人类别
        /// </summary>
        [JsonProperty("payerType")]
        public short? PayerType { get; set; }
        /// <summary>
        /// 证件类型
        /// </summary>
        [JsonProperty("idCardType")]
        public string IdCardType { get; set; }
        /// <summary>
        /// 证件号码
        /// </summary>
        [JsonProperty("idCardNo")]
        public string IdCardNo { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty("sex")]
        public string Sex { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        [JsonProperty("age")]
        public string Age { get; set; }
        /// <summary>
        /// 备用字段
        /// </summary>
        [JsonProperty("otherInfo")]
        public List<OtherInfo> OtherInfoData { get; set; }
        /// <summary>
        /// 支付渠道数据
        /// </summary>
        [JsonProperty("payChannelDetail")]
        public List<PayChannelDetail> PayChannelDetailData { get; set; }
        /// <summary>
        /// 收费细目信息数据
        /// </summary>
        [JsonProperty("chargeDetail")]
        public List<ChargeDetail> ChargeDetailData { get; set; }

        /// <summary>
        /// Virtual so that derived bill types can add their own checks. The required-field checks
        /// on the lists and scalar fields run first, then the items inside each list are validated.
        /// </summary>
        public virtual void Validate()
        {
            RequestValidator.ValidateRequired(nameof(ChargeDetailData),ChargeDetailData);
            RequestValidator.ValidateRequired(nameof(PayChannelDetailData), PayChannelDetailData);
            RequestValidator.ValidateRequired(nameof(Sex), Sex);
            RequestValidator.ValidateRequired(nameof(Age), Age);
            RequestValidator.ValidateRequired(nameof(PayerType), PayerType);
            RequestValidator.ValidateRequired(nameof(TotalAmt), TotalAmt);
            RequestValidator.ValidateRequired(nameof(PlaceCode), PlaceCode);
            RequestValidator.ValidateRequired(nameof(Payee), Payee);
            RequestValidator.ValidateRequired(nameof(Author), Author);
            RequestValidator.ValidateRequired(nameof(BusNo), BusNo);
            // BusType is checked as stored text, not through BusTypeData, so this check does not
            // look at whether the text matches an enum value.
            RequestValidator.ValidateRequired(nameof(BusType), BusType);
            RequestValidator.ValidateRequired(nameof(Payer), Payer);
            RequestValidator.ValidateRequired(nameof(BusDateTime), BusDateTime);
            // OtherInfoData gets no required check above and is the only list passed with true as
            // the second argument. ChargeDetailData and PayChannelDetailData use the default for
            // that argument.
            BelviVexUtils.BatchValidateObject(OtherInfoData,true);
            BelviVexUtils.BatchValidateObject(ChargeDetailData);
            BelviVexUtils.BatchValidateObject(PayChannelDetailData);
        }
    }
}
