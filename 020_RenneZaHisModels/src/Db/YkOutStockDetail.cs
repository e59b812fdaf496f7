/*
 * Exposes typed, nullable properties over the key-value storage inherited from DictionaryModel,
 * each property reading and writing one fixed camelCase key through the base class's GetString,
 * GetValue and SetValue. No property keeps a backing field, so the base storage is the only state,
 * and a property and a direct key access see the same value. Every property carries JsonProperty
 * so Json.NET includes it, and the two date properties are handled by JavaDateTimeConvert.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;


namespace RenneZa.His.Models.Db
{
	public class YkOutStockDetail :DictionaryModel
	{
		[JsonProperty]
		public string OutStockId
		{
			get { return GetString("outStockId"); }
			set { SetValue(value, "outStockId"); }
		}

		[JsonProperty]
		public string ItemCode
		{
			get { return GetString("itemCode"); }
			set { SetValue(value, "itemCode"); }
		}

		[JsonProperty]
		public long? Quantity
		{
			// The cast unboxes, so a non-null value stored under "quantity" must be a boxed long;
			// a boxed int would throw InvalidCastException rather than convert.
			get { return (long?)GetValue("quantity"); }
			set { SetValue(value, "quantity"); }
		}

		[JsonProperty]
		public decimal? Money
		{
			// Likewise the value under "money" must be a boxed decimal or null; a stored double
			// fails this cast.
			get { return (decimal?)GetValue("money"); }
			set { SetValue(value, "money"); }
		}

		[JsonProperty]
		public string ProduceBatchNo
		{
			get { return GetString("produceBatchNo"); }
			set { SetValue(value, "produceBatchNo"); }
		}

		[JsonProperty]
		public string ItemRemark
		{
			get { return GetString("itemRemark"); }
			set { SetValue(value, "itemRemark"); }
		}

		[JsonProperty]
		public decimal? UnitPrice
		{
			get { return (decimal?)GetValue("unitPrice"); }
			set { SetValue(value, "unitPrice"); }
		}

		[JsonProperty]
		public long? RowNo
		{
			get { return (long?)GetValue("rowNo"); }
			set { SetValue(value, "rowNo"); }
		}

		[JsonProperty]
		public decimal? CostPrice
		{
			get { return (decimal?)GetValue("costPrice"); }
			set { SetValue(value, "costPrice"); }
		}

		[JsonProperty]
		public decimal? RetailPrice
		{
			get { return (decimal?)GetValue("retailPrice"); }
			set { SetValue(value, "retailPrice"); }
		}

		[JsonProperty]
		public long? DrugStockId
		{
			get { return (long?)GetValue("drugStockId"); }
			set { SetValue(value, "drugStockId"); }
		}

		[JsonProperty]
		public string DrugUnit
		{
			get { return GetString("drugUnit"); }
			set { SetValue(value, "drugUnit"); }
		}

		[JsonProperty]
		public long? StockAllowance
		{
			get { return (long?)GetValue("stockAllowance"); }
			set { SetValue(value, "stockAllowance"); }
		}

		[JsonProperty]
		public string ProduceUnit
		{
			get { return GetString("produceUnit"); }
			set { SetValue(value, "produceUnit"); }
		}

		[JsonProperty]
		public string UnitCode
		{
			get { return GetString("unitCode"); }
			set { SetValue(value, "unitCode"); }
		}

		/// <summary>
		/// Json.NET serializes and deserializes this date with JavaDateTimeConvert instead of its
		/// default date handling, while the getter still needs a boxed DateTime or null under
		/// "expiryDate".
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime? ExpiryDate
		{
			get { return (DateTime?)GetValue("expiryDate"); }
			set { SetValue(value, "expiryDate"); }
		}

		[JsonProperty]
		public string HospitalCode
		{
			get { return GetString("hospitalCode"); }
			set { SetValue(value, "hospitalCode"); }
		}

		[JsonProperty]
		public decimal? RetailMoney
		{
			get { return (decimal?)GetValue("retailMoney"); }
			set { SetValue(value, "retailMoney"); }
		}

		[JsonProperty]
		public string OriginPlace
		{
			get { return GetString("originPlace"); }
			set { SetValue(value, "originPlace"); }
		}

		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime? ProduceDate
		{
			get { return (DateTime?)GetValue("produceDate"); }
			set { SetValue(value, "produceDate"); }
		}

		[JsonProperty]
		public long? InStockFlowId
		{
			get { return (long?)GetValue("inStockFlowId"); }
			set { SetValue(value, "inStockFlowId"); }
		}

		/// <summary>
		/// Parameterless constructor that adds no state of its own, leaving any setup of the
		/// storage to the base constructor.
		/// </summary>
		public YkOutStockDetail()
		{
		}
	}
}
