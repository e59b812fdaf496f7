/*
 * Backs a modal dialog for editing a patient's case record before upload, keeping the record in a
 * dynamic Patient object and its values in the view model's property store. Init must run after
 * Patient is set: it fills five id-to-name lookup maps from the local base dictionary cache and,
 * when all four newborn day counts are null, loads them from the case info API. Validate checks
 * required fields one at a time, leaving a single error. Two commands recompute the newborn day
 * counts and assign the next detail number, both writing straight into Patient.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Fragments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Emr.Api;


namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// Each failed check in Validate clears earlier errors first, so at most one field error shows
    /// at a time.
    /// </summary>
    public class EditUploadCaseFgmVM : ModalViewModel
    {
        #region 变量
        public EditUploadCaseFgm Fragment { get; internal set; }
        #endregion

        public EditUploadCaseFgmVM()
        {
            Title = "编辑上传病案";
            // Both commands are built once here and point at the private handlers below.
            AutoCalculateHuLiCommand = new ActionCommand(OnAutoCalculateHuLiCommand, 500L, null);
            RefreshDetailNoCommand = new ActionCommand(OnRefreshDetailNoCommand, 500L, null);
        }

        #region 病案界面属性

        /// <summary>
        /// Dynamic record bound to the form; Init, Validate and both command handlers read and
        /// write its fields by name.
        /// </summary>
        public dynamic Patient
        {
            get { return this.GetValue("Patient"); }
            set { this.SetValue(value, "Patient"); }
        }

        /// <summary>
        /// Id-to-name lookup, filled by Init.
        /// </summary>
        public Dictionary<object, object> HI_PAYMTDMap
        {
            get { return (Dictionary<object, object>)this.GetValue("HI_PAYMTDMap"); }
            set { this.SetValue(value, "HI_PAYMTDMap"); }
        }

        public Dictionary<object, object> IPT_MED_TYPEMap
        {
            get { return (Dictionary<object, object>)this.GetValue("IPT_MED_TYPEMap"); }
            set { this.SetValue(value, "IPT_MED_TYPEMap"); }
        }

        public Dictionary<object, object> NWB_ADM_TYPEMap
        {
            get { return (Dictionary<object, object>)this.GetValue("NWB_ADM_TYPEMap"); }
            set { this.SetValue(value, "NWB_ADM_TYPEMap"); }
        }

        public Dictionary<object, object> BLD_CATMap
        {
            get { return (Dictionary<object, object>)this.GetValue("BLD_CATMap"); }
            set { this.SetValue(value, "BLD_CATMap"); }
        }


        public ICommand AutoCalculateHuLiCommand
        {
            get { return (ICommand)this.GetValue("AutoCalculateHuLiCommand"); }
            set { this.SetValue(value, "AutoCalculateHuLiCommand"); }
        }

        public ICommand RefreshDetailNoCommand
        {
            get { return (ICommand)this.GetValue("RefreshDetailNoCommand"); }
            set { this.SetValue(value, "RefreshDetailNoCommand"); }
        }

        public Dictionary<object, object> SP_PSN_TYPEMap
        {
            get { return (Dictionary<object, object>)this.GetValue("SP_PSN_TYPEMap"); }
            set { this.SetValue(value, "SP_PSN_TYPEMap"); }
        }

        /// <summary>
        /// Passed to the newborn day calculation; it is not read from Patient.
        /// </summary>
        public string PatientCode { get; set; }

        /// <summary>
        /// Drives the year used by the detail number refresh, so it should be set before that
        /// command runs.
        /// </summary>
        public DateTime ChuYuanDate { get; set; }
        #endregion


        #region 病案界面方法

        public async Task Init()
        {

            // ToDictionary throws if the cached dictionary repeats an Id.
            HI_PAYMTDMap = HisLocalCacheUtil.LoadBaseDict("HI_PAYMTD").ToDictionary(k => (object)k.Id, v => (object)v.Name);

            IPT_MED_TYPEMap = HisLocalCacheUtil.LoadBaseDict("IPT_MED_TYPE").ToDictionary(k => (object)k.Id, v => (object)v.Name);

            NWB_ADM_TYPEMap = HisLocalCacheUtil.LoadBaseDict("NWB_ADM_TYPE").ToDictionary(k => (object)k.Id, v => (object)v.Name);

            BLD_CATMap = HisLocalCacheUtil.LoadBaseDict("BLD_CAT").ToDictionary(k => (object)k.Id, v => (object)v.Name);

            SP_PSN_TYPEMap = HisLocalCacheUtil.LoadBaseDict("SP_PSN_TYPE").ToDictionary(k => (object)k.Id, v => (object)v.Name);


            // The API is called only when none of the four counts has a value, so any existing
            // value is kept.
            if (Patient.nwb_adm_info_days == null && Patient.nwb_ipt_days == null
                && Patient.nwb_adm_cond_days == null && Patient.nwb_days == null)
            {
                // Indexing a missing key in the result throws KeyNotFoundException, which Init
                // does not catch.
                Dictionary<string, int> JY_CASE = await PatientCaseInfoApi.GetPatientCaseInfo(Patient.patient_id);

                Patient.nwb_adm_info_days = JY_CASE["nwb_adm_info_days"];
                Patient.nwb_ipt_days = JY_CASE["nwb_ipt_days"];
                Patient.nwb_adm_cond_days = JY_CASE["nwb_adm_cond_days"];
                Patient.nwb_days = JY_CASE["nwb_days"];
            }
        }

        public override bool Validate()
        {
            if (string.IsNullOrEmpty(Patient?.age))
            {
                ClearError();
                AddError("age", "请填写必填项");

                return false;
            }

            if (string.IsNullOrEmpty(Patient?.innursadm_date))
            {
                ClearError();
                AddError("innursadm_date", "请填写必填项");

                return false;
            }

            if (string.IsNullOrEmpty(Patient?.innursadm_date))
            {
                ClearError();
                AddError("innursadm_date", "请填写必填项");

                return false;
            }

            // Adding "" turns a null sp_psn_type into an empty string, so null counts as unset;
            // once set, both actlen_stay_sum and sp_psn_no become required, with the error placed
            // on sp_psn_type.
            if (!string.IsNullOrEmpty(Patient?.sp_psn_type + "")
                && (string.IsNullOrEmpty(Patient.actlen_stay_sum) || string.IsNullOrEmpty(Patient.sp_psn_no)))
            {
                ClearError();
                AddError("sp_psn_type", "请填写必填项");

                return false;
            }
            // Reached only when every check above passes.
            return base.Validate();
        }

    private async void OnAutoCalculateHuLiCommand(object obj)
        {
            // Asks before overwriting only if at least one of the four counts already has a
            // non-empty value.
            if (!string.IsNullOrEmpty(Patient.nwb_adm_info_days?.ToString())
                || !string.IsNullOrEmpty(Patient.nwb_ipt_days?.ToString())
                || !string.IsNullOrEmpty(Patient.nwb_adm_cond_days?.ToString())
                || !string.IsNullOrEmpty(Patient.nwb_days?.ToString()))
            {
                if (WdWinUtils.AskYesNo("已存在天数数据，是否重新计算？", "提示") != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            try
            {
                // A null result falls through to the case info API, so the calculation is tried
                // first.
                dynamic day = await UploadCostDetailToYBMgrFgmVM.CalculateHuLiDays(PatientCode);

                if (day != null)
                {
                    Patient.nwb_adm_info_days = day.nwb_adm_info_days;
                    Patient.nwb_ipt_days = day.nwb_ipt_days;
                    Patient.nwb_adm_cond_days = day.nwb_adm_cond_days;
                    Patient.nwb_days = day.nwb_days;
                }
                else
                {
                    Dictionary<string, int> JY_CASE = await PatientCaseInfoApi.GetPatientCaseInfo(Patient.patient_id);

                    Patient.nwb_adm_info_days = JY_CASE["nwb_adm_info_days"];
                    Patient.nwb_ipt_days = JY_CASE["nwb_ipt_days"];
                    Patient.nwb_adm_cond_days = JY_CASE["nwb_adm_cond_days"];
                    Patient.nwb_days = JY_CASE["nwb_days"];
                }
            }
            catch (Exception ex)
            {
                // Failures from either source end here, because an exception in an async void
                // handler would otherwise escape the command.
                this.ShowErrorMsg("自动计算新生儿入住天数错误。" + ex.Message);
            }
        }


        async void OnRefreshDetailNoCommand(object obj)
        {
            try
            {
                int year = ChuYuanDate.Year;

                // Searches from January 1 of the previous year up to January 1 of the next, so a
                // 2024 discharge covers 2023 through 2024.
                string YearNo = await PatientCaseInfoApi.FindMaxYbCostDetailNo(
                        Common.His.his.HospitalCode
                        , new DateTime(year - 1, 1, 1)
                        , new DateTime(year + 1, 1, 1)
                        , Patient.detail_no);


                // The two-digit year leads a nine-digit number: for 2024, 24 * 10000000 + 1 =
                // 240000001.
                int lastNo = year % 100 * 10000000 + 1;


                if (!string.IsNullOrEmpty(YearNo))
                {
                    var max = 0;
                    // A value that does not parse leaves max at 0, which keeps the year's first
                    // number.
                    int.TryParse(YearNo, out max);
                    if (max >= lastNo)
                    {
                        // For a stored maximum of 240000057 the new number is 240000058; a maximum
                        // below the year's first number is ignored.
                        lastNo = max + 1;
                    }
                }

                Patient.detail_no = lastNo.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        #endregion
    }
}
