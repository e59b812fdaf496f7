/*
 * Exposes one medical-record entry as typed properties over a string-keyed store inherited from
 * DictionaryModel. Each getter reads, and each setter writes, a single entry named by a snake_case
 * key, so the property and the key must stay paired. Every property carries JsonProperty for
 * Newtonsoft.Json serialization. Boolean and date properties also name converters that shape their
 * JSON form. Required values use the base class's typed helpers, while optional values are read
 * raw and cast to a nullable type.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Model
{
    /// <summary>
    /// No fields are declared here, so every value lives in the inherited store. Two instances
    /// share nothing unless the base class shares its storage.
    /// </summary>
    public class CaseModel : DictionaryModel
    {
        /// <summary>
        /// java字段注释：患者信息id
        /// </summary>
        [JsonProperty]
        public long PatientId
        {
            // Setting PatientId = 42 stores 42 under "patient_id", and this getter then reads that
            // same key back through GetLong. A key spelled differently here from the setter would
            // make the property lose what it wrote.
            get { return GetLong("patient_id"); }
            // Setters pass the value and the key straight to SetValue without any checks, so
            // negative or zero ids are stored as given.
            set { SetValue(value, "patient_id"); }
        }
        /// <summary>
        /// java字段注释：病历模板id
        /// </summary>
        [JsonProperty]
        public int DocId
        {
            get { return GetInt("doc_id"); }
            set { SetValue(value, "doc_id"); }
        }
        /// <summary>
        /// java字段注释：病历目录id
        /// </summary>
        [JsonProperty]
        public int DirId
        {
            get { return GetInt("dir_id"); }
            set { SetValue(value, "dir_id"); }
        }
        /// <summary>
        /// java字段注释：病历名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }
        /// <summary>
        /// java字段注释：排序
        /// </summary>
        [JsonProperty]
        public int Idx
        {
            get { return GetInt("idx"); }
            set { SetValue(value, "idx"); }
        }
        /// <summary>
        /// java字段注释：备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("remark"); }
            set { SetValue(value, "remark"); }
        }
        /// <summary>
        /// java字段注释：删除标志（1 已删除 0 未删除）
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDel
        {
            // JavaBoolConvert applies only when Newtonsoft.Json reads or writes this property; the
            // store itself holds the value as this getter and setter pass it.
            get { return GetBool("is_del"); }
            // Only "is_del" is written here; DelDate is a separate entry and does not change when
            // this flag is set or cleared.
            set { SetValue(value, "is_del"); }
        }
        /// <summary>
        /// java字段注释：删除日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? DelDate
        {
            // Optional dates skip the typed helpers and cast the raw stored object, so the entry
            // must hold either null or a DateTime for the cast to succeed.
            get { return (DateTime?)GetValue("del_date"); }
            set { SetValue(value, "del_date"); }
        }
        /// <summary>
        /// java字段注释：是否已打印（1 已打印  0 未打印）
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPrint
        {
            get { return GetBool("is_print"); }
            set { SetValue(value, "is_print"); }
        }
        /// <summary>
        /// java字段注释：创建人id
        /// </summary>
        [JsonProperty]
        public long CreateUserId
        {
            get { return GetLong("create_user_id"); }
            set { SetValue(value, "create_user_id"); }
        }
        /// <summary>
        /// java字段注释：创建人名称
        /// </summary>
        [JsonProperty]
        public string CreateUserName
        {
            get { return GetString("create_user_name"); }
            set { SetValue(value, "create_user_name"); }
        }
        /// <summary>
        /// java字段注释：创建时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime CreateDate
        {
            // CreateDate is non-nullable and goes through GetDateTime, so it never yields null,
            // unlike the optional dates that use a raw cast.
            get { return GetDateTime("create_date"); }
            set { SetValue(value, "create_date"); }
        }
        /// <summary>
        /// java字段注释：打印日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PrintDate
        {
            get { return (DateTime?)GetValue("print_date"); }
            set { SetValue(value, "print_date"); }
        }
        /// <summary>
        /// java字段注释：最后更新人id
        /// </summary>
        [JsonProperty]
        public long LastUserId
        {
            get { return GetLong("last_user_id"); }
            set { SetValue(value, "last_user_id"); }
        }
        /// <summary>
        /// java字段注释：最后更新人
        /// </summary>
        [JsonProperty]
        public string LastUserName
        {
            get { return GetString("last_user_name"); }
            set { SetValue(value, "last_user_name"); }
        }
        /// <summary>
        /// java字段注释：最后更新时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime LastDate
        {
            get { return GetDateTime("last_date"); }
            set { SetValue(value, "last_date"); }
        }
        /// <summary>
        /// java字段注释：template_id
        /// </summary>
        [JsonProperty]
        public long? TemplateId
        {
            // The cast to long? succeeds only if the stored object is null or a boxed long. A
            // boxed int under this key would make the getter throw rather than convert.
            get { return (long?)GetValue("template_id"); }
            set { SetValue(value, "template_id"); }
        }
        /// <summary>
        /// java字段注释：lock_user_id
        /// </summary>
        [JsonProperty]
        public long? LockUserId
        {
            // The lock holder is kept as an id only, with no name or time entries beside it.
            get { return (long?)GetValue("lock_user_id"); }
            set { SetValue(value, "lock_user_id"); }
        }
        /// <summary>
        /// java字段注释：状态（0: 创建 1:编辑中  2:已保存   3:已签字   4:已授权）
        /// </summary>
        [JsonProperty]
        public int Status
        {
            // The setter stores any int, so values outside the listed states are accepted and kept
            // unchanged.
            get { return GetInt("status"); }
            set { SetValue(value, "status"); }
        }
        /// <summary>
        /// java字段注释：sign_user_id
        /// </summary>
        [JsonProperty]
        public long? SignUserId
        {
            // Signing fields, like the audit fields below, are independent entries. Setting Status
            // to a signed or audited value does not fill them in, and filling them in does not
            // change Status.
            get { return (long?)GetValue("sign_user_id"); }
            set { SetValue(value, "sign_user_id"); }
        }
        /// <summary>
        /// java字段注释：sign_user_name
        /// </summary>
        [JsonProperty]
        public string SignUserName
        {
            get { return GetString("sign_user_name"); }
            set { SetValue(value, "sign_user_name"); }
        }
        /// <summary>
        /// java字段注释：sign_date
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SignDate
        {
            get { return (DateTime?)GetValue("sign_date"); }
            set { SetValue(value, "sign_date"); }
        }
        /// <summary>
        /// java字段注释：授权人
        /// </summary>
        [JsonProperty]
        public long? AuditUserId
        {
            get { return (long?)GetValue("audit_user_id"); }
            set { SetValue(value, "audit_user_id"); }
        }
        /// <summary>
        /// java字段注释：授权人姓名
        /// </summary>
        [JsonProperty]
        public string AuditUserName
        {
            get { return GetString("audit_user_name"); }
            set { SetValue(value, "audit_user_name"); }
        }
        /// <summary>
        /// java字段注释：授权时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AuditDate
        {
            get { return (DateTime?)GetValue("audit_date"); }
            set { SetValue(value, "audit_date"); }
        }
        /// <summary>
        /// java字段注释：standard_id
        /// </summary>
        [JsonProperty]
        public long StandardId
        {
            // Unlike TemplateId, this id is non-nullable and is read through GetLong, so callers
            // cannot tell an absent value from whatever GetLong returns.
            get { return GetLong("standard_id"); }
            set { SetValue(value, "standard_id"); }
        }
        /// <summary>
        /// java字段注释：hosp_code
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hosp_code"); }
            set { SetValue(value, "hosp_code"); }
        }
        /// <summary>
        /// java字段注释：记录当前是否为空白页
        /// </summary>
        [JsonProperty]
        public int? NowPageType
        {
            // The flag is stored as a nullable int rather than a bool, and it is read with a raw
            // cast, so the entry must hold null or a boxed int.
            get { return (int?)GetValue("now_page_type"); }
            set { SetValue(value, "now_page_type"); }
        }
        /// <summary>
        /// java字段注释：模版版本号
        /// </summary>
        [JsonProperty]
        public long? DocVersion
        {
            get { return (long?)GetValue("doc_version"); }
            set { SetValue(value, "doc_version"); }
        }

        /// <summary>
        /// java字段注释：内容
        /// </summary>
        [JsonProperty]
        public string Content
        {
            // Content is kept as one string entry, and it is serialized together with every other
            // property of the model.
            get { return GetString("content"); }
            set { SetValue(value, "content"); }
        }

        /// <summary>
        /// java字段注释：打印纸张(记录打印纸张字典code方便后面维护)
        /// </summary>
        [JsonProperty]
        public string PaperCode
        {
            get { return GetString("paper_code"); }
            set { SetValue(value, "paper_code"); }
        }
        /// <summary>
        /// java字段注释：打印方向(横向打印或纵向打印，是否启用横向打印  0-否 1-是)
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public int PrintOrientation
        {
            // The JSON attribute names JavaBoolConvert, but the property type and storage are int,
            // read through GetInt.
            get { return GetInt("print_orientation"); }
            set { SetValue(value, "print_orientation"); }
        }
        /// <summary>
        /// java字段注释：左边距
        /// </summary>
        [JsonProperty]
        public int Left
        {
            // The four page margins and the header and footer margins are plain ints with their
            // own keys. Nothing here checks them against each other or against the paper size
            // named by PaperCode.
            get { return GetInt("left"); }
            set { SetValue(value, "left"); }
        }
        /// <summary>
        /// java字段注释：下边距
        /// </summary>
        [JsonProperty]
        public int Bottom
        {
            get { return GetInt("bottom"); }
            set { SetValue(value, "bottom"); }
        }
        /// <summary>
        /// java字段注释：上边距
        /// </summary>
        [JsonProperty]
        public int Top
        {
            get { return GetInt("top"); }
            set { SetValue(value, "top"); }
        }
        /// <summary>
        /// java字段注释：右边距
        /// </summary>
        [JsonProperty]
        public int Right
        {
            get { return GetInt("right"); }
            set { SetValue(value, "right"); }
        }
        /// <summary>
        /// java字段注释：页眉边距
        /// </summary>
        [JsonProperty]
        public int MarginHeader
        {
            get { return GetInt("margin_header"); }
            set { SetValue(value, "margin_header"); }
        }
        /// <summary>
        /// java字段注释：页脚边距
        /// </summary>
        [JsonProperty]
        public int MarginFooter
        {
            get { return GetInt("margin_footer"); }
            set { SetValue(value, "margin_footer"); }
        }
        /// <summary>
        /// java字段注释：页眉id
        /// </summary>
        [JsonProperty]
        public string HeaderId
        {
            // Header and footer each keep their id and their content as separate string entries,
            // so changing one id leaves the stored content unchanged.
            get { return GetString("header_id"); }
            set { SetValue(value, "header_id"); }
        }
        /// <summary>
        /// java字段注释：页眉内容
        /// </summary>
        [JsonProperty]
        public string HeaderContent
        {
            get { return GetString("header_content"); }
            set { SetValue(value, "header_content"); }
        }
        /// <summary>
        /// java字段注释：页脚id
        /// </summary>
        [JsonProperty]
        public string FooterId
        {
            get { return GetString("footer_id"); }
            set { SetValue(value, "footer_id"); }
        }
        /// <summary>
        /// java字段注释：页脚内容
        /// </summary>
        [JsonProperty]
        public string FooterContent
        {
            get { return GetString("footer_content"); }
            set { SetValue(value, "footer_content"); }
        }
        /// <summary>
        /// java字段注释：起始页码
        /// </summary>
        [JsonProperty]
        public int StartPageNo
        {
            // The starting page number is stored as given, with no lower bound, and it is read
            // back through GetInt.
            get { return GetInt("start_page_no"); }
            set { SetValue(value, "start_page_no"); }
        }
    }
}
