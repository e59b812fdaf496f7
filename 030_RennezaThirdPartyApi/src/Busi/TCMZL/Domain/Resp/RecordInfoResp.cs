namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain.Resp
{
    /// <summary>
    /// Plain data holder for one traditional-medicine visit record. Age is the only numeric field.
    /// Every other value, ClinicDate included, stays a string exactly as received and is never
    /// parsed or checked here. So any date or code format rules must be applied by whoever reads
    /// these records, and empty or missing values simply come through as null or empty strings.
    /// </summary>
    public class RecordInfoResp
    {
        /// <summary>
        /// 业务流水号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrgCode { get; set; }
        /// <summary>
        /// 患者ID
        /// </summary>
        public string PatiId { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        public short Age { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 就诊日期
        /// </summary>
        public string ClinicDate { get; set; }
        /// <summary>
        /// 医生编号
        /// </summary>
        public string DoctorId { get; set; }
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string DoctorName { get; set; }
        /// <summary>
        /// 历史处方
        /// </summary>
        public string PriDepict { get; set; }
        /// <summary>
        /// 本次处方
        /// </summary>
        public string LocalDisHis { get; set; }
        /// <summary>
        /// 过敏信息
        /// </summary>
        public string AllergicHis { get; set; }
        /// <summary>
        /// 主诉
        /// </summary>
        public string Anamnesis { get; set; }
        /// <summary>
        /// 个人史
        /// </summary>
        public string IndividualHis { get; set; }
        /// <summary>
        /// 女性患者月经/妊娠史
        /// </summary>
        public string McObstetrical { get; set; }
        /// <summary>
        /// 家族史
        /// </summary>
        public string Fhx { get; set; }
        /// <summary>
        /// 望诊
        /// </summary>
        public string Inspection { get; set; }
        /// <summary>
        /// 闻诊
        /// </summary>
        public string Smelling { get; set; }
        /// <summary>
        /// 脉诊
        /// </summary>
        public string Palpation { get; set; }
        /// <summary>
        /// 脏腑辨证
        /// </summary>
        public string Syndrome { get; set; }
        /// <summary>
        /// 心理评估结果
        /// </summary>
        public string PsyCheck { get; set; }
        /// <summary>
        /// 转诊意见
        /// </summary>
        public string Suggession { get; set; }
        /// <summary>
        /// 病历ID
        /// </summary>
        public string RecordId { get; set; }
    }
}
