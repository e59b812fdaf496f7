/*
 * Holds one paper-size dictionary row. None of its values live in fields of this class; they live
 * in the storage of the DictionaryModel base. Each property accessor finds its own method name by
 * reflection at run time and passes it as the key. Getters pass it to the base's typed readers
 * (GetString, GetInt, GetBool, GetDateTime), and setters pass it to SetValue, so every read and
 * write goes through that shared store. Newtonsoft.Json serializes the marked properties, and the
 * two bool flags and the update time go through the converters named on them.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 蓝图纸张设置
    /// </summary>
    public class DictPaper : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// Id here is a string read through GetString, whereas DictRuleConf and
        /// DictTemperatureTestTime keep Id as a long.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // NoInlining keeps this accessor its own method. If it were inlined into a caller,
            // GetCurrentMethod would report the caller's method, and the name used as the key
            // would no longer belong to this property.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // GetCurrentMethod().Name is the accessor's own name, get_Id here, while the
                // setter below passes set_Id. The getter and setter therefore hand the base class
                // different strings for the same property.
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // SetValue takes the value first and the key second, the reverse of reading, where
                // the key is the only argument.
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 纸张类型名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 五笔
        /// </summary>

        [JsonProperty]
        public string WbCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 纸张宽度,单位：毫米(mm)
        /// </summary>
        [JsonProperty]
        public int Width
        {
            // Width and Height are whole millimetres held as int, so a fractional size such as
            // 210.5 mm cannot be stored. A 210 by 297 mm sheet is stored as Width 210 and Height
            // 297.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetInt(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 纸张高度,单位：毫米(mm)
        /// </summary>

        [JsonProperty]
        public int Height
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // GetInt returns Height by the same reflected-name lookup as Width. Nothing here
                // checks that either dimension is positive.
                return GetInt(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetString(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 是否系统设置的纸张
        /// </summary>
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        [JsonProperty]
        public bool IsSys
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // IsSys and IsEnable are read and written in code as plain bools through GetBool.
                // Only their JSON form passes through JavaBoolConvert.
                return GetBool(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public bool IsEnable
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return GetBool(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // UpdateTime is a non-nullable DateTime here, unlike the DateTime? in
                // DictRuleConf, so this property cannot report an absent time as null. What
                // GetDateTime returns when nothing is stored is decided in the base class.
                return GetDateTime(MethodInfo.GetCurrentMethod().Name);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
