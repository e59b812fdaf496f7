namespace RenneZa.Main.Windows
{
    /// <summary>
    /// 主窗口请求的服务地址
    /// </summary>
    public class HisUrls
    {
        /// <summary>
        /// 用户菜单（登录时未取到菜单时由主窗口重新获取）
        /// </summary>
        public const string MenusV42 = "/GyRelWwwCodeUser/UserMenu";
    }
}
