/*
 * A view model for a list of surgery applications for the current department over a chosen date
 * range. InitData waits for the local cache, builds the lookup maps, picks the first date span and
 * creates the three commands; the search command cannot run before that. Selecting a row loads and
 * caches the patient's registration info on that row and shows it in ApplyInfoFragment. Scheduling
 * pushes a SurgeryScheduleFragment onto Fragment's stack, and deleting calls the unuse API. Both
 * depend on PatientInfo having been loaded by an earlier selection.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    public class PatientsApplyViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Set from outside the class; scheduling pushes its fragment onto this one's stack, so it
        /// must be assigned before CommandSchedule runs.
        /// </summary>
        internal Fragment Fragment;
        /// <summary>
        /// Receives every row selection through ViewApplyInfo, so it must be set before
        /// SurgeryApplyRow is assigned.
        /// </summary>
        internal SurgeryApplyFragment ApplyInfoFragment;

        public Dictionary<Object, Object> DateSpanDatas
        {
            get { return GetValue<Dictionary<Object, Object>>(); }
            set { SetValue(value); }
        }

        public DateTime BeginTime
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        public DateTime EndTime
        {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Stores the span code and rebuilds BeginTime/EndTime from the current clock. Codes
        /// outside 1–7 leave the range unchanged. Formatting and parsing back drops the time part:
        /// on the 15th of a month, code 6 gives the 1st at midnight through the last day at
        /// midnight, because the end is the next month's 1st minus one day. FindScheduleDatas later
        /// passes the end through DateTimeToEnd.
        /// </summary>
        public int SelectDateSpanType
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                switch (value)
                {
                    case 1:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        break;

                    case 2:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        break;

                    case 3:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        break;

                    case 4:
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"));
                        break;

                    case 5:
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        break;

                    case 6:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
                        EndTime = DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM-01")).AddDays(-1);
                        break;

                    case 7:
                        BeginTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                        break;
                }
            }
        }

        /// <summary>
        /// Defaults to true until set; the search sends it as Enable.是 or Enable.否.
        /// </summary>
        public bool IsNeedSchedule
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        public List<PatientApplySurgery> SurgeryApplyDatas
        {
            get { return GetValue<List<PatientApplySurgery>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Each assignment starts FindPatientInfo without awaiting it (async void), so the setter
        /// returns before PatientInfo is filled in.
        /// </summary>
        public PatientApplySurgery SurgeryApplyRow
        {
            get { return GetValue<PatientApplySurgery>(); }
            set
            {
                SetValue(value);
                FindPatientInfo(value);
            }
        }

        public Dictionary<Object, Object> DepartmentMap
        {
            get { return GetValue<Dictionary<Object, Object>>(); }
            set { SetValue(value); }
        }

        public Dictionary<Object, Object> SurgeryLevelMap
        {
            get { return GetValue<Dictionary<Object, Object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// A plain property with no change notification, filled only in InitData and passed to the
        /// list API.
        /// </summary>
        public Dictionary<Object, Object> SexMap { get; private set; }

        public Dictionary<Object, Object> StatusMap
        {
            get { return GetValue<Dictionary<Object, Object>>(); }
            set { SetValue(value); }
        }

        public ICommand CommandSearch
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand CommandSchedule
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand CommandDelete
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Commands are created last, after the cache wait and map building, so they stay null
        /// until the cache has loaded. ToDictionary throws if the cache holds duplicate ids or
        /// codes.
        /// </summary>
        async internal void InitData()
        {
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            DateSpanDatas = new Dictionary<Object, Object>() { { 1, "今天" }, { 2, "本日" }, { 3, "剩余" }, { 4, "昨天" }, { 5, "最近一周" }, { 6, "本月" }, { 7, "上月" } };

            DepartmentMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department).ToDictionary(k => CacheRowExtensions.Value(k, "id"), v => CacheRowExtensions.Value(v, "name"));
            SelectDateSpanType = 1;

            SurgeryLevelMap = HisLocalCacheUtil.LoadGroupData(Dicts.SurgeryLevel).ToDictionary(k => CacheRowExtensions.Value(k, "code"), v => CacheRowExtensions.Value(v, "name"));
            SexMap = HisLocalCacheUtil.LoadGroupData(Dicts.Sex).ToDictionary(k => CacheRowExtensions.Value(k, "code"), v => CacheRowExtensions.Value(v, "name"));
            StatusMap = SurgeryUtil.StatusMap;

            CommandSearch = new ActionCommand(FindScheduleDatas);
            CommandSchedule = new ActionCommand(SurgerySchedule);
            CommandDelete = new ActionCommand(SurgeryDelete);
        }

        /// <summary>
        /// Clears the current list first, so a range rejected by the 31-day limit leaves the grid
        /// empty. The start is sent as-is and the end is widened with DateTimeToEnd before both
        /// become timestamps.
        /// </summary>
        async private void FindScheduleDatas(object obj)
        {
            SurgeryApplyDatas?.Clear();

            DateTime begin = BeginTime;
            DateTime end = EndTime;

            if (!HisUtils.PDLimitDate(begin, end, 31, "手术安排日期范围控制时间不能超过31天|提示")) return;

            long beginTime = DateTimeUtil.DateTimeToLongTimeStamp(begin);
            long endTime = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(end));

            try
            {
                Loading?.Show();
                // Queries the logged-in department. The lookup maps are passed along, so InitData
                // must have run.
                SurgeryApplyDatas = await ZySurgeryApi.SurgeryApplyList(RenneZa.His.Common.His.his.DepartmentIdInt, beginTime, endTime, IsNeedSchedule ? Enable.是 : Enable.否, DepartmentMap, SexMap);
            }
            catch (Exception exception) { WdMessageBox.Alert(Messager, exception.Message, IconType.Error, Title); }
            finally { Loading?.Hide(); }
        }

        /// <summary>
        /// Fetches registration info only when the row has none yet, then keeps it on the row, so
        /// later selections of the same row make no API call.
        /// </summary>
        async private void FindPatientInfo(PatientApplySurgery surgery)
        {
            if (surgery == null) return;

            if (surgery != null && surgery.PatientInfo == null)
            {
                ZhuYuanRegisterInfo zhuyuanInfo = await ZyRegisterInfoApi.FindZyInfoById(surgery.RegisterId);
                if (!String.IsNullOrEmpty(zhuyuanInfo.EnterDeptId))
                {
                    // Shows the department name when DepartmentMap knows the id; otherwise it
                    // shows the raw id.
                    zhuyuanInfo.EnterDeptName = DepartmentMap.ContainsKey(zhuyuanInfo.EnterDeptId) ? DepartmentMap[zhuyuanInfo.EnterDeptId].ToString() : zhuyuanInfo.EnterDeptId.ToString();
                }
                surgery.PatientInfo = zhuyuanInfo;
            }

            ApplyInfoFragment.ViewApplyInfo(surgery.PatientInfo, surgery);
        }

        /// <summary>
        /// Status 2 and 9 are refused. Status 0 builds a new schedule stamped with the current
        /// time. Any other status loads the existing schedule by ApplyNo for editing.
        /// </summary>
        async private void SurgerySchedule(object obj)
        {
            PatientApplySurgery surgery = SurgeryApplyRow;

            if (surgery == null) return;

            if (surgery.Status == 2) { WdMessageBox.Alert("手术已安排不能再次安排|提示"); return; }
            if (surgery.Status == 9) { WdMessageBox.Alert("手术已经退将不能安排|提示"); return; }

            ZhuYuanRegisterInfo zhuyuanInfo = surgery.PatientInfo;
            bool isAdd = surgery.Status == 0;
            try
            {
                ZySurgerySchedule schedule;
                if (isAdd)
                {
                    schedule = new ZySurgerySchedule() { RegisterId = surgery.RegisterId, ApplyNo = surgery.ApplyNo, HospitalCode = surgery.HospitalCode, SurgeryDate = DateTime.Now };
                }
                else
                {
                    schedule = await ZySurgeryApi.PatientSurgerySchedule(surgery.ApplyNo);
                }

                SurgeryScheduleFragment fragment = new SurgeryScheduleFragment(schedule, isAdd);
                // zhuyuanInfo is the row's cached PatientInfo. If the row's lookup has not
                // finished, this line throws and the catch shows the message.
                fragment.Model.Title = $"{zhuyuanInfo.BedNumber}床 【{zhuyuanInfo.Name}】手术安排";
                fragment.Model.ActionSubmited = (success) =>
                {
                    // After a successful submit, the row is marked 1 for a new schedule or 3 for
                    // an edit, with no reload of the list.
                    if (success) { surgery.Status = isAdd ? 1 : 3; }
                };

                Fragment.FragmentStackPush(new FragmentHolder(fragment));
            }
            catch (Exception exception) { WdMessageBox.Alert(exception.Message, Title); }
        }

        /// <summary>
        /// Only rows with status 0 can be removed, and only after the user confirms.
        /// </summary>
        async private void SurgeryDelete(object obj)
        {
            PatientApplySurgery info = SurgeryApplyRow;
            if (info == null) return;
            if (info.Status != 0) { WdMessageBox.Alert("请选择非手术安排已登记状态记录|提示"); return; }
            if (!WdMessageBox.WinConfirm($"你确定删除{info.SurgeryName}手术记录吗?|提示")) return;

            ZhuYuanRegisterInfo zhuyuanInfo = info.PatientInfo;
            try
            {
                Loading?.Show();
                // The register id is read from PatientInfo, so the row must already have been
                // loaded by selection.
                await ZySurgeryApi.PatientSurgeryUnuse(zhuyuanInfo.RegisterId, info.ApplyNo);
                // The status is changed locally to 2, which SurgerySchedule then refuses. The list
                // is not reloaded.
                info.Status = 2;
                WdMessageBox.Alert("取消手术安排成功|提示");
            }
            catch (Exception exception) { WdMessageBox.Alert(Messager, exception.Message, IconType.Error, Title); }
            finally { Loading?.Hide(); }
        }
    }
}
