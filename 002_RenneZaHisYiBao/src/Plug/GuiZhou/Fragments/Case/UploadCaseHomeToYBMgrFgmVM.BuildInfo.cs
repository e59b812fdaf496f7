/*
 * Assembles the dynamic record for uploading the current patient's inpatient case to the insurance
 * side. BuildInfo starts from the registration info for Patient and adds hospital, operator and
 * level fields from the shared His instance, the patient number from the upload field map, and fee
 * figures from the settlement cost properties. It then rejects the case if required identifiers
 * are empty, strips spaces from addresses, computes the stay length and fills counts that are
 * absent. Diagnoses and surgeries are converted to insurance models, and the user is asked whether
 * to go on if some diagnoses cannot be converted. Patient must already be set, since its inpatient
 * number, admission times, settlement fields and Id drive every lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Models.Model;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;
using RenneZa.Emr.Models.Model;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        public async Task<dynamic> BuildInfo()
        {
            dynamic result = await ZyRegisterInfoApi.GetInfo(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, Patient.InpatientNo);
            // Missing keys in this map and the cost map below fall back to "" or "0" rather than
            // throwing.
            Dictionary<string, string> fieldMap = await YbTyScxxApi.GetUploadInfo(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, Patient.InpatientNo, (int)Patient.AdmissionTimes, Patient.SettlementNo);
            Dictionary<string, string> ybCostProperties = await YbZyJsxx02Api.GetYbCostProperties(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, Patient.InpatientNo, (int)Patient.AdmissionTimes, Patient.SettlementNo, Patient.SettlementId);

            result.HospitalName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgName;
            result.AreaCode = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
            result.UploadTime = DateTime.Now;
            result.PatientNo = fieldMap.ContainsKey("PATIENTNO") ? fieldMap["PATIENTNO"] : "";
            result.InsuranceType = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBName;
            result.Operator = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBOperator;
            result.DeptName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentName;
            result.UserName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
            result.TotalFee = ybCostProperties.ContainsKey("总费用") ? ybCostProperties["总费用"] : "0";
            result.SelfPay = ybCostProperties.ContainsKey("个人支付") ? ybCostProperties["个人支付"] : "0";
            // Pads a one-digit level to two characters, so "3" becomes "03"; longer values are
            // unchanged.
            result.Level = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBLevel.PadLeft(2, '0');
            // These checks run after the assignments above, so an empty hospital name or area code
            // in the shared His configuration also stops the upload. InpatientNo and IdCardNo come
            // from the registration info.
            if (string.IsNullOrEmpty(result.HospitalName))
            {
                throw new Exception("医院名称为空");
            }
            if (string.IsNullOrEmpty(result.AreaCode))
            {
                throw new Exception("统筹区为空");
            }
            if (string.IsNullOrEmpty(result.InpatientNo))
            {
                throw new Exception("住院号为空");
            }
            if (string.IsNullOrEmpty(result.IdCardNo))
            {
                throw new Exception("身份证号为空");
            }

            // Only ordinary spaces are removed; a null address stays null because of the
            // null-conditional call.
            result.HomeAddress = result.HomeAddress?.Replace(" ", "");
            result.WorkAddress = result.WorkAddress?.Replace(" ", "");
            result.ContactAddress = result.ContactAddress?.Replace(" ", "");
            result.InDays = DaySpanUtils.GetDays(result.InDate, result.OutDate);

            // Counts are fetched only when all four are null; if any one is already set, none are
            // replaced. The dictionary indexer throws if keys "0" to "3" are not all returned.
            if (result.Count1 == null && result.Count2 == null && result.Count3 == null && result.Count4 == null)
            {
                Dictionary<string, int> counts = await PatientCaseInfoApi.GetCounts(Patient.Id);
                result.Count1 = counts["0"];
                result.Count2 = counts["1"];
                result.Count3 = counts["2"];
                result.Count4 = counts["3"];
            }

            List<object> diagnoses = await PatientDiagnosisRecApi.List(Patient.Id, false);
            List<YBDiagnosis> ybDiagnoses = new List<YBDiagnosis>();
            string zdError = "";
            // All three branches convert and collect the same way; the inline comments only label
            // the diagnosis category. A diagnosis that cannot be converted adds its DIAGNOSIS text
            // to zdError with no separator, so "A" and "B" become "AB".
            diagnoses?.ForEach(x =>
            {
                dynamic info = PlInDiseaseInfo.GetInfoObj(x);
                if (info.IS_CHIEF == 1)
                {
                    if (info.IS_ADMISSION == 1)
                    {
                        //入院诊断
                        YBDiagnosis ybDiagnosis = PlInDiseaseInfo.GetYBDiagnosis(info);
                        if (ybDiagnosis != null)
                        {
                            ybDiagnoses.Add(ybDiagnosis);
                        }
                        else
                        {
                            zdError += info.DIAGNOSIS;
                        }
                    }
                    else
                    {
                        //主诊断
                        YBDiagnosis ybDiagnosis = PlInDiseaseInfo.GetYBDiagnosis(info);

                        if (ybDiagnosis != null)
                        {
                            ybDiagnoses.Add(ybDiagnosis);
                        }
                        else
                        {
                            zdError += info.DIAGNOSIS;
                        }
                    }
                }
                else
                {
                    //其他诊断
                    YBDiagnosis ybDiagnosis = PlInDiseaseInfo.GetYBDiagnosis(info);

                    if (ybDiagnosis != null)
                    {
                        ybDiagnoses.Add(ybDiagnosis);
                    }
                    else
                    {
                        zdError += info.DIAGNOSIS;
                    }
                }
            });
            if (!string.IsNullOrEmpty(zdError))
            {
                // Anything other than a Yes answer aborts the whole build with an exception. Yes
                // keeps only the diagnoses that were converted.
                if (WdWinUtils.AskYesNo("未识别的诊断：" + zdError + "。是否忽略未识别的诊断继续上传？",
                        "提示") != System.Windows.MessageBoxResult.Yes)
                {
                    throw new Exception("未识别的诊断：" + zdError);
                }
            }
            result.Diagnoses = ybDiagnoses;
            // Counts distinct zdbm codes, so three diagnoses coded X, X and Y give 2.
            result.DiagnosisCount = ybDiagnoses.Select(x => x.zdbm).Distinct().ToList().Count;

            //手术数据
            List<PatientSurgeryRecModel> surgeryRec = await PatientSurgeryRecApi.ListWithYb2((long)Patient.Id);
            List<YBSurgery> surgeries = new List<YBSurgery>();
            bool isMainSurgery = true;
            surgeryRec?.ForEach(x =>
            {
                dynamic info = PatientSurgeryRec.GetInfoObj(x);
                var surgery = PatientSurgeryRec.GetInfoYBSurgery(info);
                surgeries.Add(surgery);
                isMainSurgery = false;

            });
            result.Surgeries = surgeries;
            // Counts distinct ssmc names, so repeated operations with the same name count once.
            result.SurgeryCount = surgeries.Select(x => x.ssmc).Distinct().ToList().Count;

            // Concatenating with "" turns AdmissionTimes into the string this API takes.
            result.FeeSummary = await ZyPrescriptionDetailApi.GetFeeSummary(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, Patient.InpatientNo, Patient.AdmissionTimes + "");

            Dictionary<string, string> ybPayMap = new Dictionary<string, string>();
            // Writes through the indexer, so a second call with the same pay key overwrites the
            // first; an absent cost key yields "0".
            void MapCostProperty(string costKey, string payKey)
            {
                ybPayMap[payKey] = ybCostProperties.ContainsKey(costKey) ? ybCostProperties[costKey] : "0";
            }
            // string.Equals tolerates a null MedicalType. When it matches none of the four codes,
            // the map holds only keys "7" and "8".
            if (string.Equals(result.MedicalType, "21"))
            {
                MapCostProperty("统筹基金支付", "1");
                MapCostProperty("大病保险支付", "2");
                MapCostProperty("医疗救助支付", "3");
            }
            else if (string.Equals(result.MedicalType, "22"))
            {
                MapCostProperty("统筹基金支付", "4");
            }
            else if (string.Equals(result.MedicalType, "23"))
            {
                MapCostProperty("统筹基金支付", "5");
            }
            else if (string.Equals(result.MedicalType, "24"))
            {
                MapCostProperty("统筹基金支付", "6");
            }
            MapCostProperty("个人账户支付", "7");
            MapCostProperty("个人现金支付", "8");
            result.PayMap = ybPayMap;

            // Replaces the TotalFee string set from the cost properties: MedicalFee and OtherFee
            // are combined with NumberUtil.Add, and SelfPay, converted to decimal, is subtracted
            // from the result.
            result.TotalFee = NumberUtil.Add(result.MedicalFee, result.OtherFee) - NumberUtil.ToDecimal(result.SelfPay);
            // Details is always returned as an empty list.
            result.Details = new List<object>();
            return result;
        }
    }
}
