namespace RenneZa.Common.Constant
{
    /// <summary>
    /// 图标类型
    /// </summary>
    public enum IconType
    {
        /// <summary>
        /// Order fixes values 0 to 4, matching INotifier's type documentation.
        /// </summary>
        None, // 无
        Info, // 信息
        Success, // 成功
        Warning, // 警告
        Error, // 错误
    }
}
