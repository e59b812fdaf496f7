using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    /// <summary>
    /// 非税票据报文根据缴款编码查询缴款书响应
    /// </summary>
    public class BelviVexBSNTABPaybookByPaycodeGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// 缴款信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "pay")]
        public Paybook PaybookInfo { get; set; }

        /// <summary>
        /// 缴款书模型
        /// </summary>
        [Serializable]
        public class Paybook
        {
            /// <summary>
            /// 执收单位编码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "agency_code")]
            public string AgencyCode { get; set; }

            /// <summary>
            /// 执收单位名称
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "agency_name")]
            public string AgencyName { get; set; }

            /// <summary>
            /// 组织机构编码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "org_code")]
            public string OrgCode { get; set; }

            /// <summary>
            /// 票据代码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "bill_code")]
            public string BillCode { get; set; }

            /// <summary>
            /// 票据名称
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "bill_name")]
            public string BillName { get; set; }

            /// <summary>
            /// 票据批次代码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "bill_batch_code")]
            public string BillBatchCode { get; set; }

            /// <summary>
            /// 票据号码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "bill_no")]
            public string BillNo { get; set; }

            /// <summary>
            /// 缴款书日期
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "date")]
            public string Date { get; set; }

            /// <summary>
            /// 缴款人名称
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "payer_name")]
            public string PayerName { get; set; }

            /// <summary>
            /// 缴款人身份证件号
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "payer_no")]
            public string PayerNo { get; set; }

            /// <summary>
            /// 缴款人账户名称
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "payer_acc_name")]
            public string PayerAccName { get; set; }

            /// <summary>
            /// 缴款人开户银行
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "payer_bank")]
            public string PayerBank { get; set; }

            /// <summary>
            /// 缴款人账户手机号
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "payer_tel")]
            public string PayerTel { get; set; }

            /// <summary>
            /// 收款人账户
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "rec_name")]
            public string RecName { get; set; }

            /// <summary>
            /// 收款人账号
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "rec_no")]
            public string RecNo { get; set; }

            /// <summary>
            /// 收款人开户银行
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "rec_bank")]
            public string RecBank { get; set; }

            /// <summary>
            /// 有效日期
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "eff_date")]
            public string EffDate { get; set; }

            /// <summary>
            /// 确认日期
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "confirm_date")]
            public string ConfirmDate { get; set; }

            /// <summary>
            /// 缴款码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "pay_code")]
            public string PayCode { get; set; }

            /// <summary>
            /// 合计金额
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "total_amt")]
            public string TotalAmt { get; set; }

            /// <summary>
            /// 经办人
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "author")]
            public string Author { get; set; }

            /// <summary>
            /// 备注
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "memo")]
            public string Memo { get; set; }

            /// <summary>
            /// 收费项目详情
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "item_details")]
            public List<ItemDetail> ItemDetails { get; set; }
        }

        /// <summary>
        /// One charge line of the notice, listed under Paybook.ItemDetails; it is nested in the
        /// response class rather than in Paybook, so outside code names it as
        /// BelviVexBSNTABPaybookByPaycodeGetResponse.ItemDetail. Unlike the string fields elsewhere in
        /// this file, Std, Number and Amt are decimal, so Newtonsoft.Json must convert the "std",
        /// "number" and "amt" values while reading. A JSON number or a numeric string converts, but
        /// a non-numeric string or a JSON null makes deserialization of the whole response throw,
        /// since decimal cannot hold null. A missing key leaves the property at 0, so a zero amount
        /// cannot be told apart from an absent one. Paybook.TotalAmt stays a string, so comparing
        /// it with these amounts needs an explicit parse first. Nothing here checks that Amt equals
        /// Std times Number. The [Serializable] attribute only matters to .NET formatter
        /// serialization; the JSON names come from the JsonProperty attributes.
        /// </summary>
        [Serializable]
        public class ItemDetail
        {
            /// <summary>
            /// 收费项目代码
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "item_code")]
            public string ItemCode { get; set; }

            /// <summary>
            /// 中定科
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "cen_item_id_code")]
            public string CenItemIdCode { get; set; }

            /// <summary>
            /// 计费单位
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "unit")]
            public string Unit { get; set; }

            /// <summary>
            /// 计费标准
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "std")]
            public decimal Std { get; set; }

            /// <summary>
            /// 数量
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "number")]
            public decimal Number { get; set; }

            /// <summary>
            /// 缴款金额
            /// </summary>
            [Newtonsoft.Json.JsonProperty(PropertyName = "amt")]
            public decimal Amt { get; set; }
        }
    }
}
