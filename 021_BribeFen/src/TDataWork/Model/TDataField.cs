/*
 * Describes one data field, with its code, name, order, data type, length, nullability, display
 * and control settings and dictionary links. These are kept in the key-value store inherited
 * through TDataWorkObjectBase rather than in fields of its own. Every property getter reads
 * through a typed GetString, GetInt, GetBool, GetDouble or GetValue call, and every setter writes
 * under the same key that its getter reads. The JSON names in the attributes are separate from the
 * store keys passed to those calls. Two static lists, Properties and FieldTypes, are parsed from
 * JSON texts once when the type is first used and are shared by all instances; TParamsField and
 * TTargetField build on this class.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using BribeFen.Model;
using BribeFen.TMapping;
using BribeFen.TDataDriver;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    /// <summary>
    /// Each property below follows one pattern: a typed getter and a setter that share a single
    /// TLang.Text key. Adding a property means choosing a new key and the matching Get call.
    /// </summary>
    public class TDataField : TDataWorkObjectBase, IDataNodeDataBinding
    {
        /// <summary>
        /// 顺序
        /// </summary>
        [JsonProperty("index")]
        public string Index
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(56)); }
            // A string value picks the protected SetValue(string, string) declared in this class,
            // because it is the closest match; that method hands the pair on to the base in
            // value-then-key order.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(56)); }
        }

        /// <summary>
        /// 编码
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1572)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1572)); }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1114)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1114)); }
        }

        /// <summary>
        /// 数据类型
        /// # 当前关联数据源的数据类型
        /// </summary>
        [JsonProperty("type")]
        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1094)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1094)); }
        }

        /// <summary>
        /// 长度
        /// # 当前关联数据源的数据长度
        /// </summary>
        [JsonProperty("length")]
        public int Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(TLang.Text(1584)); }
            // No overload declared in this class takes an int first, so this call falls through to
            // the inherited SetValue; the bool, double and object setters resolve the same way.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1584)); }
        }

        /// <summary>
        /// 允许空值
        /// # 当前关联数据源是否字段名是否允许空值
        /// </summary>
        [JsonProperty("nullable")]
        public bool IsNullable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(TLang.Text(1600)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1600)); }
        }

        /// <summary>
        /// 说明
        /// </summary>
        [JsonProperty("remark")]
        public string Remark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1648)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1648)); }
        }

        /// <summary>
        /// 映射
        /// </summary>
        [JsonProperty("mapping")]
        public string Mapping
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1664)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1664)); }
        }

        /// <summary>
        /// 默认值
        /// </summary>
        [JsonProperty("default")]
        public object DefaultValue
        {
            // The property is typed object and its setter stores any object, but this getter
            // returns what GetString gives for the key; CtrlConf, by contrast, reads with
            // GetValue.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1682)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1682)); }
        }

        /// <summary>
        /// 格式化
        /// </summary>
        [JsonProperty("format")]
        public string Format
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1710)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1710)); }
        }

        /// <summary>
        /// 字典ID
        /// </summary>
        [JsonProperty("dict_id")]
        public string DictId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1740)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1740)); }
        }

        /// <summary>
        /// 小数精度
        /// </summary>
        [JsonProperty("precision")]
        public int Precision
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(TLang.Text(1756)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1756)); }
        }

        /// <summary>
        /// 标签
        /// </summary>
        [JsonProperty("tag")]
        public string Tag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1914)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1914)); }
        }

        /// <summary>
        /// 国标代码
        /// </summary>
        [JsonProperty("gb_code")]
        public string GbCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1924)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1924)); }
        }

        /// <summary>
        /// 国标格式
        /// </summary>
        [JsonProperty("gb_format")]
        public string GbFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1940)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1940)); }
        }

        /// <summary>
        /// 是否主键
        /// </summary>
        [JsonProperty("pk")]
        public bool IsPk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(TLang.Text(1778)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1778)); }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        [JsonProperty("readonly")]
        public bool IsReadonly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(TLang.Text(1624)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1624)); }
        }

        /// <summary>
        /// 显示宽度, 默认像素
        /// </summary>
        [JsonProperty("width")]
        public double Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetDouble(TLang.Text(1726)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1726)); }
        }

        /// <summary>
        /// 是否隐藏字段参数控件
        /// </summary>
        [JsonProperty("hidden")]
        public bool IsHidden
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(TLang.Text(1854)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1854)); }
        }

        /// <summary>
        /// 控件类型
        /// - text
        /// - number
        /// - money
        /// - date
        /// - checkbox
        /// - select
        /// </summary>
        [JsonProperty("ctrl_type")]
        public string CtrlType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(1874)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1874)); }
        }

        /// <summary>
        /// 控件配置
        /// </summary>
        [JsonConverter(typeof(CtrlConfJsonConverter))][JsonProperty("ctrl_conf")]
        public object CtrlConf
        {
            // Reads through GetValue with no typed conversion, so callers get the stored object
            // and must cast it themselves; JSON reading and writing of this property go through
            // CtrlConfJsonConverter.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue(TLang.Text(1894)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(1894)); }
        }
        /// <summary>
        /// Static and shared by all instances; readonly fixes only the reference, so any caller can
        /// still add to or remove from the list, and every other reader sees the change.
        /// </summary>
        public static readonly List<TDataField> Properties;
        /// <summary>
        /// Filled together with Properties in the static constructor, from a different text.
        /// </summary>
        public static readonly List<TDataField> FieldTypes;

        /// <summary>
        /// 是否包含字段
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsKey(string key)
        {
            // Looks the key up directly in the inherited KeyValues map; no JSON name or
            // property-name translation happens here.
            return KeyValues.ContainsKey(key);
        }

        /// <summary>
        /// 设置字段值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string key, object value)
        {
            // Key-first public entry for callers outside the class; it swaps the arguments because
            // the base SetValue takes the value first, as the property setters show.
            base.SetValue(value, key);
        }

        /// <summary>
        /// 获取字段值
        /// </summary>
        /// <summary>
        /// The (value, key) form the string setters above write. Without it a string value binds to
        /// SetValue(key, value) and lands under its own text as the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetValue(string value, string propertyName)
        {
            base.SetValue(value, propertyName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetValue(string key)
        {
            // Public forward to the inherited lookup by key; the CtrlConf getter also goes through
            // this method, since it is the closest GetValue(string) match.
            return base.GetValue(key);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TDataField() : base()
        {
        }

        /// <summary>
        /// Runs once, before the first instance is created or the first static member is touched,
        /// so both lists exist before any code can read them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TDataField()
        {
            // Any exception other than JsonException escapes the static constructor, and every
            // later use of the type then throws TypeInitializationException.
            try
            {
            // Both parses share one try block: if this one succeeds and the next throws
            // JsonException, the catch still replaces Properties with an empty list, so on that
            // failure both lists end up empty.
            Properties = JsonConvert.DeserializeObject<List<TDataField>>(TLang.Text(10662));
            FieldTypes = JsonConvert.DeserializeObject<List<TDataField>>(TLang.Text(20764));
            }
            catch (JsonException)
            {
                // Both texts are hidden strings, and TLang gives only the entry number, which is no
                // JSON list: the lists then start empty instead of failing the type's start-up.
                Properties = new List<TDataField>();
                FieldTypes = new List<TDataField>();
            }
        }
    }
}
