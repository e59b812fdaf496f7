/*
 * Loads a hospitalized patient's surgery applications and lets the user edit or withdraw the
 * selected one. InitData must run after ZyRegisterInfo is set. It waits for the local cache,
 * builds the department, surgery-level and status lookup maps, fetches the patient's applications
 * by RegisterId, and then wires the edit and withdraw commands. Both commands act on
 * SurgeryApplyRow and go ahead only when its Status is 0. Editing pushes a SurgeryApplyFragment
 * onto Fragment's stack and reloads the list on submit, while withdrawing calls the delete API and
 * then drops the row locally.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    public class PatientApplysViewModel : ListViewModel<ExpandoObject>
    {
        public Fragment Fragment { get; internal set; }

        public List<ZySurgeryApply> SurgeryApplyDatas
        {
            get { return (List<ZySurgeryApply>)GetValue(nameof(SurgeryApplyDatas)); }
            set { SetValue(value, nameof(SurgeryApplyDatas)); }
        }

        public ZySurgeryApply SurgeryApplyRow
        {
            get { return (ZySurgeryApply)GetValue(nameof(SurgeryApplyRow)); }
            set { SetValue(value, nameof(SurgeryApplyRow)); }
        }

        private ZhuYuanRegisterInfo _zyRegisterInfo;

        /// <summary>
        /// Unlike the other properties, this is stored in a plain field rather than through
        /// SetValue. QueryDatas and both commands read its RegisterId, so it must be assigned
        /// before InitData runs.
        /// </summary>
        public ZhuYuanRegisterInfo ZyRegisterInfo
        {
            get { return _zyRegisterInfo; }
            set { _zyRegisterInfo = value; }
        }

        public Dictionary<object, object> DepartmentMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(DepartmentMap)); }
            set { SetValue(value, nameof(DepartmentMap)); }
        }

        public Dictionary<object, object> SurgeryLevelMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(SurgeryLevelMap)); }
            set { SetValue(value, nameof(SurgeryLevelMap)); }
        }

        public Dictionary<object, object> StatusMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(StatusMap)); }
            set { SetValue(value, nameof(StatusMap)); }
        }

        public ICommand CommandEdit
        {
            get { return (ICommand)GetValue(nameof(CommandEdit)); }
            set { SetValue(value, nameof(CommandEdit)); }
        }

        public ICommand CommandBack
        {
            get { return (ICommand)GetValue(nameof(CommandBack)); }
            set { SetValue(value, nameof(CommandBack)); }
        }


        /// <summary>
        /// Being async void, callers cannot await it. Failures inside the try block are only
        /// written to the console, and the loading indicator is hidden either way.
        /// </summary>
        internal async void InitData()
        {
            // The lookup maps below read from the local cache, so this wait comes first.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            Loading?.Show(null);
            List<Object> departList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            // ToDictionary throws if two departments share the same CodeInt.
            DepartmentMap = departList.ToDictionary(k => ((dynamic)k).CodeInt, v => ((dynamic)v).Name);
            SurgeryLevelMap = HisLocalCacheUtil.LoadGroupData("SurgeryLevel").ToDictionary(k => k.CodeInt, v => v.Name);
            StatusMap = SurgeryUtil.StatusMap;
            try
            {
                await QueryDatas();
                // The commands are created only after the query succeeds, so if it throws they
                // remain unassigned.
                CommandEdit = new ActionCommand(OnCommandEdit);
                CommandBack = new ActionCommand(OnCommandBack);
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
            finally { Loading?.Hide(); }
        }

        private async Task QueryDatas()
        {
            SurgeryApplyDatas = await ZySurgeryApi.PatientSurgeryList(ZyRegisterInfo.RegisterId);
        }

        private void OnCommandEdit(object obj)
        {
            // The command parameter is ignored; the action always targets the currently selected
            // row, and does nothing when no row is selected.
            var row = SurgeryApplyRow;
            if (row == null) return;
            // Only applications with Status 0 may be changed; any other status shows an alert and
            // stops here.
            if (row.Status != 0)
            {
                WdMessageBox.Alert(msg:  "该项目护士方已受理,不能修改");
                return;
            }

            var zyRegister = this.ZyRegisterInfo;
            SurgeryApplyFragment fragment = new SurgeryApplyFragment(zyRegister, row);
            fragment.Model.Title = $"[{zyRegister.BedNumber} {zyRegister.Name}]-申请手术";
            // Once the edit fragment submits, the list is fetched again from the server so the
            // changes appear.
            fragment.Model.ActionSubmited = (schedule) => OnSubmitSurgery(schedule);
            Fragment.FragmentStackPush(new FragmentHolder(fragment));
        }

        private async void OnSubmitSurgery(bool schedule)
        {
            // Reload errors are shown in an alert instead of escaping the async void handler.
            try { await QueryDatas(); }
            catch (Exception o) { WdMessageBox.Alert(Messager, o.Message, IconType.Error); }
        }
        private async void OnCommandBack(object obj)
        {
            var surgeryApply = SurgeryApplyRow;
            if (surgeryApply == null) return;
            if (surgeryApply.Status != 0)
            {
                WdMessageBox.Alert(msg:  $"该项目护士方已受理,不能撤销");
                return;
            }
            // If the user declines the confirmation, nothing has been sent to the server yet.
            if (!WdMessageBox.WinConfirm($"确定撤销{surgeryApply.SurgeryName}项目吗？")) return;

            ZhuYuanRegisterInfo zhuYuanRegisterInfo = this.ZyRegisterInfo;
            try
            {
                Loading?.Show();
                await ZySurgeryApi.PatientSurgeryDelete(zhuYuanRegisterInfo.RegisterId, surgeryApply.ApplyNo);
                // The local list is changed in place only after the delete call returns. If that
                // call throws, the row stays and the error is shown.
                SurgeryApplyDatas.Remove(surgeryApply);
                WdMessageBox.Alert( msg:  $"撤销成功");
            }
            catch (Exception o) { WdMessageBox.Alert(Messager, o.Message, IconType.Error); }
            finally { Loading?.Hide(); }
        }
    }
}
