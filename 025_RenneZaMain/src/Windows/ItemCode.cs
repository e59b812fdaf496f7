namespace RenneZa.Main.Windows
{
    /// <summary>
    /// 固定编码
    /// </summary>
    public class ItemCode
    {
        /// <summary>
        /// 管理机构的医院编码（登录窗口以同一编码判断管理员用户）
        /// </summary>
        public const string HospitalAdminCode = "ADMIN_ORG_CODE";
    }
}
