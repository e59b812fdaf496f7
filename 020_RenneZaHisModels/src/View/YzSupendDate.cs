using System;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 医嘱暂停时间段
    /// </summary>
    public class YzSupendDate
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
