/*
 * Builds the actions for a reconciliation modal: exporting the grid of the active tab, sending a
 * reconciliation request, fetching insurer-side detail lists for comparison, and syncing
 * remote-settlement data. Each action takes its inputs from view-model state (date range, totals,
 * region index `YBType`, `MxJieSuanList`) and writes results back to properties. `YBService.New`
 * creates the service for each call. Every action shows the `Loading` indicator and hides it in
 * `finally`, so early returns and exceptions also clear it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments {
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel {
        /// <summary> 导出 </summary>
        public async void Export() {
            try {
                Loading?.Show("正在导出,请稍等...");
                // The short await gives the loading message a chance to render before the export,
                // which runs synchronously on the same thread.
                await Task.Delay(500);

                // Each tab index exports only its own grid, and only when that grid's list has
                // rows. An index outside 0 to 2 exports nothing but still shows and hides the
                // indicator.
                if (MainTabIndex == 0) {
                    if (JieSuanList == null || JieSuanList.Count == 0) {
                        Messager?.Error("无可导出数据");
                        return;
                    }

                    Fragment?.ExportExcel(Fragment?.dgvZongZhang, "医保对账", false);
                } else if (MainTabIndex == 1) {
                    if (MxJieSuanList == null || MxJieSuanList.Count == 0) {
                        Messager?.Error("无可导出数据");
                        return;
                    }

                    Fragment?.ExportExcel(Fragment?.dgvMingXi, "科室结算信息", false);
                } else if (MainTabIndex == 2) {
                    if (MxJieSuanYDList == null || MxJieSuanYDList.Count == 0) {
                        Messager?.Error("无可导出数据");
                        return;
                    }

                    Fragment?.ExportExcel(Fragment?.dgvYDMingXi, "科室医带结算信息", false);
                }
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary> 查询 </summary>
        public async void Query() {
            // These guards come before the `try`, so they return without touching `Loading`.
            if (JieSuanList == null || JieSuanList.Count==0) {
                ShowErrorMsg("对账信息为空", IconType.Warning);
                return;
            }

            // A `QingSuanType` of "0" is rejected here, so this request never carries it.
            // `QueryYBZongZhangYD`, by contrast, sends "0" explicitly.
            if (string.Equals(QingSuanType, "0")) {
                ShowErrorMsg("清算类型为月度清算的数据,不能发起对账清算", IconType.Warning);
                return;
            }

            // The totals and count are the values already on the view model, sent so the service
            // can compare them with the insurer's figures.
            var yBDuiZhangParam = new YBDuiZhangParam();
            yBDuiZhangParam.InsureType = InsureType;
            yBDuiZhangParam.QingSuanType = QingSuanType;
            yBDuiZhangParam.StartDate = Begin;
            yBDuiZhangParam.EndDate = End;
            yBDuiZhangParam.TotalAmount = TotalAmount;
            yBDuiZhangParam.FundPaymentAmount = FundPaymentAmount;
            yBDuiZhangParam.AccountPaymentAmount = AccountPaymentAmount;
            yBDuiZhangParam.TotalNumber = Count;
            yBDuiZhangParam.AreaClassify = YBClassifyType;
            try {
                Loading?.Show("请求医保对账,请稍等...");
                await Task.Delay(100);
                // `int.Parse` throws on a non-numeric `YBType`. The catch below reports that as an
                // alert, and the result properties keep their previous values.
                var result = YBService.New(int.Parse(YBType),YBPanelVM?.NewContext()).Interface.YBDuiZhangQuery(yBDuiZhangParam);
                JingBanJiGou = result.YBHospitalCode;
                DuiZhangJieGuo = result.Reuslt;
                JieGuoShuoMing = result.ReusltDirections;
                // The message depends only on `IsSucc`. The result text is shown through
                // `DuiZhangJieGuo` and `JieGuoShuoMing`.
                ShowInfoMsg(result.IsSucc ? "操作成功" : "操作失败");
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary> 查询医保总账 </summary>
        public async void QueryYBZongZhang() {
            var yBDuiZhangParam = new YBDuiZhangParam();
            yBDuiZhangParam.StartDate = Begin;
            yBDuiZhangParam.EndDate = End;
            yBDuiZhangParam.TotalAmount = TotalAmount;
            yBDuiZhangParam.FundPaymentAmount = FundPaymentAmount;
            yBDuiZhangParam.AccountPaymentAmount = AccountPaymentAmount;
            yBDuiZhangParam.TotalNumber = Count;
            // The empty `QingSuanType` and `IsYbData = true` tell this request apart from the
            // tab-2 variant, which sends "0".
            yBDuiZhangParam.QingSuanType = "";
            yBDuiZhangParam.AreaClassify = YBClassifyType;
            yBDuiZhangParam.IsYbData = true;
            try {
                Loading?.Show("请求医保对账,请稍等...");
                await Task.Delay(100);
                // The second `Show` call only replaces the message text of the indicator that is
                // already showing.
                Loading?.Show("正在获取医保明细,请稍等...");
                // The local detail list `MxJieSuanList` is passed along, so the service can return
                // its results against the hospital's own records.
                YBResultAllList = YBService.New(int.Parse(YBType),YBPanelVM?.NewContext()).Interface.YBDuiZhangDetailQuery(yBDuiZhangParam, MxJieSuanList);
                // Reapplies the current filter setting, so the displayed subset matches the
                // freshly replaced full list.
                IsFilterChange(IsFilter);
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary> 查询医保总账 医带院 Y_D</summary>
        public async void QueryYBZongZhangYD() {
            var yBDuiZhangParam = new YBDuiZhangParam();
            yBDuiZhangParam.StartDate = Begin;
            yBDuiZhangParam.EndDate = End;
            yBDuiZhangParam.TotalAmount = TotalAmount;
            yBDuiZhangParam.FundPaymentAmount = FundPaymentAmount;
            yBDuiZhangParam.AccountPaymentAmount = AccountPaymentAmount;
            yBDuiZhangParam.TotalNumber = Count;
            yBDuiZhangParam.QingSuanType = "0";
            yBDuiZhangParam.IsYbData = true;
            try {
                Loading?.Show("请求医保对账,请稍等...");
                await Task.Delay(100);
                Loading?.Show("正在获取医保明细,请稍等...");
                // Same flow as `QueryYBZongZhang`, but it uses `MxJieSuanYDList` and stores the
                // results in `YBResultYDAllList` for the tab-2 grid.
                YBResultYDAllList = YBService.New(int.Parse(YBType),YBPanelVM?.NewContext()).Interface.YBDuiZhangDetailQuery(yBDuiZhangParam, MxJieSuanYDList);
                IsFilterChangeYD(IsFilterYD);
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

        /// <summary> 查询医带,同步结算数据</summary>
        public async void YiDiDuiZhangQuery() {
            try {
                // Only a positive integer region index is accepted. For example, "0", "-1" or
                // "abc" stop here with a warning and no request is made.
                if (!int.TryParse(YBType, out int index) || index <= 0) {
                    ShowErrorMsg("参保地区不正确", IconType.Warning);
                    return;
                }
                Loading?.Show("请求获取数据中,请稍等...");
                await Task.Delay(500);

                var dic = new Dictionary<string, object>();
                // `Begin` is passed twice: once as a short-format date string, and once as a
                // `DateTime` together with `End`.
                dic["date"] = Begin.ToString(DateTimeUtil.DateFormatShort);
                dic["中心开始时间"] = Begin;
                dic["中心结束时间"] = End;
                // With this flag false, the service is asked to sync all records, not just the
                // ones missing locally.
                dic["是否只同步没有的数据"] = false;

                // `YiDiList` is replaced only if the call returns normally. On an exception it
                // keeps its old contents.
                YiDiList = YBService.New(int.Parse(YBType),YBPanelVM?.NewContext()).Interface.GetYiDiDuiZhangData(dic);
            } catch (Exception ex) {
                WdWinUtils.Alert(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }
    }
}
