/*
 * Deletes the selected trace-code record by sending patient and trace-code fields to
 * HuaXinYbApi.DeleteTracingCode, but only after guard checks and a user confirmation. Each failed
 * check shows a message and returns early, and any exception is shown as an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        public async Task DeleteSelectedRecord()
        {
            try
            {
                // The checks and the request use the values read here.
                var patient = Patient;
                var selRec = SelectedRec;
                var selTraceCode = SelectedTracingCode;

                if (selTraceCode == null)
                {
                    ShowSuccessMsg("请先选择追溯文件！");
                    return;
                }
                if (selRec == null || selRec.SourceFlag == 1 || selRec.SourceFlag == 1)
                {
                    ShowSuccessMsg("未选择中心采集的追溯数据！");
                    return;
                }

                // A null TracingDetail becomes an empty list, so the count check below still runs.
                var details = (List<object>)selRec.TracingDetail ?? new List<object>();

                // Deletion needs more detail entries than PcMax. For example, with PcMax 1, one
                // entry is refused and two entries go on.
                if (details.Count <= selRec.PcMax)
                {
                    ShowSuccessMsg("选择记录的补传数量为1，无法删除，请在医院端补传阶段进行操作！");
                    return;
                }

                if (!WdWinUtils.WinConfirm("删除当前记录时，将会尝试清除在医院端采集的7天内相同追溯码的所有补传记录。是否继续？",""))
                    return;

                // Patient name comes from Patient; every other field comes from the selected trace
                // code.
                Dictionary<string, object> inpatientInfo = new Dictionary<string, object>();
                inpatientInfo["XingMing"] = patient.patientName;
                inpatientInfo["ShenFZH"] = selTraceCode.patientIDcard;
                inpatientInfo["ZhuYBM"] = selTraceCode.OtpatientId + "";
                inpatientInfo["ShujlyDm"] = selTraceCode.ycFileName;
                inpatientInfo["ZhuiSStjgDm"] = selTraceCode.TracingCode;

                await HuaXinYbApi.DeleteTracingCode(inpatientInfo);

                ShowSuccessMsg("删除成功，请重新登录一次HIS！");

                // Clears the cached detail, then assigns the property to itself so its setter runs
                // again.
                SelectedRec.TracingDetail = null;
                SelectedRec = SelectedRec;
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"删除操作失败！{ex.Message}", IconType.Error);
            }
            return;
        }
    }
}
