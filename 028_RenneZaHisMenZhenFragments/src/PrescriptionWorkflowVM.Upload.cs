/*
 * Adds four async void commands to the prescription workflow view: upload the selected
 * prescription, print it as a report, reload the list for a date range, and query its settlement
 * details. Each command reads the selected record from SelMdtrtInfoItem, shows a loading message,
 * and hides it in finally, so the indicator clears on both success and failure. Upload and query
 * build parameters, pass them to CallService with a code string, and only on a non-null reply post
 * a status update back to the server and re-run CommandQuery to refresh the list. Exceptions are
 * caught and shown to the user, because an async void method has no caller that could observe
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.ViewModel;
using Renneza.Service.Client;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using System.Windows.Controls;
using Renneza.Service.Client.Data;
using System.Dynamic;
using RenneZa.DocView;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// Uploads the selected record only when its Status is below 2. Status 2 is the sendStatus
        /// this method writes after a successful upload, so an uploaded record is refused on a
        /// second attempt.
        /// </summary>
        async void upload()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择一条记录");
                return;
            }
            if (SelMdtrtInfoItem.Status >= 2)
            {
                Messager?.Warning("已上传，不能重复上传");
                return;
            }
            try
            {
                Loading?.Show("处方数据准备中...");
                // One request returns the prescription header, visit info, drug lines and
                // diagnosis list, keyed by registerId, rxNo and the hospital code.
                var res = await ServiceRequestV2.Get("prescriptionWorkflow/upload-prescription")
                .Arg("registerId", SelMdtrtInfoItem.RegisterId)
                .Arg("rxNo", SelMdtrtInfoItem.RxNo)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
                var pwPrescription = res.One<PwPrescription>("pwPrescription", true);
                var pwMdtrtInfo = res.One<PwMdtrtInfo>("pwMdtrtInfo",true);
                var drugDetails = res.List<PwDrugDetail>("drugDetails", true);
                var diseInfos = res.List<PwDiseInfo>("diseInfos", true);

                // Builds a flat payload with snake_case keys. A null string field is sent as "" so
                // that every key is always present, and date fields are formatted with
                // DateTimeUtil.DateFormatLong.
                var mdtrt = new Dictionary<string, object>();
                mdtrt["mdtrt_cert_type"] = pwPrescription.MdtrtCertType ?? "";
                mdtrt["mdtrt_cert_no"] = pwPrescription.MdtrtCertNo ?? "";
                mdtrt["card_sn"] = pwPrescription.CardSn ?? "";
                mdtrt["ecToken"] = pwPrescription.EcToken ?? "";
                mdtrt["auth_no"] = pwPrescription.AuthNo ?? "";
                mdtrt["biz_type_code"] = pwPrescription.BizTypeCode ?? "";
                mdtrt["insu_plac_no"] = pwPrescription.InsuPlcNo ?? "";
                mdtrt["mdtrtarea_no"] = pwPrescription.MdtrtareaNo ?? "";
                mdtrt["rx_no"] = pwPrescription.RxNo ?? "";
                mdtrt["init_rx_no"] = pwPrescription.InitRxNo ?? "";
                mdtrt["rx_type_code"] = pwPrescription.RxTypeCode ?? "";
                mdtrt["prsc_time"] = pwPrescription.PrscTime.ToString(DateTimeUtil.DateFormatLong);
                mdtrt["rx_drug_cnt"] = pwPrescription.RxDrugCnt.ToString() ?? "";
                mdtrt["rx_used_way_codg"] = pwPrescription.RxUsedWayCodg ?? "";
                mdtrt["rx_used_way_name"] = pwPrescription.RxUsedWayName ?? "";
                mdtrt["rx_frqu_codg"] = pwPrescription.RxFrquCodg ?? "";
                mdtrt["rx_frqu_name"] = pwPrescription.RxFrquName ?? "";
                mdtrt["rx_dosunt"] = pwPrescription.RxDosunt ?? "";
                // For nullable counts an empty value becomes "" instead of dropping the key. For
                // example, a null RxDoscnt gives "" and a value of 2 gives "2"; the same pattern
                // applies to the repeat and interval fields below.
                mdtrt["rx_doscnt"] = pwPrescription.RxDoscnt.HasValue ? pwPrescription.RxDoscnt.ToString() ?? "" : "";
                mdtrt["rx_drord_dscr"] = pwPrescription.RxDrordDscr ?? "";
                mdtrt["vali_days"] = pwPrescription.ValiDays.ToString() ?? "";
                mdtrt["vali_end_time"] = pwPrescription.ValiEndTime.ToString(DateTimeUtil.DateFormatLong);
                mdtrt["rept_flag"] = pwPrescription.ReptFlag ?? "";
                mdtrt["max_rept_cnt"] = pwPrescription.MaxReptCnt.HasValue ? pwPrescription.MaxReptCnt.ToString() ?? "" : "";
                // The rept_cnt key is filled from ReptdCnt.
                mdtrt["rept_cnt"] = pwPrescription.ReptdCnt.HasValue ? pwPrescription.ReptdCnt.ToString() ?? "" : "";
                mdtrt["mininrv_days"] = pwPrescription.MininrvDays.HasValue ? pwPrescription.MininrvDays.ToString() ?? "" : "";
                mdtrt["rx_cotn_flag"] = pwPrescription.RxCotnFlag ?? "";
                mdtrt["long_rx_flag"] = pwPrescription.LongRxFlag ?? "";
                // The nested sections come from GetDrugDetail, GetMdtrtInfo and GetDiseInfo and
                // are stored as values inside the same dictionary.
                mdtrt["drug_detail"] = GetDrugDetail(drugDetails);
                mdtrt["mdtrt_info"] = GetMdtrtInfo(pwMdtrtInfo);
                mdtrt["dise_info"] = GetDiseInfo(diseInfos);
                Loading?.Show("处方数据准备完成,上传底层处方中...");
                // CallService runs synchronously here. A null reply ends the method without a
                // status update or a success message, and the list is not refreshed.
                JObject jObject = CallService(uploadChk, "084003", mdtrt);
                if (jObject != null)
                {
                    // Marks the record as sent (status 2) and stores the returned
                    // prescriptionNumber, plus hiRxno under the name reimbursCode.
                    var result = await ServiceRequestV2.Post("prescriptionWorkflow/prescriptionSendStatus/update")
                        .Json()
                        .Add("rxNo", SelMdtrtInfoItem.RxNo)
                        .Add("sendStatus", 2)
                        .Add("prescriptionNumber", jObject.Value<string>("prescriptionNumber"))
                        .Add("reimbursCode", jObject.Value<string>("hiRxno"))
                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();
                    if (result.Status)
                    {
                        Messager?.Success("上传成功");
                    }
                    else
                    {
                        // A failed status update is turned into an exception so the catch block
                        // shows its message; the refresh below is then skipped.
                        throw new Exception(result.Message);
                    }
                    // Re-running the query reloads the list so the new Status takes effect, which
                    // also blocks a repeat upload.
                    CommandQuery?.Execute(null);
                }
            }
            catch(Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Prints the report resolved from ModuleId and _reptName, passing registerId and rxNo.
        /// Unlike upload, it does not check Status.
        /// </summary>
        async void printerPrescription()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择一条记录");
                return;
            }
            try
            {
                Loading?.Show("报表数据准备中...");
                var args = new Dictionary<string, object>();
                args.Add("registerId", SelMdtrtInfoItem.RegisterId);
                args.Add("rxNo", SelMdtrtInfoItem.RxNo);
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, _reptName), args);
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Reloads the prescription list for the chosen date range.
        /// </summary>
        async void downPrescription()
        {
            try
            {
                Loading?.Show("查询中...");
                // The list is cleared first, so an empty result or a failed request leaves
                // MdtrtInfoList null rather than showing stale rows.
                MdtrtInfoList = null;
                // The begin date is moved to the start of its day and the end date to the end of
                // its day, so the whole of both boundary days is included.
                var result = await ServiceRequestV2.Get("prescriptionWorkflow/query-prescription-list")
                .Arg("beginDate", DateTimeUtil.DateTimeToStart(QueryBeginDate).ToString())
                .Arg("endDate", DateTimeUtil.DateTimeToEnd(QueryEndDate).ToString())
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestList<Dictionary<string, object>>("prescriptionList");
                if (result != null && result.Count > 0)
                {
                    // Converts the raw dictionaries into PwMdtrtInfoVm through camel-case key
                    // parsing, then wraps them in a new ObservableCollection for binding.
                    var tmpList = DbDataConvert.ParseCameCaseList<PwMdtrtInfoVm>(result);
                    MdtrtInfoList = new ObservableCollection<PwMdtrtInfoVm>(tmpList);
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Queries settlement info and is allowed only when Status is at least 4. For example, a
        /// record at status 3 gets a warning and no request is made.
        /// </summary>
        async void queryHiRxInfo()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择一条记录");
                return;
            }
            if (SelMdtrtInfoItem.Status < 4)
            {
                Messager?.Warning("未电子处方结算完成！");
                return;
            }

            try
            {
                // These keys are camelCase, unlike the snake_case upload payload.
                var param = new Dictionary<string, object>();
                param["hiRxno"] = SelMdtrtInfoItem.HiRxNo;
                param["pointOrgCode"] = RenneZa.His.Common.His.his.PointOrgCode;
                param["mdtrtId"] = SelMdtrtInfoItem.MdtrtId;
                param["rxCertHolder"] = SelMdtrtInfoItem.PatnName;
                param["psnCertType"] = SelMdtrtInfoItem.PsnCertType;
                param["certno"] = SelMdtrtInfoItem.Certno;
                Loading?.Show("待遇信息查询中...");
                // As in upload, a null reply skips the display, the status update and the refresh.
                JObject jObject = CallService(rxSetlInfoQuery, "084121", param);
                if (jObject != null)
                {
                    Loading?.Show("查询处方结算信息中...");
                    string hiRxNo = jObject.Value<string>("hiRxno");
                    string prscCertValiFlag = jObject.Value<string>("prscCertValiFlag");
                    string prescriptionNumber = jObject.Value<string>("prescriptionNumber");
                    string reimbursCode = jObject.Value<string>("reimbursCode");
                    string updateStatus = jObject.Value<string>("updateStatus");
                    string validPeriodPrescription = jObject.Value<string>("validPeriodPrescription");
                    // Only four of the returned fields are displayed. prescriptionNumber and
                    // updateStatus are not shown but are used for the update below.
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append("处方外部网上结算编码：").Append("  ").AppendLine(hiRxNo);
                    stringBuilder.Append("是否可结算/报销凭证：").Append("  ").AppendLine(prscCertValiFlag);
                    stringBuilder.Append("医保服务事项编码：   ").Append("  ") .AppendLine(reimbursCode);
                    stringBuilder.Append("电子处方有效期：     ").Append("  ").AppendLine(validPeriodPrescription);
                    WdWinUtils.Alert(stringBuilder.ToString(), "错误");
                    // The record moves to sendStatus 6 only when updateStatus is exactly "1". Any
                    // other value leaves it unchanged, although the list is still refreshed.
                    if ("1".Equals(updateStatus))
                    {
                        var result = await ServiceRequestV2.Post("prescriptionWorkflow/prescriptionSendStatus/update")
                        .Json()
                        .Add("rxNo", SelMdtrtInfoItem.RxNo)
                        .Add("sendStatus", 6)
                        .Add("prescriptionNumber", prescriptionNumber)
                        .Add("reimbursCode", reimbursCode)
                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();

                        // A failed update here shows nothing, whereas upload raises an error in
                        // the same case.
                        if (result.Status)
                        {
                            Messager.Success("上传成功");
                        }
                    }
                    CommandQuery?.Execute(null);
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown in a modal alert instead of through Messager, unlike the
                // other commands.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
