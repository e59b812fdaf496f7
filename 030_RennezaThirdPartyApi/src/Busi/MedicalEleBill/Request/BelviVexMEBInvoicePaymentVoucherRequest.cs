using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Request
{
    /// <summary>
    /// 推送付款凭证/发票凭证：issues the voucher of a payment; the reply carries the voucher batch
    /// code, number and picture address.
    /// </summary>
    public class BelviVexMEBInvoicePaymentVoucherRequest : WdRequestBase<BelviVexMEBInvoicePaymentVoucherResponse>
    {
        /// <summary>
        /// 业务类型
        /// </summary>
        [JsonProperty("busType")]
        public string BusType { get; set; }

        /// <summary>
        /// 业务流水号
        /// </summary>
        [JsonProperty("busNo")]
        public string BusNo { get; set; }

        /// <summary>
        /// 患者（交款人）姓名
        /// </summary>
        [JsonProperty("payer")]
        public string Payer { get; set; }

        /// <summary>
        /// 业务发生时间（yyyyMMddHHmmss）
        /// </summary>
        [JsonProperty("busDateTime")]
        public string BusDateTime { get; set; }

        /// <summary>
        /// 开票点编码
        /// </summary>
        [JsonProperty("placeCode")]
        public string PlaceCode { get; set; }

        /// <summary>
        /// 收费员
        /// </summary>
        [JsonProperty("payee")]
        public string Payee { get; set; }

        /// <summary>
        /// 开票人
        /// </summary>
        [JsonProperty("drawee")]
        public string Drawee { get; set; }

        /// <summary>
        /// 票据编制人
        /// </summary>
        [JsonProperty("author")]
        public string Author { get; set; }

        /// <summary>
        /// 患者联系电话
        /// </summary>
        [JsonProperty("tel")]
        public string Tel { get; set; }

        /// <summary>
        /// 患者身份证号
        /// </summary>
        [JsonProperty("idCardNo")]
        public string IdCardNo { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        [JsonProperty("cardType")]
        public string CardType { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        [JsonProperty("cardNo")]
        public string CardNo { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty("amt")]
        public decimal? Amt { get; set; }

        /// <summary>
        /// 本方账号余额
        /// </summary>
        [JsonProperty("ownAcBalance")]
        public decimal? OwnAcBalance { get; set; }

        /// <summary>
        /// 患者类别
        /// </summary>
        [JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// 患者类别编码
        /// </summary>
        [JsonProperty("categoryCode")]
        public string CategoryCode { get; set; }

        /// <summary>
        /// 入院日期（yyyyMMddHHmmss）
        /// </summary>
        [JsonProperty("inHospitalDate")]
        public string InHospitalDate { get; set; }

        /// <summary>
        /// 住院号
        /// </summary>
        [JsonProperty("hospitalNo")]
        public string HospitalNo { get; set; }

        /// <summary>
        /// 就诊编号
        /// </summary>
        [JsonProperty("visitNo")]
        public string VisitNo { get; set; }

        /// <summary>
        /// 患者唯一标识
        /// </summary>
        [JsonProperty("patientId")]
        public string PatientId { get; set; }

        /// <summary>
        /// 患者就诊编号
        /// </summary>
        [JsonProperty("patientNo")]
        public string PatientNo { get; set; }

        /// <summary>
        /// 病历号
        /// </summary>
        [JsonProperty("caseNumber")]
        public string CaseNumber { get; set; }

        /// <summary>
        /// 支付渠道明细
        /// </summary>
        [JsonProperty("payChannelDetail")]
        public List<PayChannelDetail> PayChannelDetail { get; set; }

        /// <summary>
        /// 交款人账户名
        /// </summary>
        [JsonProperty("accountName")]
        public string AccountName { get; set; }

        /// <summary>
        /// 交款人账号
        /// </summary>
        [JsonProperty("accountNo")]
        public string AccountNo { get; set; }

        /// <summary>
        /// 交款人开户行
        /// </summary>
        [JsonProperty("accountBank")]
        public string AccountBank { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }

        /// <summary>
        /// 工作单位
        /// </summary>
        [JsonProperty("workUnit")]
        public string WorkUnit { get; set; }

        /// <summary>
        /// 是否欠费（0否 1是）
        /// </summary>
        [JsonProperty("paymentIsArrears")]
        public string PaymentIsArrears { get; set; }

        /// <summary>
        /// 欠费原因
        /// </summary>
        [JsonProperty("paymentNoArrearsReason")]
        public string PaymentNoArrearsReason { get; set; }

        /// <summary>
        /// 接口名称
        /// </summary>
        public override string ServiceName
        {
            get { return "InvoicePaymentVoucher"; }
        }

        /// <summary>
        /// Every field goes under its JSON name, unset ones as null.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("busType", BusType);
            paramters.Add("busNo", BusNo);
            paramters.Add("payer", Payer);
            paramters.Add("busDateTime", BusDateTime);
            paramters.Add("placeCode", PlaceCode);
            paramters.Add("payee", Payee);
            paramters.Add("drawee", Drawee);
            paramters.Add("author", Author);
            paramters.Add("tel", Tel);
            paramters.Add("idCardNo", IdCardNo);
            paramters.Add("cardType", CardType);
            paramters.Add("cardNo", CardNo);
            paramters.Add("amt", Amt);
            paramters.Add("ownAcBalance", OwnAcBalance);
            paramters.Add("category", Category);
            paramters.Add("categoryCode", CategoryCode);
            paramters.Add("inHospitalDate", InHospitalDate);
            paramters.Add("hospitalNo", HospitalNo);
            paramters.Add("visitNo", VisitNo);
            paramters.Add("patientId", PatientId);
            paramters.Add("patientNo", PatientNo);
            paramters.Add("caseNumber", CaseNumber);
            paramters.Add("payChannelDetail", PayChannelDetail);
            paramters.Add("accountName", AccountName);
            paramters.Add("accountNo", AccountNo);
            paramters.Add("accountBank", AccountBank);
            paramters.Add("remark", Remark);
            paramters.Add("workUnit", WorkUnit);
            paramters.Add("paymentIsArrears", PaymentIsArrears);
            paramters.Add("paymentNoArrearsReason", PaymentNoArrearsReason);
        }

        /// <summary>
        /// The business, payer, place, staff and amount fields and the pay channels are required;
        /// each pay channel then checks itself.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("busType", BusType);
            RequestValidator.ValidateRequired("busNo", BusNo);
            RequestValidator.ValidateRequired("payer", Payer);
            RequestValidator.ValidateRequired("busDateTime", BusDateTime);
            RequestValidator.ValidateRequired("placeCode", PlaceCode);
            RequestValidator.ValidateRequired("payee", Payee);
            RequestValidator.ValidateRequired("author", Author);
            RequestValidator.ValidateRequired("amt", Amt);
            RequestValidator.ValidateRequired("payChannelDetail", PayChannelDetail);
            BelviVexUtils.BatchValidateObject(PayChannelDetail);
        }
    }
}
