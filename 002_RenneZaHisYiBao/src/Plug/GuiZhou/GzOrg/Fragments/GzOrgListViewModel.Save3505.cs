/*
 * Handles saving a change to the selected tracing code on the selected follow-up record. It reads
 * the shared Patient, SelectedRec and SelectedTracingCode properties and runs guard checks. After
 * the user confirms, it sends the patient id and tracing-code fields to
 * GzOrgYbApi.DeleteTracingCode. It then clears the record's Records and reassigns SelectedRec.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Controls;
using System.Windows;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel: ListViewModel<object>
    {
   
    
        /// <summary>
        /// Being async void, callers cannot await it, so every failure is caught here.
        /// </summary>
        public async void Save3505()
        {
            try
            {
                var patient = Patient;
                var rec = SelectedRec;
                var tracingCode = SelectedTracingCode;
                if (tracingCode == null)
                {
                    this.ShowSuccessMsg("请选择待修改随访记录");
                    return;
                }
                // The null check short-circuits before Status is read, so a missing record is
                // rejected without a null dereference.
                var readOnly = rec == null || rec.Status == 1;
                readOnly = readOnly || rec.Status == 1;

                if (readOnly)
                {
                    this.ShowSuccessMsg("当前记录不允许修改");
                    return;
                }

                // A null Records becomes an empty list, so the count check below rejects it.
                var records = (List<object>)rec.Records ?? new List<object>();
                // For example, with 3 records an Id of 3 is rejected and 2 passes.
                if (records.Count <= rec.Id)
                {
                    this.ShowSuccessMsg("当前记录不存在");
                    return;
                }

                var result = WdWinUtils.WinConfirm("确定要修改此随访记录信息？", "确定");
                if (!result)
                    return;
                // Appending an empty string sends tracingType as text.
                Dictionary<String, Object> deleltaArg = new Dictionary<String, Object>
                {
                    {"patientFlowId",patient.Id},
                    {"tracingNumber",tracingCode.TracingNumber},
                    {"tracingType",tracingCode.TracingType + ""},
                    {"remark",tracingCode.Remark},
                    {"tracingIndex",tracingCode.TracingIndex}
                };

                await GzOrgYbApi.DeleteTracingCode(deleltaArg);
                this.ShowSuccessMsg("修改成功");
                // SelectedRec is then assigned to itself so its setter runs again with the cleared
                // Records.
                this.SelectedRec.Records = null;
                this.SelectedRec = this.SelectedRec;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("修改失败:" + ex.Message, IconType.Error);
            }
        }
    }
}
