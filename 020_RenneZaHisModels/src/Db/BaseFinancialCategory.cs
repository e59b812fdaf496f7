/*
 * Exposes five fields of a DictionaryModel record as typed properties serialized with
 * Newtonsoft.Json. Each getter and setter goes through the base class's key-value store, using a
 * literal key equal to the property name.
 */
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class BaseFinancialCategory : DictionaryModel
	{
		[Newtonsoft.Json.JsonProperty]
		public string Code
		{
			get
			{
				return base.GetString("Code");
			}
			set
			{
				base.SetValue(value, "Code");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Name
		{
			get
			{
				return base.GetString("Name");
			}
			set
			{
				base.SetValue(value, "Name");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string HospitalCode
		{
			get
			{
				return base.GetString("HospitalCode");
			}
			set
			{
				base.SetValue(value, "HospitalCode");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public int? Flag
		{
			get
			{
				// This is an unboxing cast, so the stored object must be a boxed int or null; any
				// other type throws InvalidCastException.
				return (int?)base.GetValue("Flag");
			}
			set
			{
				base.SetValue(value, "Flag");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string PtCode
		{
			get
			{
				return base.GetString("PtCode");
			}
			set
			{
				base.SetValue(value, "PtCode");
			}
		}

		public BaseFinancialCategory()
		{
		}
	}
}
