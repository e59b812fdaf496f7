/*
 * A view model that lists stock-change upload records in pages, filtered by date range, key and
 * upload status. From that list it can reverse or upload the selected record. Search, paging and
 * the post-reversal refresh all query through LoadData, which reads the shared filter properties
 * and PageSize and writes the results, PageIndex and PageTotal. Cancel and upload both act on
 * SelectedRec through the HuaXin plug obtained from YBService. An upload then records its status
 * through HuaXinYbApi and patches the selected row in place instead of reloading the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class StockChangeUploadVM : ListViewModel<object>
    {
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }

        /// <summary>
        /// The default range runs from midnight one month before today up to the current moment: at
        /// 10:30 on the 15th, Begin is 00:00 on the 15th of the previous month and End is 10:30
        /// today.
        /// </summary>
        public StockChangeUploadVM()
        {
            var today = DateTime.Now.Date;
            Begin = today.AddMonths(-1);
            End = DateTime.Now;

            // The empty key is the initial selection and is sent as an empty UploadStatus; the "1"
            // and "4" keys are sent to the query as they stand.
            UploadStatusMap = new Dictionary<string, string> {
                {"","全部" },
                {"1","已通过" },
                {"4","未通过" }
            };

            UploadStatus = "";

            PageSize = 1000;
        }

        public DateTime? Begin
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }

        public DateTime? End
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }

        public string Key
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<string, string> UploadStatusMap
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        public string UploadStatus
        {
            get => GetString();
            set => SetValue(value);
        }

        public List<object> RecList
        {
            get => (List<object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Declared dynamic, so every member used on it (Id, Status, DrugCode, and so on) is
        /// resolved at run time; a missing member throws inside the command handlers and surfaces
        /// through their catch blocks.
        /// </summary>
        public dynamic SelectedRec
        {
            get => GetValue();
            set => SetValue((object)value);
        }

        /// <summary>
        /// Always reloads from page 0 with the current filter values.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async param =>
        {
            try
            {
                Loading?.Show("正在冲正...");

                await LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询失败：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// 重新上传
        /// </summary>
        public ICommand UploadCommand => new ActionCommand(Upload);

        /// <summary>
        /// An int parameter selects the zero-based page to load; any other parameter, including
        /// null, falls back to page 0.
        /// </summary>
        public ICommand CommandPage => new ActionCommand(async param =>
        {
            try
            {
                Loading?.Show("正在冲正...");
                if (param is int)
                {
                    var index = (int)param;
                    await LoadData(index);
                }
                else
                {
                    await LoadData();
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询失败：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// 冲正
        /// </summary>
        public ICommand CancelCommand => new ActionCommand(async param =>
        {
            try
            {
                // Throwing rather than returning sends the message through the catch below, so it
                // is shown with the failure prefix.
                if (SelectedRec == null)
                {
                    throw new Exception("请选择盘存记录");
                }

                Loading?.Show("正在冲正...");

                await Task.Delay(500);

                ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).UploadShangPinCancel(new Dictionary<string, object>
                {
                    {"erpId", SelectedRec.Id },
                    {"memo", "冲正" }
                });

                // Refreshes from page 0 so the list reflects the reversal.
                await LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("冲正失败：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// PageIndex, PageTotal and RecList are assigned only after the query returns, so a failed
        /// query leaves the current page and list unchanged.
        /// </summary>
        private async Task LoadData(int index = 0)
        {
            var ret = await HuaXinYbApi.ListYbUploadKuCunChangeInfo(new Dictionary<string, object>
            {
                {"HospitalCode",Common.His.his.HospitalCode },
                {"begin",Begin },
                {"end",End },
                {"key",Key },
                {"UploadStatus",UploadStatus }
            }, PageSize, index);

            PageIndex = index;
            PageTotal = ret.Total;
            RecList = ret.DataList;
        }

        /// <summary>
        /// Because this is async void, every failure must be caught here; the command's caller
        /// cannot observe it.
        /// </summary>
        private async void Upload(object param)
        {
            try
            {
                if (SelectedRec == null)
                {
                    ShowErrorMsg("请选择盘存记录");
                    return;
                }

                // A record with Status 1 can only be sent again when the parameter is "ReUpload".
                if (SelectedRec.Status == 1 && !"ReUpload".Equals(param))
                {
                    ShowErrorMsg("该记录已上传，不能重复上传");
                    return;
                }

                // The row is captured before the await so that the status fields written at the
                // end go to the same object.
                var rec = SelectedRec;
                object erpId;
                // A re-upload sends a freshly generated erpId instead of the record's own Id.
                if ("ReUpload".Equals(param))
                {
                    erpId = SnowflakeTool.NextId().ToString();
                }
                else
                {
                    erpId = SelectedRec.Id;
                }

                Loading?.Show("正在冲正...");

                await Task.Delay(500);

                var kucunchayi = new Dictionary<string, object>
                {
                    {"DrugCode", SelectedRec.DrugCode },
                    {"DrugName", SelectedRec.DrugName },
                    {"YbCode", SelectedRec.YbCode },
                    {"Unit", SelectedRec.Unit },
                    {"erpId", erpId },
                    {"BatchNo", SelectedRec.BatchNo },
                    {"StoreId", SelectedRec.StoreId },
                    {"ChangeCount", SelectedRec.ChangeCount },
                    {"Price", SelectedRec.Price },
                    {"StockCount", SelectedRec.StockCount },
                    {"ChangeType", SelectedRec.ChangeType },
                    {"Reason", SelectedRec.Reason },
                    {"TraceList", new List<object>() },
                    {"ApproveDate", SelectedRec.ApproveDate }
                };

                var plug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;

                // A generated id is pre-assigned so that the tolerated exception below still
                // leaves an upload id to store.
                var uploadId = SnowflakeTool.NextId().ToString();
                try
                {
                    uploadId = plug.UploadKuCunChangeInfo(kucunchayi);
                }
                catch (Exception ex)
                {
                    // Only an error whose message contains the stock-below-count text is
                    // swallowed, and the record is then still marked as uploaded; any other error,
                    // or a null message, is rethrown to the outer catch.
                    if (!(ex.Message?.Contains("库存未达到盘存数量") ?? false))
                    {
                        throw;
                    }
                }

                var now = DateTime.Now;
                var his = (RenneZa.His.Common.His)RenneZa.His.Common.His.his;
                // The same timestamp, user and upload id fill both the general upload fields and
                // the InvChg fields, each status set to 1.
                var erpYbYkPanCunUpload = new YbYkPanCunUpload
                {
                    HospitalCode = his.HospitalCode,
                    StoreInId = "1",
                    DrugStockId = 0,
                    DrugCode = (string)rec.DrugCode,
                    YbCode = (string)rec.YbCode,
                    Status = 1,
                    UserId = his.UserId,
                    UserName = his.UserName,
                    UploadTime = now,
                    UploadId = uploadId,

                    InvChgUploadId = uploadId,
                    InvChgUploadTime = now,
                    InvChgUploadStatus = 1,
                    InvChgUploadUserId = his.UserId,
                    InvChgUploadUserName = his.UserName
                };

                // The id returned here replaces rec.Id, so a later reversal of this row sends it
                // as erpId.
                var id = await HuaXinYbApi.UpdatePanCunStatus(erpYbYkPanCunUpload);
                // The selected row is updated in place and the list is not reloaded, so the grid
                // shows the new status without another query.
                rec.Id = id;
                rec.Changetime = now;
                rec.OpUserId = his.UserId;
                rec.OpUserName = his.UserName;
                rec.UploadId = uploadId;
                rec.Status = 1;
                rec.UploadTime = now;

                ShowInfoMsg("上传成功");
            }
            catch (Exception e)
            {
                ShowErrorMsg("上传失败：" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
