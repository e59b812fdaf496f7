/*
 * Server-side state of one queue: the current item list and the last called item. Only QueueId is
 * serialized to JSON. Items is created in the constructor and exposed without a public setter, so
 * it is never null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneZa.Calling.Core.Model
{
    /// <summary>
    /// 排队队列
    /// </summary>
    public class CallingQueue
    {
        /// <summary>
        /// 排队号
        /// </summary>
        [JsonProperty]
        public int QueueId { get; set; }
        /// <summary>
        /// 排队队列
        /// </summary>
        [JsonIgnore]
        public List<CallingItem> Items { get; private set; }
        /// <summary>
        /// 最近一次叫号
        /// </summary>
        [JsonIgnore]
        public CallingItem CallItem { get; set; }
        public CallingQueue()
        {
            Items = new List<CallingItem>();
        }
    }
}
