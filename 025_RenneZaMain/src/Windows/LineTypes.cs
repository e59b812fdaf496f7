namespace RenneZa.Main.Windows
{
    /// <summary>
    /// 线路类型，数值即线路配置（address.json）中的 IndexName
    /// </summary>
    public enum LineTypes
    {
        /// <summary>
        /// 外网线路（缓存刷新间隔更长）
        /// </summary>
        OutLine = 1
    }
}
