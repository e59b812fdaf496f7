/*
 * Holds one drug stock detail row as a keyed value model: each property reads and writes its value
 * through the DictionaryModel base helpers, using a string key equal to the property name.
 * Newtonsoft.Json serializes every property marked JsonProperty, and RecDate goes through
 * JavaDateTimeConvert. The row points to a parent record through DrugStockId and carries business
 * type and code, quantities, prices, amounts, an operator, a time and a campus code. No property
 * computes or checks anything; each value is stored and returned as given.
 */
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    public class WzDrugStockDetailRec : DictionaryModel
    {
        /// <summary>
        /// ID#numeric
		/// </summary>
        [JsonProperty]
        public long Id
        {
            get { return GetLong("Id"); }
            // The key string must match the one in the getter, otherwise a value written here is
            // never read back; every property below keeps this same pairing.
            set { SetValue(value, "Id"); }
        }

		/// <summary>
        /// 库存流水ID#sActive#numeric
		/// </summary>
        [JsonProperty]
        public long DrugStockId
        {
            get { return GetLong("DrugStockId"); }
            set { SetValue(value, "DrugStockId"); }
        }

		/// <summary>
        /// 业务类型#sActive#numeric
		/// </summary>
        [JsonProperty]
        public int BusType
        {
            get { return GetInt("BusType"); }
            set { SetValue(value, "BusType"); }
        }

		/// <summary>
        /// 业务号
		/// </summary>
        [JsonProperty]
        public string BusCode
        {
            get { return GetString("BusCode"); }
            set { SetValue(value, "BusCode"); }
        }

		/// <summary>
        /// 项目注册码#sActive
		/// </summary>
        [JsonProperty]
        public string RegCode
        {
            get { return GetString("RegCode"); }
            set { SetValue(value, "RegCode"); }
        }

		/// <summary>
        /// 数量#sActive#numeric
		/// </summary>
        [JsonProperty]
        public int StockNum
        {
            // StockNum and UseNum are separate ints, and nothing here keeps UseNum at or below
            // StockNum.
            get { return GetInt("StockNum"); }
            set { SetValue(value, "StockNum"); }
        }

		/// <summary>
        /// 已经使用数量#sActive#numeric
		/// </summary>
        [JsonProperty]
        public int UseNum
        {
            get { return GetInt("UseNum"); }
            set { SetValue(value, "UseNum"); }
        }

		/// <summary>
        /// 单价#sActive#numeric
		/// </summary>
        [JsonProperty]
        public decimal Price
        {
            get { return GetDecimal("Price"); }
            set { SetValue(value, "Price"); }
        }

		/// <summary>
        /// 金额#sActive#numeric
		/// </summary>
        [JsonProperty]
        public decimal Money
        {
            // Money is stored as set and is not derived from Price and StockNum, so Price 3.5 with
            // StockNum 4 does not by itself make Money 14.
            get { return GetDecimal("Money"); }
            set { SetValue(value, "Money"); }
        }

		/// <summary>
        /// 发药人#sActive
		/// </summary>
        [JsonProperty]
        public string SendUseId
        {
            get { return GetString("SendUseId"); }
            set { SetValue(value, "SendUseId"); }
        }

		/// <summary>
        /// 操作时间#sActive#date
		/// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            // RecDate is a non-nullable DateTime read through GetDateTime, and its JSON form goes
            // through JavaDateTimeConvert instead of the serializer's default date handling.
            get { return GetDateTime("RecDate"); }
            set { SetValue(value, "RecDate"); }
        }

		/// <summary>
        /// 院区编码#sActive
		/// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

		/// <summary>
        /// 执行金额#sActive#numeric
		/// </summary>
        [JsonProperty]
        public decimal ExecPrice
        {
            get { return GetDecimal("ExecPrice"); }
            set { SetValue(value, "ExecPrice"); }
        }

		/// <summary>
        /// 药库、药房#numeric
		/// </summary>
        [JsonProperty]
        public int? InOrOut
        {
            // InOrOut is read with the generic GetValue<int?>, so it can carry null, which the int
            // properties read through GetInt cannot.
            get { return GetValue<int?>("InOrOut"); }
            set { SetValue(value, "InOrOut"); }
        }

    }
}
