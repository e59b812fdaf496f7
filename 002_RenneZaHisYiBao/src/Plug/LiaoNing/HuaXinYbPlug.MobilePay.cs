/*
 * Runs one mobile medical-insurance payment for an outpatient visit: it takes the token from
 * `MobileScanQR`, creates a platform pay order (J-FinishPayOrd) and queries its status
 * (J-QueryPayStas), and records the payment locally with status 0 and then 1. It then polls the
 * status every three seconds on a background task while a waiting dialog blocks the caller, and
 * fills the settlement from the last status response. The poll task and the caller share
 * `isBreak`, `ex`, `resultData` and `ordStas` under `pollLock`. On any failure after a pay order
 * exists, the order is cancelled (J-CancelCcPay) and the local record deleted before the error is
 * rethrown as a `YBException`.
 */
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override YBMpJieSuan MobilePay(YBMobilePayment payInfo)
        {
            // The result always carries exactly one property group, keyed by the outpatient
            // number; every later `AddGroupProperty` call writes into this same group.
            YBMpJieSuan result = new YBMpJieSuan();
            result.MzJieSuan = new YBMenZhenJieSuan();

            YBJieSuanPropertyGroup YBJieSuanPropertyGroup = new YBJieSuanPropertyGroup();
            YBJieSuanPropertyGroup.Id = payInfo.MzPatient.Info.MenZhenNo;
            var YBJieSuanPropertyGroupList = new List<YBJieSuanPropertyGroup>();
            YBJieSuanPropertyGroupList.Add(YBJieSuanPropertyGroup);
            result.MzJieSuan.Properties = YBJieSuanPropertyGroupList;

            // `payOrdId` stays empty until J-FinishPayOrd returns, and the catch block uses that
            // to decide whether a platform order exists that must be cancelled.
            Exception ex = null;
            string result1 = null;
            String method = "";
            Dictionary<string, object> postData = null;
            string payOrdId = "";
            string payToken = "";

            // 本地医保就诊登记性信息
            string orderNo = SnowflakeTool.NextId().ToString();
            // The Snowflake id is used three ways: as the platform's `mdtrtOrdId`, as the local
            // record's numeric `Id` (via `long.Parse`) and as the key for `DeleteSync`, so it must
            // stay a numeric string.
            string orderNo1 = orderNo;

            // `MobileScanQR` runs before the try block, so a failure here propagates unwrapped and
            // without any cancellation.
            var ybPatient = MobileScanQR();
            string EcToken = ybPatient.EcToken;

            try
            {
                // Most request fields are sent as empty strings; only `mdtrtOrdId`, `ecToken` and
                // the two lists below carry values.
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["csmOpsCode"] = "";
                data["deviceNo"] = "";
                data["deviceUuid"] = "";
                data["userId"] = "";
                data["mdtrtOrdId"] = orderNo;
                data["param06"] = "";
                data["csmOrgUuid"] = "";
                data["regChkFlag"] = "";
                data["param09"] = "";
                data["psnName"] = "";
                data["certType"] = "";
                data["ecToken"] = EcToken;
                data["ipFlag"] = "";
                data["turnToCosFlag"] = "";
                data["fixmedinsType"] = "";
                data["param16"] = "";
                data["outReqFormDrugFlag"] = "";
                data["hifmlogRegTimeout"] = "";
                data["netTransTimeout"] = "";
                data["psnNo"] = "";
                data["multNetImgTimeOut"] = "";
                data["localNetTimeOut"] = "";
                data["insufferStasNotifyFlag"] = "";
                data["drugInfoMngFlowFlag"] = "";
                data["param25"] = "";
                data["param26"] = "";
                data["param27"] = "";
                data["param28"] = "";
                data["preOutpCheckResultFlag"] = "";
                // A second assignment to the same key only overwrites the value, so the dictionary
                // still holds one `drugInfoMngFlowFlag` entry.
                data["drugInfoMngFlowFlag"] = "";
                data["param31"] = "";
                data["param32"] = "";
                data["param33"] = "";
                data["param34"] = "";
                data["param35"] = "";
                data["param36"] = "";
                data["param37"] = "";
                data["param38"] = "";
                data["param39"] = "";
                data["param40"] = "";
                data["param41"] = "";
                data["param42"] = "";
                data["param43"] = "";
                data["param44"] = "";
                data["param45"] = "";
                data["param46"] = "";
                data["param47"] = "";
                data["param48"] = "";
                data["param49"] = "";
                data["param50"] = "";
                data["param51"] = "";
                data["param52"] = "";
                data["param53"] = "";
                data["payOrderSnArr"] = "";
                data["param55"] = "";
                // These placeholders are replaced by the built lists further down, after both
                // lists are filled.
                data["diseinfoList"] = "";
                data["feedetailList"] = "";
                var diseinfoList = new List<Dictionary<string, object>>();
                // A null diagnosis list leaves `diseinfoList` empty rather than failing.
                payInfo.MzPatient.DiagList?.ForEach(diagItem =>
                {
                    Dictionary<string, object> diagMap = new Dictionary<string, object>();
                    diagMap["diaginCodgType"] = diagItem.DiagCodeType;
                    diagMap["diagCode"] = diagItem.DiagCode;
                    diagMap["diagName"] = diagItem.DiagName;
                    // The main-diagnosis flag is sent as the number 1 or 0, not as a boolean.
                    diagMap["maindiagFlag"] = diagItem.IsMainDiag ? 1 : 0;
                    diagMap["diagOrder"] = diagItem.OrderNo;
                    diagMap["admCondType"] = diagItem.AdmCond;
                    diseinfoList.Add(diagMap);
                });

                var feedetailList = new List<Dictionary<string, object>>();
                // Each prescription becomes one fee-detail entry whose count field holds the sum
                // of its item costs, not one entry per item.
                payInfo.MzPatient.ChuFangList?.ForEach(prescription =>
                {
                    double cost = 0;
                    prescription.Items.ForEach(feedetail =>
                    {
                        // Costs are summed as double; for items costing 12.5 and 7.5, `medinsCnt`
                        // becomes "20".
                        cost += feedetail.Cost;
                    });
                    Dictionary<string, object> chufaMap = new Dictionary<string, object>();
                    chufaMap["medlistType"] = "X";
                    chufaMap["medChrgitmType"] = "";
                    chufaMap["dscrgTkdrugFlag"] = "0";
                    chufaMap["medChrgitmLv"] = "";
                    // A prescription without a create time sends null for both dates; start and
                    // end date are always the same value.
                    chufaMap["begndate"] = prescription.CreateTime?.ToString();
                    chufaMap["enddate"] = prescription.CreateTime?.ToString();
                    chufaMap["medListCodg"] = prescription.RecordCode;
                    chufaMap["medinsCnt"] = cost.ToString();
                    chufaMap["medins_mem"] = prescription.ChuFangNum?.ToString();
                    chufaMap["medins_meminfo"] = "";
                    chufaMap["mnfctrLicenseNo"] = "";
                    chufaMap["cnt"] = "";
                    chufaMap["pric"] = "";
                    chufaMap["prodName"] = "";
                    feedetailList.Add(chufaMap);
                });

                data["diseinfoList"] = diseinfoList;
                data["feedetailList"] = feedetailList;

                postData = new Dictionary<string, object>();
                postData["data"] = data;
                ex = null;
                result1 = null;
                method = "J-FinishPayOrd";
                // `CallService` reports failure by returning an exception rather than throwing,
                // and the reply arrives through `result1`, so each call is followed by an explicit
                // throw.
                ex = CallService(context, method, "scripts/LiaoNing/Service.groovy", postData, ref result1, "", false, "");
                if (ex != null)
                {
                    throw ex;
                }

                JObject resultObj = JsonConvert.DeserializeObject<JObject>(result1);
                JObject resultData = resultObj.Value<JObject>("data");
                // `sn` and `queryCode` identify the platform order in every later request,
                // including the cancellation.
                payOrdId = resultData.Value<string>("sn");
                payToken = resultData.Value<string>("queryCode");
                string imagelogid = resultData.Value<string>("imagelogid");

                // The same three values go both to the result's indexer and to the property group.
                result["sn"] = payOrdId;
                result["queryCode"] = payToken;
                result["imagelogid"] = imagelogid;

                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "sn", payOrdId);
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "queryCode", payToken);
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "imagelogid", imagelogid);

                // The local record is written with status 0 before the status query, so a failure
                // from here on can be undone by `DeleteSync(orderNo)` in the catch block.
                YbMobilePaymentApi.InsertSync(new YbMobilePayment()
                {
                    Id = long.Parse(orderNo1),
                    HospCode = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode,
                    OpUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId,
                    OpDate = DateTime.Now,
                    PatientId = payInfo.MzPatient.Info.MenZhenNo,
                    MdtrtId = payInfo.MzPatient.Info.YiBaoDjId,
                    PayOrdId = payOrdId,
                    PayToken = payToken,
                    MedOrgOrd = orderNo,
                    Status = 0
                });

                // The GUID is sent as `sendUid`, and the poll below reuses this request unchanged.
                string svrTrn = System.Guid.NewGuid().ToString();
                data = new Dictionary<string, object>();
                data["queryParam01"] = "";
                data["sn"] = payOrdId;
                data["queryCode"] = payToken;
                data["csmOpsCode"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
                data["sendUid"] = svrTrn;
                data["uploadFlag"] = "";
                data["ifConn"] = "";
                data["cashPayamt"] = "";
                // `psnNo` is filled from the visit's registration id, not from the scanned
                // patient.
                data["psnNo"] = payInfo.MzPatient.Info.YiBaoDjId;
                data["preOutpCheckResultFlag"] = "";
                data["payOrderSnArr"] = "";
                postData = new Dictionary<string, object>();
                postData["data"] = data;
                ex = null;
                result1 = null;
                method = "J-QueryPayStas";
                ex = CallService(context, method, "scripts/LiaoNing/Service.groovy", postData, ref result1, "", false, "");
                if (ex != null)
                {
                    throw ex;
                }

                resultObj = JsonConvert.DeserializeObject<JObject>(result1);
                resultData = resultObj.Value<JObject>("data");

                String ordStas = resultData.Value<string>("ordStas");
                // The keys map to the amounts as: total from `fsEjfmapPropMaps`, self-pay from
                // `fsOwnpayflt`, personal account from `slfcapPropMaps` and fund from `totAmt`;
                // the same mapping is used after polling.
                decimal feeSumamt = resultData.Value<decimal>("fsEjfmapPropMaps");
                decimal ownPayAmt = resultData.Value<decimal>("fsOwnpayflt");
                decimal psnAcctPay = resultData.Value<decimal>("slfcapPropMaps");
                decimal fundPay = resultData.Value<decimal>("totAmt");
                String payOrderSnArr = resultData.Value<string>("payOrderSnArr");

                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "fsEjfmapPropMaps", feeSumamt.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "fsOwnpayflt", ownPayAmt.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "slfcapPropMaps", psnAcctPay.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "totAmt", fundPay.ToString());
                // Status 1 marks that the first status query succeeded and the amounts are stored;
                // the final amounts are only placed on the result after polling.
                YbMobilePaymentApi.UpdateSync(new YbMobilePayment()
                {
                    Id = long.Parse(orderNo1),
                    OwnPayAmt = ownPayAmt,//自付
                    PsnAcctPay = psnAcctPay,//个账支付
                    FundPay = fundPay,//统筹支付
                    FeeSumamt = feeSumamt,//总计
                    ExtData = payOrderSnArr,
                    Status = 1
                });

                bool isBreak = false;
                var fgm = new WaitingTitleDialog();
                var dialog = new FragmentDialogWindow(fgm, null);
                // Maps status codes to display text for the dialog title; codes not in the map
                // show a generic in-progress text.
                var ordStasMap = FieldValueMap["ordStas"];
                var pollLock = new object();
                // The poll keeps its own references to the query method and request because the
                // catch block reassigns `method` and `postData` for the cancellation, and a poll
                // still running must not pick those up.
                var pollMethod = method;
                var pollPostData = postData;

                // The task is not awaited; the caller blocks in `ShowDialog` below while this loop
                // writes the shared variables under `pollLock`.
                Task.Run(async () =>
                {
                    while (!isBreak)
                    {
                        // The delay comes before each request, so the first poll goes out three
                        // seconds after the dialog opens.
                        await Task.Delay(3000);
                        // The poll keeps the J-QueryPayStas request, so each poll sends the same
                        // sendUid.
                        string pollResult = null;
                        // The service call runs outside the lock, so the caller can set `isBreak`
                        // while a request is in flight.
                        var pollEx = CallService(context, pollMethod, "scripts/LiaoNing/Service.groovy", pollPostData, ref pollResult, "", false, "");
                        lock (pollLock)
                        {
                            // Once the dialog has closed, a poll still in flight stores nothing.
                            if (isBreak)
                            {
                                break;
                            }
                            if (pollEx != null)
                            {
                                // A poll error is handed to the caller through `ex`, and
                                // `continue` leaves the loop because `isBreak` is now true.
                                ex = pollEx;
                                isBreak = true;
                                continue;
                            }

                            // Overwriting the shared `resultData` is what lets the code after the
                            // dialog read the final settlement fields from the last poll.
                            resultObj = JsonConvert.DeserializeObject<JObject>(pollResult);
                            resultData = resultObj.Value<JObject>("data");

                            ordStas = resultData.Value<string>("ordStas");

                            // Only statuses "1" and "3" end polling; any other value keeps it
                            // going.
                            if (ordStas.Equals("1") || ordStas.Equals("3"))
                            {
                                isBreak = true;
                            }
                        }
                    }
                    // The title is updated once, after the loop ends, and only if the dialog is
                    // still open.
                    if (!dialog.IsClosed)
                    {
                        fgm.UpdateTitle("支付" + (ordStasMap.ContainsKey(ordStas) ? ordStasMap[ordStas] : "中") + "，请不要离开");
                    }
                });

                // A dialog result of false is treated as a user cancellation; setting `isBreak`
                // under the lock makes an in-flight poll discard its reply, and the thrown
                // exception leads the catch block to cancel the platform order.
                if (dialog.ShowDialog() == false)
                {
                    lock (pollLock)
                    {
                        isBreak = true;
                    }
                    throw new Exception("您手动取消了本次交易");
                }

                // Stopping the poll under the lock before reading `ex` and `resultData` ensures
                // the task can no longer change them.
                lock (pollLock)
                {
                    isBreak = true;
                }

                // This exception comes from a failed poll, not from the first status query, which
                // already threw above.
                if (ex != null)
                {
                    throw ex;
                }
                // If no poll reply was stored, these reads use the first J-QueryPayStas reply.
                ordStas = resultData.Value<string>("ordStas");
                var cshBarCode = resultData.Value<string>("cshBarCode");
                String SetlTime = resultData.Value<string>("setlTime");
                String SvrTrn = resultData.Value<string>("svrTrn");

                feeSumamt = resultData.Value<decimal>("fsEjfmapPropMaps");
                ownPayAmt = resultData.Value<decimal>("fsOwnpayflt");
                psnAcctPay = resultData.Value<decimal>("slfcapPropMaps");
                fundPay = resultData.Value<decimal>("totAmt");

                String ExtData = resultData.Value<string>("extData");
                payOrderSnArr = resultData.Value<string>("payOrderSnArr");

                // The settlement id returned to the caller is the platform order `sn`, not the
                // local order number.
                result.MzJieSuan.Cost = feeSumamt;
                result.MzJieSuan.GeRenCash = ownPayAmt;
                result.MzJieSuan.YBGeRenCost = psnAcctPay;
                result.MzJieSuan.YBTongChouCost = fundPay;
                result.MzJieSuan.SetlTime = SetlTime;
                result.MzJieSuan.YBJieSuanId = payOrdId;
                // Writing the same names again puts the final polled amounts into the group.
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "fsEjfmapPropMaps", feeSumamt.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "fsOwnpayflt", ownPayAmt.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "slfcapPropMaps", psnAcctPay.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "totAmt", fundPay.ToString());
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "setlTime", SetlTime);
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "svrTrn", SvrTrn);
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "extData", ExtData);
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "payOrderSnArr", payOrderSnArr);
                AddGroupProperty<YBProperty>(YBJieSuanPropertyGroup, "cshBarCode", cshBarCode);
                return result;
            }
            catch (Exception yex)
            {
                // Cancellation is attempted only when J-FinishPayOrd has returned an order;
                // earlier failures skip straight to rethrowing.
                if (!string.IsNullOrEmpty(payOrdId))
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();

                    data["sn"] = payOrdId;
                    data["csmOpsCode"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
                    data["queryCode"] = payToken;
                    // The cancellation identifies the patient with the scanned patient's ID
                    // number, name and ID type.
                    data["param09"] = ybPatient.IDNo;
                    data["psnName"] = ybPatient.Name;
                    data["certType"] = ybPatient.IDType;
                    data["payOrderSnArr"] = "";
                    postData = new Dictionary<string, object>();
                    postData["data"] = data;

                    ex = null;
                    result1 = null;
                    method = "J-CancelCcPay";
                    // If the cancellation call fails, the user is shown the local order number and
                    // the cancel error replaces the original error.
                    ex = CallService(context, method, "scripts/LiaoNing/Service.groovy", postData, ref result1, "", false, "");
                    if (ex != null)
                    {
                        WdWinUtils.Alert("医保移动支付出现异常，请联系示例软件技术人员进行处理，已发单号：" + orderNo, "错误提示");
                        yex = ex;
                    }
                    else
                    {
                        JObject cancelData = JsonConvert.DeserializeObject<JObject>(result1).Value<JObject>("data");
                        // A reply whose `resultParam01` is false also counts as a failed
                        // cancellation and replaces the original error with one naming the order
                        // number.
                        if (!cancelData.Value<bool>("resultParam01"))
                        {
                            WdWinUtils.Alert("医保移动支付出现异常，请联系示例软件技术人员进行处理，已发单号：" + orderNo, "错误提示");
                            yex = new Exception("医保移动支付出现异常，请联系示例软件技术人员进行处理，已发单号：" + orderNo);
                        }
                    }

                    try
                    {
                        // The local record is removed whether or not the cancellation succeeded; a
                        // failure here is thrown at once and hides the earlier error.
                        YbMobilePaymentApi.DeleteSync(orderNo);
                    }
                    catch (Exception iex)
                    {
                        throw new YBException("取消支付后删除数据入库记录时发生异常了，单号：" + orderNo + "，异常：" + iex.Message, this.context);
                    }
                }

                // The test looks at `yex`, which the cancellation may have replaced, but a bare
                // `throw` rethrows the exception that originally entered this catch block.
                if (yex is YBException)
                {
                    throw;
                }

                // Any other error is stored on the context and rethrown as a `YBException` with
                // the same message.
                this.context.Exception = yex;
                throw new YBException(yex.Message, this.context);
            }

        }
    }
}
