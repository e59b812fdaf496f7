/*
 * Backs a modal list of pending apply records fetched from the LIS API for either today or the
 * previous week, and lets the user push a selected record into the registration editing area.
 * InitDatas must run first: it creates both collections and the commands and sets IsInited, and
 * then setting IsCurrentDay triggers the first load. Loaded rows are kept whole in
 * NeedApplyDayDatas and copied into the bound NeedApplyDatas by FilterDayDatas, which reruns
 * whenever FilterKey changes or a load finishes. Adding or replacing goes through caller-supplied
 * actions, but only after IsAddApply allows it and the user confirms a dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Lis.Third;
using RenneZa.Lis.Utils;

namespace RenneZa.Lis.Business.ViewModel
{
    internal class NeedApplyListModel : ModalViewModel
    {
        /// <summary>
        /// Unfiltered result of the last load, and the source that FilterDayDatas reads; a
        /// successful query replaces it with a new collection.
        /// </summary>
        private ObservableCollection<HisApplyInfo> NeedApplyDayDatas;
        /// <summary>
        /// 申请单增加医嘱项目
        /// </summary>
        internal Action<HisApplyInfo> OnRowAddApplyAction;
        /// <summary>
        /// 申请单替换医嘱项目
        /// </summary>
        internal Action<HisApplyInfo> OnRowReAddApplyAction;
        /// <summary>
        /// 是否允许追加到申请单
        /// </summary>
        public bool IsAddApply
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 显示的申请单
        /// </summary>
        public ObservableCollection<HisApplyInfo> NeedApplyDatas
        {
            get { return GetValue() as ObservableCollection<HisApplyInfo>; }
            set { SetValue(value); }
        }
        /// <summary>
        /// 当前选择的申请单
        /// </summary>
        public HisApplyInfo NeedApplyItem
        {
            get { return GetValue() as HisApplyInfo; }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询过滤关键字
        /// </summary>
        public string FilterKey
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Refiltering runs on every assignment, so typing narrows the list without a new
                // query.
                FilterDayDatas();
            }
        }
        /// <summary>
        /// 设备类型
        /// </summary>
        internal Dictionary<object, object> SendTypeDatas { get { return GetValue() as Dictionary<object, object>; } set { SetValue(value); } }
        /// <summary>
        /// 是否只查询当前日清单
        /// </summary>
        public bool IsCurrentDay
        {
            // Defaults to true when never set, so the first load covers only today.
            get { return GetBool(true); }
            set
            {
                SetValue(value);
                // Each toggle starts a new query; before InitDatas finishes, LoadApplyDatas
                // returns at once because IsInited is false.
                DayForLoadApplyDatas();
            }
        }


        internal bool IsInited { get; set; }

        /// <summary>
        /// FilterDayDatas matches a detail only when ",code," occurs in this string, so each entry
        /// needs commas on both sides, e.g. ",12,34," matches code 34.
        /// </summary>
        public string ThirdGroupIds { get; set; }
        /// <summary>
        /// 获取未检申请单信息
        /// </summary>
        public ICommand CommandLoadApplyInfo { get { return GetValue() as ICommand; } set { SetValue(value); } }
        /// <summary>
        /// 追加未检申请单信息
        /// </summary>
        public ICommand CommandAddToApply { get { return GetValue() as ICommand; } set { SetValue(value); } }

        public ICommand CommandReAddToApply { get { return GetValue() as ICommand; } set { SetValue(value); } }

        internal void InitDatas()
        {
            NeedApplyDatas = new ObservableCollection<HisApplyInfo>();
            NeedApplyDayDatas = new ObservableCollection<HisApplyInfo>();
            try
            {
                SendTypeDatas = new Dictionary<object, object>()
                {
                    {"GT_MZ","门诊" },
                    {"GT_ZY","住院" },
                    {"GT_TJ","体检" }
                };


                CommandLoadApplyInfo = new ActionCommand(LoadApplyDatasCmd, 500);
                CommandAddToApply = new ActionCommand(AddToApply, 500);
                CommandReAddToApply = new ActionCommand(ReAddToApply, 500);
                // IsInited is set before IsCurrentDay so that the load started by the setter is
                // not skipped by the guard in LoadApplyDatas.
                IsInited = true;

                IsCurrentDay = true;
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Fire-and-forget wrapper that lets the IsCurrentDay setter start a load without awaiting
        /// it.
        /// </summary>
        private async void DayForLoadApplyDatas()
        {
            await LoadApplyDatas(null);
        }
        private async void LoadApplyDatasCmd(object obj)
        {
            await LoadApplyDatas(null);
        }
        internal async Task LoadApplyDatas(object obj)
        {
            if (IsInited == false)
            {
                return;
            }
            try
            {
                string StartDate = "";
                string EndDate = "";
                // Example: if today were the 10th, the today-only range is the 10th to the 10th,
                // while the other range is the 2nd to the 9th, the eight days ending yesterday.
                if (IsCurrentDay)
                {
                    StartDate = DateTimeUtil.DateFormatString(DateTime.Now, DateTimeUtil.DateFormatShort);
                    EndDate = StartDate;
                }
                else
                {
                    StartDate = DateTimeUtil.DateFormatString(DateTime.Now.AddDays(-8), DateTimeUtil.DateFormatShort);
                    EndDate = DateTimeUtil.DateFormatString(DateTime.Now.AddDays(-1), DateTimeUtil.DateFormatShort);
                }
                var datas = await LisApiUtils.QueryApplyInfo(string.Empty, string.Empty, StartDate, EndDate);

                // The day list gets a new instance, while NeedApplyDatas keeps its instance and is
                // cleared and refilled by FilterDayDatas.
                NeedApplyDayDatas = new ObservableCollection<HisApplyInfo>(datas);

                FilterDayDatas();
            }
            catch (Exception ex)
            {
                // An empty result arrives as an exception carrying this exact message; that case
                // clears the rows and refilters so the view shows an empty list instead of a
                // warning.
                if ("没有获取到任何数据".Equals(ex.Message))
                {
                    NeedApplyDayDatas.Clear();
                    FilterDayDatas();
                }
                else
                {
                    Messager?.Warning("视图加载数据异常:" + ex.Message);
                }
            }
        }

        internal void FilterDayDatas()
        {
            NeedApplyDatas.Clear();
            foreach (var bean in NeedApplyDayDatas)
            {
                // A row is kept if the key occurs in its name, card number, code, bed number,
                // lowercased PyWbCode form of the name, or apply code. Null Code, CardNo and
                // BedNumber are first replaced with empty strings on the record itself so Contains
                // can run.
                if (!string.IsNullOrWhiteSpace(FilterKey))
                {
                    string pyName = PyWbCode.getPyCode(bean.Name).ToLower();
                    if (bean.Code == null)
                        bean.Code = "";
                    if (bean.CardNo == null)
                        bean.CardNo = "";
                    if (bean.BedNumber == null)
                        bean.BedNumber = "";

                    if (!bean.Name.Contains(FilterKey)
                        && !bean.CardNo.Contains(FilterKey)
                        && !bean.Code.Contains(FilterKey)
                        && !bean.BedNumber.Contains(FilterKey)
                        && !pyName.Contains(FilterKey.ToLower())
                        && !bean.ApplyCode.Contains(FilterKey.ToLower())
                        )
                        continue;
                }

                // The group filter runs after the keyword test: a row survives only if at least
                // one ApplyDetail entry has a code listed in ThirdGroupIds.
                if (!string.IsNullOrEmpty(ThirdGroupIds))
                {
                    if (bean.ApplyDetail.FirstOrDefault(
                        a => ThirdGroupIds.Contains("," + a.Code + ",")) == null)
                    {
                        continue;
                    }
                }

                NeedApplyDatas.Add(bean);
            }
            // The first remaining row becomes selected; when nothing matches, the previous
            // selection is left unchanged.
            if (NeedApplyDatas?.Count > 0)
                NeedApplyItem = NeedApplyDatas[0];
        }

        internal void AddToApply(object obj)
        {
            if (!IsAddApply)
            {
                Messager?.Info("当前系统访问模式模式不允许操作,请切换访问模式。");
                return;
            }
            var item = NeedApplyItem;
            if (item == null)
                return;
            // IsAdded marks rows already added from this list; such rows need an extra
            // confirmation before they can be added again.
            if (item.IsAdded)
                if (!WdWinUtils.WinConfirm("医嘱性质:" + item.Name + " 的申请单已经追加项目到当前登记编辑区域,是否要继续追加当前选择的申请单项目到当前登记编辑区域?", "确认框"))
                {
                    return;
                }
            if (WdWinUtils.WinConfirm("确定要追加医嘱性质:" + item.Name + " 的申请单项目到当前登记编辑区域吗?", "确认框"))
            {
                OnRowAddApplyAction?.Invoke(item);
                // The flag is set only after the user confirms and the action has been invoked.
                item.IsAdded = true;
            }
        }


        /// <summary>
        /// Unlike AddToApply, this replace variant skips the IsAdded check and does not set the
        /// flag.
        /// </summary>
        internal void ReAddToApply(object obj)
        {
            if (!IsAddApply)
            {
                Messager?.Info("当前系统访问模式模式不允许操作,请切换访问模式。");
                return;
            }
            if (NeedApplyItem == null)
                return;
            if (WdWinUtils.WinConfirm("确定要用医嘱性质:" + NeedApplyItem.Name + " 的申请单项目替换当前登记编辑区域吗?", "确认框"))
            {
                OnRowReAddApplyAction?.Invoke(NeedApplyItem);
            }
        }
    }
}
