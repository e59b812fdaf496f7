namespace RenneZa.Controls.Component
{
#nullable enable
    /// <summary>
    /// Event data for a panel search. Panel and PanelViewModel start as null! and must be set
    /// before any handler reads them.
    /// </summary>
    public sealed class PanelSearchingEventArgs : System.EventArgs
    {
        /// <summary>
        /// 已保存的<see cref="SearchBoxPanel"/>
        /// </summary>
        public SearchBoxPanel Panel { get; set; } = null!;

        /// <summary>
        /// 已保存的<see cref="SearchBoxPanelMV"/>
        /// </summary>
        public SearchBoxPanelMV PanelViewModel { get; set; } = null!;

        /// <summary>
        /// 原始搜索关键词
        /// </summary>
        public string? Keyword { get; set; }

        /// <summary>
        /// 新搜索关键词
        /// </summary>
        public string? NewKeyword { get; set; }

        /// <summary>
        /// 设置此属性True取消搜索事件
        /// </summary>
        public bool Cancel { get; set; }
    }
}
