namespace RenneZa.Lis.Third
{
    using Newtonsoft.Json;


    /// <summary>
    /// 按项目的明细结果
    /// </summary>
    public class ResultDetailModel
    {

        /// <summary>
        /// 项目代码
        /// </summary>
        [JsonProperty("item_code")]
        public string ItemCode { get; set; }

        /// <summary>
        /// 项目顺序号
        /// </summary>
        [JsonProperty("item_no")]
        public string ItemOrder { get; set; }

        /// <summary>
        /// 仪器通道号
        /// </summary>
        [JsonProperty("channel_code")]
        public string ChannelCode { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("item_name")]
        public string ItemName { get; set; }

        /// <summary>
        /// 结果类型
        /// </summary>
        [JsonProperty("val_type")]
        public string ValueType { get; set; }

        /// <summary>
        /// 结果值状态
        /// </summary>
        [JsonProperty("val_range")]
        public string ValueRange { get; set; }

        /// <summary>
        /// 结果值
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// 结果单位
        /// </summary>
        [JsonProperty("val_unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 结果参考范围
        /// </summary>
        [JsonProperty("range_result")]
        public string RangeResult { get; set; }

        /// <summary>
        /// 标本号
        /// </summary>
        [JsonProperty("sample_no")]
        public string SampleNo { get; set; }

        /// <summary>
        /// 报告单编号
        /// </summary>
        [JsonProperty("report_code")]
        public string ReportCode { get; set; }
    }

}
