/*
 * Exposes six text fields of a DictionaryModel record as string properties serialized with
 * Newtonsoft.Json. Each getter and setter passes the base class's store a literal key equal to the
 * property name.
 */
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	public class BaseLisGroup : DictionaryModel
	{
		[Newtonsoft.Json.JsonProperty]
		public string TypeName
		{
			get
			{
				return base.GetString("TypeName");
			}
			set
			{
				base.SetValue(value, "TypeName");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string EquipName
		{
			get
			{
				return base.GetString("EquipName");
			}
			set
			{
				base.SetValue(value, "EquipName");
			}
		}

		/// <summary>
		/// The key here is "CombinateId", while the next property uses "CombineName". Keys are
		/// matched literally, so each spelling must be kept exactly as it is.
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public string CombinateId
		{
			get
			{
				return base.GetString("CombinateId");
			}
			set
			{
				base.SetValue(value, "CombinateId");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string CombineName
		{
			get
			{
				return base.GetString("CombineName");
			}
			set
			{
				base.SetValue(value, "CombineName");
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public string ExtcomCode
		{
			get
			{
				return base.GetString("ExtcomCode");
			}
			set
			{
				base.SetValue(value, "ExtcomCode");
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

		public BaseLisGroup()
		{
		}
	}
}
