/*
 * Represents one pairing of a diagnosis code with a surgery code. The properties keep no fields of
 * their own: each getter and setter reads or writes one entry of the inherited DictionaryModel
 * store under a fixed key, so that store is the only state. [JsonProperty] exposes each property
 * in JSON under its C# name. Most store keys are upper case, but status and remark are lower case,
 * and each key must be used exactly as written.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class YbSurgeryDiagMatch : DictionaryModel
    {
        /// <summary>
        /// 诊断编码
        /// </summary>
        [JsonProperty]
        public String IcdCode { 
            get { return GetString("ICD_CODE"); }
            set { SetValue(value, "ICD_CODE"); }
        }
        /// <summary>
        /// 诊断名称
        /// </summary>
        [JsonProperty]
        public String IcdName
        {
            get { return GetString("ICD_NAME"); }
            set { SetValue(value, "ICD_NAME"); }
        }
        /// <summary>
        /// 手术编码
        /// </summary>
        [JsonProperty]
        public String SurgeryCode
        {
            get { return GetString("SURGERY_CODE"); }
            set { SetValue(value, "SURGERY_CODE"); }
        }
        /// <summary>
        /// 手术名称
        /// </summary>
        [JsonProperty]
        public String SurgeryName
        {
            get { return GetString("SURGERY_NAME"); }
            set { SetValue(value, "SURGERY_NAME"); }
        }

        [JsonProperty]
        public int YbId
        {
            get { return GetInt("YB_ID"); }
            set { SetValue(value, "YB_ID"); }
        }
        [JsonProperty]
        public long? Status
        {
            // The cast unboxes the stored object directly, so the entry must be null or a boxed
            // long. A boxed int such as 1 under status makes the cast throw InvalidCastException
            // instead of converting.
            get { return (long?)GetValue("status"); }
            set { SetValue(value, "status"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public String Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }


        #region [构造]
        /// <summary>
        /// 构造函数
        /// </summary>
        public YbSurgeryDiagMatch()
        {

        }
        
        #endregion
    }
}
