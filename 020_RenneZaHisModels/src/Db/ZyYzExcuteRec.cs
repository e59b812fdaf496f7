/*
 * Holds the header of an inpatient order execution: a PerformNo plus its end time, total amount
 * and operator. All of these are named entries in the DictionaryModel base, keyed by each
 * property's own name. PerformNo is read through GetLong, and the optional values through an
 * as-cast that returns null for a mismatched boxed type. Both date properties are formatted for
 * JSON by JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;


namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  住院医嘱执行
    /// </summary>
    public class ZyYzExcuteRec : DictionaryModel
    {

        /// <summary>
        /// >所属医院
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString(nameof(HospitalCode));
            }
            set
            {
                SetValue(value, nameof(HospitalCode));
            }
        }




        /// <summary>
        /// >执行序号
        /// </summary>
        [JsonProperty]
        public long PerformNo
        {
            get
            {
                // PerformNo is the only required identifier here besides HospitalCode, and it is
                // read through the typed GetLong.
                return GetLong(nameof(PerformNo));
            }
            set
            {
                SetValue(value, nameof(PerformNo));
            }
        }




        /// <summary>
        /// >执行结束日期时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EndDate
        {
            get
            {
                // Null means either that no end time is stored or that the stored value is not a
                // boxed DateTime.
                return GetValue(nameof(EndDate)) as DateTime?;
            }
            set
            {
                SetValue(value, nameof(EndDate));
            }
        }




        /// <summary>
        /// >总金额
        /// </summary>
        [JsonProperty]
        public decimal? TotalMoney
        {
            get
            {
                // A boxed double such as 99.5 stored here reads back as null; only a boxed decimal
                // passes the cast.
                return GetValue(nameof(TotalMoney)) as decimal?;
            }
            set
            {
                SetValue(value, nameof(TotalMoney));
            }
        }




        /// <summary>
        /// >操作时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateTime
        {
            get
            {
                return GetValue(nameof(OperateTime)) as DateTime?;
            }
            set
            {
                SetValue(value, nameof(OperateTime));
            }
        }




        /// <summary>
        /// >操作员
        /// </summary>
        [JsonProperty]
        public string Operator
        {
            get
            {
                return GetString(nameof(Operator));
            }
            set
            {
                SetValue(value, nameof(Operator));
            }
        }




        /// <summary>
        /// >操作员ID
        /// </summary>
        [JsonProperty]
        public long? OperatorId
        {
            get
            {
                // As with the other nullable longs, a boxed int under this key is returned as
                // null.
                return GetValue(nameof(OperatorId)) as long?;
            }
            set
            {
                SetValue(value, nameof(OperatorId));
            }
        }


    }
}
