/*
 * Uploads the chosen patient records one at a time through UploadStatusManage, showing progress in
 * LoadingEx and collecting each failure with its message, then either offers to keep only the
 * failed records for a retry or reports the totals and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        public async void UploadData()
        {
            var patientList = PatientList?.FindAll(p => p.IsSelected == true);
            // When no row is ticked, the single current Patient is uploaded instead.
            if ((patientList == null || patientList.Count == 0) && Patient != null)
            {
                var a = new List<dynamic> { };
                a.Add(Patient);
                patientList = a;
            }
            if (patientList == null || patientList.Count == 0)
            {
                ShowErrorMsg("请选择数据", IconType.Warning);
                return;
            }

            int countTotal = 0;
            string failMsg = "";
            List<dynamic> PatientListFailed = new List<dynamic> { };
            for (var i = 0; i < patientList.Count; i++)
            {
                var patient = patientList[i];
                string name = patient.name;
                LoadingEx?.Show($"正在上传{name}的门诊病历({i + 1}/{patientList.Count})已成功上传{countTotal}条");
                try
                {
                    // Awaited in turn, so uploads never overlap; any exception counts that record
                    // as failed.
                    await UploadStatusManage(patient);
                    countTotal++;
                    continue;
                }
                catch (Exception e)
                {
                    // Keeps the error text on the record itself, so it stays visible when the list
                    // shows failures.
                    patient.UploadStatus = e.Message;
                    PatientListFailed.Add(patient);
                    failMsg += "\n" + name + "：" + e.Message + "  ";
                }
            }
            LoadingEx?.Hide();
            if (countTotal != patientList.Count)
            {
                // Offered only for batches of several; on Yes, PatientList becomes just the
                // failures and LoadData is skipped, so they stay on screen.
                if (patientList.Count > 1 && WdWinUtils.AskYesNo($"上传失败是否重新上传", "提示") == MessageBoxResult.Yes)
                {
                    PatientList = PatientListFailed;
                    return;
                }
                // For example, 5 records with 3 uploaded reports 5 in total and 2 failed.
                WdWinUtils.Alert($"共{patientList.Count}条门诊病历\n失败{patientList.Count - countTotal}条\n失败原因：{failMsg}", "警告信息");
            }
            else
            {
                ShowErrorMsg($"共上传{patientList.Count}条病历", IconType.Success);
            }
            LoadData();
        }
    }
}
