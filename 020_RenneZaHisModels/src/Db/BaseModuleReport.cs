/*
 * Describes a report attached to a module, with each property backed by an upper-case key in the
 * inherited DictionaryModel store instead of a field. Getters read through GetString, or, for the
 * nullable IsDefault and Idx, through GetValue plus a cast. Every setter passes the value first
 * and the key second to SetValue. Json.NET serializes every property, and IS_DEFAULT is routed
 * through JavaBoolConvert.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Model 模块报表
    /// </summary>
    public class BaseModuleReport : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("ID"); }
            set { SetValue(value, "ID"); }
        }
        /// <summary>
        /// 模块ID
        /// </summary>
        [JsonProperty]
        public string ModuleId
        {
            get { return GetString("MODULE_ID"); }
            set { SetValue(value, "MODULE_ID"); }
        }
        /// <summary>
        /// 报表名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }
        /// <summary>
        /// 编码
        /// </summary>
        [JsonProperty]
        public string Code
        {
            get { return GetString("CODE"); }
            set { SetValue(value, "CODE"); }
        }
        /// <summary>
        /// 报表编码
        /// </summary>
        [JsonProperty]
        public string ReportCode
        {
            get { return GetString("REPORT_CODE"); }
            set { SetValue(value, "REPORT_CODE"); }
        }
        /// <summary>
        /// 是否默认
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public Boolean? IsDefault
        {
            // GetValue returns the raw stored value and the cast turns it into bool?, so a null
            // from GetValue comes back as null rather than false. JavaBoolConvert, not Json.NET's
            // default boolean handling, decides the JSON form.
            get { return (Boolean?)GetValue("IS_DEFAULT"); }
            set { SetValue(value, "IS_DEFAULT"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public int? Idx
        {
            // Idx uses the same read-and-cast pattern, so a null index stays null instead of
            // becoming zero.
            get { return (int?)GetValue("IDX"); }
            set { SetValue(value, "IDX"); }
        }
        /// <summary>
        /// 旧的报表编码
        /// </summary>
        [JsonProperty]
        public string ReportCodeOld
        {
            // REPORT_CODE_OLD is a separate key from REPORT_CODE, so both codes sit side by side
            // in the store and are set independently.
            get { return GetString("REPORT_CODE_OLD"); }
            set { SetValue(value, "REPORT_CODE_OLD"); }
        }
    }

}
