/*
 * Deserializes the JSON body of a single-bill detail lookup through Newtonsoft.Json, binding each
 * snake_case key to a PascalCase property with JsonProperty. The top-level response extends
 * WdBSTABReponse and holds the bill header, payer and issuing-office fields, plus a list of
 * ItemDetail rows for the charged items. Most values, including dates and yes/no flags, stay
 * strings exactly as sent; only money, standards and quantities are decimal. Both types are marked
 * Serializable so they can also go through runtime serialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    [Serializable]
    public class BelviVexBSNTABInvoiceDetailBySNGetResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "rgn_code")] //行政区划代码 （限定XXXX 编码）
        public string RgnCode { get; set; }

        [JsonProperty(PropertyName = "rgn_name")] //行政区划名称
        public string RgnName { get; set; }

        [JsonProperty(PropertyName = "agen_code")] //业务经办机构代码
        public string AgenCode { get; set; }

        [JsonProperty(PropertyName = "agen_name")] //业务经办机构名称
        public string AgenName { get; set; }

        [JsonProperty(PropertyName = "place_code")] //业务经办场所编码
        public string PlaceCode { get; set; }

        [JsonProperty(PropertyName = "place_name")] //业务经办场所名称
        public string PlaceName { get; set; }

        [JsonProperty(PropertyName = "payer")] //付款单位或个人 (行政单位/个人 身份证号)
        public string Payer { get; set; }

        [JsonProperty(PropertyName = "payer_tel")] //付款单位或个人收款手机号
        public string PayerTel { get; set; }

        /// <summary>
        /// Kept as a string, so nothing validates the date on read; callers must parse it with the
        /// yyyyMMdd pattern themselves.
        /// </summary>
        [JsonProperty(PropertyName = "date")] //开票日期yyyyMMdd
        public string Date { get; set; }

        [JsonProperty(PropertyName = "author")] // 开票人
        public string Author { get; set; }

        [JsonProperty(PropertyName = "payer_type")] //付款方类型
        public string PayerType { get; set; }

        [JsonProperty(PropertyName = "payer_type_name")] //付款方类型名称
        public string PayerTypeName { get; set; }

        [JsonProperty(PropertyName = "credit_code")] //统一社会信用代码
        public string CreditCode { get; set; }

        [JsonProperty(PropertyName = "bill_code")] // 票据代码
        public string BillCode { get; set; }

        [JsonProperty(PropertyName = "bill_name")] //票据名称 (职工大病医疗互助金缴费证)
        public string BillName { get; set; }

        [JsonProperty(PropertyName = "bill_batch_code")] //票据批次编号
        public string BillBatchCode { get; set; }


        [JsonProperty(PropertyName = "bill_no")] //票号
        public string BillNo { get; set; }

        [JsonProperty(PropertyName = "random")] //防伪码
        public string Random { get; set; }

        /// <summary>
        /// Decimal keeps cents exact; a missing key leaves 0, while an explicit JSON null makes
        /// Newtonsoft.Json throw because decimal is not nullable.
        /// </summary>
        [JsonProperty(PropertyName = "total_amt")] //金额合计
        public decimal TotalAmt { get; set; }

        [JsonProperty(PropertyName = "rec_mode_name")] //收取方式 （收现、收现、直接打卡）
        public string RecModeName { get; set; }

        [JsonProperty(PropertyName = "state")] //票据状态 （正常、正常、冲红、作废）
        public string State { get; set; }

        [JsonProperty(PropertyName = "memo")] //备注
        public string Memo { get; set; }

        /// <summary>
        /// This and the other flag fields, such as IsScarlet, are strings rather than bool, so
        /// checks must compare the text as sent.
        /// </summary>
        [JsonProperty(PropertyName = "is_print_paper")] //是否打印纸质票据
        public string IsPrintPaper { get; set; }

        [JsonProperty(PropertyName = "paper_bill_batch_code")] //纸质票据来源票据批次编号
        public string PaperBillBatchCode { get; set; }

        [JsonProperty(PropertyName = "paper_bill_no")] //纸质票据来源 票号
        public string PaperBillNo { get; set; }

        [JsonProperty(PropertyName = "is_scarlet")] //是否冲红
        public string IsScarlet { get; set; }

        [JsonProperty(PropertyName = "scarlet_bill_batch_code")] //冲红票据批次编号
        public string ScarletBillBatchCode { get; set; }

        [JsonProperty(PropertyName = "scarlet_bill_no")] //冲红票据票号
        public string ScarletBillNo { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null when the key is absent; check it before iterating.
        /// </summary>
        [JsonProperty(PropertyName = "item_details")] //收费项目明细
        public List<ItemDetail> ItemDetails { get; set; }
    }

    [Serializable]
    public class ItemDetail
    {
        [JsonProperty(PropertyName = "item_code")] //项目代码
        public string ItemCode { get; set; }

        [JsonProperty(PropertyName = "item_name")] //项目名称
        public string ItemName { get; set; }

        [JsonProperty(PropertyName = "unit")] //计量单位
        public string Unit { get; set; }

        /// <summary>
        /// Decimal holds the four significant digits exactly, where double could round them.
        /// </summary>
        [JsonProperty(PropertyName = "std")] //标准 （四位有效数字）
        public decimal Std { get; set; }

        [JsonProperty(PropertyName = "number")] //数量
        public decimal Number { get; set; }

        /// <summary>
        /// Read as sent; nothing here checks that it equals Std times Number, for example 2.5000 ×
        /// 4 giving 10.00.
        /// </summary>
        [JsonProperty(PropertyName = "amt")] //金额
        public decimal Amt { get; set; }
    }
}
