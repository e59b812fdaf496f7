/*
 * Holds one fee line of an inpatient order template as a Common.Model.DictionaryModel. It keeps no
 * fields of its own: each property reads a slot in the base class through GetString, GetLong,
 * GetInt, GetDecimal or GetValue, and writes that slot through SetValue. The slot key is a string
 * equal to the property name. Every property carries JsonProperty, so Newtonsoft.Json serializes
 * it under that name.
 */
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /**
    * 住院医嘱模板费用明细
    */
	public class ZyDictYzModelDetailCost: Common.Model.DictionaryModel
	{
		/// <summary>
		/// The key literal must be the same in the getter and the setter; if they differ, writes
		/// land in one slot while reads come from another, with no compiler error.
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

		[JsonProperty]
		public long ModelId { get => GetLong("ModelId"); set => SetValue(value, "ModelId"); }

		/// <summary>
		/// 所属模板明细ID（ZyDictYzModelDetail.Id）
		/// </summary>
		[JsonProperty]
		public long DetailId { get => GetLong("DetailId"); set => SetValue(value, "DetailId"); }

		[JsonProperty]
		public long YzNo { get => GetLong("YzNo"); set => SetValue(value, "YzNo"); }

		[JsonProperty]
		public long YzFareId { get => GetLong("YzFareId"); set => SetValue(value, "YzFareId"); }
		
		[JsonProperty]
		public int FareType { get => GetInt("FareType"); set => SetValue(value, "FareType"); }

		[JsonProperty]
		public string ItemCode { get => GetString("ItemCode"); set => SetValue(value, "ItemCode"); }

		/// <summary>
		/// Nullable properties read the raw slot with GetValue and cast it. An unboxing cast to
		/// int? succeeds only for a boxed int or null. A value stored under this key as another
		/// numeric type, such as a boxed long, throws InvalidCastException.
		/// </summary>
		[JsonProperty]
		public int? Flag { get => (int?)GetValue("Flag"); set => SetValue(value, "Flag"); }

		[JsonProperty]
		public string ItemName { get => GetString("ItemName"); set => SetValue(value, "ItemName"); }

		[JsonProperty]
		public long CostCategoryId { get => GetLong("CostCategoryId"); set => SetValue(value, "CostCategoryId"); }

		[JsonProperty]
		public decimal Quantity { get => GetDecimal("Quantity"); set => SetValue(value, "Quantity"); }

		[JsonProperty]
		public decimal Price { get => GetDecimal("Price"); set => SetValue(value, "Price"); }

		[JsonProperty]
		public string Spec { get => GetString("Spec"); set => SetValue(value, "Spec"); }

		[JsonProperty]
		public string Jx { get => GetString("Jx"); set => SetValue(value, "Jx"); }

		/// <summary>
		/// The same unboxing rule holds here: only a boxed long or null can be read back as long?.
		/// </summary>
		[JsonProperty]
		public long? UnitId { get => (long?)GetValue("UnitId"); set => SetValue(value, "UnitId"); }

		/// <summary>
		/// Only a boxed decimal or null casts to decimal?; a double stored in this slot would fail
		/// on read.
		/// </summary>
		[JsonProperty]
		public decimal? DictMeterFactor { get => (decimal?)GetValue("DictMeterFactor"); set => SetValue(value, "DictMeterFactor"); }

		[JsonProperty]
		public decimal? RetailPrice { get => (decimal?)GetValue("RetailPrice"); set => SetValue(value, "RetailPrice"); }

		[JsonProperty]
		public string DbId { get => GetString("DbId"); set => SetValue(value, "DbId"); }

		[JsonProperty]
		public string DbNames { get => GetString("DbNames"); set => SetValue(value, "DbNames"); }

		[JsonProperty]
		public long ReceiveDeptId { get => GetLong("ReceiveDeptId"); set => SetValue(value, "ReceiveDeptId"); }

		[JsonProperty]
		public decimal? SingleNum { get => (decimal?)GetValue("SingleNum"); set => SetValue(value, "SingleNum"); }

		[JsonProperty]
		public string SpecialUsage { get => GetString("SpecialUsage"); set => SetValue(value, "SpecialUsage"); }
	}
}
