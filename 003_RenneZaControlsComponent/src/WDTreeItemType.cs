namespace RenneZa.Controls.Component
{
    /// <summary>
    /// 树形节点类型 (values of WDTreeItem.Type)
    /// </summary>
    public enum WDTreeItemType
    {
        /// <summary>
        /// 分类节点: the value TreeDialogFragment's ResultMode.Type accepts.
        /// </summary>
        BranchItem = 1
    }
}
