/*
 * Handles the F5 action on the selected record of the list. After the user confirms, it sends up
 * to two cancellation requests through the RaldaVioYbPlug plug, one per upload track: the
 * inventory-change track and the main upload track. For each request it saves the returned id, the
 * time and the current user through RaldaVioYbApi. It then copies the status the API returns back
 * onto the record and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.YiBao.Service;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System.Security.Principal;
using System.Windows.Forms;
using System.Web.UI;
using Control = System.Windows.Controls.Control;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models;
using Renneza.Service.Client;
using System.Runtime.Remoting.Proxies;
using RenneZa.Api.V2.His.Models.发药单;
using System.Windows.Controls;
using SystemConstant = RenneZa.His.Models.Db.SystemConstant;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class LoadDataViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// Being async void, callers cannot await this or see its exceptions, so every failure is
        /// caught and shown here.
        /// </summary>
        protected async override void F5()
        {
            try
            {
                var result = SelectedRec;
                if (result == null)
                {
                    throw new Exception("请选择一条数据");
                }
                // Goes on only when at least one track is marked uploaded (1); otherwise the throw
                // reports the error through the catch below.
                if (result.Status != 1 && result.InvChgUploadStatus != 1)
                {
                    throw new Exception("药品型号不能为空");
                }
                // On "No" nothing is sent, and the finally block still runs Hide.
                if (WdWinUtils.AskYesNo("确认发出上传请求吗？") == MessageBoxResult.Yes)
                {
                    Loading?.Show("正在发送上传请求");
                    await Task.Delay(500);
                    string message;
                    DateTime timestamp;
                    // One dictionary serves both requests; the second branch overwrites the 药品规格
                    // entry and keeps the 药品单位 entry from here.
                    var pendingParams = new Dictionary<string, object>();
                    pendingParams["药品单位"] = result.单位;
                    // This branch must run before the next check because it rewrites
                    // InvChgUploadStatus. For example, with Status=1 and InvChgUploadStatus=1, an
                    // API reply of 0 makes the second branch run in the same call, while any other
                    // reply skips it.
                    if (result.InvChgUploadStatus == 1)
                    {
                        pendingParams["药品规格"] = StringTable.StringLookup.Lookup(125596);
                        var plug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        message = plug.UploadShangPinCancel(pendingParams);
                        timestamp = DateTime.Now;
                        // The request asks for status 0, but the record takes whatever integer the
                        // API returns.
                        int changeStatus = await Api.V2.His.Api.RaldaVioYbApi.UpdatePanCunChangeStatus(new Models.Db.YbYkPanCunUpload
                        {
                            HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                            StoreInId = result.药房id,
                            DrugStockId = result.dz,
                            InvChgUploadStatus = 0,
                            InvChgUploadUserId = RenneZa.His.Common.His.his.UserId,
                            InvChgUploadUserName = RenneZa.His.Common.His.his.UserName,
                            InvChgUploadTime = timestamp,
                            InvChgUploadId = message
                        });
                        result.InvChgUploadStatus = changeStatus;
                        result.InvChgUploadTime = timestamp;
                        result.InvChgUploadUserId = RenneZa.His.Common.His.his.UserId;
                        result.InvChgUploadUserName = RenneZa.His.Common.His.his.UserName;
                        result.InvChgUploadId = message;
                        message = null;
                    }
                    // Also reached directly when the inventory-change track was already 0 and only
                    // the main track is 1.
                    if (result.InvChgUploadStatus == 0 && result.Status == 1)
                    {
                        pendingParams["药品规格"] = StringTable.StringLookup.Lookup(804);
                        var plug = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        message = plug.UploadShangPinCancel(pendingParams);
                        timestamp = DateTime.Now;
                        int status = await Api.V2.His.Api.RaldaVioYbApi.UpdatePanCunStatus(new Models.Db.YbYkPanCunUpload
                        {
                            HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                            StoreInId = result.药房id,
                            DrugStockId = result.dz,
                            DrugCode = result.价表,
                            YbCode = result.yb_druglsh,
                            Status = 0,
                            UserId = RenneZa.His.Common.His.his.UserId,
                            UserName = RenneZa.His.Common.His.his.UserName,
                            UploadTime = timestamp,
                            UploadId = message
                        });
                        // As above, the main status becomes the API's returned value, which
                        // decides what the reload shows.
                        result.Status = status;
                        result.UploadTime = timestamp;
                        result.UserId = RenneZa.His.Common.His.his.UserId;
                        result.UserName = RenneZa.His.Common.His.his.UserName;
                        result.UploadId = message;
                        message = null;
                    }
                    // Runs only after both branches succeed. If the second branch throws, the
                    // first branch's server update has already been saved and the list is not
                    // reloaded.
                    await LoadData();
                }
            }
            catch (Exception ex)
            {
                // Validation, plug and API failures all end here, prefixed with the same text.
                ShowErrorMsg("修改出错：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
