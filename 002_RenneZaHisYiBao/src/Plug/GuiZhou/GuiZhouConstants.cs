namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Keys of the patient display map (ShowFieldMap: our key → the centre's field); each value is
    /// the key's own name, so all stay distinct from the literal keys ("_YLJGBM", ...) beside them.
    /// </summary>
    internal static class FieldKey
    {
        public const string ChuFangHao = "ChuFangHao";
        public const string SHENG_YU = "SHENG_YU";
        public const string MedicineNo = "MedicineNo";
        public const string PERSON_NAME = "PERSON_NAME";
        public const string AAC006 = "AAC006";
        public const string a60 = "a60";
        public const string AAE005 = "AAE005";
        public const string AAZ500 = "AAZ500";
        public const string AAE516 = "AAE516";
        public const string DAC005 = "DAC005";
        public const string GrpBaseCode = "GrpBaseCode";
        public const string GrpAddCode = "GrpAddCode";
        public const string ACE852 = "ACE852";
        public const string S_YLLB = "S_YLLB";
        public const string AAC016 = "AAC016";
        public const string SYZTKZT = "SYZTKZT";
        public const string ACTUAL_HOSP_LEV = "ACTUAL_HOSP_LEV";
        public const string DAC067 = "DAC067";
        public const string MedCarryOverCode = "MedCarryOverCode";
        public const string HospitalRegisteredCode = "HospitalRegisteredCode";
        public const string HospitalCode = "HospitalCode";
        public const string DEDC_HOSP_LV = "DEDC_HOSP_LV";
        public const string CURR_AREA_TYPE = "CURR_AREA_TYPE";
        public const string HosAreaCode = "HosAreaCode";
        public const string AREA_CODE = "AREA_CODE";
    }

    /// <summary>Keys of the local (HIS) insured-person record the registration copies.</summary>
    internal static class YbFieldId
    {
        public const string RyLx = "RyLx";
        public const string DanWeiCode = "DanWeiCode";
        public const string CanJiRyLx = "CanJiRyLx";
        public const string OrgCode = "OrgCode";
    }

    /// <summary>Transaction codes (infno) of the inpatient settlement calls.</summary>
    internal static class YBUrls
    {
        /// <summary>人员待遇享受检查</summary>
        public const string ZY_GET_INSURE_INFO = "2001";
        /// <summary>住院预结算</summary>
        public const string ZY_YU_JIE_SUAN = "2303";
        /// <summary>住院结算</summary>
        public const string ZY_JIE_SUAN = "2304";
        /// <summary>住院结算撤销</summary>
        public const string ZY_JIE_SUAN_FAN_JIE = "2305";
    }

    /// <summary>Transaction code of the outpatient registration and the texts logged with its two calls.</summary>
    internal static class YBAPIName
    {
        /// <summary>门诊挂号</summary>
        public const string MenZhenDengJi = "2201";
    }

    internal static class YBAPIFlag
    {
        public const string AddMenZhen = "门诊挂号";
        public const string UploadMenZhenInfo = "门诊就诊信息上传";
    }

    internal static class MessageConstant
    {
        public const string AlterTitleMSG = "以下项目需要注意：";
    }

    /// <summary>目录类别 (hilist type) of a prescription line.</summary>
    internal static class BaseChuFangDetails
    {
        public static class HilistTypeEnum
        {
            public const string Drug = "101";
            public const string ChineseMedicinal = "102";
            public const string Material = "301";
        }
    }
}

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>支付类别 of an uploaded cost line: the fixed (定额) payment every line of an inpatient upload carries.</summary>
    internal static class YBCostDetailHeadItem
    {
        public const string YBTypeOfPaymentFixed = "1";
    }

    public partial class GzOrgYbPlug
    {
        /// <summary>住院费用明细上传: its transaction code and the text it is logged under.</summary>
        private const string UploadCostDetailMethodName = "2301";
        private const string UploadCostDetailZYFYTZMethodName = "住院费用明细上传";
    }

    /// <summary>
    /// Field names of the centre's JSON replies (the refund/settlement query rows); each value is
    /// the wire name itself.
    /// </summary>
    internal static class YBApiParamConst
    {
        public const string list = "list";
        public const string psn_cert_no = "psn_cert_no";
        public const string ovrp_crt_amt = "ovrp_crt_amt";
        public const string hifp_pay = "hifp_pay";
        public const string refd_setl_flag = "refd_setl_flag";
        public const string acct_used_flag = "acct_used_flag";
        public const string year_ice_bala = "year_ice_bala";
        public const string detl_cnt = "detl_cnt";
        public const string refd_ifmi_insu_amt = "refd_ifmi_insu_amt";
        public const string refd_hifp_acct_amt = "refd_hifp_acct_amt";
        public const string refd_ifmi_insu_subj_amt = "refd_ifmi_insu_subj_amt";
        public const string set_stas = "set_stas";
        public const string fixmedins_code = "fixmedins_code";
    }

    /// <summary>
    /// Method names of the supervision platform that GzOrgYbPlug's registration and stock uploads (.30) pass
    /// as the call's first code; each holds its own name (this build's choice: the code does not show them).
    /// </summary>
    internal static class MetodUrl
    {
        public const string CancelCatalogInfo = "CancelCatalogInfo";
        public const string ReturnPurchInfo = "ReturnPurchInfo";
        public const string ReturnSaleInfo = "ReturnSaleInfo";
        public const string SaleInfo = "SaleInfo";
        public const string SaleInfoNew = "SaleInfoNew";
        public const string UpdateDepartmentInfo = "UpdateDepartmentInfo";
        public const string UploadCaseInfo = "UploadCaseInfo";
        public const string UploadCheck = "UploadCheck";
        public const string UploadDepartmentInfo = "UploadDepartmentInfo";
        public const string UploadExam = "UploadExam";
        public const string UploadInventoryInfo = "UploadInventoryInfo";
        public const string UploadMedicalAdvice = "UploadMedicalAdvice";
        public const string UploadPurchInfo = "UploadPurchInfo";
        public const string UploadStockInfo = "UploadStockInfo";
        public const string UploadStockInfoA = "UploadStockInfoA";
    }
}
