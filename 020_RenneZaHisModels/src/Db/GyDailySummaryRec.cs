/*
 * Represents one daily handover record as a DictionaryModel whose properties each get and set a
 * single column-named key, serialized to JSON by Json.NET. Id is exposed as a non-nullable Int64
 * via Convert.ToInt64. DayKind is a plain int via GetInt, and Cn is a nullable int via
 * GetValue<Int32?>.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
 {
    /// <summary>
    /// 【每日执行记录的交班病情记录】
    /// </summary>
    public class GyDailySummaryRec:DictionaryModel
    {
        /// <summary>
        /// 【主键】
        /// </summary>
		[JsonProperty]
        public Int64 Id {
			// The ID key must match in the getter and the setter. Convert.ToInt64 converts
			// GetLong's result, so Id is exposed as a plain Int64.
			get { return Convert.ToInt64(GetLong("ID")); }
			set { SetValue(value,"ID"); }
		}

        /// <summary>
        /// 【交班人】
        /// </summary>
		[JsonProperty]
        public String OperatorId {
			get { return GetString("OPERATOR_ID"); }
			set { SetValue(value,"OPERATOR_ID"); }
		}

        /// <summary>
        /// 【发生日期】
        /// </summary>
		[JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate {
			get { return GetValue<DateTime?>("OPERATE_DATE"); }
			set { SetValue(value,"OPERATE_DATE"); }
		}

        /// <summary>
        /// 【夜班1，白班0】
        /// </summary>
		[JsonProperty]
        public int DayKind {
			// GetInt yields a non-nullable int, so DayKind cannot report a missing shift kind the
			// way the int? property Cn can.
			get { return GetInt("DAY_KIND"); }
			set { SetValue(value,"DAY_KIND"); }
		}

        /// <summary>
        /// 【护士】
        /// </summary>
		[JsonProperty]
        public String HzUser {
			get { return GetString("HZ_USER"); }
			set { SetValue(value,"HZ_USER"); }
		}

        /// <summary>
        /// 【排班ID】
        /// </summary>
		[JsonProperty]
        public String HzSerialNo {
			get { return GetString("HZ_SERIAL_NO"); }
			set { SetValue(value,"HZ_SERIAL_NO"); }
		}

        /// <summary>
        /// 【数据分组列】
        /// </summary>
		[JsonProperty]
        public int? Cn {
			get { return GetValue<Int32?>("CN"); }
			set { SetValue(value,"CN"); }
		}

        /// <summary>
        /// 【医院编码】
        /// </summary>
		[JsonProperty]
        public String HospitalCode {
			get { return GetString("HOSPITAL_CODE"); }
			set { SetValue(value,"HOSPITAL_CODE"); }
		}

        /// <summary>
        /// Empty constructor; all of this record's state lives in the base dictionary and is set
        /// through the properties.
        /// </summary>
        public GyDailySummaryRec()
        {
        }
    }
}
