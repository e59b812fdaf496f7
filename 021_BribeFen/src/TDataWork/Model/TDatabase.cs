/*
 * Describes a database as JSON-mapped data: its name, remark, database type and list of tables.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BribeFen.TDataWork.Model
{
    public class TDatabase:TDataWorkObjectBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }

        /// <summary>
        /// 数据表
        /// </summary>
        [JsonProperty("tables")]
        public List<TTable> Tables { get; set; }

        /// <summary>
        /// 数据库类型
        /// </summary>
        [JsonProperty("db_type")]
        public string DbType { get; set; }

        public TDatabase() : base()
        {
            // Starting with an empty list means code can add to Tables without a null check. JSON
            // that supplies "tables" sets the property after construction.
            Tables = new List<TTable>();
        }
    }
}
