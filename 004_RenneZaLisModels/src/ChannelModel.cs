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
    }
}
