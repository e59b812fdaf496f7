/*
 * Gathers one inpatient's case-home data for the medical-insurance upload into a
 * YBUploadCostDetail. It reads registration, insurance and settlement records, fills in and checks
 * required case fields, then adds diagnoses, surgeries, results and fund-status entries. Callbacks
 * such as AddCostProperty, BuildDiagnosis and AddSurgery work through instance fields, so this
 * method resets those fields before each callback pass. Missing data throws, and a missing
 * diagnosis asks the user whether to continue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// Expects patient to expose inpatientId, patientId, typePatients and hospitalizedTimes;
        /// every query here is keyed on these values.
        /// </summary>
        public async Task<YBUploadCostDetail> BuildInfo3Yd(dynamic patient)
        {
            dynamic caseInfo = await ZyRegisterInfoApi.QueryByPatientId(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.inpatientId);
            Dictionary<string, string> YBProperties = await YbTyScxxApi.QueryByHospitalCodePatientId(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.inpatientId, (int)patient.typePatients, patient.hospitalizedTimes);
            // The indexer throws KeyNotFoundException if the returned properties lack
            // TYSCXXBSQDJHBS, so the upload cannot continue without that registration value.
            YBProperties[YBConstant.ZYDJH] = YBProperties[YBConstant.TYSCXXBSQDJHBS];
            List<YbZyJsxx02> jsxx02 = YbZyJsxx02Api.QueryByHospitalCodeInpatientIdTypePatients(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.inpatientId, (int)patient.typePatients, patient.hospitalizedTimes);
            //匹配医院对应医生
            hospDoctorList = HisLocalCacheUtil.LoadDoctorList(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
            //数据库记录
            ybCostProperties = new Dictionary<string, string>();
            // The dictionary was reset just above, so each call collects only this patient's
            // settlement rows; ret.YBCostProperties is assigned that same instance.
            jsxx02?.ForEach(AddCostProperty);
            dynamic ybCostList = await ZyRegisterInfoApi.QueryYbCostList(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.inpatientId);
            YBUploadCostDetail ret = new YBUploadCostDetail();
            // The edits below act on caseInfo after it is stored in ret.
            ret.CaseInfo = caseInfo;
            ret.YBProperties = YBProperties;
            ret.YBCostProperties = ybCostProperties;
            ret.ZyYBJieSuanProperties = jsxx02;
            ret.YbCostList = ybCostList;

            caseInfo.admissionDept = caseInfo.admissionDept?.Replace("\r\n", "");
            caseInfo.dischargeDept = caseInfo.dischargeDept?.Replace("\r\n", "");
            caseInfo.registerNo = YBProperties[YBConstant.TYSCXXBSQDJHBS];
            caseInfo.fillDept = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentName;
            caseInfo.fillUser = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
            // Any missing admission or discharge field aborts the build before diagnoses or
            // surgeries are queried.
            if (string.IsNullOrEmpty(caseInfo.admissionTime) || string.IsNullOrEmpty(caseInfo.admissionDept) || string.IsNullOrEmpty(caseInfo.admissionWard) || string.IsNullOrEmpty(caseInfo.dischargeDept) || string.IsNullOrEmpty(caseInfo.dischargeTime))
            {
                throw new Exception("病案首页入出院信息不完整，请检查");
            }
            if (string.IsNullOrWhiteSpace(caseInfo.patientName))
            {
                throw new Exception("患者姓名不能为空");
            }
            if (string.IsNullOrWhiteSpace(caseInfo.idCard))
            {
                throw new Exception("患者证件号码不能为空");
            }
            // Concatenating with an empty string lets both a numeric 0 and the string "0" match; a
            // null age becomes "" and goes to the else branch.
            if ("0".Equals(caseInfo.age + ""))
            {
                DateTime inDate = caseInfo.inDate;
                DateTime birthday = caseInfo.birthday;
                // Only a patient admitted after birth and under one year gets ageDays; if this
                // test fails, ageDays keeps whatever value it had.
                if (inDate > birthday && !IsOneYearOld(birthday.Date, inDate.Date))
                {
                    caseInfo.age = "0";
                    // A patient born at 08:00 and admitted at 20:00 on the same day would give a
                    // 0-day difference, so the minimum is forced to 1; one born 40 days earlier
                    // gets "40".
                    if (inDate.Date == birthday.Date)
                    {
                        caseInfo.ageDays = "1";
                    }
                    else
                    {
                        caseInfo.ageDays = (inDate.Date - birthday.Date).Days.ToString();
                    }
                }
            }
            else
            {
                caseInfo.ageDays = "0";
            }
            // Stored coma times are replaced only when all four are null, and the returned
            // dictionary must hold keys "0" to "3" or the indexer throws.
            if (caseInfo.comaDaysBefore == null && caseInfo.comaHoursBefore == null && caseInfo.comaDaysAfter == null && caseInfo.comaHoursAfter == null)
            {
                Dictionary<string, int> comaTimes = await PatientCaseInfoApi.QueryComaTime(patient.patientId);
                caseInfo.comaDaysBefore = comaTimes["0"];
                caseInfo.comaHoursBefore = comaTimes["1"];
                caseInfo.comaDaysAfter = comaTimes["2"];
                caseInfo.comaHoursAfter = comaTimes["3"];
            }
            ret.OpspDiseInfo = new List<object>();

            #region 出院诊断数据
            List<object> cyzd = await PatientDiagnosisRecApi.QueryByInpatientId(patient.patientId, false);
            //  新版医保数据
            diagnoses = new List<YBDiagnosis>();
            // BuildDiagnosis appends to zdError, so it is cleared first; a non-empty result means
            // at least one required diagnosis was reported missing.
            zdError = "";
            cyzd?.ForEach(BuildDiagnosis);
            if (!string.IsNullOrEmpty(zdError))
            {
                // Any answer other than Yes aborts the whole upload build with an exception.
                if (WdWinUtils.AskYesNo("患者缺少诊断：" + zdError + "\n，是否继续？", "提示") != System.Windows.MessageBoxResult.Yes)
                    throw new Exception("上传医保中止:缺少必要诊断" + zdError);
            }
            ret.Diagnoses = diagnoses;
            #endregion

            #region "手术信息"
            List<PatientSurgeryRecModel> listSu = await PatientSurgeryRecApi.QueryByInpatientId(patient.patientId);
            //新医保数据
            surgeries = new List<YBSurgery>();
            // The flag is reset on each build because AddSurgery runs against this shared field.
            isMainSurgery = true;
            listSu?.ForEach(AddSurgery);
            ret.Surgeries = surgeries;
            #endregion

            #region 检查结果
            ret.CostList = await ZyPrescriptionDetailApi.QueryPatientResult(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.inpatientId);
            #endregion

            #region 住院就诊人员状态
            // The specialDisease text picks which extra entries go first; the two entries after
            // the branch are appended in every case.
            FUND_SBIT = new List<object>();
            if (string.Equals(caseInfo.specialDisease, "门控"))
            {
                AddFundEntry("是否当日撤离", "1");
                AddFundEntry("实际住院时间", "0");
                AddFundEntry("是否判定为挥霍浪费", "1");
            }
            else if (string.Equals(caseInfo.specialDisease, "日间手术"))
            {
                AddFundEntry("是否当日撤离", "2");
            }
            else if (string.Equals(caseInfo.specialDisease, "日间化疗"))
            {
                AddFundEntry("是否当日撤离", "3");
            }
            else if (string.Equals(caseInfo.specialDisease, "日间放疗"))
            {
                AddFundEntry("是否当日撤离", "4");
            }
            AddFundEntry("是否纳入法定传染病管理", "0");
            AddFundEntry("是否转院", "0");
            // The fund-status list is attached to caseInfo, not to ret, so it is sent as part of
            // the case information.
            caseInfo.FUND_SBIT = FUND_SBIT;
            #endregion

            #region 中正监护
            ret.ZhongZhengJianHu = new List<object>();
            #endregion
            return ret;
        }
    }
}
