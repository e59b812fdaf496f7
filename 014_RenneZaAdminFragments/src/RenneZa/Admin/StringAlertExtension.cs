using RenneZa.His.Common;

namespace RenneZa.Admin
{
    /// <summary>
    /// 文本提示扩展
    /// </summary>
    public static class StringAlertExtension
    {
        /// <summary>
        /// 以提示框显示该文本
        /// </summary>
        public static void Alert(this string msg)
        {
            WdWinUtils.Alert(msg);
        }
    }
}
