/*
 * Carries one entry of the medical-insurance charge list: the hospital system's own charge code
 * and name, the insurance catalogue code, name, dosage form, specification and unit, and then the
 * price, quantity and money fields. Every numeric field is a Nullable, so a value that was never
 * set stays null rather than becoming 0. The JsonProperty attributes fix the wire names, and some
 * of them are short forms such as std, amt and chrgtype that differ from the property names. The
 * class is marked Serializable and implements IValidate through Validate, which checks a small set
 * of required fields.
 */
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// 医疗机构人员清单详情
    /// </summary>
    [Serializable]
    public class ListDetail : IValidate
    {
        /// <summary>
        /// 医保清单明细唯一号，HIS生成的诊疗项目唯一标识。
        /// 电子票据接收端用此字段与医保清单详情中的对应字段比对；
        /// </summary>
        [Newtonsoft.Json.JsonProperty("listDetailNo")]
        public string ListDetailNo { get; set; }

        /// <summary>
        /// 收费项目编码（HIS）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("chargeCode")]
        public string ChargeCode { get; set; }

        /// <summary>
        /// 收费项目名称（HIS）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("chargeName")]
        public string ChargeName { get; set; }

        /// <summary>
        /// 收费项目对应医嘱编码（HIS）
        /// 处方项目、药品项目必填
        /// </summary>
        [Newtonsoft.Json.JsonProperty("prescribeCode")]
        public string PrescribeCode { get; set; }

        /// <summary>
        /// 明细项目类型代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("listTypeCode")]
        public String ListTypeCode { get; set; }

        /// <summary>
        /// 明细项目类型名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("listTypeName")]
        public String ListTypeName { get; set; }

        /// <summary>
        /// 医保编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 医保名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 医保剂型
        /// </summary>
        [Newtonsoft.Json.JsonProperty("form")]
        public string Form { get; set; }

        /// <summary>
        /// 医保规格
        /// </summary>
        [Newtonsoft.Json.JsonProperty("specification")]
        public string Specification { get; set; }

        /// <summary>
        /// 医保单位
        /// </summary>
        [Newtonsoft.Json.JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        [Newtonsoft.Json.JsonProperty("std")]
        public Nullable<decimal> Std { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [Newtonsoft.Json.JsonProperty("number")]
        public Nullable<decimal> Number { get; set; }

        /// <summary>
        /// 金额（自付金额+决算统筹基金支付）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("amt")]
        public Nullable<decimal> Amt { get; set; }

        /// <summary>
        /// 自付金额
        /// 门急诊显示
        /// </summary>
        [Newtonsoft.Json.JsonProperty("selfAmt")]
        public Nullable<decimal> SelfAmt { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        [Newtonsoft.Json.JsonProperty("receivableAmt")]
        public Nullable<decimal> ReceivableAmt { get; set; }

        /// <summary>
        /// 医保结算记录的就医方式
        /// </summary>
        [Newtonsoft.Json.JsonProperty("medicalCareType")]
        public string MedicalCareType { get; set; }

        /// <summary>
        /// 报销杂项类型
        /// 085取得报销范围（报销杂项类型）
        /// 医保结算请求接口：返回的detail中的项目，医保项目类型=数值型等于“杂项“对应的“医疗业务代码”的值（00100001-00100008）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("medCareItemType")]
        public string MedCareItemType { get; set; }
        /// <summary>
        /// 报销比例
        /// </summary>
        [Newtonsoft.Json.JsonProperty("medReimburseRate")]
        public Nullable<double> MedReimburseRate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Newtonsoft.Json.JsonProperty("remark")]
        public string Remark { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sortNo")]
        public Nullable<int> SortNo { get; set; }

        /// <summary>
        /// 收费项目类别
        /// </summary>
        [Newtonsoft.Json.JsonProperty("chrgtype")]
        public string Chrgtype { get; set; }

        /// <summary>
        /// Requires Name, Std, Number, Amt and SelfAmt, passing each C# property name as the label
        /// rather than its JSON key. Amt is checked but ReceivableAmt is not, and ListDetailNo,
        /// ChargeCode, PrescribeCode, MedReimburseRate and the remaining fields are left alone.
        /// Each value is looked at on its own: with Std 2.50 and Number 4, nothing multiplies them
        /// to 10.00 or compares the result with Amt, and SelfAmt is never compared with Amt either.
        /// </summary>
        public void Validate()
        {
            //医疗项目名称
            RequestValidator.ValidateRequired("Name", Name);
            //医保单价
            RequestValidator.ValidateRequired("Std", Std);
            //项目数量
            RequestValidator.ValidateRequired("Number", Number);
            //应收金额
            RequestValidator.ValidateRequired("Amt", Amt);
            //自付金额
            RequestValidator.ValidateRequired("SelfAmt", SelfAmt);
        }
    }
}
