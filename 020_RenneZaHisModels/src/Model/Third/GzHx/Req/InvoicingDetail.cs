/*
 * Describes one goods line of an invoicing request, sent through Newtonsoft.Json under the JSON
 * key in each JsonProperty attribute, which here equals the property name. Every value is a
 * string, including quantity, unit price, amount, tax and the true/false tax-inclusive flag, so
 * the caller must format numbers and the flag as text first. Nothing here checks that amount, tax,
 * quantity and price agree, and under default serializer settings an unset property is written as
 * null.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.GzHx.Req
{
    public class InvoicingDetail
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty("spmc")]
        public string spmc { get; set; }
        /// <summary>
        /// Properties without a summary, such as this one, yfpxh, sl, yhzcbs and zzstsgl, are
        /// passed through as strings under the key of the same name with no check or conversion.
        /// </summary>
        [JsonProperty("xh")]
        public string xh { get; set; }
        [JsonProperty("yfpxh")]
        public string yfpxh { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        [JsonProperty("spsl")]
        public string spsl { get; set; }
        /// <summary>
        /// 商品单价
        /// </summary>
        [JsonProperty("spdj")]
        public string spdj { get; set; }
        /// <summary>
        /// true-填开金额含税，false-不含税
        /// </summary>
        [JsonProperty("hsjbz")]
        public string hsjbz { get; set; }
        [JsonProperty("sl")]
        public string sl { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        [JsonProperty("jldw")]
        public string jldw { get; set; }
        /// <summary>
        /// 规格型号
        /// </summary>
        [JsonProperty("ggxh")]
        public string ggxh { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty("spbm")]
        public string spbm { get; set; }
        /// <summary>
        /// 自行编码
        /// </summary>
        [JsonProperty("zxbm")]
        public string zxbm { get; set; }
        /// <summary>
        /// 发票行性质
        /// </summary>
        [JsonProperty("fphxz")]
        public string fphxz { get; set; }
        [JsonProperty("yhzcbs")]
        public string yhzcbs { get; set; }
        [JsonProperty("zzstsgl")]
        public string zzstsgl { get; set; }
        /// <summary>
        /// 扣除额
        /// </summary>
        [JsonProperty("kce")]
        public string kce { get; set; }
        /// <summary>
        /// 零税率标识
        /// </summary>
        [JsonProperty("lslbs")]
        public string lslbs { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty("spje")]
        public string spje { get; set; }
        /// <summary>
        /// 税额
        /// </summary>
        [JsonProperty("se")]
        public string se { get; set; }
    }
}
