namespace RenneZa.Common.Interfaces
{
    /// <summary>
    /// 全局加载页面
    /// </summary>
    public interface ILoading
    {
        /// <summary>
        /// 显示
        /// </summary>
        void Show(string loading = null);

        /// <summary>
        /// 隐藏
        /// </summary>
        void Hide();
    }
}
