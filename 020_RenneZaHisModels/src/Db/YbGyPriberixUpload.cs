/*
 * Holds one upload record: hospital code, register id, visit kind, status, upload id, uploader and
 * upload time. Values live in the inherited DictionaryModel storage, keyed by each property's
 * name, and are written to JSON under the same names. Nullable value fields are read by casting
 * the result of GetValue. MzOrZy instead uses GetInt and returns a plain int, so a caller cannot
 * tell an unset visit kind apart from whatever GetInt returns for a missing key.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  跟医保中心多地点触发功能表
    /// </summary>
    public class YbGyPriberixUpload : DictionaryModel
    {
        /// <summary>
        /// 医院编码(医院内唯一)
        /// </summary>
       [JsonProperty]
        public string HospitalCode
        {
            get { return base.GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// RegisterId
        /// </summary>
       [JsonProperty]
        public string RegisterId
        {
            get { return base.GetString("RegisterId"); }
            set { SetValue(value, "RegisterId"); }
        }

        /// <summary>
        /// 0、门诊 1、住院
        /// </summary>
       [JsonProperty]
        public int MzOrZy
        {
            get { return base.GetInt("MzOrZy"); }
            set { SetValue(value, "MzOrZy"); }
        }

        /// <summary>
        /// 0、正常 -1、删除
        /// </summary>
       [JsonProperty]
        public int? Status
        {
            // The stored value must be a boxed int or null for this unboxing cast to succeed. A
            // boxed long or any other type throws InvalidCastException.
            get { return (int?)base.GetValue("Status"); }
            set { SetValue(value, "Status"); }
        }

        /// <summary>
        /// 上传ID
        /// </summary>
       [JsonProperty]
        public string UploadId
        {
            get { return base.GetString("UploadId"); }
            set { SetValue(value, "UploadId"); }
        }

        /// <summary>
        /// 上传者ID
        /// </summary>
       [JsonProperty]
        public long? UserId
        {
            // The same rule applies with long: a boxed int stored under UserId would throw here,
            // because unboxing needs the exact type.
            get { return (long?)base.GetValue("UserId"); }
            set { SetValue(value, "UserId"); }
        }

        /// <summary>
        /// 上传者姓名
        /// </summary>
       [JsonProperty]
        public string UserName
        {
            get { return base.GetString("UserName"); }
            set { SetValue(value, "UserName"); }
        }

        /// <summary>
        /// 上传日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UploadDate
        {
            // JavaDateTimeConvert only shapes the JSON form of UploadDate. In storage the value
            // must still be a boxed DateTime or null for this cast to work.
            get { return (DateTime?)base.GetValue("UploadDate"); }
            set { SetValue(value, "UploadDate"); }
        }

        /// <summary>
        /// 上传者服务器
        /// </summary>
       [JsonProperty]
        public string ServiceId
        {
            get { return base.GetString("ServiceId"); }
            set { SetValue(value, "ServiceId"); }
        }
       

    }
}
