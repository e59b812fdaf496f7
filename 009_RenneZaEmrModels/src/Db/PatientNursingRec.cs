/*
 * Holds one nursing record in the dictionary that it inherits from DictionaryModel. Each property
 * is a thin view over one snake_case key: it reads through the base class's typed getters and
 * writes through SetValue, with the value first and the key second. The state lives in that
 * dictionary and not in fields, so renaming a property leaves its key string unchanged. Each
 * property is marked JsonProperty, and the date properties pass through a custom converter.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.Emr.Models.Db
{
	/// <summary>
	/// 护理记录
	/// </summary>
	public class PatientNursingRec : DictionaryModel
	{

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty]
		public long Id
		{
			// Reads key "id" through GetLong, so callers get a long rather than the stored object.
			get { return base.GetLong("id"); }
			set { base.SetValue(value, "id"); }
		}

		/// <summary>
		/// 医院编码
		/// </summary>
		[JsonProperty]
		public string HospCode
		{
			get { return base.GetString("hosp_code"); }
			set { base.SetValue(value, "hosp_code"); }
		}

		/// <summary>
		/// 患者id
		/// </summary>
		[JsonProperty]
		public long PatientId
		{
			get { return base.GetLong("patient_id"); }
			set { base.SetValue(value, "patient_id"); }
		}

		/// <summary>
		/// 记录日期
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime RecDate
		{
			// RecDate is non-nullable and read through GetDateTime, unlike SignDate below, which
			// is cast from the raw entry and can be null.
			get { return base.GetDateTime("rec_date"); }
			set { base.SetValue(value, "rec_date"); }
		}

		/// <summary>
		/// 内容数据
		/// </summary>
		[JsonProperty]
		public String RecData
		{
			// Stored under its own key, apart from Content; nothing here keeps the two values in
			// step.
			get { return base.GetString("rec_data"); }
			set { base.SetValue(value, "rec_data"); }
		}

		/// <summary>
		/// 内容显示
		/// </summary>
		[JsonProperty]
		public String Content
		{
			get { return base.GetString("content"); }
			set { base.SetValue(value, "content"); }
		}

		/// <summary>
		/// 备注
		/// </summary>
		[JsonProperty]
		public String Remark
		{
			get { return base.GetString("remark"); }
			set { base.SetValue(value, "remark"); }
		}

		/// <summary>
		/// 操作时间
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime OpDate
		{
			get { return base.GetDateTime("op_date"); }
			set { base.SetValue(value, "op_date"); }
		}

		/// <summary>
		/// 操作人ID
		/// </summary>
		[JsonProperty]
		public long UserId
		{
			get { return base.GetLong("user_id"); }
			set { base.SetValue(value, "user_id"); }
		}

		/// <summary>
		/// 操作人名称
		/// </summary>
		[JsonProperty]
		public string UserName
		{
			get { return base.GetString("user_name"); }
			set { base.SetValue(value, "user_name"); }
		}

		/// <summary>
		/// 签名时间
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? SignDate
		{
			// The raw stored object is cast directly, so a null entry gives null, and a boxed
			// value of any type other than DateTime makes the cast throw.
			get { return (DateTime?)base.GetValue("sign_date"); }
			set { base.SetValue(value, "sign_date"); }
		}

		/// <summary>
		/// 签名人ID
		/// </summary>
		[JsonProperty]
		public long? SignUserId
		{
			// Same direct cast as SignDate: the entry must be null or a boxed long, and a boxed
			// int under this key would throw on read.
			get { return (long?)base.GetValue("sign_user_id"); }
			set { base.SetValue(value, "sign_user_id"); }
		}

		/// <summary>
		/// 签名人名称
		/// </summary>
		[JsonProperty]
		public string SignUserName
		{
			get { return base.GetString("sign_user_name"); }
			set { base.SetValue(value, "sign_user_name"); }
		}

		/// <summary>
		/// 编码
		/// </summary>
		[JsonProperty]
		public string Code
		{
			get { return base.GetString("code"); }
			set { base.SetValue(value, "code"); }
		}

		/// <summary>
		/// Adds no values of its own; every property reflects whatever the base dictionary holds.
		/// </summary>
		public PatientNursingRec()
		{
		}
	}
}
