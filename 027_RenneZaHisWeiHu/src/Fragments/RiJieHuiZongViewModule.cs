/*
 * Backs a screen that lists pending day records and their summary sheets, creates a summary from
 * checked pending rows, cancels a summary and prints reports for either kind of row. Every bound
 * value lives in the base class's keyed store through GetValue/SetValue, so each property is only
 * a typed view over a string key. CommandQuery loads the pending list when TabSelIndex is 0 and
 * the summary list otherwise. Assigning DGSelItem loads that summary's detail rows. InitData must
 * run before any query, because the commands read StartDateValue.Value and EndDateValue.Value,
 * which throw while these are null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Model;
using Renneza.Service.Client;
using Constant = RenneZa.Common.Constant;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// Inherits from ListViewModel&lt;ExpandoObject&gt;, which provides the keyed value store,
    /// ModuleId, Message/MessageLevel and ShowErrorMsg that every member below uses.
    /// </summary>
    public class RiJieHuiZongViewModule : ListViewModel<ExpandoObject>
    {
        #region 绑定模块开始
        /// <summary>
        /// 操作员编码
        /// </summary>
        public string Czy_Value
        {
            // Sent as the v_operator path segment in both list queries.
            get => GetString("$czy_value");
            set => SetValue(value, "$czy_value");
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public Object Czy_Text
        {
            get => GetValue("$czy_text");
            set => SetValue(value, "$czy_text");
        }

        /// <summary>
        /// 参数字段
        /// </summary>
        public Object Czy_Param
        {
            // InitData sets this to the hospital code.
            get => GetValue("$czy_param");
            set => SetValue(value, "$czy_param");
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartDateValue
        {
            // Null until InitData runs, and CommandQuery dereferences it with .Value.
            get => (DateTime?)GetValue("$startDateValue");
            set => SetValue(value, "$startDateValue");
        }

        /// <summary>
        /// 截止日期
        /// </summary>
        public DateTime? EndDateValue
        {
            get => (DateTime?)GetValue("$endDateValue");
            set => SetValue(value, "$endDateValue");
        }

        /// <summary>
        /// 收费类型数据集
        /// </summary>
        public Dictionary<object, object> RjlxDatas
        {
            // Maps display labels to the kind codes "1", "2" and "3". The print paths give codes 2
            // and 3 their own report templates and send every other code to a third template.
            get => GetValue(new Func<Dictionary<object, object>>(() =>
            {
                return new Dictionary<object, object>()
                {
                    { "住院", "2" }, { "门诊", "1" }, {"体检", "3" }
                };
            }), "$RjlxDatas");
            set => SetValue(value, "$RjlxDatas");
        }

        /// <summary>
        /// 已审核待汇总_合计
        /// </summary>
        public string YiShenHeDaiHuiZongText
        {
            // When nothing is stored yet, the ?? fallback shows the same sentence filled with
            // three zeros.
            get => GetString("_yiShenHeDaiHuiZongText") ?? string.Format("汇总单{0}，人数合计{1}，人费合计{2}", 0, 0, 0);
            set { SetValue(value, "_yiShenHeDaiHuiZongText"); }
        }

        /// <summary>
        /// 单个明细合计
        /// </summary>
        public string DGMXHuiZongText
        {
            // Holds the same totals text as YiShenHeDaiHuiZongText, but LoadDGMXData fills it for
            // the detail list.
            get => GetString("_dgmxHuiZongText") ?? string.Format("汇总单{0}，人数合计{1}，人费合计{2}", 0, 0, 0);
            set { SetValue(value, "_dgmxHuiZongText");}
        }
        

        /// <summary>
        /// 操作人数据集
        /// </summary>
        public Dictionary<object, object> CzryDatas
        {
            // Built by InitData as id → name. CommandHuiZong and CommandYuLan look up operator
            // names in it.
            get => (Dictionary<object, object>)GetValue("$CzryDatas");
            set => SetValue(value, "$CzryDatas");
        }

        /// <summary>
        /// 日结类型Value
        /// </summary>
        public int RjlxValue
        {
            // Sent as v_kind in both list queries.
            get => GetInt(1, "$RjlxValue");
            set => SetValue(value, "$RjlxValue");
        }
        /// <summary>
        /// 撤销汇总按钮可见性
        /// </summary>
        public bool BtnCheXiaoHuiZongVisible
        {
            get => GetBool(false, "$BtnCheXiaoHuiZongVisible");
            set => SetValue(value, "$BtnCheXiaoHuiZongVisible");
        }
        /// <summary>
        /// 选中按钮可见性
        /// </summary>
        public bool BtnXuanZhongVisible
        {
            get => GetBool(true, "$BtnXuanZhongVisible");
            set => SetValue(value, "$BtnXuanZhongVisible");
        }
        /// <summary>
        /// TabSelIndex
        /// 0，已审核待汇总项选中，1，单个科室选中
        /// </summary>
        public int TabSelIndex
        {
            // Read by CommandQuery and CommandYuLan to choose which list they act on.
            get => GetInt("$TabSelIndex");
            set
            {
                SetValue(value, "$TabSelIndex");
                // The two buttons follow the tab. Index 1 shows only the cancel-summary button,
                // index 0 shows only the select button, and any other value, for example 2, hides
                // both.
                if (value == 1) BtnCheXiaoHuiZongVisible = true; else BtnCheXiaoHuiZongVisible = false;
                if(value == 0) BtnXuanZhongVisible = true; else BtnXuanZhongVisible = false;
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public Dictionary<object,object> StatusDatas
        {
            // Maps labels to codes "0" and "2". Unlike the other entries, the store key has no "$"
            // prefix.
            get => GetValue(new Func<Dictionary<object, object>>(() =>
            {
                return new Dictionary<object, object>()
                {
                    { "全部", "0" }, {"已汇总","2" }
                };
            }), "StatusDatas");
            set => SetValue(value, "StatusDatas");
        }
        /// <summary>
        /// 已审核待汇总_列表
        /// </summary>
        public ObservableCollection<GyDayKnotRecVM> HZDGDatas
        {
            // LoadHZDGData replaces this collection as a whole. The select-all commands set each
            // row's isChecked flag, and CommandHuiZong reads it.
            get => (ObservableCollection<GyDayKnotRecVM>)GetValue("_hzdg_datas");
            set => SetValue(value, "_hzdg_datas");
        }

        /// <summary>
        /// 已审核待汇总_选中
        /// </summary>
        public GyDayKnotRecVM HZDGSelItem
        {
            get => (GyDayKnotRecVM)GetValue("_hzdg_selItem");
            set => SetValue(value, "_hzdg_selItem");
        }

        /// <summary>
        /// 日结汇总单_列表
        /// </summary>
        public ObservableCollection<GyDailySummaryRec> DGDatas
        {
            // LoadDGData replaces this collection as a whole on each query on the summary tab.
            get => (ObservableCollection<GyDailySummaryRec>)GetValue("_dg_datasV2");
            set => SetValue(value, "_dg_datasV2");
        }

        /// <summary>
        /// 日结汇总单_选中
        /// </summary>
        public GyDailySummaryRec DGSelItem
        {
            get => (GyDailySummaryRec)GetValue("_dg_selItem");
            set
            {
                // The value is stored before DGSelectionChanged runs, so that method reads the new
                // selection. Every assignment, including null, refreshes or clears the detail
                // list.
                SetValue(value, "_dg_selItem");
                DGSelectionChanged();
            }
        }

        /// <summary>
        /// 日结汇总单明细_列表
        /// </summary>
        public ObservableCollection<GyDayKnotRecVM> DGMXDatas
        {
            get => (ObservableCollection<GyDayKnotRecVM>)GetValue("_dgmx_datas");
            set => SetValue(value, "_dgmx_datas");
        }

        /// <summary>
        /// 日结汇总单明细_选中
        /// </summary>
        public GyDayKnotRecVM DGMXSelItem
        {
            get => (GyDayKnotRecVM)GetValue("_dgmx_selItem");
            set => SetValue(value, "_dgmx_selItem");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitData()
        {
            // Call this once before the first query so that the date range and operator map exist.
            Czy_Param = RenneZa.His.Common.His.his.HospitalCode;
            // Formatting to "yyyy-MM-dd" and parsing back drops the time of day. If it is now
            // 10:30, the start becomes midnight 15 days earlier, and the end below becomes
            // midnight today.
            StartDateValue = DateTime.Parse(DateTime.Now.AddDays(-15).ToString("yyyy-MM-dd"));
            EndDateValue = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            // The null-conditional leaves CzryDatas null when the cache load returns null.
            // ToDictionary throws if two rows share an id.
            CzryDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "")?.ToDictionary(a => a.id, a => a.name);
        }

        /// <summary>
        /// 加载已审核待汇总数据
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="v_op"></param>
        private async void LoadHZDGData(int kind, DateTime startDate, DateTime endDate, string v_op)
        {
            // This method is async void, so callers cannot await it. CommandQuery returns before
            // the list is replaced, and only the try/catch below reports failures.
            try
            {
                // The status segment is fixed at 1. Both dates use DateTimeUtil.DateFormatLong,
                // and the hospital code comes from the shared session object rather than from
                // Czy_Param.
                var response = await ServiceRequestV2
                .Get("/task/auditPending/hz/{status}/{v_kind}/{v_operator}/{startDate}/{endDate}/{hospitalCode}")
                .Arg("status", 1)
                .Arg("v_kind", kind)
                .Arg("v_operator", v_op)
                .Arg("startDate", startDate.ToString(DateTimeUtil.DateFormatLong))
                .Arg("endDate", endDate.ToString(DateTimeUtil.DateFormatLong))
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<GyDayKnotRecVM>();
                // A null response shows an error and keeps the previous list and totals.
                if(response == null)
                {
                    ShowErrorMsg(ParamMsg.HOSPITAL_LIST_NULL, Constant.IconType.Error);
                    return;
                }
                HZDGDatas = new ObservableCollection<GyDayKnotRecVM>(response);
                // The text shows the row count and the sums of TotalFare and YjFare. With rows
                // whose TotalFare is 10, 20 and 30, the middle figure is 60. If any row lacks
                // either value, .Value throws and the catch reports it. The list is already
                // replaced by then, but the text keeps its old value.
                YiShenHeDaiHuiZongText = $"汇总单{HZDGDatas.Count}，人数合计{HZDGDatas.ToList().Sum(item => item.TotalFare.Value)}，人费合计{HZDGDatas.ToList().Sum(item => item.YjFare.Value)}";
            }
            catch (Exception ex)
            {
                // Failures are reported through Message at warning level, not through ShowErrorMsg
                // as the null case is.
                Message = "数据加载发生异常，异常原因：" + ex.Message;
                MessageLevel = Constant.IconType.Warning;
            }
        }

        /// <summary>
        /// 加载日结汇总单数据
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="v_op"></param>
        private async void LoadDGData(int kind, DateTime startDate, DateTime endDate, string v_op)
        {
            try
            {
                // The route has the same shape as the pending query, with "dg" in place of "hz",
                // and returns summary rows.
                var response = await ServiceRequestV2
                .Get("/task/auditPending/dg/{status}/{v_kind}/{v_operator}/{startDate}/{endDate}/{hospitalCode}")
                .Arg("status", 1)
                .Arg("v_kind", kind)
                .Arg("v_operator", v_op)
                .Arg("startDate", startDate.ToString(DateTimeUtil.DateFormatLong))
                .Arg("endDate", endDate.ToString(DateTimeUtil.DateFormatLong))
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<GyDailySummaryRec>();
                if (response == null)
                {
                    ShowErrorMsg(ParamMsg.HOSPITAL_LIST_NULL, Constant.IconType.Error);
                    return;
                }
                // Only the list is replaced. The current DGSelItem and the detail list stay as
                // they are until the selection changes.
                DGDatas = new ObservableCollection<GyDailySummaryRec>(response);
            }
            catch (Exception ex)
            {
                Message = "数据加载发生异常，异常原因：" + ex.Message;
                MessageLevel = Constant.IconType.Warning;
            }
        }

        /// <summary>
        /// 加载日结汇总单明细数据
        /// </summary>
        /// <param name="summaryId"></param>
        private async void LoadDGMXData(long summaryId)
        {
            try
            {
                // Fetches the rows that belong to one summary, identified by its id and the
                // hospital code.
                var response = await ServiceRequestV2
                .Get("/task/auditPending/dgmx/{summaryId}/{hospitalCode}")
                .Arg("summaryId", summaryId)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<GyDayKnotRecVM>();
                if (response == null)
                {
                    ShowErrorMsg(ParamMsg.HOSPITAL_LIST_NULL, Constant.IconType.Error);
                    return;
                }
                DGMXDatas = new ObservableCollection<GyDayKnotRecVM>(response);
                // The totals are built the same way as in LoadHZDGData, with the same behaviour
                // when a value is missing.
                DGMXHuiZongText = $"汇总单{DGMXDatas.Count}，人数合计{DGMXDatas.ToList().Sum(item => item.TotalFare.Value)}，人费合计{DGMXDatas.ToList().Sum(item => item.YjFare.Value)}";
            }
            catch (Exception ex)
            {
                Message = "数据加载发生异常，异常原因：" + ex.Message;
                MessageLevel = Constant.IconType.Warning;
            }
        }

        /// <summary>
        /// 批量选中或取消已审核待汇总列表
        /// </summary>
        /// <param name="isSelect"></param>
        private void ChangeRowSlected(bool isSelect)
        {
            // With no list loaded, nothing happens.
            if (HZDGDatas == null) return;
            // ToList copies the references, so setting isChecked through the copy changes the rows
            // held in HZDGDatas.
            HZDGDatas.ToList().ForEach(item => item.isChecked = isSelect);
        }

        /// <summary>
        /// 日结汇总单明细项选中Det
        /// </summary>
        private void DGSelectionChanged()
        {
            // Declared dynamic, so selItem.Id is resolved at run time for both the comparison and
            // the LoadDGMXData argument.
            dynamic selItem = DGSelItem;
            var dgmxItem = DGMXSelItem;
            if (selItem != null)
            {
                // The details are reloaded only when no detail row is selected or the selected
                // detail's HzId differs from the summary Id. For summary Id 7 with a selected
                // detail whose HzId is 7, no request is made.
                if (dgmxItem == null || selItem.Id != new ObjectConverter(dgmxItem.HzId).ToInt())
                {
                    LoadDGMXData(selItem.Id);
                }
            }
            else
            {
                // A cleared selection empties the detail list in place but leaves DGMXHuiZongText
                // unchanged.
                if (DGMXDatas != null && DGMXDatas.Count > 0)
                {
                    DGMXDatas.Clear();
                }
            }
        }

        /// <summary>
        /// 已审核待汇总DataGrid双击事件
        /// </summary>
        public void HZDGCellDoubleClick()
        {
            // On tab 0, CommandYuLan prints the row in HZDGSelItem.
            CommandYuLan.Execute(null);
        }

        /// <summary>
        /// 日结汇总单明细DataGrid双击事件
        /// </summary>
        public async void DGMXCellDoubleClick()
        {
            // Builds the same report parameters as CommandYuLan on tab 0, but from the selected
            // detail row.
            if (DGMXSelItem != null)
            {
                GyDayKnotRecVM item = DGMXSelItem;
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The text runs from UpopTime to CreateTime, while month1 holds CreateTime and
                // month2 holds UpopTime.
                dic["shenhe_time"] = "审核时间：" + new ObjectConverter(item.UpopTime?.ToString()).ToDateTime().ToString("yyyy-MM-dd HH:mm:ss") + "至" + new ObjectConverter(item.CreateTime?.ToString()).ToDateTime().ToString("yyyy-MM-dd HH:mm:ss");
                dic["month1"] = new ObjectConverter(item.CreateTime?.ToString()).ToDateTime();
                dic["month2"] = new ObjectConverter(item.UpopTime?.ToString()).ToDateTime();
                dic["hide"] = "1";
                dic["v_sl"] = new ObjectConverter(item.SerialNo?.ToString()).ToLong();
                dic["pa_100088"] = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100088);
                // The kind picks the detail template: 2 and 3 each have their own, and any other
                // value, including 0 from a missing kind, uses the third.
                var day_kind = new ObjectConverter(item.DayKind?.ToString()).ToInt();
                var type = "";
                if (day_kind == 2)
                {
                    type = "day_knot_total_detail_zhuyuan";
                }
                else if (day_kind == 3)
                {
                    type = "day_knot_total_detail_tijian";
                }
                else
                {
                    type = "day_knot_total_detail_menzhen";
                }
                // Passes isShowPreview: true, whereas CommandYuLan passes false for the same
                // report.
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, type, ""), dic, isShowPreview: true);//预览打印
            }
        }

        /// <summary>
        /// 日结汇总单DataGrid双击事件
        /// </summary>
        public void DGCellDoubleClick()
        {
            // On any tab other than 0, CommandYuLan prints the row in DGSelItem.
            CommandYuLan.Execute(null);
        }

        #endregion

        #region 命令设置开始
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand CommandQuery => new ActionCommand(obj =>
        {
            // Tab 0 loads the pending list, and every other index loads summary sheets. Both read
            // the same kind, dates and operator.
            if (TabSelIndex == 0)
            {
                LoadHZDGData(RjlxValue, StartDateValue.Value, EndDateValue.Value, Czy_Value);
            }
            else
            {
                LoadDGData(RjlxValue, StartDateValue.Value, EndDateValue.Value, Czy_Value);
            }
        }, 500);

        /// <summary>
        /// 汇总命令
        /// </summary>
        public ICommand CommandHuiZong => new ActionCommand(async obj =>
        {
            // Returns here with an error when the pending list is null or empty.
            if (HZDGDatas != null && HZDGDatas.Count > 0)
            {
                string v_sL = "";
                string v_userList = "";
                string v_kind = "";
                int v_cn = 0;
                bool v_invalid = false;
                // The first checked row fixes the kind and starts the serial and user lists, and
                // later rows append to them. A return inside the lambda only moves on to the next
                // row, so v_invalid both skips the remaining rows and stops the command
                // afterwards.
                HZDGDatas.ToList().FindAll(item => item.isChecked == true).ForEach(item =>
                {
                    if (v_invalid) return;
                    // Matches on string forms of the key and OperatorCode. When nothing matches,
                    // Find yields a default pair whose Value is null, so the user becomes "".
                    string v_userName = CzryDatas.ToList().Find(czryItem => czryItem.Key.ToString().Equals(item.OperatorCode.ToString())).Value?.ToString();
                    string v_user = v_userName ?? "";
                    if (v_sL.Equals(""))
                    {
                        v_sL = item.SerialNo?.ToString();
                        v_userList = v_user;
                        v_kind = item.DayKind?.ToString();
                    }
                    else
                    {
                        // Serial numbers are joined with commas. With serials 101, 102 and 105,
                        // v_sL becomes "101,102,105".
                        v_sL += "," + item.SerialNo;
                        // Duplicates are found by comparing whole names. A name already in the
                        // list is not appended again.
                        if (!v_userList.Split(';').Contains(v_user))
                        {
                            v_userList = v_userList + ";" + v_user;
                        }

                        // Every later row must convert to the same kind number as the first.
                        if (new ObjectConverter(v_kind).ToInt() != new ObjectConverter(item.DayKind?.ToString()).ToInt())
                        {
                            ShowErrorMsg("请选择相同类型的日结进行汇总操作！", Constant.IconType.Error);
                            v_invalid = true;
                            return;
                        }
                    }

                    // This runs for the first row too. A kind that converts to 0 stops the whole
                    // command before v_cn is counted.
                    if (new ObjectConverter(v_kind).ToInt() == 0)
                    {
                        ShowErrorMsg("日结类型存在传染病，禁止办理汇总操作！", Constant.IconType.Error);
                        v_invalid = true;
                        return;
                    }
                    v_cn++;
                });
                // Stops here so that no count check or request follows a rejected row.
                if (v_invalid) return;
                if (v_cn == 0)
                {
                    ShowErrorMsg("请选择待要汇总的日结操作！", Constant.IconType.Error);
                    return;
                }
                // Limits a summary to between 1 and 50 rows. For example, 51 checked rows are
                // refused and 50 are accepted.
                if (v_cn > 50)
                {
                    ShowErrorMsg("一次只能汇总50份日结记录，请重新选择！", Constant.IconType.Error);
                    return;
                }

                if (!WdWinUtils.AlertConfirm("需要汇总【" + v_cn + "】份日结记录，是否继续？"))
                {
                    // Sends the kind of the first row, the current user id as v_op, the
                    // semicolon-joined names, the comma-joined serials, the count and the hospital
                    // code.
                    var agnResult = await ServiceRequestV2
                    .Post("/task/hz/createDലSrec")
                    .Json()
                    .Add("v_kind", v_kind)
                    .Add("v_op", RenneZa.His.Common.His.his.UserId)
                    .Add("v_user", v_userList)
                    .Add("v_sL", v_sL)
                    .Add("v_cn", v_cn)
                    .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync();
                    if (agnResult.Status)
                    {
                        if (!WdWinUtils.AlertConfirm("汇总操作完成，是否需要打印收款员汇总清单票据?"))
                        {
                            var v_type = new ObjectConverter(v_kind).ToInt();
                            // The printed serial number is taken from the "v_serial_no" value in
                            // the service response.
                            var dic = new Dictionary<string, object>
                            {
                                ["serial_no"] = agnResult.One<string>("v_serial_no", true),
                                ["operator_name"] = RenneZa.His.Common.His.his.UserName, //操作员名称
                                ["month"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                ["day_kind"] = v_type,
                                ["v_userlist"] = v_userList,
                                ["v_sl"] = v_sL,
                                ["v_cn"] = v_cn,
                                ["pa_100088"] = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100088)
                            };
                            var type = "";
                            // Uses the same 2 / 3 / other split as the detail reports, but with
                            // the summary templates.
                            if (v_type == 2)
                            {
                                type = "day_knot_total_RY";
                            }
                            else if (v_type == 3)
                            {
                                type = "day_knot_total_TJ";
                            }
                            else
                            {
                                type = "day_knot_total_MZ";
                            }
                           await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, type, ""), dic, isShowPreview: true);//预览打印
                        }

                        // Moves the end of the range to this time tomorrow, keeping the time of
                        // day, before re-running the query.
                        EndDateValue = DateTime.Now.AddDays(1);
                        CommandQuery.Execute(null);
                    }
                    else
                    {
                        ShowErrorMsg("汇总操作执行失败！", Constant.IconType.Error);
                    }
                }
            }
            else
            {
                ShowErrorMsg("【已审核待汇总列表】记录为空，无法办理汇总操作！", Constant.IconType.Error);
            }
        }, 500);

        /// <summary>
        /// 撤销汇总命令
        /// </summary>
        public ICommand CommandCheXiaoHuiZong => new ActionCommand(async obj =>
        {
            // Nothing happens without a selected summary sheet.
            if (DGSelItem == null)
            {
                return;
            }
            var tempData = DGSelItem;
            if (WdWinUtils.AlertConfirm("是否撤销汇总单【" + tempData.Id + "】？"))
            {
                return;
            }
            // Identifies the summary by its Id and sends the serial list stored on it.
            var cancelResult = await ServiceRequestV2
            .Post("/task/hz/cancelSrec")
            .Json()
            .Add("summaryId", tempData.Id)
            .Add("v_sL", tempData.HzSerialNo)
            .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
            .RequestAsync();
            // On success, only a message is shown. Neither list is reloaded here.
            if (cancelResult.Status)
            {
                Message = "撤销汇总成功！";
                MessageLevel = Constant.IconType.Success;
            }
            else
            {
                ShowErrorMsg("撤销汇总失败！", Constant.IconType.Error);
            }
        }, 500);

        /// <summary>
        /// 预览命令
        /// </summary>
        public ICommand CommandYuLan => new ActionCommand(async obj =>
        {
            // The tab decides whether the pending-row detail report or the summary report is
            // printed.
            if (TabSelIndex == 0)
            {
                if (HZDGSelItem != null)
                {
                    GyDayKnotRecVM item = HZDGSelItem;
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["shenhe_time"] = "审核时间：" + new ObjectConverter(item.UpopTime?.ToString()).ToDateTime().ToString("yyyy-MM-dd HH:mm:ss") + "至" + new ObjectConverter(item.CreateTime?.ToString()).ToDateTime().ToString("yyyy-MM-dd HH:mm:ss");
                    dic["month1"] = new ObjectConverter(item.CreateTime?.ToString()).ToDateTime();
                    dic["month2"] = new ObjectConverter(item.UpopTime?.ToString()).ToDateTime();
                    dic["hide"] = "1";
                    dic["v_sl"] = new ObjectConverter(item.SerialNo?.ToString()).ToLong();
                    dic["pa_100088"] = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100088);
                    var day_kind = new ObjectConverter(item.DayKind?.ToString()).ToInt();
                    var type = "";
                    if (day_kind == 2)
                    {
                        type = "day_knot_total_detail_zhuyuan";
                    }
                    else if(day_kind == 3)
                    {
                        type = "day_knot_total_detail_tijian";
                    }
                    else
                    {
                        type = "day_knot_total_detail_menzhen";
                    }
                    // Opens with isShowPreview: false, unlike DGMXCellDoubleClick.
                    await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, type, ""), dic, isShowPreview: false);//预览打印
                }
                else
                {
                    ShowErrorMsg(ParamMsg.PLEASE_SELECT_ONE, Constant.IconType.Error);
                }
            }
            else
            {
                if (DGSelItem == null)
                {
                    ShowErrorMsg(ParamMsg.PLEASE_SELECT_ONE, Constant.IconType.Error);
                    return;
                }
                var tempData = DGSelItem;
                // The kind is converted from the summary row itself and picks the template below.
                var v_type = new ObjectConverter(tempData.DayKind).ToInt();
                var dic = new Dictionary<string, object>
                {
                    ["serial_no"] = tempData.Id.ToString(),
                    ["operator_name"] = CzryDatas.ToList().Find(item => item.Key.Equals(tempData.OperatorId)).Value?.ToString(),
                    ["month"] = new ObjectConverter(tempData.OperateDate).ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    ["day_kind"] = v_type,
                    ["v_userlist"] = tempData.HzUser.ToString(),
                    ["v_sl"] = tempData.HzSerialNo.ToString(),
                    ["v_cn"] = tempData.Cn.ToString(),
                    ["pa_100088"] = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100088)
                };
                var type = "";
                if (v_type == 2)
                {
                    type = "day_knot_total_RY";
                }
                else if (v_type == 3)
                {
                    type = "day_knot_total_TJ";
                }
                else
                {
                    type = "day_knot_total_MZ";
                }
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, type, ""), dic, isShowPreview: false);//预览打印
            }
        }, 500);

        /// <summary>
        /// 全选命令
        /// </summary>
        public ICommand CommandSelAll => new ActionCommand(obj =>
        {
            // Checks every pending row so that CommandHuiZong includes all of them.
            ChangeRowSlected(true);
        }, 500);

        /// <summary>
        /// 全不选命令
        /// </summary>
        public ICommand CommandCancelAll => new ActionCommand(obj =>
        {
            // Unchecks every pending row, which leaves CommandHuiZong with nothing to summarize.
            ChangeRowSlected(false);
        }, 500);
        #endregion
    }
}
