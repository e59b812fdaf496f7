using System.Collections.Generic;

namespace RenneZa.Calling.Core.Model
{
    /// <summary>
    /// 叫号请求
    /// </summary>
    public class CallingRequestBody
    {
        /// <summary>
        /// 服务ID
        /// <para>0,无服务,1测试叫号服务,2推送叫号服务</para>
        /// </summary>
        public int ServiceId { get; set; }
        /// <summary>
        /// 队列ID
        /// </summary>
        public int QueueId { get; set; }
        /// <summary>
        /// 队列
        /// </summary>
        public List<CallingItem> Items { get; set; }
        /// <summary>
        /// 最近一次叫号
        /// </summary>
        public CallingItem CallItem { get; set; }
        /// <summary>
        /// 推送的信息
        /// </summary>
        public CallingSendMsg Msg { get; set; }
    }
}
