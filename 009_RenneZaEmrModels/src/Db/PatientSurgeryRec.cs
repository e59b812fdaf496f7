/*
 * Models one surgery record for a patient as a set of properties over the key-value store
 * inherited from DictionaryModel. Each getter reads and each setter writes the entry whose key
 * equals the property name. A property renamed without its two key strings would therefore lose
 * the pairing between reading, writing and its JSON name. Non-nullable values go through the typed
 * helpers GetLong, GetString and GetDateTime, while nullable ones cast the raw GetValue result
 * directly. Every property carries JsonProperty for Newtonsoft.Json. The date-time fields use
 * JavaDateTimeConvert and the two upload flags use JavaBoolConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病人手术
    /// </summary> 
    public class PatientSurgeryRec : Common.Model.DictionaryModel
    {
        /// <summary>
        /// 病人手术编码
        /// </summary> 
        [JsonProperty]
        public long Id
        {
            // Reads through GetLong instead of an unboxing cast, because a plain (long) cast of a
            // null entry would throw. The nullable Id fields further down accept null instead.
            get
            {
                return GetLong("Id");
            }
            set
            {
                // The key string must match the getter's exactly, or a value written here is never
                // read back under this property.
                SetValue(value, "Id");
            }
        }


        /// <summary>
        /// 病人ID
        /// </summary> 
        [JsonProperty]
        public long PatientId
        {
            get
            {
                return GetLong("PatientId");
            }
            set
            {
                SetValue(value, "PatientId");
            }
        }


        /// <summary>
        /// 手术编码
        /// </summary> 
        [JsonProperty]
        public string Code
        {
            get
            {
                // Text fields all read through GetString, so none of them depends on the exact
                // boxed type the way the nullable casts below do.
                return GetString("Code");
            }
            set
            {
                SetValue(value, "Code");
            }
        }


        /// <summary>
        /// 手术名称
        /// </summary> 
        [JsonProperty]
        public string Name
        {
            get
            {
                return GetString("Name");
            }
            set
            {
                SetValue(value, "Name");
            }
        }


        /// <summary>
        /// 手术日期
        /// </summary> 
        [JsonConverter(converterType: typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime SurgeryDate
        {
            get
            {
                // A non-nullable date read with GetDateTime, unlike SgrBegin and the other time
                // fields below, which are DateTime? and may hold null.
                return GetDateTime("SurgeryDate");
            }
            set
            {
                SetValue(value, "SurgeryDate");
            }
        }


        /// <summary>
        /// 麻醉师类型
        /// </summary> 
        [JsonProperty]
        public string AnesthesiaDoctor
        {
            get
            {
                // Holds the anesthetist as text. The numeric identifier lives separately in
                // AnesthesiaDoctorId, and setting one never updates the other.
                return GetString("AnesthesiaDoctor");
            }
            set
            {
                SetValue(value, "AnesthesiaDoctor");
            }
        }


        /// <summary>
        /// 切口愈合等级
        /// </summary> 
        [JsonProperty]
        public string HealingLevel
        {
            get
            {
                // Grading is kept as free text, so any string is accepted here and for
                // IncisionLevel with no check against a fixed set of grades.
                return GetString("HealingLevel");
            }
            set
            {
                SetValue(value, "HealingLevel");
            }
        }


        /// <summary>
        /// 切口等级
        /// </summary> 
        [JsonProperty]
        public string IncisionLevel
        {
            get
            {
                return GetString("IncisionLevel");
            }
            set
            {
                SetValue(value, "IncisionLevel");
            }
        }


        /// <summary>
        /// 麻醉方式
        /// </summary> 
        [JsonProperty]
        public string AnesthesiaType
        {
            get
            {
                return GetString("AnesthesiaType");
            }
            set
            {
                SetValue(value, "AnesthesiaType");
            }
        }


        /// <summary>
        /// 医生2
        /// </summary> 
        [JsonProperty]
        public string Doctor2
        {
            get
            {
                // Doctor2 and Doctor3 have matching Doctor2Id and Doctor3Id entries below. Nothing
                // in this class keeps a name and its Id in step.
                return GetString("Doctor2");
            }
            set
            {
                SetValue(value, "Doctor2");
            }
        }


        /// <summary>
        /// 麻醉师
        /// </summary> 
        [JsonProperty]
        public string Doctor1
        {
            get
            {
                return GetString("Doctor1");
            }
            set
            {
                SetValue(value, "Doctor1");
            }
        }


        /// <summary>
        /// 执行手术医生
        /// </summary> 
        [JsonProperty]
        public string Doctor
        {
            get
            {
                return GetString("Doctor");
            }
            set
            {
                SetValue(value, "Doctor");
            }
        }


        /// <summary>
        /// 科室代码
        /// </summary> 
        [JsonProperty]
        public string HospCode
        {
            get
            {
                return GetString("HospCode");
            }
            set
            {
                SetValue(value, "HospCode");
            }
        }


        /// <summary>
        /// 手术级别
        /// </summary> 
        [JsonProperty]
        public string SurgeryLevel
        {
            get
            {
                // SurgeryLevel and DangerLevel are separate free-text entries. Neither is derived
                // from the other, and no allowed values are enforced.
                return GetString("SurgeryLevel");
            }
            set
            {
                SetValue(value, "SurgeryLevel");
            }
        }


        /// <summary>
        /// 医生3
        /// </summary> 
        [JsonProperty]
        public string Doctor3
        {
            get
            {
                return GetString("Doctor3");
            }
            set
            {
                SetValue(value, "Doctor3");
            }
        }


        /// <summary>
        /// 器械护士
        /// </summary> 
        [JsonProperty]
        public string QiXieNurse
        {
            get
            {
                return GetString("QiXieNurse");
            }
            set
            {
                SetValue(value, "QiXieNurse");
            }
        }


        /// <summary>
        /// 巡回护士
        /// </summary> 
        [JsonProperty]
        public string XunHuiNurse
        {
            get
            {
                return GetString("XunHuiNurse");
            }
            set
            {
                SetValue(value, "XunHuiNurse");
            }
        }


        /// <summary>
        /// 备注
        /// </summary> 
        [JsonProperty]
        public string Remark
        {
            get
            {
                return GetString("Remark");
            }
            set
            {
                SetValue(value, "Remark");
            }
        }


        /// <summary>
        /// 暂不用
        /// </summary> 
        [JsonProperty]
        public string Anyday
        {
            get
            {
                return GetString("Anyday");
            }
            set
            {
                SetValue(value, "Anyday");
            }
        }

        /// <summary>
        /// 手术开始
        /// </summary> 
        [JsonProperty]
        [JsonConverter(converterType: typeof(JavaDateTimeConvert))]
        public DateTime? SgrBegin
        {
            get
            {
                // A direct unboxing cast, so the stored object must be a boxed DateTime or null. A
                // value stored as a string, for example, makes this read throw
                // InvalidCastException.
                return (DateTime?)GetValue("SgrBegin");
            }
            set
            {
                SetValue(value, "SgrBegin");
            }
        }

        /// <summary>
        /// 手术结束
        /// </summary> 
        [JsonConverter(converterType: typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? SgrEnd
        {
            get
            {
                // No ordering is enforced between SgrBegin and SgrEnd: an end earlier than the
                // begin is stored and returned exactly as written.
                return (DateTime?)GetValue("SgrEnd");
            }
            set
            {
                SetValue(value, "SgrEnd");
            }
        }

        /// <summary>
        /// 麻醉开始
        /// </summary> 
        [JsonConverter(converterType: typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? AnesthesiaBegin
        {
            get
            {
                // The anesthesia times follow the same nullable-cast rule as the surgery times,
                // and likewise nothing relates them to SgrBegin or SgrEnd.
                return (DateTime?)GetValue("AnesthesiaBegin");
            }
            set
            {
                SetValue(value, "AnesthesiaBegin");
            }
        }

        /// <summary>
        /// 麻醉结束
        /// </summary> 
        [JsonConverter(converterType: typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? AnesthesiaEnd
        {
            get
            {
                return (DateTime?)GetValue("AnesthesiaEnd");
            }
            set
            {
                SetValue(value, "AnesthesiaEnd");
            }
        }

        /// <summary>
        /// 类型
        /// </summary> 
        [JsonProperty]
        public string Type
        {
            get
            {
                // Stored as plain text through GetString, so a missing value is handled by the
                // helper rather than by a cast.
                return GetString("Type");
            }
            set
            {
                SetValue(value, "Type");
            }
        }


        /// <summary>
        /// 时植入物
        /// </summary> 
        [JsonProperty]
        public int? Inplant
        {
            get
            {
                // Only a boxed int or null can be read back. Unboxing requires the exact type, so
                // a long or short stored under this key makes the cast throw.
                return (int?)GetValue("Inplant");
            }
            set
            {
                SetValue(value, "Inplant");
            }
        }


        /// <summary>
        /// 手术等级
        /// </summary> 
        [JsonProperty]
        public string DangerLevel
        {
            get
            {
                return GetString("DangerLevel");
            }
            set
            {
                SetValue(value, "DangerLevel");
            }
        }


        /// <summary>
        /// 暂不用
        /// </summary> 
        [JsonProperty]
        public int? DrugDay
        {
            get
            {
                return (int?)GetValue("DrugDay");
            }
            set
            {
                SetValue(value, "DrugDay");
            }
        }


        /// <summary>
        /// 主刀医生Id
        /// </summary> 
        [JsonProperty]
        public long? DoctorId
        {
            get
            {
                // The Id fields cast to long?, so the entry must hold a boxed long or null. A
                // boxed int, such as 5 rather than 5L, would throw InvalidCastException on read.
                return (long?)GetValue("DoctorId");
            }
            set
            {
                SetValue(value, "DoctorId");
            }
        }


        /// <summary>
        /// 医生1Id
        /// </summary> 
        [JsonProperty]
        public long? Doctor1Id
        {
            get
            {
                // The same long-or-null rule as DoctorId applies here.
                return (long?)GetValue("Doctor1Id");
            }
            set
            {
                SetValue(value, "Doctor1Id");
            }
        }


        /// <summary>
        /// 医生2Id
        /// </summary> 
        [JsonProperty]
        public long? Doctor2Id
        {
            get
            {
                return (long?)GetValue("Doctor2Id");
            }
            set
            {
                SetValue(value, "Doctor2Id");
            }
        }


        /// <summary>
        /// 医生3Id
        /// </summary> 
        [JsonProperty]
        public long? Doctor3Id
        {
            get
            {
                return (long?)GetValue("Doctor3Id");
            }
            set
            {
                SetValue(value, "Doctor3Id");
            }
        }


        /// <summary>
        /// 麻醉师Id
        /// </summary> 
        [JsonProperty]
        public long? AnesthesiaDoctorId
        {
            get
            {
                // The same long-or-null rule applies, and this value is set independently of the
                // AnesthesiaDoctor text.
                return (long?)GetValue("AnesthesiaDoctorId");
            }
            set
            {
                SetValue(value, "AnesthesiaDoctorId");
            }
        }


        /// <summary>
        /// 医保码
        /// </summary> 
        [JsonProperty]
        public string YbCode
        {
            get
            {
                // YbCode and YbName are two separate entries. They are not checked against each
                // other or against Code and Name.
                return GetString("YbCode");
            }
            set
            {
                SetValue(value, "YbCode");
            }
        }


        /// <summary>
        /// 医保名称
        /// </summary> 
        [JsonProperty]
        public string YbName
        {
            get
            {
                return GetString("YbName");
            }
            set
            {
                SetValue(value, "YbName");
            }
        }


        /// <summary>
        /// 是否上传医保
        /// </summary> 
        [JsonProperty]
        [JsonConverter(converterType: typeof(JavaBoolConvert))]
        public bool? IsUploadYb
        {
            get
            {
                // Has three states: true, false, or null when the entry holds null. For the cast
                // to succeed, the stored object must be a boxed bool or null.
                return (bool?)GetValue("IsUploadYb");
            }
            set
            {
                SetValue(value, "IsUploadYb");
            }
        }

        /// <summary>
        /// 是否上传病历库
        /// </summary> 
        [JsonConverter(converterType: typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsUploadCase
        {
            get
            {
                // A separate entry from IsUploadYb, so either flag can be set without touching the
                // other.
                return (bool?)GetValue("IsUploadCase");
            }
            set
            {
                SetValue(value, "IsUploadCase");
            }
        }

        /// <summary>
        /// 排序
        /// </summary> 
        [JsonProperty]
        public int? Idx
        {
            get
            {
                // An ordering position stored as int?. As with Inplant, the entry must be a boxed
                // int or null for this cast to succeed.
                return (int?)GetValue("Idx");
            }
            set
            {
                SetValue(value, "Idx");
            }
        }
    }
}
