/*
 * Exposes a record's fields as properties serialized with Newtonsoft.Json and backed by the
 * AttributeBaseModel key-value store. Each getter and setter reads or writes one entry, and most
 * use a literal key equal to the property name. Id is the only integer property. ParentId, Rank
 * and Layer carry IntTypeValue but are still read and written as strings.
 */
using RenneZa.Common;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
	public class BaseHospitalType : AttributeBaseModel
	{
		[Newtonsoft.Json.JsonProperty]
		public int Id
		{
			get
			{
				// GetInt returns a non-nullable int, so a missing entry cannot surface as null
				// through this property.
				return base.GetInt("Id");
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
		public string Value
		{
			get
			{
				return base.GetString("Value");
			}
			set
			{
				base.SetValue(value, "Value");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		[IntTypeValue]
		public string ParentId
		{
			get
			{
				return base.GetString("ParentId");
			}
			set
			{
				base.SetValue(value, "ParentId");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Descr
		{
			get
			{
				return base.GetString("Descr");
			}
			set
			{
				base.SetValue(value, "Descr");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		[IntTypeValue]
		public string Rank
		{
			get
			{
				return base.GetString("Rank");
			}
			set
			{
				base.SetValue(value, "Rank");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		[IntTypeValue]
		public string Layer
		{
			get
			{
				return base.GetString("Layer");
			}
			set
			{
				base.SetValue(value, "Layer");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string SupValue
		{
			get
			{
				return base.GetString("SupValue");
			}
			set
			{
				base.SetValue(value, "SupValue");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string PyCode
		{
			get
			{
				return base.GetString("PyCode");
			}
			set
			{
				base.SetValue(value, "PyCode");
			}
		}

		public BaseHospitalType()
		{
		}

	    /// <summary>
	    /// These two properties pass no key and rely on the base class's parameterless GetString
	    /// and SetValue overloads, so the store key is not written here.
	    /// </summary>
	    [JsonProperty]
	    public string HospitalTypeCode { get => GetString(); set => SetValue(value); }

	    [JsonProperty]
	    public string HospitalTypeName { get => GetString(); set => SetValue(value); }
	}
}
