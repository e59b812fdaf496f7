/*
 * Builds the record sent when a patient's medical-insurance cost detail is uploaded. BuildInfo
 * fetches the case info, insurance properties, settlement rows, cost list, diagnoses, surgeries
 * and prescription costs through the API classes. It fills the case info from the session in
 * Common.His.his and from DefaultValues, then checks the required fields. Input that would fail
 * the upload ends the build with an exception. Non-western diagnoses on an admission need the
 * user's consent before the build goes on. Dates become formatted strings only after the stay
 * length is worked out from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Common;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Controls;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;


namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// Needs a dynamic patient exposing PatientId, GenerationTimes, HospitalId and
        /// CaseHistoryId. Each remote call is awaited in turn, except ListPatientYbJsxx02, which
        /// returns its list directly.
        /// </summary>
        private async Task<YBUploadCostDetail> BuildInfo(dynamic patient)
        {
            dynamic caseInfo = await ZyRegisterInfoApi.GetDrYbUploadCost(Common.His.his.HospitalCode, patient.PatientId, false);
            Dictionary<string, string> ybProperties = await YbZyJsxx02Api.ListPatientYbCostProperties(Common.His.his.HospitalCode, patient.PatientId, (int)patient.GenerationTimes, patient.HospitalId);

            List<YbZyJsxx02> zyJieSuanList = YbZyJsxx02Api.ListPatientYbJsxx02(Common.His.his.HospitalCode, patient.PatientId, (int)patient.GenerationTimes, patient.HospitalId);
            var ybCostProperties = new Dictionary<string, string>();
            // Only settlement rows with a positive Je are read. Types "01" to "05" add nothing,
            // and the rest are matched on Fymc. A later matching row overwrites an earlier one
            // under the same key. A row with a null Fymc that misses both literal names throws
            // when Trim is called.
            zyJieSuanList?.FindAll((n) => { return 0 < n.Je; })?.ForEach(si =>
            {
                switch (si.Lx)
                {
                    case "01":
                        break;
                    case "02":
                        break;
                    case "03":
                        break;
                    case "04":
                        break;
                    case "05":
                        break;
                    default:
                        if ("电子病历费".Equals(si.Fymc))
                        {
                            ybCostProperties["ZfRqzh"] = si.Ylfwdm;
                        }
                        else if ("医药机构附加收费".Equals(si.Fymc))
                        {
                            ybCostProperties["DzBllsh"] = si.Ylfwdm;
                        }
                        else if (si.Fymc.Trim().Equals(CaseInfoKeys.YB_JSXX_JZJXQ))
                        {
                            // Matching uses the trimmed Fymc, but the value keeps it untrimmed.
                            // For example, Ylfwdm "A1" with Fymc "X" gives "A1(X)".
                            ybCostProperties[CaseInfoKeys.JZJXQ] = si.Ylfwdm + "(" + si.Fymc + ")";
                        }
                        else if (si.Fymc.Trim().Equals(CaseInfoKeys.YB_JSXX_DNBX))
                        {
                            ybCostProperties[CaseInfoKeys.DNBX] = si.Ylfwdm + "(" + si.Fymc + ")";
                        }

                        break;
                }
            });
            var hospDoctorList = HisLocalCacheUtil.LoadDoctorList(Common.His.his
                .HospitalCode);

            var ybCostList = await ZyRegisterInfoApi.ListZyYbCost(Common.His.his.HospitalCode, patient.PatientId);

            // The upload's SettleId is taken from the insurance settlement id returned with the
            // case info.
            caseInfo.SettleId = caseInfo.YbSettleId;
            caseInfo.UploadType = "1";
            var costDetail = new YBUploadCostDetail();
            costDetail.CaseInfo = caseInfo;
            costDetail.YBProperties = ybProperties;
            costDetail.YBCostProperties = ybCostProperties;
            costDetail.ZyYBJieSuanProperties = zyJieSuanList;
            costDetail.YbCostList = ybCostList;

            caseInfo.PointOrgName = Common.His.his.PointOrgName;
            caseInfo.PointOrgCode = Common.His.his.PointOrgCode;
            caseInfo.UploadTime = DateTime.Now;
            caseInfo.CountryOrgName = Common.His.his.CountryOrgName;
            caseInfo.CountryOrgCode = Common.His.his.CountryOrgCode;
            caseInfo.DepartmentName = Common.His.his.DepartmentName;
            caseInfo.FillerName = Common.His.his.UserName;
            caseInfo.YBLevel = Common.His.his.YBLevel;
            // The operator name falls back to the session's UserName when YBOperator is empty. The
            // operator code falls back to UserId as text when UserYbCode is empty.
            caseInfo.YbOperator = !string.IsNullOrEmpty(Common.His.his.YBOperator) ? Common.His.his.YBOperator : Common.His.his.UserName;
            caseInfo.YbOperatorCode = string.IsNullOrEmpty(Common.His.his.UserYbCode) ? Common.His.his.UserId.ToString() : Common.His.his.UserYbCode;
            // This must run before the next lines turn AdmissionTime and DischargeTime into
            // strings, since the stay length is computed from the original values.
            caseInfo.InHospitalDays = DaySpanUtils.BuildRuYuanDays(caseInfo.AdmissionTime, caseInfo.DischargeTime);
            // A null date stays null through the null-conditional call. A set value must accept a
            // format string, as DateTime does, and it is held as a string from here on.
            caseInfo.BirthDay = caseInfo.BirthDay?.ToString("yyyy-MM-dd");
            caseInfo.SettleBeginDate = caseInfo.SettleBeginDate?.ToString("yyyy-MM-dd");
            caseInfo.SettleEndDate = caseInfo.SettleEndDate?.ToString("yyyy-MM-dd");
            caseInfo.AdmissionTime = caseInfo.AdmissionTime?.ToString("yyyy-MM-dd HH:mm:ss");
            caseInfo.DischargeTime = caseInfo.DischargeTime?.ToString("yyyy-MM-dd HH:mm:ss");

            // The dynamic case info is viewed as a string-keyed dictionary so that defaults can be
            // applied by name.
            IDictionary<string, object> caseInfoValues = caseInfo;
            foreach (var item in DefaultValues)
            {
                // A default is used only when it is non-empty, its key already exists on the case
                // info, and the current value is null or empty. For example, a default "3"
                // replaces "" but never "2", and adds no new key.
                if (!string.IsNullOrEmpty(item.Value?.ToString()) && caseInfoValues.ContainsKey(item.Key))
                {
                    if (string.IsNullOrEmpty(caseInfoValues[item.Key]?.ToString()))
                    {
                        caseInfoValues[item.Key] = item.Value;
                    }
                }
            }

            // These checks come after the defaults, so a default can supply a required value. Each
            // missing field throws with its own message.
            if (string.IsNullOrEmpty(caseInfo.PointOrgName))
            {
                throw new Exception("定点医药机构名称不能为空");
            }
            if (string.IsNullOrEmpty(caseInfo.PointOrgCode))
            {
                throw new Exception("定点医药机构编号不能为空");
            }
            if (string.IsNullOrEmpty(caseInfo.InsuranceType))
            {
                throw new Exception("险种类型不能为空");
            }
            if (string.IsNullOrEmpty(caseInfo.PatientName))
            {
                throw new Exception("患者姓名不能为空");
            }

            // Each address part is cleared first so a short or missing address leaves no stale
            // value. The address is split on '/'. "A/B/C/D" gives A, B and C with D ignored, and
            // "A" sets only the province.
            caseInfo.ContactProvince = "";
            caseInfo.ContactCity = "";
            caseInfo.ContactCounty = "";
            if (!string.IsNullOrWhiteSpace(caseInfo.ContactAddress))
            {
                string[] contactParts = caseInfo.ContactAddress.Split('/');
                for (int r = 0; r < contactParts.Length; r++)
                {
                    if (r == 0)
                    {
                        caseInfo.ContactProvince = contactParts[0];
                    }
                    else if (r == 1)
                    {
                        caseInfo.ContactCity = contactParts[1];
                    }
                    else if (r == 2)
                    {
                        caseInfo.ContactCounty = contactParts[2];
                    }
                }
            }

            caseInfo.CurrentProvince = "";
            caseInfo.CurrentCity = "";
            caseInfo.CurrentCounty = "";
            if (!string.IsNullOrWhiteSpace(caseInfo.CurrentAddress))
            {
                var currentParts = caseInfo.CurrentAddress.Split('/');
                for (int t = 0; t < currentParts.Length; t++)
                {
                    if (t == 0)
                    {
                        caseInfo.CurrentProvince = currentParts[0];
                    }
                    else if (t == 1)
                    {
                        caseInfo.CurrentCity = currentParts[1];
                    }
                    else if (t == 2)
                    {
                        caseInfo.CurrentCounty = currentParts[2];
                    }
                }
            }

            caseInfo.NativeProvince = "";
            caseInfo.NativeCity = "";
            caseInfo.NativeCounty = "";
            if (!string.IsNullOrWhiteSpace(caseInfo.NativeAddress))
            {
                string[] nativeParts = caseInfo.NativeAddress.Split('/');
                for (int v = 0; v < nativeParts.Length; v++)
                {
                    if (v == 0)
                    {
                        caseInfo.NativeProvince = nativeParts[0];
                    }
                    else if (v == 1)
                    {
                        caseInfo.NativeCity = nativeParts[1];
                    }
                    else if (v == 2)
                    {
                        caseInfo.NativeCounty = nativeParts[2];
                    }
                }
            }

            // Statistics are fetched only when all four extra values are null. The keys "1", "2",
            // "extra3" and "extra4" must be present, or the indexer throws. Concatenating with ""
            // stores each count as a string.
            if (caseInfo.ExtraValue1 == null && caseInfo.ExtraValue2 == null && caseInfo.ExtraValue3 == null && caseInfo.ExtraValue4 == null)
            {
                Dictionary<string, int> extraValues = await PatientCaseInfoApi.GetCaseStatistics(patient.CaseHistoryId);
                caseInfo.ExtraValue1 = extraValues["1"] + "";
                caseInfo.ExtraValue2 = extraValues["2"] + "";
                caseInfo.ExtraValue3 = extraValues["extra3"] + "";
                caseInfo.ExtraValue4 = extraValues["extra4"] + "";
            }

            // This list is always sent empty.
            costDetail.OpspDiseInfo = new List<Object>();//门诊慢特病待遇认定（门慢门特待遇认定结构化）

            List<object> diagnosisList = await PatientDiagnosisRecApi.ListPatientYbDiag((long)patient.CaseHistoryId, false);
            // Diagnoses whose JcTypeCode is null, "00", "01", "02" or "05" block the upload.
            var yjJcList = diagnosisList?.FindAll((dynamic n) => (null == n.JcTypeCode || "00" == n.JcTypeCode || "01" == n.JcTypeCode || "02" == n.JcTypeCode || "05" == n.JcTypeCode));
            if (yjJcList != null && yjJcList.Any())
            {
                var jysT = "";
                foreach (dynamic tmpTyp in yjJcList)
                {
                    jysT += $",{tmpTyp.JcType}";
                }
                // Substring(1) drops the leading comma. Types "A" and "B" build ",A,B", which
                // becomes "A,B" in the thrown message.
                jysT = jysT.Substring(1);
                throw new Exception("当前病例存在检查/检验类型错误，上传医保将失败，请修改后重试：" + jysT + "，详细尝试联系检验人员");
            }

            var diagnoses = new List<YBDiagnosis>();
            string zdError = "";
            // An entry counts as a hospital admission when YbGuahaoType is 1 and IsInHospital is
            // 0. Only western diagnoses become YBDiagnosis items, and other entries are reported
            // only on an admission.
            diagnosisList?.ForEach((dynamic v) =>
            {
                //如果存在西医诊断信息时，且不存在转入科室诊断时 2020.12.08
                bool isHospitalAdmission = 1 == v.YbGuahaoType && 0 == v.IsInHospital;
                if (v.IsXiYiDiagnosis)
                {
                    var diagnosis = new YBDiagnosis();
                    diagnosis.ICDCode = v.DiseaseCodeYiBao;
                    diagnosis.DiseaseInfo = v.DiseaseInfo;
                    if (isHospitalAdmission)
                    {
                        diagnosis.Type = "1";
                    }
                    else if (null != v.CaseHistoryId)
                    {
                        // The number sent as Type is main diagnosis 1, then a positive OrderNum, then
                        // 2 for this case history, else 10 plus the other case history id. For
                        // example, an unordered diagnosis from case history 5 gets 15.
                        diagnosis.Type = (v.MainDisease ? 1 : (0 < v.OrderNum ? v.OrderNum : (v.CaseHistoryId.Value == patient.CaseHistoryId ? 2 : (10 + v.CaseHistoryId.Value)))).ToString();
                    }
                    else
                    {
                        // With no case history id, the number is 1 for a main diagnosis, a
                        // positive OrderNum next, and 2 otherwise.
                        diagnosis.Type = (v.MainDisease ? 1 : (0 < v.OrderNum ? v.OrderNum : 2)).ToString();
                    }
                    diagnosis.Name = v.DiseaseName;
                    diagnosis.DiseaseTypeCode = v.DiseaseTypeCodeYiBao;
                    diagnosis.DiseaseTypeName = v.DiseaseTypeName;
                    diagnosis.Doctor = v.DoctorName;
                    diagnosis.Time = v.RecordTime;
                    // ThoroughCode is set only for disease type codes "02" (gives "1") and "04"
                    // (gives "2"). Any other code leaves it unset.
                    if ("02" == v.DiseaseTypeCodeYiBao)
                    {
                        diagnosis.ThoroughCode = "1";
                    }
                    else if ("04" == v.DiseaseTypeCodeYiBao)
                    {
                        diagnosis.ThoroughCode = "2";
                    }
                    diagnoses.Add(diagnosis);
                }
                else if (isHospitalAdmission)
                {
                    // Each rejected diagnosis adds a line naming its source, disease info,
                    // insurance type code and type name.
                    zdError += "\n" + ("[" + v.DiagnosisSource + "]下存在非西医疾病诊断" + (null == v.CaseHistoryId || patient.CaseHistoryId == v.CaseHistoryId ? "" : "") + "：" + v.DiseaseInfo + " //医保有此疾病码，但疾病平台不是西医, " + v.DiseaseTypeCodeYiBao + ", " + v.DiseaseTypeName + ", 上传医保无效");
                }
            });

            // When any line was collected, the user is asked a yes/no question. Any answer but Yes
            // stops the build with the collected lines in the exception.
            if (!string.IsNullOrEmpty(zdError) && System.Windows.MessageBoxResult.Yes != WdWinUtils.AskYesNo("当前患者诊断信息：\n" + zdError + "\n是否继续保存病历记录", "是否继续"))
            {
                throw new Exception("请修改患者诊断信息，确保医保上传诊断信息能匹配上\n" + zdError);
            }
            costDetail.Diagnoses = diagnoses;//诊疗信息 诊断信息

            List<PatientSurgeryRecModel> surgeryList = await PatientSurgeryRecApi.ListWithYb2((long)patient.CaseHistoryId);

            //手术信息
            var surgeries = new List<YBSurgery>();
            // The first surgery in the returned order is sent as main, type "1", and every later
            // one as "2".
            bool isMainSurgery = true;
            surgeryList?.ForEach(v =>
            {
                // AnesthesiaType fills both the anesthesia type and the method description.
                surgeries.Add(new YBSurgery
                {
                    Code = v.Code,
                    Name = v.Name,
                    OperationType = v.Type,
                    Type = isMainSurgery ? "1" : "2",
                    IncisType = v.HealingLevel,
                    DoctorName = v.Doctor,
                    Begin = v.SgrBegin,
                    AnesthesiaType = v.AnesthesiaType,
                    AnaesthesiaMthodDesc = v.AnesthesiaType
                });
                isMainSurgery = false;
            });
            costDetail.Surgeries = surgeries;//诊疗信息 手术信息

            //费用明细
            costDetail.CostList = await ZyPrescriptionDetailApi.ListPatientDrYbCost(Common.His.his.HospitalCode, patient.PatientId);
            // This list is always sent empty, and the filled detail is returned to the caller.
            costDetail.ZhongZhengJianHu = new List<object>();
            return costDetail;
        }
    }
}
