/*
 * Lists icon choices as an enum numbered implicitly from zero with None first, so inserting or
 * reordering members shifts every later value.
 */
namespace RenneZa.Common.Attach
{
    /// <summary>
    /// 图标类型
    /// </summary>
    public enum IconType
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
        Manage,
        Settings,
        forward,
        backlist,
        forwardlist,
        arrowfourway
    }
}
