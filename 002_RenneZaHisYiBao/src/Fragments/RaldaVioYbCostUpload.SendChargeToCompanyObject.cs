/*
 * Builds the payload for uploading one outpatient visit's medical-insurance cost details. It loads
 * the visit's case record, settlement rows and cost lines through the API classes, then stamps the
 * case record with organization and operator values from the shared Common.His.his context.
 * Diagnoses and cost categories are attached last. The case record must be fetched first because
 * its reg_id keys the cost-line query. Validation runs only after the stamping, so missing
 * configured values stop the upload before diagnoses are fetched.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// patient is dynamic, so mz_hao, yb_type and jz_id are resolved at run time; a missing
        /// member throws at run time rather than failing to compile.
        /// </summary>
        public async Task<YBUploadCostDetail> SendChargeToCompanyObject(dynamic patient)
        {
            var caseInfo = await ZyRegisterInfoApi.GetDrYbUploadCost(Common.His.his.HospitalCode, patient.mz_hao, true);
            var ybCaseInfo = new Dictionary<string, string>();
            ybCaseInfo["BASIC_CODE"] = caseInfo.han_id;
            List<YbMzJsxx02> ybMzjsxxList = await YbMzJsxx02Api.ListPatientYbCostProperties(Common.His.his.HospitalCode, patient.mz_hao, patient.yb_type.ToString());
            var ybCostProperties = new Dictionary<string, string>();
            // Every row writes the same key, so only the last row's CENTRAL_MEDICAL_CODE survives;
            // a null or empty list leaves the dictionary empty.
            ybMzjsxxList?.ForEach(q =>
            {
                ybCostProperties["BASIC_CODE"] = q.CENTRAL_MEDICAL_CODE;
            });
            var ybCostList = await ZyRegisterInfoApi.ListDrMzYbCost(Common.His.his.HospitalCode, caseInfo.reg_id);

            YBUploadCostDetail uploadCostDetail = new YBUploadCostDetail();

            uploadCostDetail.CaseInfo = caseInfo;
            uploadCostDetail.YBProperties = ybCaseInfo;
            uploadCostDetail.YBCostProperties = ybCostProperties;
            uploadCostDetail.MzYBJieSuanProperties = ybMzjsxxList;
            uploadCostDetail.YbCostList = ybCostList;

            caseInfo.ORI_CASE_NO = caseInfo.old_mz_hao;
            caseInfo.SYSTEM_ID = "";
            caseInfo.ORG_NAME = Common.His.his.PointOrgName;
            caseInfo.ORG_ID = Common.His.his.PointOrgCode;
            caseInfo.UPLD_DATE = DateTime.Now;
            caseInfo.COUNTRY_ORG_NAME = Common.His.his.CountryOrgName;
            caseInfo.COUNTRY_ORG_ID = Common.His.his.CountryOrgCode;
            caseInfo.DEPT_NAME = Common.His.his.DepartmentName;
            caseInfo.OPERATOR_NAME = Common.His.his.UserName;
            caseInfo.YB_CODE = Common.His.his.YBLevel;
            // Each falls back to the login identity when the insurance-specific value is empty,
            // e.g. no UserYbCode and UserId 42 gives OPERATOR_ID "42".
            caseInfo.OPERATOR_NO = !string.IsNullOrEmpty(Common.His.his.YBOperator) ? Common.His.his.YBOperator : Common.His.his.UserName;
            caseInfo.OPERATOR_ID = !string.IsNullOrEmpty(Common.His.his.UserYbCode) ? Common.His.his.UserYbCode : Common.His.his.UserId.ToString();
            // The bill time is built from the integer cy_date and cy_time fields of the fetched
            // record.
            caseInfo.BILL_TIME = DaySpanUtils.IntToDateTime(caseInfo.cy_date, caseInfo.cy_time);
            // Cleaning happens before validation, so the PERSON_NAME check below tests the cleaned
            // value.
            caseInfo.PERSON_CODE = HisUtils.ReplaceSpecialChar(caseInfo.PERSON_CODE);
            caseInfo.PERSON_NAME = HisUtils.ReplaceSpecialChar(caseInfo.PERSON_NAME);
            caseInfo.MED_CASE_NO = HisUtils.ReplaceSpecialChar(caseInfo.MED_CASE_NO);

            // The organization checks test the context values just copied in, while center_code is
            // not set here and must come from the fetched record.
            if (string.IsNullOrEmpty(caseInfo.ORG_NAME)) throw new Exception("没有维护定点机构名称！");
            if (string.IsNullOrEmpty(caseInfo.ORG_ID)) throw new Exception("没有维护定点机构编码！");
            if (string.IsNullOrEmpty(caseInfo.PERSON_NAME)) throw new Exception("患者姓名不能为空！");
            if (string.IsNullOrEmpty(caseInfo.center_code)) throw new Exception("没有维护中心医保编码！");

            // These pooled-settlement and nursing fields are sent as empty strings whatever the
            // fetched record held.
            caseInfo.OVERALL_FLAG = "";
            caseInfo.OVERALL_SETL_SEQN = "";
            caseInfo.OVERALL_TASK_BILL_CODE = "";
            caseInfo.OVERALL_TASK_BILL_INFO = "";
            caseInfo.OVERALL_HOSP_SETL_CODE = "";
            caseInfo.OVERALL_TASK_DECL_STAF_NAME = "";
            caseInfo.OVERALL_HOSP_SETL_INFO = "";
            caseInfo.OVERALL_TRIPS = "";
            caseInfo.OVERALL_PLAN_REFD_DATE = "";
            caseInfo.RMBS_TYPE = "";
            caseInfo.BILL_NURSE_NAME = "";
            caseInfo.NURSE_STAF_ID = "";
            caseInfo.CHIEF_NURSE_NAME = "";

            // Diagnoses are looked up by the visit's jz_id, while cost categories use mz_hao.
            uploadCostDetail.OpspDiseInfo = await ZyRegisterInfoApi.ListDrMzYbDiag(Common.His.his.HospitalCode, patient.jz_id);
            // Diagnoses, Surgeries and ZhongZhengJianHu are sent as empty lists.
            uploadCostDetail.Diagnoses = new List<YBDiagnosis>();
            uploadCostDetail.Surgeries = new List<YBSurgery>();
            uploadCostDetail.CostList = await ZyRegisterInfoApi.GetCostCategoryList(Common.His.his.HospitalCode, patient.mz_hao);
            uploadCostDetail.ZhongZhengJianHu = new List<object>();

            return uploadCostDetail;
        }
    }
}
