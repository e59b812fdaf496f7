/*
 * Describes one consultation room as keyed values in the DictionaryModel base: codes and names,
 * the owning department and hospital, call-screen and sound-card settings, and a default case
 * template. Each property reads and writes one camelCase key through the base's typed getters and
 * SetValue. During Json.NET serialization, the two flags go through JavaBoolConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class MzDictConsultationRoom : DictionaryModel
    {
        /// <summary>
        /// 会诊室编码
        /// </summary>
        [JsonProperty]
        public String Code
        {
            // As in every member here, the getter and setter must use the same key string, or a
            // value written through the property cannot be read back.
            get { return GetString("code"); }
            set { SetValue(value,"code"); }

        }
        /// <summary>
        /// 会诊室名称
        /// </summary>
        [JsonProperty]
        public String Name
        {
            get { return GetString("name"); }
            set { SetValue(value,"name"); }

        }
        /// <summary>
        /// 会诊室拼音码
        /// </summary>
        [JsonProperty]
        public String PyCode
        {
            get { return GetString("pyCode"); }
            set { SetValue(value,"pyCode"); }

        }
        /// <summary>
        /// 会诊室五笔码
        /// </summary>
        [JsonProperty]
        public String WbCode
        {
            get { return GetString("wbCode"); }
            set { SetValue(value,"wbCode"); }

        }


        /// <summary>
        /// 平台科室id
        /// </summary>
        [JsonProperty]
        public Int64 DeptId
        {
            get { return GetLong("deptId"); }
            set { SetValue(value,"deptId"); }

        }

        /// <summary>
        /// 是否启用（true：是 false：否）
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsUse
        {
            // IsUse is a plain Boolean read through GetBool, so unlike IsUseCall it has no null
            // state to report.
            get { return GetBool("isUse"); }
            set { SetValue(value,"isUse"); }
        }

        /// <summary>
        /// 平台医院编码
        /// </summary>
        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value,"hospitalCode"); }

        }
        /// <summary>
        /// 是否启用过号呼叫功能（true：是 false：否）
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public Boolean? IsUseCall
        {
            // The cast unboxes directly, so the stored value must be a boxed Boolean or null; this
            // lets IsUseCall return null where IsUse could only give true or false.
            get { return (Boolean?)GetValue("isUseCall"); }
            set { SetValue(value,"isUseCall"); }

        }
        /// <summary>
        /// 叫号屏Ip
        /// </summary>
        [JsonProperty]
        public String CallScreenIp
        {
            get { return GetString("callScreenIp"); }
            set { SetValue(value,"callScreenIp"); }

        }
        /// <summary>
        /// 左声卡对应mac地址
        /// </summary>
        [JsonProperty]
        public String LeftMac
        {
            get { return GetString("leftMac"); }
            set { SetValue(value,"leftMac"); }

        }
        /// <summary>
        /// 右声卡对应mac地址
        /// </summary>
        [JsonProperty]
        public String RightMac
        {
            get { return GetString("rightMac"); }
            set { SetValue(value,"rightMac"); }

        }
        /// <summary>
        /// 类型（1-普通门诊；2-急诊；3-体检；4-预留；5-其他）
        /// </summary>
        [JsonProperty]
        public Int32? Type
        {
            // Needs a boxed Int32 or null under "type"; the listed codes 1 to 5 are not checked
            // here, so any integer passes through.
            get { return (Int32?)GetValue("type"); }
            set { SetValue(value,"type"); }

        }

        /// <summary>
        /// 默认病例模板id
        /// </summary>
        [JsonProperty]
        public Int64? DefaultCaseId
        {
            // Unlike DeptId, which uses GetLong, this unboxes to Int64?, so the stored value must
            // be a boxed Int64 or null or the getter throws.
            get { return (Int64?)GetValue("defaultCaseId"); }
            set { SetValue(value,"defaultCaseId"); }
        }
        /// <summary>
        /// 默认病例名
        /// </summary>
        [JsonProperty]
        public String DefaultCaseName
        {
            get { return GetString("defaultCaseName"); }
            set { SetValue(value,"defaultCaseName"); }

        }
    }

}
