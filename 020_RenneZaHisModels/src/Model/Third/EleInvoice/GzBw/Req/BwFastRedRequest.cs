using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Req
{
    /// <summary>
    /// 快速发票明细
    /// </summary>
    public class BwFastRedDetail
    {
        /// <summary>
        /// 原发票明细行号
        /// </summary>
        [JsonProperty("originalInvoiceDetailNo")]
        public string OriginalInvoiceDetailNo { get; set; }

        /// <summary>
        /// 货物名称限100汉字
        /// 若填写规格，则逗号及规格不计入100汉字限制字数中
        /// 如果逗号后面无规格信息，该逗号将被截取掉
        /// </summary>
        [JsonProperty("goodsName")]
        public string GoodsName { get; set; }

        /// <summary>
        /// 商品编码：详见商品信息[telCoode]中借口数据贮存编码
        /// </summary>
        [JsonProperty("goodsCode")]
        public string GoodsCode { get; set; }

        /// <summary>
        /// 货物数量
        /// </summary>
        [JsonProperty("goodsQuantity")]
        public string GoodsQuantity { get; set; }

        /// <summary>
        /// 单价限6位小数,一般情况不传值
        /// </summary>
        [JsonProperty("goodsPrice")]
        public string GoodsPrice { get; set; }

        /// <summary>
        /// 货物的税率，可选值：0.01、0.03、0.05、0.06、0.09、0.13、免税
        /// </summary>
        [JsonProperty("goodsTaxRate")]
        public string GoodsTaxRate { get; set; }

        /// <summary>
        /// 总额(税前)上限为12位数，若存在小数位，则最多存2位小数
        /// </summary>
        [JsonProperty("goodsTotalPrice")]
        public string GoodsTotalPrice { get; set; }

        /// <summary>
        /// 总税额(负数)上限为12位数，若存在小数位，则最多存2位小数
        /// </summary>
        [JsonProperty("goodsTotalTax")]
        public string GoodsTotalTax { get; set; }

        /// <summary>
        /// 限100字
        /// </summary>
        [JsonProperty("goodsSpecification")]
        public string GoodsSpecification { get; set; }

        /// <summary>
        /// 限20字
        /// </summary>
        [JsonProperty("goodsUnit")]
        public string GoodsUnit { get; set; }

        /// <summary>
        /// 免税标记
        /// 1、普通免税，则该参数值为1。
        /// 2、与已开发票明细一致则下行可不传。
        /// 3、无需进行免税处理则该参数为空
        /// </summary>
        [JsonProperty("freeTaxMark")]
        public string FreeTaxMark { get; set; }

        /// <summary>
        /// 优惠政策标识
        /// 与原发票一致：0;享受优惠政策：1;不享受优惠策：空
        /// </summary>
        [JsonProperty("preferentialMark")]
        public string PreferentialMark { get; set; }

        /// <summary>
        /// 增值税特殊管理，优惠政策标识：1不传;2传：享受优惠政策（即:增值税特殊管理标识不为空时，优惠政策标识必须传1）
        /// </summary>
        [JsonProperty("vatSpecialManagement")]
        public string VatSpecialManagement { get; set; }
    }

    /// <summary>
    /// 广州保无冲红请求模型
    /// </summary>
    public class BwFastRedRequest
    {
        /// <summary>
        /// 纳税人识别号（税号）限36位即可
        /// </summary>
        [JsonProperty("taxNo")]
        public string TaxNo { get; set; }

        /// <summary>
        /// 订单号限60位
        /// </summary>
        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// 发票终端标识：手机号
        /// </summary>
        [JsonProperty("invoiceTerminalCode")]
        public string InvoiceTerminalCode { get; set; }

        /// <summary>
        /// 原发票流水号限20字
        /// </summary>
        [JsonProperty("originalSerialNo")]
        public string OriginalSerialNo { get; set; }

        /// <summary>
        /// 原发票订单号限60字
        /// </summary>
        [JsonProperty("originalOrderNo")]
        public string OriginalOrderNo { get; set; }

        /// <summary>
        /// 原发票代码10位或12位数字
        /// </summary>
        [JsonProperty("originalInvoiceCode")]
        public string OriginalInvoiceCode { get; set; }

        /// <summary>
        /// 原发票号码8位数字
        /// </summary>
        [JsonProperty("originalInvoiceNo")]
        public string OriginalInvoiceNo { get; set; }

        /// <summary>
        /// 原发票数电发票号码
        /// </summary>
        [JsonProperty("originalDigitInvoiceNo")]
        public string OriginalDigitInvoiceNo { get; set; }

        /// <summary>
        /// 开具发票红字的类型
        /// 0：开具发票所属机构后打印红字发票
        /// 1：后定义具体传递类型
        /// </summary>
        [JsonProperty("fastIssueRedType")]
        public string FastIssueRedType { get; set; }

        /// <summary>
        /// 红字发票字段特定值，由信息表上传到创新后提供，红字发票单据自动对接使用
        /// </summary>
        [JsonProperty("redInvoiceLabel")]
        public string RedInvoiceLabel { get; set; }

        /// <summary>
        /// 开票回调地址，该参数为空时，
        /// 表示开票结果实时返回，该参数不为空时，
        /// 表示开票结果异步返回
        /// </summary>
        [JsonProperty("callBackUrl")]
        public string CallBackUrl { get; set; }

        /// <summary>
        /// 冲红发票明细节点
        /// </summary>
        [JsonProperty("details")]
        public List<BwFastRedDetail> Details { get; set; }
    }
}
