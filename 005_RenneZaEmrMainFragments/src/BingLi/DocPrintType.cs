/*
 * Print modes for a document, numbered 0 to 6 in declaration order.
 */
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 病历打印方式
    /// </summary>
    public enum DocPrintType
    {
        ALL = 0,
        RANGE = 1,
        ODD = 2,
        EVEN = 3,
        LINE = 4,
        LINE_TO_END = 5,
        SELECTED = 6
    }
}
