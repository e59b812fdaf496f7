/*
 * Builds the medical-insurance fee-detail payload (YBUploadCostDetail) for one outpatient visit,
 * and opens the cost-upload screen. GetUploadCostDetail goes to BuildInfo, which loads fee rows
 * through ZyRegisterInfoApi by registration number and computes counts, line totals and serial
 * numbers itself. GetUploadQueryCostDetail goes to BuildInfo2, which loads rows from a HIS
 * visit-fee endpoint by clinic id and copies their amounts and serial numbers as returned. Both
 * fill the same visit header, a one-entry doctor list read from MzhyFragmentVm.EmrMainPage, and a
 * diagnosis list from patient.Diagnoses. Because patient is dynamic, a field it lacks fails at run
 * time, not at compile time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.His.Models;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using Newtonsoft.Json;
using RenneZa.Controls;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        public Dictionary<object, object> UserMap { get; set; }
        /// <summary>
        /// Shared by every instance, and each constructor call replaces it, so the most recently
        /// constructed uploader decides the defaults that all instances see.
        /// </summary>
        public static Dictionary<string, object> DefaultValues = new Dictionary<string, object>();
        // CostMap: the category codes the print maps (the 14-entry shape of the sibling builders); HuaXinYbCostUpload.Upload.cs holds another version
        private static Dictionary<string, string> CostMap = new Dictionary<string, string>
        {
            {"1001","0101"},
            {"1003","02020101"},
            {"1006","0212"},
            {"1010","02020201"},
            {"1012","02020301"},
            {"1014","0203"},
            {"1020","0201"},
            {"1022","0202"},
            {"1024","0204"},
            {"1026","0207"},
            {"1028","0208"},
            {"1030","0209"},
            {"1032","0210"},
            {"1034","0211"},

        };

        public HuaXinYbCostUpload()
        {
            // A null from GetDefaultValues becomes an empty dictionary, so readers of
            // DefaultValues can index and enumerate it without a null check.
            DefaultValues = UploadCostSettingsFgmVM.GetDefaultValues() ?? new Dictionary<string, object>();
        }
        /// <summary>
        /// context is not passed on; the payload depends only on patient and on the static UI state
        /// read inside BuildInfo.
        /// </summary>
        public async Task<YBUploadCostDetail> GetUploadCostDetail(YBContext context, dynamic patient)
        {
            return await BuildInfo(patient);
        }
        public async Task<YBUploadCostDetail> GetUploadQueryCostDetail(YBContext context, dynamic patient)
        {
         
            return await BuildInfo2(patient);
        }
        #region 构建上传信息
        /// <summary>
        /// Query variant: the header and doctor steps match BuildInfo, but diagnoses carry only
        /// code and name, and fee rows come from the clinic-fee endpoint with their amounts passed
        /// through.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildInfo2(dynamic patient)
        {
            YBUploadCostDetail result = new YBUploadCostDetail();
            result.lsh = patient.RegNo;
            result.mdtrt_id = patient.MedEffno;  //门诊挂号ID
            result.psn_no = patient.InsuBillno;
            result.insutype = patient.LayoutID;
            result.begntime = patient.RegDate;
            // When the visit has no settlement record yet, the end time becomes the current local
            // time.
            result.endtime = patient.SettleInfo?.CreateDate ?? DateTime.Now;
            result.med_type = patient.YbMedtype;


            // Only an exact HealthLevel of VR05 yields 102; any other value, null included, yields
            // 101.
            result.otp_reg_recel_bcyy = patient.HealthLevel == "VR05" ? "102" : "101";
            // The comparison with true is needed because the null-conditional chain yields null
            // when MedUI, MedType or Name is missing, and that case then selects 01.
            result.otp_reg_mgt_cost = patient.MedUI?.MedType?.Name?.Contains("急") == true ? "06" : "01";
            List<DoctorInfo> doctorList = new List<DoctorInfo>();
            // Prefers the doctor whose Code equals DocId and falls back to the first listed
            // doctor. If the page or list is missing, djys is null and the single DoctorInfo is
            // still added, with null code and name.
            var djys = MzhyFragmentVm.EmrMainPage?.DoctorInDeptByDuty13?.FirstOrDefault(p => p.Code == patient.DocId) ?? MzhyFragmentVm.EmrMainPage?.DoctorInDeptByDuty13?.FirstOrDefault(); ;
            DoctorInfo doc = new DoctorInfo();
            doc.dr_code = djys?.Code;
            doc.dr_name = djys?.Name;
            // DutyCode 09 maps to 221; 08, any other code and a null doctor all map to 211.
            doc.dr_qlfc = djys?.DutyCode == "08" ? "211" : (djys?.DutyCode == "09" ? "221" : "211");
            doctorList.Add(doc);
            result.clinic_doctor_list = doctorList;


            ///诊断信息
            List<DiseaseInfo> disease = new List<DiseaseInfo>();

            int idx = 1;
            // Only code and name are sent per diagnosis here; type, main flag and sort number stay
            // unset.
            foreach (dynamic zd in patient.Diagnoses)
            {
                
                DiseaseInfo prin = new DiseaseInfo();
                prin.diag_code = zd.Code;  //诊断ICD代码
                prin.diag_name = zd.Name;  //诊断名称
                disease.Add(prin);
                idx++;
            }
            result.diagnose_list = disease;

            dynamic costData = new Dictionary<string, object>();
            Dictionary<string, object> query = new Dictionary<string, object>();
            query["oid_clinic"] = patient.OidClinic;
            // Rows come back under mxcf_result and are read by dynamic member access, so every
            // snake_case field used below must exist on each row.
            costData = await HisApiClient.GetItemListAsync<dynamic>("hospitals/163/his/visits/qry_clinic_fee_detl", query);
            List<OrderInfo> order = new List<OrderInfo>();
            int j = 1;
            foreach (dynamic a in costData["mxcf_result"])
            {

                OrderInfo od = new OrderInfo();
                od.fee_ocur_time = a.dt_work;
                // A five-character name gives 3 here and 23 below. Any length other than 3 or 5
                // gives 0 and 31, since every branch of the self-pay ladder ends in 0.
                od.med_chrgitm_lv = a.fixmedins_code_name.Length == 3 ? (a.fixmedins_code_name == "丙" ? "3" : (a.fixmedins_code_name == "乙" ? "2" : "1")) : (a.fixmedins_code_name.Length == 5 ? "3" : (a.fixmedins_code_name == "自费" ? "0" : (a.fixmedins_code_name == "部分自费" ? "0" : (a.fixmedins_code_name == "全自费" ? "0" : "0"))));
                od.chrgitm_lv = a.fixmedins_code_name.Length == 3 ? (a.fixmedins_code_name == "丙" ? "23" : (a.fixmedins_code_name == "乙" ? "22" : "21")) : (a.fixmedins_code_name.Length == 5 ? "23" : "31");
                // Only a drord_type_name of 药品 gives list type 1; every other order type is sent
                // as 3.
                od.list_type = a.drord_type_name == "药品" ? "1" : "3";
                od.med_list_codg = a.ybmlfl_code;
                od.medins_list_codg = a.ipor_fee_code;
                od.medins_list_name = a.name;
                od.prscbed_fee_flag = "0";
                od.bilg_dept_codg = a.dpnm_id;
                od.bilg_dept_name = a.dpnm_name;
                od.bilg_dr_codg = a.bilg_dr_codg;
                od.bilg_dr_name = a.bilg_dr_codg;
                od.acord_dept_code = a.rvdc_dept_id;
                od.acord_dept_name = a.rvdc_dept_name;
                od.orders_dr_code = a.drord_createdr_id;
                od.orders_dr_name = a.drord_createdr_name;
                od.hosp_appr_flag = "0";
                // YbMedtype 312 sets this flag to 1 on every row of the visit; any other type
                // sends 0.
                od.tcmdrug_used_way = patient.YbMedtype == "312" ? "1" : "0";
                od.etip_flag = "0";
                od.etip_hosp_code = "A160400500";
                od.dscg_tkdrug_flag = "0";
                od.matn_fee_flag = "0";
                od.reimflag_splycd = "1";
                od.project_code = a.ybrwxm_code;
                od.project_name = a.ybrwxm_name;
                od.days = "1";
                od.time = "1";
                // Price, count, row total, serial number and fee sum are copied from the endpoint
                // as returned, with no rounding or recomputation.
                od.pric = a.kyc10_lssj;
                od.cnt = a.kyc10_sysl;
                od.det_item_fee_sumamt = a.kyc10_lszj;
                od.feedetl_sn = a.mxxh;
                od.bizno = "78";
                od.medfee_sumamt = a.mxcf_xj;
                od.setl_type = "1";
                order.Add(od);
                j++;
            }
            result.fee_list = order;

            return result;

        }

        /// <summary>
        /// Upload variant: the diagnoses carry type, main flag and sort order, and each fee row's
        /// count, total and serial number are computed here.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildInfo(dynamic patient)
        {
            YBUploadCostDetail result = new YBUploadCostDetail();
            result.lsh = patient.RegNo;
            result.mdtrt_id = patient.MedEffno;  //门诊挂号ID
            result.psn_no = patient.InsuBillno;
            result.insutype = patient.LayoutID;
            result.begntime = patient.RegDate;
            result.endtime = patient.SettleInfo?.CreateDate ?? DateTime.Now;
            result.med_type = patient.YbMedtype;

        
            result.otp_reg_recel_bcyy = patient.HealthLevel == "VR05" ? "102" : "101";
            result.otp_reg_mgt_cost = patient.MedUI?.MedType?.Name?.Contains("急") == true ? "06" : "01";
            List<DoctorInfo> doctorList = new List<DoctorInfo>();

            // Unlike BuildInfo2, EmrMainPage and DoctorInDeptByDuty13 are dereferenced without
            // null checks, so both must be loaded before this runs; the match is on RegAttends,
            // then the first listed doctor.
            var djys = MzhyFragmentVm.EmrMainPage.DoctorInDeptByDuty13.FirstOrDefault(p => p.Code == patient.RegAttends) ?? MzhyFragmentVm.EmrMainPage.DoctorInDeptByDuty13.FirstOrDefault();
            DoctorInfo doc = new DoctorInfo();
            doc.dr_code = djys?.Code;
            doc.dr_name = djys?.Name;
            doc.dr_qlfc = djys?.DutyCode == "08" ? "211" : (djys?.DutyCode == "09" ? "221" : "211");
            doctorList.Add(doc); 
            result.clinic_doctor_list = doctorList;


            ///诊断信息
            List<DiseaseInfo> disease = new List<DiseaseInfo>();

            int idx = 1;
            foreach (dynamic zd in patient.Diagnoses)
            {
          
                DiseaseInfo prin = new DiseaseInfo();
                // The sent code joins Code and Coding, so Code K1 with Coding 2 becomes K1(2).
                prin.diag_code = zd.Code + "(" + zd.Coding +")" ;  //诊断ICD代码
                prin.diag_name = zd.Name;  //诊断名称
                prin.diag_type = zd.Type;  //诊断类别
                // Every diagnosis is flagged Y as main, and diag_srt_no numbers them 1, 2, 3 in
                // the order patient.Diagnoses yields them.
                prin.maindiag_flag = "Y";
                prin.diag_srt_no = idx.ToString();  //诊断排序号
                disease.Add(prin);
                idx++;
            }
            
            result.diagnose_list = disease;

            // Fees are fetched by registration number here, not by clinic id as in BuildInfo2.
            var costData = await ZyRegisterInfoApi.GetHxYbUploadCostV2(RenneZa.His.Common.His.his.HospitalCode, patient.RegNo, true);

            List<OrderInfo> order = new List<OrderInfo>(); 
            int j = 1;
            foreach (var a in costData.List)
            {

                OrderInfo od = new OrderInfo();
                od.fee_ocur_time = a.DT_WORK;
                // Same level ladder as BuildInfo2 over the upper-case field: length 5 gives 3 and
                // 23, and lengths other than 3 or 5 give 0 and 31.
                od.med_chrgitm_lv = a.FIXMEDINS_CODE_NAME.Length == 3 ? (a.FIXMEDINS_CODE_NAME == "丙" ? "3" : (a.FIXMEDINS_CODE_NAME == "乙" ? "2" : "1")) : (a.FIXMEDINS_CODE_NAME.Length == 5 ? "3" : (a.FIXMEDINS_CODE_NAME == "自费" ? "0" : (a.FIXMEDINS_CODE_NAME == "部分自费" ? "0" : (a.FIXMEDINS_CODE_NAME == "全自费" ? "0" : "0"))));
                od.chrgitm_lv = a.FIXMEDINS_CODE_NAME.Length == 3 ? (a.FIXMEDINS_CODE_NAME == "丙" ? "23" : (a.FIXMEDINS_CODE_NAME == "乙" ? "22" : "21")) : (a.FIXMEDINS_CODE_NAME.Length == 5 ? "23" : "31");
                od.list_type = a.DRORD_TYPE_NAME == "药品" ? "1" : "3";
                // One IPOR_FEE_CODE fills both the insurance list code and the institution list
                // code.
                od.med_list_codg = a.IPOR_FEE_CODE;
                od.medins_list_codg = a.IPOR_FEE_CODE;
                od.medins_list_name = a.NAME;
                od.prscbed_fee_flag = "0";
                od.bilg_dept_codg = a.DPNM_ID;
                od.bilg_dept_name = a.DPNM_NAME;
                // Billing doctor code and name are sent as empty strings, not null.
                od.bilg_dr_codg = "";
                od.bilg_dr_name = "";
                od.acord_dept_code = a.RVDC_DEPT_ID;
                od.acord_dept_name = a.RVDC_DEPT_NAME;
                od.orders_dr_code = a.DRORD_CREATEDR_ID;
                od.orders_dr_name = a.DRORD_CREATEDR_NAME;
                od.hosp_appr_flag = "0";
                od.tcmdrug_used_way = patient.YbMedtype == "312" ? "1" : "0";
                od.etip_flag = "0";
                od.etip_hosp_code = "A160400500";
                od.dscg_tkdrug_flag = "0";
                od.matn_fee_flag = "0";
                od.reimflag_splycd = "1";
                od.project_code = a.MLFL_CODE;
                od.project_name = a.NAME;
                od.days = "1";
                od.time = "1";
                od.pric = a.PRIC;
                // AMOUNT and PRIC go through Convert.ToDecimal, which throws on non-numeric text.
                // AMOUNT 2 and PRIC 3.5 give cnt 2.00 and det_item_fee_sumamt 7.00.
                od.cnt = (Convert.ToDecimal(a.AMOUNT)).ToString("0.00");
                od.det_item_fee_sumamt = (Convert.ToDecimal(a.AMOUNT) * Convert.ToDecimal(a.PRIC)).ToString("0.00");
                // Serial numbers restart at 1 on each call and follow the order of costData.List,
                // not any id from the source row.
                od.feedetl_sn = j.ToString();
                od.bizno = "78";
                // MEDFEE_SUMAMT comes from the row and is only formatted to two decimals; it is
                // not derived from the total computed above.
                od.medfee_sumamt = a.MEDFEE_SUMAMT.ToString("0.00");
                od.setl_type = "1";
                order.Add(od);
                j++;
            }
            result.fee_list = order;
   
            return result;

        }
        #endregion

        #region 费用上传
        /// <summary>
        /// An async void that returns once BeginInvoke queues the work, so callers cannot await the
        /// screen or catch its exceptions.
        /// </summary>
        public async void PrintCostDetail(YBContext context, dynamic patient,bool isPreview)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(async delegate {

                // The loading dialog stays up through the cost query and ShowUp, and closes only
                // after ShowUp's task completes.
                Global.MainLoadingDialogControl.ShowOnDialog("正在查询医保费用信息，请稍后···");
                var re1 = await ZyRegisterInfoApi.GetHxYbUploadCost(RenneZa.His.Common.His.his.HospitalCode, patient.RegNo, true);
                // 再显示界面
                await UploadCostSettingsFgmVM.ShowUp(context, patient,isPreview);
                Global.MainLoadingDialogControl.CloseDialog();
            }));


        }


        #endregion
    }
}
