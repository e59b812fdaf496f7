/*
 * Describes one bill transaction record exchanged as JSON. It has scalar header fields, an
 * optional print block, and nested lists of extension parameters, notices, item lines and assist
 * entries. Validate first checks the required header fields and the total amount. It then hands
 * each nested object to that object's own validation. The print block is checked only when it is
 * present. The four lists go through BelviVexUtils.BatchValidateObject with a flag that differs
 * for item details.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 票据流水信息
    /// </summary>
    [Serializable]
    public class Ticket : IValidate
    {
        /// <summary>
        /// 流水序列编号
        /// </summary>
        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 实际入库地/地方预算单位编码
        /// </summary>
        [JsonProperty(PropertyName = "place_code")]
        public string PlaceCode { get; set; }

        /// <summary>
        /// 地方预算单位名称/企业名称
        /// </summary>
        [JsonProperty(PropertyName = "payer")]
        public string Payer { get; set; }

        /// <summary>
        /// 付款单位联系电话
        /// </summary>
        [JsonProperty(PropertyName = "payer_tel")]
        public string PayerTel { get; set; }

        /// <summary>
        /// 自制票据日期
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        /// <summary>
        /// 开票人
        /// </summary>
        [JsonProperty(PropertyName = "author")]
        public string Author { get; set; }

        /// <summary>
        /// 缴款人类型
        /// </summary>
        [JsonProperty(PropertyName = "payer_type")]
        public string PayerType { get; set; }

        /// <summary>
        /// 社会信用代码
        /// </summary>
        [JsonProperty(PropertyName = "credit_code")]
        public string CreditCode { get; set; }

        /// <summary>
        /// 票据种类编码
        /// </summary>
        [JsonProperty(PropertyName = "bill_code")]
        public string BillCode { get; set; }

        /// <summary>
        /// 票据批次代码
        /// </summary>
        [JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票据号码
        /// </summary>
        [JsonProperty(PropertyName = "bill_no")]
        public string BillNo { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        [JsonProperty(PropertyName = "total_amt")]
        public decimal TotalAmt { get; set; }

        /// <summary>
        /// 收款方式类型(1现金2转账3同业存放款项4非税收入统一票据数据交换系统)
        /// </summary>
        [JsonProperty(PropertyName = "rec_mode")]
        public string RecMode { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty(PropertyName = "memo")]
        public string Memo { get; set; }

        /// <summary>
        /// 扩展参数集合
        /// </summary>
        [JsonProperty(PropertyName = "extend_infos")]
        public List<ExtendInfo> ExtendInfos { get; set; }

        /// <summary>
        /// 打印信息
        /// </summary>
        [JsonProperty(PropertyName = "print_info")]
        public PrintInfo PrintInfo { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        [JsonProperty(PropertyName = "notice_infos")]
        public List<NoticeInfo> NoticeInfos { get; set; }

        /// <summary>
        /// 项目明细
        /// </summary>
        [JsonProperty(PropertyName = "item_details")]
        public List<ItemDetail> ItemDetails { get; set; }

        /// <summary>
        /// 辅助项明细
        /// </summary>
        [JsonProperty(PropertyName = "assist_infos")]
        public List<AssistInfo> AssistInfos { get; set; }

        /// <summary>
        /// The checks run in a fixed order: scalar fields, then the print block, then the four
        /// lists. Fields that are never checked here, namely payer_tel, credit_code,
        /// bill_batch_code, bill_no and memo, are optional as far as this method is concerned.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired("serial_number", this.SerialNumber);
            RequestValidator.ValidateRequired("place_code", this.PlaceCode);
            RequestValidator.ValidateRequired("payer", this.Payer);
            RequestValidator.ValidateRequired("date", this.Date);
            RequestValidator.ValidateRequired("author", this.Author);
            RequestValidator.ValidateRequired("payer_type", this.PayerType);
            RequestValidator.ValidateRequired("bill_code", this.BillCode);
            // TotalAmt is a non-nullable decimal. A total left out of the JSON therefore arrives
            // as 0 and is judged only by this minimum check against 0, so it cannot be told apart
            // from a real zero total.
            RequestValidator.ValidateDecimalMinValue("total_amt", this.TotalAmt, 0M);
            RequestValidator.ValidateRequired("rec_mode", this.RecMode);

            // This guard is what makes print_info optional. Calling Validate on a null PrintInfo
            // would throw NullReferenceException.
            if (PrintInfo != null)
            {
                this.PrintInfo.Validate();
            }

            // The list properties are reference types and stay null when their JSON key is absent.
            // Each one is passed to the helper as it is, so any handling of null or empty lists
            // lies inside BatchValidateObject.
            BelviVexUtils.BatchValidateObject(this.ExtendInfos, true);
            BelviVexUtils.BatchValidateObject(this.NoticeInfos, true);
            // Item details is the only list passed false; the other three pass true. It is
            // therefore checked under different rules, and switching a flag changes how that list
            // is judged.
            BelviVexUtils.BatchValidateObject(this.ItemDetails, false);
            BelviVexUtils.BatchValidateObject(this.AssistInfos, true);
        }
    }
}
