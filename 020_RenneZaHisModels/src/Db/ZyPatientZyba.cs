/*
 * Models one inpatient special-disease application record as named properties over inherited
 * key-based helpers instead of fields. Each getter and setter forwards to the inherited GetString,
 * GetValue or SetValue with one fixed snake_case key, and the same key appears in both accessors
 * of each property. Newtonsoft.Json serializes each property under its C# name, because
 * JsonProperty gives no explicit name. The four date properties also pass through
 * JavaDateTimeConvert. The class adds no logic beyond this mapping, so a property's value is only
 * what the inherited helpers return for its key.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院特殊病认定表(病种申请表)
    /// </summary>
    public class ZyPatientZyba : DictionaryModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // There is no backing field here, so the property's value is whatever the inherited
            // helpers hold for the "id" key; anything else on this instance that uses the same key
            // works on the same data.
            get
            {
                // Each text getter passes only a key to GetString, and that key must match the one
                // its setter writes; if they differed, the getter would read a key the setter
                // never fills.
                return GetString("id");
            }
            set
            {
                // SetValue takes the value first and the key second, the reverse of the getters'
                // key-only call; for string properties, swapped arguments would still compile and
                // would use the data as the key.
                SetValue(value, "id");
            }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get
            {
                return GetString("hosp_code");
            }
            set
            {
                // No format, null or emptiness check happens on set, so an empty string is handed
                // to SetValue like any other value.
                SetValue(value, "hosp_code");
            }
        }
        /// <summary>
        /// 挂号ID
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get
            {
                return GetString("register_id");
            }
            set
            {
                SetValue(value, "register_id");
            }
        }
        /// <summary>
        /// 病种上传ID
        /// </summary>
        [JsonProperty]
        public string UploadId
        {
            get
            {
                return GetString("upload_id");
            }
            set
            {
                SetValue(value, "upload_id");
            }
        }
        /// <summary>
        /// 操作日期
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? OpDate
        {
            // JavaDateTimeConvert on this property overrides Newtonsoft's default date handling
            // for OpDate alone, so its JSON text form follows that converter while the in-memory
            // value stays a DateTime?. ReflDate, BegnDate and EndDate use the same pairing.
            get
            {
                // The type argument asks for a nullable DateTime, so the property type can carry a
                // missing date as null instead of a default DateTime value.
                return GetValue < DateTime? >("op_date");
            }
            set
            {
                SetValue(value, "op_date");
            }
        }
        /// <summary>
        /// 0-临时，1-正式  0  VARCHAR  是    L
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get
            {
                // Status is text, so the states in the summary are the strings "0" and "1"; a test
                // such as Status == "1" works, while comparing with an integer needs an explicit
                // conversion first.
                return GetString("status");
            }
            set
            {
                SetValue(value, "status");
            }
        }
        /// <summary>
        /// 申请机构编号
        /// </summary>
        [JsonProperty]
        public string ReflinMedinsNo
        {
            get
            {
                // The key is a literal and is not derived from the property name: ReflinMedinsNo
                // uses "refl_medins_no". Renaming the property leaves the key lookups unchanged,
                // but it changes the JSON field name, which follows the property name.
                return GetString("refl_medins_no");
            }
            set
            {
                SetValue(value, "refl_medins_no");
            }
        }
        /// <summary>
        /// 申请机构名称
        /// </summary>
        [JsonProperty]
        public string ReflinMedinsName
        {
            get
            {
                return GetString("refl_medins_name");
            }
            set
            {
                SetValue(value, "refl_medins_name");
            }
        }
        /// <summary>
        /// 医疗机构所在地
        /// </summary>
        [JsonProperty]
        public string MdtrtareaAdmdvs
        {
            get
            {
                return GetString("mdtrtarea_admdvs");
            }
            set
            {
                SetValue(value, "mdtrtarea_admdvs");
            }
        }
        /// <summary>
        /// 标识当前待转出机构与转出医疗机构是否有协议关系
        /// </summary>
        [JsonProperty]
        public string HospAgreReflFlag
        {
            get
            {
                // This flag is typed as a string, not a bool, so it holds whatever text is set;
                // nothing here converts it to true or false. ReflUsedFlag works the same way.
                return GetString("hosp_agre_refl_flag");
            }
            set
            {
                SetValue(value, "hosp_agre_refl_flag");
            }
        }
        /// <summary>
        /// 申请类型
        /// </summary>
        [JsonProperty]
        public string ReflType
        {
            get
            {
                return GetString("refl_type");
            }
            set
            {
                SetValue(value, "refl_type");
            }
        }
        /// <summary>
        /// 申请日期
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? ReflDate
        {
            get
            {
                // ReflDate and OpDate use separate keys, "refl_date" and "op_date", so setting one
                // never changes the other.
                return GetValue < DateTime? >("refl_date");
            }
            set
            {
                SetValue(value, "refl_date");
            }
        }
        /// <summary>
        /// 申请原因
        /// </summary>
        [JsonProperty]
        public string ReflRea
        {
            get
            {
                return GetString("refl_rea");
            }
            set
            {
                SetValue(value, "refl_rea");
            }
        }
        /// <summary>
        /// 申请意见
        /// </summary>
        [JsonProperty]
        public string ReflOpnn
        {
            get
            {
                return GetString("refl_opnn");
            }
            set
            {
                SetValue(value, "refl_opnn");
            }
        }
        /// <summary>
        /// 申请开始日期
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? BegnDate
        {
            get
            {
                // BegnDate and EndDate are independent nullable keys, and nothing in this class
                // checks their order. Either bound can be null on its own, and any rule that the
                // start must not be after the end has to live outside this class.
                return GetValue < DateTime? >("begn_date");
            }
            set
            {
                SetValue(value, "begn_date");
            }
        }
        /// <summary>
        /// 申请结束日期
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? EndDate
        {
            get
            {
                return GetValue < DateTime? >("end_date");
            }
            set
            {
                SetValue(value, "end_date");
            }
        }
        /// <summary>
        /// 存在非本次申请的其他有效转诊记录标志
        /// </summary>
        [JsonProperty]
        public string ReflUsedFlag
        {
            get
            {
                return GetString("refl_used_flag");
            }
            set
            {
                SetValue(value, "refl_used_flag");
            }
        }
        /// <summary>
        /// 操作员工号
        /// </summary>
        [JsonProperty]
        public string OpUserId
        {
            get
            {
                return GetString("op_user_id");
            }
            set
            {
                SetValue(value, "op_user_id");
            }
        }
        /// <summary>
        /// 取消原因
        /// </summary>
        [JsonProperty]
        public string CancelReason
        {
            get
            {
                return GetString("cancel_reason");
            }
            set
            {
                SetValue(value, "cancel_reason");
            }
        }
        /// <summary>
        /// 人员编号
        /// </summary>
        [JsonProperty]
        public string PsnNo
        {
            get
            {
                // The person number is stored as a string, so characters such as leading zeros are
                // kept exactly as set.
                return GetString("psn_no");
            }
            set
            {
                SetValue(value, "psn_no");
            }
        }
        /// <summary>
        /// 医保类型
        /// </summary>
        [JsonProperty]
        public string Insutype
        {
            get
            {
                return GetString("insutype");
            }
            set
            {
                SetValue(value, "insutype");
            }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty]
        public string Tel
        {
            get
            {
                return GetString("tel");
            }
            set
            {
                SetValue(value, "tel");
            }
        }
        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty]
        public string Addr
        {
            get
            {
                return GetString("addr");
            }
            set
            {
                SetValue(value, "addr");
            }
        }
        /// <summary>
        /// 户籍类型
        /// </summary>
        [JsonProperty]
        public string InsuOptins
        {
            get
            {
                return GetString("insu_optins");
            }
            set
            {
                SetValue(value, "insu_optins");
            }
        }
        /// <summary>
        /// 诊断代码
        /// </summary>
        [JsonProperty]
        public string DiagCode
        {
            get
            {
                // DiagCode and DiagName are separate keys, and nothing here keeps them in step;
                // setting one leaves the other unchanged.
                return GetString("diag_code");
            }
            set
            {
                SetValue(value, "diag_code");
            }
        }
        /// <summary>
        /// 诊断名称
        /// </summary>
        [JsonProperty]
        public string DiagName
        {
            get
            {
                return GetString("diag_name");
            }
            set
            {
                SetValue(value, "diag_name");
            }
        }
        /// <summary>
        /// 异地申报认定/鉴定病情理由(详细补充描述)
        /// </summary>
        [JsonProperty]
        public string DiseCondDscr
        {
            get
            {
                // This free-text reason goes through the same unchecked string path as the short
                // codes, and this class enforces no length limit on it.
                return GetString("dise_cond_dscr");
            }
            set
            {
                SetValue(value, "dise_cond_dscr");
            }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public string PatientName
        {
            get
            {
                // PatientName is a plain string key like the others and gets no trimming or
                // normalization on read or write.
                return GetString("patient_name");
            }
            set
            {
                SetValue(value, "patient_name");
            }
        }
        /// <summary>
        /// The constructor sets no keys and calls no helpers, so a new instance exposes only what
        /// DictionaryModel's own construction provides. Properties are filled later through their
        /// setters or during deserialization, and Newtonsoft can create the object through this
        /// public parameterless constructor.
        /// </summary>
        public ZyPatientZyba()
        {
        }
    }
}
