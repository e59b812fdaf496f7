/*
 * Holds one inpatient order execution step as named entries in the DictionaryModel base, with each
 * property reading and writing the entry named after itself. It has the same HospitalCode,
 * RegisterId, YzNo, PerformNo, PerformIndex and Virtue properties as ZyYzExcuteCostRec. Required
 * identifiers are read through typed getters, and optional values through an as-cast that turns a
 * mismatched boxed type into null. The planned and actual times are both formatted for JSON by
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;


namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  住院医嘱执行记录
    /// </summary>
    public class ZyYzExcuteDetailRec : DictionaryModel
    {

        /// <summary>
        /// >所属医院
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                // The nameof key ties the entry to the property name, so renaming the property
                // changes which stored value it sees.
                return GetString(nameof(HospitalCode));
            }
            set
            {
                SetValue(value, nameof(HospitalCode));
            }
        }




        /// <summary>
        /// >病人挂号ID
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get
            {
                return GetString(nameof(RegisterId));
            }
            set
            {
                SetValue(value, nameof(RegisterId));
            }
        }




        /// <summary>
        /// >住院医嘱ID
        /// </summary>
        [JsonProperty]
        public long YzNo
        {
            get
            {
                // YzNo is non-nullable, so it is read through GetLong rather than GetValue with a
                // cast.
                return GetLong(nameof(YzNo));
            }
            set
            {
                SetValue(value, nameof(YzNo));
            }
        }




        /// <summary>
        /// >医嘱执行序号
        /// </summary>
        [JsonProperty]
        public long PerformNo
        {
            get
            {
                return GetLong(nameof(PerformNo));
            }
            set
            {
                SetValue(value, nameof(PerformNo));
            }
        }




        /// <summary>
        /// >医嘱执行步骤
        /// </summary>
        [JsonProperty]
        public int PerformIndex
        {
            get
            {
                // PerformIndex is an int, read through GetInt; a caller cannot tell an unset index
                // apart from whatever value GetInt gives.
                return GetInt(nameof(PerformIndex));
            }
            set
            {
                SetValue(value, nameof(PerformIndex));
            }
        }




        /// <summary>
        /// >院区
        /// </summary>
        [JsonProperty]
        public int? Virtue
        {
            get
            {
                // A value of any type other than a boxed int, such as a long 1, reads back as null
                // here.
                return GetValue(nameof(Virtue)) as int?;
            }
            set
            {
                SetValue(value, nameof(Virtue));
            }
        }




        /// <summary>
        /// >计划执行时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PlanPerformTime
        {
            get
            {
                // Both time properties share JavaDateTimeConvert, so a planned time and an actual
                // time written in the same format come back in that same format.
                return GetValue(nameof(PlanPerformTime)) as DateTime?;
            }
            set
            {
                SetValue(value, nameof(PlanPerformTime));
            }
        }




        /// <summary>
        /// >实际执行时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? FactPerformDate
        {
            get
            {
                // Null means no actual time is stored, or that the stored value is not a boxed
                // DateTime.
                return GetValue(nameof(FactPerformDate)) as DateTime?;
            }
            set
            {
                SetValue(value, nameof(FactPerformDate));
            }
        }




        /// <summary>
        /// >执行操作人
        /// </summary>
        [JsonProperty]
        public string PerformOperator
        {
            get
            {
                return GetString(nameof(PerformOperator));
            }
            set
            {
                SetValue(value, nameof(PerformOperator));
            }
        }




        /// <summary>
        /// >执行操作人ID
        /// </summary>
        [JsonProperty]
        public long? PerformOperatorId
        {
            get
            {
                // The as-cast to long? makes a stored int read back as null rather than being
                // widened.
                return GetValue(nameof(PerformOperatorId)) as long?;
            }
            set
            {
                SetValue(value, nameof(PerformOperatorId));
            }
        }


    }
}
