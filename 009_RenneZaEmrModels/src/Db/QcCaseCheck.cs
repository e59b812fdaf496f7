/*
 * Holds one case-check rule setting as a DictionaryModel. Every property reads and writes a single
 * entry of the base dictionary, keyed by the string that ProtectedStrings.Get returns for a fixed
 * index. The getter and setter of a property must therefore always use the same index, or a
 * written value would not be read back.
 */
using System;
using StringProtection;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db
{
    public class QcCaseCheck : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            // Id is read as a long here, while the handover models read the entry under the same
            // index 1192 as a string.
            get { return GetLong(ProtectedStrings.Get(1192)); }
            set { SetValue(value, ProtectedStrings.Get(1192)); }
        }

        [JsonProperty]
        public string RuleId
        {
            get { return GetString(ProtectedStrings.Get(12588)); }
            set { SetValue(value, ProtectedStrings.Get(12588)); }
        }

        [JsonProperty]
        public Int64? WarnHour
        {
            // The cast unboxes, so the stored entry must be null or a boxed Int64. A value stored
            // as another numeric type, such as Int32, would throw InvalidCastException here.
            get { return (Int64?)GetValue(ProtectedStrings.Get(12604)); }
            set { SetValue(value, ProtectedStrings.Get(12604)); }
        }

        [JsonProperty]
        public string WarnMessage
        {
            get { return GetString(ProtectedStrings.Get(12624)); }
            set { SetValue(value, ProtectedStrings.Get(12624)); }
        }

        [JsonProperty]
        public Int64? OverTime
        {
            // Same unboxing rule as WarnHour: only null or a boxed Int64 reads back without an
            // exception.
            get { return (Int64?)GetValue(ProtectedStrings.Get(12650)); }
            set { SetValue(value, ProtectedStrings.Get(12650)); }
        }

        /// <summary>
        /// JavaBoolConvert replaces Json.NET's default bool handling for this value in both
        /// directions; IsEnable uses the same converter.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool AutoLock
        {
            get { return GetBool(ProtectedStrings.Get(12670)); }
            set { SetValue(value, ProtectedStrings.Get(12670)); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString(ProtectedStrings.Get(228)); }
            set { SetValue(value, ProtectedStrings.Get(228)); }
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable
        {
            get { return GetBool(ProtectedStrings.Get(9218)); }
            set { SetValue(value, ProtectedStrings.Get(9218)); }
        }

        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            // HospCode uses lookup index 694 in all four models here, so each stores the hospital
            // code under the same key.
            get { return GetString(ProtectedStrings.Get(694)); }
            set { SetValue(value, ProtectedStrings.Get(694)); }
        }
    }
}
