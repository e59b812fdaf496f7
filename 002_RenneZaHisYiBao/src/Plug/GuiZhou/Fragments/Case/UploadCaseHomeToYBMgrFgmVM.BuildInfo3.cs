/*
 * Gathers everything needed for one patient's insurance upload into a YBUploadCostDetail. It
 * queries the case record, the insurance field values, the settlement records and the cost lists,
 * then cleans the case fields, fills in defaults and checks the required ones. Diagnoses and
 * surgeries are collected through one DiagnosisRowFiller, whose fields are reset before each
 * ForEach and read back afterwards. Diagnosis problems are gathered as text, and the user chooses
 * whether to go on or abort.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using HisApp = RenneZa.His.Common.His;


namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<Object>
    {
        /// <summary>
        /// patient is dynamic, so zyh, zy_ci, idm and id are resolved at run time, and a missing
        /// member fails only when it is reached.
        /// </summary>
        public async Task<YBUploadCostDetail> BuildInfo3(dynamic patient)
        {
            // The filler keeps state across the steps below, so each of its fields must be set
            // before the ForEach that reads it.
            var filler = new DiagnosisRowFiller();

            //获取医保病案信息
            var caseInfo = await ZyRegisterInfoApi.QueryByZyh(((HisApp)HisApp.his).HospitalCode, patient.zyh);
            Dictionary<string, string> fieldValues = await YbTyScxxApi.QueryByZyhZyci(((HisApp)HisApp.his).HospitalCode,
                patient.zyh, (int) patient.zy_ci, patient.idm);
            // Copies one insurance field onto another key; reading the source key throws
            // KeyNotFoundException if the query did not return it.
            fieldValues[StringTable.StringLookup.Lookup(191254)] = fieldValues[StringTable.StringLookup.Lookup(294926)];

            // This call is synchronous, and it may return null, which the ForEach below allows
            // for.
            List<YbZyJsxx02> jsxxRecords = YbZyJsxx02Api.QueryListByZyhZyci(((HisApp)HisApp.his).HospitalCode,
                patient.zyh, (int) patient.zy_ci, patient.idm);
            filler.hospDoctorList = HisLocalCacheUtil.LoadDoctorList(((HisApp)HisApp.his).HospitalCode);
            filler.ybCostProperties = new Dictionary<string, string>();
            // ybCostProperties is created just above because AddCostProperty fills it.
            jsxxRecords?.ForEach(filler.AddCostProperty);

            var costs = await ZyRegisterInfoApi.QueryCostListByZyh(((HisApp)HisApp.his).HospitalCode, patient.zyh);
            var result = new YBUploadCostDetail
            {
                CaseInfo = caseInfo,
                YBProperties = fieldValues,
                YBCostProperties = filler.ybCostProperties,
                ZyYBJieSuanProperties = jsxxRecords,
                YbCostList = costs
            };

            // Removes one fixed substring from the name, ID number, phone and contact name; the ?.
            // leaves null fields null.
            caseInfo.BRXM = caseInfo.BRXM?.Replace(StringTable.StringLookup.Lookup(382614), "");
            caseInfo.ZZHM = caseInfo.ZZHM?.Replace(StringTable.StringLookup.Lookup(382614), "");
            caseInfo.LXDH = caseInfo.LXDH?.Replace(StringTable.StringLookup.Lookup(382614), "");
            caseInfo.LXRXM = caseInfo.LXRXM?.Replace(StringTable.StringLookup.Lookup(382614), "");
            caseInfo.CZRQ = DateTime.Now;
            caseInfo.OPER_INFO1 = ((HisApp)HisApp.his).DepartmentName;
            caseInfo.OPER_INFO3 = ((HisApp)HisApp.his).UserName;
            // Appending "" turns null into an empty string so Length cannot throw; only values
            // longer than 10 characters go through RegexMath.
            if ((caseInfo.JH + "").Length > 10)
                caseInfo.JH = caseInfo.JH.RegexMath(StringTable.StringLookup.Lookup(121236));
            if ((caseInfo.CWH + "").Length > 10)
                caseInfo.CWH = caseInfo.CWH.RegexMath(StringTable.StringLookup.Lookup(121236));

            // Viewing the record as a dictionary lets the DefaultValues keys address its fields by
            // name.
            IDictionary<string, object> caseFields = caseInfo;
            foreach (var info in DefaultValues)
            {
                // A default is applied only if it is non-empty, the field exists and the field is
                // currently null or empty; for example, a default of "1" replaces "" but leaves
                // "2" untouched.
                if (!string.IsNullOrEmpty(info.Value?.ToString()) && caseFields.ContainsKey(info.Key))
                {
                    if (string.IsNullOrEmpty(caseFields[info.Key]?.ToString()))
                    {
                        caseFields[info.Key] = info.Value;
                    }
                }
            }

            // These checks run after the defaults, so a default value can satisfy them.
            if (string.IsNullOrEmpty(caseInfo.ZYH)) throw new Exception(StringTable.StringLookup.Lookup(434598));
            if (string.IsNullOrEmpty(caseInfo.KSSJ)) throw new Exception(StringTable.StringLookup.Lookup(434648));
            if (string.IsNullOrEmpty(caseInfo.CYSJ)) throw new Exception(StringTable.StringLookup.Lookup(434698));

            // Case numbers are fetched only when all four are null; any of the four keys missing
            // from the reply throws.
            if (caseInfo.CaseNum1 == null && caseInfo.CaseNum2 == null && caseInfo.CaseNum3 == null &&
                caseInfo.CaseNum4 == null)
            {
                Dictionary<string, int> caseNums = await PatientCaseInfoApi.query_by_id(patient.id);
                caseInfo.CaseNum1 = caseNums[StringTable.StringLookup.Lookup(798)];
                caseInfo.CaseNum2 = caseNums[StringTable.StringLookup.Lookup(804)];
                caseInfo.CaseNum3 = caseNums[StringTable.StringLookup.Lookup(125596)];
                caseInfo.CaseNum4 = caseNums[StringTable.StringLookup.Lookup(125652)];
            }

            result.OpspDiseInfo = new List<object>();

            List<object> diagnose = await PatientDiagnosisRecApi.GetHospInSelectedDiagnose(patient.id, false);
            filler.diagnoses = new List<YBDiagnosis>();
            filler.zdError = "";
            diagnose?.ForEach(filler.AddDiagnosisFromRow);
            // An empty zdError means no diagnosis problems were found; otherwise any answer other
            // than Yes aborts with the collected errors.
            if (!string.IsNullOrEmpty(filler.zdError) &&
                WdWinUtils.AskYesNo(
                    StringTable.StringLookup.Lookup(434834) + filler.zdError + StringTable.StringLookup.Lookup(434856),
                    StringTable.StringLookup.Lookup(122024)) != MessageBoxResult.Yes)
            {
                throw new Exception(StringTable.StringLookup.Lookup(434888) + filler.zdError);
            }
            result.Diagnoses = filler.diagnoses;

            List<PatientSurgeryRecModel> surgeries = await PatientSurgeryRecApi.GetSurgeryList(patient.id);
            filler.surgeries = new List<YBSurgery>();
            // isMainSurgery starts as true before BuildSurgery sees the first surgery.
            filler.isMainSurgery = true;
            surgeries?.ForEach(filler.BuildSurgery);
            result.Surgeries = filler.surgeries;

            // CostList comes from prescription details and is separate from YbCostList above.
            result.CostList = await ZyPrescriptionDetailApi.QueryByZyh(((HisApp)HisApp.his).HospitalCode, patient.zyh);
            result.ZhongZhengJianHu = new List<object>();
            return result;
        }
    }
}
