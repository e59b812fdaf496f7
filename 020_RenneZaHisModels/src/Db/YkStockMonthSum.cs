/*
 * Holds one monthly stock summary row as typed properties over the DictionaryModel key-value
 * store. Each getter and setter uses the key named in its string literal, and every property is
 * marked for Newtonsoft.Json serialization. No values are derived or checked here.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// 药品月结汇总表
	/// </summary>
	public class YkStockMonthSum : DictionaryModel
	{
		[JsonProperty]
        public string HospitalCode
		{
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
		}
		[JsonProperty]
        public long DrugStockId
		{
            get { return GetLong("DrugStockId"); }
            set { SetValue(value, "DrugStockId"); }
		}
		/// <summary>
		/// SumMonth is a plain string, and no month format is checked here.
		/// </summary>
		[JsonProperty]
        public string SumMonth
		{
            get { return GetString("SumMonth"); }
            set { SetValue(value, "SumMonth"); }
		}
		/// <summary>
		/// The movement counts are int, so each holds at most int.MaxValue (2,147,483,647). No sum
		/// or balance rule ties them to TotalCount or LeftCount in this class.
		/// </summary>
		[JsonProperty]
        public int InCount
		{
            get { return GetInt("InCount"); }
            set { SetValue(value, "InCount"); }
		}
		[JsonProperty]
        public int OutCount
		{
            get { return GetInt("OutCount"); }
            set { SetValue(value, "OutCount"); }
		}
		[JsonProperty]
        public int TransferCount
		{
            get { return GetInt("TransferCount"); }
            set { SetValue(value, "TransferCount"); }
		}
		[JsonProperty]
        public int ToDeptCount
		{
            get { return GetInt("ToDeptCount"); }
            set { SetValue(value, "ToDeptCount"); }
		}
		[JsonProperty]
        public int BadCount
		{
            get { return GetInt("BadCount"); }
            set { SetValue(value, "BadCount"); }
		}
		[JsonProperty]
        public int UseCount
		{
            get { return GetInt("UseCount"); }
            set { SetValue(value, "UseCount"); }
		}
		[JsonProperty]
        public int TotalCount
		{
            get { return GetInt("TotalCount"); }
            set { SetValue(value, "TotalCount"); }
		}
		[JsonProperty]
        public int LeftCount
		{
            get { return GetInt("LeftCount"); }
            set { SetValue(value, "LeftCount"); }
		}
		/// <summary>
		/// Price and InPrice are separate decimal values, and no conversion or rounding between
		/// them is applied here.
		/// </summary>
		[JsonProperty]
        public decimal Price
		{
            get { return GetDecimal("Price"); }
            set { SetValue(value, "Price"); }
		}
		[JsonProperty]
        public decimal InPrice
		{
            get { return GetDecimal("InPrice"); }
            set { SetValue(value, "InPrice"); }
		}
	}
}
