using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Req
{
    /// <summary>
    /// 查询开票结果请求模型
    /// </summary>
    public class BwQueryRequest
    {
        /// <summary>
        /// 税号
        /// </summary>
        [JsonProperty("taxNo")]
        public string TaxNo { get; set; }

        /// <summary>
        /// 流水号采用list形式传递，请求中批量开具发票需求
        /// 使用该接口批量监听开票结果情况（每次请求不超过8条）
        /// </summary>
        [JsonProperty("serialNos")]
        public List<string> SerialNos { get; set; }

        /// <summary>
        /// 订单号采用list形式传递，请求中批量开具发票需求
        /// 使用该接口批量监听开票结果情况（每次请求不超过5条
        /// </summary>
        [JsonProperty("orderNos")]
        public List<string> OrderNos { get; set; }

        /// <summary>
        /// 是否返回货物明细（detailMark=0返回，detailMark=1不返回）
        /// </summary>
        [JsonProperty("detailMark")]
        public string DetailMark { get; set; }
    }
}
