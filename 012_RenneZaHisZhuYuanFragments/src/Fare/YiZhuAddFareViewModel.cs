/*
 * Holds the bindable state and commands for a screen where fare rows are added against a patient's
 * stay, optionally for a batch of patients. Most properties are stored and read through the base
 * GetValue and SetValue helpers, keyed by their own property name. Changing CreateDate reloads
 * data. Selecting a row in FareInfoDatas through FareInfoRow unlocks editing only for rows not yet
 * saved, locks the previously selected row, and then calls ItemTypeChanged. Lookup dictionaries
 * feed choices for departments, item types and doctors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;
using ICommand = System.Windows.Input.ICommand;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 是否检测药品信息
        /// </summary>
        public bool IsCheckYpInfo { get; private set; }
        private string AutoSendMed;
        /// <summary>
        /// 药品列表
        /// </summary>
        public List<object> YaoPinDatas { get; private set; }


        public ZhuYuanRegisterInfo PatientInfo
        {
            // The cast is unchecked, so anything stored under this key other than a
            // ZhuYuanRegisterInfo or null throws here.
            get { return (ZhuYuanRegisterInfo)this.GetValue(nameof(PatientInfo)); }
            set { this.SetValue(value, nameof(PatientInfo)); }
        }

        public Dictionary<object, object> YaoFangDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(YaoFangDatas)); }
            set { this.SetValue(value, nameof(YaoFangDatas)); }
        }

        public DateTime CreateDate
        {
            get { return this.GetDateTime(nameof(CreateDate)); }
            // The value is stored before Load runs, so Load reads the new date; assigning the same
            // date still reloads.
            set { this.SetValue(value, nameof(CreateDate)); Load(); }
        }

        public DateTime ServiceDate { get; private set; }

        /// <summary>
        /// 费用数据
        /// </summary>
        public ObservableCollection<ZyPrescriptionDetailExt> FareInfoDatas
        {
            get { return (ObservableCollection<ZyPrescriptionDetailExt>)this.GetValue(nameof(FareInfoDatas)); }
            set { this.SetValue(value, nameof(FareInfoDatas)); }
        }

        /// <summary>
        /// 费用数据
        /// </summary>
        public ZyPrescriptionDetailExt FareInfoRow
        {
            get { return (ZyPrescriptionDetailExt)this.GetValue(nameof(FareInfoRow)); }
            set
            {
                // A null selection is ignored, so the previous row stays selected and keeps its
                // edit flags.
                if (value != null)
                {
                    // The previously selected row is locked before the new one is remembered;
                    // without this, two rows could stay editable at once.
                    if (PreSelectFareRow != null)
                    {
                        PreSelectFareRow.IsFareRowEdit = false;
                        PreSelectFareRow.IsPriceEdit = false;
                    }
                    // Rows loaded from the database stay read-only; only newly added rows
                    // (IsDbData false) become editable when selected.
                    if (!value.IsDbData)
                    {
                        value.IsFareRowEdit = true;
                    }
                    else
                    {
                        value.IsFareRowEdit = false;
                    }
                    // IsPriceEdit is copied at selection time, so changing IsPriceEdit later does
                    // not reach an already selected row until it is selected again.
                    value.IsPriceEdit = IsPriceEdit;
                    // PreSelectFareRow must be updated here because it is the only record of which
                    // row to lock on the next selection.
                    PreSelectFareRow = value;
                    this.SetValue(value, nameof(FareInfoRow));
                    // The row is stored first so that ItemTypeChanged, called with 1, sees the new
                    // selection.
                    ItemTypeChanged(1);
                };
            }
        }
        public ObservableCollection<FareRecordModel> FareHistoryDatas
        {
            get { return (ObservableCollection<FareRecordModel>)this.GetValue(nameof(FareHistoryDatas)); }
            set { this.SetValue(value, nameof(FareHistoryDatas)); }
        }

        public FareRecordModel FareHistoryRow
        {
            get { return (FareRecordModel)this.GetValue(nameof(FareHistoryRow)); }
            set { this.SetValue(value, nameof(FareHistoryRow)); }
        }

        /// <summary>
        /// Write-only; a search result picked in the view is pushed here and never read back.
        /// </summary>
        public dynamic FareSeachRow
        {
            set
            {
                // A null pick, such as a cleared search box, does nothing.
                if (value == null) return;
                // Both branches pass the same row to FareItemSelectedChanged, so the kind check
                // only decides whether the method returns early.
                if ("MEDICINE_KINDS".Contains(value.kind + "KIND_SEPARATOR"))
                {
                    FareItemSelectedChanged(value);
                    return;
                }
                FareItemSelectedChanged(value);
            }
        }
        public Dictionary<object, object> BabyYzDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(BabyYzDatas)); }
            set { this.SetValue(value, nameof(BabyYzDatas)); }
        }
        /// <summary>
        /// 执行科室
        /// </summary>
        public Dictionary<object, object> ReceiveDeptDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(ReceiveDeptDatas)); }
            set { this.SetValue(value, nameof(ReceiveDeptDatas)); }
        }
        /// <summary>
        /// 费用类型
        /// </summary>
        public Dictionary<object, object> ItemTypeDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(ItemTypeDatas)); }
            set { this.SetValue(value, nameof(ItemTypeDatas)); }
        }

        /// <summary>
        /// Read by the view to decide whether the fragment takes keyboard focus when first shown.
        /// </summary>
        public bool FragmentInitFocus
        {
            get { return this.GetBool(nameof(FragmentInitFocus)); }
            set { this.SetValue(value, nameof(FragmentInitFocus)); }
        }
        /// <summary>
        /// 名字显示的样式:1显示优先规格
        /// </summary>
        public string NameItemStyle
        {
            get { return this.GetString(nameof(NameItemStyle)); }
            set { this.SetValue(value, nameof(NameItemStyle)); }
        }

        public List<object> FareItemDatas
        {
            get { return (List<object>)this.GetValue(nameof(FareItemDatas)); }
            set { this.SetValue(value, nameof(FareItemDatas)); }
        }

        public bool IsBatchAddFare
        {
            get { return this.GetBool(nameof(IsBatchAddFare)); }
            set { this.SetValue(value, nameof(IsBatchAddFare)); }
        }

        public string BatchPatientsInfo
        {
            get { return this.GetString(nameof(BatchPatientsInfo)); }
            set { this.SetValue(value, nameof(BatchPatientsInfo)); }
        }

        /// <summary>
        /// Also governs whether a row's price is editable when that row is selected through
        /// FareInfoRow.
        /// </summary>
        public bool IsPriceEdit
        {
            get { return this.GetBool(nameof(IsPriceEdit)); }
            set { this.SetValue(value, nameof(IsPriceEdit)); }
        }

        public int ProjectMaxShowColumn
        {
            get { return this.GetInt(nameof(ProjectMaxShowColumn)); }
            set { this.SetValue(value, nameof(ProjectMaxShowColumn)); }
        }

        public List<object> OpenDoctorDataList
        {
            get { return (List<object>)this.GetValue(nameof(OpenDoctorDataList)); }
            set { this.SetValue(value, nameof(OpenDoctorDataList)); }
        }
        //开单医生
        public Dictionary<object, object> OpenDoctorDatas
        {
            get { return (Dictionary<object, object>)this.GetValue(nameof(OpenDoctorDatas)); }
            set { this.SetValue(value, nameof(OpenDoctorDatas)); }
        }

        public string OpenDoctorID
        {
            get { return this.GetString(nameof(OpenDoctorID)); }
            set { this.SetValue(value, nameof(OpenDoctorID)); }
        }

        /// <summary>
        /// Plain field, not raised through SetValue, so the view is not notified when it changes.
        /// </summary>
        private List<dynamic> YiZhuDatas;

        /// <summary>
        /// Plain field, not raised through SetValue, so the view is not notified when it changes.
        /// </summary>
        private List<ZhuYuanRegisterInfo> BatchFarePatients;
        /// <summary>
        /// 新增行
        /// </summary>
        public ICommand CommandNewFareRow
        {
            // Commands are stored like other properties, so assigning a new ICommand notifies the
            // view the same way.
            get { return (ICommand)GetValue(nameof(CommandNewFareRow)); }
            set { this.SetValue(value, nameof(CommandNewFareRow)); }
        }
        /// <summary>
        /// 删除新增行
        /// </summary>
        public ICommand CommandRemoveNewFareRow
        {
            get { return (ICommand)GetValue(nameof(CommandRemoveNewFareRow)); }
            set { this.SetValue(value, nameof(CommandRemoveNewFareRow)); }
        }
        /// <summary>
        /// 保存费用数据
        /// </summary>
        public ICommand CommandSaveFareDatas
        {
            get { return (ICommand)GetValue(nameof(CommandSaveFareDatas)); }
            set { this.SetValue(value, nameof(CommandSaveFareDatas)); }
        }
        /// <summary>
        /// 切换费用类型
        /// </summary>
        public ICommand CommandItemTypeChanged
        {
            get { return (ICommand)GetValue(nameof(CommandItemTypeChanged)); }
            set { this.SetValue(value, nameof(CommandItemTypeChanged)); }
        }


        /// <summary>
        /// Plain field, not raised through SetValue, so the view is not notified when it changes.
        /// </summary>
        private bool haveInited;
        /// <summary>
        /// Remembers the last selected row so its IsFareRowEdit and IsPriceEdit can be reset when
        /// FareInfoRow changes. It starts as null, so the first selection has nothing to lock.
        /// </summary>
        private RenneZa.His.Models.View.ZyPrescriptionDetailExt PreSelectFareRow;

        /// <summary>
        /// Readonly, so it can be set only in its initializer or a constructor.
        /// </summary>
        public readonly string FileName;
        internal Fragment Fragment;
    }
}
