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

        /// <summary>
        /// 追溯平台接口是否已初始化（未设置时为 false）
        /// </summary>
        public bool IsApiInit { get; set; }

        /// <summary>
        /// 是否开发/测试运行（未设置时为 false）
        /// </summary>
        public bool IsDevelop { get; set; }
    }
}
