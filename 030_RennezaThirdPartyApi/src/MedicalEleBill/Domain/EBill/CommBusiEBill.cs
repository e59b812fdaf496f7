/*
 * Defines an abstract base type that adds shared e-bill business fields to EBillBase: card and
 * institution codes, patient identifiers, payment amounts and two detail lists. Each property is
 * mapped to a JSON key through a Json.NET attribute, and some keys differ from the property name
 * in spelling or casing, such as "medCareAreaCode" and "otherfundPay". The Validate override runs
 * the base checks first, then checks that the required fields of this type are present, then runs
 * batch validation over both detail lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 通用业务对象
    /// </summary>
    public abstract class CommBusiEBill : EBillBase
    {
        /// <summary>
        /// 处方流水号
        /// </summary>
        [JsonProperty("weChatMedTransNo")]
        public string WeChatMedTransNo { get; set; }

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
        /// 医疗机构编码
        /// </summary>
        [JsonProperty("medicalInstitution")]
        public string MedicalInstitution { get; set; }

        /// <summary>
        /// 医保局医疗结算编码
        /// </summary>
        [JsonProperty("medCareInstitution")]
        public string MedCareInstitution { get; set; }

        /// <summary>
        /// Serialized as "medCareTypeCode", separate from the "medicalCareType" key below; Validate
        /// does not check this field.
        /// </summary>
        [JsonProperty("medCareTypeCode")]
        public string MedCareTypeCode { get; set; }

        /// <summary>
        /// 医疗费用类型
        /// </summary>
        [JsonProperty("medicalCareType")]
        public string MedicalCareType { get; set; }
     
        /// <summary>
        /// 医保统筹编号
        /// </summary>
        [JsonProperty("medicalInsuranceID")]
        public string MedicalInsuranceID { get; set; }

        /// <summary>
        /// 医保区域编码
        /// </summary>
        [JsonProperty("medCareAreaCode")]
        public string MedicalCareAreaCode { get; set; }

        /// <summary>
        /// 就诊时间
        /// </summary>
        [JsonProperty("consultationDate")]
        public string ConsultationDate { get; set; }

        /// <summary>
        /// Serialized as "patientId"; Validate checks PatientNo but not this field, so a request
        /// may leave it out.
        /// </summary>
        [JsonProperty("patientId")]
        public string PatientId { get; set; }

        /// <summary>
        /// 患者主索引
        /// </summary>
        [JsonProperty("patientNo")]
        public string PatientNo { get; set; }

        /// <summary>
        /// ICD
        /// </summary>
        [JsonProperty("ICD")]
        public string ICD { get; set; }

        /// <summary>
        /// 个人账户支付
        /// </summary>
        [JsonProperty("accountPay")]
        public decimal? AccountPay { get; set; }

        /// <summary>
        /// 统筹基金支付
        /// </summary>
        [JsonProperty("fundPay")]
        public decimal? FundPay { get; set; }

        /// <summary>
        /// 其他基金支付
        /// </summary>
        [JsonProperty("otherfundPay")]
        public decimal? OtherfundPay { get; set; }

        /// <summary>
        /// 自费
        /// </summary>
        [JsonProperty("ownPay")]
        public decimal? OwnPay { get; set; }

        /// <summary>
        /// 自负总金额（报销金额）
        /// </summary>
        [JsonProperty("selfConceitedAmt")]
        public decimal? SelfConceitedAmt { get; set; }

        #region 新视商
        /// <summary>
        /// 自付总金额（报销金额）
        /// </summary>
        [JsonProperty("selfPayAmt")]
        public decimal? SelfPayAmt { get; set; }

        /// <summary>
        /// 自付现金金额
        /// </summary>
        [JsonProperty("selfCashPay")]
        public decimal? SelfCashPay { get; set; }

        /// <summary>
        /// 现金支付
        /// </summary>
        [JsonProperty("cashPay")]
        public decimal? CashPay { get; set; }

        /// <summary>
        /// 现金充值
        /// </summary>
        [JsonProperty("cashRecharge")]
        public decimal? CashRecharge { get; set; }

        /// <summary>
        /// 现金退款
        /// </summary>
        [JsonProperty("cashRefund")]
        public decimal? CashRefund { get; set; }

        /// <summary>
        /// 自费账户余额
        /// </summary>
        [JsonProperty("ownAcBalance")]
        public decimal? OwnAcBalance { get; set; }

        /// <summary>
        /// 医保报销申请总金额
        /// </summary>
        [JsonProperty("reimbursementAmt")]
        public decimal? ReimbursementAmt { get; set; }
        #endregion 新视商
        
        /// <summary>
        /// 流水号
        /// </summary>
        [JsonProperty("balancedNumber")]
        public string BalancedNumber { get; set; }

        /// <summary>
        /// 唯一关联号
        /// </summary>
        [JsonProperty("eBillRelateNo")]
        public string EBillRelateNo { get; set; }

        /// <summary>
        /// 所有明细集合（有添加量23种）
        /// </summary>
        [JsonProperty("otherMedicalList")]
        public List<OtherMedicalList> OtherMedicalListData { get; set; }

        /// <summary>
        /// 所有明细集合
        /// </summary>
        [JsonProperty("listDetail")]
        public List<ListDetail> ListDetailData { get; set; }
        /// <summary>
        /// Subclasses inherit this check set, and if they override it they should call it to keep
        /// these checks. The steps go from base fields, to scalar fields, to the detail lists.
        /// </summary>
        public override void Validate()
        {
            // Runs the EBillBase checks before any check of this type, so base-field rules are
            // applied first.
            base.Validate();
            // Each ValidateRequired call passes nameof(...) with the value, so the property name
            // reported for a field stays correct if the property is renamed.
            RequestValidator.ValidateRequired(nameof(CardNo), CardNo);
            RequestValidator.ValidateRequired(nameof(CardType), CardType);  
            // Of the two lists, only ListDetailData gets a required check; OtherMedicalListData
            // has none before its batch call below.
            RequestValidator.ValidateRequired(nameof(ListDetailData), ListDetailData);
            // The amount fields are nullable decimals, so a key that is missing or null in the
            // JSON leaves them null. These calls check the amounts named here, but CashPay,
            // CashRecharge, CashRefund, OwnAcBalance and ReimbursementAmt in the same region are
            // not checked.
            RequestValidator.ValidateRequired(nameof(SelfPayAmt), SelfPayAmt);
            RequestValidator.ValidateRequired(nameof(SelfCashPay), SelfCashPay);
            RequestValidator.ValidateRequired(nameof(SelfConceitedAmt), SelfConceitedAmt);
            RequestValidator.ValidateRequired(nameof(OwnPay), OwnPay);
            RequestValidator.ValidateRequired(nameof(OtherfundPay), OtherfundPay);
            RequestValidator.ValidateRequired(nameof(FundPay), FundPay);
            RequestValidator.ValidateRequired(nameof(AccountPay), AccountPay);
            // PatientNo is the only patient identifier checked here.
            RequestValidator.ValidateRequired(nameof(PatientNo), PatientNo);
            // Runs batch validation on the other-medical list with the flag true; this list had no
            // required check above.
            BelviVexUtils.BatchValidateObject(OtherMedicalListData, true);
            // Runs batch validation on the detail list with the flag false, after ValidateRequired
            // has already checked this list.
            BelviVexUtils.BatchValidateObject(ListDetailData, false);
        }
    }
}
