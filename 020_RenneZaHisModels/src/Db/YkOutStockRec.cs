/*
 * Exposes the fields of a stock-out record as typed, nullable accessors over DictionaryModel's
 * key-value storage, each bound to one camelCase key with no backing field. Getters of numeric and
 * date properties unbox the stored object, so values placed under those keys by other code must
 * already have the exact property type.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;


namespace RenneZa.His.Models.Db
{
	public class YkOutStockRec :DictionaryModel
	{
		[JsonProperty]
		public string Id
		{
			get { return GetString("id"); }
			set { SetValue(value, "id"); }
		}

		/// <summary>
		/// Json.NET converts this value with JavaDateTimeConvert rather than its default date
		/// format.
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime? OperateDate
		{
			get { return (DateTime?)GetValue("operateDate"); }
			set { SetValue(value, "operateDate"); }
		}

		[JsonProperty]
		public string StoreOutWay
		{
			get { return GetString("storeOutWay"); }
			set { SetValue(value, "storeOutWay"); }
		}

		[JsonProperty]
		public string Remark
		{
			get { return GetString("remark"); }
			set { SetValue(value, "remark"); }
		}

		[JsonProperty]
		public string Status
		{
			get { return GetString("status"); }
			set { SetValue(value, "status"); }
		}

		[JsonProperty]
		public string AuthorId
		{
			get { return GetString("authorId"); }
			set { SetValue(value, "authorId"); }
		}

		[JsonProperty]
		public string AuditorId
		{
			get { return GetString("auditorId"); }
			set { SetValue(value, "auditorId"); }
		}

		[JsonProperty]
		public string StorePlaceId
		{
			get { return GetString("storePlaceId"); }
			set { SetValue(value, "storePlaceId"); }
		}

		[JsonProperty]
		public string Manufacturer
		{
			get { return GetString("manufacturer"); }
			set { SetValue(value, "manufacturer"); }
		}

		[JsonProperty]
		public decimal? CostTotal
		{
			// Requires a boxed decimal or null under "costTotal"; any other numeric type fails the
			// cast.
			get { return (decimal?)GetValue("costTotal"); }
			set { SetValue(value, "costTotal"); }
		}

		[JsonProperty]
		public decimal? RetailTotal
		{
			get { return (decimal?)GetValue("retailTotal"); }
			set { SetValue(value, "retailTotal"); }
		}

		[JsonProperty]
		public long? StoreOutTotal
		{
			// A stored value must be a boxed long, not int, or the unboxing cast throws.
			get { return (long?)GetValue("storeOutTotal"); }
			set { SetValue(value, "storeOutTotal"); }
		}

		[JsonProperty]
		public string HospitalCode
		{
			get { return GetString("hospitalCode"); }
			set { SetValue(value, "hospitalCode"); }
		}

		[JsonProperty]
		public long? StoreOutDeptId
		{
			get { return (long?)GetValue("storeOutDeptId"); }
			set { SetValue(value, "storeOutDeptId"); }
		}

		/// <summary>
		/// Adds nothing beyond the base constructor, so a new instance starts with whatever storage
		/// the base sets up.
		/// </summary>
		public YkOutStockRec()
		{
		}
	}
}
