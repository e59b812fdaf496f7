using System;
using Newtonsoft.Json;
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill.Resp
{
    /// <summary>
    /// 电子票据返回数据
    /// </summary>
    [Serializable]
    public class InvoiceEBillRspData
    {
        /// <summary>
        /// 电子票据批次号
        /// </summary>
        [JsonProperty("billBatchCode")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 电子票据号
        /// </summary>
        [JsonProperty("billNo")]
        public string BillNo { get; set; }

        /// <summary>
        /// 电子票据取票码验证随机数
        /// </summary>
        [JsonProperty("random")]
        public string Random { get; set; }

        /// <summary>
        /// 电子票据生成时间
        /// </summary>
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }

        /// <summary>
        /// 电子票据二维码
        /// </summary>
        [JsonProperty("billQRCode")]
        public string BillQRCode { get; set; }

        /// <summary>
        /// 电子票据路径
        /// </summary>
        [JsonProperty("pictureUrl")]
        public string PictureUrl { get; set; }

        /// <summary>
        /// 电子票据图片网络地址
        /// </summary>
        [JsonProperty("pictureNetUrl")]
        public string PictureNetUrl { get; set; }

    }
}
