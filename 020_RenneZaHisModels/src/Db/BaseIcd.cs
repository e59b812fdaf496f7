/*
 * Holds a dictionary record with several code and name pairs as properties serialized with
 * Newtonsoft.Json and backed by the DictionaryModel key-value store. Each property is keyed by a
 * literal equal to its name, and Icd10Code and Icd10Name form one of these pairs. Id is a long
 * read through GetLong. OrderId, Type and DiagType are nullable ints obtained by casting the raw
 * stored object.
 */
using RenneZa.Common;
using RenneZa.Common.Model;
using System;

namespace RenneZa.His.Models.Db
{
	public class BaseIcd : DictionaryModel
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
		public string YbCode
		{
			get
			{
				return base.GetString("YbCode");
			}
			set
			{
				base.SetValue(value, "YbCode");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string YbName
		{
			get
			{
				return base.GetString("YbName");
			}
			set
			{
				base.SetValue(value, "YbName");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string YbJianXie
		{
			get
			{
				return base.GetString("YbJianXie");
			}
			set
			{
				base.SetValue(value, "YbJianXie");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public int? OrderId
		{
			get
			{
				// The cast is an unboxing conversion. A stored boxed int or null works, but a
				// value stored as a long, a string or any other type throws InvalidCastException.
				return (int?)base.GetValue("OrderId");
			}
			set
			{
				base.SetValue(value, "OrderId");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public int? Type
		{
			get
			{
				// As with OrderId, only a boxed int or null survives this cast.
				return (int?)base.GetValue("Type");
			}
			set
			{
				base.SetValue(value, "Type");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string WbCode
		{
			get
			{
				return base.GetString("WbCode");
			}
			set
			{
				base.SetValue(value, "WbCode");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string YlType
		{
			get
			{
				return base.GetString("YlType");
			}
			set
			{
				base.SetValue(value, "YlType");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Icd10Code
		{
			get
			{
				return base.GetString("Icd10Code");
			}
			set
			{
				base.SetValue(value, "Icd10Code");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string Icd10Name
		{
			get
			{
				return base.GetString("Icd10Name");
			}
			set
			{
				base.SetValue(value, "Icd10Name");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public int? DiagType
		{
			get
			{
				// The same unboxing rule as OrderId applies here.
				return (int?)base.GetValue("DiagType");
			}
			set
			{
				base.SetValue(value, "DiagType");
			}
		}

		public BaseIcd()
		{
		}
	}
}
