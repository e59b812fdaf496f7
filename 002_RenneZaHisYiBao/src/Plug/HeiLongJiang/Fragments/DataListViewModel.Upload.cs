/*
 * Registers each drug row of the selected order with the medical-insurance plugin in two stages,
 * first a purchase or purchase-return record and then an inventory-change record, and saves each
 * resulting upload id through the HIS API. Each stage is skipped when the row's status for it is
 * already 1. Status, time, user and id are written back onto the dynamic row, so a later call
 * resumes where an earlier one stopped. After the loop the order's overall upload status is
 * refreshed from the server. Any exception ends the whole run and is shown as an error message.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenneZa.His.YiBao.Service;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa;
using RenneZa.Common.Model.View;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DataListViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Being async void, callers cannot await completion, so every exception is caught inside
        /// this method rather than passed to the caller.
        /// </summary>
        public async void Upload()
        {
            try
            {
                // A missing order throws, so it is reported through the catch block with the
                // failure prefix, while an empty row list returns early with its own message.
                if (Order == null) throw new Exception("请选择颗粒药房登记");
                if (RecList == null || !RecList.Any())
                {
                    this.ShowErrorMsg("没有药品", IconType.Error);
                    return;
                }
                MgrPanelVm.Loading?.Show("正在登记...");
                // Awaiting a short delay hands control back to the caller, so the loading
                // indicator can be drawn before the uploads start.
                await Task.Delay(50);
                // The flag is read once for the whole loop: "1" selects the purchase branch, and
                // any other value, including null, selects the return branch.
                string isAdd = Order.IsAdd;

                foreach (dynamic Item in RecList)
                {
                    // Stage one runs only for rows not already registered (ExchangeStatus other
                    // than 1), so successful rows are not sent again on a repeat call.
                    if (Item.ExchangeStatus != 1)
                    {
                        // A new plugin instance is requested for each row that needs stage one.
                        RaldaVioYbPlug ybService = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        string uploadId = "";
                        if ("1".Equals(isAdd))
                        {
                            // Only rows with StackStatus "1" send a purchase record to the plugin;
                            // other rows in a purchase order get a locally generated id and no
                            // remote call.
                            if ("1".Equals(Item.StackStatus))
                            {
                                uploadId = ybService.UploadCaiGouInfo(new Dictionary<String, Object>()
                                {
                                    ["Id"] = Item.Id,
                                    ["GoodsId"] = Item.GoodsId,
                                    ["GoodsName"] = Item.GoodsName,
                                    ["GoodsGmsc"] = Item.GoodsGmsc,
                                    ["GsBz_SeqNo"] = Item.GsBzSeqNo,
                                    ["GoodsSb"] = Item.GoodsSb,
                                    ["GoodsSbmc"] = Item.GoodsSbmc,
                                    ["GoodsCj"] = Item.GoodsCj,
                                    ["GoodsCjmc"] = Item.GoodsCjmc,
                                    ["BasisHl7ZlCode"] = Item.BasisHl7ZlCode,
                                    ["ZlZlName"] = Item.ZlZlName,
                                    ["CSl"] = Item.CSl,
                                    ["CypzNo"] = Item.CypzNo,
                                    ["Jj"] = Item.Jj,
                                    ["Xj"] = Item.Xj,
                                    ["Zb"] = Item.Zb,
                                    ["Ph"] = Item.Ph,
                                    ["Scrq"] = Item.Scrq,
                                    ["Xyrq"] = Item.Xyrq,
                                    ["Jyrq"] = Item.Jyrq,
                                    ["BaseDosageForm"] = Item.BaseDosageForm,
                                });
                            }
                            else
                            {
                                // The Snowflake id stands in as the upload id, so the row is still
                                // marked as registered below.
                                uploadId  = SnowflakeTool.NextId().ToString();
                            }
                        }
                        else
                        {
                            // On the return branch only StackStatus "2" rows are uploaded; the
                            // payload omits the manufacturer and inspection-date fields of the
                            // purchase record and adds Scph.
                            if ("2".Equals(Item.StackStatus))
                            {
                                Dictionary<string, Object> data = new Dictionary<string, object>
                                {
                                    ["Id"] = Item.Id,
                                    ["GoodsId"] = Item.GoodsId,
                                    ["GoodsName"] = Item.GoodsName,
                                    ["GsBz_SeqNo"] = Item.GsBzSeqNo,
                                    ["GoodsSb"] = Item.GoodsSb,
                                    ["GoodsSbmc"] = Item.GoodsSbmc,
                                    ["ZlZlName"] = Item.ZlZlName,
                                    ["CSl"] = Item.CSl,
                                    ["CypzNo"] = Item.CypzNo,
                                    ["Jj"] = Item.Jj,
                                    ["Xj"] = Item.Xj,
                                    ["Zb"] = Item.Zb,
                                    ["Ph"] = Item.Ph,
                                    ["Scrq"] = Item.Scrq,
                                    ["Xyrq"] = Item.Xyrq,
                                    ["BaseDosageForm"] = Item.BaseDosageForm,
                                    ["Scph"] = Item.Scph,
                                };
                                uploadId = ybService.UploadCaiGouTuiHuoInfo(data);
                            }
                            else
                            {
                                uploadId = SnowflakeTool.NextId().ToString();
                            }
                        }

                        string cgDetailUploadId = uploadId;
                        DateTime uploadTime = DateTime.Now;
                        // The server's reply becomes the row's ExchangeStatus, and only a reply of
                        // 1 lets the row go on to the inventory stage.
                        int result = await RenneZa.Api.V2.His.Api.RaldaVioYbApi.UpdateCaiGouDetailStatus(new RenneZa.His.Models.Db.YbYkCaiGouItemUpload
                        {
                            HospitalCode = Common.His.his.HospitalCode,
                            OrderId = Item.OrderId,
                            ItemCode = Item.ItemCode,
                            ProduceBatchNo = Item.ProduceBatchNo,
                            RowNo = Item.RowNo,
                            CgUploadStatus = 1,
                            CgUploadUserId = Common.His.his.UserId,
                            CgUploadUserName = Common.His.his.UserName,
                            CgUploadTime = uploadTime,
                            CgUploadId = cgDetailUploadId
                        });
                        // These write-backs update the bound row in memory, so the list reflects
                        // the new state without a reload.
                        Item.ExchangeStatus = result;
                        Item.ExchangeTime = uploadTime;
                        Item.ExchangeUserId = Common.His.his.UserId;
                        Item.ExchangeUserName = Common.His.his.UserName;
                        Item.UploadId = cgDetailUploadId;
                    }

                    // Rows whose stage one did not end at status 1 skip the inventory stage here
                    // and are tried again the next time Upload runs.
                    if (Item.ExchangeStatus != 1)
                    {
                        continue;
                    }

                    // Stage two is gated by its own status, so a row whose purchase was saved but
                    // whose inventory change failed only repeats this part.
                    if (Item.InvChgExchangeStatus != 1)
                    {
                        Dictionary<string, object> kcData = new Dictionary<string, object>();
                        kcData.Add("Id", Item.Id);
                        kcData.Add("StackStatus", Item.StackStatus);
                        kcData.Add("GoodsId", Item.GoodsId);
                        kcData.Add("GoodsName", Item.GoodsName);
                        kcData.Add("GsBz_SeqNo", Item.GsBzSeqNo);
                        kcData.Add("GgId", Item.GgId);
                        kcData.Add("GgName", Item.GgName);
                        kcData.Add("Ph", Item.Ph);
                        kcData.Add("Cj", Item.Cj);
                        kcData.Add("CjName", Item.CjName);
                        kcData.Add("BaseDosageForm", Item.BaseDosageForm);
                        kcData.Add("Jyph", Item.Jyph);
                        // The nested change list is always sent empty from this method.
                        kcData.Add("CG2KCData", new List<Dictionary<string, dynamic>>());
                        RaldaVioYbPlug ybService = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                        // Unlike stage one, the inventory upload id always comes from the plugin,
                        // called with an empty string as its second argument.
                        string uploadId = ybService.UploadKuCunChangeInfo(kcData, "");
                        DateTime uploadTime = DateTime.Now;
                        int result = await RenneZa.Api.V2.His.Api.RaldaVioYbApi.UpdateCaiGouDetailChangeStatus(new RenneZa.His.Models.Db.YbYkCaiGouItemUpload
                        {
                            HospitalCode = Common.His.his.HospitalCode,
                            OrderId = Item.OrderId,
                            ItemCode = Item.ItemCode,
                            ProduceBatchNo = Item.ProduceBatchNo,
                            RowNo = Item.RowNo,
                            InvChgUploadStatus = 1,
                            InvChgUploadUserId = Common.His.his.UserId,
                            InvChgUploadUserName = Common.His.his.UserName,
                            InvChgUploadTime = uploadTime,
                            InvChgUploadId = uploadId
                        });
                        Item.InvChgExchangeStatus = result;
                        Item.InvChgExchangeTime = uploadTime;
                        Item.InvChgExchangeUserId = Common.His.his.UserId;
                        Item.InvChgExchangeUserName = Common.His.his.UserName;
                        Item.InvChgUploadId = uploadId;
                    }
                }
                // The order-level update runs after all rows, even when some were skipped, and
                // carries the order's own IsAdd rather than the copy read earlier.
                Dictionary<string, object> temp = new Dictionary<string, object>
                {
                    { "HospitalCode", Common.His.his.HospitalCode },
                    { "BizMainID", Order.BizMainID },
                    { "IsAdd", Order.IsAdd },
                    { "YbCode", HisUtils.GetYbCode() }
                };
                // The server's reply replaces the order's UploadStatus, reflecting whatever subset
                // of rows succeeded.
                Order.UploadStatus = await RenneZa.Api.V2.His.Api.RaldaVioYbApi.UpdateCaiGouStatus(temp);
                // The success message appears whenever no exception was thrown, even if some rows
                // did not reach status 1.
                ShowInfoMsg("登记成功");
            }
            catch (Exception e)
            {
                // The exception text is appended directly to the failure prefix with no separator.
                this.ShowErrorMsg("登记失败" + e.Message, IconType.Error);
            }
            finally
            {
                // Runs on success, early return and failure alike, so the indicator is hidden on
                // every path.
                this.Loading?.Hide();
            }
        }
    }
}
