using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using static RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
#if false // another version of the inpatient builder (UploadCostDetail, on patient.ZYH/JSCS/ZYJZXX): ZyRegisterInfoApi.QueryZyRegInfo/QueryYbCostList, YbTyScxxApi.QueryYbProperties, YbZyJsxx02Api.QueryJsxxList, PatientCaseInfoApi.QueryCaseValues, PatientDiagnosisRecApi.Load, PatientSurgeryRecApi.Find, ZyPrescriptionDetailApi.QueryCosts and YBDiagnosis/YBSurgery/YbZyJsxx02 members of another model stand nowhere; nothing calls it; .7's BuildInfo is built
        /// <summary>
        /// 组装住院费用明细上传所需的数据
        /// </summary>
        /// <param name="patient">当前选中的住院患者</param>
        /// <returns>待上传的费用明细数据</returns>
        public async Task<YBUploadCostDetail> UploadCostDetail(dynamic patient)
        {
            var caseInfo = await ZyRegisterInfoApi.QueryZyRegInfo(his.HospitalCode, patient.ZYH);
            Dictionary<string, string> ybProperties = await YbTyScxxApi.QueryYbProperties(his.HospitalCode, patient.ZYH, (int)patient.JSCS, patient.ZYJZXX);
            List<YbZyJsxx02> jsxxList = YbZyJsxx02Api.QueryJsxxList(his.HospitalCode, patient.ZYH, (int)patient.JSCS, patient.ZYJZXX);
            var hospDoctorList = HisLocalCacheUtil.LoadDoctorList(his.HospitalCode);
            var ybCostProperties = new Dictionary<string, string>() { };
            // Only settlement rows from the current settlement count (JSCS) are used, compared as
            // strings. If a fund name (JSJGMC) appears twice, the later amount overwrites the
            // earlier one.
            jsxxList?.FindAll(m => m.JSCS == $"{patient.JSCS}")?.ForEach(m =>
            {
                ybCostProperties[m.JSJGMC] = m.JSJE;
                // The personal-account and serious-illness amounts are also stored under the alias
                // keys "个人账费" and "大病账费".
                if (m.JSJGMC == "个人账户") ybCostProperties["个人账费"] = m.JSJE;
                if (m.JSJGMC == "大病账户") ybCostProperties["大病账费"] = m.JSJE;
            });
            var ybCostList = await ZyRegisterInfoApi.QueryYbCostList(his.HospitalCode, patient.ZYH);
            var costDetail = new YBUploadCostDetail()
            {
                CaseInfo = caseInfo,
                YBProperties = ybProperties,
                YBCostProperties = ybCostProperties,
                ZyYBJieSuanProperties = jsxxList,
                YbCostList = ybCostList
            };
            caseInfo.SLSJ = DateTime.Now;
            caseInfo.KSMC = his.DepartmentName;
            caseInfo.KSBM = his.UserName;
            if (string.IsNullOrEmpty(caseInfo.CaseCode)) throw new Exception("病案信息缺少必填项，上传失败！");
            if (string.IsNullOrEmpty(caseInfo.CaseName)) throw new Exception("病案信息缺少必填项，上传失败！");
            // Only the first 10 characters are kept. A null value becomes "" here and is left
            // unchanged.
            if ((caseInfo.StartDate + "").Length > 10) caseInfo.StartDate = caseInfo.StartDate.ToString().Substring(0, 10);
            if ((caseInfo.EndDate + "").Length > 10) caseInfo.EndDate = caseInfo.EndDate.ToString().Substring(0, 10);
            caseInfo.StartTime = caseInfo.StartTime.ToString().Replace("/", "-");
            caseInfo.EndTime = caseInfo.EndTime.ToString().Replace("/", "-");
            caseInfo.Flag = "1";
            // Case values are fetched only when all four are null. The returned dictionary must
            // contain the keys "1" to "4", or the indexers below throw.
            if (caseInfo.Value1 == null && caseInfo.Value2 == null && caseInfo.Value3 == null && caseInfo.Value4 == null)
            {
                Dictionary<string, int> caseValues = await PatientCaseInfoApi.QueryCaseValues(patient.ZYZYID);
                caseInfo.Value1 = caseValues["1"];
                caseInfo.Value2 = caseValues["2"];
                caseInfo.Value3 = caseValues["3"];
                caseInfo.Value4 = caseValues["4"];
            }
            costDetail.OpspDiseInfo = new List<object>() { };
            List<object> mzzdList = await PatientDiagnosisRecApi.Load(patient.ZYZYID, false);
            var diagnoses = new List<YBDiagnosis>() { };
            var zdError = "";
            mzzdList?.ForEach((dynamic m) =>
            {
                var zd = new YBDiagnosis()
                {
                    DiagnosisType = m.DiagnosisTypeId == 1 ? 5 : 0,
                    DiagnosisCode = m.DiagnosisCode,
                    DiagnosisName = m.DiagnosisName,
                };
                // A diagnosis with no insurance code is still added. Its name goes into one
                // combined message.
                if (string.IsNullOrEmpty(m.BasDictDetailCode)) zdError += $"\n" +
                $"诊断最终匹配医保疾病型病种失败【{m.DiagnosisName}】,上传失败！！！";
                diagnoses.Add(zd);
            });
            // The prompt appears only when a diagnosis failed to match. Any answer other than Yes
            // aborts the whole upload and lists those diagnoses.
            if (!string.IsNullOrEmpty(zdError) && WdWinUtils.AskYesNo($"当前有诊断匹配失败，是否继续上传？{zdError}" +
                $"\n【注】:可在诊断维护内将该诊断改为“疑似”，修改后就能上传成功！！！", "匹配失败") != MessageBoxResult.Yes) throw new Exception($"本次上传失败！{zdError}");
            costDetail.Diagnoses = diagnoses;
            List<PatientSurgeryRecModel> patientSurgeryList = await PatientSurgeryRecApi.Find(patient.ZYZYID);
            var surgeries = new List<YBSurgery>() { };
            // Only the first surgery returned is marked as the main one.
            var isMainSurgery = true;
            patientSurgeryList?.ForEach(m => {
                var costSurgery = new YBSurgery()
                {
                    SurgeryGradeInHospital = m.OperationGradeId,
                    Code = m.OperationCode,
                    Name = m.OperationName,
                    DiagnosisConfirmTime = m.OperationTime,
                    SurgicalIncisionType = m.OperationIncTypeId,
                    SurgeryType = int.Parse(m.OperationTypeId),
                    Position = m.OperationSetId,
                    AnesthesiaType = m.OperationAnaestheticId,
                    CertainOrNot = isMainSurgery,
                    Extend = m.OperationCode
                };
                isMainSurgery = false;
                surgeries.Add(costSurgery);
            });
            costDetail.Surgeries = surgeries;
            costDetail.CostList = await ZyPrescriptionDetailApi.QueryCosts(his.HospitalCode, patient.ZYH);
            costDetail.ZhongZhengJianHu = new List<object>() { };
            return costDetail;
        }
#endif
    }
}
