/*
 * Defines seven print types with consecutive explicit values 0 to 6; ALL is the default.
 */
namespace RenneZa.DocView.Models
{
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
