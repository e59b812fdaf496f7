namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
    /// <summary>
    /// 登录数据
    /// </summary>
    public class DLSJ
    {
        /// <summary>
        /// 医疗机构代码
        /// </summary>
        public string YLJGDM { get; set; }

        /// <summary>
        /// 医疗机构名称
        /// </summary>
        public string YLJGMC { get; set; }

        /// <summary>
        /// 院内机构代码
        /// </summary>
        public string YNJGDM { get; set; }

        /// <summary>
        /// 登录代码
        /// </summary>
        public string DLDM { get; set; }

        /// <summary>
        /// 登录口令
        /// </summary>
        public string DLMM { get; set; }

        /// <summary>
        /// 院内人员工号
        /// </summary>
        public string YSGH { get; set; }

        /// <summary>
        /// 院内人员姓名
        /// </summary>
        public string YSXM { get; set; }

        /// <summary>
        /// 科室代码
        /// </summary>
        public string KSDM { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        public string KSMC { get; set; }

        /// <summary>
        /// 医保科室代码
        /// </summary>
        public string YBKSDM { get; set; }

        /// <summary>
        /// 医保科室名称
        /// </summary>
        public string YBKSMC { get; set; }

        /// <summary>
        /// 院区代码
        /// </summary>
        public string YQDM { get; set; }

        /// <summary>
        /// 院区名称
        /// </summary>
        public string YQMC { get; set; }

        /// <summary>
        /// 病区代码
        /// </summary>
        public string BQDM { get; set; }

        /// <summary>
        /// 病区名称
        /// </summary>
        public string BQMC { get; set; }

        /// <summary>
        /// 身份证号码
        /// </summary>
        public string SFZH { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string SJHM { get; set; }

        /// <summary>
        /// 操作电脑的mac地址
        /// </summary>
        public string CZDNMAC { get; set; }

        /// <summary>
        /// 操作电脑的ip地址
        /// </summary>
        public string CZDNIP { get; set; }

        /// <summary>
        /// 业务token
        /// </summary>
        public string BUSINESS_TOKEN { get; set; }

        /// <summary>
        /// 登录数据
        /// </summary>
        public DLSJ()
        {
            // Only the medical-insurance department, campus, ward, phone, workstation and token
            // fields start as empty strings. The institution, login, staff, department and ID-card
            // fields stay null until the caller sets them, so readers must handle both null and
            // empty.
            YBKSDM = "";
            YBKSMC = "";
            YQDM = "";
            YQMC = "";
            BQDM = "";
            BQMC = "";
            SJHM = "";
            // The workstation MAC and IP are not looked up here. They stay empty until a caller
            // assigns them.
            CZDNMAC = "";
            CZDNIP = "";
            // A new record has an empty token rather than null, so a test for "no token yet" must
            // treat empty the same as null.
            BUSINESS_TOKEN = "";
        }
    }
}
