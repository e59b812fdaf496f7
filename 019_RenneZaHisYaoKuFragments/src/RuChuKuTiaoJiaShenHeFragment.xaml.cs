/*
 * Drives a list screen for reviewing pharmacy bills: inbound, outbound, cost and retail price
 * adjustments, transfers and requisitions. The constructor fills the filter dictionaries from
 * local caches and then triggers a refresh. The refresh pulls every matching bill for the selected
 * bill type into Model.Items. Double-click and the audit command open a type-specific child
 * fragment for the selected row, in view or audit mode, and refresh the list again when that child
 * closes. Printing builds a dictionary of header fields from either the grid row or a freshly
 * fetched record, then picks a report template from bill type and system parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;




using System.ComponentModel;

using System.Linq;
using System.Threading.Tasks;

using System.Windows.Controls;

using System.Windows.Data;

using System.Windows.Threading;



using RenneZa.Common;

using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;

using RenneZa.Common.Constant;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Common.Helper;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YaoKu.Constant;




namespace RenneZa.His.YaoKu.Fragments
{
    [System.ComponentModel.DesignTimeVisible(false)]
    

    public partial class RuChuKuTiaoJiaShenHeFragment : FragmentList
    {

        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = 401700;
        
        public RuChuKuTiaoJiaShenHeFragment()
        {
            // The XAML must be loaded before the data setup, because the refresh and Focus act on
            // the bound grid.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // InitializeData contains no await, so it runs to completion inside this constructor,
            // including the synchronous part of the first refresh.
            InitializeData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <returns></returns>
        private async void InitializeData()
        {
            // Set only once the refresh has been started. OnCommandRefresh sets its own wait
            // message before its first await and clears it in its own finally block. Clearing it
            // here as well would wipe the query message while that request is still pending.
            var refreshStarted = false;
            try
            {
                Model.WaitMessage = "正在初始化数据...";

                #region 表单类型
                // Maps account to display name. ToDictionary throws on a duplicate account, and
                // that error lands in the catch below. If the query returns null, Users stays
                // null.
                Model.Users = LocalCachedQuery<CachedUser>.New().Query()?.ToDictionary(u => (object)u.UserAcct, u => (object)u.Name);
                // The audit dispatch and the print branches use positions 0–5 in the same order as
                // these keys: inbound, outbound, price adjustment, retail adjustment, transfer,
                // requisition. The labels change with SysConstant.IsControlKuFang, but the keys do
                // not.
                Model.BillTypes = new Dictionary<object, object>
                {
                    { "RU_KU", !SysConstant.IsControlKuFang ? "养护入库" : "药库入库"},
                    { "CHU_KU", !SysConstant.IsControlKuFang ? "养护出库" : "药库出库"},
                    { "TIAO_JIA", !SysConstant.IsControlKuFang ? "成本调价" : "零售调价"},
                    { "LING_SHOU_TIAO_JIA", !SysConstant.IsControlKuFang ? "零售调价" : "拆零调价"},
                    { "DIAO_BO", !SysConstant.IsControlKuFang ? "南药调拨" : "药库调拨"},
                    { "SHEN_LING", !SysConstant.IsControlKuFang ? "养护申领" : "药库申领"}
                };
                Model.BillTypeIndex = 0;
                #endregion

                #region 加载出库下拉数据源
                var toplaces = HisLocalCacheUtil.YaoFangDatas(true, false);
                // An entry with an empty id is placed first, so index 0 means no destination
                // filter and sends an empty string as toPlace.
                toplaces.Insert(0, new Binding<string, string>("", "全部"));
                Model.ToPlaces = toplaces.ToDictionary(k => (object)((dynamic)k).Id.ToString(), v => (object)((dynamic)v).Name);
                Model.ToPlaceIndex = 0;
                #endregion

                #region 加载药品药库下拉数据源
                // The null-forgiving operator only silences the compiler. A null result is still
                // assigned to the model.
                Model.Places = HisLocalCacheUtil.YaoKuMap()!;
                Model.PlaceIndex = 0;
                #endregion

                #region 加载科室
                var deptlist = LocalCachedQuery<CachedDepartment>.New().Query();
                // A sentinel department with id -1 is added as the "all" entry. The next line
                // turns its value into an empty string. The dictionary is keyed by name, so two
                // departments with the same name make ToDictionary throw.
                deptlist.Insert(0, new CachedDepartment() { Id = -1L, Name = "全部" });
                Model.Departments = deptlist.ToDictionary(k => (object)k.Name, v => (object)(v.Id == -1L ? "" : v.Id.ToString()));
                Model.DepartmentIndex = 0;
                #endregion

                #region 二级医院子院数据权限 

                if (RenneZa.His.Common.His.his.HospitalType == 2)
                {
                    if (HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100097, "", false).Equals("是"))
                    {
                        // Evaluated once here, from the bill-type index set a few lines above.
                        // Nothing in this class recomputes it when the bill type changes.
                        Model.IssEnableSubHospital = Equals(Model.BillTypeIndex, 4);//目前仅调拨表单开启
                    }
                }

                #endregion

                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;

                // Hospital admin accounts get the audit command disabled and a prompt, and no
                // refresh is run. Because refreshStarted stays false, the finally block clears the
                // initializing message.
                if (RenneZa.His.Common.His.IsHospitalAdmin && Model.CommandAudit is not null)
                {
                    Model.CommandAudit.Executable = false;
                    WdWinUtils.AskYesNo("尊敬的医院管理员：", "系统暂不支持医院管理账户进行该业务处理，请使用账户密码设置为：123Qwe!+本账户登录，后续您可根据指引获取财务数据查看各部门科室盈亏情况！");
                    return;
                }

                refreshStarted = true;
                OnCommandRefresh(null);

                Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "初始化数据", IconType.Warning);
            }
            finally
            {
                if (!refreshStarted)
                {
                    Model.WaitMessage = null;
                }
            }
        }

        /// <summary>
        /// 初始化自定义命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Each command is bound to its handler. Detail and Audit both end up in the same
            // dispatch.
            Model.CommandDetail = new ActionCommand(OnCommandDetail, 500);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh, 500);
            Model.CommandAudit = new ActionCommand(OnCommandAudit, 500);
            Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);
            Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);


        }

        #region 打印表单

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint( object? obj)
        {
            // The selected row is dynamic, so the member names below are resolved at runtime. A
            // missing member throws RuntimeBinderException.
            dynamic selectedItem = Model.SelectedItem;
            if (selectedItem == null)
            {
                WdWinUtils.Alert("请选择行！", "提示");
                return;
            }
            var recordData = new Dictionary<string, dynamic>();
            recordData.Add("单据编号", selectedItem.id);
            recordData.Add("siteTo", selectedItem.siteToName);
            recordData.Add("备注", selectedItem.beiZhu);
            // Indices 2 and 3 are the price adjustment bills. They carry jinResult and planQty
            // under purchase and retail labels. All other bill types send qty and planQty under
            // estimate and wholesale labels.
            if (Model.BillTypeIndex == 3 || Model.BillTypeIndex == 2)
            {
                recordData.Add("进价金额", selectedItem.jinResult);
                recordData.Add("零售金额", selectedItem.planQty);
            }
            else
            {
                recordData.Add("估价金额", selectedItem.qty);
                recordData.Add("批发金额", selectedItem.planQty);
            }
            // The bill-type index doubles as the report type, and the preview is always requested.
            ReportPrint(Model.BillTypeIndex, recordData, true);
        }
        #endregion


        /// <summary>
        /// Excel导出
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object? obj)
        {
            // Exports the rows currently bound to Grid, using the given sheet or title name.
            this.ExportExcel(Grid, "入出库");
        }
        /// <summary>
        /// 刷新命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandRefresh(object? obj)
        {
            try
            {
                Model.Message = "";
                Model.MessageLevel = IconType.Info;

                // Paging controls pass the target page as an int. Any other argument, including
                // null, falls back to the current page. For example, OnCommandRefresh(null) with
                // PageIndex 3 queries page 3.
                int? pageIndex = obj as int?;
                int newPageIndex = (pageIndex.HasValue ? pageIndex.GetValueOrDefault() : Model.PageIndex);
                // The blocking message only appears while the grid is empty, so refreshing a
                // filled list leaves the old rows visible.
                Model.WaitMessage = (Model.Items.Count == 0) ? "互联网数据查询中..." : null;

                var state = Model.BillTypeIndex;
                var placeId = 0L;

                #region 判断是否开启药库药房分开管理 【药库操作代码需写在这里】
                var controlType = SysConstant.ControlKuFangType;

                if (SysConstant.IsControlKuFang)
                {
                    // placeId depends on the management mode: type 1 scopes by the user id, type 2
                    // by the department id, and every other case leaves it at 0.
                    if (controlType == 1)
                        placeId = RenneZa.His.Common.His.his.UserId;
                    else if (controlType == 2)
                        placeId = RenneZa.His.Common.His.his.DepartmentIdInt;
                }

                #endregion

                // Setting PageSize before the call makes one request return up to 999 bills.
                Model.PageSize = 999;//查询所有单据

                // The selected place is sent both as fakuDeptId and as fromPlace.
                // ConfigureAwait(true) resumes on the UI context, so the Model updates below run
                // where bindings expect them.
                var paged = await YkCoreApi.ListByPage(Model.BillTypeValue, new Dictionary<string, dynamic?>()
                {
                    {"userId",RenneZa.His.Common.His.his.UserId },
                    { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "dateStart", Model.DateStart },
                    { "dateEnd", DateTimeUtil.DateTimeToEnd(Model.DateEnd) },
                    { "state", Model.StateValue },
                    { "searchKey", Model.SearchKey },
                    { "deptId", Model.DepartmentValue },
                    { "fakuDeptId",Model.PlaceValue},
                    { "fromPlace", Model.PlaceValue },
                    { "toPlace", Model.ToPlaceValue },
                    { "placeManageMode", controlType},//药品管理类型
                    {"placeId" ,placeId},
                }, Model.PageSize, newPageIndex).ConfigureAwait(true);
                // The page index is committed only after the request succeeds, so a failed query
                // keeps the previous page and rows.
                Model.PageIndex = newPageIndex;
                Model.PageTotal = paged.Total;
                // The collection is replaced as a whole rather than edited in place, so the grid
                // rebinds to the new result.
                Model.Items = new(paged.DataList);


                Model.ShowMessage($"获取 {Model.Items.Count} 条数据", IconType.Success);
            }
            catch (Exception ex)
            {
                // Any error, including a failed request, is reported in the message bar. The
                // finally block still clears the wait message.
                Model.ShowMessage(ex);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }
        #region 授权处理

        /// <summary>
        /// 双击单据查看详情
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandDetail(object? obj)
        {
            // Double-clicking a row goes through the same path as the audit command, so the
            // StateIndex check decides between viewing and auditing.
            OnCommandAudit(obj);
        }
        /// <summary>
        /// 审核单据命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandAudit(object? obj)
        {
            // The lambda receives the row that ConfirmSelectedItem hands to it.
            Model.ConfirmSelectedItem(selectedItem =>
            {
                try
                {

                    // StateIndex 0 opens the bill read-only. Any other state opens it for audit.
                    var mode = (Model.StateIndex == 0) ? RenneZa.His.YaoKu.Constant.ViewMode.View : RenneZa.His.YaoKu.Constant.ViewMode.Audit;

                    // Each child fragment calls this when it closes, so the list refreshes at the
                    // current page after a view or an audit.
                    void ClosAction() => OnCommandRefresh(null);

                    //药品单据审核
                    if (Model.BillTypeIndex == 0)
                    {

                        // Every branch passes the row's dynamic id and the mode, then pushes the
                        // fragment onto the stack. An index outside 0–5 opens nothing.
                        YaoPinRuKuFragment fragment = new YaoPinRuKuFragment(((dynamic)selectedItem).id, mode) { CloseAction = ClosAction };

                        FragmentStackPush(new FragmentHolder(fragment, true));
                    }
                    else if (Model.BillTypeIndex == 1)
                    {
                        YaoPinChuKuFragment fragment = new YaoPinChuKuFragment(((dynamic)selectedItem).id, mode) { CloseAction = ClosAction };

                        FragmentStackPush(new FragmentHolder(fragment, true));
                    }
                    else if (Model.BillTypeIndex == 2)
                    {
                        ChengBenTiaoJiaFragment fragment = new ChengBenTiaoJiaFragment(((dynamic)selectedItem).id, mode) { CloseAction = ClosAction };

                        FragmentStackPush(new FragmentHolder(fragment, true));
                    }
                    else if (Model.BillTypeIndex == 3)
                    {
                        LingShouTiaoJiaFragment fragment = new LingShouTiaoJiaFragment(((dynamic)selectedItem).id, mode) { CloseAction = ClosAction };

                        FragmentStackPush(new FragmentHolder(fragment, true));
                    }
                    else if (Model.BillTypeIndex == 4)
                    {
                        YaoPinDiaoBoFragment fragment = new YaoPinDiaoBoFragment(((dynamic)selectedItem).id, mode) { CloseAction = ClosAction };

                        FragmentStackPush(new FragmentHolder(fragment, true));
                    }
                    else if (Model.BillTypeIndex == 5)
                    {
                        YaoFangShenLingFragment fragment = new YaoFangShenLingFragment(((dynamic)selectedItem).id, mode) { CloseAction = ClosAction };

                        FragmentStackPush(new FragmentHolder(fragment, true));
                    }

                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex);
                }
            });
        }


        #endregion


        #region 打印方法

        /// <summary>
        /// 打印验收单
        /// </summary>
        /// <param name="type">类型：0入库 1出库 4调拨</param>
        /// <param name="id"></param>
        /// <param name="isShowPreview"></param>
        public static async void PrintReport(int type, string id, bool isShowPreview = false)
        {
            #region 打印部分

            // Only types 0, 1 and 4 have a fetch. Any other type leaves record null and ends at
            // the alert below.
            dynamic record = null;
            try
            {
                if (type == 0)
                    record = await YkInStockRecAutoApi.Get(id, RenneZa.His.Common.His.his.HospitalCode).ConfigureAwait(true);
                else if (type == 1)
                    record = await YkOutStockRecAutoApi.Get(id, RenneZa.His.Common.His.his.HospitalCode).ConfigureAwait(true);
                else if (type == 4)
                    record = await YkTransferRecAutoApi.Get(id, RenneZa.His.Common.His.his.HospitalCode).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // A failed fetch is shown as an alert instead of being thrown, because an async
                // void method has no caller to receive the exception.
                WdWinUtils.Alert(ex.Message, "提示");
                return;
            }

            if (record == null)
            {
                WdWinUtils.Alert("打印数据查询失败，请联系管理员！", "提示");
                return;
            }
            var recordData = new Dictionary<string, dynamic>();
            // The same keys as the row-based print are used, but always with the estimate and
            // wholesale amount labels.
            recordData.Add("单据编号", record.Id);
            recordData.Add("siteTo", record.SiteTo);
            recordData.Add("备注", record.BeiZhu);
            recordData.Add("估价金额", record.Qty);
            recordData.Add("批发金额", record.PlanQty);
            ReportPrint(type, recordData, true);
            #endregion

        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="recordData"></param>
        /// <param name="isShowPreview"></param>
        private static async void ReportPrint(int type, Dictionary<string, dynamic> recordData, bool isShowPreview = false)
        {
            // The title shown on the report is stored under yeKuaName. Types without a branch
            // here, such as 5, print with an empty title.
            string yeKuaName = "";
            if (type == 0)
            {
                yeKuaName = "药品验收单";
            }
            else if (type == 1)
            {
                yeKuaName = "药品出库单";
            }
            else if (type == 4)
            {
                yeKuaName = "药品调拨单";
                //调拨药品打印
                var reqIdStr = recordData["siteTo"]?.ToString() ?? "";
                // Only the text before the first '&' is kept. For example, "A&B" prints as "A".
                if (reqIdStr.Contains("&"))
                {
                    var reqIndex = reqIdStr.IndexOf('&');
                    recordData["siteTo"] = reqIdStr.Substring(0, reqIndex);
                }
            }
            else if (type == 2)
            {
                yeKuaName = "成本调价表";
            }
            else if (type == 3)
            {
                yeKuaName = "零售调价表";
            }
            recordData["yeKuaName"] = yeKuaName;

            string reportName;
            //取超量
            if ("是".Equals(HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100022, "", false)))
            {
                // The ContainsKey check short-circuits for price adjustment bills, which carry no
                // estimate amount, so no parse runs for them. Example: an estimate of 120 against
                // a wholesale amount of 100 selects the inbound template. Equal amounts fall to
                // the outbound template. A null or non-numeric amount makes decimal.Parse throw.
                if (HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100038, "", false).Equals("是")
                    && recordData.ContainsKey("估价金额")
                    && decimal.Parse(recordData["估价金额"].ToString()) > decimal.Parse(recordData["批发金额"].ToString()))
                    reportName = "报表打印：药品入库单（农垦）";
                else
                    reportName = "药品出库单";
                // Types 2 and 3 override any template picked above, whichever way the amount
                // comparison went.
                if (type == 2)
                    reportName = "报表打印：成本调价表（农垦）";
                if (type == 3)
                    reportName = "报表打印：零售调价表（农垦）";
            }
            else
            {
                // With SYS_PA_100022 not set to "是", every type except 2 and 3 uses this same
                // template.
                reportName = "药品入库单";
                if (type == 2)
                    reportName = "报表打印：成本调价表";
                if (type == 3)
                    reportName = "报表打印：零售调价表";
            }

            // The template is looked up by module and report name, then filled with recordData.
            // The title and siteTo changes made above are included in what is printed.
            await ReportHelper.PrintAsync(HisModule.HisReport(MODULE_ID, reportName, ""), recordData, isShowPreview).ConfigureAwait(true);

        }
        #endregion


    }
}
