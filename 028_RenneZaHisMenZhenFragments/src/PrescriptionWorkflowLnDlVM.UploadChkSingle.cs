/*
 * Handles three commands on the prescription list: uploading the selected prescription, printing
 * it, and querying prescriptions by date. Each handler shows the shared Loading indicator and
 * hides it in finally, and shows failures through Messager. An upload fetches the stored tables
 * for the selected item and flattens them into one payload for
 * outpatient_upload_prescription_info. When the call returns a reply, the handler saves status 2
 * and the returned ids, then reruns CommandQuery. The query replaces MdtrtInfoList with the rows
 * found between QueryBeginDate and QueryEndDate.
 */
using HC.View;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        //for single
        internal async void UploadChkSingle(object sender)
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择要上传的条目");
                return;
            }

            // A successful upload writes status 2 back to the server, so items at 2 or higher are
            // refused here and lower statuses can be uploaded.
            if (SelMdtrtInfoItem.Status >= 2)
            {
                Messager?.Warning("请勿重复上传");
                return;
            }

            try
            {
                Loading?.Show("加载数据中");
                // One GET returns several tables at once, and each one is read by its table name.
                var svRes = await ServiceRequestV2.Get("GetPrescriptionInfoByRxNo").Arg("registerId", SelMdtrtInfoItem.RegisterId).Arg("rxNo", SelMdtrtInfoItem.RxNo).Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
                // If the prescription row is missing, mdtrtInfo is null and reading it in the
                // payload throws; the catch below reports that error.
                var mdtrtInfo = svRes.One<PwPrescription>("dbo.PwPrescription");
                var mediMdtrtRela = svRes.One<PwMdtrtInfo>("dbo.PwMdtrtInfo");
                var prscDrug = svRes.List<PwDrugDetail>("dbo.PwDrugDetail");
                var diseInfo = svRes.List<PwDiseInfo>("dbo.PwDiseInfo");

                // Null text fields become "" so that every key is always sent. A missing
                // max_rept_cnt becomes "0", while a missing repted_cnt or mininrv_days becomes "".
                // For rx_doscnt, string.Concat of a null value gives "", so an absent dose count
                // is also sent as "". The nested drugInfo, mdtrtInfo and diseInfo values are built
                // by the Get* helpers.
                var mdtrtInput = new Dictionary<string, object>
                {
                    {"mdtrt_cert_type",mdtrtInfo.MdtrtCertType??"" },
                    {"mdtrt_cert_no",mdtrtInfo.MdtrtCertNo??"" },
                    {"card_sn",mdtrtInfo.CardSn??"" },
                    {"ecToken",mdtrtInfo.EcToken??"" },
                    {"authno",mdtrtInfo.AuthNo??"" },
                    {"biz_type_code",mdtrtInfo.BizTypeCode??"" },
                    {"insu_plc_no",mdtrtInfo.InsuPlcNo??"" },
                    {"mdtrtarea_no",mdtrtInfo.MdtrtareaNo??"" },
                    {"rx_no",mdtrtInfo.RxNo??"" },
                    {"init_rx_no",mdtrtInfo.InitRxNo??"" },
                    {"rx_type_code",mdtrtInfo.RxTypeCode??"" },
                    {"prsc_time",mdtrtInfo.PrscTime.ToString(DateTimeUtil.DateFormatLong) },
                    {"rx_drug_cnt",mdtrtInfo.RxDrugCnt.ToString()??"" },
                    {"rx_used_way_codg",mdtrtInfo.RxUsedWayCodg??"" },
                    {"rx_used_way_name",mdtrtInfo.RxUsedWayName??"" },
                    {"rx_frqu_codg",mdtrtInfo.RxFrquCodg??"" },
                    {"rx_frqu_name",mdtrtInfo.RxFrquName??"" },
                    {"rx_dosunt",mdtrtInfo.RxDosunt??"" },
                    {"rx_doscnt",!string.IsNullOrWhiteSpace(string.Concat(mdtrtInfo.RxDoscnt))?mdtrtInfo.RxDoscnt.ToString():"" },
                    {"rx_drord_dscr",mdtrtInfo.RxDrordDscr??"" },
                    {"vali_days",mdtrtInfo.ValiDays.ToString()??"" },
                    {"vali_end_time",mdtrtInfo.ValiEndTime.ToString(DateTimeUtil.DateFormatLong) },
                    {"rept_flag",mdtrtInfo.ReptFlag??"" },
                    {"max_rept_cnt",mdtrtInfo.MaxReptCnt.HasValue?mdtrtInfo.MaxReptCnt.ToString()??"" :"0"},
                    {"repted_cnt",mdtrtInfo.ReptdCnt.HasValue?mdtrtInfo.ReptdCnt.ToString()??"":""},
                    {"mininrv_days",mdtrtInfo.MininrvDays.HasValue?mdtrtInfo.MininrvDays.ToString()??"":""},
                    {"rx_cotn_flag",mdtrtInfo.RxCotnFlag??"" },
                    {"long_rx_flag",mdtrtInfo.LongRxFlag??"" },
                    {"drugInfo", GetDrugDetail(prscDrug) },
                    {"mdtrtInfo", GetMdtrtInfo(mediMdtrtRela) },
                    {"diseInfo", GetDiseInfo(diseInfo)},
                };

                Loading?.Show("上传处方数据中");
                // CallService gets the upload call, the payload and the insurance place number. A
                // null reply skips the write-back, and no message is shown for it.
                var jobject = CallService(uploadChk, "outpatient_upload_prescription_info", mdtrtInput, mdtrtInfo.InsuPlcNo);

                if (jobject != null)
                {
                    // Stores status 2 for the rx number, with the reply's uploadId and its
                    // rdmInstruid value saved as rdmInstruId.
                    var refrsh = await ServiceRequestV2.Post("UploadPrescriptionInfo").Json()
                        .Add("rxNo", SelMdtrtInfoItem.RxNo)
                        .Add("status", 2)
                        .Add("uploadId", jobject.Value<string>("uploadId"))
                        .Add("rdmInstruId", jobject.Value<string>("rdmInstruid"))
                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                        .RequestAsync();

                    if (refrsh.Status)
                    {
                        Messager?.Success("上传处方信息成功");
                    }
                    else
                    {
                        // Throwing sends the server's message to the catch, so it appears as an
                        // error and CommandQuery is not run.
                        throw new Exception(refrsh.Message);
                    }
                    // Reloads the list so the item's new status is shown.
                    CommandQuery?.Execute(null);
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                // Runs after success and after failure; the early returns above come before
                // Loading is shown.
                Loading?.Hide();
            }
        }

        internal async void btnPreview_Click(object sender)
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择要上传的条目");
                return;
            }
            try
            {
                Loading?.Show("加载数据中");
                var dic = new Dictionary<string, object>();
                dic.Add("registerId", SelMdtrtInfoItem.RegisterId);
                dic.Add("rxNo", SelMdtrtInfoItem.RxNo);
                // The report is looked up from ModuleId and _reptName, and it receives registerId
                // and rxNo as its parameters.
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, _reptName), dic);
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
        /// 查询
        /// </summary>
        public async void QueryMdtrtInfoList(object sender)
        {
            try
            {
                Loading?.Show("加载数据中");
                // The list is cleared first, so an empty result or an error leaves it null rather
                // than showing old rows.
                MdtrtInfoList = null;
                // The date bounds are passed through DateTimeToStart and DateTimeToEnd and sent as
                // text, together with the hospital code.
                var res = await ServiceRequestV2.Get("GetPrescriptionList").Arg("begin", DateTimeUtil.DateTimeToStart(QueryBeginDate).ToString()).Arg("end", DateTimeUtil.DateTimeToEnd(QueryEndDate).ToString()).Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestList<Dictionary<string, object>>("outpatient/prescription/search_prescription");
                if (res != null && res.Count > 0)
                {
                    // Rows come back as dictionaries. ParseCameCaseList splits their keys on '_'
                    // and maps them to PwMdtrtInfoVm.
                    var arr = DbDataConvert.ParseCameCaseList<PwMdtrtInfoVm>(res, '_');
                    MdtrtInfoList = new ObservableCollection<PwMdtrtInfoVm>(arr);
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
    }
}
