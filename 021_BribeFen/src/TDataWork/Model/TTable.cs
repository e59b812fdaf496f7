/*
 * Describes a database table by database name, table name, remark and a list of TTableColumn
 * entries. Each value is kept in a private field behind a plain property rather than in the
 * inherited key-value store. GetFullTableName joins a database and a table name into one qualified
 * name, either from the instance's own values or from any two strings passed in.
 */
using BribeFen.TDataDriver;

using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    public class TTable : TDataWorkObjectBase
    {
        /// <summary>
        /// Plain backing fields; unlike the TDataField properties, these values do not pass through
        /// the inherited Get and SetValue calls.
        /// </summary>
        private string _db;
        private string _table;
        private string _remark;
        private List<TTableColumn> _columns;

        /// <summary>
        /// 数据库名
        /// </summary>
        [JsonProperty("database")]
        public string Database
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _db; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _db = value; }
        }

        /// <summary>
        /// 表名
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _table; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _table = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _remark; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _remark = value; }
        }

        /// <summary>
        /// 列名集合
        /// </summary>
        [JsonProperty("columns")]
        public List<TTableColumn> Columns
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _columns; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _columns = value; }
        }

        /// <summary>
        /// 获取完整数据表名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFullTableName()
        {
            return GetFullTableName(this.Database, this.Name);
        }

        /// <summary>
        /// 获取完整数据表名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFullTableName(string database, string table)
        {
            // String concatenation turns a null part into an empty one, so a null database yields
            // the separator text followed by the table name; nothing here checks either part.
            return database + TLang.Text(5274) + table;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TTable() : base()
        {
            // Columns starts as an empty list, not null, on construction; the setter or
            // deserialization can still replace it, including with null.
            _columns = new List<TTableColumn>();
        }
    }
}
