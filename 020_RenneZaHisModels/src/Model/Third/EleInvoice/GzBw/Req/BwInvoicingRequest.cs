/*
 * Describes the body of an electronic invoice issuing request, built by the caller and turned into
 * JSON by Newtonsoft.Json. Each property carries a JsonProperty attribute that fixes its camelCase
 * key, so renaming a C# property does not change the wire format. Every scalar value, including
 * dates, amounts and 0/1 flags, is a string, so the caller formats each value, for example
 * OrderDateTime as a 19-character "YYYY-MM-DD HH:mm:ss" text. Line items sit in InvoiceDetails and
 * are written under "invoiceDetailList". Nothing here checks the required fields or the length
 * limits in the summaries; whoever fills the object must keep them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Req
{
    /// <summary>
    /// The class has only auto-properties, with no constructor, defaults or validation, so every
    /// property starts as null. Under Newtonsoft.Json's default settings, unset properties are
    /// written as JSON null rather than left out. The text flags are not defaulted here either, so
    /// an unset flag goes out as null, not "0". One key differs from its property name:
    /// PerInvoiceTypeCode is written as "paperInvoiceTypeCode", so search for that key rather than
    /// the property name when matching request payloads. InvoiceDetails is not created either, so a
    /// request with no line items has a null "invoiceDetailList" unless the caller assigns a list.
    /// </summary>
    public class BwInvoicingRequest
    {
        /// <summary>
        /// 商户系统订单号，必传参。
        /// 商户系统生成的订单号，该参数作为商户系统与开票系统的对接单号，全局唯一。一般为收银流水号。
        /// </summary>
        [JsonProperty(PropertyName = "orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// 开票日期，必传参。
        /// 日期格式：YYYY-MM-DD HH:mm:ss，例如“2018-07-13 20:18:18”
        /// 要求length = 19
        /// </summary>
        [JsonProperty(PropertyName = "orderDateTime")]
        public string OrderDateTime { get; set; }

        /// <summary>
        /// 销货方纳税人识别号，必传参。
        /// 要求不能超过50个字符
        /// </summary>
        [JsonProperty(PropertyName = "taxNo")]
        public string TaxNo { get; set; }
        /// <summary>
        /// 销货方名称，必传参。
        /// 要求不能超过100个字符
        /// </summary>
        [JsonProperty(PropertyName = "sellerName")]
        public string SellerName { get; set; }

        /// <summary>
        /// 销货方地址	必传参。
        /// 要求不能超过100个字符
        /// </summary>
        [JsonProperty(PropertyName = "sellerAddress")]
        public string SellerAddress { get; set; }

        /// <summary>
        /// 销货方电话，必传参。
        /// 要求不能超过20个字符
        /// </summary>
        [JsonProperty(PropertyName = "sellerPhone")]
        public string SellerPhone { get; set; }

        /// <summary>
        /// 销货方银行名称，必传参。
        /// 要求不能超过30个字符
        /// </summary>
        [JsonProperty(PropertyName = "sellerBankName")]
        public string SellerBankName { get; set; }

        /// <summary>
        /// 销货方银行账号，必传参。
        /// 要求不能超过30个字符
        /// </summary>
        [JsonProperty(PropertyName = "sellerBankNumber")]
        public string SellerBankNumber { get; set; }

        /// <summary>
        /// 开票人	必传参。
        /// 要求不能超过8个字符
        /// 某些百望对接方，该字段传参必填。
        /// </summary>
        [JsonProperty(PropertyName = "drawer")]
        public string Drawer { get; set; }

        /// <summary>
        /// 收款、领用人，必传参。
        /// 要求不能超过8个字符
        /// 某些百望对接方，该字段传参必填。
        /// </summary>
        [JsonProperty(PropertyName = "payee")]
        public string Payee { get; set; }

        /// <summary>
        /// 复核人，必传参。
        /// 要求不能超过8个字符
        /// 某些百望对接方，该字段传参必填。
        /// </summary>
        [JsonProperty(PropertyName = "checker")]
        public string Checker { get; set; }
        /// <summary>
        /// 消费方纳税人识别号，非必传参。
        /// 要求不能超过50个字符
        /// </summary>
        [JsonProperty(PropertyName = "buyerTaxNo")]
        public string BuyerTaxNo { get; set; }

        /// <summary>
        /// 消费方名称，非必传参。
        /// 要求不能超过100个字符
        /// </summary>
        [JsonProperty(PropertyName = "buyerName")]
        public string BuyerName { get; set; }

        /// <summary>
        /// 消费方地址，非必传。 
        /// 要求不能超过100个字符
        /// </summary>
        [JsonProperty(PropertyName = "buyerAddress")]
        public string BuyerAddress { get; set; }

        /// <summary>
        /// 消费方电话，非必传。
        /// 要求不能超过20个字符
        /// </summary>
        [JsonProperty(PropertyName = "buyerTelephone")]
        public string BuyerTelephone { get; set; }

        /// <summary>
        /// 是否返回红字信息(红票可选)，非必传参。
        /// 红字确认单创建成功后是否同时返红字确认单信息，0-不返回(默认)；1-返回
        /// </summary>
        [JsonProperty(PropertyName = "isReturnRedInfo")]
        public string IsReturnRedInfo { get; set; }

        /// <summary>
        /// 消费方银行,非必传参。
        /// 要求不能超过30个字符
        /// </summary>
        [JsonProperty(PropertyName = "buyerBankName")]
        public string BuyerBankName { get; set; }

        /// <summary>
        /// 消费方账号，非必传参。
        /// 要求不能超过30个字符
        /// </summary>
        [JsonProperty(PropertyName = "buyerBankNumber")]
        public string BuyerBankNumber { get; set; }
        /// <summary>
        /// 开票类型，非必传参。
        /// 要求不能超过8个字符
        /// </summary>
        [JsonProperty(PropertyName = "invoiceType")]
        public string InvoiceType { get; set; }

        /// <summary>
        /// 开票类型编码，非必传参。
        /// </summary>
        [JsonProperty(PropertyName = "invoiceTypeCode")]
        public string InvoiceTypeCode { get; set; }

        /// <summary>
        /// 发票特殊标识（可选），非必传参。
        /// 要求不能超过8个字符
        /// </summary>
        [JsonProperty(PropertyName = "invoiceSpecialMark")]
        public string InvoiceSpecialMark { get; set; }

        /// <summary>
        /// 纸张发票类型代码，纸票必传参。
        /// 要求不能超过8个字符
        /// </summary>
        [JsonProperty(PropertyName = "paperInvoiceTypeCode")]
        public string PerInvoiceTypeCode { get; set; }

        /// <summary>
        /// 备注，非必传参。
        /// 要求不能超过2000个字符
        /// </summary>
        [JsonProperty(PropertyName = "remarks")]
        public string Remarks { get; set; }
        /// <summary>
        /// 含税价标志，非必传参。
        /// 0-不含税（默认）；1-含税
        /// </summary>
        [JsonProperty(PropertyName = "priceTaxMark")]
        public string PriceTaxMark { get; set; }

        /// <summary>
        /// 清单标志，非必传参。
        /// 0-非清单（默认）；1-清单
        /// </summary>
        [JsonProperty(PropertyName = "invoiceListMark")]
        public string InvoiceListMark { get; set; }

        /// <summary>
        /// 是否自然人，非必传参。
        /// 0-否（默认）；1-是
        /// </summary>
        [JsonProperty(PropertyName = "naturalMark")]
        public string NaturalMark { get; set; }

        /// <summary>
        /// 推送邮箱地址，非必传参。
        /// 要求不能超过50个字符
        /// </summary>
        [JsonProperty(PropertyName = "pushEmail")]
        public string PushEmail { get; set; }

        /// <summary>
        /// 推送手机号码，非必传参。
        /// 要求不能超过20个字符
        /// </summary>
        [JsonProperty(PropertyName = "pushPhone")]
        public string PushPhone { get; set; }

        /// <summary>
        /// 红字通知单编码，非必传参。
        /// 要求不能超过18个字符
        /// </summary>
        [JsonProperty(PropertyName = "redInfoNo")]
        public string RedInfoNo { get; set; }

        /// <summary>
        /// 红字发票标签
        /// 要求不能超过32个字符
        /// </summary>
        [JsonProperty(PropertyName = "redInvoiceLabel")]
        public string RedInvoiceLabel { get; set; }

        /// <summary>
        /// 原发票代码（红票可选）
        /// 要求不能超过10个字符
        /// </summary>
        [JsonProperty(PropertyName = "originalInvoiceCode")]
        public string OriginalInvoiceCode { get; set; }

        /// <summary>
        /// 原发票号码（红票可选）
        /// 要求不能超过8个字符
        /// </summary>
        [JsonProperty(PropertyName = "originalInvoiceNo")]
        public string OriginalInvoiceNo { get; set; }

        /// <summary>
        ///  原蓝票数电发票号码（20位）
        /// </summary>
        [JsonProperty(PropertyName = "originalDigitInvoiceNo")]
        public string OriginalDigitInvoiceNo { get; set; }

        /// <summary>
        ///  销货方展示控制
        /// </summary>
        [JsonProperty(PropertyName = "displaySeller")]
        public string DisplaySeller { get; set; }
        /// <summary>
        ///  消费方展示控制
        /// </summary>
        [JsonProperty(PropertyName = "displayBuyer")]
        public string DisplayBuyer { get; set; }
        /// <summary>
        /// 回调地址，非必传
        /// </summary>
        [JsonProperty(PropertyName = "callBackUrl")]
        public String CallBackUrl { get; set; }


        // 自定义参数 Start

        /// <summary>
        /// 业务系统编号，非必传参
        /// </summary>
        [JsonProperty(PropertyName = "bizOrderNo")]
        public string BizOrderNo { get; set; }

        /// <summary>
        /// 业务编号（医院ID）
        /// </summary>
        [JsonProperty(PropertyName = "bizContractNo")]
        public string BizContractNo { get; set; }

        //医疗类目------默认传入字符串类型

        /// <summary>
        /// 业务自定义字段 类型字符串，最大长度32位
        /// </summary>
        [JsonProperty(PropertyName = "customField1")]
        public string CustomField1 { get; set; }

        /// <summary>
        /// 业务自定义字段 类型字符串，最大长度32位
        /// </summary>
        [JsonProperty(PropertyName = "customField2")]
        public string CustomField2 { get; set; }

        /// <summary>
        /// 业务自定义字段 类型字符串，最大长度32位
        /// </summary>
        [JsonProperty(PropertyName = "customField3")]
        public string CustomField3 { get; set; }

        /// <summary>
        /// 开票总金额，非必传
        /// </summary>
        [JsonProperty(PropertyName = "orderTotalAmount")]
        public string OrderTotalAmount { get; set; }

        /// <summary>
        /// 征免税标识
        /// </summary>
        [JsonProperty(PropertyName = "taxationLabel")]
        public string TaxationLabel { get; set; }

        /// <summary>
        /// 开票人编码，非必传
        /// </summary>
        [JsonProperty(PropertyName = "drawerId")]
        public string DrawerId { get; set; }
        /// <summary>
        /// 地域参与方统一缩写标识
        /// </summary>
        [JsonProperty(PropertyName = "orgId")]
        public string OrgId { get; set; }
        /// <summary>
        /// 经办人证件类型
        /// </summary>
        [JsonProperty(PropertyName = "certificateType")]
        public string CertificateType { get; set; }
        /// <summary>
        /// 税收原因
        /// </summary>
        [JsonProperty(PropertyName = "taxReason")]
        public string TaxReason { get; set; }

        // 自定义参数 End

        /// <summary>
        /// 明细列表
        /// </summary>
        [JsonProperty(PropertyName = "invoiceDetailList")]
        public List<BwInvoicingDetail> InvoiceDetails { get; set; }

    }
}
