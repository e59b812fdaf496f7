/*
 * Holds one group_project row behind typed properties that read and write through the inherited
 * GetString, GetInt and SetValue helpers, keyed by column name. No state is kept in this class
 * itself. Each property is marked with JsonProperty for Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 数据库代理，用于操作group_project表
    /// </summary>
    public class DbGroupProject : DbAttributeBaseModel
    {
        [JsonProperty]
        public string Id
        {
            // The key passed to the getter and setter must match exactly, or a stored value would
            // not be read back.
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }

        [JsonProperty]
        public string CombinationId
        {
            get { return GetString("combination_id"); }
            set { SetValue(value, "combination_id"); }
        }

        [JsonProperty]
        public int IsUse
        {
            // is_use is read through GetInt and exposed as an int.
            get { return GetInt("is_use"); }
            set { SetValue(value, "is_use"); }
        }

        /// <summary>
        /// OrderNo is declared as a string but also carries IntTypeValue; keep both attributes if
        /// the property's type or key changes.
        /// </summary>
        [IntTypeValue]
        [JsonProperty]
        public string OrderNo
        {
            get { return GetString("order_no"); }
            set { SetValue(value, "order_no"); }
        }

        [JsonProperty]
        public string ProjectId
        {
            // ProjectId and CombinationId are plain string accessors over their own column keys.
            get { return GetString("project_id"); }
            set { SetValue(value, "project_id"); }
        }
    }
}
