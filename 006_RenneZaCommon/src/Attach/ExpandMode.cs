namespace RenneZa.Common.Attach
{
    /// <summary>
    /// 节点展开方式
    /// </summary>
    public enum ExpandMode
    {
        /// <summary>
        /// DoubleClick is member zero, so it is the default value.
        /// </summary>
        DoubleClick, // 双击展开
        SingleClick, // 单击展开
    }
}
