/*
 * Lists stock-count records for a date range, an upload-status filter and a key, and pushes a
 * selected record to the GzOrgYbPlug interface in two stages, an inventory count and then an
 * inventory change, or withdraws those stages in reverse order. Each command shows the loading
 * indicator, runs its work, reports any exception through ShowErrorMsg and hides the indicator in
 * finally. Every command ends in LoadData, which queries RaldaVioYbApi with the current filter
 * properties and replaces RecList and the paging state. Upload and cancel write server results
 * back into the dynamic SelectedRec between stages, so the second stage in a click sees what the
 * first one returned.
 */
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// Rows are dynamic objects, so names such as UploadStatus, InvChgUploadStatus or MedListCode
    /// are resolved only at runtime, and a misspelt name fails only when a command touches it.
    /// </summary>
    public class StockCheckViewModel : ListViewModel<object>
    {
        private GzOrgMgrPanelVM mgrPanelVm;

        public GzOrgMgrPanelVM MgrPanelVm { get => mgrPanelVm; set => mgrPanelVm = value; }

        public StockCheckViewModel()
        {
            // The default range runs from midnight one month back to one second before tomorrow.
            // For example, at 10:00 on day 15, Begin is 00:00 on day 15 of the previous month and
            // End is 23:59:59 on day 15.
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            // Keys are the values that LoadData sends as the UploadStatus filter, and values are
            // the display labels.
            UploadStatusMap = new Dictionary<object, object>()
            {
                { "", "全部" },
                { "0", "待上传" },
                { "1", "已上传" }
            };
            // Selects the first map entry as the initial filter.
            UploadStatus = "";
            // LoadData sends this as the page size for every query.
            this.PageSize = 50;
        }

        public DateTime? Begin { get => (DateTime?)GetValue(); set => SetValue(value); }
        public DateTime? End { get => (DateTime?)GetValue(); set => SetValue(value); }
        public string Key { get => GetString(); set => SetValue(value); }
        public Dictionary<object, object> UploadStatusMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string UploadStatus { get => GetString(); set => SetValue(value); }
        public List<object> RecList { get => (List<object>)GetValue(); set => SetValue(value); }
        public dynamic SelectedRec { get => GetValue(); set => SetValue(value, nameof(SelectedRec)); }

        /// <summary>
        /// Each read of the property builds a new ActionCommand around the same handler.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(OnSearch);

        private async void OnSearch(object param)
        {
            try
            {
                Loading?.Show("请稍后...");
                // A new search always restarts at the first page.
                await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public ICommand UploadCommand => new ActionCommand(OnUpload);

        private async void OnUpload(object param)
        {
            try
            {
                dynamic rec = SelectedRec;
                // Refuses to act when nothing is selected, when both stages are already at status
                // 1, or when MedListCode is empty. The empty-code check blocks both stages.
                if (rec == null) throw new Exception("请选择一条数据");
                if (rec.UploadStatus == 1 && rec.InvChgUploadStatus == 1) throw new Exception("当前数据已上传");
                if (string.IsNullOrEmpty(rec.MedListCode)) throw new Exception("医保目录编码不能为空");
                Loading?.Show("请稍后...");
                // Waits 500 ms after showing the indicator, before the synchronous plug calls that
                // follow.
                await Task.Delay(500);
                // Stage one, the inventory count. It is skipped when the count is already at
                // status 1, so a repeat click goes straight to stage two.
                if (rec.UploadStatus != 1)
                {
                    // The time is taken before the plug call and used both as invTime in the
                    // payload and as the stored UploadTime, so both carry the same value.
                    DateTime uploadTime = DateTime.Now;
                    Dictionary<string, object> map = new Dictionary<string, object>()
                    {
                        ["medListCode"] = rec.MedListCode,
                        ["hisItemId"] = rec.HisItemId,
                        ["hisItemName"] = rec.HisItemName,
                        ["rxFlag"] = rec.RxFlag,
                        ["invTime"] = uploadTime.ToString(DateTimeUtil.DateFormatShort),
                        ["invCnt"] = rec.InvCnt,
                        ["lotId"] = rec.LotId0,
                        ["invCode"] = rec.InvCode,
                        ["manuDate"] = rec.ManuDate,
                        ["vailDt"] = rec.VailDt0,
                        ["memo"] = rec.Memo0,
                        ["traceList"] = new List<Dictionary<string, object>>()
                    };
                    GzOrgYbPlug yb = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                    // The returned id is saved with the status row and on the record.
                    string uploadId = yb.UploadPanDianInfo(map);
                    int ret = await RaldaVioYbApi.UpdatePanCunStatus(new YbYkPanCunUpload
                    {
                        HospitalCode = His.his.HospitalCode,
                        StoreInId = rec.StoreInId,
                        DrugStockId = rec.DrugStockId,
                        DrugCode = rec.DrugCode,
                        YbCode = rec.YbCode,
                        Status = 1,
                        UserId = His.his.UserId,
                        UserName = His.his.UserName,
                        UploadTime = uploadTime,
                        UploadId = uploadId,
                    });
                    // Stores the server's return value, not a literal 1, so the check at stage two
                    // depends on what the update reported. Example: a record at 0/0 with ret 1
                    // gets both stages in one click. With ret 0, stage two is skipped and the user
                    // must upload again.
                    rec.UploadStatus = ret;
                    rec.UploadTime = uploadTime;
                    rec.UploadUserId = His.his.UserId;
                    rec.UploadUserName = His.his.UserName;
                    rec.UploadId = uploadId;
                }
                // Stage two, the inventory change. It runs only when the count is at status 1 and
                // the change is not.
                if (rec.UploadStatus == 1 && rec.InvChgUploadStatus != 1)
                {
                    Dictionary<string, object> map = new Dictionary<string, object>()
                    {
                        ["medListCode"] = rec.MedListCode,
                        ["invChgType"] = rec.InvChgType,
                        ["hisItemId"] = rec.HisItemId,
                        ["hisItemName"] = rec.HisItemName,
                        ["invCode"] = rec.InvCode,
                        ["invPrice"] = rec.Price0,
                        ["drugAmt"] = rec.DrugAmt0,
                        ["rxFlag"] = rec.RxFlag,
                        ["invChgTime"] = rec.InvChgTime,
                        ["oper"] = rec.Oper0,
                        ["memo"] = rec.Memo0,
                        ["splitFlag"] = rec.SplitFlag,
                        ["traceList"] = new List<Dictionary<string, object>>()
                    };
                    GzOrgYbPlug yb = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                    string uploadId = yb.UploadKuCunChangeInfo(map);
                    // Unlike stage one, the time is taken after the plug call. It is recorded only
                    // in the status row, because the payload sends the record's own InvChgTime.
                    DateTime uploadTime = DateTime.Now;
                    // Only the change-status fields are sent here. DrugCode and YbCode go only
                    // with the count status.
                    int ret = await RaldaVioYbApi.UpdatePanCunChangeStatus(new YbYkPanCunUpload
                    {
                        HospitalCode = His.his.HospitalCode,
                        StoreInId = rec.StoreInId,
                        DrugStockId = rec.DrugStockId,
                        InvChgUploadStatus = 1,
                        InvChgUploadUserId = His.his.UserId,
                        InvChgUploadUserName = His.his.UserName,
                        InvChgUploadTime = uploadTime,
                        InvChgUploadId = uploadId,
                    });
                    rec.InvChgUploadStatus = ret;
                    rec.InvChgUploadTime = uploadTime;
                    rec.InvChgUploadUserId = His.his.UserId;
                    rec.InvChgUploadUserName = His.his.UserName;
                    rec.InvChgUploadId = uploadId;
                }
                // Reloading replaces RecList with fresh server rows, so the in-place edits to rec
                // above last only until this call finishes.
                await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"上传失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public ICommand CommandPage => new ActionCommand(OnPage);

        private async void OnPage(object param)
        {
            try
            {
                Loading?.Show("请稍后...");
                // A page index arrives as an int parameter. Anything else reloads the first page.
                if (param is int index)
                {
                    await LoadData(index);
                }
                else await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Has no exception handling of its own. Every caller wraps it in try/catch and hides the
        /// indicator itself.
        /// </summary>
        private async System.Threading.Tasks.Task LoadData(int index)
        {
            // Filter values go as they stand: Key may be null and UploadStatus may be the empty
            // "all" key from the map.
            Paged<object> page = await RaldaVioYbApi.ListYbUploadPanDianInfo(new Dictionary<string, object>()
            {
                { "HospitalCode", His.his.HospitalCode },
                { "Begin", Begin },
                { "End", End },
                { "UploadStatus", UploadStatus },
                { "Key", Key },
            }, PageSize, index);
            // Paging state changes only after the query returns, so a failed query leaves the
            // previous page and rows in place.
            PageIndex = index;
            PageTotal = page.Total;
            RecList = page.DataList;
        }

        public ICommand CancelCommand => new ActionCommand(OnCancel);

        private async void OnCancel(object param)
        {
            try
            {
                dynamic rec = SelectedRec;
                if (rec == null) throw new Exception("请选择一条数据");
                // Cancel needs at least one stage at status 1.
                if (rec.UploadStatus != 1 && rec.InvChgUploadStatus != 1) throw new Exception("非法操作");
                // Returning here still runs the finally block, so Hide is called even though Show
                // was not.
                if (WdWinUtils.AskYesNo("确认取消记录吗？") != System.Windows.MessageBoxResult.Yes) return;
                Loading?.Show("请稍后...");
                await Task.Delay(500);
                // One map is shared by both cancel steps. Only xgxx2 is overwritten between them,
                // so both carry the same invCode.
                Dictionary<string, object> map = new Dictionary<string, object> { ["invCode"] = rec.InvCode };
                // The change is withdrawn first, because the count cancel below runs only after
                // the change status is 0.
                if (rec.InvChgUploadStatus == 1)
                {
                    map["xgxx2"] = "0";
                    GzOrgYbPlug yb = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                    string uploadId = yb.UploadShangPinCancel(map);
                    DateTime uploadTime = DateTime.Now;
                    int ret = await RaldaVioYbApi.UpdatePanCunChangeStatus(new YbYkPanCunUpload
                    {
                        HospitalCode = His.his.HospitalCode,
                        StoreInId = rec.StoreInId,
                        DrugStockId = rec.DrugStockId,
                        InvChgUploadStatus = 0,
                        InvChgUploadUserId = His.his.UserId,
                        InvChgUploadUserName = His.his.UserName,
                        InvChgUploadTime = uploadTime,
                        InvChgUploadId = uploadId,
                    });
                    // The returned value decides the next step. Example: with both statuses at 1
                    // and a server return of 0, the count is cancelled in the same click. Any
                    // other return stops the cancel after the change step.
                    rec.InvChgUploadStatus = ret;
                    rec.InvChgUploadTime = uploadTime;
                    rec.InvChgUploadUserId = His.his.UserId;
                    rec.InvChgUploadUserName = His.his.UserName;
                    rec.InvChgUploadId = uploadId;
                }
                // Also covers a record where only the count was uploaded and the change stayed at
                // 0.
                if (rec.InvChgUploadStatus == 0 && rec.UploadStatus == 1)
                {
                    map["xgxx2"] = "1";
                    GzOrgYbPlug yb = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                    string uploadId = yb.UploadShangPinCancel(map);
                    DateTime uploadTime = DateTime.Now;
                    int ret = await RaldaVioYbApi.UpdatePanCunStatus(new YbYkPanCunUpload
                    {
                        HospitalCode = His.his.HospitalCode,
                        StoreInId = rec.StoreInId,
                        DrugStockId = rec.DrugStockId,
                        DrugCode = rec.DrugCode,
                        YbCode = rec.YbCode,
                        Status = 0,
                        UserId = His.his.UserId,
                        UserName = His.his.UserName,
                        UploadTime = uploadTime,
                        UploadId = uploadId,
                    });
                    rec.UploadStatus = ret;
                    rec.UploadTime = uploadTime;
                    rec.UploadUserId = His.his.UserId;
                    rec.UploadUserName = His.his.UserName;
                    rec.UploadId = uploadId;
                }
                // Reloads from the first page regardless of which page the record was on.
                await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询失败：{ex.Message}");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }

}
