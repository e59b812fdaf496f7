namespace RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Res
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;

    /// <summary>
    /// 开票响应参数
    /// </summary>
    public class BwInvoicingResponse
    {
        /// <summary>
        /// Each JsonProperty name must match the provider's key exactly. The C# property can be
        /// renamed freely, but changing the quoted name breaks the mapping.
        /// </summary>
        [JsonProperty("serialNo")]
        /// <summary>
        /// Gets or sets 流水号
        /// </summary>
        public string SerialNo { get; set; }

        [JsonProperty("orderNo")]
        /// <summary>
        /// Gets or sets 业务订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// Unlike StatusUpdateTime, this time and InvoiceTime are kept as the raw text sent, so no
        /// date format is enforced and a missing key gives null.
        /// </summary>
        [JsonProperty("orderDateTime")]
        /// <summary>
        /// Gets or sets 订单时间
        /// </summary>
        public string OrderDateTime { get; set; }

        [JsonProperty("invoiceTime")]
        /// <summary>
        /// Gets or sets 开票时间
        /// </summary>
        public string InvoiceTime { get; set; }

        [JsonProperty("invoiceTerminalCode")]
        /// <summary>
        /// Gets or sets 开票终端
        /// </summary>
        public string InvoiceTerminalCode { get; set; }

        [JsonProperty("taxNo")]
        /// <summary>
        /// Gets or sets 销售方税务登记号
        /// </summary>
        public string TaxNo { get; set; }

        [JsonProperty("sellerName")]
        /// <summary>
        /// Gets or sets 销售方名称
        /// </summary>
        public string SellerName { get; set; }

        [JsonProperty("sellerAddress")]
        /// <summary>
        /// Gets or sets 销售方地址
        /// </summary>
        public string SellerAddress { get; set; }

        [JsonProperty("sellerPhone")]
        /// <summary>
        /// Gets or sets 销售方固定电话
        /// </summary>
        public string SellerPhone { get; set; }

        [JsonProperty("sellerBankName")]
        /// <summary>
        /// Gets or sets 销售方开户银行
        /// </summary>
        public string SellerBankName { get; set; }

        [JsonProperty("sellerBankNumber")]
        /// <summary>
        /// Gets or sets 销售方银行账号
        /// </summary>
        public string SellerBankNumber { get; set; }

        [JsonProperty("drawer")]
        /// <summary>
        /// Gets or sets 开票人
        /// </summary>
        public string Drawer { get; set; }

        [JsonProperty("payee")]
        /// <summary>
        /// Gets or sets 收款人
        /// </summary>
        public string Payee { get; set; }

        [JsonProperty("checker")]
        /// <summary>
        /// Gets or sets 复核人
        /// </summary>
        public string Checker { get; set; }

        [JsonProperty("buyerTaxNo")]
        /// <summary>
        /// Gets or sets 购买方税务登记号
        /// </summary>
        public string BuyerTaxNo { get; set; }

        [JsonProperty("buyerName")]
        /// <summary>
        /// Gets or sets 购买方名称
        /// </summary>
        public string BuyerName { get; set; }

        [JsonProperty("buyerAddress")]
        /// <summary>
        /// Gets or sets 购买方地址
        /// </summary>
        public string BuyerAddress { get; set; }

        [JsonProperty("buyerTelephone")]
        /// <summary>
        /// Gets or sets 购买方固定电话
        /// </summary>
        public string BuyerTelephone { get; set; }

        [JsonProperty("buyerBankName")]
        /// <summary>
        /// Gets or sets 购买方开户银行
        /// </summary>
        public string BuyerBankName { get; set; }

        [JsonProperty("buyerBankNumber")]
        /// <summary>
        /// Gets or sets 购买方银行账号
        /// </summary>
        public string BuyerBankNumber { get; set; }

        /// <summary>
        /// Both this field and InvoiceSpecialMark mark a normal invoice against a refund, but with
        /// different codes: 1 and 2 here, 0 and 1 there. Do not compare one field with the other's
        /// values.
        /// </summary>
        [JsonProperty("invoiceType")]
        /// <summary>
        /// Gets or sets 开票类型1.正票，2.退票
        /// </summary>
        public string InvoiceType { get; set; }

        /// <summary>
        /// Codes stay strings so that leading zeros such as in "01" or "003" are kept. Compare them
        /// as text, not as numbers.
        /// </summary>
        [JsonProperty("invoiceTypeCode")]
        /// <summary>
        /// Gets or sets 编码发票类型 01.增值税专用发票02.发票类型:003函开发票,004卷式发票，007广告发票
        /// </summary>
        public string InvoiceTypeCode { get; set; }

        [JsonProperty("invoiceSpecialMark")]
        /// <summary>
        /// Gets or sets 特殊发票标志0 正票1 退票
        /// </summary>
        public string InvoiceSpecialMark { get; set; }

        [JsonProperty("remarks")]
        /// <summary>
        /// Gets or sets 备注
        /// </summary>
        public string Remarks { get; set; }

        [JsonProperty("priceTaxMark")]
        /// <summary>
        /// Gets or sets 价税合计等标志
        /// </summary>
        public string PriceTaxMark { get; set; }

        [JsonProperty("invoiceListMark")]
        /// <summary>
        /// Gets or sets 销货清单标志Y/N
        /// </summary>
        public string InvoiceListMark { get; set; }

        [JsonProperty("invoiceListName")]
        /// <summary>
        /// Gets or sets 发票行性质
        /// </summary>
        public string InvoiceListName { get; set; }

        [JsonProperty("naturalMark")]
        /// <summary>
        /// Gets or sets 自然人标识
        /// </summary>
        public string NaturalMark { get; set; }

        [JsonProperty("pushEmail")]
        /// <summary>
        /// Gets or sets 推送邮箱
        /// </summary>
        public string PushEmail { get; set; }

        [JsonProperty("pushPhone")]
        /// <summary>
        /// Gets or sets 推送手机
        /// </summary>
        public string PushPhone { get; set; }

        [JsonProperty("originalInvoiceCode")]
        /// <summary>
        /// Gets or sets 原发票代码
        /// </summary>
        public string OriginalInvoiceCode { get; set; }

        [JsonProperty("originalInvoiceNo")]
        /// <summary>
        /// Gets or sets 原发票号码
        /// </summary>
        public string OriginalInvoiceNo { get; set; }

        [JsonProperty("originalDigitInvoiceNo")]
        /// <summary>
        /// Gets or sets 原数电发票号码
        /// </summary>
        public string OriginalDigitInvoiceNo { get; set; }

        [JsonProperty("invoiceCode")]
        /// <summary>
        /// Gets or sets 发票代码
        /// </summary>
        public string InvoiceCode { get; set; }

        [JsonProperty("invoiceNo")]
        /// <summary>
        /// Gets or sets 发票号码
        /// </summary>
        public string InvoiceNo { get; set; }

        /// <summary>
        /// The three amounts are non-nullable decimals. A missing key leaves 0, so a zero here
        /// cannot be told apart from an amount that was not sent. A JSON null throws.
        /// </summary>
        [JsonProperty("invoiceTotalPrice")]
        /// <summary>
        /// Gets or sets 不含税金额
        /// </summary>
        public decimal InvoiceTotalPrice { get; set; }

        [JsonProperty("invoiceTotalTax")]
        /// <summary>
        /// Gets or sets 税额
        /// </summary>
        public decimal InvoiceTotalTax { get; set; }

        /// <summary>
        /// Price plus tax, for example 100.00 and 13.00 give 113.00. This class only stores the
        /// three amounts and never checks that they add up.
        /// </summary>
        [JsonProperty("invoiceTotalPriceTax")]
        /// <summary>
        /// Gets or sets 价税合计
        /// </summary>
        public decimal InvoiceTotalPriceTax { get; set; }

        [JsonProperty("status")]
        /// <summary>
        /// Gets or sets 状态
        /// </summary>
        public string Status { get; set; }

        [JsonProperty("statusMessage")]
        /// <summary>
        /// Gets or sets 状态信息
        /// </summary>
        public string StatusMessage { get; set; }

        [JsonProperty("errorMessage")]
        /// <summary>
        /// Gets or sets 异常信息
        /// </summary>
        public string ErrorMessage { get; set; }

        [JsonProperty("xmlUrl")]
        /// <summary>
        /// Gets or sets xml地址
        /// </summary>
        public string XmlUrl { get; set; }

        [JsonProperty("pdfUrl")]
        /// <summary>
        /// Gets or sets 版式文件地址
        /// </summary>
        public string PdfUrl { get; set; }

        [JsonProperty("certificateType")]
        /// <summary>
        /// Gets or sets 证件类型
        /// </summary>
        public string CertificateType { get; set; }

        /// <summary>
        /// This is the only int field. A numeric string such as "1" is also accepted, but a
        /// non-numeric string or a JSON null throws, and a missing key leaves 0.
        /// </summary>
        [JsonProperty("requestSource")]
        /// <summary>
        /// Gets or sets 开票来源
        /// </summary>
        public int RequestSource { get; set; }

        [JsonProperty("paperInvoiceType")]
        /// <summary>
        /// Gets or sets 纸票类型
        /// </summary>
        public string PaperInvoiceType { get; set; }

        [JsonProperty("drawerAccount")]
        /// <summary>
        /// Gets or sets 开票人账号
        /// </summary>
        public string DrawerAccount { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime. If the key is missing, it stays DateTime.MinValue. A
        /// JSON null makes deserialization throw, and so does text that cannot be parsed as a date.
        /// </summary>
        [JsonProperty("statusUpdateTime")]
        /// <summary>
        /// Gets or sets 最近状态更新时间
        /// </summary>
        public DateTime StatusUpdateTime { get; set; }

        /// <summary>
        /// Each element of this list is read as a Newtonsoft JObject, because the element type is
        /// object, so the lines must be read through JObject members or converted to a typed class.
        /// If the key is missing, the list stays null rather than empty.
        /// </summary>
        [JsonProperty("invoiceDetailList")]
        /// <summary>
        /// Gets or sets 发票明细
        /// </summary>
        public List<object> InvoiceDetailList { get; set; }

        [JsonProperty("mulPurchaserMark")]
        /// <summary>
        /// Gets or sets 一单多Item
        /// </summary>
        public string MulPurchaserMark { get; set; }
    }
}
