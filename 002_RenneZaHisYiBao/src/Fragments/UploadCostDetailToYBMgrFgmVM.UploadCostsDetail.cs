/*
 * Uploads fee details patient by patient: "debug" takes a separate path, otherwise ticked patients
 * are used, falling back to the current patient. Uploads run one after another, failures are
 * collected, then a summary is shown and the page reloaded.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;


#endregion

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM :
        ListViewModel<object>, IYbProcessMessage
    {
        private async void UploadCostsDetail(dynamic obj)
        {
            if ("debug".Equals(obj))
            {
                UploadDebug();
                return;
            }

            // Only rows whose selection flag equals true are taken.
            var list = PatientList?.FindAll(x => x.IsSel == true);
            if (list == null || list.Count == 0)
            {
                if (Patient != null)
                {
                    list = new List<dynamic>();
                    list.Add(Patient);
                }
            }

            if (list == null || list.Count == 0)
            {
                ShowErrorMsg("没有选择病人");
                return;
            }

            var cnt = 0;
            var errmsg = "";
            var n = 0;
            foreach (var e in list)
            {
                string name = e.NAME;
                // Shows the 1-based position and the successes so far, e.g. "3/5 … 1" after one
                // failure.
                LoadingEx?.Show($"正在上传 {name} {n + 1}/{list.Count} 个病人的费用明细 { cnt} 条");

                try
                {
                    await ExecYbUploadCostDetail(e);
                    cnt++;
                }
                catch (Exception ex)
                {
                    // A failure does not stop the loop; it appends "name - message".
                    errmsg = errmsg + "\n" + name + " - " + ex.Message;
                }
                ++n;
            }
            LoadingEx?.Hide();

            // E.g. 5 patients with 3 successes reports 2 failed.
            if (cnt != list.Count)
            {
                WdWinUtils.Alert($"共{list.Count}个病人，上传{list.Count - cnt}个病人失败！出错信息：\n\n{errmsg}", "提示");
            }
            else
            {
                ShowErrorMsg($"共上传{list.Count}个病人全部成功", RenneZa.Common.Constant.IconType.Succes);
            }
            // Reloads the current page whatever the outcome.
            LoadData(PageIndex);
        }
    }
}
