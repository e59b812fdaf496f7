/*
 * Describes one nursing record configuration in the dictionary that it inherits from
 * DictionaryModel. Each property maps to one snake_case key, reading through the base class's
 * typed getters and writing through SetValue(value, key). RecTable and Conf are plain strings with
 * no checks here. IsEnable and OpDate carry custom JSON converters, so those converters decide
 * their serialized form.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
	/// <summary>
	/// 护理记录配置
	/// </summary>
	public class PatientNursingRecConf : DictionaryModel
	{

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty]
		public long Id
		{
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
		/// 表名
		/// </summary>
		[JsonProperty]
		public String RecTable
		{
			get { return base.GetString("rec_table"); }
			set { base.SetValue(value, "rec_table"); }
		}

		/// <summary>
		/// 启用
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
		public bool IsEnable
		{
			// Read through GetBool, so this property returns a plain bool, and JavaBoolConvert
			// handles its JSON form.
			get { return base.GetBool("is_enable"); }
			set { base.SetValue(value, "is_enable"); }
		}

		/// <summary>
		/// 配置
		/// </summary>
		[JsonProperty]
		public String Conf
		{
			get { return base.GetString("conf"); }
			set { base.SetValue(value, "conf"); }
		}

		/// <summary>
		/// 操作人ID
		/// </summary>
		[JsonProperty]
		public long? UserId
		{
			// Unlike UserId on PatientNursingRec, this UserId is nullable and cast straight from
			// the stored object, so the entry must be null or a boxed long.
			get { return (long?)base.GetValue("user_id"); }
			set { base.SetValue(value, "user_id"); }
		}

		/// <summary>
		/// 操作时间
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? OpDate
		{
			// OpDate is nullable here but not on PatientNursingRec, and the entry must be null or
			// a boxed DateTime for the cast to succeed.
			get { return (DateTime?)base.GetValue("op_date"); }
			set { base.SetValue(value, "op_date"); }
		}

		/// <summary>
		/// 名称
		/// </summary>
		[JsonProperty]
		public string Name
		{
			get { return base.GetString("name"); }
			set { base.SetValue(value, "name"); }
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
		/// 备注
		/// </summary>
		[JsonProperty]
		public string Remark
		{
			get { return base.GetString("remark"); }
			set { base.SetValue(value, "remark"); }
		}

		/// <summary>
		/// Sets nothing itself; every value comes from the base dictionary.
		/// </summary>
		public PatientNursingRecConf()
		{
		}
	}
}
