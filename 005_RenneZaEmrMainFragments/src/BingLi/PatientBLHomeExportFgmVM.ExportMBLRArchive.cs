/*
 * Exports archived medical records one patient at a time, awaiting ExportArchiveAsync for each
 * checked patient, or for the current Patient when none is checked. A loading message shows
 * progress, and failure reasons are collected into one text. A summary is then shown and the
 * current page reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        public async void ExportMBLRArchive()
        {
            var patients = PatientList?.FindAll(x => x.IsChecked);

            // Falls back to the single current Patient only when no list entry is checked.
            if ((patients == null || patients.Count == 0) && Patient != null)
            {
                patients = new List<dynamic>();
                patients.Add(Patient);
            }

            if (patients == null || patients.Count == 0)
            {
                ShowErrorMsg("导出病历归档失败，未选中病人！");
                return;
            }

            int count = 0;
            var sb = "";

            for (int i=0; i<patients.Count; i++)
            {
                Loading?.Show($"正在导出第{i+1}/{patients.Count}个病人，成功{count}个...");
                var p = patients[i];
                // A patient whose SignStatus is "0" is skipped unless the user answers Yes. A
                // skipped patient is not counted, so it appears among the failures in the summary
                // but with no reason.
                if ("0".Equals(p.SignStatus) && WdWinUtils.AskYesNo("未设置签名，不能导出病历归档", "提示") != MessageBoxResult.Yes)
                {
                    continue;
                }
                try
                {
                    await ExportArchiveAsync(p.Name, p.VisitId, UserMap);
                    count++;
                }
                catch(Exception ex)
                {
                    sb += $"病人{p.Name}导出归档病历失败！原因：" + ex.Message + "\r\n";
                    // A logging error is caught as well, so that it cannot stop the loop.
                    try { WriteExportErrorLog(((His.Common.His)His.Common.His.his).HospitalCode, p.Name, ((His.Common.His)His.Common.His.his).UserId.ToString()); }
                    catch (Exception ex2) { sb += $"病人{p.Name}记录日志失败" + ex2.Message + "\r\n"; }
                }
            }

            Loading?.Hide();
            // For example, with 5 patients and 3 exported, the summary reports 2 failures.
            if (count != patients.Count)
                WdWinUtils.Alert($"{patients.Count}位病人中有{patients.Count - count}位导出失败。\r\n" + sb, "提示");
            else
                ShowErrorMsg($"成功导出{patients.Count}位病人归档病历。", IconType.Success);

            LoadData(PageIndex);
        }
    }
}
