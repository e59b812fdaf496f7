namespace RenneZa.ThirdParty.Interface.SmartAudit.Model
{
    /// <summary>
    /// Holds the visit, treating facility, operator and patient details shared by patient models
    /// such as MzPatientInfo. Unlike JudgeResult, no property carries a JsonProperty attribute, so
    /// the JSON names follow the C# property names and any serializer naming settings. Renaming a
    /// property can therefore change the field the service receives. Birthday is a non-nullable
    /// DateTime, so an unset value goes out as DateTime.MinValue rather than being left out. Every
    /// other field is a string and stays null when unset.
    /// </summary>
    public class BasePatient
    {
        /// <summary>
        /// 就诊医疗机构所属统筹区
        /// </summary>
        public string MdtrtareaAdmvs { get; set; }
        /// <summary>
        /// 参保地所属区划
        /// </summary>
        public string InsuplcAdmdvs { get; set; }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public string FixmedinsCode { get; set; }
        /// <summary>
        /// 医疗机构名称
        /// </summary>
        public string FixmedinsName { get; set; }
        /// <summary>
        /// 就诊科室代码
        /// </summary>
        public string AdmDeptCodg { get; set; }
        /// <summary>
        /// 就诊科室名称
        /// </summary>
        public string AdmDeptName { get; set; }
        /// <summary>
        /// 出院科室代码
        /// </summary>
        public string DscgDeptCodg { get; set; }
        /// <summary>
        /// 出院科室名称
        /// </summary>
        public string DscgDeptName { get; set; }
        /// <summary>
        /// 操作人员医保编号
        /// </summary>
        public string OperatorMiCode { get; set; }
        /// <summary>
        /// 操作人员HIS编号
        /// </summary>
        public string OperatorHisCode { get; set; }
        /// <summary>
        /// 操作人员姓名
        /// </summary>
        public string OperatorName { get; set; }
        /// <summary>
        /// 操作人员身份证号
        /// </summary>
        public string OperatorIdCardNo { get; set; }
        /// <summary>
        /// 人员姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 出生日期
        /// </summary>
        public System.DateTime Birthday { get; set; }
        /// <summary>
        /// 人员证件类型
        /// </summary>
        public string CertType { get; set; }
        /// <summary>
        /// 证件号码
        /// </summary>
        public string CertNo { get; set; }
        /// <summary>
        /// 病患ID
        /// </summary>
        public string PatientId { get; set; }
        /// <summary>
        /// 挂号登记ID
        /// </summary>
        public string RegisterCode { get; set; }
        /// <summary>
        /// 就医方式
        /// </summary>
        public string MedMdtrtType { get; set; }
        /// <summary>
        /// 就诊标志
        /// </summary>
        public string VisitSign { get; set; }
        /// <summary>
        /// 险种类型
        /// </summary>
        public string InsuType { get; set; }
        /// <summary>
        /// 医疗类别
        /// </summary>
        public string MedicalType { get; set; }
        /// <summary>
        /// 医疗人员类别
        /// </summary>
        public string MedPsnType { get; set; }
    }
}
