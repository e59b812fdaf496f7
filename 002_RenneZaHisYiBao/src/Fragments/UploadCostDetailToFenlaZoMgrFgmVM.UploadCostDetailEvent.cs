/*
 * Uploads fee-detail data for patients, choosing its path from the command parameter. The button
 * string uploads the selected record of the current patient through a new FenlaZoPlug and then
 * sends an upload message. Any other parameter batch-uploads patients one at a time, counts
 * successes, gathers failure texts and then reloads the list. The loading indicator is shown while
 * each upload runs and hidden afterwards.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {

        /// <summary>
        /// 提交就诊及缴费信息
        /// </summary>
        public async void UploadCostDetailEvent(object obj)
        {
            if ("GzUploadCostDetailToPriberixFgmBtn".Equals(obj))
            {
                try
                {
                    var currPatient = base.Patient as dynamic;
                    // Nothing happens unless both the patient and the selected record exist, and
                    // either re-upload is enabled or the record's Status is not 1.
                    if (currPatient != null && SelectedPatientUpload != null && (IsReuploadEnable || SelectedPatientUpload.Status != 1))
                    {
                        LoadingEx?.Show("开始上传费用明细数据");
                        var priberix = new FenlaZoPlug();
                        await this.UploadFYMXData(priberix, base.Patient, SelectedPatientUpload);//上传就诊及缴费记录信息
                        this.SendUploadMessage(base.Patient);
                    }
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"自动费用上传失败：" + ex.Message, IconType.error);
                }
                finally
                {
                    // The finally block hides the indicator even when the upload throws, and the
                    // catch above keeps the exception from leaving this async void method.
                    LoadingEx?.Hide();
                }
            }
            else
            {
                var dicList = PatientList?.FindAll(item => ((dynamic)item).hospital_flag == 0);//仅住院且未完成的病人
                // If the filter matches no one, the current Patient alone is uploaded.
                if ((dicList == null || dicList.Count == 0) && Patient != null)
                {
                    dicList = new List<dynamic> { };
                    dicList.Add(Patient);
                }
                if (dicList == null || dicList.Count == 0)
                {
                    ShowErrorMsg("没有数据需要上传", IconType.error);
                    return;
                }
                var effRows = 0;
                var sbMsg = "";
                for (var i = 0; i < dicList.Count; i++)
                {
                    dynamic item = dicList[i];
                    string patientName = item.name;
                    LoadingEx?.Show($"开始上传住院病人[{patientName}]数据（{(i + 1)}/{dicList.Count}）,已上传成功{effRows}");
                    // Each patient has its own try, so one failure only adds a line to sbMsg and
                    // the loop goes on to the next patient.
                    try
                    {

                        await UploadPatientFYMXData(item);//上传住院病人信息
                        effRows++;
                    }
                    catch (Exception ex)
                    {
                        sbMsg += $"\r住院病人[{patientName}]异常:{ex.Message}";
                    }
                    patientName = null;
                }
                LoadingEx?.Hide();
                // For example, with 5 patients and 3 successes, the alert reports 2 failures
                // followed by their messages.
                if (effRows != dicList.Count)
                {
                    WdWinUtils.Alert($"{dicList.Count}条住院病例中,有{dicList.Count - effRows}条失败{sbMsg}", "自动费用上传完成");
                }
                else
                {
                    ShowErrorMsg($"共成功上传{dicList.Count}条住院患者数据,现在可以点击浙里办的“我的费用上传记录”自行进行信息下载了！", IconType.ok);
                }
                // Only the batch path reloads data, and it does so after both the failure and the
                // success outcome.
                LoadData();
            }
        }
    }
}
