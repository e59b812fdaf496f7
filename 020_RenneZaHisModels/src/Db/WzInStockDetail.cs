/*
 * Holds one inbound stock line for a drug as a keyed value model: every property stores its value
 * in the DictionaryModel base under a key equal to its own name and is serialized by
 * Newtonsoft.Json through JsonProperty. InStockId is a string that ties the line to its receipt,
 * while Id is a separate long. Amounts, prices and rates are kept independently, and none is
 * computed from another here. Optional values use nullable types read through GetValue<T?>, and
 * the three date properties pass through JavaDateTimeConvert in JSON.
 */
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    public class WzInStockDetail : DictionaryModel
    {
        /// <summary>
        /// 入库单ID#sActive
		/// </summary>
        [JsonProperty]
        public string InStockId
        {
            get { return GetString("InStockId"); }
            // The getter and setter must name the same key, or a value set here is lost to
            // readers; the same holds for each property in this class.
            set { SetValue(value, "InStockId"); }
        }

		/// <summary>
        /// 药品ID#sActive
		/// </summary>
        [JsonProperty]
        public string ItemCode
        {
            get { return GetString("ItemCode"); }
            set { SetValue(value, "ItemCode"); }
        }

		/// <summary>
        /// 数量#sActive#numeric
		/// </summary>
        [JsonProperty]
        public int Quantity
        {
            get { return GetInt("Quantity"); }
            // Quantity, UnitPrice and Money are stored separately; a line with Quantity 10 and
            // UnitPrice 2.5 keeps whatever Money was set rather than 25.
            set { SetValue(value, "Quantity"); }
        }

		/// <summary>
        /// 金额#numeric
		/// </summary>
        [JsonProperty]
        public decimal Money
        {
            get { return GetDecimal("Money"); }
            set { SetValue(value, "Money"); }
        }

		/// <summary>
        /// 生产批号#sActive
		/// </summary>
        [JsonProperty]
        public string ProduceBatchNo
        {
            get { return GetString("ProduceBatchNo"); }
            set { SetValue(value, "ProduceBatchNo"); }
        }

		/// <summary>
        /// 失效期#date
		/// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate
        {
            get { return GetValue<DateTime?>("ExpiryDate"); }
            // ExpiryDate is nullable and read through GetValue<DateTime?>, so the line can have no
            // expiry; its JSON form uses JavaDateTimeConvert.
            set { SetValue(value, "ExpiryDate"); }
        }

		/// <summary>
        /// 备注#sActive
		/// </summary>
        [JsonProperty]
        public string ItemRemark
        {
            get { return GetString("ItemRemark"); }
            set { SetValue(value, "ItemRemark"); }
        }

		/// <summary>
        /// 单价#numeric
		/// </summary>
        [JsonProperty]
        public decimal UnitPrice
        {
            get { return GetDecimal("UnitPrice"); }
            set { SetValue(value, "UnitPrice"); }
        }

		/// <summary>
        /// 行号#sActive#numeric
		/// </summary>
        [JsonProperty]
        public int? RowNo
        {
            get { return GetValue<int?>("RowNo"); }
            // RowNo is a nullable int, so a line can have no row number, and nothing here keeps
            // row numbers unique within one InStockId.
            set { SetValue(value, "RowNo"); }
        }

		/// <summary>
        /// 零售价#numeric
		/// </summary>
        [JsonProperty]
        public decimal? RetailPrice
        {
            get { return GetValue<decimal?>("RetailPrice"); }
            // RetailPrice and RetailMoney are decimal? while UnitPrice and Money are plain
            // decimal, so only the retail pair can be null.
            set { SetValue(value, "RetailPrice"); }
        }

		/// <summary>
        /// 单位#sActive
		/// </summary>
        [JsonProperty]
        public string ProduceUnit
        {
            get { return GetString("ProduceUnit"); }
            set { SetValue(value, "ProduceUnit"); }
        }

		/// <summary>
        /// 剂量单位#sActive
		/// </summary>
        [JsonProperty]
        public string DrugUnit
        {
            get { return GetString("DrugUnit"); }
            set { SetValue(value, "DrugUnit"); }
        }

		/// <summary>
        /// 零售金额#numeric
		/// </summary>
        [JsonProperty]
        public decimal? RetailMoney
        {
            get { return GetValue<decimal?>("RetailMoney"); }
            set { SetValue(value, "RetailMoney"); }
        }

		/// <summary>
        /// 转换系数#sActive
		/// </summary>
        [JsonProperty]
        public string UnitCode
        {
            get { return GetString("UnitCode"); }
            // UnitCode holds its value as a string, so a caller that needs a number must parse it
            // itself.
            set { SetValue(value, "UnitCode"); }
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
        /// 批准文号#sActive
		/// </summary>
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return GetString("ApprovalNumber"); }
            set { SetValue(value, "ApprovalNumber"); }
        }

		/// <summary>
        /// 条码#sActive
		/// </summary>
        [JsonProperty]
        public string BarCodeNo
        {
            get { return GetString("BarCodeNo"); }
            set { SetValue(value, "BarCodeNo"); }
        }

		/// <summary>
        /// 生产日期#sActive#date
		/// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ProduceDate
        {
            get { return GetValue<DateTime?>("ProduceDate"); }
            set { SetValue(value, "ProduceDate"); }
        }

		/// <summary>
        /// 产地#sActive
		/// </summary>
        [JsonProperty]
        public string OriginPlace
        {
            get { return GetString("OriginPlace"); }
            set { SetValue(value, "OriginPlace"); }
        }

		/// <summary>
        /// 加价率#numeric
		/// </summary>
        [JsonProperty]
        public int? MarkupRate
        {
            get { return GetValue<int?>("MarkupRate"); }
            // MarkupRate is an int?, so it holds only whole numbers or null and cannot store a
            // fractional rate.
            set { SetValue(value, "MarkupRate"); }
        }

		/// <summary>
        /// 容量#sActive
		/// </summary>
        [JsonProperty]
        public string ContainerNumber
        {
            get { return GetString("ContainerNumber"); }
            set { SetValue(value, "ContainerNumber"); }
        }

		/// <summary>
        /// 修改时间#sActive#date
		/// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get { return GetDateTime("RecDate"); }
            // Unlike ProduceDate and ExpiryDate, RecDate is a non-nullable DateTime read through
            // GetDateTime, and it also uses JavaDateTimeConvert.
            set { SetValue(value, "RecDate"); }
        }

		/// <summary>
        /// ID#sActive#numeric
		/// </summary>
        [JsonProperty]
        public long Id
        {
            get { return GetLong("Id"); }
            // Id is a long read through GetLong, unlike InStockId, which is a string key to the
            // parent receipt.
            set { SetValue(value, "Id"); }
        }

    }
}
