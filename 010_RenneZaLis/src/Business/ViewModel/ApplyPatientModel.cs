/*
 * A view model for a modal screen that lists the patient applications of one day or a date span,
 * optionally narrowed to one piece of equipment. InitDatas loads the lookup dictionaries and the
 * equipment list, then creates the commands. LoadPatintApplyDatas fetches a count and then pages
 * of 20 into PatientDayDatas, and FilterDayDatas copies the entries that match the state and key
 * filters into the bound PatientDatas and selects the first. The commands push text or date panels
 * onto MainFragment's stack, post the change to the service, and update the local object only
 * after the post returns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.Lis.Business.Fragments.Child;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyPatientModel: ModalViewModel
    {
        /// <summary>
        /// Hosts the loading indicator and the fragment stack that every panel here is pushed onto;
        /// it is dereferenced without a null check, so it must be assigned before any load or
        /// command runs.
        /// </summary>
        internal Fragment MainFragment;

        /// <summary>
        /// Holds the unfiltered result of the last load; PatientDatas is rebuilt from it on each
        /// filter change, so re-filtering never calls the server.
        /// </summary>
        private ObservableCollection<ApplyPatientInfo> PatientDayDatas;

        public bool IsAddApply
        {
            set { SetValue(value); }
            get { return GetBool(); }
        }
        public ObservableCollection<ApplyPatientInfo> PatientDatas
        {
            set { SetValue(value); }
            get { return (ObservableCollection<ApplyPatientInfo>)GetValue(); }
        }
        internal Action<ApplyPatientInfo> OnPatientRowChangedAction = null;
        /// <summary>
        /// The change callback fires only for non-null values, so clearing the selection notifies
        /// no one.
        /// </summary>
        public ApplyPatientInfo PatientItem
        {
            set
            {
                SetValue(value);
                if (value != null)
                {
                    OnPatientRowChangedAction?.Invoke(value);
                }
            }
            get { return (ApplyPatientInfo)GetValue(); }
        }
        /// <summary>
        /// Reads as DateTime.Now while unset; each assignment starts a reload.
        /// </summary>
        public DateTime FilterApplyDate
        {
            get { return GetDateTime(DateTime.Now); }
            set
            {
                SetValue(value);
                DateForPatintApplyDatas();
            }
        }
        /// <summary>
        /// A property setter cannot await, so this async void wrapper starts the load and returns
        /// before the list is filled.
        /// </summary>
        async void DateForPatintApplyDatas()
        {
            await LoadPatintApplyDatas();
        }
        public Dictionary<object, object> FilterStateDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// Values 0 and 1 disable the state filter (see FilterDayDatas); a change re-filters the
        /// cached day data.
        /// </summary>
        public int FilterApplyState
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                FilterDayDatas();
            }
        }
        /// <summary>
        /// Matched against the machine number and the patient name; a change re-filters the cached
        /// day data without a request.
        /// </summary>
        public string FilterKey
        {
            set
            {
                SetValue(value);
                FilterDayDatas();
            }
            get { return GetString(); }
        }
        internal Dictionary<object, object> SendTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        internal Dictionary<object, object> AgeUtilDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<string, string> HospitalEquipDatas
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The empty string selects the "全部" entry added in InitDatas; listeners are told of the
        /// new id before the reload starts.
        /// </summary>
        public string HospitalEquipId
        {
            get { return GetString(); }
            set
            {

                SetValue(value);
                OnEquipSelectedChangedAction?.Invoke(value);
                EquipForPatintApplyDatas();
            }
        }
        async void EquipForPatintApplyDatas()
        {
            await LoadPatintApplyDatas();
        }
        internal Action<string> OnEquipSelectedChangedAction = null;
        public bool IsCanUpdateDate
        {
            set { SetValue(value); }
            get { return GetBool(); }
        }
        public bool IsCanUpdateCyDate
        {
            set { SetValue(value); }
            get { return GetBool(); }
        }
        public ICommand CommandLoadOne
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandUpdate
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandChangeNo
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandNextNo
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandAdvancedSearch
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandResultToQc
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandUpdateReceiveDate
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandUpdateSamplingDate
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        public ICommand CommandUpdateRemark
        {
            set { SetValue(value); }
            get { return (ICommand)GetValue(); }
        }
        /// <summary>
        /// Passed unchanged to both the count and the page queries, so a change takes effect on the
        /// next load.
        /// </summary>
        public bool IsResultedRegist { get; internal set; }
        /// <summary>
        /// Both collections are created first so the filters and loads have lists to clear even
        /// when a lookup below fails.
        /// </summary>
        internal async void InitDatas()
        {
            PatientDatas = new ObservableCollection<ApplyPatientInfo>();
            PatientDayDatas = new ObservableCollection<ApplyPatientInfo>();
            try
            {
                var sexDatas = await LisApiUtils.SexDatas();
                if (sexDatas?.Count>0)
                {
                    // The first sex entry is relabelled "全部性别" so it serves as the all-sexes
                    // option.
                    sexDatas[0].Value = "全部性别";
                }
                // A null API result leaves the dictionary null instead of throwing; only the list
                // and equipment steps below can fail on missing data.
                SexDatas = sexDatas?.ToDictionary(k => k.Key as object, v => v.Value as object);
                AgeUtilDatas = (await LisApiUtils.AgeUnitDatas())?.ToDictionary(k => k.Key as object, v => v.Value as object);
                SendTypeDatas = (await LisApiUtils.SendTypdDatas(StateType.Use))?.ToDictionary(k => k.TypeId as object, v => v.TypeName as object);

                FilterStateDatas = (await LisApiUtils.SampleStateDatas())?.ToDictionary(k => k.Key as object, v => v.Value as object);

                var r = await LisApiUtils.HospitalEquipmentDatas(StateType.Use);
                var list = r.List<HospitalEquip>("records");
                // FirstEquipID is read before the "全部" entry is inserted, so it is the first real
                // device. First() throws on an empty list, and the catch then shows the error and leaves the
                // commands unset and HaveInited false, so every later load returns early.
                FirstEquipID = list.First().Id;
                // This entry with Id "" gives HospitalEquipDatas an all-devices choice;
                // ToDictionary throws on a duplicate Id, which also ends in the catch.
                var all = new HospitalEquip();
                all.Id = "";
                all.Name = "全部";
                list.Insert(0, all);
                HospitalEquipDatas = list.ToDictionary(k => k.Id, v => v.Name);

                // Reached only when every lookup above succeeded, so on failure no command is
                // bound.
                CommandLoadOne = new ActionCommand(LoadPatientById);
                CommandUpdate = new ActionCommand(UpdatePatientInfo);
                CommandChangeNo = new ActionCommand(ChangeApplyMachineNo);
                CommandNextNo = new ActionCommand(NextEquipmentNo);
                CommandAdvancedSearch = new ActionCommand(AdvancedSearch);
                CommandResultToQc = new ActionCommand(ResultToQc);
                CommandUpdateReceiveDate = new ActionCommand(UpdateReceiveDate);
                CommandUpdateSamplingDate = new ActionCommand(UpdateSamplingDate);
                CommandUpdateRemark = new ActionCommand(UpdateApplyRemark);


                // HaveInited is still false here, so the load this setter triggers returns at
                // once; the list fills on a later date or equipment change or an explicit load.
                FilterApplyDate = DateTime.Now;
                HaveInited = true;
            }
            catch (Exception ex)
            {
                // Lookup properties assigned before the failure keep their values.
                Messager?.Warning(ex.Message);
            }
        }
        internal string FirstEquipID;
        internal bool HaveInited=false;

        async void LoadPatientById(object obj)
        {
            await LoadPatientById();
        }
        /// <summary>
        /// Refreshes only the selected entry by asking for page 0, size 1, filtered by its
        /// application id; entries already result-registered are skipped. Only PatientDatas gets
        /// the new object, and PatientDayDatas keeps the earlier one, so a later re-filter shows
        /// the entry as last loaded.
        /// </summary>
        internal async Task LoadPatientById()
        {
            try
            {
                if (PatientItem == null || PatientItem.IsResultRegist)
                {
                    return;
                }
                MainFragment.Loading?.Show();
                var ps = await LisApiUtils.DayMachineApplyDatas(DateTimeUtil.DateFormatString(FilterApplyDate, DateTimeUtil.DateFormatShort), "", 0, 1, PatientItem.ApplyInfo.Id, PatientItem.IsResultRegist);
                if (ps?.Count > 0)
                {
                    // If the selected entry is no longer in PatientDatas, IndexOf gives -1, the
                    // indexer throws, and the catch reports it.
                    int index = PatientDatas.IndexOf(this.PatientItem);

                    PatientDatas[index] = ps[0];
                    // Reassigning the selection raises OnPatientRowChangedAction with the
                    // refreshed object.
                    PatientItem = PatientDatas[index];
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally {
                MainFragment.Loading?.Hide();
            }
            return;
        }

        /// <summary>
        /// With both dates empty, the begin date is FilterApplyDate in short format and the end
        /// stays empty; AdvancedSearch passes an explicit span instead.
        /// </summary>
        internal async Task LoadPatintApplyDatas(string beginDate="",string endDate="")
        {
            if (!HaveInited) return;
            // DateTime.MinValue means no date chosen, so nothing is loaded.
            if (FilterApplyDate == DateTime.MinValue) return;
            MainFragment.Loading?.Show();
            // Cleared before the count request, so a failed or zero count leaves both lists empty.
            PatientDatas.Clear();
            PatientDayDatas.Clear();
            if (string.IsNullOrEmpty(beginDate) && string.IsNullOrEmpty(endDate))
            {
                beginDate = DateTimeUtil.DateFormatString(FilterApplyDate, DateTimeUtil.DateFormatShort);
            }
            int count;
            try
            {
                count = await LisApiUtils.DayMachineApplyCount(beginDate, endDate, IsResultedRegist, HospitalEquipId);
            }
            catch (Exception ex)
            {
                MainFragment.Loading?.Hide();
                Messager?.Warning(ex.Message);
                return;
            }
            if (count == 0)
            {
                MainFragment.Loading?.Hide();
                return;
            }
            // Pages round up: a count of 45 gives 45 / 20 = 2 with remainder 5, so 3 pages,
            // fetched one after another as indices 0, 1 and 2.
            int pagesize = 20;
            int page = count / pagesize;
            if (count % pagesize > 0) page++;
            for (int i = 0; i < page; i++)
            {
                try
                {
                    // A failing page is dropped by the empty catch and the loop goes on, so the
                    // list can lack that page's entries with no message.
                    var ps = await LisApiUtils.DayMachineApplyDatas(beginDate, endDate, i, pagesize, "", IsResultedRegist, HospitalEquipId);
                    if (ps?.Count > 0)
                    {
                        foreach (var p in ps)
                        {
                            PatientDayDatas.Add(p);
                        }
                    }
                }
                catch (Exception ex) { }
            }
            // Filtering runs once after all pages arrive, and only the loading indicator is shown
            // while they download.
            FilterDayDatas();
            MainFragment.Loading?.Hide();
        }
        /// <summary>
        /// Rebuilds PatientDatas from the cached day data. Substring matching with Contains is
        /// case-sensitive: a key of "12" keeps an entry with machine number "0123" or a name
        /// containing "12". When nothing matches, PatientItem keeps its previous value.
        /// </summary>
        void FilterDayDatas()
        {
            PatientDatas.Clear();
            foreach (var d in PatientDayDatas)
            {
                // The state filter applies only above 1, which leaves 0 and 1 as show-all values.
                if (FilterApplyState > 1 && d.ApplyInfo.State != FilterApplyState) continue;
                if (!string.IsNullOrWhiteSpace(FilterKey) && !d.ApplyInfo.MachineNumber.Contains(FilterKey) && !d.Patient.PatientName.Contains(FilterKey))
                {
                    continue;
                }
                PatientDatas.Add(d);
            }
            if (PatientDatas?.Count > 0)
            {
                PatientItem = PatientDatas[0];
            }
        }
        /// <summary>
        /// Above state 4 only the patient name can be edited, through a text panel. Otherwise the
        /// full edit fragment opens on the selected entry's patient and application data.
        /// </summary>
        void UpdatePatientInfo(object obj)
        {
            if (PatientItem == null) return;

            if (PatientItem.ApplyInfo.State > 4)
            {
                var patient = PatientItem.Patient;

                var panel = new TextInputPanel("姓名", "确定", patient.PatientName);
                panel.ActionSubmited += async (value) =>
                {
                    // An empty name is ignored, and the local name changes only after the post
                    // succeeds.
                    if (string.IsNullOrEmpty(value)) return;

                    try
                    {
                        await ServiceRequestV2.Post(LisConstant.PATIENT_APPLY_UPDATE_PATIENT_NAME)
                            .Add("id", patient.Id, false)
                            .Add("patientName", value, false).RequestAsync();
                    }
                    catch (Exception ex)
                    {
                        Messager?.Warning(ex.Message);
                        return;
                    }
                    patient.PatientName = value;
                    Messager?.Success("更新成功");
                };
                MainFragment.FragmentStackPush(new FragmentHolder(panel), -1);
                return;
            }

            // The snapshot is taken before the fragment edits the entry, so a failed update can
            // restore the values it had before editing.
            string oldDatas = JsonConvert.SerializeObject(PatientItem);
            // Captured so the rollback targets the edited entry even if the selection changes
            // while the fragment is open.
            var editItem = PatientItem;

            var fragment = new UpdateApplyInfoFragment();
            fragment.Model.Patient = this.PatientItem.Patient;
            fragment.Model.ApplyInfo = this.PatientItem.ApplyInfo;
            fragment.Model.Title = this.PatientItem.Patient.PatientName + "的个人信息";
            fragment.UpdatedApplyInfoAction = (success) =>
            {
                if (!success)
                {
                    // The restore replaces the edited entry with a new deserialized object and
                    // assigns it to PatientItem.
                    var restored = JsonConvert.DeserializeObject<ApplyPatientInfo>(oldDatas);
                    // Both lists are patched, and an index of -1 is skipped in case a reload
                    // removed the entry.
                    int index = PatientDatas.IndexOf(editItem);
                    if (index >= 0) PatientDatas[index] = restored;
                    int dayIndex = PatientDayDatas.IndexOf(editItem);
                    if (dayIndex >= 0) PatientDayDatas[dayIndex] = restored;
                    this.PatientItem = restored;
                }
            };
            MainFragment.FragmentStackPush(new FragmentHolder(fragment), -1);
        }

        /// <summary>
        /// An empty remark is ignored, and ReportRemark changes locally only after the post
        /// completes.
        /// </summary>
        void UpdateApplyRemark(object obj)
        {
            if (PatientItem == null) return;

            var apply = PatientItem.ApplyInfo;
            var panel = new TextInputPanel("报告备注", "确定", apply.ReportRemark);
            panel.ActionSubmited += async (value) =>
            {
                if (string.IsNullOrEmpty(value)) return;

                await ServiceRequestV2.Post(LisConstant.APPLY_UPDATE_REMARK)
                    .Add("id", apply.Id, false)
                    .Add("reportRemark", value, false).RequestAsync();
                apply.ReportRemark = value;
                Messager?.Success("更新成功");
            };
            MainFragment.FragmentStackPush(new FragmentHolder(panel), -1);
        }

        /// <summary>
        /// Entries above state 4 are refused with a message; the panel's Task runs ChangeMachineNo
        /// with the entered text.
        /// </summary>
        internal void ChangeApplyMachineNo(object obj)
        {
            if (PatientItem == null || PatientItem.IsResultRegist) return;
            if (PatientItem.ApplyInfo.State > 4)
            {
                Messager?.Info("当前状态不允许修改，请先退回到检验初始阶段！");
                return;
            }
            string oldNo = PatientItem.ApplyInfo.MachineNumber;
            var panel = new TextInputPanel("修改仪器编号", "确定", oldNo);
            panel.Task = (txt) =>
            {
                return ChangeMachineNo(txt);
            };
            MainFragment.FragmentStackPush(new FragmentHolder(panel), -1);
        }
        /// <summary>
        /// Throws rather than returning, so whoever awaits the panel's Task receives the error; an
        /// unchanged number is rejected before any request.
        /// </summary>
        async Task ChangeMachineNo(string newNo)
        {
            if (newNo.Equals(PatientItem.ApplyInfo.MachineNumber))
            {
                throw new Exception("输入的仪器编号与原编号相同！");
            }
            await LisApiUtils.ChangeMachineNo(PatientItem.ApplyInfo.Id, newNo);
            // The local number is updated only after the server accepts the change.
            PatientItem.ApplyInfo.MachineNumber = newNo;

            WdWinUtils.Alert("修改成功!");
        }
        /// <summary>
        /// Sets the number given to the next sample on the selected entry's equipment, pre-filled
        /// with the entry's current number; unlike ChangeApplyMachineNo there is no state check.
        /// </summary>
        internal void NextEquipmentNo(object obj)
        {
            if (PatientItem == null || PatientItem.IsResultRegist) return;

            string oldNo = PatientItem.ApplyInfo.MachineNumber;
            var panel = new TextInputPanel("修改下一个仪器编号", "确定", oldNo);
            panel.Task = (txt) =>
            {
                return ChangeNextMachineNo(txt);
            };
            MainFragment.FragmentStackPush(new FragmentHolder(panel), -1);
        }
        /// <summary>
        /// Errors are caught and shown in an alert, so the panel's Task completes normally even
        /// when the change fails.
        /// </summary>
        async Task ChangeNextMachineNo(string newNo)
        {
            try
            {
                await LisApiUtils.NextMachineNo(PatientItem.ApplyInfo.HospitalEquipId, newNo);
                Messager.Send("修改成功，下一个标本的仪器编号：" + newNo, IconType.Success);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("修改失败：" + ex.Message);
            }

        }
        /// <summary>
        /// 高级搜索
        /// </summary>
        /// <param name="obj"></param>
        void AdvancedSearch(object obj)
        {
            var fragment = new ApplyPatientDaysSearchFragment();
            fragment.Model.Title = "查询";
            // The chosen span replaces the single-day filter for this load, and both dates are
            // sent in short format.
            fragment.DaySpanAction = async (begin, end) =>
            {
                await LoadPatintApplyDatas(DateTimeUtil.DateFormatString(begin, DateTimeUtil.DateFormatShort), DateTimeUtil.DateFormatString(end, DateTimeUtil.DateFormatShort));
            };
            MainFragment.FragmentStackPush(new FragmentHolder(fragment), -1);
        }

        /// <summary>
        /// After confirmation, posts the entry's equipment id, apply date and machine number to
        /// sync quality-control data; the response is not used.
        /// </summary>
        internal async void ResultToQc(object obj)
        {

            try
            {
                var item = PatientItem;
                if (item == null) return;
                var r = WdWinUtils.WinConfirm("是否从质控数据中同步质控数据？", "提示");
                if (!r) return;

                var apply = item.ApplyInfo;

                // This is the model's own Loading, not MainFragment.Loading; the finally block
                // hides it even on the early returns before Show.
                Loading?.Show();

                var data=new Dictionary<object, object>() {
                    {"equipId",apply.HospitalEquipId },
                    {"applyDate",apply.ApplyDate},
                    {"machineNumber",apply.MachineNumber }
                };
                var result = await ServiceRequestV2.Post(LisConstant.EQUIP_RESULT_TO_QC)
                    .AddDataValues(data)
                    .RequestAsync();
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally { Loading?.Hide(); }
        }
        void UpdateReceiveDate(object obj)
        {
            var item = PatientItem;
            if (item == null) return;
            var applyInfo = item.ApplyInfo;
            // An ExamineDate earlier than DateTime.MinValue plus 30 days counts as unset, so an
            // unset default date opens the picker on ApplyTime instead.
            DatePickerPanel pnl = new DatePickerPanel("接收时间确认", "确定", (applyInfo.ExamineDate < DateTime.MinValue.AddDays(30) ? applyInfo.ApplyTime : applyInfo.ExamineDate)) { IsShowLongTime = true };
            pnl.Task = async (date) =>
            {
                // A null or MinValue pick is ignored; the date is sent as a long timestamp, and
                // ExamineDate changes locally only after the post.
                if (date.HasValue && date != DateTime.MinValue)
                {
                    var data = new Dictionary<object, object>() {
                        { "id",applyInfo.Id},
                        { "examineDate",DateTimeUtil.DateTimeToLongTimeStamp(date)}
                    };
                    await ServiceRequestV2.Post(LisConstant.UPDATE_EXAMINE_DATE)
                        .AddDataValues(data)
                    .RequestAsync();
                    applyInfo.ExamineDate = date.Value;
                }
            };
            MainFragment.FragmentStackPush(new FragmentHolder(pnl), -1);
        }
        void UpdateSamplingDate(object obj)
        {
            var item = PatientItem;
            if (item == null) return;
            var applyInfo = item.ApplyInfo;
            // Same flow as UpdateReceiveDate but without the unset-date fallback. The timestamp is
            // still sent under the key examineDate, to the sampling-date endpoint, and only
            // SamplingTime is updated locally.
            DatePickerPanel pnl = new DatePickerPanel("采样时间确认", "确定", applyInfo.SamplingTime) { IsShowLongTime = true };
            pnl.Task = async (date) =>
            {
                if (date.HasValue && date != DateTime.MinValue)
                {
                    var data = new Dictionary<object, object>() {
                        { "id",applyInfo.Id},
                        { "examineDate",DateTimeUtil.DateTimeToLongTimeStamp(date)}
                    };
                    await ServiceRequestV2.Post(LisConstant.UPDATE_SAMPLING_DATE)
                        .AddDataValues(data)
                    .RequestAsync();
                    applyInfo.SamplingTime = date.Value;
                }
            };
            MainFragment.FragmentStackPush(new FragmentHolder(pnl), -1);
        }
    }
}
