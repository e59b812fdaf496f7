/*
 * Records one relation between two tables: the left and right table names, the joining column on
 * each side and that column's data type, all as strings. Values live in the inherited key-value
 * store; each property reads with GetString and writes with SetValue under a key from TLang.Text,
 * while the JSON attribute gives the serialized name. Nothing here checks that the names match
 * real tables or columns, or that the two column types agree.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    public class TTableER : TDataWorkObjectBase
    {
        /// <summary>
        /// 左边数据表
        /// </summary>
        [JsonProperty("left")]
        public string Left
        {
            // The getter and setter must use the same key; changing only one of the pair would
            // make the property write one entry and read another.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(5794)); }
            // TTableER declares no SetValue of its own, so this call goes straight to the
            // inherited value-first overload.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(5794)); }
        }

        /// <summary>
        /// 右边数据表
        /// </summary>
        [JsonProperty("right")]
        public string Right
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(5830)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(5830)); }
        }

        /// <summary>
        /// 左边数据字段
        /// </summary>
        [JsonProperty("left_column")]
        public string LeftColumn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(5922)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(5922)); }
        }

        /// <summary>
        /// 左边数据字段类型
        /// </summary>
        [JsonProperty("left_column_type")]
        public string LeftColumnType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(5946)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(5946)); }
        }

        /// <summary>
        /// 右边数据字段
        /// </summary>
        [JsonProperty("right_column")]
        public string RightColumn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(6052)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(6052)); }
        }

        /// <summary>
        /// 右边数据字段类型
        /// </summary>
        [JsonProperty("right_column_type")]
        public string RightColumnType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(6078)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(6078)); }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TTableER() : base()
        {
        }
    }
}
