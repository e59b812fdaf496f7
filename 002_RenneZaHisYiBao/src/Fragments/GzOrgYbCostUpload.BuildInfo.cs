/*
 * Builds the medical-insurance cost-upload payload for one inpatient stay and returns it as a
 * YBUploadCostDetail. The case record is edited in place in a fixed order: header stamps, length
 * cuts, space removal, defaults, then required-field checks, so a default can satisfy a check.
 * Diagnoses and operations come from insurance-side records when any exist, otherwise from
 * clinical records. The build can stop with an exception or, for diagnoses, after a yes/no dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using HisEnv = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface

    {
        /// <summary>
        /// The dynamic patient must expose InpatientNo, VisitTimes, SerialNo and PatientId, or
        /// binding fails at run time; VisitTimes is cast to int and PatientId to long.
        /// </summary>
        public async Task<YBUploadCostDetail> BuildInfo(dynamic patient)
        {
            dynamic caseInfo = await ZyRegisterInfoApi.GetGzOrgYbUploadCost(HisEnv.his.HospitalCode, patient.InpatientNo);

            Dictionary<string, string> ybProperties = await YbZyJsxx02Api.ListPatientYbCostProperties(HisEnv.his.HospitalCode, patient.InpatientNo, (int)patient.VisitTimes, patient.SerialNo);
            List<YbZyJsxx02> zyJsSettleds = YbZyJsxx02Api.ListPatientYbJsxx02(HisEnv.his.HospitalCode, patient.InpatientNo, (int)patient.VisitTimes, patient.SerialNo);

            //管理人员加载
            IEnumerable<CachedDoctor> hospDoctorList = HisLocalCacheUtil.LoadDoctorList(HisEnv.his.HospitalCode);
            //医保配置
            Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
            List<YbZyJsxx02> ybZyJsSettleds = zyJsSettleds?.FindAll(s => true);
            // Only rows with Djlx 1 or -1 are used, each filling its own pair of keys from the
            // same two columns; if several rows share a Djlx, the last one read wins because the
            // indexer overwrites. A null settlement list leaves ybCostProperties empty.
            ybZyJsSettleds?.ForEach(s =>
            {
                if (s.Djlx == 1)
                {
                    ybCostProperties["cbdy"] = s.Ybfdje.ToString();
                    ybCostProperties["xmyslx"] = s.Xmyslx.ToString();
                }
                else if (s.Djlx == -1)
                {
                    ybCostProperties["exfdje"] = s.Ybfdje.ToString();
                    ybCostProperties["exyslx"] = s.Xmyslx.ToString();
                }
            });

            var retObj = new YBUploadCostDetail()
            {
                CaseInfo = caseInfo,
                YBProperties = ybProperties,
                YBCostProperties = ybCostProperties,
                ZyYBJieSuanProperties = zyJsSettleds,
                YbCostList = await ZyRegisterInfoApi.ListZyYbCost(HisEnv.his.HospitalCode, patient.InpatientNo),
            };
            // Stamps the fill time with the local current time and the fill unit and filler with
            // the session's department and user names.
            caseInfo.tbrq = DateTime.Now;
            caseInfo.tbyymc = HisEnv.his.DepartmentName;
            caseInfo.tbrxm = HisEnv.his.UserName;
            // Appending "" turns null into an empty string, so the length test cannot throw. Only
            // values longer than 10 after trimming are cut: " 12345678901 " becomes "1234567890";
            // shorter values keep their surrounding spaces.
            if ((caseInfo.jbbh + "").Trim().Length > 10)
            {
                caseInfo.jbbh = caseInfo.jbbh.Trim().Substring(0, 10);
            }

            if ((caseInfo.ybkh + "").Trim().Length > 10)
            {
                caseInfo.ybkh = caseInfo.ybkh.Trim().Substring(0, 10);
            }

            // Removes every space inside the four address fields; null fields stay null.
            caseInfo.xzz = caseInfo.xzz?.Replace(" ", "");
            caseInfo.hkdz = caseInfo.hkdz?.Replace(" ", "");
            caseInfo.gzdwdz = caseInfo.gzdwdz?.Replace(" ", "");
            caseInfo.lxrdz = caseInfo.lxrdz?.Replace(" ", "");

            // A default is applied only when it is non-empty, its key already exists in the record
            // and the record's value is null or empty, so no keys are added and filled values are
            // never overwritten.
            IDictionary<string, object> caseDict = caseInfo;
            foreach (KeyValuePair<string, object> item in DefaultValues)
            {
                if (!string.IsNullOrEmpty(item.Value?.ToString()) && caseDict.ContainsKey(item.Key))
                {
                    if (string.IsNullOrEmpty(caseDict[item.Key]?.ToString()))
                    {
                        caseDict[item.Key] = item.Value;
                    }
                }
            }

            // Any of personId, phone or lxrdh still empty after defaults aborts the whole build.
            if (string.IsNullOrEmpty(caseInfo.personId))
            {
                throw new Exception("personId无法上传医保接口");
            }

            if (string.IsNullOrEmpty(caseInfo.phone))
            {
                throw new Exception("phone无法上传医保接口");
            }

            if (string.IsNullOrEmpty(caseInfo.lxrdh))
            {
                throw new Exception("lxrdh无法上传医保接口");
            }

            // The age lookup runs only when all four age parts are null; if any one is set, the
            // rest stay as they are. The returned map must hold year, month, day and hour, or the
            // indexer throws.
            if (caseInfo.nl == null && caseInfo.nly == null && caseInfo.nlt == null && caseInfo.nls == null)
            {
                Dictionary<string, int> ageInfo = await PatientCaseInfoApi.GetPatientCaseInfo((long)patient.PatientId);
                caseInfo.nl = ageInfo["year"];
                caseInfo.nly = ageInfo["month"];
                caseInfo.nlt = ageInfo["day"];
                caseInfo.nls = ageInfo["hour"];
            }

            retObj.OpspDiseInfo = new List<object>();

            //组装诊断
            List<YbPatientDiag> diags = await YbPatientDiagApi.List(HisEnv.his.HospitalCode, (long)patient.PatientId, null);
            // Only an exact "1" gives main flag "1"; any other value is sent as "0".
            if (diags != null && diags.Any())
            {
                List<YBDiagnosis> diagnoses = new List<YBDiagnosis>();
                diags.ForEach(d =>
                {
                    YBDiagnosis yd = new YBDiagnosis();
                    yd.ICDCode = d.DiagCode;
                    yd.Name = d.DiagName;
                    yd.MaindiagFlag = "1".Equals(d.MaindiagFlag) ? "1" : "0";
                    diagnoses.Add(yd);
                });
                retObj.Diagnoses = diagnoses;
            }
            else
            {
                List<RenneZa.Emr.Models.Db.PatientDiagnosisRec> unDiagList = await PatientDiagnosisRecApi.List((long)patient.PatientId, false);
                List<YBDiagnosis> diagnoses = new List<YBDiagnosis>();
                string zdError = "";
                // Only records with IsZhuZhenDuan set are sent; each other record's name is
                // appended with a trailing comma, so skipped A and B give "A,B,".
                unDiagList?.ForEach(dn =>
                {
                    bool isMainDiag = dn.IsZhuZhenDuan;

                    if (!isMainDiag)
                    {
                        zdError += $"{dn.Name},";
                        return;
                    }

                    YBDiagnosis yd = new YBDiagnosis();
                    yd.ICDCode = dn.Code;
                    yd.Name = dn.Name;
                    // The main flag sent comes from Type, not from IsZhuZhenDuan, so a kept
                    // diagnosis can still be sent as "0".
                    yd.MaindiagFlag = dn.Type == "主要诊断" ? "1" : "0";
                    diagnoses.Add(yd);
                });
                if (!string.IsNullOrEmpty(zdError))
                {
                    // Any answer but Yes throws; Yes continues with only the kept diagnoses.
                    if (WdWinUtils.AskYesNo($"存在为标记为主要诊断的诊断 {zdError}\r\n是否继续上传", "") != System.Windows.MessageBoxResult.Yes)
                    {
                        throw new Exception($"存在为标记为主要诊断的诊断 {zdError}");
                    }
                }
                retObj.Diagnoses = diagnoses;
            }

            //手术
            List<YbPatientSurgery> surgeryAll = await YbPatientSurgeryApi.List(HisEnv.his.HospitalCode, (long)patient.PatientId, null);
            // A null result counts as no records and leads to the clinical fallback.
            List<YbPatientSurgery> surgerys = surgeryAll ?? new List<YbPatientSurgery>();
            if (surgerys.Any())
            {
                List<YBSurgery> surgeries = new List<YBSurgery>();
                surgerys.ForEach(s =>
                {

                    YBSurgery item = new YBSurgery();
                    item.Code = s.OprnOprtCode;
                    item.Name = s.OprnOprtName;
                    // A missing start time becomes DateTime.MinValue, and its date part is sent.
                    item.Date = s.OprnOprtBegntime.GetValueOrDefault().Date;
                    item.DoctorId = s.OperDrCode.ToString();
                    item.DoctorName = s.OperDrName;

                    item.AnesthesiaType = "3";
                    item.AnesthesiaDoctorId = s.AnstDrCode?.ToString();
                    item.IncisType = s.Incl_healing_type;
                    item.OperatLesRislvl = s.Risk_level;

                    // An operation type of "1" marks the main operation here. Any other value is
                    // sent as "0".
                    item.Type = "1".Equals(s.OprnOprtType) ? "1" : "0";
                    surgeries.Add(item);
                });
                retObj.Surgeries = surgeries;
            }
            else
            {
                // These records carry no type, so the first in the returned order is flagged main
                // and the rest are not: three records give "1", "0", "0".
                List<PatientSurgeryRecModel> surgeryRecs = await PatientSurgeryRecApi.ListWithYb2((long)patient.PatientId);
                List<YBSurgery> surgeries = new List<YBSurgery>();
                bool isMainSurgery = true;
                surgeryRecs?.ForEach(m =>
                {
                    YBSurgery item = new YBSurgery();
                    item.Code = m.Code;
                    item.Name = m.Name;

                    item.Date = m.SurgeryDate;
                    item.DoctorId = m.DoctorId?.ToString();
                    item.DoctorName = m.Doctor;
                    item.AnesthesiaType = "3"; //随便写得，模型上没有
                    item.AnesthesiaDoctorId = m.AnesthesiaDoctorId?.ToString();
                    item.AnesthesiaDoctorName = m.AnesthesiaDoctor;
                    item.IncisType = m.HealingLevel;
                    item.OperatLesRislvl = m.DangerLevel;
                    // The raw risk level is copied first; the three known labels then become "1",
                    // "2" and "3", and any other value is sent unchanged.
                    switch (m.DangerLevel)
                    {
                        case "轻度危险":
                            item.OperatLesRislvl = "1";
                            break;
                        case "中度危险":
                            item.OperatLesRislvl = "2";
                            break;
                        case "重度危险":
                            item.OperatLesRislvl = "3";
                            break;

                    }

                    item.Type = isMainSurgery ? "1" : "0";
                    if (isMainSurgery)
                    {
                        isMainSurgery = false;
                    }
                    surgeries.Add(item);
                });
                retObj.Surgeries = surgeries;
            }

            // ZhongZhengJianHu, PayMap and OpspDiseInfo are set to empty collections rather than
            // left null.
            retObj.CostList = await ZyPrescriptionDetailApi.FindPatientCostMap(HisEnv.his.HospitalCode, patient.InpatientNo);
            retObj.ZhongZhengJianHu = new List<object>();
            retObj.PayMap = new Dictionary<string, string>();
            return retObj;
        }
    }
}
