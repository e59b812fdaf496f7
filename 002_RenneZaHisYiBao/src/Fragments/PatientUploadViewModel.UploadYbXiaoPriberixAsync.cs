/*
 * Uploads each sale record in a list through the plug and reports the results to the backend API,
 * then finishes with a patient-level status update whose integer result is returned. For each
 * record it loads missing detail lines and turns their barcodes into an item list. If the record
 * is not yet marked uploaded, it asks for confirmation when the scanned count differs from the
 * expected count. It then sends one of two payload shapes, chosen by rec.kf, and stores the
 * returned id through UpdateXiaoShouStatus. A second upload follows, once per record, and is
 * reported through UpdateXiaoShouChangeStatus. Per-record failures are either written to
 * rec.uploadmsg or rethrown, depending on errContinu.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <param name="errContinu">是否错误继续，是则捕获错误继续执行，否则抛出错误</param>
        public async Task<int> UploadYbXiaoPriberixAsync(List<dynamic> recList, bool errContinu, bool onlyUploadBindingTRC = false, string mzOrZy = "", string registerId = "", Action<int, dynamic> uploadPreCall = null)
        {
            // One plug instance serves every upload made during this call.
            FenlaZoPlug plug = new();
            for (var recI = 0; recI < recList.Count; recI++)
            {
                dynamic rec = recList[recI];
                // A negative totalamount gives "0"; zero or positive gives "1". The value only
                // appears as the prefix of the confirmation message.
                string xsType = rec.totalamount < 0 ? "0" : "1";
                // xh and uploadmsg are set before the try block, so a record that later fails
                // still carries its position, and any message left from an earlier run is cleared.
                rec.xh = recI;
                rec.uploadmsg = "";
                try
                {
                    // The callback runs inside the try block, so an exception it throws is handled
                    // by the errContinu rule like any other failure.
                    uploadPreCall?.Invoke(recI, rec);
                    if (rec.details == null)
                    {
                        // Details are loaded only when rec.details is null; mzOrZy and registerId
                        // are passed along with the record.
                        await LoadXiaoShouDetailsAsync(mzOrZy, registerId, rec);
                    }
                    // A null details value becomes an empty list so the counts below still work. A
                    // value of another type makes the cast throw, and the catch block handles it.
                    List<dynamic> details = (List<dynamic>)rec.details ?? new List<dynamic>();
                    // With onlyUploadBindingTRC set, a record without details is skipped entirely:
                    // no upload, no status change and no message.
                    if (onlyUploadBindingTRC && details.Count == 0)
                    {
                        continue;
                    }
                    // Each detail contributes a single entry holding only its barcode under DPH.
                    // The same list is sent both with the sale upload and with the 2103 payload.
                    List<Dictionary<string, dynamic>> chukuXiaoShouPD = new List<Dictionary<string, dynamic>>();
                    foreach (var detail in details)
                    {
                        chukuXiaoShouPD.Add(new()
                        {
                            { "DPH", detail.barcode },
                        });
                    }
                    // Records already carrying uploadstatus 1 skip straight to the change step, so
                    // rerunning the method does not upload them again.
                    if (rec.uploadstatus != 1)
                    {
                        // For example, with sl 5 and 3 scanned details the user is asked;
                        // answering anything but Yes skips the record and leaves both statuses
                        // untouched.
                        if (details.Count != rec.sl)
                        {
                            string msg = $"{xsType}确认本次共有{rec.sl}条处方明细，已扫追溯码{details.Count}条";
                            if (WdWinUtils.AskYesNo(msg,
                                    "上传医保自诊方式？")
                                != System.Windows.MessageBoxResult.Yes)
                            {
                                continue;
                            }
                        }
                        string xiaoShouId = "";
                        // string.Equals with an object argument only matches another string, so a
                        // kf that is not the string "1" takes the shorter payload below.
                        if ("1".Equals(rec.kf))
                        {
                            // This branch sends the wider field set, which includes producer,
                            // origin, stock-area and document fields.
                            Dictionary<string, dynamic> data = new()
                            {
                                ["DJH"] = rec.djh,
                                ["YPJGID"] = rec.ypjgid,
                                ["YPMC"] = rec.ypmc,
                                ["YPGG"] = rec.ypgg,
                                ["YPJX"] = rec.ypjx,
                                ["XKZH"] = rec.xkzh,
                                ["YPSCCJBM"] = rec.ypscqy,
                                ["YPSCCJMC"] = rec.sccj,
                                ["CDBM"] = rec.cdbm,
                                ["CDMC"] = rec.cdmc,
                                ["JYLSH"] = rec.jylsh,
                                ["SKFSM"] = rec.jsfs,
                                ["XSHJE"] = rec.je,
                                ["JYKH"] = rec.jykh,
                                ["YPLSJG"] = rec.lsj,
                                ["XSSL"] = rec.dosagenumber,
                                ["XSDJ"] = rec.dj,
                                ["XSYPCJSJ"] = rec.rq,
                                ["XPH"] = rec.ph,
                                ["SCRQ"] = rec.scrq,
                                ["YXQZ"] = rec.yxrq,
                                ["YBZCM"] = rec.ybzcm,
                                ["YBZCMXX"] = rec.ybzcmxx,
                                ["CREATEUSERID"] = rec.createuserid,
                                ["CREATEUSERNAME"] = rec.createusername,
                                ["DJLB"] = rec.djlb,
                                ["RKRQ"] = rec.rkrq,
                                ["DJYWH"] = rec.djywh,
                                ["KCQYBM"] = rec.storageid,
                                ["DPH"] = rec.dph,
                                ["KCQYMC"] = rec.kcqymc,
                                ["YPSCQY"] = rec.scqy,
                                ["YPDW"] = rec.dosagename,
                                ["YPPZWH"] = rec.pzwh,
                                ["BZ"] = rec.remarks,
                                ["SHLX"] = rec.shlx,
                                ["SPMC"] = rec.spmc,
                            };
                            data["ItemInfos"] = chukuXiaoShouPD;
                            // The string returned by Upload is kept as the sale id and reported as
                            // xsid below.
                            xiaoShouId = plug.Upload(null, new() { ServiceId = "1101" }, new()
                            {
                                ["data"] = data
                            });
                        }
                        else
                        {
                            // This branch sends the narrower field set, adds an empty XSID and
                            // JYKH, and uses service 2104.
                            Dictionary<string, dynamic> data = new()
                            {
                                ["DJH"] = rec.djh,
                                ["YPJGID"] = rec.ypjgid,
                                ["YPMC"] = rec.ypmc,
                                ["YPGG"] = rec.ypgg,
                                ["XSHJE"] = rec.je,
                                ["YPLSJG"] = rec.lsj,
                                ["XSSL"] = rec.dosagenumber,
                                ["XSDJ"] = rec.dj,
                                ["XSYPCJSJ"] = rec.rq,
                                ["XPH"] = rec.ph,
                                ["SCRQ"] = rec.scrq,
                                ["YXQZ"] = rec.yxrq,
                                ["YBZCM"] = rec.ybzcm,
                                ["YBZCMXX"] = rec.ybzcmxx,
                                ["CREATEUSERID"] = rec.createuserid,
                                ["YPDW"] = rec.dosagename,
                                ["YPPZWH"] = rec.pzwh,
                                ["BZ"] = rec.remarks,
                                ["SHLX"] = rec.shlx,
                            };
                            data["XSID"] = "";
                            data["JYKH"] = rec.jykh;
                            data["ItemInfos"] = chukuXiaoShouPD;
                            xiaoShouId = plug.Upload(null, new() { ServiceId = "2104" }, new()
                            {
                                ["data"] = data
                            });
                        }
                        // The backend receives the identifiers of the prescription together with
                        // the sale id just returned.
                        var violist = new Dictionary<string, dynamic>();
                        violist.Add("hospitalId", RenneZa.His.Common.His.his.HospitalCode);
                        violist.Add("registerid", registerId);
                        violist.Add("presno", rec.cfh);
                        violist.Add("serialno", rec.lsh);
                        violist.Add("presserialno", rec.commno);
                        violist.Add("viodetailid", mzOrZy);
                        violist.Add("xsid", xiaoShouId);
                        violist.Add("prescriptionno", rec.prescriptionid);
                        await RenneZa.Api.V2.His.Api.FenlaZoApi.UpdateXiaoShouStatus(violist);
                        // The mark is set only after both the upload and the backend update have
                        // succeeded. If either throws, the record stays unmarked and is tried
                        // again on a later run.
                        rec.uploadstatus = 1;
                    }
                    // Keeps the change step limited to records marked as uploaded.
                    if (rec.uploadstatus != 1)
                    {
                        continue;
                    }
                    // The change step runs at most once per record, because changestatus is set
                    // only after it completes.
                    if (rec.changestatus != 1)
                    {
                        var violist1 = new Dictionary<string, dynamic>
                        {
                            ["DJH"] = rec.djh,
                            ["XSH"] = rec.xsh,
                            ["YPJGID"] = rec.ypjgid,
                            ["YPMC"] = rec.ypmc,
                            ["YPGG"] = rec.ypgg,
                            ["YPSL"] = rec.ypsl,
                            ["SL"] = rec.sl,
                            ["YBZCM"] = rec.ybzcm,
                            ["YPXQ"] = rec.validitytime,
                            ["DJ"] = rec.cbj,
                            ["SHLX"] = rec.shlx,
                            ["YBZCMXX"] = rec.ybzcmxx,
                        };
                        violist1["ItemInfos"] = chukuXiaoShouPD;
                        violist1["YBZCDZBM"] = rec.ybzcdzbm;
                        // This payload is wrapped under "item", unlike the "data" key used for the
                        // sale uploads.
                        var pddata1 = new Dictionary<string, dynamic>
                        {
                            ["item"] = violist1
                        };
                        // The plug's reply is forwarded as xsid in the change-status update.
                        String upPdRes3 = plug.Upload(null, new() { ServiceId = "2103" }, pddata1);
                        var violist = new Dictionary<string, dynamic>();
                        violist.Add("hospitalId", RenneZa.His.Common.His.his.HospitalCode);
                        violist.Add("registerid", registerId);
                        violist.Add("presno", rec.cfh);
                        violist.Add("serialno", rec.lsh);
                        violist.Add("presserialno", rec.commno);
                        violist.Add("viodetailid", mzOrZy);
                        violist.Add("xsid", upPdRes3);
                        await RenneZa.Api.V2.His.Api.FenlaZoApi.UpdateXiaoShouChangeStatus(violist);
                        rec.changestatus = 1;
                    }
                }
                catch (Exception ex)
                {
                    // With errContinu the error text is kept on the record and the loop moves on.
                    // Otherwise the rethrow stops processing, and records handled earlier keep the
                    // statuses they already received.
                    if (errContinu)
                    {
                        rec.uploadmsg = ex.Message; // 上传医保信息，记录返回的错误信息
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            // Runs once after the loop, however many records were skipped or failed, provided
            // nothing was rethrown. Its integer result is the method's result.
            return await RenneZa.Api.V2.His.Api.FenlaZoApi.UpdatePatientXiaoShouStatus(new Dictionary<string, dynamic>()
            {
                { "hospitalId", RenneZa.His.Common.His.his.HospitalCode },
                { "registerid",registerId },
                { "viodetailid", mzOrZy },
            });
        }
    }
}
