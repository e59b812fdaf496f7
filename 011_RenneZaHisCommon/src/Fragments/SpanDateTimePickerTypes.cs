namespace RenneZa.His.Common
{
    /// <summary>
    /// 时间段预设
    /// </summary>
    public enum DateSpanType
    {
        今天, 昨天, 本月, 上月, 本年, 上午, 下午, 晚上, 一周内, 一月内, 全部
    }

    /// <summary>
    /// 时间段选择方式：按日期（结束取当天 23:59:59）或按日期时间
    /// </summary>
    public enum SpanDateTimePickerType
    {
        Date,
        DateTime
    }
}
