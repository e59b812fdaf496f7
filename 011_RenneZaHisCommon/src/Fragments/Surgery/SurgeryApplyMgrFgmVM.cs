/*
 * Keeps an ordered, in-memory list of surgery application records for one patient and lets the
 * user add, edit, delete and reorder them through bound commands. Add and Edit open an
 * EditSurgeryApplyFgm on the top parent fragment stack. The form's ActionSubmited callback copies
 * its fields into a record, updates ApplyList, sets IsChanged and closes the form. Each list
 * change raises OnApplyChangedEvent with the matching NotifyCollectionChangedAction so a
 * subscriber can mirror it. LoadData fetches nothing: it replaces ApplyList with an empty
 * collection and clears IsChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;

namespace RenneZa.His.Common.Fragments.Surgery
{
	/// <summary>
	/// 手术申请管理界面的逻辑。注意，本界面提供的申请仅需保存为数据，不直接提交到系统的执行队列里
	/// </summary>
	public class SurgeryApplyMgrFgmVM : ListViewModel<object>
    {
        // 该界面唯一关联的ids值
        private long _patientId;

		/// <summary>
		/// Receives the view model, the affected record and the kind of change; for Move the record
		/// is the one now selected at its new position.
		/// </summary>
		public delegate void ApplyChangedHandle(SurgeryApplyMgrFgmVM vm, PatientSurgeryRec surgery, NotifyCollectionChangedAction action);
		public event ApplyChangedHandle OnApplyChangedEvent;

		/// <summary>
		/// Host fragment used for messages and for pushing the edit form; Add and Edit call
		/// FragmentStackPushToTopParent on it without a null check, so it must be set before those
		/// commands run, while message calls tolerate null.
		/// </summary>
		public Fragment Fragment;

		/// <summary>
		/// _patientId stays -1 until the host sets PatientId; InitDictionary reads the local base
		/// dictionary cache, so constructing the view model depends on that cache.
		/// </summary>
		public SurgeryApplyMgrFgmVM()
		{
			_patientId = -1;
            this.AddCommand = new ActionCommand(OnAddCommand);
            this.EditCommand = new ActionCommand(OnEditCommand);
            this.DeleteCommand = new ActionCommand(OnDeleteCommand);
            this.RefreshCommand = new ActionCommand(OnRefreshCommand);
            this.MoveCommand = new ActionCommand(OnMoveCommand);

            InitDictionary();
        }

        /// <summary>
        /// Backed by a plain field rather than GetValue/SetValue; its string form is handed to
        /// every edit form opened by Add or Edit.
        /// </summary>
        public long PatientId
        {
			get { return _patientId; }
			set { _patientId = value; }
        }

        /// <summary>
        /// 手术申请列表
        /// </summary>
        public ObservableCollection<PatientSurgeryRec> ApplyList
        {
            get { return (ObservableCollection<PatientSurgeryRec>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选择的申请记录
        /// </summary>
        public PatientSurgeryRec SelectedApply
        {
            get { return (PatientSurgeryRec)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否为报告预览
        /// </summary>
        public bool IsPreview
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 数据内容是否改变?
        /// </summary>
        public bool IsChanged
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术级别诊断
        /// </summary>
        public Dictionary<Object, Object> SurgeryLevelMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 手术类别
        /// </summary>
        public Dictionary<Object, Object> SurgeryTypeMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 择期手术分级
        /// </summary>
        public Dictionary<Object, Object> DangerLevelMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 计划手术时间
        /// </summary>
        public Dictionary<Object, Object> AnydayMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 切口等级
        /// </summary>
        public Dictionary<Object, Object> IncisionLevelMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 愈合等级
        /// </summary>
        public Dictionary<Object, Object> HealingLevelMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 麻醉类型
        /// </summary>
        public Dictionary<Object, Object> AnesthesiaTypeMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }

        /// <summary>
        /// 植入物标识
        /// </summary>
        public Dictionary<Object, Object> IsInPlantMap
        {
            get { return (Dictionary<Object, Object>)base.GetValue(); }
            set { base.SetValue(value); }
        }
        
        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand EditCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand MoveCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        internal void InitDictionary()
        {
            // Cached base dictionary entries are keyed by Id and show Name; ToDictionary throws if
            // two cached entries share an Id.
            SurgeryLevelMap = HisLocalCacheUtil.LoadBaseDict(CachedBaseDict.DictTypeOp_LV).ToDictionary(k => (object)k.Id, v => (object)v.Name);
            // Fixed maps use string codes, with the empty key mapped to "--" to display an unset
            // value.
            SurgeryTypeMap = new Dictionary<Object, Object> { { "", "--" }, { "1", "无菌折台" }, { "2", "无菌加台" }, { "3", "非无菌台" }, { "4", "其他" } };
            DangerLevelMap = new Dictionary<Object, Object> { { "", "--" }, { "1", "Ⅰ类" }, { "2", "Ⅱ类" }, { "3", "Ⅲ类" }, { "4", "Ⅳ类" } };
            AnydayMap = new Dictionary<Object, Object> { { "", "--" }, { "1", "否" }, { "2", "3天内" }, { "3", "7天内" } };

            IncisionLevelMap = HisLocalCacheUtil.LoadBaseDict(CachedBaseDict.DictTypeOp_INCISION_LV).ToDictionary(k => (object)k.Id, v => (object)v.Name);
            HealingLevelMap = HisLocalCacheUtil.LoadBaseDict(CachedBaseDict.DictTypeOp_HEALING_LV).ToDictionary(k => (object)k.Id, v => (object)v.Name);
            AnesthesiaTypeMap = HisLocalCacheUtil.LoadBaseDict(CachedBaseDict.DictTypeOp_ANESTHESIAS_EXC).ToDictionary(k => (object)k.Id, v => (object)v.Name);

            IsInPlantMap = new Dictionary<Object, Object> { { "", "--" }, { "1", "是" }, { "2", "否" } };
        }

        /// <summary>
        /// Any exception is turned into an error message through Fragment when one is set, instead
        /// of propagating to the command.
        /// </summary>
        internal void LoadData()
        {
            try
            {
                ApplyList = new ObservableCollection<PatientSurgeryRec>();
                IsChanged = false;
            }
            catch (Exception ex)
            {
                this.Fragment?.Messager.Error("调用服务失败：" + ex.Message);
            }
        }

        /// <summary>
        /// The record is only created when the form is submitted, so closing the form without
        /// submitting leaves ApplyList and IsChanged untouched; param is not used.
        /// </summary>
        internal void OnAddCommand(object param)
        {
            var fgm = new EditSurgeryApplyFgm();
            fgm.Model.SetPatientInfo(this.PatientId.ToString(), "0", "", "0", "20", "异常");
            // ApplyList is null until LoadData or this line runs, so it is created here for the
            // callback to append to.
            if (ApplyList == null)
                ApplyList = new ObservableCollection<PatientSurgeryRec>();
            fgm.ActionSubmited = (model) =>
            {
                PatientSurgeryRec surgery = new PatientSurgeryRec();
                // SaveInfo fills the new record before it is added, so ApplyList observers and
                // event subscribers see the completed record.
                fgm.Model.SaveInfo(surgery);
				ApplyList.Add(surgery);
                IsChanged = true;

                OnApplyChangedEvent?.Invoke(this, surgery, NotifyCollectionChangedAction.Add);

                fgm.Close();
			};
            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm), -1);
        }

        internal void OnEditCommand(object param)
        {
            if (this.SelectedApply == null)
            {
                this.Fragment?.Messager.Warning("请选择要编辑的手术申请");
                return;
            }

            // The selected instance is captured so the callback updates that same record even if
            // the selection changes while the form is open.
            PatientSurgeryRec surgery = this.SelectedApply;
            var fgm = new EditSurgeryApplyFgm();
            fgm.Model.SetPatientInfo(this.PatientId.ToString(), "0", "", "0", "20", "异常");
            try
            {
                // If the record cannot be loaded into the form, the command stops before the form
                // is shown.
                fgm.Model.LoadData(surgery);
            }
            catch (Exception ex)
            {
                this.Fragment?.Messager.Error("调用服务失败：" + ex.Message);
                return;
            }

            fgm.ActionSubmited = (model) =>
            {
                fgm.Model.SaveInfo(surgery);

                // 替换显示数据
                int idx = ApplyList.IndexOf(surgery);
                // Removing and reinserting at the same index makes ApplyList raise notifications
                // for an instance whose fields changed in place, so bound views redisplay it; for
                // example a record at index 2 is removed and put back at index 2.
                ApplyList.Remove(surgery);
                ApplyList.Insert(idx, surgery);
                IsChanged = true;

                OnApplyChangedEvent?.Invoke(this, surgery, NotifyCollectionChangedAction.Replace);

                fgm.Close();
            };
            Fragment.FragmentStackPushToTopParent(new FragmentHolder(fgm), -1);
        }

        internal void OnDeleteCommand(object param)
        {
            if (this.SelectedApply == null)
            {
                this.Fragment?.Messager.Warning("请选择要编辑的手术申请");
                return;
            }

            // Nothing is removed unless the user answers Yes; the prompt names the selected
            // record.
            if (WdWinUtils.AskYesNo("您确认删除 " + this.SelectedApply.Name + " 的手术申记录？") != MessageBoxResult.Yes)
                return;

            PatientSurgeryRec surgery = this.SelectedApply;
            this.ApplyList.Remove(surgery);
            IsChanged = true;

            OnApplyChangedEvent?.Invoke(this, surgery, NotifyCollectionChangedAction.Remove);
        }

		internal void OnRefreshCommand(object param)
        {
			// Refreshing empties the list and clears IsChanged, so unsubmitted changes are
			// dropped; the success message follows whether or not LoadData reported an error.
			this.LoadData();
            this.Fragment?.Messager.Success("操作成功！");
        }

        /// <summary>
        /// param is a signed step read from its string form, so "-1" moves the selected record up
        /// one place and "1" down one; a null or non-integer param does nothing.
        /// </summary>
        internal void OnMoveCommand(object param)
        {
            if (this.SelectedApply == null || param == null)
                return;

            int change;
            if (int.TryParse(param.ToString(), out change))
            {
                var curIdx = this.ApplyList.IndexOf(this.SelectedApply);
                var newIdx = curIdx + change;
                // Example: with three records, the selection at index 2 and change 1 give newIdx
                // 3, which is past Count - 1 = 2, so nothing moves and a warning is shown; newIdx
                // -1 is rejected the same way.
                if (newIdx < 0 || newIdx > this.ApplyList.Count - 1)
                {
                    this.Fragment?.Messager.Warning("手术操作已处于底部，无法再进行移动操作");
                    return;
                }

                this.ApplyList.Move(curIdx, newIdx);
                // After Move the record at newIdx is the one that was moved, so it stays selected
                // and is the record passed to the event.
                this.SelectedApply = this.ApplyList[newIdx];
                IsChanged = true;

                OnApplyChangedEvent?.Invoke(this, this.SelectedApply, NotifyCollectionChangedAction.Move);
            }
        }
    }
}
