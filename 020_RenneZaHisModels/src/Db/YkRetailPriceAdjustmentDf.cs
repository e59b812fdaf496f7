/*
 * Defines a price-adjustment line-item record that keeps no fields of its own: each property reads
 * and writes a value held by the base DictionaryModel under an uppercase string key. Getters use
 * GetString for text or an explicit cast of GetValue for numbers and dates, and setters pass the
 * value first and the key second to SetValue. A getter and its setter must use the same key, or a
 * written value will not read back. Every property carries JsonProperty, so Newtonsoft JSON
 * serialization includes all of them.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 更新零售价格调整记录明细
    /// </summary>
    public class YkRetailPriceAdjustmentDf : DictionaryModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        [JsonProperty]
        public string RetailPriceAdjustmentId
        {
            get
            {
                // Each read goes back to the base store through GetString, so a value set by
                // SetValue under the same key is what comes back here.
                return GetString("RETAIL_PRICE_ADJUSTMENT_ID");
            }
            set
            {
                SetValue(value, "RETAIL_PRICE_ADJUSTMENT_ID");
            }
        }

        /// <summary>
        /// 药品编码
        /// </summary>
        [JsonProperty]
        public string ItemCode
        {
            get
            {
                return GetString("ITEM_CODE");
            }
            set
            {
                SetValue(value, "ITEM_CODE");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]
        public long? Quantity
        {
            get
            {
                // The explicit cast to long? works only when the stored value is null or a long; a
                // value stored as another numeric type, such as int or decimal, makes this cast
                // throw instead of converting.
                return (long?)GetValue("QUANTITY");
            }
            set 
            {
                SetValue(value, "QUANTITY");
            }
        }

        /// <summary>
        /// 批号
        /// </summary>
        [JsonProperty]
        public string ProduceBatchNo
        {
            get
            {
                return GetString("PRODUCE_BATCH_NO");
            }
            set
            {
                SetValue(value, "PRODUCE_BATCH_NO");
            }
        }

        /// <summary>
        /// 明细备注
        /// </summary>
        [JsonProperty]
        public string ItemRemark
        {
            get
            {
                return GetString("ITEM_REMARK");
            }
            set
            {
                SetValue(value, "ITEM_REMARK");
            }
        }

        /// <summary>
        /// 原零售价
        /// </summary>
        [JsonProperty]
        public decimal? OriginPrice
        {
            get
            {
                // The same cast rule applies with decimal: ORIGIN_PRICE must be stored as a
                // decimal or null for this getter to succeed.
                return (decimal?)GetValue("ORIGIN_PRICE");
            }
            set
            {
                SetValue(value, "ORIGIN_PRICE");
            }
        }

        /// <summary>
        /// 现零售价
        /// </summary>
        [JsonProperty]
        public decimal? NowUnitPrice
        {
            get
            {
                // This follows the ORIGIN_PRICE rule, and the two prices sit under separate keys,
                // so changing one never changes the other.
                return (decimal?)GetValue("NOW_UNIT_PRICE");
            }
            set 
            {
                SetValue(value, "NOW_UNIT_PRICE");
            }
        }

        /// <summary>
        /// 行号
        /// </summary>
        [JsonProperty]
        public long? RowNo
        {
            get
            {
                return (long?)GetValue("ROW_NO");
            }
            set
            {
                SetValue(value, "ROW_NO");
            }
        }

        /// <summary>
        /// 药品库存记录ID
        /// </summary>
        [JsonProperty]
        public long? DrugStockId 
        {
            get
            {
                // Here the stock record id is nullable and read by casting GetValue, while
                // YkStockResetRec reads its DRUG_STOCK_ID through GetLong into a plain long.
                return (long?)GetValue("DRUG_STOCK_ID");
            }
            set
            {
                SetValue(value, "DRUG_STOCK_ID");
            }
        }

        /// <summary>
        /// 有效期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate 
        {
            get
            {
                // The JsonConverter attribute makes Newtonsoft read and write this property
                // through JavaDateTimeConvert instead of its default date handling; the store must
                // hold a DateTime or null for this cast to work.
                return (DateTime?)GetValue("EXPIRY_DATE");
            }
            set
            {
                SetValue(value, "EXPIRY_DATE");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]
        public System.String UnitCode 
        {
            get
            {
                // System.String is the same type as string, so this property behaves like the
                // other text properties.
                return GetString("UNIT_CODE");
            }
            set 
            {
                SetValue(value, "UNIT_CODE");
            }
        }

        /// <summary>
        /// 医院
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                // The HOSPITAL_CODE key is used in all three record classes in this namespace,
                // always read with GetString.
                return GetString("HOSPITAL_CODE");
            }
            set
            {
                SetValue(value, "HOSPITAL_CODE");
            }
        }

        /// <summary>
        /// 产地/供应商
        /// </summary>
        [JsonProperty]
        public string OriginPlace
        {
            get
            {
                return GetString("ORIGIN_PLACE");
            }
            set
            {
                SetValue(value, "ORIGIN_PLACE");
            }
        }
    }
}
