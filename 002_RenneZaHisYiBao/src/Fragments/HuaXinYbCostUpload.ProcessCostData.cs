/*
 * Builds the insurance cost-upload package for one inpatient by gathering the registration record,
 * upload properties, settlement rows, cost list, diagnoses, surgeries and prescription details,
 * then filling in and checking the case record before returning it. ProcessCostData drives the
 * whole flow, and a CostUploadContext carries the shared state (patient, doctor list, cost
 * properties, diagnoses, surgeries, error text) into its callback methods. Each callback list must
 * be created on the context before the matching ForEach runs. Any failed check throws, so the
 * caller receives either a complete YBUploadCostDetail or an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        public async System.Threading.Tasks.Task<RenneZa.His.YiBao.Model.YBUploadCostDetail> ProcessCostData(dynamic patient)
        {
            // The context holds the state that the IsInGroup, SetCostProperty, AddDiagnosis and
            // BuildSurgery callbacks read and write, so it is filled in before each of them is
            // used.
            var context = new CostUploadContext();
            context.patient = patient;

            dynamic ybCaseInfo = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetSingleByZyhAtHospital(
                ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.Zyh);

            Dictionary<string, string> ybProperties = await RenneZa.Api.V2.His.Api.YbTyScxxApi.GetPropertiesAtHospital(
                ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.Zyh, (int)patient.Zycs, patient.Yblsh);

            // This fetch is synchronous, unlike the awaited calls around it, and it is keyed by
            // hospital code, Zyh, Zycs and Yblsh.
            List<YbZyJsxx02> ybZyJsxx02s =
                RenneZa.Api.V2.His.Api.YbZyJsxx02Api.GetListByYblshAtHospital(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.Zyh, (int)patient.Zycs, patient.Yblsh);

            // The dictionary must exist before SetCostProperty runs; if the settlement list is
            // null, no callback runs and the dictionary stays empty.
            context.ybCostProperties = new System.Collections.Generic.Dictionary<string, string>();
            ybZyJsxx02s?.FindAll(context.IsInGroup)?.ForEach(context.SetCostProperty);

            context.hospDoctorList = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadDoctorList(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);

            dynamic ybCostList = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetCostListByZyhAtHospital(
                ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.Zyh);

            // The case record is still changed after it goes into costDetail below; from here on,
            // every step works on ybCaseInfo.
            ybCaseInfo.Jzlsh = ybCaseInfo.Yblsh;
            ybCaseInfo.Scbz = StringTable.StringLookup.Lookup(798);

            var costDetail = new RenneZa.His.YiBao.Model.YBUploadCostDetail
            {
                CaseInfo = ybCaseInfo,
                YBProperties = ybProperties,
                YBCostProperties = context.ybCostProperties,
                ZyYBJieSuanProperties = ybZyJsxx02s,
                YbCostList = ybCostList
            };

            ybCaseInfo.Yyjgmc = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgName;
            ybCaseInfo.Yyjgbm = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
            ybCaseInfo.Scsj = DateTime.Now;
            ybCaseInfo.Gjjgmc = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).CountryOrgName;
            ybCaseInfo.Gjjgbm = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).CountryOrgCode;
            ybCaseInfo.Ksmc = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentName;
            ybCaseInfo.Czy = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
            ybCaseInfo.Yydj = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBLevel;
            // Ybczy falls back to the login UserName when YBOperator is empty, and Ybczybm falls
            // back to UserId when UserYbCode is empty.
            ybCaseInfo.Ybczy = !string.IsNullOrEmpty(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBOperator)
                ? ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBOperator
                : ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName;
            ybCaseInfo.Ybczybm = string.IsNullOrEmpty(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserYbCode)
                ? ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString()
                : ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserYbCode;
            // The stay length is computed while Ryrq and Cyrq still hold their fetched values; the
            // next lines replace them with formatted strings, so this line must come first.
            ybCaseInfo.Zyts = RenneZa.His.Common.DaySpanUtils.GetDaySpan(ybCaseInfo.Ryrq, ybCaseInfo.Cyrq);
            // The null-conditional call leaves a missing date as null rather than formatting it.
            ybCaseInfo.Jsrq = ybCaseInfo.Jsrq?.ToString(StringTable.StringLookup.Lookup(121236));
            ybCaseInfo.Djrq = ybCaseInfo.Djrq?.ToString(StringTable.StringLookup.Lookup(121236));
            ybCaseInfo.Swrq = ybCaseInfo.Swrq?.ToString(StringTable.StringLookup.Lookup(121236));
            ybCaseInfo.Ryrq = ybCaseInfo.Ryrq?.ToString(StringTable.StringLookup.Lookup(123026));
            ybCaseInfo.Cyrq = ybCaseInfo.Cyrq?.ToString(StringTable.StringLookup.Lookup(123026));

            // This conversion needs the runtime case-record object to implement
            // IDictionary<string, object>, so that fields can be read and set by name.
            IDictionary<string, object> caseInfoValues = ybCaseInfo;
            foreach (KeyValuePair<string, object> defaultValue in HuaXinYbCostUpload.DefaultValues)
            {
                // A default is applied only when it is non-blank and the record already has that
                // key, and only if the record's current value is null or empty; defaults never add
                // new fields or overwrite set values.
                if (!string.IsNullOrEmpty(defaultValue.Value?.ToString()) && caseInfoValues.ContainsKey(defaultValue.Key))
                {
                    if (string.IsNullOrEmpty(caseInfoValues[defaultValue.Key]?.ToString()))
                        caseInfoValues[defaultValue.Key] = defaultValue.Value;
                }
            }

            // These checks run after the defaults, so a default for Yyjgmc, Yyjgbm or Grbh can
            // satisfy them; each missing field stops the upload with its own message.
            if (string.IsNullOrWhiteSpace(ybCaseInfo.Yyjgmc))
                throw new Exception(StringTable.StringLookup.Lookup(435442));
            if (string.IsNullOrWhiteSpace(ybCaseInfo.Yyjgbm))
                throw new Exception(StringTable.StringLookup.Lookup(435492));
            if (string.IsNullOrWhiteSpace(ybCaseInfo.Grbh))
                throw new Exception(StringTable.StringLookup.Lookup(435588));

            // The three parts are cleared first so that a missing or short Csd leaves empty
            // strings, not stale values.
            ybCaseInfo.CsdSheng = "";
            ybCaseInfo.CsdShi = "";
            ybCaseInfo.CsdXian = "";
            if (!string.IsNullOrEmpty(ybCaseInfo.Csd))
            {
                // Only the first three '/'-separated segments are used; for example "A/B" gives
                // CsdSheng "A", CsdShi "B" and CsdXian "", and any fourth segment is ignored.
                string[] csdParts = ybCaseInfo.Csd.Split('/');
                for (int index = 0; index < csdParts.Length; index++)
                {
                    if (index == 0)
                        ybCaseInfo.CsdSheng = csdParts[0];
                    else if (index == 1)
                        ybCaseInfo.CsdShi = csdParts[1];
                    else if (index == 2)
                        ybCaseInfo.CsdXian = csdParts[2];
                }
            }

            ybCaseInfo.JgSheng = "";
            ybCaseInfo.JgShi = "";
            ybCaseInfo.JgXian = "";
            if (!string.IsNullOrEmpty(ybCaseInfo.Jg))
            {
                // Jg is split the same way as Csd, up to three segments, with the unused parts
                // left as empty strings.
                dynamic jgParts = ybCaseInfo.Jg.Split('/');
                for (int index = 0; index < jgParts.Length; index++)
                {
                    if (index == 0)
                        ybCaseInfo.JgSheng = jgParts[0];
                    else if (index == 1)
                        ybCaseInfo.JgShi = jgParts[1];
                    else if (index == 2)
                        ybCaseInfo.JgXian = jgParts[2];
                }
            }

            ybCaseInfo.XzzSheng = "";
            ybCaseInfo.XzzShi = "";
            ybCaseInfo.XzzXian = "";
            if (!string.IsNullOrEmpty(ybCaseInfo.Xzz))
            {
                // Xzz is split the same way, with the same three-segment limit.
                string[] xzzParts = ybCaseInfo.Xzz.Split('/');
                for (int index = 0; index < xzzParts.Length; index++)
                {
                    if (index == 0)
                        ybCaseInfo.XzzSheng = xzzParts[0];
                    else if (index == 1)
                        ybCaseInfo.XzzShi = xzzParts[1];
                    else if (index == 2)
                        ybCaseInfo.XzzXian = xzzParts[2];
                }
            }

            // The coma durations are fetched only when all four fields are null; if any one of
            // them is already set, none of them is fetched.
            if (ybCaseInfo.Rqhmts == null && ybCaseInfo.Rqhmxs == null && ybCaseInfo.Ryhmts == null && ybCaseInfo.Ryhmxs == null)
            {
                Dictionary<string, int> comaTimes = await RenneZa.Api.V2.Emr.Api.PatientCaseInfoApi.GetComaDurationByCaseInfoGid(patient.CaseInfoGid);
                ybCaseInfo.Rqhmts = comaTimes[StringTable.StringLookup.Lookup(798)].ToString() ?? "";
                ybCaseInfo.Rqhmxs = comaTimes[StringTable.StringLookup.Lookup(804)].ToString() ?? "";
                ybCaseInfo.Ryhmts = comaTimes[StringTable.StringLookup.Lookup(125596)].ToString() ?? "";
                ybCaseInfo.Ryhmxs = comaTimes[StringTable.StringLookup.Lookup(125652)].ToString() ?? "";
            }

            costDetail.OpspDiseInfo = new List<object>();

            //diagnoses from PatientDiagnosisRec
            List<object> diagnosisRecs = await RenneZa.Api.V2.Emr.Api.PatientDiagnosisRecApi.GetDiagnosisRecListByCaseInfoGid(patient.CaseInfoGid, false);
            // If any diagnosis record passes the IsFlagged test, the whole upload stops and the
            // message lists the flagged diagnosis names.
            List<object> flaggedDiagnoses = diagnosisRecs?.FindAll(DelegateCache.Instance.IsFlagged);
            if (flaggedDiagnoses != null && flaggedDiagnoses.Any())
            {
                string diagnosisNames = "";
                foreach (dynamic diagnosis in flaggedDiagnoses)
                {
                    diagnosisNames = diagnosisNames + string.Format(StringTable.StringLookup.Lookup(438522), (object)diagnosis.diagnosis_name);
                }

                // Each name is added through the same format string, and this line then drops the
                // first character of the joined text.
                diagnosisNames = diagnosisNames.Substring(1);
                throw new Exception(StringTable.StringLookup.Lookup(438534) + diagnosisNames + StringTable.StringLookup.Lookup(438548));
            }

            // AddDiagnosis fills the diagnosis list and may append to zdError, so both are reset
            // before the records are walked.
            context.diagnoses = new List<RenneZa.His.YiBao.Model.YBDiagnosis>();
            context.zdError = "";
            diagnosisRecs?.ForEach(context.AddDiagnosis);
            // When errors were collected, the user is asked whether to continue; any answer other
            // than Yes throws with the error text, and Yes keeps the diagnoses collected so far.
            if (!string.IsNullOrEmpty(context.zdError) &&
                RenneZa.His.Common.WdWinUtils.AskYesNo(StringTable.StringLookup.Lookup(434834) + context.zdError + StringTable.StringLookup.Lookup(434856),
                    StringTable.StringLookup.Lookup(122024)) != MessageBoxResult.Yes)
                throw new Exception(StringTable.StringLookup.Lookup(434888) + context.zdError);
            costDetail.Diagnoses = context.diagnoses;

            List<RenneZa.Emr.Models.Model.PatientSurgeryRecModel> surgeryRecs =
                await RenneZa.Api.V2.Emr.Api.PatientSurgeryRecApi.GetSurgeryRecListByCaseInfoGid(patient.CaseInfoGid);
            context.surgeries = new List<RenneZa.His.YiBao.Model.YBSurgery>();
            // The flag is set to true before the surgery records are walked, so BuildSurgery sees
            // it as true for the first record.
            context.isMainSurgery = true;
            surgeryRecs?.ForEach(context.BuildSurgery);
            costDetail.Surgeries = context.surgeries;

            //处方信息
            costDetail.CostList =
                await RenneZa.Api.V2.His.Api.ZyPrescriptionDetailApi.GetListByYblshAtHospital(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.Zyh);
            // ZhongZhengJianHu is always returned as an empty list.
            costDetail.ZhongZhengJianHu = new List<object>();

            return costDetail;
        }
    }
}
