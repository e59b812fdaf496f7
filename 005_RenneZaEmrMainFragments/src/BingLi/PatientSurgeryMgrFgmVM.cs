/*
 * Backs a modal fragment for managing a patient's surgery records. Init loads base dictionaries
 * into Id-to-Name display maps, fills SurgeryList from the API and clears IsChanged, so the
 * commands only have a list to work on after it runs. Add and edit open an EditSurgeryFgm on the
 * top parent fragment stack through Fragment, and they apply changes only when its ActionSubmited
 * callback fires. Delete and move change SurgeryList directly. Each change sets IsChanged and
 * raises OnSurgeryChangedEvent with the matching collection action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientSurgeryMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// Receives the view model, the record that was added, edited, removed or moved, and the
        /// kind of change.
        /// </summary>
        public delegate void SurgeryChangedHandle(PatientSurgeryMgrFgmVM vm, PatientSurgeryRec surgery, System.Collections.Specialized.NotifyCollectionChangedAction action);

        public event SurgeryChangedHandle OnSurgeryChangedEvent;

        private long _patientId;
        private PatientSurgeryMgrFgm _fragment;
        /// <summary>
        /// Set by every command that alters a record or the list, and cleared at the end of Init.
        /// </summary>
        private bool _isChanged;

        public PatientSurgeryMgrFgmVM()
        {
            Title = "手术登记管理";
            AddSurgeryCommand = new ActionCommand(OnAddSurgeryCommand);
            EditSurgeryCommand = new ActionCommand(OnEditSurgeryCommand);
            DeleteSurgeryCommand = new ActionCommand(OnDeleteSurgeryCommand);
            MoveSurgeryCommand = new ActionCommand(OnMoveSurgeryCommand);
        }

        public long PatientId { get => _patientId; set => _patientId = value; }

        public PatientSurgeryMgrFgm Fragment { get => _fragment; set => _fragment = value; }

        public ObservableCollection<PatientSurgeryRec> SurgeryList
        {
            get => (ObservableCollection<PatientSurgeryRec>)GetValue();
            set => SetValue(value);
        }

        public PatientSurgeryRec SelectedSurgery
        {
            get => (PatientSurgeryRec)GetValue();
            set => SetValue(value);
        }

        public bool IsChanged { get => _isChanged; set => _isChanged = value; }

        // --- Dictionaries for display mapping ---
        public Dictionary<object, object> IncisionLevelMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> HealingLevelMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> AnesthesiaTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> SurgeryLevelMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> UploadTypeMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        // --- Commands ---
        public ICommand EditSurgeryCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand AddSurgeryCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand DeleteSurgeryCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand MoveSurgeryCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        // --- Command handlers ---

        private void OnAddSurgeryCommand(object obj)
        {
            var fgm = new EditSurgeryFgm();
            fgm.Model.LoadData();
            // Pre-fills the new surgery's date from the first record in the list. When SurgeryList
            // is null or empty, the lifted comparison is false and the date stays null.
            fgm.Model.SurgeryDate = SurgeryList?.Count > 0 ? SurgeryList[0].SurgeryDate : null;

            // The record is created and added only on submit, so closing the editor without
            // submitting leaves the list unchanged.
            fgm.ActionSubmited = (model) =>
            {
                var surgeryRec = new PatientSurgeryRec();
                fgm.Model.SaveInfo(surgeryRec);
                SurgeryList.Add(surgeryRec);
                IsChanged = true;
                OnSurgeryChangedEvent?.Invoke(this, surgeryRec, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            };

            // The editor is pushed onto the top parent's fragment stack, which requires Fragment
            // to be set.
            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm));
        }

        private void OnEditSurgeryCommand(object obj)
        {
            if (SelectedSurgery == null)
                return;

            // The selection is captured in a local, so the callback writes into the record that
            // was selected when the editor opened, even if the selection changes meanwhile.
            var surgery = SelectedSurgery;

            var fgm = new EditSurgeryFgm();
            fgm.Model.SetInfo(surgery);
            fgm.Model.LoadData();

            fgm.ActionSubmited = (model) =>
            {
                // Saves the editor's values into the same object the list holds, so the list
                // itself is not touched and the event reports Replace.
                fgm.Model.SaveInfo(surgery);
                IsChanged = true;
                OnSurgeryChangedEvent?.Invoke(this, surgery, System.Collections.Specialized.NotifyCollectionChangedAction.Replace);
            };

            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm));
        }

        private void OnDeleteSurgeryCommand(object obj)
        {
            if (SelectedSurgery == null)
                return;

            // Removes the record only when the user answers Yes.
            if (His.Common.WdWinUtils.AskYesNo($"确定要删除手术『{SelectedSurgery.Name}』吗？", " ") == MessageBoxResult.Yes)
            {
                var surgery = SelectedSurgery;
                SurgeryList.Remove(surgery);
                IsChanged = true;
                OnSurgeryChangedEvent?.Invoke(this, surgery, System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
            }
        }

        private void OnMoveSurgeryCommand(object obj)
        {
            if (SelectedSurgery == null || obj == null)
                return;

            int direction;
            // The command parameter is a signed step parsed from its text, and a non-numeric
            // parameter does nothing. For example, with the selection at index 2 and "-1", the
            // item moves to index 1.
            if (int.TryParse(obj.ToString(), out direction))
            {
                int oldIndex = SurgeryList.IndexOf(SelectedSurgery);
                int newIndex = oldIndex + direction;

                // Rejects moves past either end. For example, index 0 with -1 gives -1, and the
                // last index with +1 gives Count.
                if (newIndex < 0 || newIndex > SurgeryList.Count - 1)
                    return;

                SurgeryList.Move(oldIndex, newIndex);
                // Re-selects the moved item at its new position, so the selection follows it.
                SelectedSurgery = SurgeryList[newIndex];
                IsChanged = true;
                OnSurgeryChangedEvent?.Invoke(this, SelectedSurgery, System.Collections.Specialized.NotifyCollectionChangedAction.Move);
            }
        }

        // --- Initialization ---

        public async Task Init(long patientId)
        {
            PatientId = patientId;

            // Load dictionaries
            var surgeryLevelDict = HisLocalCacheUtil.LoadBaseDict("手术级别");
            var incisionLevelDict = HisLocalCacheUtil.LoadBaseDict("切口等级");
            var healingLevelDict = HisLocalCacheUtil.LoadBaseDict("愈合等级");
            var anesthesiaTypeDict = HisLocalCacheUtil.LoadBaseDict("麻醉类别");

            // Build lookup maps (Id → Name)
            SurgeryLevelMap = surgeryLevelDict.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);
            IncisionLevelMap = incisionLevelDict.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);
            HealingLevelMap = healingLevelDict.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);
            AnesthesiaTypeMap = anesthesiaTypeDict.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);

            // Maps a bool flag to its display label: false shows the admission text and true the
            // discharge text.
            UploadTypeMap = new Dictionary<object, object>
            {
                { false, "本次入院" },
                { true, "本次出院" }
            };

            // Load surgeries for the patient
            var opList = await PatientSurgeryRecApi.List(patientId);

            // A null result still yields an empty collection, so the bindings and commands have a
            // list to work on.
            if (opList == null)
            {
                SurgeryList = new ObservableCollection<PatientSurgeryRec>();
            }
            else
            {
                // Records start in ascending Id order, and MoveSurgeryCommand can then reorder
                // them.
                SurgeryList = new ObservableCollection<PatientSurgeryRec>(opList.OrderBy(p => p.Id));
            }

            // Cleared after loading, so filling the list and maps does not count as a change.
            IsChanged = false;
        }
    }
}
