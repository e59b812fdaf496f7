/*
 * Models one inpatient temporary-slip record on top of DictionaryModel, with every property mapped
 * to a snake_case key in the base storage. Getters and setters share their key. Most values go
 * through the base class's typed getters. The two audit dates are nullable, are read by casting
 * the raw stored value, and serialize through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// 模型[住院暂存单]
	/// </summary>
	public class ZyFareOther : DictionaryModel
	{
        /// <summary>
        /// 记录编码
        /// </summary>
        [JsonProperty]
		public string Id
		{
			get{ return GetString("id");}
			set{ this.SetValue(value, "id");}
		}
		
		/// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
		public string HospitalCode
		{
			get{ return GetString("hospital_code");}
			set{ this.SetValue(value, "hospital_code");}
		}
		
		/// <summary>
        /// 病人编码
        /// </summary>
        [JsonProperty]
		public string PatientCode
		{
			get{ return GetString("patient_code");}
			set{ this.SetValue(value, "patient_code");}
		}
		
		/// <summary>
        /// 结算方式
        /// </summary>
        [JsonProperty]
		public string PayType
		{
			get{ return GetString("pay_type");}
			set{ this.SetValue(value, "pay_type");}
		}
		
		/// <summary>
        /// 收费类型
        /// </summary>
        [JsonProperty]
		public string ChargeType
		{
			get{ return GetString("charge_type");}
			set{ this.SetValue(value, "charge_type");}
		}
		
		/// <summary>
        /// 日结状态
        /// </summary>
        [JsonProperty]
		public decimal DayTotal
		{
			// Stored and read as a decimal through GetDecimal, the same way ZyFareOtherCalc reads
			// its money amounts.
			get{ return GetDecimal("day_total");}
			set{ this.SetValue(value, "day_total");}
		}
		
		/// <summary>
        /// 收费日期
        /// </summary>
        [JsonProperty]
		public string ChargeDay
		{
			// Day values are held as plain strings here, so any ordering or range check on them is
			// textual unless the caller parses them first.
			get{ return GetString("charge_day");}
			set{ this.SetValue(value, "charge_day");}
		}
		
		/// <summary>
        /// 费用日期
        /// </summary>
        [JsonProperty]
		public string ChargeEndDay
		{
			get{ return GetString("charge_end_day");}
			set{ this.SetValue(value, "charge_end_day");}
		}
		
		/// <summary>
        /// 登记日期
        /// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))] 
        [JsonProperty]
		public DateTime? CreateDate
		{
			// Nullable cast of the raw value: a null stored value reads as null, and a non-null
			// value must be a DateTime for the cast to succeed.
			get{ return (DateTime?)GetValue("create_date");}
			set{ this.SetValue(value, "create_date");}
		}
		
		/// <summary>
        /// 登记人
        /// </summary>
        [JsonProperty]
		public string CreateUser
		{
			get{ return GetString("create_user");}
			set{ this.SetValue(value, "create_user");}
		}
		
		/// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty]
		public string ModifiedUser
		{
			get{ return GetString("modified_user");}
			// Only records what is assigned; no setter in this class fills ModifiedUser or
			// ModifiedDate when another property changes.
			set{ this.SetValue(value, "modified_user");}
		}
		
		/// <summary>
        /// 修改时间
        /// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))] 
        [JsonProperty]
		public DateTime? ModifiedDate
		{
			// Same nullable cast as CreateDate, applied to the modified_date key and serialized
			// through the same converter.
			get{ return (DateTime?)GetValue("modified_date");}
			set{ this.SetValue(value, "modified_date");}
		}
	}
	
}
