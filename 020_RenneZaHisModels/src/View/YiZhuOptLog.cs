using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 医嘱操作日志
    /// </summary>
    public class YiZhuOptLog
    {
        /// <summary>
        /// 优先权 1-STAT 2-Timing 3-随时
        /// </summary>
        public int Virtue { get; set; }
        /// <summary>
        /// 医嘱序号
        /// </summary>
        public long YzNo { get; set; }
        /// <summary>
        /// 医嘱状态 1.新开 2.执行中 3.暂停 4.已执行（已校对）5.已停止（已校对） 6.确认开嘱 7.确认停医嘱 8.撤销
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 医嘱项目名称
        /// </summary>
        public string ItemNames { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public long Date { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        public long RunDate { get; set; }
    }
}
