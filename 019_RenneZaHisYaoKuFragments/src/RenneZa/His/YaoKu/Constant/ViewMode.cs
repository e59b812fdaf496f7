namespace RenneZa.His.YaoKu.Constant
{
    /// <summary>
    /// 业务模式
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// 添加模式
        /// </summary>
        Add,
        /// <summary>
        /// 编辑模式
        /// </summary>
        Edit,
        /// <summary>
        /// 审核模式
        /// </summary>
        Audit,
        /// <summary>
        /// 查看模式
        /// </summary>
        View
    }
}
