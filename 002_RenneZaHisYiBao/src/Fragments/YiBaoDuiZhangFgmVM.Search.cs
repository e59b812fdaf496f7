using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// Loads the insurance types and the insured-category dictionary. As async void it cannot
        /// be awaited, so every failure is shown to the user here instead of being thrown to the
        /// caller.
        /// </summary>
        public async void Init()
        {
            var dispatchContext = new DispatchContext();
            dispatchContext.Owner = this;
            try
            {
                var useMap = await YbDictSubApi.GetUseMap(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
                if (useMap == null || useMap.Count == 0)
                {
                    WdWinUtils.Alert(StringTable.StringLookup.Lookup(433976), StringTable.StringLookup.Lookup(121846));
                    return;
                }
                var ybTypeMap = new Dictionary<object, object>();
                foreach (var item in useMap)
                {
                    ybTypeMap[item.Key] = item.Value;
                }
                YBTypeMap = ybTypeMap;
                // The default insurance type is the first entry in enumeration order; the check
                // above guarantees the map has one.
                YBType = ybTypeMap.First().Key.ToString();
                MzOrZyDict = new Dictionary<object, object>()
                {
                    { "1", StringTable.StringLookup.Lookup(129544) },
                    { StringTable.StringLookup.Lookup(125596), StringTable.StringLookup.Lookup(129564) }
                };
                IsFilter = true;
                // int.Parse throws when the map key is not numeric; the catch below reports it.
                var insureTypeDict = YBService.NewStatic(int.Parse(YBType)).GetDictByCode(StringTable.StringLookup.Lookup(283214));
                var insureTypeMap = new Dictionary<object, object>();
                foreach (var item in insureTypeDict)
                {
                    insureTypeMap[item.Key] = item.Value;
                }
                InsureTypeMapDgv = insureTypeMap;
                // The panel opens only when the parameter is exactly "1"; an empty or missing
                // value skips it.
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166, "", false), "1"))
                {
                    dispatchContext.ids = new List<int>() { int.Parse(YBType) };
                    // Invoke runs ShowYbPanel on the UI thread and waits until it returns.
                    Application.Current.Dispatcher.Invoke(new Action(dispatchContext.ShowYbPanel));
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg(StringTable.StringLookup.Lookup(394594) + ex.Message);
            }
            finally
            {
                // Runs on every exit, including the early return for an empty map.
                WaitMessage = null;
            }
        }
        /// <summary>
        /// Validates the three selections, loads settlement records for the current tab, and sums
        /// the amounts used later by reconciliation.
        /// </summary>
        public async void Search()
        {
            try
            {
                // Results from any earlier reconciliation are cleared first, so they never sit
                // beside a new query's totals.
                JingBanJiGou = "";
                DuiZhangJieGuo = "";
                JieGuoShuoMing = "";
                YBResultList = null;
                YBResultAllList = null;
                Loading?.Show("正在获取结算清单...");
                // YBType must parse to a positive integer; "0", empty or non-numeric stops the
                // search.
                if (!int.TryParse(YBType, out int ybType) || ybType <= 0)
                {
                    ShowErrorMsg("请选择医保类型");
                    return;
                }
                if (string.IsNullOrWhiteSpace(InsureType))
                {
                    ShowErrorMsg("请选择参保类型");
                    return;
                }
                if (string.IsNullOrWhiteSpace(QingSuanType))
                {
                    ShowErrorMsg("请选择清算类型");
                    return;
                }
                Loading?.Show($"正在查询...");
                var ybClassifyType = YBClassifyType;
                // Tabs 2 and 3 force the classify type to "2" and "3"; tabs 0 and 1 send the
                // user's YBClassifyType.
                if (MainTabIndex == 2)
                {
                    ybClassifyType = "2";
                }
                else if (MainTabIndex == 3)
                {
                    ybClassifyType = "3";
                }
                var objList = await PatientCostApi.ListYbSettlementRec(YBType, InsureType, QingSuanType, Begin, End, ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, MainTabIndex.ToString(), ybClassifyType, IsHaveRefund ? "1" : "0");
                ShowErrorMsg($"共查询出{objList.Count}条记录", RenneZa.Common.Constant.IconType.Info);
                // The rows are ExpandoObjects: the cast converts each field's number to decimal; a
                // missing, null or text field throws and is reported as "查询失败".
                Zje = objList.Select(m => (decimal)m.Zje).Sum();
                JjzfZje = objList.Select(m => (decimal)m.JjzfZje).Sum();
                ZhzfZje = objList.Select(m => (decimal)m.ZhzfZje).Sum();
                Count = objList.Count();
                // Only the list of the current tab is replaced; any index other than 0–2 fills
                // GsMxJieSuanList.
                if (MainTabIndex == 0)
                {
                    JieSuanList = objList;
                }
                else if (MainTabIndex == 1)
                {
                    MxJieSuanList = objList;
                }
                else if (MainTabIndex == 2)
                {
                    MxJieSuanYDList = objList;
                }
                else
                {
                    GsMxJieSuanList = objList;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询失败:" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        public async void DuiZhangYBActive()
        {
            // The totals sent are summed from JieSuanList, the settlement list of the first tab.
            if (JieSuanList == null || JieSuanList.Count == 0)
            {
                ShowErrorMsg("请先查询数据");
                return;
            }
            var fy = new RenneZa.His.YiBao.Model.YBDuiZhangParam();
            fy.InsureType = InsureType;
            fy.QingSuanType = QingSuanType;
            fy.StartDate = Begin;
            fy.EndDate = End;
            fy.TotalAmount = JieSuanList.Select(m => (decimal)((dynamic)m).Zje).Sum();
            fy.FundPaymentAmount = JieSuanList.Select(m => (decimal)((dynamic)m).JjzfZje).Sum();
            fy.AccountPaymentAmount = JieSuanList.Select(m => (decimal)((dynamic)m).ZhzfZje).Sum();
            fy.TotalNumber = JieSuanList.Count;
            fy.AreaClassify = YBClassifyType;
            fy.IsHaveRefund = IsHaveRefund;
            try
            {
                Loading?.Show("正在对账中...");
                // The short delay lets the dispatcher draw the loading message before the
                // synchronous YBDuiZhangQuery call below holds the UI thread.
                await Task.Delay(100);
                var result = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.YBDuiZhangQuery(fy);
                JingBanJiGou = result.YBHospitalCode;
                DuiZhangJieGuo = result.Reuslt;
                JieGuoShuoMing = result.ReusltDirections;
                ShowInfoMsg(result.IsSucc ? "对账结果查询成功" : "查询失败");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        public async void OutExcel()
        {
            try
            {
                Loading?.Show("正在生成...");
                // The delay lets the "正在生成" overlay render before the export runs on the UI
                // thread.
                await Task.Delay(500);
                if (MainTabIndex == 0)
                {
                    if (JieSuanList == null || JieSuanList.Count == 0)
                    {
                        Messager?.Error("请先查询数据");
                        return;
                    }
                    // With no Fragment attached, nothing is exported and the overlay is simply
                    // hidden.
                    if (Fragment != null)
                        ExcelExport.ExportExcel(Fragment, Fragment?.dgvGeneralLedger, "医保对账-清算结算列表");
                }
                else if (MainTabIndex == 1)
                {
                    if (MxJieSuanList == null || MxJieSuanList.Count == 0)
                    {
                        Messager?.Error("请先查询数据");
                        return;
                    }
                    if (Fragment != null)
                        ExcelExport.ExportExcel(Fragment, Fragment?.dgvThisLocality, "医保对账-本地清算列表");
                }
                else if (MainTabIndex == 2)
                {
                    if (MxJieSuanYDList == null || MxJieSuanYDList.Count == 0)
                    {
                        Messager?.Error("请先查询数据");
                        return;
                    }
                    if (Fragment != null)
                        ExcelExport.ExportExcel(Fragment, Fragment?.dgvOffsite, "医保对账-异地跨省清算列表");
                }
                else if (MainTabIndex == 3)
                {
                    if (GsMxJieSuanList == null || GsMxJieSuanList.Count == 0)
                    {
                        Messager?.Error("请先查询数据");
                        return;
                    }
                    if (Fragment != null)
                        ExcelExport.ExportExcel(Fragment, Fragment?.dgvIndustrialInjury, "医保对账-工伤清算列表");
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        public async void YBResults()
        {
            YBDuiZhangParam fy = new RenneZa.His.YiBao.Model.YBDuiZhangParam();
            fy.StartDate = Begin;
            fy.EndDate = End;
            fy.TotalAmount = Zje;
            fy.FundPaymentAmount = JjzfZje;
            fy.AccountPaymentAmount = ZhzfZje;
            fy.TotalNumber = Count;
            // The detail query sends an empty QingSuanType, while YBResultYDs sends "1".
            fy.QingSuanType = "";
            fy.AreaClassify = YBClassifyType;
            fy.IsHaveRefund = IsHaveRefund;
            try
            {
                Loading?.Show("正在获取数据中...");
                // The delay lets the first loading message render before the synchronous detail
                // query occupies the UI thread.
                await Task.Delay(100);
                Loading?.Show("正在统计中...");
                // Tab 1 checks MxJieSuanList; every other tab checks GsMxJieSuanList.
                YBResultAllList = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.YBDuiZhangDetailQuery(fy, MainTabIndex == 1 ? MxJieSuanList : GsMxJieSuanList);
                // Re-applies the current IsFilter setting to the freshly loaded full list.
                IsFilterChange(IsFilter);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        public async void YBResultYDs()
        {
            YBDuiZhangParam fy = new RenneZa.His.YiBao.Model.YBDuiZhangParam();
            fy.StartDate = Begin;
            fy.EndDate = End;
            fy.TotalAmount = Zje;
            fy.FundPaymentAmount = JjzfZje;
            fy.AccountPaymentAmount = ZhzfZje;
            fy.TotalNumber = Count;
            fy.QingSuanType = "1";
            try
            {
                Loading?.Show("正在获取数据中...");
                await Task.Delay(100);
                Loading?.Show("正在统计中...");
                YBResultYDAllList = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.YBDuiZhangDetailQuery(fy, MxJieSuanYDList);
                IsFilterChangeYD(IsFilterYD);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
