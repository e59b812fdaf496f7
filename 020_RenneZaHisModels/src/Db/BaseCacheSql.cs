/*
 * Describes one configured SQL display entry on top of DictionaryModel. Each property forwards to
 * the base class's GetString, GetLong or GetValue and to SetValue, so this class keeps no state of
 * its own. All members are marked with Newtonsoft's JsonProperty for serialization. The queries
 * sit in six fixed properties, Sql0 to Sql5, rather than in a list, so holding more queries means
 * adding properties.
 */
using System.Text;

namespace RenneZa.His.Models.Db
{
    /// <summary> 展示Sql表 </summary>
    public class BaseCacheSql : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary> 表名至 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string SqlName { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 网页访问地址 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Url { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 状态Status  1 启用 0 禁用 </summary>
        [Newtonsoft.Json.JsonProperty]
        public long IsUse { get { return this.GetLong(); } set { this.SetValue(value); } }
        /// <summary> 备注 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Remak { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 做为表,可以定制增删改加中表视图 </summary>
        [Newtonsoft.Json.JsonProperty]
        public long IsTable { get { return this.GetLong(); } set { this.SetValue(value); } }
        /// <summary> 展示第一个sql语句 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Sql0 { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 展示第二个sql语句 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Sql1 { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 展示第三个sql语句 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Sql2 { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 展示第四个sql语句 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Sql3 { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 展示第五个sql语句 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Sql4 { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary> 展示第六个sql语句 </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Sql5 { get { return this.GetString(); } set { this.SetValue(value); } }
        /// <summary>
        /// Unlike IsUse and IsTable, LoadLevel unboxes the raw stored object to long?, so it can
        /// report null. The stored value must be null or a boxed long; a boxed int or any other
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long? LoadLevel { get { return (long?)this.GetValue(); } set { this.SetValue(value); } }
    }
}
