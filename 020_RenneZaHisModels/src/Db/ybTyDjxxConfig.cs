/*
 * Describes one parameter definition in a configuration set: its code, its names, its current,
 * default and original values, its data type, order, group and length bounds. Every property
 * passes straight through to one keyed entry in the inherited DictionaryModel store.
 * [JsonProperty] exposes each property under its C# name, while the store key is the column-style
 * string written beside it. Nullable properties read through a direct cast, so each stored object
 * must already be of exactly that type, or null.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 异地统筹登记信息 配置模型
    /// </summary>
    public class YbTyDjxxConfig : DictionaryModel
    {
        /// <summary>
        /// 医疗机构类型
        /// </summary>
        [JsonProperty]
        public String YlType
        {
            get { return GetString("YL_TYPE"); }
            set { SetValue(value, "YL_TYPE"); }
        }
        /// <summary>
        /// 参数代码
        /// </summary>
        [JsonProperty]
        public String Code
        {
            get { return GetString("CODE"); }
            set { SetValue(value, "CODE"); }
        }
        /// <summary>
        /// 参数名
        /// </summary>
        [JsonProperty]
        public String Name
        {
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }

        /// <summary>
        /// 参数值
        /// </summary>
        [JsonProperty]
        public String Value
        {
            get { return GetString("VALUE"); }
            set { SetValue(value, "VALUE"); }
        }

        /// <summary>
        /// 展示(0-不展示, 1-展示)
        /// </summary>
        [JsonProperty]
        public long? Show
        {
            // The key is showF, not SHOW_NAME. ShowName below uses its own entry, so the 0/1 flag
            // and the display text never overwrite each other.
            get { return (long?)GetValue("showF"); }
            set { SetValue(value, "showF"); }
        }
        /// <summary>
        /// 默认值
        /// </summary>
        [JsonProperty]
        public String DefaltValue
        {
            get { return GetString("DEFALT_VALUE"); }
            set { SetValue(value, "DEFALT_VALUE"); }
        }
        /// <summary>
        /// 显示名
        /// </summary>
        [JsonProperty]
        public String ShowName
        {
            get { return GetString("SHOW_NAME"); }
            set { SetValue(value, "SHOW_NAME"); }
        }
        /// <summary>
        /// 数据类型（1-字符串，2-数字，3-布尔，4-日期，5-时间，6-下拉字典，7-下拉选择）
        /// </summary>
        [JsonProperty]
        public int DataType
        {
            // Read through GetInt as a non-nullable int, unlike OrdId and Mzorzy, which cast the
            // raw entry and can yield null.
            get { return GetInt("DATA_TYPE"); }
            set { SetValue(value, "DATA_TYPE"); }
        }
        /// <summary>
        /// 顺序号
        /// </summary>
        [JsonProperty]
        public int? OrdId
        {
            get { return (int?)GetValue("ORD_ID"); }
            set { SetValue(value, "ORD_ID"); }
        }
        /// <summary>
        /// 必填项
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsRequired
        {
            // The converter attribute affects only JSON reading and writing of this property. The
            // store itself must hold a boxed bool or null, because the cast throws on any other
            // type, for example a boxed number 1.
            get { return (bool?)GetValue("IS_REQUIRED"); }
            set { SetValue(value, "IS_REQUIRED"); }
        }
        /// <summary>
        /// 门诊、住院限制（1-门诊，2-住院）
        /// </summary>
        [JsonProperty]
        public int? Mzorzy
        {
            get { return (int?)GetValue("mzorzy"); }
            set { SetValue(value, "mzorzy"); }
        }
        /// <summary>
        /// 最小长度
        /// </summary>
        [JsonProperty]
        public long? MinValue
        {
            // MinValue and MaxValue are separate long? entries, and neither property checks one
            // against the other.
            get { return (long?)GetValue("MIN_VALUE"); }
            set { SetValue(value, "MIN_VALUE"); }
        }
        /// <summary>
        /// 最大长度
        /// </summary>
        [JsonProperty]
        public long? MaxValue
        {
            get { return (long?)GetValue("MAX_VALUE"); }
            set { SetValue(value, "MAX_VALUE"); }
        }
        /// <summary>
        /// 医保返回原始参数值，用于比较参数值是否发生变化
        /// </summary>
        [JsonProperty]
        public String ConfigValue
        {
            get { return GetString("CONFIG_VALUE"); }
            set { SetValue(value, "CONFIG_VALUE"); }
        }
        /// <summary>
        /// 分组ID
        /// </summary>
        [JsonProperty]
        public String GroupId
        {
            // group_id is a lower-case key while GROUP_NAME is upper case. Fill and read each
            // entry with its key exactly as written here.
            get { return GetString("group_id"); }
            set { SetValue(value, "group_id"); }
        }
        /// <summary>
        /// 分组名称
        /// </summary>
        [JsonProperty]
        public String GroupName
        {
            get { return GetString("GROUP_NAME"); }
            set { SetValue(value, "GROUP_NAME"); }
        }
        #region [构造]
        /// <summary>
        /// 无参构造
        /// </summary>
        public YbTyDjxxConfig()
        {

        }
        #endregion
    }
}
