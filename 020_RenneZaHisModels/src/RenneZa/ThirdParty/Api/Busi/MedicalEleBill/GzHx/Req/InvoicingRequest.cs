using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.His.Models.Model.Third.GzHx.Req;

namespace RenneZa.ThirdParty.Api.Busi.MedicalEleBill.GzHx.Req
{
    /// <summary>
    /// 开票接口入参
    /// </summary>
    public class InvoicingRequest
    {
        /// <summary>
        /// 必填。购方名称
        /// </summary>
        [JsonProperty("gfmc")]
        public string gfmc { get; set; }

        /// <summary>
        /// 必填。购方税号
        /// </summary>
        [JsonProperty("gfsh")]
        public string gfsh { get; set; }

        /// <summary>
        /// 购方手机
        /// </summary>
        [JsonProperty("gfsj")]
        public string gfsj { get; set; }

        /// <summary>
        /// 就诊卡号
        /// </summary>
        [JsonProperty("zdh")]
        public string zdh { get; set; }

        /// <summary>
        /// 购方地址电话
        /// </summary>
        [JsonProperty("gfdzdh")]
        public string gfdzdh { get; set; }

        /// <summary>
        /// 购方银行账号
        /// </summary>
        [JsonProperty("gfyhzh")]
        public string gfyhzh { get; set; }

        /// <summary>
        /// 发票请求流水号
        /// </summary>
        [JsonProperty("fpqqlsh")]
        public string fpqqlsh { get; set; }

        /// <summary>
        /// 销方银行账号
        /// </summary>
        [JsonProperty("xfyhzh")]
        public string xfyhzh { get; set; }

        /// <summary>
        /// 销方地址电话
        /// </summary>
        [JsonProperty("xfdzdh")]
        public string xfdzdh { get; set; }

        /// <summary>
        /// 开票类型
        /// </summary>
        [JsonProperty("kplx")]
        public string kplx { get; set; }

        /// <summary>
        /// 发票备注，冲红时带的票据
        /// </summary>
        [JsonProperty("bz")]
        public string bz { get; set; }

        /// <summary>
        /// 开票是否审核
        /// </summary>
        [JsonProperty("kpshbz")]
        public string kpshbz { get; set; }

        /// <summary>
        /// 开票员
        /// </summary>
        [JsonProperty("kpy")]
        public string kpy { get; set; }

        /// <summary>
        /// 收款员
        /// </summary>
        [JsonProperty("sky")]
        public string sky { get; set; }

        /// <summary>
        /// 复核人
        /// </summary>
        [JsonProperty("fhr")]
        public string fhr { get; set; }

        /// <summary>
        /// 冲红使用的原发票代码
        /// </summary>
        [JsonProperty("yfpdm")]
        public string yfpdm { get; set; }

        /// <summary>
        /// 冲红使用的原发票号码
        /// </summary>
        [JsonProperty("yfphm")]
        public string yfphm { get; set; }

        /// <summary>
        /// 01 现金、02 转账、03 银联
        /// </summary>
        [JsonProperty("jffs")]
        public string jffs { get; set; }

        /// <summary>
        /// 购方邮箱
        /// </summary>
        [JsonProperty("gfemail")]
        public string gfemail { get; set; }

        /// <summary>
        /// 红字发票申请单编号
        /// </summary>
        [JsonProperty("hzfpsqbbh")]
        public string hzfpsqbbh { get; set; }

        /// <summary>
        /// 清单标识“0”折扣行“1”被折扣行
        /// </summary>
        [JsonProperty("xhqd")]
        public string xhqd { get; set; }

        /// <summary>
        /// 清单标识为折扣行时，填写被折扣的项目名称
        /// </summary>
        [JsonProperty("qdxmmc")]
        public string qdxmmc { get; set; }

        /// <summary>
        /// 特殊业务使用：0-普通  1-二级及以下医疗机构零售药品
        /// </summary>
        [JsonProperty("dkbz")]
        public string dkbz { get; set; }

        /// <summary>
        /// 3070701010000000 通用定额发票 \r\n3070701020000000 通用机打发票
        /// </summary>
        [JsonProperty("fpzldm")]
        public string fpzldm { get; set; }

        /// <summary>
        /// 备用字段1
        /// </summary>
        [JsonProperty("byzd1")]
        public string byzd1 { get; set; }

        /// <summary>
        /// 备用字段2
        /// </summary>
        [JsonProperty("byzd2")]
        public string byzd2 { get; set; }

        /// <summary>
        /// 体毒液使用
        /// </summary>
        [JsonProperty("tdys")]
        public string tdys { get; set; }

        /// <summary>
        /// 票单明细
        /// </summary>
        [JsonProperty("fpmxs")]
        public List<InvoicingDetail> fpmxs { get; set; }

        /// <summary>
        /// 基诊费为援”使用获取“ 体毒液为“1”使用获取“，所开发票为体毒液用时获取”
        /// </summary>
        [JsonProperty("jzfw_tdys")]
        public List<object> jzfw_tdys { get; set; }

        /// <summary>
        /// 不动产为“1”使用获取“，所开发票为不动产用时获取”
        /// </summary>
        [JsonProperty("bdctdysfp_list")]
        public List<object> bdctdysfp_list { get; set; }

        /// <summary>
        /// 为“1”使用获取“，所开发票为原源产品服务用时获取”
        /// </summary>
        [JsonProperty("lkysfw_tdys")]
        public List<object> lkysfw_tdys { get; set; }

        /// <summary>
        /// The three extra lists start empty rather than null, so Newtonsoft.Json writes them as []
        /// when nothing is added. With default settings a null list would be written as null
        /// instead. fpmxs is not created here: it stays null until a caller assigns it, and then
        /// goes out as null.
        /// </summary>
        public InvoicingRequest()
        {
            // These lists are List<object>, so each item is serialized with whatever shape the
            // caller puts in. No item type is checked before sending.
            jzfw_tdys = new List<object>();
            bdctdysfp_list = new List<object>();
            lkysfw_tdys = new List<object>();
        }
    }
}
