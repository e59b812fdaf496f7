/*
 * A view model that lists inventory count records for a date range and upload status, and uploads
 * a selected record in two stages. SearchCommand and CommandPage both fill RecList through
 * LoadData, which sends the filter properties and the paging values to FenlaZoApi. UploadCommand
 * reads the dynamic SelectedRec and, if its Status is not 1, uploads it through FenlaZoPlug and
 * records the result with UpdatePanCunStatus. If the record then has Status 1 and
 * InvChgUploadStatus other than 1, it records a second status with UpdatePanCunChangeStatus. Each
 * command shows Loading while it runs, reports exceptions through ShowErrorMsg and reloads from
 * page 0 afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public class StockUploadViewModel:ListViewModel<object>
    {
        #region control Property
        private RaldaVioMgrPanelVM mgrPanelVm;

        public RaldaVioMgrPanelVM MgrPanelVm
        {
            get => mgrPanelVm;
            set => mgrPanelVm = value;
        }


        #endregion


        public StockUploadViewModel()
        {
            // The default range is from midnight one month ago to the last second of today; on the
            // 15th of a month that is the 15th of the previous month at 00:00:00 to today at
            // 23:59:59.
            this.Begin = DateTime.Now.Date.AddMonths(-1);
            this.End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            // The keys are the values UploadStatus can take and are sent to the list query; the
            // empty key selects all records, "0" failed uploads and "1" successful ones.
            UploadStatusMap = new Dictionary<object, object>{ {"","全部"}, {"0","上传失败"}, {"1","上传成功"}};
            UploadStatus = "";
            PageSize = 50;
        }

        /// <summary>
        /// Reads the shared static His instance, which supplies the hospital code and the current
        /// user's id and name for queries and status updates.
        /// </summary>
        private static RenneZa.His.Common.His CurrentHis => (RenneZa.His.Common.His)RenneZa.His.Common.His.his;

        public DateTime? Begin { get => (DateTime?)GetValue(); set => SetValue(value); }
        public DateTime? End { get => (DateTime?)GetValue(); set => SetValue(value); }
        public string Key { get => GetString(); set => SetValue(value); }
        public Dictionary<object,object> UploadStatusMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string UploadStatus { get => GetString(); set => SetValue(value); }

        #region Command Property
        public List<object> RecList { get => (List<object>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Holds the row picked in the list as a dynamic object, so the property names
        /// UploadCommand reads and writes on it are only checked at run time.
        /// </summary>
        public dynamic SelectedRec { get => GetValue(); set => SetValue(value, nameof(SelectedRec)); }
        /// <summary>
        /// A new ActionCommand is created on each read of the property; a search always reloads
        /// from page index 0.
        /// </summary>
        public ICommand SearchCommand => new ActionCommand(async (param) =>
        {
            try
            {
                Loading?.Show();
                await LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("刷新出现错误:" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });
        public ICommand UploadCommand => new ActionCommand(async (param) =>
        {
            try
            {
                dynamic rec = SelectedRec;
                if (rec == null)
                    throw new Exception("请选择要上传的盘点记录");

                // A record with both statuses already set to 1 is rejected before anything is
                // sent.
                if (rec.Status == 1 && rec.InvChgUploadStatus == 1)
                    throw new Exception("该盘点记录尚未完成");

                // A record with an empty or null Id is rejected, because Id is the first field of
                // the upload payload.
                if (string.IsNullOrEmpty(rec.Id))
                    throw new Exception("该盘点记录尚未上传成功，请先前往上传成功后才可执行本操作");

                Loading?.Show();

                await Task.Delay(500);

                // Stage one runs only when Status is not 1; a record with Status 1 goes straight
                // to stage two.
                if (rec.Status != 1)
                {
                    //上传
                    DateTime now = DateTime.Now;
                    var uploadParams = new Dictionary<string, object>();
                    uploadParams["id"] = rec.Id;
                    uploadParams["businessId"] = rec.StoreInId;
                    uploadParams["hospitalCode"] = rec.HospitalCode;
                    uploadParams["drugName"] = rec.DrugName;
                    // The upload time is sent as a string in DateTimeUtil.DateFormatShort, while
                    // the same time is stored as a DateTime in the status update below.
                    uploadParams["time"] = now.ToString(DateTimeUtil.DateFormatShort);
                    uploadParams["stockCount"] = rec.StockCount;
                    uploadParams["batchNo"] = rec.BatchNo;
                    uploadParams["batchSerialNo"] = rec.BatchSerialNo;
                    uploadParams["produceDate"] = rec.ProduceDate;
                    uploadParams["expireDate"] = rec.ExpireDate;
                    uploadParams["memo"] = rec.Memo;
                    var input = new Dictionary<string, object>();
                    input["data"] = uploadParams;
                    var app = new FenlaZoPlug();
                    // The id string returned by the upload is kept as UploadId both in the
                    // database update and on the in-memory record.
                    string uploadId = app.Upload(null, new YbGyPriberixUpload() { ServiceId = "500000110020" }, input);
                    //update panchunupload status
                    int updated =await FenlaZoApi.UpdatePanCunStatus(new YbGyPriberixYkPanCunUpload()
                    {
                        HospitalCode = CurrentHis.HospitalCode,
                        StoreInId = rec.StoreInId,
                        DrugStockId=rec.DrugStockId,
                        DrugCode=rec.DrugCode,
                        YbCode=rec.YbCode,
                        Status = 1,
                        UserId = CurrentHis.UserId,
                        UserName = CurrentHis.UserName,
                        UploadTime = now,
                        UploadId = uploadId
                    }) ;
                    // The count returned by UpdatePanCunStatus becomes the record's Status, so
                    // stage two in the same click runs only if this returns 1.
                    rec.Status = updated;
                    rec.UploadTime = now;
                    rec.OpUserId = CurrentHis.UserId;
                    rec.OpUserName = CurrentHis.UserName;
                    rec.UploadId = uploadId;
                }
                // Stage two needs Status 1, either loaded or just set above, and an
                // InvChgUploadStatus other than 1.
                if (rec.Status == 1 && rec.InvChgUploadStatus != 1)
                {
                    // This stage sends nothing through the plug; its id comes from
                    // SnowflakeTool.NextId instead of from a remote call.
                    long uploadId = RenneZa.Common.Util.SnowflakeTool.NextId();
                    var uploadIdStr = uploadId.ToString();
                    var now = DateTime.Now;
                    //update panchunupload status
                    int updatedInv = await FenlaZoApi.UpdatePanCunChangeStatus(new YbGyPriberixYkPanCunUpload()
                    {
                        HospitalCode = CurrentHis.HospitalCode,
                        StoreInId = rec.StoreInId,
                        DrugStockId = rec.DrugStockId,
                        InvChgUploadStatus = 1,
                        InvChgUploadUserId = CurrentHis.UserId,
                        InvChgUploadUserName = CurrentHis.UserName,
                        InvChgUploadTime = now,
                        InvChgUploadId = uploadIdStr
                    });
                    // The returned count becomes InvChgUploadStatus, just as Status is set in
                    // stage one.
                    rec.InvChgUploadStatus = updatedInv;
                    rec.InvChgUploadTime = now;
                    rec.InvChgUploadUserId = CurrentHis.UserId;
                    rec.InvChgUploadUserName = CurrentHis.UserName;
                    rec.InvChgUploadId = uploadIdStr;
                }

                // The list is reloaded from page 0, so any edits made to rec above are replaced by
                // the fetched data.
                await LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("审核出现错误:" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });
        /// <summary>
        /// The view passes the requested page index as the command parameter; any parameter that is
        /// not an int loads page 0.
        /// </summary>
        public ICommand CommandPage => new ActionCommand(async (param) =>
        {
            try
            {
                Loading?.Show();
                if(param is int index)
                {
                    await LoadData(index);
                }
                else
                {
                    await LoadData();
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("刷新出现错误:" + e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        });



        #endregion

        #region Methods

        /// <summary>
        /// Sends the hospital code, the date bounds, UploadStatus and Key as filters, with PageSize
        /// and the page index for paging.
        /// </summary>
        private async Task LoadData(int index = 0)
        {
            var err = await FenlaZoApi.ListYbUploadPanDianInfo(
                new Dictionary<string, object>() {
                   { "hospitalCode", CurrentHis.HospitalCode },
                    {"stockDate>=", Begin},
                    {"stockDate<=",End},
                    {"uploadStatus", UploadStatus},
                    {"key", Key}
                }, PageSize, index);
            // The paging state changes only after the query returns, so a failed query leaves the
            // previous page, total and rows in place.
            PageIndex = index;
            PageTotal = err.Total;
            RecList = err.DataList;
        }

        #endregion
    }
}
