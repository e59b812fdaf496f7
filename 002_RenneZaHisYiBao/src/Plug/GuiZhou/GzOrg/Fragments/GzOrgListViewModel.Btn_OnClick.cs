/*
 * Handles a list command on the selected record: after a confirmation prompt and a patient check,
 * it loads the record's detail lines if needed and builds a code list from them. It then
 * reconciles that list with the record's quantity. For the "mgr3501" and "mgr3502" commands it
 * uploads the record through the GzOrgYbPlug plug, reports the returned message id as a status,
 * and refreshes the list.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        private async void Btn_OnClick(object obj)
        {
            if (SelectedRec == null)
            {
                return;
            }

            // Anything other than an explicit Yes, including closing the dialog, cancels before
            // any data is loaded or sent.
            if (RenneZa.His.Common.WdWinUtils.AskYesNo("医保相关交易会进行数据上传，建议由医保工作人员进行操作。是否继续？", "确认") !=
                System.Windows.MessageBoxResult.Yes)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(SelectedRec.patientno))
            {
                ShowErrorMsg("记录中没有病人信息");
                return;
            }

            try
            {
                var selectedPatient = SelectedRec;
                var patient = Patient;
                var insuInfo = Patient.insuinfo;
                var context = selectedPatient;

                // Details are fetched only when absent, so a record that was already loaded is not
                // queried again.
                if (context.details == null)
                {
                    await LoadDetails(insuInfo, context);
                }

                // If details are still null after loading, an empty list is used, so the count is
                // 0 and any nonzero quantity leads to the mismatch prompt below.
                List<object> details = (List<object>)context.details ?? new List<object>();
                List<Dictionary<string, object>> codeList = new List<Dictionary<string, object>>();
                // Each detail contributes one entry holding only its code, in the same order as
                // details, so both lists can be cut by the same range.
                foreach (dynamic item in details)
                {
                    codeList.Add(new Dictionary<string, object>
                    {
                        {"code", item.code}
                    });
                }

                int count = details.Count;
                int quantity = (int)context.quantity;
                // Extra detail lines are dropped silently. For example, 5 details with quantity 3
                // keep the first 3 of each list. A negative quantity makes GetRange throw, and the
                // catch below reports it.
                if (quantity < count)
                {
                    details = details.GetRange(0, quantity);
                    codeList = codeList.GetRange(0, quantity);
                }
                else if (details.Count != context.quantity)
                {
                    // Fewer details than the quantity, such as quantity 4 with 2 details, only
                    // asks the user whether to go on.
                    if (RenneZa.His.Common.WdWinUtils.AskYesNo($"{context.itemname}数量为{context.quantity}，明细条数为{details.Count}，是否继续？", "确认") !=
                        System.Windows.MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // Commands other than the two upload ones stop after detail loading. In the upload
                // branch this id is replaced by the one Upload3505 returns.
                string msgId = SnowflakeTool.NextId().ToString();
                if ("mgr3501".Equals(obj) || "mgr3502".Equals(obj))
                {
                    var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                    object outpatientno;
                    if ("mgr3501".Equals(obj))
                    {
                        // "mgr3501" sends the ghh value as outpatientno, and "mgr3502" sends zyh.
                        outpatientno = context.ghh;
                    }
                    else
                    {
                        outpatientno = context.zyh;
                    }

                    Dictionary<string, object> argsUpload = new Dictionary<string, object>
                    {
                        {"field01", context.field01},
                        {"field02", context.field02},
                        {"itemname", context.itemname},
                        {"outpatientno", outpatientno},
                        {"field03", context.field03},
                        {"field04", context.field04},
                        {"field05", context.field05},
                        {"field06", context.field06},
                        {"field07", context.field07},
                        {"field08", context.field08},
                        {"field09", context.field09},
                        {"field10", context.field10},
                        {"field11", context.field11},
                        {"field12", context.field12},
                        {"field13", context.field13},
                        {"field14", context.field14},
                        {"field15", context.field15},
                        {"field16", context.field16},
                        {"field17", context.field17},
                        {"field18", ""},
                        {"field19", context.field19},
                        {"codelist", codeList},
                    };
                    msgId = plug.Upload3505(argsUpload, context.field20);

                    string remark = "";
                    Dictionary<string, object> argsStatus = new Dictionary<string, object>
                    {
                        {"hospitalcode", RenneZa.His.Common.His.his.HospitalCode},
                        {"field21", context.field21},
                        {"zyh", context.zyh},
                        {"field22", context.field22},
                        {"field23", context.field23},
                        {"insuinfo", insuInfo},
                        {"msgid", msgId},
                        {"remark", remark},
                    };
                    // The status call carries the message id from the upload, linking the status
                    // to that transaction.
                    await DongPriroVioApi.ResultUploadXiaoShouStatus(argsStatus);
                    ShowSuccessMsg("上传结算结果完成");
                    // Uses the patient captured before the awaits, so the refresh targets the
                    // patient the upload was for.
                    SearchVmd(patient);
                }
            }
            catch (Exception err)
            {
                // Any failure from loading, uploading or reporting ends here as an error message,
                // so no exception escapes this async void handler.
                ShowErrorMsg($"出错啦：{err.Message}");
            }
        }
    }
}
