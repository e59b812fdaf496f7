/*
 * Holds one patient's summary row for inpatient temporary slips in DictionaryModel storage. It
 * keeps month, day, total and settled amounts as decimals, and tracks settlement through IsCalcate
 * and CalcDate. No property derives one amount from another: each is read and written on its own
 * under its own key.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// 模型[住院暂存单汇总表]
	/// </summary>
	public class ZyFareOtherCalc : DictionaryModel
	{
        [JsonProperty]
		public string HospitalCode
		{
			get{ return GetString("hospital_code");}
			set{ this.SetValue(value, "hospital_code");}
		}
		
        [JsonProperty]
		public string PatientCode
		{
			get{ return GetString("patient_code");}
			set{ this.SetValue(value, "patient_code");}
		}
		
        [JsonProperty]
		public string PatientName
		{
			get{ return GetString("patient_name");}
			set{ this.SetValue(value, "patient_name");}
		}
		
		/// <summary>
        /// 病人身份证号
        /// </summary>
        [JsonProperty]
		public string PatientIdNo
		{
			get{ return GetString("patient_id_no");}
			set{ this.SetValue(value, "patient_id_no");}
		}
		
		/// <summary>
        /// 月结费用
        /// </summary>
        [JsonProperty]
		public decimal MonthMoney
		{
			// Read through GetDecimal like the other three amounts; TotalMoney is not computed
			// here from MonthMoney and DayMoney.
			get{ return GetDecimal("month_money");}
			set{ this.SetValue(value, "month_money");}
		}
		
		/// <summary>
        /// 日结费用
        /// </summary>
        [JsonProperty]
		public decimal DayMoney
		{
			get{ return GetDecimal("day_money");}
			set{ this.SetValue(value, "day_money");}
		}
		
		/// <summary>
        /// 总金额
        /// </summary>
        [JsonProperty]
		public decimal TotalMoney
		{
			get{ return GetDecimal("total_money");}
			set{ this.SetValue(value, "total_money");}
		}
		
		/// <summary>
        /// 已结金额
        /// </summary>
        [JsonProperty]
		public decimal CalcMoney
		{
			get{ return GetDecimal("calc_money");}
			set{ this.SetValue(value, "calc_money");}
		}
		
		/// <summary>
        /// 登记日期
        /// </summary>
        [JsonProperty]
		public DateTime InHospitalDate
		{
			// Non-nullable cast of the raw value: a DateTime must be stored under in_hospital_date
			// before this is read, because a null or absent value cannot become a DateTime.
			get{ return (DateTime)GetValue("in_hospital_date");}
			set{ this.SetValue(value, "in_hospital_date");}
		}
		
		/// <summary>
        /// 登记日期
        /// </summary>
        [JsonProperty]
		public DateTime CreateDate
		{
			// Same rule as InHospitalDate. Unlike ZyFareOther.CreateDate, this one is not nullable
			// and carries no JavaDateTimeConvert attribute.
			get{ return (DateTime)GetValue("create_date");}
			set{ this.SetValue(value, "create_date");}
		}
		
        [JsonProperty]
		public int IsCalcate
		{
			// A plain integer flag read through GetInt. Changing it does not set or clear the
			// separate nullable CalcDate.
			get{ return GetInt("is_calcate");}
			set{ this.SetValue(value, "is_calcate");}
		}
		
		/// <summary>
        /// 结算登记日期
        /// </summary>
        [JsonProperty]
		public DateTime? CalcDate
		{
			get{ return (DateTime?)GetValue("calc_date");}
			set{ this.SetValue(value, "calc_date");}
		}
	}
	
}
