/*
 * Holds one fee row of an inpatient order execution as named entries in the DictionaryModel base
 * instead of backing fields: each getter reads, and each setter writes, the entry whose key is the
 * property's own name. Required identifiers are read through typed helpers such as GetString,
 * GetLong and GetInt. Optional values are read through GetValue with an as-cast, so a stored value
 * of a different boxed type reads back as null. JsonProperty puts every property into
 * Newtonsoft.Json output, and FareTime is formatted by JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;


namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  住院医嘱执行记录费用
    /// </summary>
    public class ZyYzExcuteCostRec : DictionaryModel
    {

        /// <summary>
        /// >所属医院
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                // The key is the text from nameof, so renaming this property also renames the
                // entry it reads and writes, and data stored under the old name would not be
                // found.
                return GetString(nameof(HospitalCode));
            }
            set
            {
                // The setter uses the same nameof key as the getter, which is what keeps a written
                // value readable.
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
                // Because YzNo is a non-nullable long, it goes through GetLong rather than an
                // as-cast.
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
                // The as-cast yields null when GetValue gives null or a boxed value of another
                // type; for example, a long 2 stored under this key reads back as null, not 2.
                return GetValue(nameof(Virtue)) as int?;
            }
            set
            {
                SetValue(value, nameof(Virtue));
            }
        }




        /// <summary>
        /// >计费时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? FareTime
        {
            get
            {
                // In memory this behaves like any other nullable entry; only its JSON form goes
                // through JavaDateTimeConvert.
                return GetValue(nameof(FareTime)) as DateTime?;
            }
            set
            {
                SetValue(value, nameof(FareTime));
            }
        }




        /// <summary>
        /// >计费操作员姓名
        /// </summary>
        [JsonProperty]
        public string FareOperator
        {
            get
            {
                return GetString(nameof(FareOperator));
            }
            set
            {
                SetValue(value, nameof(FareOperator));
            }
        }




        /// <summary>
        /// >计费操作员ID
        /// </summary>
        [JsonProperty]
        public long? FareOperatorId
        {
            get
            {
                // A boxed int such as 7 stored here does not unbox as long?, so this getter would
                // return null for it.
                return GetValue(nameof(FareOperatorId)) as long?;
            }
            set
            {
                SetValue(value, nameof(FareOperatorId));
            }
        }




        /// <summary>
        /// >医保返回流水号
        /// </summary>
        [JsonProperty]
        public string FareFlowNo
        {
            get
            {
                return GetString(nameof(FareFlowNo));
            }
            set
            {
                SetValue(value, nameof(FareFlowNo));
            }
        }




        /// <summary>
        /// >发生金额
        /// </summary>
        [JsonProperty]
        public decimal? FareMoney
        {
            get
            {
                // Only a boxed decimal survives this cast; a double such as 12.5 written under
                // this key by other code reads back as null.
                return GetValue(nameof(FareMoney)) as decimal?;
            }
            set
            {
                SetValue(value, nameof(FareMoney));
            }
        }




        /// <summary>
        /// >住院医嘱费用ID
        /// </summary>
        [JsonProperty]
        public long YzFareId
        {
            get
            {
                // This is a required long like YzNo, so it is read through GetLong instead of an
                // as-cast.
                return GetLong(nameof(YzFareId));
            }
            set
            {
                SetValue(value, nameof(YzFareId));
            }
        }


    }
}
