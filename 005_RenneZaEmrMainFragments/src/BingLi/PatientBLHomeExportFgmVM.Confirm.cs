/*
 * Exports the selected patient records one at a time, or the current patient when nothing is
 * ticked, showing progress and then a summary before reloading the current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        protected async void Confirm()
        {
            // PatientList may be null, so list can be null as well as empty.
            List<dynamic> list = PatientList?.FindAll(e => e.IsSelect);
            if (Patient != null && (list is null || list.Count is 0))
            {
                list = new List<dynamic>();
                list.Add(Patient);
            }
            if (list is null || list.Count is 0)
            {
                ShowErrorMsg("请选择需要导出的病历！");
                return;
            }
            int ksCounts = 0;
            string allMsg = "";
            int listCounts = 0;
            foreach (var item in list)
            {
                ++listCounts;
                Loading?.Show($"正在导出第 {listCounts}/{list.Count} 个,成功 {ksCounts} 个...");
                // A KS_ID of zero or below asks for confirmation; any answer but Yes skips the
                // record, which then counts toward the failure total with no reason recorded.
                if (WdConvert.ToInt32(item.KS_ID) <= 0)
                {
                    if (WdWinUtils.AskYesNo("该病历尚未开始，确定导出吗？") != System.Windows.MessageBoxResult.Yes) continue;
                }
                try
                {
                    // Exports are awaited one by one, so a failure adds its message and the loop
                    // continues.
                    await ExportKSJL2(item.PatientID + "", item.PatientKSJLID, item.KSJLMoudelID);
                    ++ksCounts;
                }
                catch (Exception ex) { allMsg = allMsg += (ex.Message + ";\n"); }
            }
            Loading?.Hide();
            // With 5 records and 4 exported, the alert reports 1 failure.
            if (ksCounts != list.Count) WdWinUtils.Alert($"总计{list.Count}个病例,其中{list.Count - ksCounts}个导出失败！\n\n失败原因：{allMsg}", "批量导出结果");
            else ShowErrorMsg($"共 {list.Count} 个病例，全部导出成功！", IconType.Success);
            LoadData(PageIndex);
        }
    }
}
