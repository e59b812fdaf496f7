/*
 * Stores one case record as keyed entries inherited from DictionaryModel, and each property reads
 * and writes one entry whose key matches its own name. Non-nullable numbers, text, flags and times
 * are read through the typed getters GetLong, GetInt, GetString, GetBool and GetDateTime. Every
 * nullable property instead casts the raw result of GetValue. Every setter passes the value first
 * and the key second to SetValue. All properties are marked for Json.NET serialization, and each
 * flag and time field also carries the JavaBoolConvert or JavaDateTimeConvert converter.
 */
#region 引用类
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
#endregion
namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 类  名：CaseInfo
    /// 描  述：病历类
    /// </summary>
    public class CaseInfo : DictionaryModel
    {
        #region 属性(Prioperties)
        /// <summary>
        /// 病人编号
        /// </summary>
        [JsonProperty]
        public Int64 PatientId
        {
            // The key is a string literal that the setter below repeats, so renaming the property
            // alone leaves the data under the old key "PatientId".
            get
            {
                return GetLong("PatientId");
            }
            set
            {
                // The value goes before the key, which is the argument order SetValue takes
                // throughout this class.
                SetValue(value, "PatientId");
            }
        }
        /// <summary>
        /// 是否结构(表格)病历, as on CaseType
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsXd { get { return GetBool(nameof(IsXd)); } set { SetValue(value, nameof(IsXd)); } }
        /// <summary>
        /// 病历定义编号
        /// </summary>
        [JsonProperty]
        public int DocId
        {
            // The definition number is read with GetInt as a 32-bit value, while patient, user and
            // standard ids are read with GetLong.
            get
            {
                return GetInt("DocId");
            }
            set
            {
                SetValue(value, "DocId");
            }
        }

        /// <summary>
        /// 所属病历目录编号
        /// </summary>
        [JsonProperty]
        public int DirId
        {
            // The directory number is also read with GetInt, so it shares the 32-bit range of
            // DocId.
            get
            {
                return GetInt("DirId");
            }
            set
            {
                SetValue(value, "DirId");
            }
        }
        /// <summary>
        /// 病历名称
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
        /// JsonProperty still applies to Idx even though it sits above the XML doc comment, because
        /// an attribute targets the next member whatever comments come between.
        /// </summary>
        [JsonProperty]
        /// <summary>
        /// 序号，主要用于动态病历时进行区分病历
        /// </summary>
        public int Idx
        {
            get
            {
                // Idx is a plain int entry, and nothing here keeps it unique among records.
                return GetInt("Idx");
            }
            set
            {
                SetValue(value, "Idx");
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
        /// 是否已被删除
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsDel
        {
            // The delete flag is its own entry, separate from Status and DelDate, and setting it
            // here changes neither of them.
            get
            {
                return GetBool("IsDel");
            }
            set
            {
                SetValue(value, "IsDel");
            }
        }

        /// <summary>
        /// 被删除的时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? DelDate
        {
            get
            {
                // If GetValue returns object, this cast is an unboxing conversion: it yields null
                // when the entry holds null and succeeds only for a boxed DateTime, and any other
                // stored type throws InvalidCastException.
                return (DateTime? )GetValue("DelDate");
            }
            set
            {
                SetValue(value, "DelDate");
            }
        }
        /// <summary>
        /// 是否打印具有签名的文件
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsPrint
        {
            get
            {
                // The print flag is independent of PrintDate, so either one can be set without the
                // other.
                return GetBool("IsPrint");
            }
            set
            {
                SetValue(value, "IsPrint");
            }
        }
        /// <summary>
        /// 创建人编号
        /// </summary>
        [JsonProperty]
        public Int64 CreateUserId
        {
            get
            {
                // Creator and last-editor ids are non-nullable and read with GetLong, unlike the
                // lock, sign and audit ids, which are nullable casts of GetValue.
                return GetLong("CreateUserId");
            }
            set
            {
                SetValue(value, "CreateUserId");
            }
        }
        /// <summary>
        /// 创建人
        /// </summary>
        [JsonProperty]
        public string CreateUserName
        {
            get
            {
                return GetString("CreateUserName");
            }
            set
            {
                SetValue(value, "CreateUserName");
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime CreateDate
        {
            get
            {
                // CreateDate is read with GetDateTime and cannot be null, so callers always
                // receive a DateTime value rather than a missing one.
                return GetDateTime("CreateDate");
            }
            set
            {
                SetValue(value, "CreateDate");
            }
        }
        /// <summary>
        /// 打印时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? PrintDate
        {
            get
            {
                // The print time follows the same unboxing rule as DelDate, so only null or a
                // boxed DateTime can be stored here safely.
                return (DateTime? )GetValue("PrintDate");
            }
            set
            {
                SetValue(value, "PrintDate");
            }
        }
        /// <summary>
        ///最后修改人id
        /// </summary>
        [JsonProperty]
        public Int64 LastUserId
        {
            get
            {
                return GetLong("LastUserId");
            }
            set
            {
                SetValue(value, "LastUserId");
            }
        }
        /// <summary>
        ///最后修改人
        /// </summary>
        [JsonProperty]
        public string LastUserName
        {
            get
            {
                return GetString("LastUserName");
            }
            set
            {
                SetValue(value, "LastUserName");
            }
        }
        /// <summary>
        ///最后编辑时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime LastDate
        {
            get
            {
                // LastDate is non-nullable and read with GetDateTime, just like CreateDate.
                return GetDateTime("LastDate");
            }
            set
            {
                SetValue(value, "LastDate");
            }
        }
        /// <summary>
        ///关联的模板编号
        /// </summary>
        [JsonProperty]
        public Int64? TemplateId
        {
            get
            {
                // The Int64? cast unboxes as well, so a stored boxed Int32 (for example 5 rather
                // than 5L) would throw instead of widening, and writers must store 64-bit values
                // or null.
                return (Int64? )GetValue("TemplateId");
            }
            set
            {
                SetValue(value, "TemplateId");
            }
        }
        /// <summary>
        ///锁定用户编号
        /// </summary>
        [JsonProperty]
        public Int64? LockUserId
        {
            get
            {
                // The lock holder follows the same Int64 rule, and nothing here ties a non-null
                // value to any particular Status code.
                return (Int64? )GetValue("LockUserId");
            }
            set
            {
                SetValue(value, "LockUserId");
            }
        }
        /// <summary>
        ///状态 -1删除 0新建 1锁定 2已签名 3提交审核 4审核通过 5审核不通过
        /// </summary>
        [JsonProperty]
        public int Status
        {
            get
            {
                // Status is a plain int, so the getter returns whatever integer is stored,
                // including values outside the codes listed above.
                return GetInt("Status");
            }
            set
            {
                SetValue(value, "Status");
            }
        }
        /// <summary>
        ///签名医生Id
        /// </summary>
        [JsonProperty]
        public Int64? SignUserId
        {
            get
            {
                // The signing doctor's id uses the same Int64 unboxing cast, so a null result
                // means no id is stored.
                return (Int64? )GetValue("SignUserId");
            }
            set
            {
                SetValue(value, "SignUserId");
            }
        }
        /// <summary>
        ///签名医生
        /// </summary>
        [JsonProperty]
        public string SignUserName
        {
            get
            {
                return GetString("SignUserName");
            }
            set
            {
                SetValue(value, "SignUserName");
            }
        }
        /// <summary>
        ///签名日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? SignDate
        {
            get
            {
                // The sign time is a nullable cast like DelDate, and SignUserId, SignUserName and
                // SignDate are separate entries that the code never updates together.
                return (DateTime? )GetValue("SignDate");
            }
            set
            {
                SetValue(value, "SignDate");
            }
        }
        /// <summary>
        ///审核用户编号
        /// </summary>
        [JsonProperty]
        public Int64? AuditUserId
        {
            get
            {
                // The audit user's id follows the same Int64 unboxing rule as TemplateId.
                return (Int64? )GetValue("AuditUserId");
            }
            set
            {
                SetValue(value, "AuditUserId");
            }
        }
        /// <summary>
        ///审核人
        /// </summary>
        [JsonProperty]
        public string AuditUserName
        {
            get
            {
                return GetString("AuditUserName");
            }
            set
            {
                SetValue(value, "AuditUserName");
            }
        }
        /// <summary>
        ///审核时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? AuditDate
        {
            get
            {
                // The audit time is cast like the other nullable dates, and it is filled in
                // independently of AuditUserId.
                return (DateTime? )GetValue("AuditDate");
            }
            set
            {
                SetValue(value, "AuditDate");
            }
        }
        /// <summary>
        ///标准编号
        /// </summary>
        [JsonProperty]
        public Int64 StandardId
        {
            get
            {
                // StandardId is non-nullable and read with GetLong, unlike TemplateId, which can
                // be null.
                return GetLong("StandardId");
            }
            set
            {
                SetValue(value, "StandardId");
            }
        }
        /// <summary>
        ///医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get
            {
                // The hospital code is read as a string with GetString, with no format check here.
                return GetString("HospCode");
            }
            set
            {
                SetValue(value, "HospCode");
            }
        }
        /// <summary>
        ///页码类型
        /// </summary>
        [JsonProperty]
        public int? NowPageType
        {
            get
            {
                // The int? cast accepts only a boxed Int32 or null, so a boxed Int64 stored here
                // would throw.
                return (int? )GetValue("NowPageType");
            }
            set
            {
                SetValue(value, "NowPageType");
            }
        }
        /// <summary>
        ///使用病历版本
        /// </summary>
        [JsonProperty]
        public Int64? DocVersion
        {
            get
            {
                // DocVersion is a nullable Int64 read like TemplateId, so a 32-bit value stored
                // here would fail to unbox.
                return (Int64? )GetValue("DocVersion");
            }
            set
            {
                SetValue(value, "DocVersion");
            }
        }
        #endregion
    }
}
