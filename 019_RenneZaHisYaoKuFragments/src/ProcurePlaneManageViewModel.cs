/*
 * Backs a list screen of procurement plans. InitData waits for the local cache, builds the user
 * and status maps from the current user's rights, wires the commands, picks a default state and
 * runs the first query. OnCommandRefresh sends the date range, state and search key to the service
 * and replaces Items with the result. The detail, edit, audit and add commands each open a
 * ProcurePlaneFragment on the Fragment stack, and that fragment's submit callback refreshes the
 * list. Printing works only for plans with status 2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.Common.Helper;
using RenneZa.Common.Constant;
using RenneZa.Controls.Component;
using RenneZa.His.Models.Model;
using RenneZa.ThirdParty.Interface;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// Filter values and commands live in the base class's named value store through the GetX/SetX
    /// helpers, keyed by the property name string.
    /// </summary>
    public class ProcurePlaneManageViewModel : ListViewModel<YkProcurePlane>
    {
        /// <summary>
        /// PlanInfoOpt pushes new fragments onto this, so it has to be assigned before any detail,
        /// edit, audit or add command runs.
        /// </summary>
        internal Fragment Fragment;

        public DateTime DateStart
        {
            // When unset, both DateStart and DateEnd read as DateTime.Today, so the first query
            // covers only the current day.
            get { return GetDateTime(DateTime.Today, "DateStart"); }
            set { SetDateTime(value, "DateStart"); }
        }
        public DateTime DateEnd
        {
            get { return GetDateTime(DateTime.Today, "DateEnd"); }
            set
            {
                SetDateTime(value, "DateEnd");
            }
        }
        /// <summary>
        /// 当前状态
        /// </summary>
        public string StateValue
        {
            get { return GetString("StateValue"); }
            set { SetValue(value, "StateValue"); }
        }
        // 日期下拉框
        public TimeInterval TimeIntervalIndex
        {
            // When no value has been stored, the getter reads 3 and casts it to TimeInterval.
            get { return (TimeInterval)GetInt(3, "TimeIntervalIndex"); }
            set
            {
                SetInt((int)value, "TimeIntervalIndex");
                // 重新搜索
                CommandRefresh?.Execute(null);
            }
        }
        public string SearchKey
        {
            get { return GetString("SearchKey"); }
            set { SetValue(value, "SearchKey"); }
        }
        /// <summary>
        /// 员工映射
        /// </summary>
        public Dictionary<object, object> UsersMap
        {
            get { return (Dictionary<object, object>)GetValue("UsersMap"); }
            set { SetValue(value, "UsersMap"); }
        }
        /// <summary>
        /// 采购计划状态映射
        /// </summary>
        public Dictionary<object, object> StatusMap
        {
            get { return (Dictionary<object, object>)GetValue("StatusMap"); }
            set
            {
                SetValue(value, "StatusMap");
            }
        }
        /// <summary>
        /// 数据初始化完成标志
        /// </summary>
        public bool IsInited { get; set; }

        /// <summary>
        /// 编辑命令
        /// </summary>
        public ActionCommand CommandEdit
        {
            get { return (ActionCommand)GetValue("CommandEdit"); }
            set
            {
                SetValue(value, "CommandEdit");
            }
        }
        /// <summary>
        /// 审核命令
        /// </summary>
        public ActionCommand CommandAudit
        {
            get { return (ActionCommand)GetValue("CommandAudit"); }
            set { SetValue(value, "CommandAudit"); }
        }

        /// <summary>
        /// 详情命令
        /// </summary>
        public ActionCommand CommandDetail
        {
            get { return (ActionCommand)GetValue("CommandDetail"); }
            set { SetValue(value, "CommandDetail"); }
        }

        public ActionCommand CommandSearch
        {
            get { return (ActionCommand)GetValue("CommandSearch"); }
            set { SetValue(value, "CommandSearch"); }
        }
        public ActionCommand CommandPrint
        {
            get { return (ActionCommand)GetValue("CommandPrint"); }
            set { SetValue(value, "CommandPrint"); }
        }

        #region 初始化加载

        /// <summary>
        /// 主框架加载调用
        /// </summary>
        internal async void InitData()
        {
            try
            {
                // 等待本地数据缓存加载，第一次加载耗时
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show();
                // 员工XX映射字典
                var users = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info);
                // Keys are each doctor's Id as a string and values are the Name. The dynamic
                // member access and ToDictionary throw on a missing member or a duplicate Id, and
                // the catch below reports that as an initialisation failure.
                UsersMap = users.ToDictionary<object, object, object>(k => ((dynamic)k).Id.ToString(), v => ((dynamic)v).Name);
                bool hasAuditRight = RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000008);
                bool hasManagerRight = RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000009);
                // 查询需要查看的状态
                string searchState = "";
                // The order of these checks sets the default state, because a later matching right
                // overwrites searchState. With both rights the map holds 0, 1 and 2 and the
                // default is "1". With only the audit right the default is "0". With neither right
                // the map holds only "2" and the default is "2".
                var stateMap = new Dictionary<object, object>();
                if (hasAuditRight)
                {
                    searchState = "0";
                    stateMap.Add("0", "待审核");
                }
                if (hasManagerRight)
                {
                    searchState = "1";
                    stateMap.Add("1", "待采购");
                }
                stateMap.Add("2", "已完成");
                if (string.IsNullOrEmpty(searchState))
                {
                    searchState = "2";
                }
                StatusMap = stateMap;
                // 绑定事件
                CommandDetail = new ActionCommand(OnCommandDetail);
                CommandRefresh = new ActionCommand(OnCommandRefresh);
                CommandAudit = new ActionCommand(OnCommandAudit);
                CommandEdit = new ActionCommand(OnCommandEdit);
                CommandPrint = new ActionCommand(OnCommandPrint);
                CommandAdd = new ActionCommand(OnCommandAdd);
                // IsInited has to be true before StateValue is assigned and the refresh is called,
                // otherwise OnCommandRefresh would return without querying.
                IsInited = true;
                StateValue = searchState;
                // This async void call is not awaited. The refresh shows and hides Loading itself,
                // and its errors go to its own alert.
                OnCommandRefresh();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Any failure during cache loading, mapping or command wiring produces this one
                // generic alert. The exception text goes only to the console.
                WdWinUtils.Alert(Message, "页面初始化失败！");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandRefresh(object obj = null)
        {
            try
            {
                // Blocks queries from setters or commands that fire before InitData has finished
                // building the maps and state.
                if (!IsInited)
                {
                    return;
                }
                Loading?.Show();
                var res = await Renneza.Service.Client.ServiceRequestV2
                   .Get("Yao.ProcurePlane.QueryPlane")
                   .Arg("dateStart", DateTimeUtil.DateTimeToLongTimeStamp(DateStart))
                   .Arg("dateEnd", DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(DateEnd)))
                   .Arg("state", StateValue)
                   .Arg("key", SearchKey?.Trim())
                   .RequestList<YkProcurePlane>("List");
                // A null or empty response gives an empty collection, so Items is never left null
                // after a successful request.
                if (res?.Count > 0)
                {
                    Items = new ObservableCollection<YkProcurePlane>(res);
                }
                else
                {
                    Items = new ObservableCollection<YkProcurePlane>();
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Message, "刷新数据失败！" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 详情
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandDetail(object obj = null)
        {
            // 详情
            SelectedPlanInfoOpt(1);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandEdit(object obj = null)
        {
            // 编辑
            SelectedPlanInfoOpt(2);
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandAudit(object obj = null)
        {
            // 审核
            SelectedPlanInfoOpt(3);
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandAdd(object obj = null)
        {
            PlanInfoOpt(4);
        }

        /// <summary>
        /// 选中项处理
        /// </summary>
        /// <param name="optType">1-详情；2-编辑；3-审核；4-新增；</param>
        private void SelectedPlanInfoOpt(int optType)
        {
            // The callback receives the chosen plan, and only its PlaneCode is passed on.
            ConfirmSelectedItem(selectedItem =>
            {
                PlanInfoOpt(optType, selectedItem.PlaneCode);
            });
        }

        /// <summary>
        /// 采购计划处理
        /// </summary>
        /// <param name="optType">1-详情；2-编辑；3-审核；4-新增；</param>
        private void PlanInfoOpt(int optType, string planeCode = "")
        {
            ProcurePlaneFragment f;
            // Type 4 builds the fragment from an empty detail list with no plane code. Every other
            // type loads an existing plan by its code.
            if (optType == 4)
            {
                f = new ProcurePlaneFragment(new List<YkProcurePlaneDetailExt>());
            }
            else
            {
                var isEdit = optType == 2;
                var isDetail = optType == 1;
                // Audit (type 3) is the case where both flags are false. Type 1 sets only isDetail
                // and type 2 sets only isEdit.
                f = new ProcurePlaneFragment(planeCode, isEdit, isDetail);
            }
            // The list is refreshed after any submit from the opened fragment.
            f.Model.SubmitAction = PlanInfoTimeSubmitAction;
            Fragment.FragmentStackPush(new FragmentHolder(f, true), -1);
        }

        /// <summary>
        /// 采购计划提交后刷新列表
        /// </summary>
        /// <param name="status"></param>
        private void PlanInfoTimeSubmitAction(int status)
        {
            // The status argument is ignored, and every submit triggers a full reload using the
            // current filters.
            OnCommandRefresh();
        }
        #endregion

        /// <summary>
        /// 打印采购清单
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj = null)
        {
            ConfirmSelectedItem(async selectedItem =>
            {
                // Only status 2, labelled 已完成 in StatusMap, can be printed. Any other status shows
                // a warning and returns without printing.
                if (selectedItem.Status != 2)
                {
                    WdWinUtils.Alert(Messager, "当前状态下不能打印！", IconType.Warning, "提示");
                    return;
                }
                // The report receives the plan's code under the parameter name @PlaneCode.
                var dic = new Dictionary<string, object>()
                {
                    { "@PlaneCode",selectedItem.PlaneCode}
                };
                await ReportHelper.PrintAsync("YaoKu_SupplyList", dic);
            });
        }
    }
}
