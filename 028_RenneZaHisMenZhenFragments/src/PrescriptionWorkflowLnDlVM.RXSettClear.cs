/*
 * Both handlers undo the insurance settlement of the patient visit selected in the list. Each one
 * checks the visit's Status and builds a parameter dictionary for a synchronous CallService step.
 * It then posts to rxtyhiInsurCancel with fields copied from that step's result, and on success
 * re-runs CommandQuery. A loading indicator is shown between steps and hidden in each finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        /// <summary>
        /// Runs a settlement query first and then a cancel request with request_type 6. As async
        /// void, it cannot be awaited by callers, so its own catch block is the only handler for
        /// its errors.
        /// </summary>
        public async void RXSettClear()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择结账的病人");
                return;
            }
            // Any status of 4 or above goes on, so a visit with status 5 passes here, while
            // RXUndoFee needs exactly 4.
            if (SelMdtrtInfoItem.Status < 4)
            {
                Messager?.Warning("未就诊病人无需取消结账");
                return;
            }

            try
            {
                // The values come from the selected visit, plus the organisation code of the
                // current session.
                var param = new Dictionary<string, object>();
                param["hi_rx_no"] = SelMdtrtInfoItem.HiRxNo;
                param["fixmedins_code"] = RenneZa.His.Common.His.his.PointOrgCode;
                param["mdtrt_id"] = SelMdtrtInfoItem.MdtrtId;
                param["psn_name"] = SelMdtrtInfoItem.PatnName;
                param["psn_cert_type"] = SelMdtrtInfoItem.PsnCertType;
                param["certno"] = SelMdtrtInfoItem.Certno;

                Loading?.Show("正在查询是否存在结账信息");
                var res = CallService(rxSetlInfoQuery, "callSbyyRxSetlInfoQuery", param, "");
                // A null result ends the method quietly, and the finally block still hides the
                // loading indicator.
                if (res == null) return;

                Loading?.Show("正在取消医保结账");
                var hi_rx_no = res.Value<string>("hi_rx_no");
                var from_date = res.Value<string>("fsetl_dept_time");
                var modeAppFlag = res.Value<string>("mode_app_flag");
                var morno = res.Value<string>("rel_rgst_no");
                var pollid = res.Value<string>("poll_id");
                var xmlDocSlg = res.Value<string>("xml_doc");

                // The summary is built from the query result and shown in a dialog before the
                // method decides whether to cancel.
                var sb = new StringBuilder();
                sb.Append("医疗结算ID").Append("： ").AppendLine(hi_rx_no);
                sb.Append("当前时间").Append("： ").AppendLine(from_date);
                sb.Append("接口模式").Append("： ").AppendLine(morno);
                sb.Append("登记号").Append("： ").AppendLine(xmlDocSlg);
                WdWinUtils.Alert(sb.ToString(), "提示");

                // Only a poll_id equal to "1" lets the cancel go out; null or any other value
                // stops after the dialog.
                if (!"1".Equals(pollid))
                    return;

                // mode_app_flag and rel_rgst_no are passed on from the query result, tying the
                // cancel to the settlement that was found.
                var resp = await ServiceRequestV2.Post(rxtyhiInsurCancel)
                .Json()
                .Add("mz_ghsy_sim_id", SelMdtrtInfoItem.RxNo)
                .Add("request_type", 6)
                .Add("mode_app_flag", modeAppFlag)
                .Add("rel_rgst_no", morno)
                .Add("poll_id", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync("");

                // A failed response is raised here, so the patient list is not refreshed
                // afterwards.
                if (resp.Status)
                {
                    Messager.Success("处方结账取消成功");
                }
                else
                {
                    throw new Exception(resp.Message);
                }

                // Reached only after success, because a failed response throws before this point.
                CommandQuery?.Execute(null);
            }
            catch (Exception ex)
            {
                // Errors here go to a modal dialog, while RXUndoFee sends them to Messager.
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Refunds the visit through CallService, then posts the same cancel endpoint with
        /// request_type 7. Unlike RXSettClear, it has no poll_id check before the cancel.
        /// </summary>
        public async void RXUndoFee()
        {
            if (SelMdtrtInfoItem == null)
            {
                Messager?.Warning("请选择结账的病人");
                return;
            }
            if (SelMdtrtInfoItem.Status != 4)
            {
                Messager?.Warning("未结账病人无需退费");
                return;
            }

            try
            {
                // The logged-in doctor must be found, because its Name and IdNo fill the operator
                // and certificate fields below.
                var doc = HisUtils.FindDoctorById(RenneZa.His.Common.His.his.DoctorIdString);
                if (doc == null)
                {
                    Messager?.Warning("医生异常，请重新登录后再试");
                    return;
                }

                var param = new Dictionary<string, object>();
                param["hi_rx_no"] = SelMdtrtInfoItem.HiRxNo;
                param["fixmedins_code"] = RenneZa.His.Common.His.his.PointOrgCode;
                param["opter_id"] = SelMdtrtInfoItem.DrCode;
                param["opter_name"] = doc.Name;
                param["mdtrt_cert_type"] = "02";
                param["mdtrt_cert_no"] = doc.IdNo;
                param["drug_type"] = "00";
                // The refund time is the local clock, formatted with DateTimeUtil.DateFormatLong.
                param["rfnd_time"] = DateTime.Now.ToString(DateTimeUtil.DateFormatLong);

                Loading?.Show("正在退款");
                var res = CallService(rxUndo, "callRxUndoMedVIPHDServer", param, "");
                if (res == null) return;

                Loading?.Show("正在取消医保结账");
                var modeAppFlag = res.Value<string>("mode_app_flag");
                var relRgstNo = res.Value<string>("rel_rgst_no");

                // The mode flag and registration number come from the refund result, not from the
                // selected visit.
                var resp = await ServiceRequestV2.Post(rxtyhiInsurCancel)
                    .Json()
                    .Add("mz_ghsy_sim_id", SelMdtrtInfoItem.RxNo)
                    .Add("request_type", 7)
                    .Add("mode_app_flag", modeAppFlag)
                    .Add("rel_rgst_no", relRgstNo)
                    .Add("poll_id", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync("");

                if (resp.Status)
                {
                    Messager.Success("处方结账取消成功");
                }
                else
                {
                    throw new Exception(resp.Message);
                }

                // Refreshes the list so the visit's changed status is shown.
                CommandQuery?.Execute(null);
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
