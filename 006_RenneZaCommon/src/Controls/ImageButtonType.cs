/*
 * Enumerates image button kinds, numbered from zero.
 */
namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 图片按钮类型
    /// </summary>
    public enum ImageButtonType
    {
        None,
        Add,
        Remove,
        Edit,
        Save,
        Commit,
        Excel,
        Import,
        Detail,
        Search,
        Refresh,
        Audit,
        Print,
        Back,
        Cancel,
        OK,
        Branch,
        Frozen,
        /// <summary>
        /// From here on, Manage becomes 20, against 18 in the Attach icon enum, so integer casts
        /// between the two line up only through Frozen.
        /// </summary>
        Health,
        WomanChild,
        Manage,
        Settings,
        Calling,
        Push,
    }
}
