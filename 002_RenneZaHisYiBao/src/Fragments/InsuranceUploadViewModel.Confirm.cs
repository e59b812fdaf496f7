/*
 * Uploads a batch of purchase records, together with their matching change records, through
 * FenlaZoPlug, records each result on the server through FenlaZoApi, and then updates the order's
 * own status. For each record, the purchase upload and the change upload are each skipped once
 * that record's status field is already 1. Because of this, running Confirm again after an error
 * resumes from the first unfinished record. Any exception, including a failed dynamic member
 * lookup, ends the whole batch and is shown as an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.Models.Db;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Requires Order to be set and RecList to contain at least one record. Otherwise it stops
        /// before any upload is made.
        /// </summary>
        public async Task Confirm()
        {
            try
            {
                // Throwing here sends control to the catch block, so the message appears with the
                // failure prefix. The empty-list case below shows its message directly and
                // returns.
                if (Order == null)
                {
                    throw new Exception("请选择业务");
                }
                // The return still runs the finally block, so Loading.Hide is called even though
                // Show was never called.
                if (RecList == null || !RecList.Any())
                {
                    ShowErrorMsg("请选择入库记录", IconType.Error);
                    return;
                }
                this.Loading?.Show("确认中...");
                // The loading indicator is shown for at least half a second before the first
                // upload starts.
                await Task.Delay(500);

                // A single plug instance handles every upload in the loop.
                var p = new FenlaZoPlug();
                // The order's CaiGouDwczid is read once and decides which row layout and service
                // id every record in this batch uses.
                string orgCode = Order.CaiGouDwczid;
                // Each item is dynamic, so every property below is resolved at runtime. A missing
                // member throws, and that ends the batch in the catch block.
                foreach (dynamic it in RecList)
                {
                    // Only records whose purchase upload is not yet marked 1 are sent again.
                    if (it.CgUploadStatus != 1)
                    {
                        string refId = "";
                        // Compared with the other branch, this layout adds Opprdr, Opdcs, Opdcc,
                        // Opcd and Cgsloc and leaves out Opnswobj.
                        if ("3205".Equals(orgCode))
                        {
                            var row = new Dictionary<string, object>();
                            row["CGid"] = it.Id;
                            row["Opnm"] = it.Opnm;
                            row["Opspec"] = it.Opspec;
                            row["Opprdr"] = it.Opprdr;
                            row["Opprbd"] = it.Opprbd;
                            row["Opcorp"] = it.Opcorp;
                            row["Opct"] = it.Opct;
                            row["Opdcs"] = it.Opdcs;
                            row["Opdcc"] = it.Opdcc;
                            row["Opcd"] = it.Opcd;
                            row["Oprh"] = it.Oprh;
                            row["Opdct"] = it.Opdct;
                            row["Opdw"] = it.Opdw;
                            row["Opdcsce"] = it.Opdcsce;
                            row["Opdwynm"] = it.Opdwynm;
                            row["Opdcsin"] = it.Opdcsin;
                            row["Opdccin"] = it.Opdccin;
                            row["Opry"] = it.Opry;
                            row["Opprt"] = it.Opprt;
                            row["Cgsloc"] = it.Cgsloc;
                            row["Opret"] = it.Opret;
                            var data = new Dictionary<string, object>();
                            // The row is nested under the key listData, while the change upload
                            // below nests its row under data.
                            data["listData"] = row;
                            refId = p.Upload(null, new YbGyPriberixUpload { ServiceId = "3205" }, data);
                        }
                        else
                        {
                            var row = new Dictionary<string, object>();
                            row["CGid"] = it.Id;
                            row["Opnm"] = it.Opnm;
                            row["Opspec"] = it.Opspec;
                            row["Opprbd"] = it.Opprbd;
                            row["Opcorp"] = it.Opcorp;
                            row["Opct"] = it.Opct;
                            row["Oprh"] = it.Oprh;
                            row["Opdct"] = it.Opdct;
                            row["Opdw"] = it.Opdw;
                            row["Opdcsce"] = it.Opdcsce;
                            row["Opdwynm"] = it.Opdwynm;
                            row["Opdcsin"] = it.Opdcsin;
                            row["Opdccin"] = it.Opdccin;
                            row["Opry"] = it.Opry;
                            row["Opprt"] = it.Opprt;
                            row["Opret"] = it.Opret;
                            row["Opnswobj"] = it.Opnswobj;
                            var data = new Dictionary<string, object>();
                            data["listData"] = row;
                            refId = p.Upload(null, new YbGyPriberixUpload { ServiceId = "3502" }, data);
                        }
                        var now = DateTime.Now;
                        // The status saved on the record comes from the server's reply, not from
                        // the value 1 in the request. The next check therefore depends on what the
                        // server returns.
                        it.CgUploadStatus = await FenlaZoApi.UpdateCaiGouDetailStatus(new YbGyPriberixYkCgItemUpload
                        {
                            HospitalCode = HisContext.his.HospitalCode,
                            OrderId = it.OrderId,
                            ItemCode = it.Cgsphxh,
                            ProduceBatchNo = it.Cgsphph,
                            RowNo = it.Cgcgrkmxnxh,
                            CgUploadStatus = 1,
                            CgUploadUserId = HisContext.his.UserId,
                            CgUploadUserName = HisContext.his.UserName,
                            CgUploadTime = now,
                            CgUploadId = refId
                        });
                        // These local fields are set to the same values that were sent, so the
                        // displayed record matches the server without reloading it.
                        it.CgUploadTime = now;
                        it.CgUploadUserId = HisContext.his.UserId;
                        it.CgUploadUserName = HisContext.his.UserName;
                        it.CgUploadId = refId;
                    }
                    // The change upload runs only after the purchase upload is confirmed as 1.
                    // This covers both a record confirmed just now and one confirmed in an earlier
                    // run.
                    if (it.CgUploadStatus != 1)
                    {
                        continue;
                    }
                    if (it.InvChgUploadStatus != 1)
                    {
                        var chgRow = new Dictionary<string, object>();
                        chgRow["CGid"] = it.Id;
                        chgRow["Opbp"] = it.Opbp;
                        chgRow["Opnm"] = it.Opnm;
                        chgRow["Opspec"] = it.Opspec;
                        chgRow["Opprbd"] = it.Opprbd;
                        chgRow["Opsp"] = it.Opsp;
                        chgRow["Opwsvr"] = it.Opwsvr;
                        chgRow["Opdccin"] = it.Opdccin;
                        chgRow["Opipri"] = it.Opipri;
                        chgRow["Opaid"] = it.Opaid;
                        chgRow["Opret"] = it.Opret;
                        chgRow["Oplev"] = it.Oplev;
                        // Oplc is always sent as an empty list.
                        chgRow["Oplc"] = new List<Dictionary<string, object>>();
                        var chgData = new Dictionary<string, object>();
                        chgData["data"] = chgRow;
                        string chgId = p.Upload(null, new YbGyPriberixUpload { ServiceId = "<inv-chg-service-id>" }, chgData);
                        var chgTime = DateTime.Now;
                        // As with the purchase step, the server's reply becomes the record's
                        // change status, and the local fields below copy the request values.
                        it.InvChgUploadStatus = await FenlaZoApi.UpdateCaiGouDetailChangeStatus(new YbGyPriberixYkCgItemUpload
                        {
                            HospitalCode = HisContext.his.HospitalCode,
                            OrderId = it.OrderId,
                            ItemCode = it.Cgsphxh,
                            ProduceBatchNo = it.Cgsphph,
                            RowNo = it.Cgcgrkmxnxh,
                            InvChgUploadStatus = 1,
                            InvChgUploadUserId = HisContext.his.UserId,
                            InvChgUploadUserName = HisContext.his.UserName,
                            InvChgUploadTime = chgTime,
                            InvChgUploadId = chgId
                        });
                        it.InvChgUploadTime = chgTime;
                        it.InvChgUploadUserId = HisContext.his.UserId;
                        it.InvChgUploadUserName = HisContext.his.UserName;
                        it.InvChgUploadId = chgId;
                    }
                }

                // This runs after the loop even if some records were skipped by the continue, and
                // the order's UploadStatus is taken from the server's reply.
                Order.UploadStatus = await FenlaZoApi.UpdateCaiGouStatus(new Dictionary<string, object>
                {
                    {"HospitalCode",HisContext.his.HospitalCode },
                    {"Id",Order.Id },
                    {"CaiGouDwczid",Order.CaiGouDwczid },
                    {"YbCode",HisUtils.GetYbCode() }
                });
                ShowInfoMsg("信息确认成功,相关网报功能已放开。");
            }
            catch (Exception ex)
            {
                // Records handled before the exception keep the statuses already saved, so a retry
                // skips them.
                ShowErrorMsg("确认失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on every path, including the early return and the exception.
                this.Loading?.Hide();
            }
        }
    }
}
