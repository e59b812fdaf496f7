using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Req
{
    /// <summary>
    /// One line of an invoicing request (invoiceDetailList); every value is sent as text.
    /// </summary>
    public class BwInvoicingDetail
    {
        /// <summary>商品名称</summary>
        [JsonProperty(PropertyName = "goodsName")]
        public string GoodsName { get; set; }
        /// <summary>商品编码</summary>
        [JsonProperty(PropertyName = "goodsCode")]
        public string GoodsCode { get; set; }
        /// <summary>规格型号</summary>
        [JsonProperty(PropertyName = "goodsSpecification")]
        public string GoodsSpecification { get; set; }
        /// <summary>计量单位</summary>
        [JsonProperty(PropertyName = "goodsUnit")]
        public string GoodsUnit { get; set; }
        /// <summary>数量</summary>
        [JsonProperty(PropertyName = "goodsQuantity")]
        public string GoodsQuantity { get; set; }
        /// <summary>单价</summary>
        [JsonProperty(PropertyName = "goodsPrice")]
        public string GoodsPrice { get; set; }
        /// <summary>金额（不含税）</summary>
        [JsonProperty(PropertyName = "goodsTotalPrice")]
        public string GoodsTotalPrice { get; set; }
        /// <summary>税额</summary>
        [JsonProperty(PropertyName = "goodsTotalTax")]
        public string GoodsTotalTax { get; set; }
        /// <summary>含税金额</summary>
        [JsonProperty(PropertyName = "goodsTotalPriceTax")]
        public string GoodsTotalPriceTax { get; set; }
        /// <summary>税率</summary>
        [JsonProperty(PropertyName = "goodsTaxRate")]
        public string GoodsTaxRate { get; set; }
        /// <summary>发票行性质</summary>
        [JsonProperty(PropertyName = "invoiceLineNature")]
        public string InvoiceLineNature { get; set; }
        /// <summary>零税率标识</summary>
        [JsonProperty(PropertyName = "freeTaxMark")]
        public string FreeTaxMark { get; set; }
        /// <summary>优惠政策标识</summary>
        [JsonProperty(PropertyName = "preferentialMark")]
        public string PreferentialMark { get; set; }
        /// <summary>增值税特殊管理</summary>
        [JsonProperty(PropertyName = "vatSpecialManagement")]
        public string VatSpecialManagement { get; set; }
    }
}
