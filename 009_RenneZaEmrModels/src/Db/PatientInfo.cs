using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// emr_patient_info
    /// </summary>
    public class PatientInfo : DictionaryModel
    {
        /// <summary>
        /// 主键id
        /// </summary>
        [JsonProperty]
        public Int64 Id { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetLong("Id"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Id"); } }

        /// <summary>
        /// 院区代码
        /// </summary>
        [JsonProperty]
        public string HospCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("HospCode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "HospCode"); } }

        /// <summary>
        /// 医保类型
        /// </summary>
        [JsonProperty]
        public string PayType { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("PayType"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "PayType"); } }

        /// <summary>
        /// 病例编码
        /// </summary>
        [JsonProperty]
        public string CaseCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("CaseCode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "CaseCode"); } }

        /// <summary>
        /// 病人唯一标识
        /// </summary>
        [JsonProperty]
        public string PatientCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("PatientCode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "PatientCode"); } }

        /// <summary>
        /// 住院次数
        /// </summary>
        [JsonProperty]
        public Int32 ZyTimes { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetInt("ZyTimes"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ZyTimes"); } }
        
        /// <summary>
        /// 床位编码
        /// </summary>
        [JsonProperty]
        public string BedCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("BedCode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "BedCode"); } }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Name"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Name"); } }

        /// <summary>
        /// 姓名拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("PyCode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "PyCode"); } }

        /// <summary>
        /// 姓名五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("WbCode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "WbCode"); } }

        /// <summary>
        /// 年龄-岁
        /// </summary>
        [JsonProperty]
        public Int32 Age { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetInt("Age"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Age"); } }

        /// <summary>
        /// 性别 1-男&#59;2-女
        /// </summary>
        [JsonProperty]
        public string Sex { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Sex"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Sex"); } }

        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BirthDate { [MethodImpl(MethodImplOptions.NoInlining)] get { return (DateTime?)GetValue("BirthDate"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "BirthDate"); } }

        /// <summary>
        /// 出生地
        /// </summary>
        [JsonProperty]
        public string BirthPlace { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("BirthPlace"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "BirthPlace"); } }

        /// <summary>
        /// 民族
        /// </summary>
        [JsonProperty]
        public string EthnicGroup { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("EthnicGroup"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "EthnicGroup"); } }

        /// <summary>
        /// 国籍
        /// </summary>
        [JsonProperty]
        public string Nationality { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Nationality"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Nationality"); } }

        /// <summary>
        /// 证件类型
        /// </summary>
        [JsonProperty]
        public string IdType { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("IdType"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IdType"); } }

        /// <summary>
        /// 证件号码
        /// </summary>
        [JsonProperty]
        public string IdNo { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("IdNo"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IdNo"); } }

        /// <summary>
        /// 职业
        /// </summary>
        [JsonProperty]
        public string Occupation { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Occupation"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Occupation"); } }

        /// <summary>
        /// 婚姻
        /// </summary>
        [JsonProperty]
        public string Marital { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Marital"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Marital"); } }

        /// <summary>
        /// 工作单位
        /// </summary>
        [JsonProperty]
        public string EmpName { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("EmpName"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "EmpName"); } }

        /// <summary>
        /// 工作单位电话
        /// </summary>
        [JsonProperty]
        public string EmpTel { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("EmpTel"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "EmpTel"); } }

        /// <summary>
        /// 工作单位邮政编码
        /// </summary>
        [JsonProperty]
        public string EmpPostcode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("EmpPostcode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "EmpPostcode"); } }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        [JsonProperty]
        public string Contacts { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Contacts"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Contacts"); } }

        /// <summary>
        /// 联系人类型
        /// </summary>
        [JsonProperty]
        public string ContactsType { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("ContactsType"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ContactsType"); } }

        /// <summary>
        /// 联系人地址
        /// </summary>
        [JsonProperty]
        public string ContactsAddress { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("ContactsAddress"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ContactsAddress"); } }

        /// <summary>
        /// 联系人电话
        /// </summary>
        [JsonProperty]
        public string ContactsTel { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("ContactsTel"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ContactsTel"); } }

        /// <summary>
        /// 户口地址
        /// </summary>
        [JsonProperty]
        public string HkAddress { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("HkAddress"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "HkAddress"); } }

        /// <summary>
        /// 户籍地址邮编
        /// </summary>
        [JsonProperty]
        public string HkPostcode { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("HkPostcode"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "HkPostcode"); } }

        /// <summary>
        /// 户口地址电话
        /// </summary>
        [JsonProperty]
        public string HkTel { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("HkTel"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "HkTel"); } }

        /// <summary>
        /// 入院日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RuYuanDate { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetDateTime("RuYuanDate"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "RuYuanDate"); } }

        /// <summary>
        /// 入院类型
        /// </summary>
        [JsonProperty]
        public string RuYuanType { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("RuYuanType"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "RuYuanType"); } }

        /// <summary>
        /// 病房
        /// </summary>
        [JsonProperty]
        public Int64 DeptId { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetLong("DeptId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "DeptId"); } }

        /// <summary>
        /// 出院日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ChuYuanDate { [MethodImpl(MethodImplOptions.NoInlining)] get { return (DateTime?)GetValue("ChuYuanDate"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ChuYuanDate"); } }

        /// <summary>
        /// 出院类型
        /// </summary>
        [JsonProperty]
        public string ChuYuanType { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("ChuYuanType"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ChuYuanType"); } }

        /// <summary>
        /// 死亡原因
        /// </summary>
        [JsonProperty]
        public string Deadreson { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Deadreson"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Deadreson"); } }


        /// <summary>
        /// kzr医生
        /// </summary>
        [JsonProperty]
        public Int64? KzrDoctorId { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Int64?)GetValue("KzrDoctorId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "KzrDoctorId"); } }

        /// <summary>
        /// 主任医生
        /// </summary>
        [JsonProperty]
        public Int64? ZrDoctorId { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Int64?)GetValue("ZrDoctorId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ZrDoctorId"); } }

        /// <summary>
        /// 主诊医生
        /// </summary>
        [JsonProperty]
        public Int64? ZzDoctorId { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Int64?)GetValue("ZzDoctorId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ZzDoctorId"); } }

        /// <summary>
        /// 住院医生
        /// </summary>
        [JsonProperty]
        public Int64 ZyDoctorId { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetLong("ZyDoctorId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "ZyDoctorId"); } }

        /// <summary>
        /// 实习医生
        /// </summary>
        [JsonProperty]
        public Int64? SxDoctorId { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Int64?)GetValue("SxDoctorId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "SxDoctorId"); } }

        /// <summary>
        /// 护士
        /// </summary>
        [JsonProperty]
        public string NurseIds { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("NurseIds"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "NurseIds"); } }

        /// <summary>
        /// 状态 1-预入院&#59;2-在院&#59;3-出院&#59;4-删除 &#59;5 转科
        /// </summary>
        [JsonProperty]
        public Int32 Status { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetInt("Status"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Status"); } }


        /// <summary>
        /// 病历状态
        /// </summary>
        [JsonProperty]
        public Int32 CaseStatus { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetInt("CaseStatus"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "CaseStatus"); } }

        /// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty]
        public Int64 OpUserId { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetLong("OpUserId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "OpUserId"); } }

        /// <summary>
        /// 修改人姓名
        /// </summary>
        [JsonProperty]
        public string OpUserName { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("OpUserName"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "OpUserName"); } }



        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetDateTime("UpdateTime"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "UpdateTime"); } }

        /// <summary>
        /// 是否坐月子
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsPuerpera { [MethodImpl(MethodImplOptions.NoInlining)] get { return (bool?)GetValue("IsPuerpera"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsPuerpera"); } }

        /// <summary>
        /// hisId
        /// </summary>
        [JsonProperty]
        public string HisId { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("HisId"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "HisId"); } }

        /// <summary>
        /// 病情
        /// </summary>
        [JsonProperty]
        public string BingQing { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("BingQing"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "BingQing"); } }

        /// <summary>
        /// 年龄(月)
        /// </summary>
        [JsonProperty]
        public Int32? AgeMonth { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Int32?)GetValue("AgeMonth"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "AgeMonth"); } }

        /// <summary>
        /// 年龄(天)
        /// </summary>
        [JsonProperty]
        public Int32? AgeDay { [MethodImpl(MethodImplOptions.NoInlining)] get { return (Int32?)GetValue("AgeDay"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "AgeDay"); } }

        /// <summary>
        /// 是否记入冷链
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfJrlj { [MethodImpl(MethodImplOptions.NoInlining)] get { return (bool?)GetValue("IfJrlj"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IfJrlj"); } }

        /// <summary>
        /// 联络医师医嘱项目
        /// </summary>
        [JsonProperty]
        public string Ljtcyy { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("Ljtcyy"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "Ljtcyy"); } }

        /// <summary>
        /// 医生是否开临床路径 &#59; 0. 否 &#59;1. 是 &#59; 2. 退出
        /// </summary>
        [JsonProperty]
        public Int32 IsClinicalManage { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetInt("IsClinicalManage"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsClinicalManage"); } }

        /// <summary>
        /// 是否主责组
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsZyzj { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetBool("IsZyzj"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsZyzj"); } }

        /// <summary>
        /// 主诊组失败
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsZyzlsb { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetBool("IsZyzlsb"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsZyzlsb"); } }

        /// <summary>
        /// 主诊组结束
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsZyzljs { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetBool("IsZyzljs"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsZyzljs"); } }

        /// <summary>
        /// 病志送回科室
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsBzsh { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetBool("IsBzsh"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsBzsh"); } }



        /// <summary>
        /// 是否婴儿
        /// </summary>
        [JsonProperty]
        public string IsBaby { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetString("IsBaby"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetValue(value, "IsBaby"); } }



    }
}
