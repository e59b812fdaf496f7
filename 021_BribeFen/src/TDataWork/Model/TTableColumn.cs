/*
 * Describes one table column by owning table name, column name, remark, data type and whether
 * nulls are allowed. Each value sits in a private field behind a plain property that carries its
 * JSON name. The class inherits from the same base as TTable, which lists these entries in its
 * Columns. The Table property is only text and holds no reference back to a TTable.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    public class TTableColumn : TDataWorkObjectBase
    {
        /// <summary>
        /// The constructor sets none of these, so the strings start null and _IsNullable starts
        /// false until a setter or deserialization fills them. Nothing checks that Table matches
        /// the TTable whose Columns list holds this entry.
        /// </summary>
        private string _Table;
        private string _Name;
        private string _Remark;
        private string _Type;
        private bool _IsNullable;

        /// <summary>
        /// 表名
        /// </summary>
        [JsonProperty("table")]
        public string Table
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Table; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Table = value; }
        }

        /// <summary>
        /// 字段名
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Name = value; }
        }

        /// <summary>
        /// 说明
        /// </summary>
        [JsonProperty("remark")]
        public string Remark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Remark; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Remark = value; }
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        [JsonProperty("type")]
        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Type = value; }
        }

        /// <summary>
        /// 是否允许空值
        /// </summary>
        [JsonProperty("nullable")]
        public bool IsNullable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsNullable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsNullable = value; }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TTableColumn() : base()
        {
        }
    }
}
