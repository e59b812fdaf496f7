/*
 * Fills in a patient's case record for medical-insurance upload from a JSON parameter of field
 * values, with the four nursing-day fields resolved to day counts. The nursing days come either
 * from cost records matched by bill code, or, when no bill code is set, from the patient's stored
 * nursing-day figures. The result is written back through the case-info update API.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using BribeFen;
using System.Net.Http;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using System.Linq.Expressions;
using RenneZa.Api.V2.His;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 费用明细上传医保
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Does nothing if the parameter is empty. Each key read from the model must exist in the
        /// JSON, since reading an absent member of an ExpandoObject throws.
        /// </summary>
        public static async Task AutoUpdateInfo(string zhuYuanNo)
        {
            dynamic model;
            string yb_diagnosis_option = HisModule.HisParam(UploadCostSettingsFgm.MODULE_ID, HisSysParam.SYS_PA_100231, "", false);

            if (!string.IsNullOrEmpty(yb_diagnosis_option))
            {
                model = JsonConvert.DeserializeObject<ExpandoObject>(yb_diagnosis_option);

                // Gives the PATIENT_ID used both by the fallback lookup and by the saved record.
                dynamic pendingResult = await ZyRegisterInfoApi.GetDrYbUploadCost(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo, false);
                string err = "";
                // Each non-empty nursing field holds a bill code. They are joined with commas so
                // one call can fetch the days for all of them.
                if (!string.IsNullOrEmpty(model.护理1天数)) err += string.Format("{0},", model.护理1天数);
                if (!string.IsNullOrEmpty(model.护理2天数)) err += string.Format("{0},", model.护理2天数);
                if (!string.IsNullOrEmpty(model.I级护理天数)) err += string.Format("{0},", model.I级护理天数);
                if (!string.IsNullOrEmpty(model.II级护理天数)) err += string.Format("{0},", model.II级护理天数);

                if (!string.IsNullOrEmpty(err))
                {
                    // Drops the trailing comma, so "A,B," becomes "A,B".
                    err = err.Substring(0, err.Length - 1);
                    var ss = await ZyRegisterInfoApi.FindPatientNursingDaysByCost(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo, err);
                    // Reset to 0 before each field, so an empty field is stored as 0 rather than
                    // the previous field's days. A code with no matching row gives null.
                    int? days = 0;
                    if (!string.IsNullOrEmpty(model.护理1天数)) days = (int?)ss?.Find(p => p["BillCode"].ToString().Equals(model.护理1天数))?.NursingDays;
                    model.护理1天数 = days;

                    days = 0;
                    if (!string.IsNullOrEmpty(model.护理2天数)) days = (int?)ss?.Find(p => p["BillCode"].ToString().Equals(model.护理2天数))?.NursingDays;
                    model.护理2天数 = days;

                    days = 0;
                    if (!string.IsNullOrEmpty(model.I级护理天数)) days = (int?)ss?.Find(p => p["BillCode"].ToString().Equals(model.I级护理天数))?.NursingDays;
                    model.I级护理天数 = days;

                    days = 0;
                    if (!string.IsNullOrEmpty(model.II级护理天数)) days = (int?)ss?.Find(p => p["BillCode"].ToString().Equals(model.II级护理天数))?.NursingDays;
                    model.II级护理天数 = days;
                }
                else
                {
                    // Used only when no nursing field names a bill code. The four server keys map
                    // onto the four nursing fields in this order.
                    IDictionary<string, object> rows = await PatientCaseInfoApi.FindPatientNursingDays(pendingResult.PATIENT_ID);
                    model.护理1天数 = rows["HLTS1"];
                    model.护理2天数 = rows["HLTS2"];
                    model.I级护理天数 = rows["RYTS"];
                    model.II级护理天数 = rows["TSHLJB2JTS"];
                }

                long elapsedTicks;
                int pageIndex, huliLv1, huliLv2, huliLv3;
                PatientCaseInfo pat = new PatientCaseInfo();
                pat.PatientId = long.Parse(pendingResult.PATIENT_ID + "");
                pat.HiPaymtd = model.入院时间;
                pat.IptMedType = model.出院时间;
                pat.NwbAdmType = model.住院天数;
                pat.BldCat = model.血液品种代码;
                // Appending "" turns null into "", which fails TryParse and leaves null. For
                // example, "300" becomes 300.
                pat.BldAmt = long.TryParse(model.用血量 + "", out elapsedTicks) ? elapsedTicks : null;
                pat.BldUnt = model.计量单位;
                pat.AcpOptinsCode = model.辅助用管代码;
                pat.VentUsedDura = model.使用天数;

                // Accepts day counts from either branch. An int 5 becomes "5" and then 5, while
                // null stays null.
                pat.HuliLv0 = int.TryParse(model.护理1天数 + "", out pageIndex) ? pageIndex : null;
                pat.HuliLv1 = int.TryParse(model.护理2天数 + "", out huliLv1) ? huliLv1 : null;
                pat.HuliLv2 = int.TryParse(model.I级护理天数 + "", out huliLv2) ? huliLv2 : null;
                pat.HuliLv3 = int.TryParse(model.II级护理天数 + "", out huliLv3) ? huliLv3 : null;
                // An empty value leaves SpPsnType unset rather than writing an empty string.
                if (!string.IsNullOrEmpty(model.P卧床类型))
                {
                    pat.SpPsnType = model.P卧床类型;
                }

                await PatientCaseInfoAutoApi.Update(pat);
            }
        }
    }
}
