/*
 * Uses the same values 11 to 13 as DataElementMode, but 提纲 and 复杂 are 3 and 4 here versus 2 and 3
 * there.
 */
namespace RenneZa.DocView.Models
{
    public enum DataElementTypeEnum
    {
        单选 = 1,

        多选 = 2,

        提纲 = 3,

        复杂 = 4,

        数值 = 12,
        日期 = 11,

        文本 = 13,

        有无选择 = 5
    }
}
