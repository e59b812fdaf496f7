/*
 * Uploads stock-check detail records one at a time, each in up to two stages. In the first stage,
 * a record not yet uploaded is sent through the HuaXinYbPlug plugin, and the plugin's returned id
 * and the HuaXinYbApi status are saved back onto the record. In the second stage, a record whose
 * first stage succeeded gets its change-upload status set through RaldaVioYbApi. Every record
 * shows its own loading overlay, and the list is re-queried after each record that passes the skip
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using System.Windows.Forms;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it, so each record's errors are
        /// caught inside the loop.
        /// </summary>
        async void ExeUpload()
        {
            // RecList.Count is re-read on every pass, so the bound follows the list as it stands
            // after each Query.
            for (int i = 0; i < RecList.Count; i++)
            {
                dynamic rec = RecList[i];
                try
                {
                    // Records that have finished both stages are skipped, but the finally block
                    // still hides the overlay for them.
                    if (rec.IsUpload == 1 && rec.IsUploadChange == 1)
                        continue;
                    // Records without a drug code are never uploaded in either stage.
                    if (string.IsNullOrEmpty(rec.DrugCode))
                        continue;
                    MgrPanelVm.Loading?.Show($"{rec.SerialNo}[{rec.DrugCode}]({i + 1}/{RecList.Count})");
                    // The short await lets the UI thread draw the progress text, for example
                    // "SN[code](3/10)", before the uploads start.
                    await Task.Delay(50);
                    if (rec.IsUpload != 1)
                    {
                        var now = DateTime.Now;
                        var dt = new Dictionary<string, object>();
                        dt["DRUG_CODE"] = rec.DrugCode;
                        dt["DRUG_NAME"] = rec.DrugName;
                        dt["SERIAL_NO"] = rec.SerialNo;
                        dt["DRUG_NUM"] = rec.DrugNum;
                        // The production date is always today's date, not a value taken from the
                        // record.
                        dt["PRODUCE_DATE"] = now.ToString(DateTimeUtil.DateFormatShort);
                        dt["EFFECTIVE_DATE"] = rec.EffectiveDate;
                        dt["PRICE"] = rec.Price;
                        dt["PRODUCT_BATCH"] = rec.ProductBatch;
                        dt["CHECK_IN_MODE"] = rec.CheckInMode;
                        dt["DRUG_STATUS"] = rec.DrugStatus;
                        dt["TAGCODE"] = rec.TagCode;
                        dt["CHECKITEM"] = new List<Dictionary<string, object>>();
                        var plug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID).Interface;
                        // The plugin's returned id is stored as both the API's UploadId and the
                        // record's UploadSerialNo.
                        string uploadId = plug.UploadPanDianInfo(dt);
                        var api = new YbYkPanCunUpload();
                        api.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                        api.StoreInId = rec.StoreInId;
                        api.DrugStockId = rec.DrugStockId;
                        api.DrugCode = rec.HisDrugCode;
                        api.YbCode = rec.YbCode;
                        api.Status = 1;
                        api.UserId = RenneZa.His.Common.His.his.UserId;
                        api.UserName = RenneZa.His.Common.His.his.UserName;
                        api.UploadTime = now;
                        api.UploadId = uploadId;
                        var ret = await HuaXinYbApi.UpdatePanCunStatus(api);
                        // The API result becomes IsUpload, so only a return of 1 lets the second
                        // stage run in this same pass.
                        rec.IsUpload = ret;
                        rec.UploadTime = now;
                        rec.UploadUserId = RenneZa.His.Common.His.his.UserId;
                        rec.UploadUserName = RenneZa.His.Common.His.his.UserName;
                        rec.UploadSerialNo = uploadId;
                    }
                    if (rec.IsUpload == 1 && rec.IsUploadChange != 1)
                    {
                        // Unlike the first stage, this serial is generated locally from a
                        // Snowflake id.
                        var uploadId = SnowflakeTool.NextId().ToString();
                        var now = DateTime.Now;
                        var api = new YbYkPanCunUpload();
                        api.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                        api.StoreInId = rec.StoreInId;
                        api.DrugStockId = rec.DrugStockId;
                        api.InvChgUploadStatus = 1;
                        api.InvChgUploadUserId = RenneZa.His.Common.His.his.UserId;
                        api.InvChgUploadUserName = RenneZa.His.Common.His.his.UserName;
                        api.InvChgUploadTime = now;
                        api.InvChgUploadId = uploadId;
                        var ret = await RaldaVioYbApi.UpdatePanCunChangeStatus(api);
                        rec.IsUploadChange = ret;
                        rec.UploadChangeTime = now;
                        rec.UploadChangeUserId = RenneZa.His.Common.His.his.UserId;
                        rec.UploadChangeUserName = RenneZa.His.Common.His.his.UserName;
                        rec.UploadChangeSerialNo = uploadId;
                    }
                    // Refreshes the list after each processed record, using argument 0.
                    await Query(0);
                }
                catch (Exception ex)
                {
                    // A failure on one record shows this message, and the loop then moves on to
                    // the next record.
                    ShowErrorMsg("盘存明细上传出错！" + ex.Message);
                }
                finally
                {
                    MgrPanelVm.Loading?.Hide();
                }
            }
        }
    }
}
