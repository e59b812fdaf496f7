/*
 * Enumerates glyph kinds, implicitly numbered from zero with None first; adding a member in the
 * middle changes the integer value of every later member.
 */
namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 图标类型
    /// </summary>
    public enum GlyphKind
    {
        None,
        User,
        Custom,
        DropDown,
        Regular,
        Right,
        Left,
        Up,
        Down,
        Cancel,
        Apply,
        Plus,
        Minus,
        Redo,
        Undo,
        Refresh,
        Search,
        NextPage,
        PrevPage,
        Last,
        First,
        Edit,
        Clear,
    }
}
