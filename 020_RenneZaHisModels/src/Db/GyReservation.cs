using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 网上预约挂号表
    /// </summary>
    public class GyReservation : DictionaryModel
    {
        /// <summary>
        /// 医院编号
        /// </summary>
        [JsonProperty]
        public string HospitalCode{ get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); }}
        /// <summary>
        /// 自动编号
        /// </summary>
        [JsonProperty]
        public long Id{ get { return this.GetLong("Id"); } set { this.SetValue(value, "Id"); }}
        /// <summary>
        /// 挂号编号
        /// </summary>
        [JsonProperty]
        public string ReservationNo{ get { return this.GetString("ReservationNo"); } set { this.SetValue(value, "ReservationNo"); }}
        /// <summary>
        /// 预约日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ReservationDate{ get { return this.GetDateTime("ReservationDate"); } set { this.SetValue(value, "ReservationDate"); }}
        /// <summary>
        /// 类型预约
        /// </summary>
        [JsonProperty]
        public int Type{ get { return this.GetInt("Type"); } set { this.SetValue(value, "Type"); }}
        /// <summary>
        /// 是否复诊
        /// </summary>
       [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsReVisit{ get { return this.GetValue("IsReVisit") as bool?; } set { this.SetValue(value, "IsReVisit"); }}
        /// <summary>
        /// 医生编号
        /// </summary>
        [JsonProperty]
        public string DoctorId{ get { return this.GetString("DoctorId"); } set { this.SetValue(value, "DoctorId"); }}
        /// <summary>
        /// 医生姓名
        /// </summary>
        [JsonProperty]
        public string DoctorName{ get { return this.GetString("DoctorName"); } set { this.SetValue(value, "DoctorName"); }}
        /// <summary>
        /// 科室编号
        /// </summary>
        [JsonProperty]
        public string DeptId{ get { return this.GetString("DeptId"); } set { this.SetValue(value, "DeptId"); }}
        /// <summary>
        /// 科室名称
        /// </summary>
        [JsonProperty]
        public string DeptName{ get { return this.GetString("DeptName"); } set { this.SetValue(value, "DeptName"); }}                
        /// <summary>
        /// 病患编号
        /// </summary>
        [JsonProperty]
        public string PatientNo{ get { return this.GetString("PatientNo"); } set { this.SetValue(value, "PatientNo"); }}
        /// <summary>
        /// 病患姓名
        /// </summary>
        [JsonProperty]
        public string PatientName{ get { return this.GetString("PatientName"); } set { this.SetValue(value, "PatientName"); }}
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string PatientSex{ get { return this.GetString("PatientSex"); } set { this.SetValue(value, "PatientSex"); }}
        /// <summary>
        /// 病人年龄
        /// </summary>
        [JsonProperty]
        public string Patientage{ get { return this.GetString("Patientage"); } set { this.SetValue(value, "Patientage"); }}
        /// <summary>
        /// 病人年龄数值单位
        /// </summary>
        [JsonProperty]
        public string PatientageUnit{ get { return this.GetString("PatientageUnit"); } set { this.SetValue(value, "PatientageUnit"); }}
        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode{ get { return this.GetString("PyCode"); } set { this.SetValue(value, "PyCode"); }} 
        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode{ get { return this.GetString("WbCode"); } set { this.SetValue(value, "WbCode"); }}    
        /// <summary>
        /// 联系人电话
        /// </summary>
        [JsonProperty]
        public string ContactNumber{ get { return this.GetString("ContactNumber"); } set { this.SetValue(value, "ContactNumber"); }}
        /// <summary>
        /// 联系人地址
        /// </summary>
        [JsonProperty]
        public string ContactAddress{ get { return this.GetString("ContactAddress"); } set { this.SetValue(value, "ContactAddress"); }}
        /// <summary>
        /// 证件类型
        /// </summary>
        [JsonProperty]
        public int CardType{ get { return this.GetInt("CardType"); } set { this.SetValue(value, "CardType"); }}
        /// <summary>
        /// 证件号码
        /// </summary>
        [JsonProperty]
        public string CardNo{ get { return this.GetString("CardNo"); } set { this.SetValue(value, "CardNo"); }}
        /// <summary>
        /// 接受预约状态
        /// </summary>
        [JsonProperty]
        public int? Status{ get { return this.GetValue("Status") as int?; } set { this.SetValue(value, "Status"); }}
        /// <summary>
        /// 就诊日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? JiuZhenDate{ get { return this.GetValue("JiuZhenDate") as DateTime?; } set { this.SetValue(value, "JiuZhenDate"); }}
        /// <summary>
        /// 午别
        /// </summary>
        [JsonProperty]
        public string No{ get { return this.GetString("No"); } set { this.SetValue(value, "No"); }}
        /// <summary>
        /// 复诊次数
        /// </summary>
        [JsonProperty]
        public int? RevisitNumber{ get { return this.GetValue("RevisitNumber") as int?; } set { this.SetValue(value, "RevisitNumber"); }}
        /// <summary>
        /// 复诊医生ID
        /// </summary>
        [JsonProperty]
        public string RevisitDoctorId{ get { return this.GetString("RevisitDoctorId"); } set { this.SetValue(value, "RevisitDoctorId"); }}
        /// <summary>
        /// 复诊医生名称
        /// </summary>
        [JsonProperty]
        public string RevisitDoctorName{ get { return this.GetString("RevisitDoctorName"); } set { this.SetValue(value, "RevisitDoctorName"); }}
        /// <summary>
        /// 复诊就诊日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RevisitDoctorDate{ get { return this.GetValue("RevisitDoctorDate") as DateTime?; } set { this.SetValue(value, "RevisitDoctorDate"); }}
        /// <summary>
        /// 就诊诊断编码
        /// </summary>
        [JsonProperty]
        public string IcdCode{ get { return this.GetString("IcdCode"); } set { this.SetValue(value, "IcdCode"); }}
        /// <summary>
        /// 就诊诊断名称
        /// </summary>
        [JsonProperty]
        public string IcdName{ get { return this.GetString("IcdName"); } set { this.SetValue(value, "IcdName"); }}
    }
}
