/*
 * Holds one surgery application record as a dictionary-backed model. Every property reads and
 * writes an entry of the DictionaryModel base, keyed by a string equal to the property's own name,
 * so the class declares no fields of its own. Non-nullable strings, 64-bit numbers and dates go
 * through the typed helpers GetString, GetLong and GetDateTime. Nullable members fetch the raw
 * object with GetValue and unbox it with a cast. Each property carries JsonProperty so
 * Newtonsoft.Json serializes it, and the three date members use JavaDateTimeConvert for their JSON
 * form.
 */
namespace RenneZa.His.Models.Db
{
	using System;
	using System.Text;
	using RenneZa.Common.Model;
	using Newtonsoft.Json;
	using RenneZa.Common.Converter;

	/// <summary>
	/// 手术申请表(表名:zy_surgery_schedule)
	/// </summary>
	public class ZySurgerySchedule : DictionaryModel
	{
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
		{
            // Getter and setter share the key "HospitalCode". The key literal, not the property
            // name, selects the dictionary entry, so changing the literal on one side only would
            // make reads miss what writes stored.
            get { return this.GetString("HospitalCode"); }
			set { this.SetValue(value,"HospitalCode");}
		}
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public string RegisterId
		{
            get { return this.GetString("RegisterId"); }
			set { this.SetValue(value,"RegisterId");}
		}
        /// <summary>
        /// 申请单号
        /// </summary>
        [JsonProperty]
        public Int64 ApplyNo
		{
            get { return this.GetLong("ApplyNo"); }
			// SetValue takes the value first and the key second, and every setter in the class
			// passes its arguments in that order.
			set { this.SetValue(value,"ApplyNo");}
		}
        /// <summary>
        /// 手术日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime SurgeryDate
		{
            // JavaDateTimeConvert only governs how this property is read from and written to JSON;
            // the getter still returns whatever GetDateTime makes of the stored entry.
            get { return this.GetDateTime("SurgeryDate"); }
			set { this.SetValue(value,"SurgeryDate");}
		}
        /// <summary>
        /// 麻醉分级编码
        /// </summary>
        [JsonProperty]
        public string AnesthesiaCode
		{
            get { return this.GetString("AnesthesiaCode"); }
			set { this.SetValue(value,"AnesthesiaCode");}
		}
        /// <summary>
        /// 麻醉方式
        /// </summary>
        [JsonProperty]
        public string AnesthesiaMethod
		{
            get { return this.GetString("AnesthesiaMethod"); }
			set { this.SetValue(value,"AnesthesiaMethod");}
		}
        /// <summary>
        /// 主麻医生
        /// </summary>
        [JsonProperty]
        public string AnesthesiaDoctor1
		{
            get { return this.GetString("AnesthesiaDoctor1"); }
			set { this.SetValue(value,"AnesthesiaDoctor1");}
		}
        /// <summary>
        /// 主麻医生_编码
        /// </summary>
        [JsonProperty]
        public Int64 AnesthesiaDoctorCode1
		{
            get { return this.GetLong("AnesthesiaDoctorCode1"); }
			set { this.SetValue(value,"AnesthesiaDoctorCode1");}
		}
        /// <summary>
        /// 助理
        /// </summary>
        [JsonProperty]
        public string AnesthesiaDoctor2
		{
            get { return this.GetString("AnesthesiaDoctor2"); }
			set { this.SetValue(value,"AnesthesiaDoctor2");}
		}
        /// <summary>
        /// 助理_编码
        /// </summary>
        [JsonProperty]
        public Int64? AnesthesiaDoctorCode2
		{
            // The cast unboxes the raw object. A null entry yields null and a boxed Int64 such as
            // 42L yields 42, but an entry stored as a boxed int would throw InvalidCastException,
            // since unboxing needs the exact type.
            get { return (Int64?)GetValue("AnesthesiaDoctorCode2"); }
			// The setter hands the Int64? to SetValue as it is, so assigning null passes null
			// through unchanged.
			set { this.SetValue(value,"AnesthesiaDoctorCode2");}
		}
        /// <summary>
        /// 麻醉科室
        /// </summary>
        [JsonProperty]
        public string AnesthesiaDept
		{
            get { return this.GetString("AnesthesiaDept"); }
			set { this.SetValue(value,"AnesthesiaDept");}
		}
        /// <summary>
        /// 麻醉科室编码
        /// </summary>
        [JsonProperty]
        public Int64? AnesthesiaDeptCode
		{
            // Same unboxing rule as AnesthesiaDoctorCode2: the entry must be null or a boxed
            // Int64.
            get { return (Int64?)GetValue("AnesthesiaDeptCode"); }
			set { this.SetValue(value,"AnesthesiaDeptCode");}
		}
        /// <summary>
        /// 器械护士
        /// </summary>
        [JsonProperty]
        public string InstrumentNurse
		{
            get { return this.GetString("InstrumentNurse"); }
			set { this.SetValue(value,"InstrumentNurse");}
		}
        /// <summary>
        /// 器械护士_编码
        /// </summary>
        [JsonProperty]
        public Int64 InstrumentNurseCode
		{
            // Unlike the assistant's code, this code is non-nullable, so it reads through GetLong
            // instead of a nullable cast.
            get { return this.GetLong("InstrumentNurseCode"); }
			set { this.SetValue(value,"InstrumentNurseCode");}
		}
        /// <summary>
        /// 巡回护士
        /// </summary>
        [JsonProperty]
        public string CirculatingNurse1
		{
            get { return this.GetString("CirculatingNurse1"); }
			set { this.SetValue(value,"CirculatingNurse1");}
		}
        /// <summary>
        /// 巡回护士_编码
        /// </summary>
        [JsonProperty]
        public Int64 CirculatingNurseCode1
		{
            get { return this.GetLong("CirculatingNurseCode1"); }
			set { this.SetValue(value,"CirculatingNurseCode1");}
		}
        /// <summary>
        /// 洗手护士
        /// </summary>
        [JsonProperty]
        public string CirculatingNurse2
		{
            get { return this.GetString("CirculatingNurse2"); }
			set { this.SetValue(value,"CirculatingNurse2");}
		}
        /// <summary>
        /// 洗手护士_编码
        /// </summary>
        [JsonProperty]
        public Int64? CirculatingNurseCode2
		{
            // The second nurse's code is nullable while CirculatingNurseCode1 is not, so this
            // entry must hold null or a boxed Int64.
            get { return (Int64?)GetValue("CirculatingNurseCode2"); }
			set { this.SetValue(value,"CirculatingNurseCode2");}
		}
        /// <summary>
        /// 巡回护士
        /// </summary>
        [JsonProperty]
        public string CirculatingNurse3
		{
            get { return this.GetString("CirculatingNurse3"); }
			set { this.SetValue(value,"CirculatingNurse3");}
		}
        /// <summary>
        /// 巡回护士_编码
        /// </summary>
        [JsonProperty]
        public Int64? CirculatingNurseCode3
		{
            // Reads the third nurse's code with the same nullable cast, so a boxed int here would
            // throw just as for the second nurse.
            get { return (Int64?)GetValue("CirculatingNurseCode3"); }
			set { this.SetValue(value,"CirculatingNurseCode3");}
		}
        /// <summary>
        /// 手术间
        /// </summary>
        [JsonProperty]
        public string SurgeryRoomNo
		{
            get { return this.GetString("SurgeryRoomNo"); }
			set { this.SetValue(value,"SurgeryRoomNo");}
		}
        /// <summary>
        /// 台次
        /// </summary>
        [JsonProperty]
        public int? SurgeryCounter
		{
            // Unboxes to int?, so the entry must be null or a boxed Int32. A stored 3 yields 3,
            // while a stored 3L would throw InvalidCastException.
            get { return (int?)GetValue("SurgeryCounter"); }
			set { this.SetValue(value,"SurgeryCounter");}
		}
        /// <summary>
        /// 创建日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateDate
		{
            get { return this.GetDateTime("CreateDate"); }
			set { this.SetValue(value,"CreateDate");}
		}
        /// <summary>
        /// 创建人
        /// </summary>
        [JsonProperty]
        public Int64 CreateDoctor
		{
            get { return this.GetLong("CreateDoctor"); }
			set { this.SetValue(value,"CreateDoctor");}
		}
        /// <summary>
        /// 修改日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate
		{
            // This nullable date is read by direct cast rather than GetDateTime, so the entry must
            // be null or a boxed DateTime. Its JSON still goes through JavaDateTimeConvert.
            get { return (DateTime?)GetValue("UpdateDate"); }
			set { this.SetValue(value,"UpdateDate");}
		}
        /// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty]
        public Int64? UpdateDoctor
		{
            // Nullable counterpart of CreateDoctor. A record that has never been modified can
            // leave this entry null, and the cast then returns null.
            get { return (Int64?)GetValue("UpdateDoctor"); }
			set { this.SetValue(value,"UpdateDoctor");}
		}
	}
}
