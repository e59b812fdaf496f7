/*
 * Defines JSON request bodies for a signing exchange and a dictionary-backed record model.
 * YxSignRequestPdf and YxSignRequest are plain auto-property classes, and each of their members is
 * marked for Newtonsoft.Json serialization under its own property name. The first carries a base64
 * PDF with signing areas, while the second carries a precomputed hash instead of the document.
 * MaintainRecord keeps no fields of its own. Each of its properties reads and writes a
 * string-keyed entry in its DictionaryModel base through a typed getter and SetValue, so the key
 * strings, not the property names, decide where each value lives.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// Both request classes share the identifier, patient, subject and recipe-time fields. This one
    /// adds Diagnose, the PDF content and the Roles list, and has no hash, grant, tag or remark
    /// fields, so it is the one to fill when the document itself is sent rather than a digest of
    /// it.
    /// </summary>
    public class YxSignRequestPdf
    {
        [JsonProperty]
        public string UrId { get; set; }
        [JsonProperty]
        public string OpenId { get; set; }
        [JsonProperty]
        public string PatientName { get; set; }
        [JsonProperty]
        public string PatientAge { get; set; }
        [JsonProperty]
        public string PatientSex { get; set; }
        [JsonProperty]
        public string PatientCardType { get; set; }
        [JsonProperty]
        public string PatientCard { get; set; }
        [JsonProperty]
        public string RecipeTime { get; set; }
        [JsonProperty]
        public string Subject { get; set; }
        [JsonProperty]
        public string Diagnose { get; set; }
        /// <summary>
        /// base64后的pdf
        /// </summary>
        [JsonProperty]
        public string PdfBase64 { get; set; }
        /// <summary>
        /// 签署区域
        /// </summary>
        [JsonProperty]
        public List<YxSignRequestPdfAreaInfo> Roles { get; set; }
    }

    /// <summary>
    /// Every value here is a string, including age and recipe time, so this class applies no date
    /// or number formatting; the text the caller sets is what gets serialized.
    /// </summary>
    public class YxSignRequest
    {
        /// <summary> 
        /// 交易流水号
        /// </summary> 
        [JsonProperty]
        public string UrId { get; set; }
        /// <summary> 
        /// 被授权医生openid
        /// </summary> 
        [JsonProperty]
        public string OpenId { get; set; }
        /// <summary> 
        /// 授权医生openid
        /// </summary> 
        [JsonProperty]
        public string GrantOpenId { get; set; }
        /// <summary> 
        /// 患者姓名
        /// </summary> 
        [JsonProperty]
        public string PatientName { get; set; }
        /// <summary> 
        /// 患者年龄
        /// </summary> 
        [JsonProperty]
        public string PatientAge { get; set; }
        /// <summary> 
        /// 患者性别
        /// </summary> 
        [JsonProperty]
        public string PatientSex { get; set; }
        /// <summary> 
        /// 患者证件类型
        /// </summary> 
        [JsonProperty]
        public string PatientCardType { get; set; }
        /// <summary> 
        /// 患者证件号
        /// </summary> 
        [JsonProperty]
        public string PatientCard { get; set; }
        /// <summary> 
        /// 处方开具日期
        /// </summary> 
        [JsonProperty]
        public string RecipeTime { get; set; }
        /// <summary> 
        /// 摘要的sha256 摘要格式文档：签名值的SHA256，摘要文件签名采用的签名算法及签名时间、待签名摘要（hash256）的生成，参考标签盒签名文档
        /// </summary> 
        [JsonProperty]
        public string HashValue { get; set; }
        /// <summary> 
        /// hash算法: sha256
        /// </summary> 
        [JsonProperty]
        public string HashType { get; set; }
        /// <summary>
        /// 科室
        /// </summary>
        [JsonProperty]
        public string Subject { get; set; }
        /// <summary> 
        /// 处方标记，预留参数，诊断时传“诊断”
        /// </summary> 
        [JsonProperty]
        public string Tag { get; set; }
        /// <summary>
        /// 处方备注
        /// </summary>
        [JsonProperty]
        public string Remarks { get; set; }       
    }

    /// <summary>
    /// Keys match property names except for IsSelected. Because the values sit in the base
    /// dictionary rather than in backing fields, two properties given the same key would read and
    /// overwrite one shared entry.
    /// </summary>
    public class MaintainRecord : DictionaryModel
    {
        /// <summary>
        /// 补录接口中使用
        /// </summary>
        public bool IsSelected
        {
            // Stored under "Selected", not "IsSelected", and this is the only property in the
            // class without a JsonProperty attribute. Code that reads the dictionary directly must
            // use the "Selected" key.
            get { return GetBool("Selected"); }
            set { SetValue(value, "Selected"); }
        }
        /// <summary>
        /// 是否已经补录 0未补录 1已补录 补录接口中使用
        /// </summary>
        [JsonProperty]
        public int IsMaintain
        {
            // Kept as an int flag rather than a bool. The summary names 0 and 1, but nothing in
            // this setter restricts the value to those two.
            get { return GetInt("IsMaintain"); }
            set { SetValue(value, "IsMaintain"); }
        }
        /// <summary>
        /// 记录ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }
        /// <summary>
        /// 器材名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }
        /// <summary>
        /// 该期间结存数量
        /// </summary>
        [JsonProperty]
        public long CurrentLeft
        {
            // Held as a long, so quantities beyond the int range can be represented. What the
            // getter returns for a missing key depends on GetLong in the base class.
            get { return GetLong("CurrentLeft"); }
            set { SetValue(value, "CurrentLeft"); }
        }
        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty]
        public string Spec
        {
            get { return GetString("Spec"); }
            set { SetValue(value, "Spec"); }
        }
        /// <summary>
        /// 货号
        /// </summary>
        [JsonProperty]
        public string ProductNo
        {
            get { return GetString("ProductNo"); }
            set { SetValue(value, "ProductNo"); }
        }
        /// <summary>
        /// 注册证号
        /// </summary>
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return GetString("ApprovalNumber"); }
            set { SetValue(value, "ApprovalNumber"); }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        [JsonProperty]
        public string UserName
        {
            get { return GetString("UserName"); }
            set { SetValue(value, "UserName"); }
        }
        /// <summary>
        /// 有效期
        /// </summary>
        [JsonProperty]
        public string ExpDate
        {
            // The expiry date is kept as text, unlike MaintainDate and CreateDate, so no date
            // parsing or validation happens on this path.
            get { return GetString("ExpDate"); }
            set { SetValue(value, "ExpDate"); }
        }

        /// <summary>
        /// 入库日期
        /// </summary>
        [JsonProperty]
        public DateTime? MaintainDate
        {
            // The explicit cast unboxes the stored object. It yields null when the entry is null
            // and the date when a DateTime was stored, but any other stored type, such as a date
            // string, throws InvalidCastException.
            get { return (DateTime?)GetValue("MaintainDate"); }
            set { SetValue(value, "MaintainDate"); }
        }

        /// <summary>
        /// 齐全程度
        /// </summary>
        [JsonProperty]
        public string Completeness
        {
            get { return GetString("Completeness"); }
            set { SetValue(value, "Completeness"); }
        }

        /// <summary>
        /// 完好程度
        /// </summary>
        [JsonProperty]
        public string Definition
        {
            get { return GetString("Definition"); }
            set { SetValue(value, "Definition"); }
        }
        /// <summary>
        /// 损坏程度	
        /// </summary>
        [JsonProperty]
        public string DamageDegree
        {
            get { return GetString("DamageDegree"); }
            set { SetValue(value, "DamageDegree"); }
        }
        /// <summary>
        /// 包装颜色
        /// </summary>
        [JsonProperty]
        public string PackageColor
        {
            get { return GetString("PackageColor"); }
            set { SetValue(value, "PackageColor"); }
        }

        /// <summary>
        /// 处理措施
        /// </summary>
        [JsonProperty]
        public string Measures
        {
            get { return GetString("Measures"); }
            set { SetValue(value, "Measures"); }
        }


        /// <summary>
        /// 登账日期
        /// </summary>
        [JsonProperty]
        public DateTime? CreateDate
        {
            // The same unboxing rule as MaintainDate applies here. Setting a DateTime through this
            // property keeps the getter working, while storing another type under this key by
            // other means makes the getter throw.
            get { return (DateTime?)GetValue("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }
        /// <summary>
        /// 批号
        /// </summary>
        [JsonProperty]
        public string ProduceDate
        {
            get { return GetString("ProduceDate"); }
            set { SetValue(value, "ProduceDate"); }
        }

        /// <summary>
        /// 生产厂家
        /// </summary>
        [JsonProperty]
        public string Manufacturer
        {
            get { return GetString("Manufacturer"); }
            set { SetValue(value, "Manufacturer"); }
        }


        /// <summary>
        /// 剂型
        /// </summary>
        [JsonProperty]
        public string DosageForm
        {
            get { return GetString("DosageForm"); }
            set { SetValue(value, "DosageForm"); }
        }
        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]
        public string Unit
        {
            // Plain text like the other descriptive fields, with no conversion between units
            // anywhere in this model.
            get { return GetString("Unit"); }
            set { SetValue(value, "Unit"); }
        }

    }
}
