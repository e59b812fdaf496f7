using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 医保费用数据: the outpatient visit's record in the national fields, as the LiaoNing cost builder
    /// (HuaXinYbCostUpload) fills it: the visit, its doctor, its diagnoses and its fee lines.
    /// </summary>
    public partial class YBUploadCostDetail
    {
        /// <summary>流水号</summary>
        public string lsh { get; set; }
        /// <summary>就诊ID</summary>
        public string mdtrt_id { get; set; }
        /// <summary>人员编号</summary>
        public string psn_no { get; set; }
        /// <summary>险种类型</summary>
        public string insutype { get; set; }
        /// <summary>开始时间: set from the visit as given.</summary>
        public object begntime { get; set; }
        /// <summary>结束时间: set from the visit as given.</summary>
        public object endtime { get; set; }
        /// <summary>医疗类别</summary>
        public string med_type { get; set; }
        public string otp_reg_recel_bcyy { get; set; }
        public string otp_reg_mgt_cost { get; set; }
        /// <summary>接诊医生</summary>
        public List<DoctorInfo> clinic_doctor_list { get; set; }
        /// <summary>诊断信息</summary>
        public List<DiseaseInfo> diagnose_list { get; set; }
        /// <summary>费用明细</summary>
        public List<OrderInfo> fee_list { get; set; }
    }

    /// <summary>
    /// 接诊医生
    /// </summary>
    public class DoctorInfo
    {
        public string dr_code { get; set; }
        public string dr_name { get; set; }
        /// <summary>医师资格</summary>
        public string dr_qlfc { get; set; }
    }

    /// <summary>
    /// 诊断信息
    /// </summary>
    public class DiseaseInfo
    {
        public string diag_code { get; set; }
        public string diag_name { get; set; }
        public string diag_type { get; set; }
        public string maindiag_flag { get; set; }
        public string diag_srt_no { get; set; }
    }

    /// <summary>
    /// 费用明细: one fee line. Members set straight from a source row hold the row's value as given.
    /// </summary>
    public class OrderInfo
    {
        public object fee_ocur_time { get; set; }
        public string med_chrgitm_lv { get; set; }
        public string chrgitm_lv { get; set; }
        public string list_type { get; set; }
        public object med_list_codg { get; set; }
        public object medins_list_codg { get; set; }
        public object medins_list_name { get; set; }
        public string prscbed_fee_flag { get; set; }
        public object bilg_dept_codg { get; set; }
        public object bilg_dept_name { get; set; }
        public object bilg_dr_codg { get; set; }
        public object bilg_dr_name { get; set; }
        public object acord_dept_code { get; set; }
        public object acord_dept_name { get; set; }
        public object orders_dr_code { get; set; }
        public object orders_dr_name { get; set; }
        public string hosp_appr_flag { get; set; }
        public string tcmdrug_used_way { get; set; }
        public string etip_flag { get; set; }
        public string etip_hosp_code { get; set; }
        public string dscg_tkdrug_flag { get; set; }
        public string matn_fee_flag { get; set; }
        public string reimflag_splycd { get; set; }
        public object project_code { get; set; }
        public object project_name { get; set; }
        public string days { get; set; }
        public string time { get; set; }
        public object pric { get; set; }
        public object cnt { get; set; }
        public object det_item_fee_sumamt { get; set; }
        public object feedetl_sn { get; set; }
        public string bizno { get; set; }
        public object medfee_sumamt { get; set; }
        public string setl_type { get; set; }
    }
}
