/*
 * Carries one payment book to be printed: its bill identifiers, the payer's and payee's bank
 * details, the total, and its ItemDetail lines and ExtendInfo entries, all mapped to snake_case
 * JSON names. Validate checks a fixed subset of the scalar fields and then passes both nested
 * lists to BelviVexUtils.BatchValidateObject, so one call covers the book and its children.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 打印主信息
    /// </summary>
    [Serializable]
    public class BatchPaybook : IValidate
    {
        /// <summary>
        /// 请求序列，对接方要求唯一
        /// </summary>
        [JsonProperty(PropertyName="serial_number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 供票点代码
        /// </summary>
        [JsonProperty(PropertyName="place_code")]
        public string PlaceCode { get; set; }

        /// <summary>
        /// 票据代码
        /// </summary>
        [JsonProperty(PropertyName="bill_code")]
        public string BillCode { get; set; }

        /// <summary>
        /// 批次代码
        /// </summary>
        [JsonProperty(PropertyName="bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票据号码
        /// </summary>
        [JsonProperty(PropertyName="bill_no")]
        public string BillNo { get; set; }

        /// <summary>
        /// 收款日期
        /// 填制/开票日期
        /// </summary>
        [JsonProperty(PropertyName="date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// 缴款人姓名
        /// </summary>
        [JsonProperty(PropertyName="payer_name")]
        public string PayerName { get; set; }

        /// <summary>
        /// 缴款人电话
        /// </summary>
        [JsonProperty(PropertyName="payer_tel")]
        public string PayerTel { get; set; }

        /// <summary>
        /// 缴款人账户名称
        /// </summary>
        [JsonProperty(PropertyName="payer_acc_name")]
        public string PayerAccName { get; set; }

        /// <summary>
        /// 银行账户(卡)号
        /// </summary>
        [JsonProperty(PropertyName="payer_no")]
        public string PayerNo { get; set; }

        /// <summary>
        /// 银行账户(卡)号开户行
        /// </summary>
        [JsonProperty(PropertyName="payer_bank")]
        public string PayerBank { get; set; }

        /// <summary>
        /// 银行账户 (卡)号开户行行号
        /// </summary>
        [JsonProperty(PropertyName="payer_bank_id")]
        public string PayerBankId { get; set; }

        /// <summary>
        /// 交易/缴款协议号
        /// </summary>
        [JsonProperty(PropertyName="row_pay_agreement")]
        public string RowPayAgreement { get; set; }

        /// <summary>
        /// 单证号
        /// </summary>
        [JsonProperty(PropertyName="payer_certificate")]
        public string PayerCertificate { get; set; }

        /// <summary>
        /// 账户分配类型
        /// </summary>
        [JsonProperty(PropertyName="acc_assign_type")]
        public string AccAssignType { get; set; }

        /// <summary>
        /// 收款单位(个人)名称
        /// </summary>
        [JsonProperty(PropertyName="rec_name")]
        public string RecName { get; set; }

        /// <summary>
        /// 收款单位(个人)账号
        /// </summary>
        [JsonProperty(PropertyName="rec_no")]
        public string RecNo { get; set; }

        /// <summary>
        /// 收款单位开户许可证核准号(或身份证号)开户银行
        /// </summary>
        [JsonProperty(PropertyName="rec_bank")]
        public string RecBank { get; set; }

        /// <summary>
        /// 合计
        /// </summary>
        [JsonProperty(PropertyName="total_amt")]
        public decimal TotalAmt { get; set; }

        /// <summary>
        /// 退款复核人
        /// 业务审核人员
        /// </summary>
        [JsonProperty(PropertyName="author")]
        public string Author { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty(PropertyName="memo")]
        public string Memo { get; set; }

        /// <summary>
        /// 收款书扩展字段
        /// </summary>
        [JsonProperty(PropertyName="extend_infos")]
        public List<ExtendInfo> ExtendInfos { get; set; }

        /// <summary>
        /// 收款明细
        /// </summary>
        [JsonProperty(PropertyName="item_details")]
        public List<ItemDetail> ItemDetails { get; set; }

        /// <summary>
        /// Only eight scalar fields are checked here: serial_number, place_code, bill_code, date,
        /// payer_name, acc_assign_type, total_amt and author. bill_no, bill_batch_code, payer_tel,
        /// the payer and payee bank fields, row_pay_agreement, payer_certificate and memo go
        /// unchecked, so any of them may be null on a book that passes this method.
        /// </summary>
        public void Validate() 
        {
            // As in the other domain types, the first argument is the wire name from the
            // JsonProperty attribute, such as serial_number, not SerialNumber.
            RequestValidator.ValidateRequired("serial_number", SerialNumber);
            RequestValidator.ValidateRequired("place_code", PlaceCode);
            RequestValidator.ValidateRequired("bill_code", BillCode);
            // Date and TotalAmt are value types, so they reach ValidateRequired as a DateTime and
            // a decimal, never as a null reference; a book that never set them carries
            // DateTime.MinValue and 0.
            RequestValidator.ValidateRequired("date", Date);
            RequestValidator.ValidateRequired("payer_name", PayerName);
            RequestValidator.ValidateRequired("acc_assign_type", AccAssignType);
            RequestValidator.ValidateRequired("total_amt", TotalAmt);
            RequestValidator.ValidateRequired("author", Author);
            // The nested lists are checked only after every scalar field. ExtendInfos is passed
            // with true and ItemDetails with false, so changing one flag affects only that list.
            BelviVexUtils.BatchValidateObject(ExtendInfos, true);
            BelviVexUtils.BatchValidateObject(ItemDetails, false);
        }
    }
}
