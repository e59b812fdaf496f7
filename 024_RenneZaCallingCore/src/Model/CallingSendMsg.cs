using System;

namespace RenneZa.Calling.Core.Model
{
    /// <summary>
    /// 推送到叫号屏的信息
    /// </summary>
    public class CallingSendMsg
    {
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string DoctorName { get; set; }
        /// <summary>
        /// 信息内容
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 诊室位置
        /// </summary>
        public string Position { get; set; }
        /// <summary>
        /// 行类型名称
        /// </summary>
        public string LineTypeName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime CallingTime { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public int CallingType { get; set; }
    }
}
