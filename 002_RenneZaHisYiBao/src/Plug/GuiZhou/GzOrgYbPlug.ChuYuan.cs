/*
 * Sends an inpatient's fee details, discharge registration and discharge cancellation to the
 * medical insurance service. Each public method builds a dictionary payload keyed by the service's
 * field codes. It sends that payload through CallService together with the patient's
 * "NongHeZhengHao" value, and throws any returned error. Other exceptions are stored on the shared
 * context and rewrapped as YBException, while a YBException passes through unchanged. ChuYuan
 * first shows a dialog where the user confirms the disease and personal settlement choice, copies
 * those values back onto the patient and context, and only then sends the registration. ChuYuan
 * and ChuYuanUndo update context.YBStatus only after the call succeeds.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Uploads fee rows in at most two service calls: one for rows with non-negative quantity
        /// and one for rows with negative quantity. It returns the service's per-item results from
        /// both calls in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            try
            {
                // An empty list is rejected before any service call is made.
                if (detailList.Count == 0) throw new Exception("费用明细为空");
                var detailListSets = new List<List<YBZhuYuanCostDetailItem>>();
                var response = new List<YBUploadedCostDetailItem>();
                // Zero quantity falls into the first group. For quantities 3, -1 and 0, the first
                // call carries 3 and 0 and the second carries -1.
                detailListSets.Add(detailList.FindAll(x => x.Quantity >= 0));
                detailListSets.Add(detailList.FindAll(x => x.Quantity < 0));
                foreach (var dList in detailListSets)
                {
                    // An empty group is skipped, so an all-positive list produces a single call.
                    if (dList.Count == 0) continue;
                    var data = new Dictionary<string, object>();
                    var items = new List<Dictionary<string, object>>();
                    data["items"] = items;
                    foreach (var detail in dList)
                    {
                        var item = new Dictionary<string, object>();
                        item["ItemID"] = detail.ItemSerialNumber;
                        // Refund rows carry the serial number of the charge they reverse; charge
                        // rows send an empty string.
                        item["RefundDetailID"] = detail.Quantity < 0 ? detail.TuiFeiItemSerialNumber : "";
                        item["VisitNo"] = patient.YiBaoId;
                        item["HisAssistCode"] = detail["XiangMu"];
                        item["ZYID"] = patient.YiBaoPatientId;
                        item["YLRBZ"] = patient.YiLiaoType;
                        // DateTime.Parse throws on an unparsable ChuFangDate, and the outer catch
                        // turns that into a YBException.
                        item["FYRQ"] = DateTime.Parse(detail.ChuFangDate).ToString(DateTimeFormat);
                        item["BXXMID"] = detail.YBItemCode;
                        item["MXXMID"] = detail.HisItemCode;
                        item["FYZFJE"] = detail.TotalAmount;
                        item["FYSL"] = detail.Quantity;
                        item["FYDJ"] = detail.UnitPrice;
                        item["YSKS"] = FindDeptYBCodeById(detail["KeShiBianMa"].ToString());
                        item["YSXM"] = detail["KeShiName"];
                        item["CWH"] = detail["ChuangHao"];
                        item["SJZF"] = detail["YongFa"];
                        item["CJKS"] = FindDeptYBCodeById(detail["ChuangHao"].ToString());
                        item["CJXM"] = detail["YiZhuQueRenRen"];
                        item["JLDJ"] = FindYBCodeById(detail["JiLuDanJuHao"]?.ToString(), detail["ChuangHao"]?.ToString());
                        item["JLDH"] = detail["YiZhuNo"];
                        // If ShouShuBiaoZhi is "是" the value is "1". Otherwise it is the
                        // DaiMaJiaSuFeiYong text, or "是" when that text is null or empty.
                        item["CFFYID"] = (detail["ShouShuBiaoZhi"]?.ToString() == "是" ? "1" : (string.IsNullOrEmpty(detail["DaiMaJiaSuFeiYong"]?.ToString()) ? "是" : detail["DaiMaJiaSuFeiYong"].ToString()));
                        // These keys are always sent blank.
                        item["JZJSLX"] = "";
                        item["GRJSLX"] = "";
                        item["JZXH"] = "";
                        item["ZYLSH"] = "";
                        item["HISFYDJH"] = "";
                        item["XMLSH"] = "";
                        // Every key listed in CHECK_FEE_DETAIL_FIELDS must have non-empty text.
                        // The commas around the key keep one field name from matching inside
                        // another.
                        foreach (var kv in item)
                        {
                            if (CHECK_FEE_DETAIL_FIELDS.Contains("," + kv.Key + ","))
                            {
                                if (string.IsNullOrEmpty(kv.Value?.ToString()))
                                {
                                    // The first empty field aborts the upload with its display
                                    // name and the whole row as JSON. If this happens in the
                                    // negative group, the non-negative group has already been
                                    // sent.
                                    Dictionary<string, object> copyItem = BuildShowObject(item);
                                    throw new Exception("无效的医保费用上传明细参数：项目==>" + ShowFieldMap[kv.Key] + "， 属性==>" + kv.Key + "\n" + "完整记录：" + JsonConvert.SerializeObject(copyItem));
                                }
                            }
                        }
                        items.Add(item);
                    }
                    YBException error = null;
                    string responseStr = null;
                    string method = UploadCostDetailMethodName;
                    // The response text comes back through the ref parameter; a non-null error
                    // means the call failed.
                    error = CallService(context, method, UploadCostDetailZYFYTZMethodName, data, ref responseStr, patient["NongHeZhengHao"].ToString());
                    if (error != null) throw error;
                    // The response must be a JSON object whose "items" array holds one entry per
                    // uploaded row.
                    JArray jAResponse = ((Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(responseStr)).Value<JArray>("items");
                    ((List<object>)DynamicUtil.ParseJsonArray(jAResponse)).ForEach(item =>
                    {
                        var ybCostDetailItem = new YBUploadedCostDetailItem();
                        dynamic ybItem = item;
                        string itemSerialNumber = ybItem.ItemSerialNumber;
                        // Returned items are matched to local rows by serial number, searching
                        // only the group just sent.
                        List<YBZhuYuanCostDetailItem> mList = dList.FindAll(x => x.ItemSerialNumber == itemSerialNumber);
                        // The price is the mean UnitPrice of the matching rows; two rows priced 10
                        // and 12 give 11. If no row matches, Average throws on the empty sequence
                        // and the error is wrapped below.
                        var unitPrice = mList.Average(x => x.UnitPrice);
                        ybCostDetailItem.ItemSerialNumber = itemSerialNumber;
                        ybCostDetailItem.Amount = ybItem.Amount;
                        ybCostDetailItem.Quantity = ybItem.Quantity;
                        ybCostDetailItem.Price = unitPrice;
                        ybCostDetailItem.Payment = ybItem.Payment;
                        ybCostDetailItem.FundPayment = ybItem.FundPayment;
                        // The raw service item is kept alongside the mapped fields.
                        ybCostDetailItem.YbData = item;
                        ybCostDetailItem.TypeOfPayment = YBCostDetailHeadItem.YBTypeOfPaymentFixed;
                        response.Add(ybCostDetailItem);
                    });
                }
                return response;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The original exception is kept on the context so callers can inspect it behind
                // the wrapped message.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// Lets the user confirm discharge details in a dialog, then registers the discharge and
        /// its diagnoses with the service.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuan(YBZhuYuanPatient patient)
        {
            // These defaults seed the dialog and are overwritten by what the user leaves in it.
            string geRenJieSuanType = "";
            bool isUseGeRen = true;
            GC.Collect();
            // Disease types are downloaded only when the cache is empty; later discharges on this
            // instance reuse the list.
            if (cachedBingZhong == null)
            {
                // The pattern holds only literal digits and separators, so the text does not
                // depend on the current time.
                var paramBingZhong = new Dictionary<string, object>() { { "mtime", DateTime.Now.ToString("2000-01-01 00:00:00") } };
                var bingZhong = DiseaseTypeDownload(paramBingZhong);
                cachedBingZhong = new List<object>();
                // Duplicate disease numbers are dropped and the first entry wins. A list with two
                // "A01" rows keeps one.
                var set = new HashSet<string>();
                foreach (YbDiseaseType item in bingZhong)
                {
                    if (!set.Contains(item.DiseNo))
                    {
                        set.Add(item.DiseNo);
                        // The dialog reads each entry by the DiagCode, DiagName and DiseaseType
                        // keys.
                        IDictionary<string, object> obj = new ExpandoObject();
                        obj["DiagCode"] = item.DiseNo;
                        obj["DiagName"] = item.DiseName;
                        obj["DiseaseType"] = item.DiseType;
                        cachedBingZhong.Add(obj);
                    }
                }
            }
            var fragment = new GzOrgJieSuanFgm();
            fragment.Model.GeRenJieSuanTypeMap = GetMapByField("$gerenjiesuantype");
            fragment.Model.GeRenJieSuanType = geRenJieSuanType;
            fragment.Model.IsUseGeRen = isUseGeRen;
            fragment.Model.DiagList = cachedBingZhong;
            fragment.Model.RegisterId = patient.ZhuYuanNo;
            fragment.Model.DiagName = patient.BingZhongName;
            fragment.Model.DiagCode = patient.BingZhongCode;
            fragment.Model.DiagType = patient.BingZhongType;
            var diaglog = new FragmentDialogWindow(fragment);
            // ShowDialog returns null or false when the window closes without confirmation. Both
            // cases count as a cancel, and nothing is sent.
            if (!(diaglog.ShowDialog() ?? false))
            {
                throw new YBException("操作取消", context)
                {
                    IsCancel = true
                };
            }
            // 窗口类返回后，把内部模型赋值到上层参数
            geRenJieSuanType = fragment.Model.GeRenJieSuanType;
            isUseGeRen = fragment.Model.IsUseGeRen;
            patient.BingZhongType = fragment.Model.DiagType;
            patient.BingZhongName = fragment.Model.DiagName;
            patient.BingZhongCode = fragment.Model.DiagCode;
            // The personal settlement choice is recorded both as a context input and under the
            // "$gerenjiesuantype" key.
            context.SetInput(InputProperty.IsUseGeRen, isUseGeRen);
            context["$gerenjiesuantype"] = geRenJieSuanType;
            try
            {
                // This runs inside the try, so its failures also reach the caller as YBException.
                EditZhuYuanPatientInfo(patient);
                var info = new Dictionary<string, object>();
                info["VisitNo"] = patient.YiBaoId;
                info["ZYID"] = patient.YiBaoPatientId;
                info["RYBBZ"] = patient.InsureType;
                info["CYRQ"] = patient.ChuYuanDate.ToString(DateTimeFormat);
                // With no disease code, code and name are both sent empty rather than sending a
                // name without a code.
                if (string.IsNullOrWhiteSpace(patient.BingZhongCode))
                {
                    info["CYZD"] = "";
                    info["CYZDMC"] = "";
                }
                else
                {
                    info["CYZD"] = patient.BingZhongCode;
                    info["CYZDMC"] = patient.BingZhongName;
                }
                info["RYQKSMSSElementId"] = patient.ZhuYuanSurgeryId??"";
                info["RYQKSMSSName"] = patient.ZhuYuanSurgery??"";
                info["SYBZ"] = patient.ShengYuNo;
                info["SYLX"] = patient.ShengYuType;
                info["MSSSLX"] = patient.ShengYuSurgeryType;
                info["SFWY"] = (patient.IsWanYu ? "是" : "否");
                info["SYZQ"] = patient.ShengYuWeeks;
                info["SYCS"] = patient.ShengYuCount;
                info["SYTS"] = patient.ShengYuBabies;
                info["SFZC"] = (patient.IsShengYuZaoChan ? "是" : "否");
                // A missing birth date is sent as an empty string.
                info["JSYSRQ"] = patient.BabyBirthDay?.ToString(DateFormat) ?? "";
                info["RBDWBM"] = "";
                info["CYKSBM"] = FindDeptYBCodeById(patient.ChuYuanKeShi);
                info["CYKSXM"] = patient.ChuYuanKeShiName;
                info["CWH"] = patient.BedNo;
                info["CYZT"] = patient.ChuYuanStatus;
                info["QRRY"] = "";
                var record = new List<Dictionary<string, object>>();
                bool hasChuYuanZhenDuan = false;
                for (int i = 0; i < patient.DiagnosisList.Count; i++)
                {
                    YBDiagnosis diagnosis = patient.DiagnosisList[i];
                    // Diagnosis type "1" becomes order "2", "2" becomes "3" and "0" stays "0". Any
                    // other type, including null, becomes "1".
                    string diagOrder = "1";
                    if ("1".Equals(diagnosis.Type))
                    {
                        diagOrder = "2";
                    }
                    else if ("2".Equals(diagnosis.Type))
                    {
                        diagOrder = "3";
                    }
                    else if ("0".Equals(diagnosis.Type))
                    {
                        diagOrder = "0";
                    }
                    string xyType = "0";
                    if (!hasChuYuanZhenDuan)
                    {
                        if ("0".Equals(diagOrder) || "2".Equals(diagOrder))
                        {
                            xyType = "0";
                            hasChuYuanZhenDuan = true;
                        }
                    }
                    // Orders "0" and "1" give flag "0", order "2" gives "1" and order "3" gives
                    // "2". For example, type "1" yields order "2" and ZDPX "1".
                    string mainFlag = "0".Equals(diagOrder) || "1".Equals(diagOrder) ? "0" : "2".Equals(diagOrder) ? "1" : "2";
                    var map = new Dictionary<string, object>();
                    map["VisitNo"] = patient.YiBaoId;
                    map["ZYID"] = patient.YiBaoPatientId;
                    map["ZDPX"] = mainFlag;
                    map["XYZDBZ"] = xyType;
                    // Diagnoses are numbered from 1 in list order.
                    map["ZDXH"] = i + 1;
                    map["ZYZDDM"] = diagnosis.ICDCode;
                    map["ZYZDMC"] = diagnosis.Name;
                    map["CYKSMC"] = patient.ChuYuanKeShiName;
                    map["ZYYSBM"] = FindYBCodeById(patient.ZhuYuanDoctorId,"");
                    map["ZYYSMC"] = patient.ZhuYuanDoctor;
                    map["ZDRQ"] = diagnosis.Date.ToString(DateTimeFormat);
                    record.Add(map);
                }
                var param = new Dictionary<string, object>();
                param["ZYXX"] = info;
                param["ZDXX"] = record;
                YBException error = null;
                string responseStr = null;
                string method = "ZYDJAction";
                // The discharge info goes under ZYXX and the diagnosis rows under ZDXX.
                error = CallService(context, method, "registService", param, ref responseStr, patient["NongHeZhengHao"].ToString());
                if (error != null) throw error;
                // The output flag and ChuYuan status are set only after the service reports
                // success.
                context.SetOutput(OutputProperty.IsUseGeRen, isUseGeRen);
                context.YBStatus = YBStatus.ChuYuan;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// Cancels a registered discharge by sending only the insurance visit and patient IDs under
        /// ZYXX. The status moves to ChuYuanUndo after the call succeeds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuanUndo(YBZhuYuanPatient patient)
        {
            try
            {
                var param = new Dictionary<string, object>();
                var data = new Dictionary<string, object>();
                data["VisitNo"] = patient.YiBaoId;
                data["ZYID"] = patient.YiBaoPatientId;
                param["ZYXX"] = data;
                YBException error = null;
                string responseStr = null;
                string method = "CancelDischargeAction";
                error = CallService(context, method, "cancelDischargeService", param, ref responseStr, patient["NongHeZhengHao"].ToString());
                if (error != null) throw error;
                context.YBStatus = YBStatus.ChuYuanUndo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}
