/*
 * Holds one drug tracing code record. Every property except IsProcessed reads through helpers
 * inherited from DictionaryModel and writes through SetValue under an explicit key string. Unlike
 * YfTracingCode, it offers no dynamic snapshot method, and only some of its properties carry
 * [JsonProperty].
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// 药品追溯码
    /// </summary>
    public class YkTracingCode : DictionaryModel
    {
        /// <summary>
        /// 是否标记处理
        /// </summary>
        public bool IsProcessed { get; set; } = false;

        /// <summary>
        /// 是否关注此追溯码
        /// </summary>
        public bool IsTracingFocus
        {
            get { return GetBool("IsTracingFocus"); }
            set { SetValue(value, "IsTracingFocus"); }
        }

        /// <summary>
        /// 主键ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // The getter and setter each spell the key separately. Changing one string without the
            // other would split the property across two different entries.
            get { return GetLong("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>
        /// 医院统一代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        [JsonProperty]
        public string InStockId
        {
            get { return GetString("InStockId"); }
            set { SetValue(value, "InStockId"); }
        }

        [JsonProperty]
        public string ItemCode
        {
            get { return GetString("ItemCode"); }
            set { SetValue(value, "ItemCode"); }
        }

        /// <summary>
        /// ItemName, ProduceBatchNo, ProductName, Spec and MaterialMode lack [JsonProperty], unlike
        /// the keyed members around them.
        /// </summary>
        public string ItemName
        {
            get { return GetString("ItemName"); }
            set { SetValue(value, "ItemName");}
        }

        /// <summary>
        /// 生产批次
        /// </summary>
        public string ProduceBatchNo
        {
            get { return GetString("ProduceBatchNo"); }
            set { SetValue(value, "ProduceBatchNo"); }
        }

        /// <summary>
        /// 药品名称
        /// </summary>
        public string ProductName
        {
            get { return GetString("ProductName"); }
            set { SetValue(value, "ProductName");}
        }

        /// <summary>
        /// 药品规格
        /// </summary>
        public string Spec
        {
            get { return GetString("Spec"); }
            set { SetValue(value, "Spec");}
        }

        /// <summary>
        /// 物资模式
        /// </summary>
        public string MaterialMode
        {
            get { return GetString("MaterialMode"); }
            set { SetValue(value, "MaterialMode");}
        }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]
        public decimal Quantity
        {
            // Quantity is decimal, so it can hold fractional amounts such as 0.5 without binary
            // rounding, in contrast to the string Qty on YfTracingCode.
            get { return GetDecimal("Quantity"); }
            set { SetValue(value, "Quantity"); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]
        public string Unit
        {
            // Nothing here links Unit to UnitName or TracingType to TracingTypeName. The caller
            // sets each member of a pair separately, and setting one leaves the other as it was.
            get { return GetString("Unit"); }
            set { SetValue(value, "Unit"); }
        }

        /// <summary>
        /// 单位 中文
        /// </summary>
        [JsonProperty]
        public string UnitName
        {
            get { return GetString("UnitName"); }
            set { SetValue(value, "UnitName"); }
        }

        /// <summary>
        /// 追溯码
        /// </summary>
        [JsonProperty]
        public string TracingCode
        {
            get { return GetString("TracingCode"); }
            set { SetValue(value, "TracingCode"); }
        }

        /// <summary>
        /// 追溯码 类型
        /// </summary>
        [JsonProperty]
        public int TracingType
        {
            get { return GetInt("TracingType"); }
            set { SetValue(value, "TracingType"); }
        }

        /// <summary>
        /// 追溯码 类型 中文
        /// </summary>
        [JsonProperty]
        public string TracingTypeName
        {
            get { return GetString("TracingTypeName"); }
            set { SetValue(value, "TracingTypeName"); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public YkTracingCode()
        {
        }
    }
}
