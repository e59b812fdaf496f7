/*
 * Holds one result-detail record as named entries in the DictionaryModel base. Each property reads
 * and writes the entry keyed by its own name through nameof, and each is marked JsonProperty so
 * Json.NET serializes it under that same name. The three DateTime? properties go through
 * JavaDateTimeConvert rather than Json.NET's default date handling. Nothing here validates the
 * fields or links them to one another; callers set what they need and read it back.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db {
  /// <summary>
  /// Entry keys come from the property names, so renaming a property also changes its stored key
  /// and its JSON name, and data written under the old name no longer matches.
  /// </summary>
  public class YjApplyJcResultDetail : DictionaryModel {
		//医疗机构代码
		[JsonProperty]
		public string HospitalCode {
			get { return GetString(nameof(HospitalCode)); }
			set { SetValue(value, nameof(HospitalCode)); }
		}
		//申请编号
		[JsonProperty]
		public long ApplyId {
			// ApplyId is a non-nullable long read through GetLong, unlike the nullable int and
			// DateTime properties, which cast the raw stored value.
			get { return GetLong(nameof(ApplyId)); }
			set { SetValue(value, nameof(ApplyId)); }
		}
		//检查部位
		[JsonProperty]
		public string CheckArea {
			get { return GetString(nameof(CheckArea)); }
			set { SetValue(value, nameof(CheckArea)); }
		}
		//检查名称
		[JsonProperty]
		public string CheckName {
			get { return GetString(nameof(CheckName)); }
			set { SetValue(value, nameof(CheckName)); }
		}
		//检查方法
		[JsonProperty]
		public string CheckMethod {
			get { return GetString(nameof(CheckMethod)); }
			set { SetValue(value, nameof(CheckMethod)); }
		}
		//检查描述
		[JsonProperty]
		public string CheckDescRipt {
			get { return GetString(nameof(CheckDescRipt)); }
			set { SetValue(value, nameof(CheckDescRipt)); }
		}
		//结果类型
		[JsonProperty]
		public int? ResultType {
			// The cast unboxes the stored object, so the entry must hold a boxed int or null; a
			// value stored as another numeric type, such as a long, throws InvalidCastException
			// here.
			get { return (int?)GetValue(nameof(ResultType)); }
			set { SetValue(value, nameof(ResultType)); }
		}
		//检查结果日期
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? CheckDate {
			// Json.NET turns the JSON text into a DateTime? through JavaDateTimeConvert before
			// calling this setter, and the getter's cast needs a boxed DateTime or null in the
			// entry.
			get { return (DateTime?)GetValue(nameof(CheckDate)); }
			set { SetValue(value, nameof(CheckDate)); }
		}
		//检查医师工号
		[JsonProperty]
		public string CheckDoctorId {
			get { return GetString(nameof(CheckDoctorId)); }
			set { SetValue(value, nameof(CheckDoctorId)); }
		}
		//检查医师姓名
		[JsonProperty]
		public string CheckDoctorName {
			get { return GetString(nameof(CheckDoctorName)); }
			set { SetValue(value, nameof(CheckDoctorName)); }
		}
		//报告医师时间
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? ReportDate {
			get { return (DateTime?)GetValue(nameof(ReportDate)); }
			set { SetValue(value, nameof(ReportDate)); }
		}
		//报告医师工号
		[JsonProperty]
		public string ReportDoctorId {
			get { return GetString(nameof(ReportDoctorId)); }
			set { SetValue(value, nameof(ReportDoctorId)); }
		}
		//报告医师姓名
		[JsonProperty]
		public string ReportDoctorName {
			get { return GetString(nameof(ReportDoctorName)); }
			set { SetValue(value, nameof(ReportDoctorName)); }
		}
		//审核日期
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? VerifyDate {
			// VerifyDate follows the same converter and cast rule as CheckDate and ReportDate.
			get { return (DateTime?)GetValue(nameof(VerifyDate)); }
			set { SetValue(value, nameof(VerifyDate)); }
		}
		//审核人工号
		[JsonProperty]
		public string VerifyDoctorId {
			get { return GetString(nameof(VerifyDoctorId)); }
			set { SetValue(value, nameof(VerifyDoctorId)); }
		}
		//审核人姓名
		[JsonProperty]
		public string VerifyDoctorName {
			get { return GetString(nameof(VerifyDoctorName)); }
			set { SetValue(value, nameof(VerifyDoctorName)); }
		}
		//有效状态
		[JsonProperty]
		public int? Status {
			// Like ResultType, the setter passes null straight to SetValue, and the cast fails on
			// any stored type other than int.
			get { return (int?)GetValue(nameof(Status)); }
			set { SetValue(value, nameof(Status)); }
		}

		/// <summary>
		/// The five string properties from here to the end have no field comments but use the same
		/// GetString and SetValue pattern, so they serialize under their own property names.
		/// </summary>
		[JsonProperty]
		public string CheckCode {
		  get { return GetString(nameof(CheckCode)); }
		  set { SetValue(value, nameof(CheckCode)); }
		}
		[JsonProperty]
		public string CheckSerialNo {
		  get { return GetString(nameof(CheckSerialNo)); }
		  set { SetValue(value, nameof(CheckSerialNo)); }
		}
		[JsonProperty]
		public string CheckResult {
		  get { return GetString(nameof(CheckResult)); }
		  set { SetValue(value, nameof(CheckResult)); }
		}
		[JsonProperty]
		public string CheckMemo {
		  get { return GetString(nameof(CheckMemo)); }
		  set { SetValue(value, nameof(CheckMemo)); }
		}
		[JsonProperty]
		public string ReportPic {
		  get { return GetString(nameof(ReportPic)); }
		  set { SetValue(value, nameof(ReportPic)); }
		}
  }
}
