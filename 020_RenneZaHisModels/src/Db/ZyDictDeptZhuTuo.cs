/*
 * Represents a custom inpatient department entry on DictionaryModel, storing each property in the
 * base class under its JSON name. Id and HospitalCode are strings, while DeptCode is a
 * non-nullable long. CreateDate is the only date; it is nullable and converted with
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 自定义住院科室
    /// </summary>
    public class ZyDictDeptZhuTuo : DictionaryModel
    {
        [JsonProperty("id")]
        public string Id
        {
            get
            {
                // Id is a string read with GetString, unlike the long Id of ZyDeptConsult and
                // ZyDictBed.
                return GetString("id");
            }
            set
            {
                SetValue(value, "id");
            }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty("hospital_code")]
        public string HospitalCode
        {
            get
            {
                return GetString("hospital_code");
            }
            set
            {
                SetValue(value, "hospital_code");
            }
        }

        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty("dept_code")]
        public long DeptCode
        {
            get
            {
                // DeptCode is read with GetLong and typed as long, matching the DeptCode of
                // ZyDeptConsult, so the two can be compared directly.
                return GetLong("dept_code");
            }
            set
            {
                SetValue(value, "dept_code");
            }
        }

        [JsonProperty("content")]
        public string Content
        {
            get
            {
                return GetString("content");
            }
            set
            {
                SetValue(value, "content");
            }
        }

        [JsonProperty("py_code")]
        public string PyCode
        {
            get
            {
                // PyCode and WbCode are plain strings stored as given. Nothing in this class
                // derives them from Content or updates them when Content changes.
                return GetString("py_code");
            }
            set
            {
                SetValue(value, "py_code");
            }
        }

        [JsonProperty("wb_code")]
        public string WbCode
        {
            get
            {
                return GetString("wb_code");
            }
            set
            {
                SetValue(value, "wb_code");
            }
        }

        [JsonProperty("create_date")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate
        {
            get
            {
                // CreateDate is read through GetValue<DateTime?>, so it can be null, unlike the
                // non-nullable CreateDate of ZyDeptConsult.
                return GetValue<DateTime?>("create_date");
            }
            set
            {
                SetValue(value, "create_date");
            }
        }
    }
}
