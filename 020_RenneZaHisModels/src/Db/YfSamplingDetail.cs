/*
 * Holds one sampled prescription row from a drug review as a property bag. Every property reads
 * and writes a slot in the DictionaryModel base under a key equal to the property name, so each
 * getter and setter must use the same key. Non-nullable members go through typed readers such as
 * GetLong and GetString. Nullable members read the raw object and unbox it with a cast.
 * Newtonsoft.Json serializes the members marked JsonProperty, and all date and bool members pass
 * through the JavaDateTimeConvert and JavaBoolConvert converters.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 药品详情.
    /// </summary>
    public class YfSamplingDetail  : DictionaryModel
    {

        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // GetLong and SetValue take the same key string, so a value set here is read back by
            // this getter; changing one string without the other would make the getter miss what
            // the setter stored.
            get { return GetLong("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>
        /// _抽检主表ID
        /// </summary>
        [JsonProperty]
        public long SampleId
        {
            get { return GetLong("SampleId"); }
            set { SetValue(value, "SampleId"); }
        }

        /// <summary>
        /// 医疗机构编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 业务分类
        /// </summary>
        [JsonProperty]
        public int BussType
        {
            get { return GetInt("BussType"); }
            set { SetValue(value, "BussType"); }
        }

        /// <summary>
        /// 处方号
        /// </summary>
        [JsonProperty]
        public long PrescriptionNo
        {
            get { return GetLong("PrescriptionNo"); }
            set { SetValue(value, "PrescriptionNo"); }
        }

        /// <summary>
        /// 处方时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public System.DateTime PrescriptionDate
        {
            // PrescriptionDate is a non-nullable DateTime read through GetDateTime. ReviewDate and
            // CreateDate below can hold null instead.
            get { return GetDateTime("PrescriptionDate"); }
            set { SetValue(value, "PrescriptionDate"); }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        [JsonProperty]
        public string Age
        {
            get { return GetString("Age"); }
            set { SetValue(value, "Age"); }
        }

        /// <summary>
        /// 疾病编码(ICD-10)
        /// </summary>
        [JsonProperty]
        public string IcdCode
        {
            get { return GetString("IcdCode"); }
            set { SetValue(value, "IcdCode"); }
        }

        /// <summary>
        /// 疾病名称
        /// </summary>
        [JsonProperty]
        public string IcdName
        {
            get { return GetString("IcdName"); }
            set { SetValue(value, "IcdName"); }
        }

        /// <summary>
        /// 处方中药品数量
        /// </summary>
        [JsonProperty]
        public int DrugCount
        {
            get { return GetInt("DrugCount"); }
            set { SetValue(value, "DrugCount"); }
        }

        /// <summary>
        /// 抗菌药品数量
        /// </summary>
        [JsonProperty]
        public int AntibacterialDrugCount
        {
            get { return GetInt("AntibacterialDrugCount"); }
            set { SetValue(value, "AntibacterialDrugCount"); }
        }

        /// <summary>
        /// 注射药品数量
        /// </summary>
        [JsonProperty]
        public int InjectionDrugCount
        {
            get { return GetInt("InjectionDrugCount"); }
            set { SetValue(value, "InjectionDrugCount"); }
        }

        /// <summary>
        /// 毒麻爆药品数量
        /// </summary>
        [JsonProperty]
        public int BaseDrugCount
        {
            get { return GetInt("BaseDrugCount"); }
            set { SetValue(value, "BaseDrugCount"); }
        }

        /// <summary>
        /// 处方药品总金额（元）
        /// </summary>
        [JsonProperty]
        public decimal PrescriptionMoney
        {
            // The amount is kept as a decimal through GetDecimal, so yuan values stay exact; for
            // example, 12.30 plus 0.70 gives 13.00 with no binary rounding.
            get { return GetDecimal("PrescriptionMoney"); }
            set { SetValue(value, "PrescriptionMoney"); }
        }

        /// <summary>
        /// 开方科室ID
        /// </summary>
        [JsonProperty]
        public long OpenDeptId
        {
            get { return GetLong("OpenDeptId"); }
            set { SetValue(value, "OpenDeptId"); }
        }

        /// <summary>
        /// 开方科室名称
        /// </summary>
        [JsonProperty]
        public string OpenDeptName
        {
            get { return GetString("OpenDeptName"); }
            set { SetValue(value, "OpenDeptName"); }
        }

        /// <summary>
        /// 开方医生ID
        /// </summary>
        [JsonProperty]
        public long OpenDoctorId
        {
            get { return GetLong("OpenDoctorId"); }
            set { SetValue(value, "OpenDoctorId"); }
        }

        /// <summary>
        /// 开方医生姓名
        /// </summary>
        [JsonProperty]
        public string OpenDoctorName
        {
            get { return GetString("OpenDoctorName"); }
            set { SetValue(value, "OpenDoctorName"); }
        }

        /// <summary>
        /// 发药医生ID
        /// </summary>
        [JsonProperty]
        public long SendDrugDoctorId
        {
            get { return GetLong("SendDrugDoctorId"); }
            set { SetValue(value, "SendDrugDoctorId"); }
        }

        /// <summary>
        /// 发药医生姓名
        /// </summary>
        [JsonProperty]
        public string SendDrugDoctorName
        {
            get { return GetString("SendDrugDoctorName"); }
            set { SetValue(value, "SendDrugDoctorName"); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public int Status
        {
            get { return GetInt("Status"); }
            set { SetValue(value, "Status"); }
        }

        /// <summary>
        /// 发卡医生ID
        /// </summary>
        [JsonProperty]
        public string IssueCode
        {
            get { return GetString("IssueCode"); }
            set { SetValue(value, "IssueCode"); }
        }

        /// <summary>
        /// 点评专家ID
        /// </summary>
        [JsonProperty]
        public long? ReviewExpertCode
        {
            // The raw object is unboxed with a cast. A stored null gives null and a boxed long
            // gives its value, but a value boxed as another type, such as an int, makes the cast
            // throw InvalidCastException. Because the setter only accepts long?, writing through
            // this property keeps the slot in a form the cast can read.
            get { return (long?)GetValue("ReviewExpertCode"); }
            set { SetValue(value, "ReviewExpertCode"); }
        }

        /// <summary>
        /// 点评专家姓名
        /// </summary>
        [JsonProperty]
        public string ReviewExpertName
        {
            get { return GetString("ReviewExpertName"); }
            set { SetValue(value, "ReviewExpertName"); }
        }

        /// <summary>
        /// 点评时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ReviewDate
        {
            // This follows the same unboxing rule as ReviewExpertCode: the slot must hold a boxed
            // DateTime or null, which holds as long as nothing writes a different type under this
            // key.
            get { return (DateTime?)GetValue("ReviewDate"); }
            set { SetValue(value, "ReviewDate"); }
        }

        /// <summary>
        /// 点评意见
        /// </summary>
        [JsonProperty]
        public string ReviewComments
        {
            get { return GetString("ReviewComments"); }
            set { SetValue(value, "ReviewComments"); }
        }

        /// <summary>
        /// 是否合理(Y合理、N不合理)
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsLogical
        {
            // A bool? passed to the setter boxes to a plain bool or to null, which is exactly what
            // this cast can unbox; the JSON form of the value is handled by JavaBoolConvert.
            get { return (bool?)GetValue("IsLogical"); }
            set { SetValue(value, "IsLogical"); }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateDate
        {
            // This uses the same nullable DateTime pattern as ReviewDate, so both the cast rule
            // and the JavaDateTimeConvert handling apply here too.
            get { return (DateTime?)GetValue("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }

        /// <summary>
        /// The explicit base() call is the same as the implicit one. The class declares no fields
        /// of its own, so all its state lives in the base dictionary and nothing more is set here.
        /// </summary>
        public YfSamplingDetail():base()
        {
            
        }
    }
}
