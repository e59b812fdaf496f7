/*
 * Exposes HospitalCode, Id and Name as string properties serialized with Newtonsoft.Json and
 * backed by the DictionaryModel key-value store, keyed by literals equal to the property names.
 * Unlike several neighbouring records, this Id is a string.
 */
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class BaseLisEquipment : DictionaryModel
	{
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
		public string Id
		{
			get
			{
				return base.GetString("Id");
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

		public BaseLisEquipment()
		{
		}
	}
}
