/*
 * View model for the surgery scheduling modal, reached through InitData. It loads department,
 * type, level, doctor and nurse lookup lists from the local cache, keeps the schedule being
 * edited, and sets the submit and cancel commands. Submit checks the required anesthesia and nurse
 * fields, sends the schedule to ZySurgeryApi.Schedule, reports the result through ActionSubmited
 * and closes Fragment. Fragment must be set before either command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    public class SurgeryScheduleViewModel : ModalViewModel
    {
        /// <summary>
        /// True means the schedule is being arranged and false means it is being withdrawn. It
        /// picks the success text and is passed to the API call.
        /// </summary>
        private bool IsAddOrUpdate
        {
            get { return _bIsAddOrUpdate; }
            set { _bIsAddOrUpdate = value; }
        }

        private bool _bIsAddOrUpdate;

        public ZySurgerySchedule SurgerySchedule
        {
            get { return (ZySurgerySchedule) GetValue("SurgerySchedule"); }
            set { SetValue(value, "SurgerySchedule"); }
        }

        public List<object> DoctorsDatas
        {
            get { return (List<object>) GetValue("DoctorsDatas"); }
            set { SetValue(value, "DoctorsDatas"); }
        }

        public List<object> NurseDatas
        {
            get { return (List<object>) GetValue("NurseDatas"); }
            set { SetValue(value, "NurseDatas"); }
        }

        public Dictionary<object, object> SurgeryDeptList
        {
            get { return (Dictionary<object, object>) GetValue("SurgeryDeptList"); }
            set { SetValue(value, "SurgeryDeptList"); }
        }

        public Dictionary<object, object> SurgeryLevelList
        {
            get { return (Dictionary<object, object>) GetValue("SurgeryLevelList"); }
            set { SetValue(value, "SurgeryLevelList"); }
        }

        public Dictionary<object, object> SurgeryTypeList
        {
            get { return (Dictionary<object, object>) GetValue("SurgeryTypeList"); }
            set { SetValue(value, "SurgeryTypeList"); }
        }

        public Fragment Fragment { get; set; }

        public Action<bool> ActionSubmited { get; set; }

        /// <summary>
        /// Async void and not awaited by InitData, so the lists fill in after the cache has loaded,
        /// which can be after SurgerySchedule is already set.
        /// </summary>
        private async void InitDictionary()
        {
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            // Each department object is both key and value.
            SurgeryDeptList = HisLocalCacheUtil.DeptDatasByAttr("IS_SURGERY").ToDictionary(k => k, v => v);
            SurgeryTypeList =
                ((List<object>) HisLocalCacheUtil.LoadGroupData("手术类型组")).ToDictionary(k => k,
                    v => v);
            // Keys are each entry's Code and values its Name, read dynamically. A repeated Code
            // makes ToDictionary throw.
            SurgeryLevelList = ((List<object>) HisLocalCacheUtil.LoadGroupData(DicConstant.SS_LEV)).ToDictionary(
                k => (object) ((dynamic) k).Code, v => (object) ((dynamic) v).Name);
            // The doctor query takes DepartmentIdInt while the nurse query takes DepartmentId.
            DoctorsDatas = HisLocalCacheUtil.ListBySqlId(ZySurgerySqlId.ZY_SURGERY_SCHEDULE_DR_LIST,
                RenneZa.His.Common.His.his.DepartmentIdInt);
            NurseDatas = HisLocalCacheUtil.ListBySqlId(ZySurgerySqlId.ZY_SURGERY_SCHEDULE_NURSE_LIST,
                RenneZa.His.Common.His.his.DepartmentId);
        }

        private async void OnSubmitCommand(object e)
        {
            var surgerySchedule = SurgerySchedule;
            // The checks run in order and stop at the first gap, so one alert at most. A code of 0
            // counts as not chosen.
            if (string.IsNullOrWhiteSpace(surgerySchedule.AnesthesiaCode))
            {
                WdMessageBox.Alert(Messager, "请选择手术麻醉方式！");
                return;
            }
            if (surgerySchedule.AnesthesiaDoctorCode1 == 0)
            {
                WdMessageBox.Alert(Messager, "请选择麻醉医生1！");
                return;
            }
            if (surgerySchedule.CirculatingNurseCode1 == 0)
            {
                WdMessageBox.Alert(Messager, "请选择巡回护士1！");
                return;
            }
            if (surgerySchedule.InstrumentNurseCode == 0)
            {
                WdMessageBox.Alert(Messager, "请选择器械护士！");
                return;
            }
            try
            {
                // On failure the error message is shown and the modal stays open for another try.
                var result = await ZySurgeryApi.Schedule(surgerySchedule, IsAddOrUpdate);
                ActionSubmited?.Invoke(result);
                WdMessageBox.Alert((IsAddOrUpdate ? "排班" : "排班撤销") + "成功！");
                Fragment.Close();
            }
            catch (Exception exception)
            {
                WdMessageBox.Alert(Messager, exception.Message);
            }
        }

        private void OnCancelCommand(object obj)
        {
            Fragment.Close();
        }

        /// <summary>
        /// The fragment calls this only with a non-null schedule. Without that call, CommandSubmit
        /// and CommandCancel are never created.
        /// </summary>
        public void InitData(ZySurgerySchedule surgerySchedule, bool isAddOrUpdate)
        {
            InitDictionary();
            SurgerySchedule = surgerySchedule;
            IsAddOrUpdate = isAddOrUpdate;
            CommandSubmit = new ActionCommand(OnSubmitCommand);
            CommandCancel = new ActionCommand(OnCancelCommand);
        }
    }
}
