/*
 * Date range choices for queries; 全部 is 0 and the rest count up implicitly, so 晚上 is 8.
 */
namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 日期时间查询范围类型
    /// </summary>
    public enum DateSpanType
    {
        全部 = 0,
        今天,
        昨天,

        本月,
        上月,
        
        本年,

        上午,
        下午,
        晚上
    }
}
