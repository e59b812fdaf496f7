/*
 * Turns a JSON settings record, stored as a system parameter, into nursing-day counts for one
 * inpatient. The settings become a dynamic object whose four nursing fields hold charge codes. If
 * any code is set, the codes are joined into a comma list and sent to a cost-based lookup, and
 * each field is overwritten with the days returned for its own subsystem code. If no code is set,
 * the counts come from the patient's case record. The same object, now holding day counts, is
 * returned, or null when no settings exist.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using static RenneZa.His.Common.His;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using System.Dynamic;
using System.IO.Compression;
using RenneZa.Api.V2.His.Api;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 居民医保上传住院费用明细表
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>
    {
        public static async Task<object> CalculateHuLiDays(string zhuYuanNo)
        {
            string strSettingsModel = HisModule.HisParam(UploadCostSettingsFgm.MODULE_ID, HisSysParam.SYS_PA_100231, "");
            if (string.IsNullOrEmpty(strSettingsModel))
            {
                // With no settings there is nothing to map, so callers must handle a null result.
                return null;
            }
            dynamic model = JsonConvert.DeserializeObject<ExpandoObject>(strSettingsModel);


            // Only the patient_id of this result is used, and only in the fallback branch below.
            dynamic getCostData = await ZyRegisterInfoApi.GetDrYbUploadCost(his.HospitalCode, zhuYuanNo, false);

            string prescriptionNosStr = "";
            // Each non-empty code gets a trailing comma, so codes A and B build "A,B,".
            if (!string.IsNullOrEmpty(model.nursing_level_32))
            {
                prescriptionNosStr += string.Format("{0},", (object)model.nursing_level_32);
            }

            if (!string.IsNullOrEmpty(model.nursing_level_500))
            {
                prescriptionNosStr += string.Format("{0},", (object)model.nursing_level_500);
            }

            if (!string.IsNullOrEmpty(model.nursing_level_medicine_100))
            {
                prescriptionNosStr += string.Format("{0},", (object)model.nursing_level_medicine_100);
            }

            if (!string.IsNullOrEmpty(model.nursing_level_medicine_32))
            {
                prescriptionNosStr += string.Format("{0},", (object)model.nursing_level_medicine_32);
            }

            if (!string.IsNullOrEmpty(prescriptionNosStr))
            {
                // Drops the final comma, so "A,B," becomes "A,B".
                prescriptionNosStr = prescriptionNosStr.Substring(0, prescriptionNosStr.Length - 1);
                List<dynamic> prescriptionNursings = await ZyRegisterInfoApi.FindPatientNursingDaysByCost(his.HospitalCode, zhuYuanNo, prescriptionNosStr);

                // The counter is reset to 0 before each field. A field with no code, or with no
                // matching subsystem row, therefore ends as 0 instead of taking the previous
                // field's days.
                int? prescriptionNursingDays = 0;

                if (!string.IsNullOrEmpty(model.nursing_level_32))
                {
                    prescriptionNursingDays = (int?)(prescriptionNursings?.Find(p => p.sub_sys_code == "02")?.nursing_days);
                }
                // The field changes from a code string to an int day count. The order is 32 to
                // "02", 500 to "06", medicine_100 to "01" and medicine_32 to "04".
                model.nursing_level_32 = prescriptionNursingDays ?? 0;

                prescriptionNursingDays = 0;
                if (!string.IsNullOrEmpty(model.nursing_level_500))
                {
                    prescriptionNursingDays = (int?)(prescriptionNursings?.Find(p => p.sub_sys_code == "06")?.nursing_days);
                }
                model.nursing_level_500 = prescriptionNursingDays ?? 0;

                prescriptionNursingDays = 0;
                if (!string.IsNullOrEmpty(model.nursing_level_medicine_100))
                {
                    prescriptionNursingDays = (int?)(prescriptionNursings?.Find(p => p.sub_sys_code == "01")?.nursing_days);
                }
                model.nursing_level_medicine_100 = prescriptionNursingDays ?? 0;

                prescriptionNursingDays = 0;
                if (!string.IsNullOrEmpty(model.nursing_level_medicine_32))
                {
                    prescriptionNursingDays = (int?)(prescriptionNursings?.Find(p => p.sub_sys_code == "04")?.nursing_days);
                }
                model.nursing_level_medicine_32 = prescriptionNursingDays ?? 0;
            }
            else
            {
                // The dictionary indexer throws KeyNotFoundException if any of the four keys is
                // missing.
                Dictionary<string, int> data = await PatientCaseInfoApi.GetPatientCaseInfo(getCostData.patient_id);
                model.nursing_level_32 = data["nursing_level_32"];
                model.nursing_level_500 = data["nursing_level_500"];

                model.nursing_level_medicine_100 = data["nursing_level_medicine_100"];
                model.nursing_level_medicine_32 = data["nursing_level_medicine_32"];
            }
            return model;
        }
    }
}
