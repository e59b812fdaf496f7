/*
 * Gathers the insurance upload data for one inpatient's settlement list. GetUploadData collects
 * case info, insurance property maps, settlement records, insurance costs, diagnoses, surgeries
 * and the fee list, and returns them together in one YBUploadCostDetail. Case fields are checked
 * and normalized along the way. Diagnoses and surgeries come from the insurance tables when any
 * exist, and from EMR records otherwise. One CostPropertyContext holds the patient, the hospital
 * doctor list and the cost properties, and it is passed to whichever surgery mapper runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using HisCore = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保-住院结算清单上传数据
    /// </summary>
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// The patient is dynamic, so PatientCode, PatientId, InHospitalTimes and
        /// CurrentYbScenceInfo are resolved at runtime, and a missing member fails only when it is
        /// reached.
        /// </summary>
        public async Task<YBUploadCostDetail> GetUploadData(dynamic patient)
        {
            var doctorContext = new CostPropertyContext();
            doctorContext.patient = patient;
            // 获取病人基本信息
            var caseInfo = await ZyRegisterInfoApi.GetHxYbUploadCost(HisCore.his.HospitalCode, patient.PatientCode);
            Dictionary<string, string> ybProperties = await YbTyScxxApi.ListPatientYbPropertyMap(HisCore.his.HospitalCode, patient.PatientCode, (int)patient.InHospitalTimes, patient.CurrentYbScenceInfo);
            List<YbZyJsxx02> zyRecords = YbZyJsxx02Api.ListPatientYbJsxx02(HisCore.his.HospitalCode, patient.PatientCode, (int)patient.InHospitalTimes, patient.CurrentYbScenceInfo);
            // The doctor list must be loaded here because doctorContext is later handed to the
            // surgery contexts as HospitalDoctors.
            doctorContext.hospDoctorList = HisLocalCacheUtil.LoadDoctorList(HisCore.his.HospitalCode);
            //个人信息
            doctorContext.ybCostProperties = new Dictionary<string, string>();
            // The dictionary must exist before this line. Each settlement record that passes
            // MatchesGroup is added through AddCostProperty. If zyRecords is null, the step is
            // skipped and the map stays empty.
            zyRecords?.FindAll(doctorContext.MatchesGroup)?.ForEach(doctorContext.AddCostProperty);

            var costList = await ZyRegisterInfoApi.ListZyYbCost(HisCore.his.HospitalCode, patient.PatientCode);

            //返回数据
            var result = new YBUploadCostDetail()
            {
                CaseInfo = caseInfo,
                YBProperties = ybProperties,
                YBCostProperties = doctorContext.ybCostProperties,
                ZyYBJieSuanProperties = zyRecords,
                YbCostList = costList,
            };

            // These fields are overwritten on every call, whatever the API returned.
            caseInfo.UpdateTime = DateTime.Now;
            caseInfo.YLJGMC = HisCore.his.DepartmentName;
            caseInfo.YSDM = HisCore.his.UserName;

            // A blank admission or discharge time stops the upload with an exception before any
            // later lookups.
            if (String.IsNullOrWhiteSpace(caseInfo.RYSJ))
                throw new Exception("入院日期为空不允许上传");
            if (String.IsNullOrWhiteSpace(caseInfo.CYSJ))
                throw new Exception("出院日期为空不允许上传");
            // Only the first ten characters are kept, so "yyyy-MM-dd HH:mm:ss" becomes
            // "yyyy-MM-dd". Shorter values are left as they are.
            if ((caseInfo.RYSJ + "").Length > 10)
                caseInfo.RYSJ = caseInfo.RYSJ.ToString().Substring(0, 10);
            if ((caseInfo.CYRQ + "").Length > 10)
                caseInfo.CYRQ = caseInfo.CYRQ.ToString().Substring(0, 10);

            // Newlines are removed from the address fields. A null value stays null because of the
            // ?. operator.
            caseInfo.XZZDZ = caseInfo.XZZDZ?.ToString().Replace("\n", "");
            caseInfo.LXRDZ = caseInfo.LXRDZ?.ToString().Replace("\n", "");
            caseInfo.TQNYD = "0";

            // Counts are filled only when all four are null. The countMap must contain the keys
            // "0" to "3", or the indexer throws KeyNotFoundException.
            if (caseInfo.ZDCS == null && caseInfo.SSCS == null && caseInfo.QJCS == null && caseInfo.HZCS == null)
            {
                Dictionary<string, int> countMap = await PatientCaseInfoApi.CountMap(patient.PatientId);
                caseInfo.ZDCS = countMap["0"];
                caseInfo.SSCS = countMap["1"];
                caseInfo.QJCS = countMap["2"];
                caseInfo.HZCS = countMap["3"];
            }

            result.OpspDiseInfo = new List<object>();

            List<YbPatientDiag> diagList = await YbPatientDiagApi.List(HisCore.his.HospitalCode, (long)patient.PatientId, null);

            // Insurance-table diagnoses take precedence. The EMR records are read only when that
            // list is null or empty.
            if (diagList != null && diagList.Any())
            {
                var diagnosisMapper = new DiagnosisMapper();
                diagnosisMapper.diagnoses = new List<YBDiagnosis>();
                diagList.ForEach(diagnosisMapper.MapDiagnosis);
                result.Diagnoses = diagnosisMapper.diagnoses;
            }
            else
            {
                var reportContext = new DiagnosisBuilder();
                List<object> diagRecList = await PatientDiagnosisRecApi.ListPatientYbDiag(patient.PatientId, false);
                reportContext.diagnoses = new List<YBDiagnosis>();
                reportContext.zdError = "";
                diagRecList?.ForEach(reportContext.BuildDiagnoses);
                // When BuildDiagnoses has recorded problems in zdError, the user is asked to
                // confirm. Any answer other than Yes aborts with an exception. Yes keeps whatever
                // diagnoses were built.
                if (!string.IsNullOrEmpty(reportContext.zdError) && WdWinUtils.AskYesNo("下列诊断已由Emr3.0模板存储，是否要进诊断表入表<t-br></t-br>" + reportContext.zdError + "<t-br></t-br>是否继续？", "温馨提醒") != System.Windows.MessageBoxResult.Yes)
                {
                    throw new Exception("诊断同步失败，原因：" + reportContext.zdError);
                }
                result.Diagnoses = reportContext.diagnoses;
            }

            // A null result becomes an empty list, so Any() below can be called without a null
            // check.
            List<YbPatientSurgery> surgeryList = await YbPatientSurgeryApi.List(HisCore.his.HospitalCode, (long)patient.PatientId, null) ?? new List<YbPatientSurgery>();

            if (surgeryList.Any())
            {
                var hisSurgeryContext = new HisSurgeryContext();
                hisSurgeryContext.HospitalDoctors = doctorContext;
                hisSurgeryContext.surgeries = new List<YBSurgery>();
                surgeryList.ForEach(hisSurgeryContext.AddHisSurgery);
                result.Surgeries = hisSurgeryContext.surgeries;
            }
            else
            {
                var emrSurgeryContext = new EmrSurgeryContext();
                emrSurgeryContext.HospitalDoctors = doctorContext;
                List<PatientSurgeryRecModel> surgeryRecList = await PatientSurgeryRecApi.ListWithYb2(patient.PatientId);
                emrSurgeryContext.surgeries = new List<YBSurgery>();
                // The flag is set before mapping, so AddEmrSurgery starts from the main-surgery
                // state on the first record.
                emrSurgeryContext.isMainSurgery = true;
                surgeryRecList?.ForEach(emrSurgeryContext.AddEmrSurgery);
                result.Surgeries = emrSurgeryContext.surgeries;
            }

            //费用列表list
            result.CostList = await ZyPrescriptionDetailApi.ListPatientDrYbCost(HisCore.his.HospitalCode, patient.PatientCode);
            // This is an empty list, so the field is never null in the returned payload.
            result.ZhongZhengJianHu = new List<object>();

            return result;
        }
    }

}
