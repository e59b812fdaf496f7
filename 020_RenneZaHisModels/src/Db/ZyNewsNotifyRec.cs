/*
 * Holds one row of the combined reminder push table as a key-value model. Each property reads and
 * writes one entry of the DictionaryModel base under a fixed key string, and its getter and setter
 * use the same key. Newtonsoft.Json serialises every property marked [JsonProperty] under the
 * property's own name, not under the dictionary key. RecordDate's JSON form goes through
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 综合提醒推送表  数据模型。
    ///</summary>
    public class ZyNewsNotifyRec : DictionaryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // Id is a long here and is read through GetLong. The two patient models keep their Id
            // as a string, so an id passed between them needs conversion.
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospital_code"); }
            set { SetValue(value, "hospital_code"); }
        }
        /// <summary>
        /// 登记号
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get { return GetString("register_id"); }
            set { SetValue(value, "register_id"); }
        }
        /// <summary>
        /// 病人姓名
        /// </summary>
        [JsonProperty]
        public string SickName
        {
            // The key "SICK_NAME" is upper case, unlike most keys in this class. The getter and
            // setter must keep exactly the same spelling, so rename both together.
            get { return GetString("SICK_NAME"); }
            set { SetValue(value, "SICK_NAME"); }
        }
        /// <summary>
        /// 病人编码(住院号)
        /// </summary>
        [JsonProperty]
        public string SickCode
        {
            get { return GetString("sick_code"); }
            set { SetValue(value, "sick_code"); }
        }
        /// <summary>
        /// 标识
        /// </summary>
        [JsonProperty]
        public string Flag
        {
            get { return GetString("flag"); }
            set { SetValue(value, "flag"); }
        }
        /// <summary>
        /// 记录日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? RecordDate
        {
            // The explicit cast unboxes whatever is stored under "record_date". A null entry gives
            // null and a boxed DateTime gives its value. Any other stored type, for example a date
            // held as a string, throws InvalidCastException.
            get { return (DateTime?)GetValue("record_date"); }
            set { SetValue(value, "record_date"); }
        }
        /// <summary>
        /// 提示内容
        /// </summary>
        [JsonProperty]
        public string PromptContent
        {
            get { return GetString("prompt_content"); }
            set { SetValue(value, "prompt_content"); }
        }
        /// <summary>
        /// 原始数据表关联
        /// </summary>
        [JsonProperty]
        public long? Sourcekey
        {
            // The cast to long? only unboxes a stored long or null. A boxed int such as 5 throws
            // InvalidCastException rather than widening to 5L, so whatever fills this entry must
            // store a long.
            get { return (long?)GetValue("sourcekey"); }
            set { SetValue(value, "sourcekey"); }
        }
        /// <summary>
        /// 信息来源
        /// </summary>
        [JsonProperty]
        public string InfoSource
        {
            get { return GetString("info_source"); }
            set { SetValue(value, "info_source"); }
        }
        /// <summary>
        /// 科室名称
        /// </summary>
        [JsonProperty]
        public string DeptName
        {
            get { return GetString("dept_name"); }
            set { SetValue(value, "dept_name"); }
        }
        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty]
        public string DeptId
        {
            get { return GetString("dept_id"); }
            set { SetValue(value, "dept_id"); }
        }
        /// <summary>
        /// 表格号
        /// </summary>
        [JsonProperty]
        public string BadCode
        {
            // "BAD_CODE" is a second upper-case key in this class. Its getter and setter must stay
            // identical, or a value written here would not be read back.
            get { return GetString("BAD_CODE"); }
            set { SetValue(value, "BAD_CODE"); }
        }
    }//end ZyNewsNotifyRec
}
