/*
 * Describes the request body for issuing an inpatient receipt. It adds admission, discharge, ward,
 * bed, length-of-stay, arrears and payment-voucher fields to those inherited from CommBusiEBill,
 * and Newtonsoft attributes map each one to a camelCase JSON key. Dates are carried as plain
 * strings and HospitalDays as a nullable double, so nothing is parsed or calculated here. Validate
 * runs the inherited checks first, then the inpatient-specific required fields, and then each
 * voucher in the list.
 */
using System;
using System.Collections.Generic;

using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;


namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 住院收据开具
    /// </summary>
    public class InvEBillHospitalized : CommBusiEBill
    {
        /// <summary>
        /// 就医类别
        /// </summary>
        [Newtonsoft.Json.JsonProperty("category")]
        public string Category { get; set; }
        /// <summary>
        /// 就医类别编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("categoryCode")]
        public string CategoryCode { get; set; }
        /// <summary>
        /// 离院类别
        /// </summary>
        [Newtonsoft.Json.JsonProperty("leaveCategory")]
        public string LeaveCategory { get; set; }
        /// <summary>
        /// 离院类别编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("leaveCategoryCode")]
        public string LeaveCategoryCode { get; set; }
        /// <summary>
        /// 住院号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hospitalNo")]
        public string HospitalNo { get; set; }
        /// <summary>
        /// 入院登记流水号（HIS内部唯一标识）
        /// 一次就诊产生的唯一标识（病人本次挂号或入院登记时产生的唯一编号）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("visitNo")]
        public string VisitNo { get; set; }
        /// <summary>
        /// 病区
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hospitalArea")]
        public string HospitalArea { get; set; }
        /// <summary>
        /// 床号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bedNo")]
        public string BedNo { get; set; }
        /// <summary>
        /// 入院日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty("inHospitalDate")]
        public string InHospitalDate { get; set; }
        /// <summary>
        /// 出院日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty("outHospitalDate")]
        public string OutHospitalDate { get; set; }
        /// <summary>
        /// 住院天数
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hospitalDays")]
        public Nullable<double> HospitalDays { get; set; }

        /// <summary>
        /// 交款凭证清单
        /// </summary>
        [Newtonsoft.Json.JsonProperty("payMentVoucher")]
        public List<PayMentVoucher> PayMentVoucherData { get; set; }
        /// <summary>
        /// 是否欠费
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isArrears")]
        public string IsArrears { get; set; }
        /// <summary>
        /// 欠费原因
        /// </summary>
        [Newtonsoft.Json.JsonProperty("arrearsReason")]
        public string ArrearsReason { get; set; }

        /// <summary>
        /// 病历号，为医院的内部标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("caseNumber")]
        public string CaseNumber { get; set; }


        /// <summary>
        /// Only HospitalNo, VisitNo, IsArrears and the voucher list are examined. The other
        /// inpatient fields, including InHospitalDate, OutHospitalDate and HospitalDays, are not
        /// read, so nothing here relates the stay length to the two dates.
        /// </summary>
        public void Validate()
        {
            // The shared fields inherited from CommBusiEBill are checked before any inpatient
            // field, so the common part of the bill is validated first.
            base.Validate();
            //住院号
            RequestValidator.ValidateRequired("HospitalNo", HospitalNo);
            //入院登记流水号（HIS内部唯一标识）
            RequestValidator.ValidateRequired("VisitNo", VisitNo);
            //是否欠费
            RequestValidator.ValidateRequired("IsArrears", IsArrears);
            //交款凭证清单
            RequestValidator.ValidateRequired("PayMentVoucherData", PayMentVoucherData);
            // This runs after the required check on the list itself. That way the list as a whole
            // is checked under the name PayMentVoucherData before its PayMentVoucher items are
            // validated one by one by the batch helper.
            BelviVexUtils.BatchValidateObject<PayMentVoucher>(PayMentVoucherData, true);
        }
       
    }
}
