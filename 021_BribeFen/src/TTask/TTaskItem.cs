/*
 * Models one queued task whose six serialized properties keep no backing fields; each reads and
 * writes through the base class's keyed accessors, using a key equal to the property name.
 */
namespace BribeFen.TTask
{
    using System;
    using Newtonsoft.Json;
    using BribeFen.Model;

    /// <summary>
    /// 任务队列中的单个任务。
    /// </summary>
    public class TTaskItem : TModelBase
    {
        public TTaskItem()
        {
            // Status is set in the constructor, so a new task reads as Awaiting until something
            // assigns Pending, Success or Failure; deserializing JSON that carries a Status
            // replaces it through the setter.
            this.Status = "Awaiting"; //如果不是明确标记为成功或失败，默认状态就是等候。
        }

        /// <summary>
        /// 执行任务的函数名。
        /// </summary>
        [JsonProperty]
        public string Name
        {
            set
            {
                this.SetValue(value, "Name");
            }

            get
            {
                return this.GetString("Name");
            }
        }

        /// <summary>
        /// 执行任务所需的参数。
        /// </summary>
        [JsonProperty]
        public object Data
        {
            set
            {
                this.SetValue(value, "Data");
            }

            get
            {
                return this.GetValue("Data");
            }
        }

        /// <summary>
        /// 待执行任务的开始时间。
        /// </summary>
        [JsonProperty]
        public DateTime? Begin
        {
            set
            {
                this.SetValue(value, "Begin");
            }

            get
            {
                // The nullable cast unboxes what GetValue returns: null and a boxed DateTime work,
                // but any other stored type, such as a date string, throws InvalidCastException,
                // and the same holds for End.
                return (DateTime?)this.GetValue("Begin");
            }
        }

        /// <summary>
        /// 待执行任务的结束时间。
        /// </summary>
        [JsonProperty]
        public DateTime? End
        {
            set
            {
                this.SetValue(value, "End");
            }

            get
            {
                return (DateTime?)this.GetValue("End");
            }
        }

        /// <summary>
        /// 执行任务的状态：Awaiting, Pending, Success, Failure
        /// </summary>
        [JsonProperty]
        public string Status
        {
            set
            {
                this.SetValue(value, "Status");
            }

            get
            {
                return this.GetString("Status");
            }
        }

        /// <summary>
        /// 如果执行任务失败，返回具体的错误信息。
        /// </summary>
        [JsonProperty]
        public string Error
        {
            set
            {
                this.SetValue(value, "Error");
            }

            get
            {
                return this.GetString("Error");
            }
        }
    }
}
