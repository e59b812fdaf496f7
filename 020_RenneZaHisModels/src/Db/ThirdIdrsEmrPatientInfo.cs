using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 电子病历病人信息表
    /// </summary>
    public class ThirdIdrsEmrPatientInfo : DictionaryModel
    {

        /// <summary>
        /// 主键
        /// </summary>
        [JsonProperty]
        public string Id { get { return base.GetString("id"); } set { this.SetValue(value, "id"); } }
        /// <summary>
        /// 病人姓名
        /// </summary>
        [JsonProperty]
        public string PatientName { get { return base.GetString("patientName"); } set { this.SetValue(value, "patientName"); } }
        /// <summary>
        /// 证件类型代码
        /// </summary>
        [JsonProperty]
        public string IdCardTypeCode { get { return base.GetString("idCardTypeCode"); } set { this.SetValue(value, "idCardTypeCode"); } }
        /// <summary>
        /// 证件类型名称
        /// </summary>
        [JsonProperty]
        public string IdCardTypeName { get { return base.GetString("idCardTypeName"); } set { this.SetValue(value, "idCardTypeName"); } }
        /// <summary>
        /// 身份证号
        /// </summary>
        [JsonProperty]
        public string IdCard { get { return base.GetString("idCard"); } set { this.SetValue(value, "idCard"); } }
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string GenderCode { get { return base.GetString("genderCode"); } set { this.SetValue(value, "genderCode"); } }
        /// <summary>
        /// 性别名称
        /// </summary>
        [JsonProperty]
        public string GenderName { get { return base.GetString("genderName"); } set { this.SetValue(value, "genderName"); } }
        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? BirthDate { get { return this.GetValue<DateTime?>("birthDate"); } set { this.SetValue(value, "birthDate"); } }
        /// <summary>
        /// 国籍
        /// </summary>
        [JsonProperty]
        public string NationalityCode { get { return base.GetString("nationalityCode"); } set { this.SetValue(value, "nationalityCode"); } }
        /// <summary>
        /// 国籍名称
        /// </summary>
        [JsonProperty]
        public string NationalityName { get { return base.GetString("nationalityName"); } set { this.SetValue(value, "nationalityName"); } }
        /// <summary>
        /// Stored under the "nationCode" key, which is a different entry from the "nationalityCode"
        /// key behind NationalityCode. The two properties share no code, so setting NationalityCode
        /// leaves NationCode unchanged and each must be filled on its own. Like the other string
        /// properties, it reads through GetString and writes through SetValue with the value first
        /// and the key second, so a rename must keep the property and the "nationCode" key string
        /// matching.
        /// </summary>
        [JsonProperty]
        public string NationCode { get { return base.GetString("nationCode"); } set { this.SetValue(value, "nationCode"); } }
        /// <summary>
        /// Name half of the pair begun by NationCode, held under its own "nationName" key. Nothing
        /// in this class derives the name from the code or checks that the two agree, so code that
        /// sets NationCode must also set NationName. For example, assigning only NationCode leaves
        /// NationName holding whatever value the "nationName" entry already had, and both are then
        /// serialized together even though they may disagree.
        /// </summary>
        [JsonProperty]
        public string NationName { get { return base.GetString("nationName"); } set { this.SetValue(value, "nationName"); } }
        /// <summary>
        /// 出生地或户籍地区划分（行政区划）
        /// </summary>
        [JsonProperty]
        public string PermanentAddrCode { get { return base.GetString("permanentAddrCode"); } set { this.SetValue(value, "permanentAddrCode"); } }
        /// <summary>
        /// 出生地或户籍地区划分（行政区划）名称
        /// </summary>
        [JsonProperty]
        public string PermanentAddrName { get { return base.GetString("permanentAddrName"); } set { this.SetValue(value, "permanentAddrName"); } }
        /// <summary>
        /// 出生地或户籍地详细地址
        /// </summary>
        [JsonProperty]
        public string PermanentAddrDetail { get { return base.GetString("permanentAddrDetail"); } set { this.SetValue(value, "permanentAddrDetail"); } }
        /// <summary>
        /// 居住地(现住址)地区划分（行政区划）
        /// </summary>
        [JsonProperty]
        public string CurrentAddrCode { get { return base.GetString("currentAddrCode"); } set { this.SetValue(value, "currentAddrCode"); } }
        /// <summary>
        /// 居住地(现住址)地区划分（行政区划）名称
        /// </summary>
        [JsonProperty]
        public string CurrentAddrName { get { return base.GetString("currentAddrName"); } set { this.SetValue(value, "currentAddrName"); } }
        /// <summary>
        /// 居住地(现住址)详细地址
        /// </summary>
        [JsonProperty]
        public string CurrentAddrDetail { get { return base.GetString("currentAddrDetail"); } set { this.SetValue(value, "currentAddrDetail"); } }
        /// <summary>
        /// 工作单位
        /// </summary>
        [JsonProperty]
        public string Workunit { get { return base.GetString("workunit"); } set { this.SetValue(value, "workunit"); } }
        /// <summary>
        /// 婚姻状况
        /// </summary>
        [JsonProperty]
        public string MaritalStatusCode { get { return base.GetString("maritalStatusCode"); } set { this.SetValue(value, "maritalStatusCode"); } }
        /// <summary>
        /// 婚姻状况名称
        /// </summary>
        [JsonProperty]
        public string MaritalStatusName { get { return base.GetString("maritalStatusName"); } set { this.SetValue(value, "maritalStatusName"); } }
        /// <summary>
        /// 受教育程度代码
        /// </summary>
        [JsonProperty]
        public string EducationCode { get { return base.GetString("educationCode"); } set { this.SetValue(value, "educationCode"); } }
        /// <summary>
        /// 受教育程度名称
        /// </summary>
        [JsonProperty]
        public string EducationName { get { return base.GetString("educationName"); } set { this.SetValue(value, "educationName"); } }
        /// <summary>
        /// 社会/人口学类型代码
        /// </summary>
        [JsonProperty]
        public string NultitudeTypeCode { get { return base.GetString("nultitudeTypeCode"); } set { this.SetValue(value, "nultitudeTypeCode"); } }
        /// <summary>
        /// 社会/人口学类型名称
        /// </summary>
        [JsonProperty]
        public string NultitudeTypeName { get { return base.GetString("nultitudeTypeName"); } set { this.SetValue(value, "nultitudeTypeName"); } }
        /// <summary>
        /// 社会/人口学类型其他类型名称
        /// </summary>
        [JsonProperty]
        public string NultitudeTypeOther { get { return base.GetString("nultitudeTypeOther"); } set { this.SetValue(value, "nultitudeTypeOther"); } }
        /// <summary>
        /// 本人电话
        /// </summary>
        [JsonProperty]
        public string Tel { get { return base.GetString("tel"); } set { this.SetValue(value, "tel"); } }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        [JsonProperty]
        public string Contacts { get { return base.GetString("contacts"); } set { this.SetValue(value, "contacts"); } }
        /// <summary>
        /// 联系人电话
        /// </summary>
        [JsonProperty]
        public string ContactsTel { get { return base.GetString("contactsTel"); } set { this.SetValue(value, "contactsTel"); } }
        /// <summary>
        /// 操作人
        /// </summary>
        [JsonProperty]
        public string OperatorId { get { return base.GetString("operatorId"); } set { this.SetValue(value, "operatorId"); } }
        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperationTime { get { return this.GetValue<DateTime?>("operationTime"); } set { this.SetValue(value, "operationTime"); } }
        /// <summary>
        /// 上传人员编码
        /// </summary>
        [JsonProperty]
        public string UploadUserId { get { return base.GetString("uploadUserId"); } set { this.SetValue(value, "uploadUserId"); } }
        /// <summary>
        /// 上传时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UploadTime { get { return this.GetValue<DateTime?>("uploadTime"); } set { this.SetValue(value, "uploadTime"); } }
        /// <summary>
        /// 机构编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return base.GetString("hospitalCode"); } set { this.SetValue(value, "hospitalCode"); } }

        /// <summary>
        /// 门诊挂号唯一主键
        /// </summary>
        [JsonProperty]
        public string HisMzRegisterId { get { return base.GetString("hisMzRegisterId"); } set { this.SetValue(value, "hisMzRegisterId"); } }

        /// <summary>
        /// 住院登记号
        /// </summary>
        [JsonProperty]
        public string HisZyRegisterId { get { return base.GetString("hisZyRegisterId"); } set { this.SetValue(value, "hisZyRegisterId"); } }
        /// <summary>
        /// 住院病人编号
        /// </summary>
        [JsonProperty]
        public string HisZyPatientId { get { return base.GetString("hisZyPatientId"); } set { this.SetValue(value, "hisZyPatientId"); } }
        /// <summary>
        /// 门诊病人编号
        /// </summary>
        [JsonProperty]
        public string HisMzPatientId { get { return base.GetString("hisMzPatientId"); } set { this.SetValue(value, "hisMzPatientId"); } }
    }
}
