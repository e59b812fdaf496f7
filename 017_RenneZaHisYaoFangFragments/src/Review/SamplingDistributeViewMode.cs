/*
 * Lets a user hand the selected sampling records to one doctor, and keeps a per-machine list of
 * doctors hidden from the picker. InitDatas fills the lookup maps, copies SamplingDetails into the
 * bound YfSamplingDetails, starts InitDoctors and wires the commands. InitDoctors splits the
 * fetched doctors into shown and hidden lists using the IDs stored one per line in the file at
 * Path, and every move between those lists rewrites the file. Saving posts the chosen record IDs
 * with the first selected shown doctor, then calls SaveAction and closes Fragment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// ViewModel
    /// </summary>
    public class SamplingDistributeViewMode : ListViewModel<Dictionary<object, object>>
    {
        /// <summary>
        /// OnCommandSave asks this fragment's parent to close it after a successful distribution.
        /// </summary>
        internal Fragment Fragment;

        public Dictionary<object, object> BusTypeMap
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> DeptMap
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Supplied by the caller; InitDatas copies this reference into YfSamplingDetails, so
        /// selection flags are set on these same objects.
        /// </summary>
        public List<YfSamplingDetailExt> SamplingDetails = null;

        public List<YfSamplingDetailExt> YfSamplingDetails
        {
            get { return GetValue<List<YfSamplingDetailExt>>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Each item is an ExpandoObject with IsSelected, DocName, DocCode and DocNumber, where
        /// DocNumber is held as a string.
        /// </summary>
        public ObservableCollection<object> ShowDoctors
        {
            get { return GetValue<ObservableCollection<object>>(); }
            set
            {
                SetValue(value);
            }
        }

        public dynamic ShowDoctorItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(ShowDoctorItem));
            }
        }

        /// <summary>
        /// Holds doctors whose DocNumber matches a line in the file at Path; items have the same
        /// shape as ShowDoctors.
        /// </summary>
        public ObservableCollection<object> HiddenDoctors
        {
            get { return GetValue<ObservableCollection<object>>(); }
            set
            {
                SetValue(value);
            }
        }

        public dynamic HiddenDoctorItem
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(HiddenDoctorItem));
            }
        }

        private readonly string Path;

        public ICommand CommandSave
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Called with true after the post succeeds, just before the fragment is closed.
        /// </summary>
        public Action<bool> SaveAction;

        public ICommand CommandSelectDatas
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand CommandHiddenOrNot
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        internal void InitDatas()
        {
            try
            {
                BusTypeMap = new Dictionary<object, object>
                {
                    { 1, "门诊" },
                    { 2, "住院" }
                };
                var departments = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null);
                // ToDictionary throws on a duplicate DocNumber; the catch below then alerts, and
                // the remaining setup, including the commands, is skipped.
                DeptMap = departments.ToDictionary(k => k.DocNumber, v => v.doc_name);
                // InitDoctors is async void, so it returns at its first await and the commands are
                // wired before the doctor lists exist; its own failures are alerted inside it.
                InitDoctors();
                YfSamplingDetails = SamplingDetails;
                CommandSave = new ActionCommand(OnCommandSave,500);
                CommandSelectDatas = new ActionCommand(OnSelectDatas);
                CommandHiddenOrNot = new ActionCommand(HiddenOrNot);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
        }

        private async void InitDoctors()
        {
            try
            {
            // Creating an empty file on first use means ReadAllLines returns no IDs, so every
            // doctor starts out shown.
            if (!File.Exists(Path))
            {
                File.Create(Path)?.Close(); 
            }

            var hides = File.ReadAllLines(Path);

            var doctors = await ServiceRequestV2.Get("pivas/pre_sampling/doctorByDeptId")
                .Arg("deptid", "20190101")
                .RequestList();
            ObservableCollection<object> showDoctors = new ObservableCollection<object>();

            ObservableCollection<object> hiddenDoctors = new ObservableCollection<object>();

            foreach (var d in doctors)
            {
                // The comparison uses the string form because the file stores plain lines; a
                // doctor with DocNumber 12 is hidden only if a line reads exactly "12".
                string id = ((dynamic)d).DocNumber.ToString();
                dynamic doctor = new ExpandoObject();
                doctor.IsSelected = false;
                doctor.DocName = ((dynamic)d).doc_name;
                doctor.DocCode = ((dynamic)d).doc_code;
                doctor.DocNumber = id;
                if (hides.Contains(id))
                {
                    hiddenDoctors.Add(doctor);
                }
                else
                {
                    showDoctors.Add(doctor);
                }
            }
            // Both collections are replaced only after every doctor has been classified, so the
            // view never shows a partial split.
            ShowDoctors = showDoctors;
            HiddenDoctors = hiddenDoctors;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error);
            }
        }

        private async void OnCommandSave(object obj)
        {
            try
            {
                var selectDetails = this.YfSamplingDetails?.FindAll(a => a.IsSelected);

                // Only the first selected shown doctor is used; hidden doctors are never
                // candidates, even when marked selected.
                dynamic selectDoctor = ShowDoctors.ToList().FirstOrDefault(a => ((dynamic)a).IsSelected);

                // The null-coalescing check treats a null record list the same as an empty
                // selection.
                if ((selectDetails?.Count ?? 0) == 0 || selectDoctor == null)
                {
                    WdWinUtils.Alert(Messager, "没有选中信息、或未选择医生，抽样分发失败！", IconType.Error);
                    return;
                }
                var ids = selectDetails.Select(a => a.Id).ToArray();

                if (!WdWinUtils.WinConfirm($"确定要分发【【{ids.Length}】】条抽样记录给【【{selectDoctor.DocName}】】医生复核吗？")) return;

                var response = await ServiceRequestV2.Post("pivas/pre_sampling/batchChangeDoctor").Json()
                    .Add("ids", ids, false)
                    .Add("doctor", (string)selectDoctor.DocNumber, false)
                    .Add("doctorName", (string)selectDoctor.DocName, false)
                    .RequestAsync("", true);

                WdWinUtils.Alert("抽样分发完成！");
                SaveAction?.Invoke(true);
                Fragment.ParentFragment?.FragmentClose(Fragment);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager,e.Message, IconType.Error);
            }
            finally
            {
                // This also runs after the early returns, so the loading indicator is hidden
                // whether the save succeeded, was refused or threw.
                Loading?.Hide();
            }
        }

        private void OnSelectDatas(object obj)
        {
            var details = YfSamplingDetails;

            // A parameter whose text is "true" selects every record and any other value clears
            // them all; a null parameter throws here.
            bool select = "true".Equals(obj.ToString());

            // The empty substitute list turns the loop into a no-op when no records were supplied.
            if (details == null) details = new List<YfSamplingDetailExt>();

            foreach (var detail in details)
            {
                detail.IsSelected = select;
            }
        }

        private void HiddenOrNot(object obj)
        {
            // "true" moves the selected shown doctors to hidden; any other value moves the
            // selected hidden doctors back.
            var operator1 = obj.ToString();

            List<dynamic> selectDoctors;

            if ("true".Equals(operator1))
            {
                // The selection is copied into a separate list first because the loop below
                // removes items from the collection being scanned.
                selectDoctors = ShowDoctors.ToList().FindAll(a => ((dynamic)a).IsSelected);
            }
            else
            {
                selectDoctors = HiddenDoctors.ToList().FindAll(a => ((dynamic)a).IsSelected);
            }
            
            if (selectDoctors.Count == 0) return;
            foreach (var doctor in selectDoctors)
            {
                // Clearing the flag stops a moved doctor from being picked up again by the next
                // save or move.
                doctor.IsSelected = false;
                if ("true".Equals(operator1))
                {
                    ShowDoctors.Remove(doctor);
                    HiddenDoctors.Add(doctor);
                }
                else
                {
                    HiddenDoctors.Remove(doctor);
                    ShowDoctors.Add(doctor);
                }
            }
            // Saving after every move keeps the file in step with HiddenDoctors for the next
            // InitDoctors.
            SaveHiddenSetting();
        }

        private void SaveHiddenSetting()
        {
            var hiddemDoctors = HiddenDoctors;

            // A null or empty hidden list truncates the file, so every doctor is shown on the next
            // load.
            if (hiddemDoctors == null || hiddemDoctors.Count == 0)
            {
                File.WriteAllText(Path, "");
                return;
            }

            var ids = hiddemDoctors.Select(a => (string)((dynamic)a).DocNumber).ToArray();

            File.WriteAllLines(Path, ids);
        }

        public SamplingDistributeViewMode()
        {
            // The file name is appended to SettingPath directly, with no separator added.
            Path = SysConstant.SettingPath + "SamplingDistributeHidden.txt";
        }
    }
}
