namespace RenneZa.Lis.Models
{
    /// <summary>  
    ///  通道码值
    /// </summary>  
    public class ChannelModel
    {
        /// <summary>
        /// 通道码
        /// </summary>
        public string ChannelCode { get; set; }
        
        /// <summary>
        /// 通道值
        /// </summary>
        public string ChannelValue { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 项目单位
        /// </summary>
        public string ItemUnit { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
    }
}
