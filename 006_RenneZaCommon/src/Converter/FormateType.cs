/*
 * Chooses between two time formats: FomatShort is 0, FomatLong is 1.
 */
namespace RenneZa.Common.Converter
{
    /// <summary>
    /// 时间格式
    /// </summary>
    public enum FormateType
    {
        FomatShort,
        FomatLong,
    }
}
