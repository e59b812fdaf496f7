/*
 * Withdraws the tracing codes of the selected outpatient record through the health-insurance API,
 * one request per code. It checks the record and its codes, asks the user to confirm, and then
 * sends each request with a loading message showing. Afterwards it shows a summary and clears the
 * record's codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        public async void BtnDelete()
        {
            var patient = this.Patient;
            var rec = SelectedRec;
            // Throwing, rather than returning, means the caller gets an exception when no record
            // is selected or its status is 1.
            if (rec == null || rec.Status == 1 || rec.Status == 1)
            {
                throw new Exception("请查询要撤销的单据信息！");
            }

            // A null code list becomes empty, so the count check below returns early whenever
            // Quantity is zero or more. For example, Quantity 2 with 3 codes goes on, but with 2
            // codes it stops.
            List<object> codes = (List<object>)rec.TracingCodes ?? new List<object>();
            if (codes.Count <= rec.Quantity)
            {
                ShowSuccessMsg("");
                return;
            }

            // Only entries for which HasNoValue returns true are sent. If there are none, the
            // method stops before asking the user to confirm.
            var pending = codes.FindAll(HasNoValue);
            var total = pending.Count();
            if (total == 0)
            {
                ShowSuccessMsg("");
                return;
            }

            if (!WdWinUtils.WinConfirm(string.Format("确定撤销吗？", total), "撤销门诊信息"))
            {
                return;
            }

            int failed = 0;
            string lastError = null;
            int i = 1;
            // Codes are withdrawn one at a time, each awaited before the next. A failed call is
            // counted and its message kept, so the remaining codes are still sent.
            foreach (dynamic item in pending)
            {
                MgrPanelVm.Loading?.Show(string.Format("正在处理，请稍候...", i++, total));
                try
                {
                    var hBody = new Dictionary<string, object>();
                    hBody.Add("P_OutpatientId", patient.Id);
                    hBody.Add("P_OutpatientNo", item.OutPatientNo);
                    hBody.Add("P_OperatorCode", item.TracingCode + "");
                    hBody.Add("yb_break_reason", item.Reason);
                    hBody.Add("yb_break_user", item.OperatorName);
                    await HuaXinYbApi.DeleteTracingCode(hBody);
                }
                catch (Exception ex)
                {
                    failed++;
                    lastError = ex.Message;
                }
            }

            MgrPanelVm.Loading?.Hide();
            // The summary is built from the counters. For example, with total 5 and failed 2 it
            // reports 5, 3 and 2, followed by the last error message.
            ShowSuccessMsg(failed > 0
                ? string.Format("撤销完成：共{0}条，成功{1}条，失败{2}条。{3}", total, total - failed, failed, lastError)
                : string.Format("撤销成功！", total, total - failed));
            // This runs after every attempt, even when some calls failed. Assigning SelectedRec to
            // itself calls its setter again.
            SelectedRec.TracingCodes = null;
            SelectedRec = SelectedRec;
        }
    }
}
