/*
 * Defines data element modes with explicit values 1 to 3, then 11 to 13.
 */
namespace RenneZa.DocView.Fragments
{
    public enum DataElementMode
    {
        选择 = 1,

        提纲 = 2,

        复杂 = 3,
        
        日期 = 11,
        
        数值 = 12,

        文本 = 13
    }
}
