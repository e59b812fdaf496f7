/*
 * Schedule type record that ScheduleUtil builds and searches to describe a clinic time slot: a
 * numeric code, a display name and short label, a background name, and a begin and end time of
 * day. Each property reads and writes through the inherited GetString, GetInt, GetBool and
 * SetValue, keyed by the property's own name.
 */
using Newtonsoft.Json;
using System;

using RenneZa.Common.Model;
using RenneZa.His.Models;

namespace RenneZa.His.Common.Fragments.Schedule
{
    /// <summary>
    /// 科室日程类型
    /// </summary>
    public class DeptScheduleType : DictionaryModel
    {

        /// <summary>
        /// 类型背景
        /// </summary>
        [JsonProperty]
        public string Background
        {
            get { return GetString(nameof(Background)); }
            set { SetValue(value, nameof(Background)); }
        }

        /// <summary>
        /// 类型编码
        /// </summary>
        [JsonProperty]
        public int TypeCode
        {
            // DayInfo matches this code against cells as text and DateCheck matches it as a
            // number; the built-in codes are 1 to 5, 98 and 99.
            get { return GetInt(nameof(TypeCode)); }
            set { SetValue(value, nameof(TypeCode)); }
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        [JsonProperty]
        public string TypeName
        {
            get { return GetString(nameof(TypeName)); }
            set { SetValue(value, nameof(TypeName)); }
        }

        /// <summary>
        /// 简称
        /// </summary>
        [JsonProperty]
        public string ShortName
        {
            get { return GetString(nameof(ShortName)); }
            set { SetValue(value, nameof(ShortName)); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        [JsonProperty]
        public string Begin
        {
            // Kept as "HH:mm" text; DateCheck appends ":00" and parses it, so text that does not
            // parse as a time makes DateTime.Parse throw.
            get { return GetString(nameof(Begin)); }
            set { SetValue(value, nameof(Begin)); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        [JsonProperty]
        public string End
        {
            get { return GetString(nameof(End)); }
            set { SetValue(value, nameof(End)); }
        }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHidden
        {
            // The only property without [JsonProperty]; ScheduleUtil sets it true just for the
            // fixed stop and holiday types.
            get { return GetBool(nameof(IsHidden)); }
            set { SetValue(value, nameof(IsHidden)); }
        }
        /// <summary>
        /// 是否可选
        /// </summary>
        [JsonProperty]
        public bool IsEnable
        {
            get { return GetBool(nameof(IsEnable)); }
            set { SetValue(value, nameof(IsEnable)); }
        }

        /// <summary>
        /// 代码备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            // When non-empty, DayInfo shows it as the tooltip in place of the Begin-End range.
            get { return GetString(nameof(Remark)); }
            set { SetValue(value, nameof(Remark)); }
        }

    }
}
