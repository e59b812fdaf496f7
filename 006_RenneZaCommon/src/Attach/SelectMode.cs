namespace RenneZa.Common.Attach
{
    /// <summary>
    /// 节点选择模式
    /// </summary>
    public enum SelectMode
    {
        /// <summary>
        /// Any is zero and is the default when no mode is set.
        /// </summary>
        Any, // 任意
        ChildOnly, // 只能叶子结点
        Disabled, // 不可选
    }
}
