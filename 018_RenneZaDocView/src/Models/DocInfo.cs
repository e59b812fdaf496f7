/*
 * Describes one patient document record: its owner, directory, ordering, deletion and printing
 * state, and the create, edit, lock, sign and audit trail. Each field is stored as a keyed value
 * in the base dictionary model and serialized to JSON by property. Non-nullable fields go through
 * typed getters such as GetLong, GetInt and GetDateTime. Optional fields are read by casting the
 * raw stored object to a nullable type. Boolean and date fields carry JavaBoolConvert or
 * JavaDateTimeConvert for their JSON conversion.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 患者文档实体
    /// </summary>
    public class DocInfo : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 就诊患者ID
        /// </summary>
        [JsonProperty]
        public long PatientId { 
            // The getter and setter must name the same key, so changing it on only one side splits
            // the field into two separate stored entries.
            get { return GetLong("PatientId"); }
            set { SetValue(value, "PatientId"); }
        }
        /// <summary>
        /// 文档ID
        /// </summary>
        [JsonProperty]
        public int DocId
        {
            get { return GetInt("DocId"); }
            set { SetValue(value, "DocId"); }
        }
        /// <summary>
        /// 病历目录ID
        /// </summary>
        [JsonProperty]
        public int DirId
        {
            get { return GetInt("DirId"); }
            set { SetValue(value, "DirId"); }
        }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public int Idx
        {
            get { return GetInt("Idx"); }
            set { SetValue(value, "Idx"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }
        /// <summary>
        /// 是否删除
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert)), JsonProperty]
        public bool IsDel
        {
            // IsDel and DelDate use separate keys, and setting one does not touch the other in
            // this class, so keeping them consistent is left to the caller.
            get { return GetBool("IsDel"); }
            set { SetValue(value, "IsDel"); }
        }
        /// <summary>
        /// 删除日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime? DelDate
        {
            // Unboxing cast: the stored object must be null or a boxed DateTime, which gives null
            // or the date, and any other stored type throws InvalidCastException. The same rule
            // holds for every nullable property in this class, each with its own exact type.
            get { return (DateTime?)GetValue("DelDate"); }
            set { SetValue(value, "DelDate"); }
        }
        /// <summary>
        /// 是否打印
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert)), JsonProperty]
        public bool IsPrint
        {
            get { return GetBool("IsPrint"); }
            set { SetValue(value, "IsPrint"); }
        }
        /// <summary>
        /// 创建者
        /// </summary>
        [JsonProperty]
        public long CreateUserId
        {
            get { return GetLong("CreateUserId"); }
            set { SetValue(value, "CreateUserId"); }
        }
        /// <summary>
        /// 创建者名称
        /// </summary>
        [JsonProperty]
        public string CreateUserName
        {
            get { return GetString("CreateUserName"); }
            set { SetValue(value, "CreateUserName"); }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime CreateDate
        {
            // CreateDate and LastDate are non-nullable and go through GetDateTime, unlike the
            // optional delete, print, sign and audit dates, which are read by cast.
            get { return GetDateTime("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }
        /// <summary>
        /// 打印日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime? PrintDate
        {
            get { return (DateTime?)GetValue("PrintDate"); }
            set { SetValue(value, "PrintDate"); }
        }
        /// <summary>
        /// 修改者
        /// </summary>
        [JsonProperty]
        public long LastUserId
        {
            get { return GetLong("LastUserId"); }
            set { SetValue(value, "LastUserId"); }
        }
        /// <summary>
        /// 修改者名称
        /// </summary>
        [JsonProperty]
        public string LastUserName
        {
            get { return GetString("LastUserName"); }
            set { SetValue(value, "LastUserName"); }
        }
        /// <summary>
        /// 最后修改日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime LastDate
        {
            get { return GetDateTime("LastDate"); }
            set { SetValue(value, "LastDate"); }
        }
        /// <summary>
        /// 创建时的模板ID
        /// </summary>
        [JsonProperty]
        public long? TemplateId
        {
            // Because this is long?, a boxed int stored under this key, for example 5 rather than
            // 5L, fails the unboxing cast even though the number fits.
            get { return (long?)GetValue("TemplateId"); }
            set { SetValue(value, "TemplateId"); }
        }
        /// <summary>
        /// 锁定人
        /// </summary>
        [JsonProperty]
        public long? LockUserId
        {
            get { return (long?)GetValue("LockUserId"); }
            set { SetValue(value, "LockUserId"); }
        }
        /// <summary>
        /// 文档状态 
        /// </summary>
        [JsonProperty]
        public int Status
        {
            // Status is a plain int read through GetInt, and this class gives its values no
            // meaning or range.
            get { return GetInt("Status"); }
            set { SetValue(value, "Status"); }
        }
        /// <summary>
        /// 签名人
        /// </summary>
        [JsonProperty]
        public long? SignUserId
        {
            // Signing and auditing each keep an id, a name and a date under three separate keys
            // that are set independently.
            get { return (long?)GetValue("SignUserId"); }
            set { SetValue(value, "SignUserId"); }
        }
        /// <summary>
        /// 签名人
        /// </summary>
        [JsonProperty]
        public string SignUserName
        {
            get { return GetString("SignUserName"); }
            set { SetValue(value, "SignUserName"); }
        }
        /// <summary>
        /// 签名日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime? SignDate
        {
            get { return (DateTime?)GetValue("SignDate"); }
            set { SetValue(value, "SignDate"); }
        }
        /// <summary>
        /// 批准人
        /// </summary>
        [JsonProperty]
        public long? AuditUserId
        {
            get { return (long?)GetValue("AuditUserId"); }
            set { SetValue(value, "AuditUserId"); }
        }
        /// <summary>
        /// 批准人
        /// </summary>
        [JsonProperty]
        public string AuditUserName
        {
            get { return GetString("AuditUserName"); }
            set { SetValue(value, "AuditUserName"); }
        }
        /// <summary>
        /// 批准日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime? AuditDate
        {
            get { return (DateTime?)GetValue("AuditDate"); }
            set { SetValue(value, "AuditDate"); }
        }

        /// <summary>
        /// StandardId is non-nullable and read through GetLong, while TemplateId is read by cast
        /// and may be null.
        /// </summary>
        [JsonProperty]
        public long StandardId
        {
            get { return GetLong("StandardId"); }
            set { SetValue(value, "StandardId"); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString("HospCode"); }
            set { SetValue(value, "HospCode"); }
        }

        [JsonProperty]
        public int? NowPageType
        {
            // int? cast: a boxed long stored here would throw, since unboxing needs the exact type
            // int.
            get { return (int?)GetValue("NowPageType"); }
            set { SetValue(value, "NowPageType"); }
        }
        /// <summary>
        /// 文档版本号
        /// </summary>
        [JsonProperty]
        public long? DocVersion
        {
            // DocVersion follows the same rule as TemplateId, so the stored value must be a boxed
            // long or null.
            get { return (long?)GetValue("DocVersion"); }
            set { SetValue(value, "DocVersion"); }
        }

    }
}
