namespace RenneZa.His.Common
{
    /// <summary>
    /// HIS 运行参数
    /// </summary>
    public class HisParameters
    {
        public static HisParameters Instance { get; } = new HisParameters();

        /// <summary>
        /// 缓存接口地址前缀，后接缓存接口名
        /// </summary>
        public string HisCacheApiUrl { get; set; } = "His/Cache/";
    }
}
