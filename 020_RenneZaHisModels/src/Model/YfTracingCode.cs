using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// 药品追溯码
    /// </summary>
    public class YfTracingCode : YfZyTracingCode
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
            // Getter and setter share one key string that matches the property name; change both
            // together, or values written under the old key are no longer read.
            get { return GetBool("IsTracingFocus"); }
            set { SetValue(value, "IsTracingFocus"); }
        }

        /// <summary>
        /// 是否已经使用：提供给网关存储使用(null or 0 or false 是未使用；)
        /// </summary>
        public bool IsUsed
        {
            // Unlike IsProcessed, which lives in a plain auto-property, this flag goes through
            // SetValue under its key.
            get { return GetBool("IsUsed"); }
            set { SetValue(value, "IsUsed"); }
        }

        /// <summary>
        /// 变动类型
        /// </summary>
        [JsonProperty]
        public int Update
        {
            get { return GetInt("Update"); }
            set { SetValue(value, "Update"); }
        }

        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }

        public string ItemName
        {
            get { return GetString("ItemName"); }
            set { SetValue(value, "ItemName"); }
        }

        public int IdChg
        {
            get { return GetInt("IdChg"); }
            set { SetValue(value, "IdChg"); }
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
        /// 构造函数
        /// </summary>
        public YfTracingCode()
        {
        }
    }
}
