/*
 * Cancels the upload of the selected stock record in up to two steps: first the inventory-change
 * upload, then the main upload. Each step calls the insurance plug's UploadShangPinCancel and
 * sends the returned id with the current user to the server. It then copies the server's returned
 * status onto the selected row. The list is re-queried at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceListViewModel : ListViewModel<object>
    {
        public async void DelRec()
        {
            try
            {
                // SelectedRec is read as dynamic, so Status and the other members are bound at run
                // time; a row type lacking one of them throws, and the catch below reports it.
                dynamic selectItem = SelectedRec;
                if (selectItem == null)
                    throw new Exception("请选择要操作的数据");

                // Only rows where at least one of the two statuses is 1 pass; for example, Status
                // 0 with InvChgUploadStatus 0 is rejected.
                if (selectItem.Status != 1 && selectItem.InvChgUploadStatus != 1)
                    throw new Exception("该数据暂未上传，无法操作");

                // Only an explicit Yes continues; this return happens before Loading is shown, yet
                // finally still calls Hide.
                if (WdWinUtils.AskYesNo("取消上传会更改医院端库存，请谨慎操作？取消上传吗？", "提示") != MessageBoxResult.Yes)
                    return;
                
                
                Loading?.Show("正在进行取消上传");

                await Task.Delay(500);
                var p = new Dictionary<string, object>();
                p["hospitalCode"] = Common.His.his.HospitalCode;
                // Runs when the inventory-change upload is active; the dictionary p, holding
                // hospitalCode, is shared by both branches.
                if (selectItem.InvChgUploadStatus == 1)
                {
                    p["businessType"] = "1";
                    var api = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                    string result = api.UploadShangPinCancel(p);
                    var uploadTime = DateTime.Now;

                    var upd = new YbYkPanCunUpload();
                    upd.HospitalCode = Common.His.his.HospitalCode;
                    upd.StoreInId = selectItem.StoreInId;
                    upd.DrugStockId = selectItem.DrugStockId;
                    upd.InvChgUploadStatus = 0;
                    upd.InvChgUploadUserId = Common.His.his.UserId;
                    upd.InvChgUploadUserName = Common.His.his.UserName;
                    upd.InvChgUploadTime = uploadTime;
                    upd.InvChgUploadId = result;
                    // The server's returned status, not the 0 that was sent, is written back to
                    // the row, so the check below depends on it.
                    int newStatus = await RaldaVioYbApi.UpdatePanCunChangeStatus(upd);

                    selectItem.InvChgUploadStatus = newStatus;
                    selectItem.InvChgUploadTime = uploadTime;
                    selectItem.InvChgUploadUserId = Common.His.his.UserId;
                    selectItem.InvChgUploadUserName = Common.His.his.UserName;
                    selectItem.InvChgUploadId = result;
                }

                // Reads the row as the first branch left it: with Status 1 and InvChgUploadStatus
                // 1, this second cancel runs in the same call only if the first returned 0; with
                // Status 0 it never runs.
                if (selectItem.InvChgUploadStatus == 0 && selectItem.Status == 1)
                {
                    p["businessType"] = "1";
                    var api = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                    string result = api.UploadShangPinCancel(p);
                    var uploadTime = DateTime.Now;

                    var upd = new YbYkPanCunUpload();
                    upd.HospitalCode = Common.His.his.HospitalCode;
                    upd.StoreInId = selectItem.StoreInId;
                    upd.DrugStockId = selectItem.DrugStockId;
                    upd.DrugCode = selectItem.DrugCode;
                    upd.YbCode = selectItem.YbCode;

                    upd.Status = 0;
                    upd.UserId = Common.His.his.UserId;
                    upd.UserName = Common.His.his.UserName;
                    upd.UploadTime = uploadTime;
                    upd.UploadId = result;
                    // Unlike the first branch, this record also carries DrugCode and YbCode and
                    // fills the main-upload fields.
                    int newStatus = await HuaXinYbApi.UpdatePanCunStatus(upd);

                    selectItem.Status = newStatus;
                    selectItem.UploadTime = uploadTime;
                    selectItem.UserId = Common.His.his.UserId;
                    selectItem.UserName = Common.His.his.UserName;
                    selectItem.UploadId = result;
                }

                // Reloads the list from index 0 so the grid shows the server's state.
                await Query(0);
            }
            catch (Exception ex)
            {
                // Any failure ends here, including one after the first branch finished; fields
                // already set on the selected row keep their new values.
                ShowErrorMsg("取消上传错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
