/*
 * Settings enums for usage role, sex and data element mode, with 不限 as 0 where present.
 */
namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public enum UseType
    {
        不限, 医生, 护士
    }

    public enum UseSex
    {
        不限, 男性, 女性
    }

    /// <summary>
    /// 数据元，字典类型
    /// </summary>
    public enum DataElementMode
    {
        /// <summary>
        /// Values are not contiguous: 选择, 提纲 and 复杂 take 1 to 3, while 日期, 数值 and 文本 take 11 to 13.
        /// </summary>
        选择 = 1,
        数值 = 12,
        日期 = 11,
        文本 = 13,

        提纲 = 2,
        复杂 = 3,
    }
}
