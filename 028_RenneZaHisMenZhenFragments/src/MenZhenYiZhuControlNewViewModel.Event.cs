/*
 * Holds the fields, bound properties and command slots that the outpatient order list view model
 * shares across its partial class files. Setting a non-null patient reloads the outpatient
 * orderable-item list from the local cache and keeps three distinct List instances of the same
 * items: one as loaded, one for display and one as a cache. Changing whether refunded orders are
 * shown reloads the orders for the stored flow number at once. The command properties only hold
 * commands; this part assigns none of them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Fragments.Model;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医嘱列表的viewmodel
    /// </summary>
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Shallow copy of OpenYiZhuDatas made when a patient is selected. Being a separate List,
        /// adding or removing entries in it leaves OpenYiZhuDatas unchanged, though the item
        /// objects are shared.
        /// </summary>
        public List<object> OpenYiZhuDatasCache;
        private List<object> KuCunDatas;
        private List<object> YaoFangDatas;
        internal bool IsMbEdit;
        private INotifyBuilder builder;
        private string templateId;
        private List<object> _jieDanDeptList;
        private int _seri;
        /// <summary>
        /// Flow number that the IsShowTuiFeiYZ setter passes to LoadYz whenever the refund display
        /// setting changes.
        /// </summary>
        private string flowNo;
        private bool IsShowCityLevel;
        private bool isLoaded;
        private List<MzYzRecViewModel> YiZhuListTemp;
        private ObservableCollection<MzYzCostRecViewModel> YzCostCacheList;
        private List<MzYzCostRecViewModel> YzFareDatas;

        public List<object> OpenYiZhuDatas
        {
            // The direct cast throws InvalidCastException if something other than a List<object>
            // has been stored under this property.
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        public List<object> OpenYiZhuViewDatas
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        public dynamic SelectJiuZhenPatient
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelectJiuZhenPatient));
                // Clearing the patient to null leaves the three order lists from the previous
                // patient in place.
                if (value != null)
                {
                    // The outpatient orderable-item list (HisLocalCacheUtil.Mz_Flag) is reloaded for the new patient.
                    OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas(HisLocalCacheUtil.Mz_Flag);
                    // ToList gives the view its own list instance, so changes to its membership do
                    // not reach OpenYiZhuDatas or the cache copy.
                    OpenYiZhuViewDatas = OpenYiZhuDatas.ToList();
                    OpenYiZhuDatasCache = OpenYiZhuDatas.ToList();
                }
            }
        }

        public MenZhenYiZhuControlNew Fragment
        { get; internal set; }

        public string ZsCode
        { get; set; }

        /// <summary>
        /// Each read advances the counter before returning it. The first read gives 1, the next 2,
        /// so reading it twice in one expression uses up two numbers. Under C#'s default unchecked
        /// arithmetic it wraps to int.MinValue after int.MaxValue.
        /// </summary>
        private int Serri
        {
            get
            {
                _seri++;
                return _seri;
            }
        }

        public bool IsShowCityLevelExt
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsShowYiShiTong
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public MzYzColumnSettingModel SettintModel
        {
            get { return (MzYzColumnSettingModel)GetValue(); }
            set { SetValue(value); }
        }

        public bool IsShowAIAudit
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 关于IsShowTuiFeiYZ退费医嘱显示控制
        /// </summary>
        public bool IsShowTuiFeiYZ
        {
            // Before any value is set, GetValue gives null, which reads as false. The cast to bool
            // fails only if a non-bool has been stored.
            get { return (bool)(GetValue() ?? false); }
            set
            {
                // The new value is stored before the reload, so anything LoadYz reads from this
                // property already sees the new setting.
                SetValue(value);
                // The reload runs on every assignment, including one that sets the same value
                // again.
                LoadYz(flowNo);
            }
        }

        #region 事件注冊 

        #region 药品

        /// <summary>
        /// Typed as the general ICommand rather than ActionCommand, so any command implementation
        /// can be bound here.
        /// </summary>
        public System.Windows.Input.ICommand CommandDateLostFocus
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 药品添加
        /// </summary>
        public ActionCommand CommandYzAdd
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 子医嘱添加
        /// </summary>
        public ActionCommand CommandYzAddChild
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 菜单設置
        /// </summary>
        public ActionCommand CommandSetGroup
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 取消组合
        /// </summary>
        public ActionCommand CommandUndoGroup
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 插入药品
        /// </summary>
        public ActionCommand CommandYzInsert
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 药品删除
        /// </summary>
        public ActionCommand CommandYzDel
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 药品批量删除
        /// </summary>
        public ActionCommand CommandYzBatchDel
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 药品保存
        /// </summary>
        public ActionCommand CommandYzSave
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 药品提交
        /// </summary>
        public ActionCommand CommandYzSubmit
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 费用添加
        /// </summary>
        public ActionCommand CommandFyAdd
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 费用删除
        /// </summary>
        public ActionCommand CommandFyDel
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医嘱类型 改变
        /// </summary>
        public ActionCommand CommandYzlxChanged
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 出院带药事件
        /// </summary>
        public ActionCommand OpeningYzThingCommand
        {
            get { return (ActionCommand)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        #endregion
    }
}
