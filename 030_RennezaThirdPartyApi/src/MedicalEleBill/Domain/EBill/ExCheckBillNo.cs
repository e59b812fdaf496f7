using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill
{
    /// <summary>
    /// 读码（扩充二维号码）票据信息
    /// </summary>
    [Serializable]
    public class ExCheckBillNo
    {
        /// <summary>
        /// 票据类别
        /// </summary>
        [JsonProperty("busType")]
        public string BusType { get; set; }
        /// <summary>
        /// 开票地点编码
        /// </summary>
        [JsonProperty("placeCode")]
        public string PlaceCode { get; set; }
        /// <summary>
        /// 票据名称
        /// </summary>
        [JsonProperty("billName")]
        public string BillName { get; set; }
        /// <summary>
        /// 票据批次代码
        /// </summary>
        [JsonProperty("billBatchCode")]
        public string BillBatchCode { get; set; }
        /// <summary>
        /// 起始号码
        /// </summary>
        [JsonProperty("bgnNo")]
        public string BgnNo { get; set; }
        /// <summary>
        /// 终至号码
        /// </summary>
        [JsonProperty("endNo")]
        public string EndNo { get; set; }
        /// <summary>
        /// 份数
        /// </summary>
        [JsonProperty("copyNum")]
        public int? CopyNum { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty("totalAmt")]
        public decimal? TotalAmt { get; set; }
    }
}
