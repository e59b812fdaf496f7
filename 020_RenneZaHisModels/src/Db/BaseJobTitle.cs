/*
 * Exposes a record's Id, Name and HospitalCode as properties serialized with Newtonsoft.Json and
 * backed by the DictionaryModel key-value store. Each getter and setter uses a literal key equal
 * to the property name, and Id is read as a long.
 */
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class BaseJobTitle : DictionaryModel
	{
		[Newtonsoft.Json.JsonProperty]
		public long Id
		{
			get
			{
				return base.GetLong("Id");
			}
			set
			{
				base.SetValue(value, "Id");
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

		public BaseJobTitle()
		{
		}
	}
}
