/*
 * Adds time, status, mark and event fields to the baby temperature sheet record. No field is
 * declared here: each getter reads through the inherited GetLong, GetString or GetInt and each
 * setter writes through SetValue. Both use the property's own name as the key, so the values live
 * in whatever store the base class keeps.
 */
using Newtonsoft.Json;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Models.Model
{
    /// <summary>
    /// 宝宝体温单
    /// </summary>
    public class BabyBtModel : BabyTemperatureSheet
    {
        /// <summary>
        /// 记录时间
        /// </summary>
        [JsonProperty]
        public long TestTime
        {
            // Only TestTime and Time carry JsonProperty, which makes Newtonsoft.Json include them
            // even when a class opts in to explicit member serialization.
            get
            {
                // The key string must match what SetValue was given; renaming it on one side only
                // makes the getter read a different entry.
                return GetLong("TestTime");
            }
            set
            {
                SetValue(value, "TestTime");
            }
        }

        /// <summary>
        /// 记录时间
        /// </summary>
        [JsonProperty]
        public string Time
        {
            // Time is text stored separately from the numeric TestTime, and nothing here keeps the
            // two in step.
            get
            {
                return GetString("Time");
            }
            set
            {
                SetValue(value, "Time");
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            get
            {
                return GetString("Status");
            }
            set
            {
                SetValue(value, "Status");
            }
        }

        /// <summary>
        /// 标记
        /// </summary>
        public string Mark
        {
            get
            {
                return GetString("Mark");
            }
            set
            {
                SetValue(value, "Mark");
            }
        }

        /// <summary>
        /// 事件名称
        /// </summary>
        public string EventName
        {
            get
            {
                return GetString("EventName");
            }
            set
            {
                SetValue(value, "EventName");
            }
        }

        /// <summary>
        /// 事件备注
        /// </summary>
        public string EventRemark
        {
            get
            {
                return GetString("EventRemark");
            }
            set
            {
                SetValue(value, "EventRemark");
            }
        }

        /// <summary>
        /// 事件记录小时
        /// </summary>
        public int EventHour
        {
            get
            {
                // No range check is made, so an hour such as 25 or a minute such as 61 is stored
                // and returned unchanged.
                return GetInt("EventHour");
            }
            set
            {
                SetValue(value, "EventHour");
            }
        }

        /// <summary>
        /// 事件记录分钟
        /// </summary>
        public int EventMinute
        {
            get
            {
                return GetInt("EventMinute");
            }
            set
            {
                SetValue(value, "EventMinute");
            }
        }
    }
}
