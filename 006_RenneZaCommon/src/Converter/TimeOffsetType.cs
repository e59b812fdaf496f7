namespace RenneZa.Common.Converter
{
    public enum TimeOffsetType
    {
        /// <summary>
        /// None is zero; units then rise in size, so numeric order follows magnitude.
        /// </summary>
        None,
        Millisecond, // 毫秒
        Second, // 秒
        Minute, // 分钟
        Hour, // 小时
        Day, // 天
        Month, // 月
        Year, // 年
    }
}
