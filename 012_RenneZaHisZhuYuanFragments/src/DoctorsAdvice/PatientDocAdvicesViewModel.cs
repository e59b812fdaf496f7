/*
 * Shows one patient's doctor's orders as a filterable grid, plus the fees, execution details and
 * operation log of the selected order. LoadAdviceDatas fetches the orders into PatientYiZhuDatas.
 * FilterYiZhuDatas then narrows that list into YiZhuInfoDatas and selects the first row. Every
 * filter property setter re-runs the filter, and every filter pass ends by handing the full list
 * to AfterLoadedDoctorAdvices. Setting YiZhuInfoRow to a non-null row starts LoadItemDatas, which
 * fetches that order's detail lists and drops replies that arrive after the selection has moved
 * on. The commands are built only after InitData has waited for the local cache, and they act on
 * the visible list for selection, fee totals, copying, execution-date updates and application-form
 * printing.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Model;
using ZhuYuanUtils = RenneZa.His.Common.Util.ZhuYuanUtils;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱/医嘱变动/医嘱执行情况/关联项目及费用/操作记录表格
    /// </summary>
    public class PatientDocAdvicesViewModel : ListViewModel<ExpandoObject>
    {
        #region 底层赋值

        /// <summary>
        /// Used only by InitData to log a failed initialisation.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("PatientDocAdvicesViewModel");

        /// <summary>
        /// InitData is async void, so the constructor returns at its first await; until the cache
        /// is loaded, the lookup dictionaries and most commands are still null.
        /// </summary>
        public PatientDocAdvicesViewModel()
        {
            InitData();
        }

        /// <summary>
        /// Parent fragment on which OnUpdateExecuteDate and OnPrintApplyInfo push their dialogs; it
        /// must be set before those commands run.
        /// </summary>
        internal RenneZa.Common.Fragments.Fragment Fragment { get; set; }

        /// <summary>
        /// 医嘱类型
        /// </summary>
        public Dictionary<object, object> DoctAdviceType
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Read by FilterYiZhuDatas: "0" keeps rows with BabyNum 0, "3" keeps rows with BabyNum
        /// above 0, "4" or blank applies no filter, and any other value is parsed as a day count
        /// for a send-date window.
        /// </summary>
        public string DoctAdviceTypeValue
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 长期
        /// </summary>
        public bool IsLong
        {
            // An unset flag reads as true, so this category stays visible until the flag is turned
            // off. The setter stores the value before re-filtering so that the filter sees the new
            // value; the other flags below follow the same pattern.
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 临时
        /// </summary>
        public bool IsTemp
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 出院带药
        /// </summary>
        public bool IsOutHos
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 新开
        /// </summary>
        public bool IsNewOpen
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已审核
        /// </summary>
        public bool IsAudited
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已核对
        /// </summary>
        public bool IsChecked
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已下发
        /// </summary>
        public bool IsSended
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已作废
        /// </summary>
        public bool IsAbolished
        {
            // Read through GetBool rather than defaulting to true like the status flags around it.
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已停嘱
        /// </summary>
        public bool IsStoped
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已执行
        /// </summary>
        public bool IsExecuted
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 已完成
        /// </summary>
        public bool IsOvered
        {
            get { return (GetValue() as bool?).GetValueOrDefault(true); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 重新下医嘱
        /// </summary>
        public bool IsReadjust
        {
            // When on, the filter keeps only re-issued orders from the latest order number that
            // has any (see FilterYiZhuDatas).
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 需要报告
        /// </summary>
        public bool IsNeedReport
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 皮试
        /// </summary>
        public bool IsPiShiRow
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 会诊
        /// </summary>
        public bool IsHuiZhen
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 打印医嘱
        /// </summary>
        public bool IsPrinted
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 重整医嘱
        /// </summary>
        public bool IsZtRow
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// 医嘱内容查询
        /// </summary>
        public string SearchKey
        {
            get { return GetString(); }
            set
            {
                // Surrounding spaces are trimmed before storing; a null key stays null and
                // disables the text search.
                SetValue(value?.Trim());
                FilterYiZhuDatas();
            }
        }

        /// <summary>
        /// Execution-state names plus an extra Id "1" entry, built in InitData.
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Also used to recognise stale replies: both async loaders compare against it, or against
        /// the selected row, after awaiting.
        /// </summary>
        public string PatientKey { get; set; }

        /// <summary>
        /// The filtered, visible list. The selection and fee commands act on this list, not on
        /// PatientYiZhuDatas.
        /// </summary>
        public List<PatientYiZhuRec> YiZhuInfoDatas
        {
            get { return (List<PatientYiZhuRec>) GetValue(); }
            set { SetValue(value); }
        }

        public bool IsZhongYao
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// A non-null row starts LoadItemDatas, which is not awaited, and then notifies
        /// RowDataSelectChenged. Assigning null only stores the value.
        /// </summary>
        public PatientYiZhuRec YiZhuInfoRow
        {
            get { return (PatientYiZhuRec) GetValue(); }
            set
            {
                SetValue(value);
                if (value != null)
                {
                    LoadItemDatas();
                    OnRowDataSelectChenged();
                }
            }
        }

        public ObservableCollection<ZyYzCostRecExt> YiZhuFareDatas
        {
            get { return (ObservableCollection<ZyYzCostRecExt>) GetValue(); }
            set { SetValue(value); }
        }

        public List<RenneZa.His.Models.Db.ZyYzExcuteDetailRec> YiZhuExecuteDatas
        {
            get { return (List<RenneZa.His.Models.Db.ZyYzExcuteDetailRec>) GetValue(); }
            set { SetValue(value); }
        }

        public List<RenneZa.His.Models.Db.ZyYzOperateRec> YiZhuOptLogDatas
        {
            get { return (List<RenneZa.His.Models.Db.ZyYzOperateRec>) GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 医嘱对象 1:住院医嘱对象 2:门诊患者医嘱对象 3:住院病历 4:门诊病历
        /// </summary>
        public int StationType
        {
            // Only the first assignment while the field is still 0 has an effect, so later values
            // are ignored. Value 1 reads system parameter SYS_PA_100136 (default "true") into
            // IsShowCopyMenu; CommandCopyYiZhu is created only when IsShowCopyMenu ends up true.
            get { return stationType; }
            set
            {
                if (stationType == 0)
                {
                    stationType = value;
                    if (value == 1)
                    {
                        IsShowCopyMenu = "true".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100136, "true"));
                    }

                    if (IsShowCopyMenu)
                        CommandCopyYiZhu = new ActionCommand(CopySelectedYiZhu);
                }
            }
        }

        /// <summary>
        /// 医嘱对象
        /// </summary>
        private int stationType;


        /// <summary>
        /// 缓存类型-频率
        /// </summary>
        public Dictionary<object, object> GyPinLvDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 缓存类型-频率数据
        /// </summary>
        public List<object> GyPLDatas
        {
            get { return (List<object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 缓存类型-途径
        /// </summary>
        public Dictionary<object, object> GyTuJinDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 缓存类型-科室
        /// </summary>
        public Dictionary<object, object> DeptDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 缓存类型-医嘱类型
        /// </summary>
        public Dictionary<object, object> YiZhuTypeDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 缓存类型-医嘱状态
        /// </summary>
        public Dictionary<object, object> YiZhuStateDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 缓存类型-急加
        /// </summary>
        public Dictionary<object, object> JiJiaTypeDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 执行情况
        /// </summary>
        public Dictionary<object, object> ExecuteStateDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 操作记录
        /// </summary>
        public Dictionary<object, object> OptTypeDatas
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        private readonly Dictionary<string, List<ZhongYaoCopyData>> CopyZyMap = new Dictionary<string, List<ZhongYaoCopyData>>();

        /// <summary>
        /// 是否显示复制菜单--住院专用
        /// </summary>
        public bool IsShowCopyMenu
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 列设置Model
        /// </summary>
        public YzColumnSettingModel SettintModel
        {
            // Replaced by SettingColumnVisibility.
            get { return (YzColumnSettingModel) GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// Executed with the full unfiltered PatientYiZhuDatas after each load or filter pass, and
        /// only if CanExecute allows it.
        /// </summary>
        public ICommand AfterLoadedDoctorAdvices
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CanPrintDoctorAdvices
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// External command executed with the newly selected row, after LoadItemDatas has been
        /// started.
        /// </summary>
        public ICommand RowDataSelectChenged
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandSelectedRows
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中部分医嘱
        /// </summary>
        public ICommand CommandSelectedPartRows
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 更新执行日期
        /// </summary>
        public ICommand CommandUpdateExecuteDate
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// 打印申请单
        /// </summary>
        public ICommand CommandPrintApplyInfo
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandRowCheckedChange
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandRowUnCheckedChange
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱复制
        /// </summary>
        public ICommand CommandCopyYiZhu
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandCopyYzInfo
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        #region 事件

        /// <summary>
        /// "1" marks every visible row as selected; any other value, including null, clears all of
        /// them. Rows hidden by the filters are not touched.
        /// </summary>
        private void OnSelectedRows(object obj)
        {
            var selected = "1".Equals(obj?.ToString());
            if (YiZhuInfoDatas == null) return;
            foreach (var item in YiZhuInfoDatas)
            {
                item.IsSelected = selected;
            }
        }

        /// <summary>
        /// The parameter is a string of statuses, and each visible row is selected when its status
        /// text occurs in it. Example: "36" selects rows with Status 3 or 6 and deselects the rest.
        /// </summary>
        private void OnSelectedPartRows(object obj)
        {
            var statusTypeStr = obj?.ToString();
            if (string.IsNullOrEmpty(statusTypeStr) || YiZhuInfoDatas == null) return;
            foreach (var item in YiZhuInfoDatas)
            {
                if (statusTypeStr.Contains(item.Status.ToString())) //选中状态中存在该医嘱的状态
                    item.IsSelected = true;
                else
                    item.IsSelected = false;
            }
        }

        private void OnRowCheckedChange(object obj)
        {
            RowCheckedChange(true);
        }

        private void OnRowUnCheckedChange(object obj)
        {
            RowCheckedChange(false);
        }

        /// <summary>
        /// The group check/uncheck for the current row is left to the shared utility, and the fee
        /// total is recomputed afterwards.
        /// </summary>
        private void RowCheckedChange(bool isChecked)
        {
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(YiZhuInfoDatas, YiZhuInfoRow, isChecked);
            //处理选中的所有医嘱的金额合计
            CalcSelectedMoney();
        }

        public string PatientFareInfo
        {
            // Text shown before the first total has been computed.
            get { return GetString() ?? "选中的医嘱合计：0元（以执行记录为准）"; }
            set { SetValue(value); }
        }

        /// <summary>
        /// Totals Quantity × RetailPrice × multiplier over the fee records of every selected
        /// visible row and writes the result to PatientFareInfo. Any exception outside the per-row
        /// fee loop, such as YiZhuInfoDatas or GyPLDatas being null, is swallowed, and the previous
        /// text is kept.
        /// </summary>
        private void CalcSelectedMoney()
        {
            try
            {
                Loading?.Show();
                decimal rowCountFare = 0;
                // FindAll returns an empty list rather than null when nothing is selected.
                var selectedRows = YiZhuInfoDatas.FindAll(a => a.IsSelected);
                foreach (var yzRow in selectedRows ?? new List<PatientYiZhuRec>())
                {
                    // fyd multiplies the fees of long-term orders by the count taken from their
                    // frequency record (dRate, times a day), floored at 1. A missing record or a failed
                    // read leaves it at 1. Example: Quantity 2, RetailPrice 3.5 and count 3 give 21.
                    decimal fyd = 1;
                    if (yzRow.Virtue == 1)
                    {
                        // A Virtue 1 row without a frequency code adds nothing to the total.
                        if (string.IsNullOrWhiteSpace(yzRow.FrequenceCode)) continue;
                        // Looks the frequency up in the raw list kept by InitData, because the
                        // Rate field is not in the name dictionary.
                        dynamic plm = GyPLDatas.Find(a => string.Equals(((dynamic) a).cGiveCode, yzRow.FrequenceCode));
                        if (plm != null)
                        {
                            try
                            {
                                int plTimes = (int) GiveRateRow.Of(plm).Rate;
                                fyd = CalculateTotalNumberUtil.GetPlCs(plTimes, 1, "d");
                                if (fyd < 1)
                                {
                                    fyd = 1;
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }

                    decimal yzFare = 0;
                    try
                    {
                        // If reading the fee records throws part way through, the amount summed so
                        // far is still added at the line below, and a message names the order.
                        foreach (var fare in yzRow.YzFareDatas)
                        {
                            yzFare += fare.Quantity * fare.RetailPrice * fyd;
                        }
                    }
                    catch (Exception e1)
                    {
                        Messager?.Info("医嘱："+yzRow.YzThing+"-无费用信息呢...");
                    }
                    rowCountFare += yzFare;
                }

                // Reached only when every selected row has been processed.
                PatientFareInfo = $"选中的医嘱合计：{rowCountFare}元（以执行记录为准）";
                return;
            }
            catch (Exception e)
            {
               return;
            }
            finally
            {
                Loading?.Hide();
            }
        }
        
        /// <summary>
        /// An eligible order is selected, has Virtue other than 1, is a parent (FyzNo 0), and has
        /// either Status 3 with IsZt set or Status 6. Because &amp;&amp; binds tighter than ||,
        /// Status 6 qualifies without IsZt.
        /// </summary>
        private void OnUpdateExecuteDate(object obj)
        {
            var yzDatas = YiZhuInfoDatas.FindAll(item => item.IsSelected && item.Virtue != 1 &&
                                                         item.FyzNo == 0 && (item.Status == 3 && item.IsZt || item.Status == 6));
            if (yzDatas.Count == 0)
            {
                WdWinUtils.Alert("医嘱选中没有可以更新执行时间的医嘱!", "系统提示");
                return;
            }
            //展开子医嘱
            var allYzRows = new List<PatientYiZhuRec>();
            foreach (var item in yzDatas)
            {
                allYzRows.Add(item);
                // Child orders are looked up in the visible list only, so children hidden by the
                // filters are not passed on.
                var subDatas = ZhuYuanUtils.YiZhuSubDatas(YiZhuInfoDatas, item.YzNo);
                if (subDatas.Count > 0)
                    allYzRows.AddRange(subDatas);
            }

            var fragment = new UpdateExecuteDateFragment(PatientKey, allYzRows);
            Fragment.FragmentStackPush(new FragmentHolder(fragment, false));
        }

        /// <summary>
        /// Only "0" or "1" is accepted. The value chooses the first item code and the finance type
        /// used to pick eligible orders.
        /// </summary>
        private void OnPrintApplyInfo(object obj)
        {
            var t = obj?.ToString();
            if (!"0".Equals(t) && !"1".Equals(t)) return;
            var itemCodes = "";
            // System parameter SYS_PA_100062 supplies the second code; when it is empty, "DZHYBG"
            // is used.
            var applyMemberText = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100062, "");
            if (string.IsNullOrEmpty(applyMemberText))
            {
                if ("0".Equals(t))
                {
                    // Every code is followed by SplitText, so the order type code plus SplitText
                    // can be searched for as a substring of itemCodes.
                    itemCodes = SayConstant.FyXmDYZGYZXmbm + SysConstant.SplitText + "DZHYBG" + SysConstant.SplitText;
                }
                else
                {
                    itemCodes = SayConstant.FyXmHYWSXmbm + SysConstant.SplitText + "DZHYBG" + SysConstant.SplitText;
                }
            }
            else
            {
                if ("0".Equals(t))
                {
                    itemCodes = SayConstant.FyXmDYZGYZXmbm + SysConstant.SplitText + applyMemberText +
                                SysConstant.SplitText;
                }
                else
                {
                    itemCodes = SayConstant.FyXmHYWSXmbm + SysConstant.SplitText + applyMemberText +
                                SysConstant.SplitText;
                }
            }

            // An order qualifies only if its ItemCode is the Id of a package fare item whose
            // CaiWuType is the chosen type or "1".
            var packageTordaVioatas = HisLocalCacheUtil.HisPackageProjectFareItems();
            var cwType = "0".Equals(t) ? SayConstant.FyXmCwlxYZJB : SayConstant.FyXmCwlxYZHY;
            // Reads the full unfiltered PatientYiZhuDatas and ignores row selection. The kept
            // orders have Status 1, 2, 3 or 6, ItemType other than 1, 2 and 3, and a matching type
            // code.
            var datas = PatientYiZhuDatas.Where(a =>
                (a.Status == 1 || a.Status == 2 || a.Status == 3 || a.Status == 6) &&
                a.ItemType != 1 && a.ItemType != 2 &&
                a.ItemType != 3 && itemCodes.Contains(a.YzTypeCode + SysConstant.SplitText) &&
                packageTordaVioatas.Where(p => p.CaiWuType == cwType || p.CaiWuType=="1").Select(p => p.Id).Contains(a.ItemCode));
            // The query is lazy, so Count() and the list copy below each run it in full.
            if (datas.Count() > 0)
            {
                var fragment = new PrintApplyInfoFragment(new List<PatientYiZhuRec>(datas), t);
                fragment.Model.Title = "打印申请单";
                Fragment.FragmentStackPush(new FragmentHolder(fragment, false));
            }
            else
            {
                WdWinUtils.Alert("医嘱里没有可以打印的数据!", "系统提示");
            }
        }

        /// <summary>
        /// 复制医嘱
        /// </summary>
        /// <param name="obj"></param>
        private void CopySelectedYiZhu(object obj)
        {
            // Replaces the contents of the shared static StationMenuDoctorUtil.YzModelDatas. When
            // nothing is selected it returns early, and the previous copy stays.
            var selected = ZhuYuanUtils.SelectedYzDatas(YiZhuInfoDatas.ToList());
            if (selected == null || selected.Count == 0)
                return;
            StationMenuDoctorUtil.YzModelDatas.Clear();
            foreach (var item in selected)
            {
                StationMenuDoctorUtil.YzModelDatas.Add(item);
            }

            Messager?.Info($"已复制{StationMenuDoctorUtil.YzModelDatas.Count}条医嘱");
        }

        /// <summary>
        /// 复制医嘱信息
        /// </summary>
        private void CopyYzInfo(object obj)
        {
            // With no selected rows, only the current row's order number is copied; otherwise all
            // selected numbers are copied, separated by commas.
            var selected = ZhuYuanUtils.SelectedYzDatas(YiZhuInfoDatas);
            var sb = new StringBuilder(50);
            if (selected.Count == 0)
            {
                var select = YiZhuInfoRow;
                if (select == null)
                    return;
                sb.Append(select.YzNo);
            }
            else
            {
                foreach (var item in selected)
                {
                    sb.Append(item.YzNo).Append(",");
                }

                // Drops the trailing comma. Example: selected 101 and 102 give "101,102".
                sb.Length -= 1;
            }

            Clipboard.SetText($"医嘱号查询：{RenneZa.His.Common.His.his.HospitalCode}/{PatientKey}/{sb}");
            Messager?.Success("医嘱信息已复制");
        }


        //初始化
        private async void InitData()
        {
            try
            {
                // All lookups below depend on the local cache. Any exception in this block skips
                // every remaining step, including the command creation, and is only logged.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeDatas;
                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateExtDatas;
                ExecuteStateDatas = ZhuYuanUtils.ExecuteStateDatas;
                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;
                OptTypeDatas = ZhuYuanUtils.OperateTypeDatas;

                //医嘱类型
                var doctAdviceTypeDatas = HisLocalCacheUtil.LoadBaseDict("DOCT_ADVICE_TYPE");
                DoctAdviceType = doctAdviceTypeDatas.ToDictionary(k => (object) k.Id, v => (object) v.Name);

                // Id "1" is added to the execution-state group to form TrueFalseDatas. If that
                // group already has Id "1", ToDictionary throws and the rest of initialisation is
                // skipped.
                var trueAndFalseDatas = new CachedBaseDict();
                trueAndFalseDatas.Id = "1";
                trueAndFalseDatas.Name = "是";

                //执行状态分组
                var executeStateGroupDatas = HisLocalCacheUtil.LoadBaseDict("EXECUTE_STATE");
                executeStateGroupDatas.Add(trueAndFalseDatas);
                TrueFalseDatas = executeStateGroupDatas.ToDictionary(k => (object) k.Id, v => (object) v.Name);


                //途径
                var pLDatas = HisLocalCacheUtil.LoadHowGiveData();
                // Route names are keyed by cHowId; a duplicate key makes ToDictionary throw.
                GyTuJinDatas = pLDatas.ToDictionary(k => ((dynamic) k).cHowId, v => ((dynamic) v).cHowName);

                //频率数据
                var pLRateDatas = HisLocalCacheUtil.LoadGiveRateData();
                // The raw list is kept for the fee calculation, which reads each record's rate.
                GyPLDatas = pLRateDatas;

                GyPinLvDatas = pLRateDatas.ToDictionary(k => ((dynamic) k).cGiveCode, v => ((dynamic) v).cGiveName);

                //科室
                var deptDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                // Department keys are the Id converted to a string.
                DeptDatas = deptDatas.ToDictionary(k => k.Id.ToString(), v => v.Name);
                //选中行
                CommandSelectedRows = new ActionCommand(OnSelectedRows);
                //医嘱分类选中
                CommandSelectedPartRows = new ActionCommand(OnSelectedPartRows);
                //更新执行日期
                CommandUpdateExecuteDate = new ActionCommand(OnUpdateExecuteDate, 500);
                //打印申请单
                CommandPrintApplyInfo = new ActionCommand(OnPrintApplyInfo, 500);
                //行checkbox选中
                CommandRowCheckedChange = new ActionCommand(OnRowCheckedChange);
                //行checkbox未选中
                CommandRowUnCheckedChange = new ActionCommand(OnRowUnCheckedChange);
                CommandCopyYzInfo = new ActionCommand(CopyYzInfo);
                //列配置
                SettingColumnVisibility();
            }
            catch (Exception e)
            {
                log.Error(e.StackTrace);
                log.Error($"表格数据设置失败", e.InnerException);
            }
        }


        /// <summary>
        /// Builds the column model from system parameter SYS_PA_100168, falling back to the listed
        /// default columns. When the HaveSettingKey config flag is true, each property from
        /// GetPropertyInfos is overwritten from a bool config named declaring type name + property
        /// name, and any property without a saved value becomes false.
        /// </summary>
        internal void SettingColumnVisibility()
        {
            SettintModel = new YzColumnSettingModel(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100168, "Yaf_Ypmc,Yaf_Gg,Yaf_Zfbl"));
            if (HisConfiguration.GetBoolConfig(SettintModel.HaveSettingKey,false))
            {
                var infos = SettintModel.GetPropertyInfos();
                foreach (var info in infos)
                {
                    var key = info.ReflectedType.Name + info.Name;
                    info.SetValue(SettintModel,
                        HisConfiguration.GetBoolConfig(key, false), null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets the patient first, because the loader reads PatientKey. With loadFare false, fee
        /// lists are carried over from the previously loaded rows that have the same YzNo.
        /// </summary>
        public void LoadAdviceDatas(string key,bool loadFare = true)
        {
            PatientKey = key;
            LoadDoctAdviceData(loadFare);
        }

        /// <summary>
        /// The full order list as loaded; the filters never change it, they only derive
        /// YiZhuInfoDatas from it.
        /// </summary>
        List<PatientYiZhuRec> PatientYiZhuDatas { get; set; }

        /// <summary>
        /// Clears every displayed list first, so a blank key leaves an empty grid.
        /// </summary>
        private async void LoadDoctAdviceData(bool loadFare)
        {
            YiZhuInfoDatas = null;
            YiZhuFareDatas = null;
            
            YiZhuExecuteDatas = null;
            YiZhuOptLogDatas = null;
            if (string.IsNullOrEmpty(PatientKey))
            {
                return;
            }

            try
            {
                // The key is captured before awaiting. If LoadAdviceDatas switches patient
                // meanwhile, PatientKey differs afterwards and the older reply is dropped.
                var key = PatientKey;
                var datas = await ZhuYuanUtils.LoadPatientYiZhuRecs(Loading, key, StationType,loadFare);
                if (key != PatientKey) return;
                if (datas.Count > 0)
                {
                    if (!loadFare)
                    {
                        // Only non-empty fee lists are copied over, so a row without a previous
                        // match keeps whatever the new load returned.
                        var oldDatas = PatientYiZhuDatas;
                        foreach (var item in datas)
                        {
                            var fares = oldDatas?.FirstOrDefault(a => a.YzNo == item.YzNo)?.YzFareDatas;
                            if (fares?.Count > 0)
                            {
                                item.YzFareDatas = fares;
                            }
                        }
                    }
                 
                    PatientYiZhuDatas = datas;
                    FilterYiZhuDatas();
                }
                else
                {
                    // With no orders, the filter is not run, so YiZhuInfoDatas stays null from the
                    // clearing above; listeners are still notified.
                    PatientYiZhuDatas = new List<PatientYiZhuRec>();
                    AfterLoadedDatas();
                }
            }
            catch (Exception e)
            {
                // Load errors are shown as a warning and not rethrown. The finally block hides the
                // loading indicator in every case.
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        ///     医嘱变动->医嘱显示过滤
        /// </summary>
        private void FilterYiZhuDatas()
        {
            // Each flag that is off removes its category. The later steps narrow further by
            // re-issue, report, baby or date, group type and text. Nothing happens until a load
            // has set PatientYiZhuDatas.
            if (PatientYiZhuDatas == null) return;
            var datas = PatientYiZhuDatas;
            if (!IsLong) //是否长期
                datas = datas.FindAll(a => a.Virtue != 1);
            // With IsTemp off, only Virtue 1 rows remain.
            if (!IsTemp) //是否临时
                datas = datas.FindAll(a => a.Virtue == 1);
            if (!IsOutHos) //是否出院带药
                datas = datas.FindAll(a => a.Virtue != 3);
            if (!IsNewOpen) //是否新开
                datas = datas.FindAll(a => a.Status != 0 && a.Status != -1);
            if (!IsAudited) //是否已审核
                datas = datas.FindAll(a => a.Status != 1);
            if (!IsChecked) //已核对
                datas = datas.FindAll(a => a.Status != 2);
            if (!IsSended) //已下发
                datas = datas.FindAll(a => a.Status != 3);
            if (!IsAbolished) //已作废
                datas = datas.FindAll(a => a.Status != 7 && a.Status != 8);
            if (!IsOvered) //已完成
                datas = datas.FindAll(a => a.Status != 4 && a.Status != 5);
            if (!IsStoped) //已停止
                datas = datas.FindAll(a => a.Status != 9);
            if (!IsExecuted) //已执行
                datas = datas.FindAll(a => a.Status != 6);
            if (IsReadjust) //重新下医嘱
            {
                var findRow = datas.FindAll(a => !string.IsNullOrEmpty(a.ReEnjoinKind));
                if (findRow == null || findRow.Count == 0)
                {
                    datas = new List<PatientYiZhuRec>();
                }
                else
                {
                    // Example: re-issued rows with YzOrderNo 2 and 5 leave only those with 5.
                    int maxNo = findRow.Max(m => m.YzOrderNo);
                    datas = datas.FindAll(a =>
                        !string.IsNullOrEmpty(a.ReEnjoinKind) && a.YzOrderNo == maxNo);
                }
            }

            if (IsNeedReport) //需要报告
                datas = datas.FindAll(a => a.YjApplyId > 0);
            var docAdviceType = DoctAdviceTypeValue;
            if ("0".Equals(docAdviceType))
                datas = datas.FindAll(a => a.BabyNum == 0);
            else if ("3".Equals(docAdviceType))
                datas = datas.FindAll(a => a.BabyNum > 0);
            else if(!"4".Equals(docAdviceType) && !String.IsNullOrWhiteSpace(docAdviceType))//时间
            {
                // "1" gives betDay 0, meaning today from midnight to 23:59:59. "7" starts six days
                // earlier. A non-numeric value makes int.Parse throw out of this method.
                var betDay = (-1) * (int.Parse(docAdviceType) - 1);

                DateTime begin = DateTime.Now.Date.AddDays(betDay),
                         end = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                datas = datas.FindAll(a => a.SendDate.CompareTo(begin) >= 0 && a.SendDate.CompareTo(end) <= 0);
            }

            // Each group filter keeps whole order groups, and the filters apply in sequence, so
            // turning on several keeps only groups that pass all of them.
            if (IsHuiZhen) //会诊
                datas = FilterYzDatasByType(datas, 0);

            if (IsPiShiRow) //皮试
                datas = FilterYzDatasByType(datas, 1);
            if (IsZtRow) //重整
                datas = FilterYzDatasByType(datas, 2);

            //医嘱名称搜索
            var key = SearchKey;
            if (!string.IsNullOrEmpty(key))
            {
                // Matches on the order text or on the order number as text.
                var filterDatas = datas.FindAll(a =>
                    a.YzThing.Contains(key) || a.YzNo.ToString().Contains(key));
                if (filterDatas?.Count > 0)
                {
                    // Adds each match's parent number. Rows are then kept if their own number or
                    // their parent number is in the set. Example: a match 205 with FyzNo 200 keeps
                    // 200, 205 and every row whose FyzNo is 200 or 205.
                    var yzNos = new List<long>();
                    foreach (var item in filterDatas)
                    {
                        yzNos.Add(item.YzNo);
                        if (item.FyzNo > 0)
                        {
                            yzNos.Add(item.FyzNo);
                        }
                    }

                    datas = new List<PatientYiZhuRec>(datas.Where(a => yzNos.Contains(a.YzNo)|| yzNos.Contains(a.FyzNo) ));
                }
                else
                {
                    datas = new List<PatientYiZhuRec>();
                }
            }

            // Assigning the first row through the setter also starts loading that row's details.
            YiZhuInfoDatas = datas;
            if (YiZhuInfoDatas?.Count > 0)
                YiZhuInfoRow = YiZhuInfoDatas[0];
            AfterLoadedDatas();
        }

        /// <summary>
        /// Type 0 matches IsHz 1, type 1 matches IsPs and type 2 matches IsZt; any other type
        /// returns an empty list. Each matched row pulls in its whole group via FindZyYzGroupDatas.
        /// A group is added once, keyed by the first member's FyzNo, or its YzNo when FyzNo is 0,
        /// so several matches in one group add no duplicates. The first member is read without a
        /// check, so each group must be non-empty.
        /// </summary>
        private List<PatientYiZhuRec> FilterYzDatasByType(List<PatientYiZhuRec> yiZhuInfoDatas, int type = 0)
        {
            var temp = new List<PatientYiZhuRec>();
            List<PatientYiZhuRec> tempYz = null;

            if (type == 0)
            {
                tempYz = yiZhuInfoDatas.FindAll(a => a.IsHz == 1);
            }
            else if (type == 1)
            {
                tempYz = yiZhuInfoDatas.FindAll(a => a.IsPs);
            }
            else if (type == 2)
            {
                tempYz = yiZhuInfoDatas.FindAll(a => a.IsZt);
            }

            if (tempYz?.Count > 0)
            {
                var nos = new List<long>();

                foreach (var item in tempYz)
                {
                    var datas = ZhuYuanUtils.FindZyYzGroupDatas(yiZhuInfoDatas, item);
                    var tempItem=datas[0];
                    long no = 0;
                    if (tempItem.FyzNo > 0)
                    {
                        no = tempItem.FyzNo;
                    }
                    else
                    {
                        no = tempItem.YzNo;
                    }
                    if (!nos.Contains(no))
                    {
                        nos.Add(no);
                        temp.AddRange(datas);
                    }
                }
            }

            return temp;
        }

        private void AfterLoadedDatas()
        {
            var data = PatientYiZhuDatas;
            // Passes the unfiltered list, not the visible one.
            if (AfterLoadedDoctorAdvices != null && AfterLoadedDoctorAdvices.CanExecute(data))
            {
                AfterLoadedDoctorAdvices.Execute(data);
            }
        }

        private void OnRowDataSelectChenged()
        {
            if (YiZhuInfoRow == null) return;
            if (this.RowDataSelectChenged != null && this.RowDataSelectChenged.CanExecute(YiZhuInfoRow))
            {
                RowDataSelectChenged.Execute(YiZhuInfoRow);
            }
        }

        private async void LoadItemDatas()
        {
            try
            {
                // The row is captured so that, after each await, a reply can be dropped when the
                // selection has changed.
                var info = YiZhuInfoRow;
                if (info == null) return;
                YiZhuFareDatas = null;
                YiZhuExecuteDatas = null;
                YiZhuOptLogDatas = null;
                Loading?.Show("加载医嘱信息");

                var yzNo = info.YzNo;
                var params1 = yzNo.ToString();
                // Fees come from the row itself and need no request.
                YiZhuFareDatas = info.YzFareDatas;
                IsZhongYao = "A".Equals(info.YzTypeCode);
                // Execution details are requested only for orders with Status above 3; otherwise
                // YiZhuExecuteDatas stays null.
                if (info.Status > 3)
                {
                    var datas = await Renneza.Service.Client.ServiceRequestV2.Get("v3.zyyz.executedetail!list")
                        .Arg("recipeNo", PatientKey).Arg("yzNo", params1)
                        .RequestList<RenneZa.His.Models.Db.ZyYzExcuteDetailRec>("data");
                    if (info != YiZhuInfoRow) return;
                    YiZhuExecuteDatas = datas;
                }

                // The operation log is requested for every order, keyed by patient and order
                // number.
                var datas1 = await Renneza.Service.Client.ServiceRequestV2.Get("v3.zyyz.operate!list")
                    .Arg("recipeNo", PatientKey).Arg("yzNo", params1)
                    .RequestList<RenneZa.His.Models.Db.ZyYzOperateRec>("data");
                if (info != YiZhuInfoRow) return;
                YiZhuOptLogDatas = datas1;
                params1 = null;
            }
            catch (Exception e)
            {
               // Failures only go to the console, and the detail lists stay cleared. The finally
               // block hides the loading indicator in every case.
               Console.WriteLine(e.StackTrace);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
