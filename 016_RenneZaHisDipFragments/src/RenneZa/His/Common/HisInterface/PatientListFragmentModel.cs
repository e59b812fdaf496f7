using System.ComponentModel;

namespace RenneZa.His.Common.HisInterface
{
    /// <summary>
    /// Filter values of the inpatient DIP grouping list. Each enum value is what the list query
    /// sends; its Description is the text the filter shows.
    /// </summary>
    public static class PatientListFragmentModel
    {
        /// <summary>
        /// 费用类型
        /// </summary>
        public enum CostType
        {
            [Description("自费")]
            自费 = 1,
            [Description("医保")]
            医保 = 2
        }

        /// <summary>
        /// 分组状态（失败的说明在冒号后）
        /// </summary>
        public enum GroupStatus
        {
            [Description("分组成功")]
            分组成功 = 1,
            [Description("分组失败:未匹配到DIP分组")]
            分组失败 = 2
        }

        /// <summary>
        /// 盈亏
        /// </summary>
        public enum Profit
        {
            [Description("盈")]
            盈 = 1,
            [Description("亏")]
            亏 = 2,
            [Description("平")]
            平 = 3
        }

        /// <summary>
        /// 查询时间类型
        /// </summary>
        public enum TimeType
        {
            [Description("入院时间")]
            入院 = 1,
            [Description("出院时间")]
            出院 = 2
        }

        /// <summary>
        /// 性别
        /// </summary>
        public enum Sex
        {
            [Description("未知")]
            未知 = 0,
            [Description("男")]
            男 = 1,
            [Description("女")]
            女 = 2
        }
    }
}
