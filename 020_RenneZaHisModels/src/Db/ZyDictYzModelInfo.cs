/*
 * Describes an inpatient order template as a DictionaryModel. Each property maps to a base-class
 * slot named after it, is read with a typed getter and written with SetValue, and is exposed to
 * Newtonsoft.Json through JsonProperty. RecDate and IsUse also name custom converters that decide
 * their JSON form.
 */
using System;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /**
    * 住院医嘱模板
    */
	public class ZyDictYzModelInfo: Common.Model.DictionaryModel
	{
		[JsonProperty]
		public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

		[JsonProperty]
		public long ModelId { get => GetLong("ModelId"); set => SetValue(value, "ModelId"); }

		[JsonProperty]
		public int Virtue { get => GetInt("Virtue"); set => SetValue(value, "Virtue"); }

		[JsonProperty]
		public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }

		[JsonProperty]
		public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }

		[JsonProperty]
		public string WbCode { get => GetString("WbCode"); set => SetValue(value, "WbCode"); }

		/// <summary>
		/// DeptId is the only nullable property here. Its cast from GetValue accepts only a boxed
		/// long or null, so the slot must hold that type.
		/// </summary>
		[JsonProperty]
		public long? DeptId { get => (long?)GetValue("DeptId"); set => SetValue(value, "DeptId"); }

		[JsonProperty]
		public string DiseaseName { get => GetString("DiseaseName"); set => SetValue(value, "DiseaseName"); }

		[JsonProperty]
		public string Memo { get => GetString("Memo"); set => SetValue(value, "Memo"); }

		[JsonProperty]
		public int UsePlace { get => GetInt("UsePlace"); set => SetValue(value, "UsePlace"); }

		[JsonProperty]
		public long OperatorId { get => GetLong("OperatorId"); set => SetValue(value, "OperatorId"); }

		[JsonProperty]
		public string OperatorName { get => GetString("OperatorName"); set => SetValue(value, "OperatorName"); }

		[JsonProperty]
		[JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
		public DateTime RecDate { get => GetDateTime("RecDate"); set => SetValue(value, "RecDate"); }

		[JsonProperty]
		[JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
		public Boolean IsUse { get => GetBool("IsUse"); set => SetValue(value, "IsUse"); }
	}
}
