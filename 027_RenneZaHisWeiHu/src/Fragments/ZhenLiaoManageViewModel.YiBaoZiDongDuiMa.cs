/*
 * Sends every YiBaoDuiMaDatas row whose zidongDuimaFlag is set to the server in one request,
 * clears those flags, and then reloads the rows for ZhenLiaoRow. IsRootAdmin decides both which
 * fields each entry carries and which endpoint receives them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.His.WeiHu.Fragments;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// This is async void, so the catch below is the only place where a failed request is
        /// reported.
        /// </summary>
        private async void yiBaoZiDongDuiMa(object arg)
        {
            try
            {
                // The dialog appears only when at least one row is flagged. With no flagged row,
                // the loading indicator still opens and closes, but nothing is posted.
                if (YiBaoDuiMaDatas.FirstOrDefault(x => x.zidongDuimaFlag) != null && !WdWinUtils.WinConfirm("是否开启全部科室的自动对码", "提示"))
                {
                    return;
                }
                Loading?.Show("正在开启中……");
                //同步医保对码记录
                var duimaDatas = new List<dynamic>();
                foreach (var item in YiBaoDuiMaDatas)
                {
                    if (item.zidongDuimaFlag)
                    {
                        dynamic duimaData = new ExpandoObject();
                        // The entry is added to the list before it is filled in. This works
                        // because the list holds the same object that the following assignments
                        // change.
                        duimaDatas.Add(duimaData);
                        // Root admins send names, the inpatient Code and the hospital code as
                        // well. Other users send only diagnoseNo, patientId and deptCode.
                        if (IsRootAdmin)
                        {
                            duimaData.diagnoseNo = (string)item.HospNo;
                            duimaData.InPatientNo = (string)item.Code;
                            duimaData.patientId = (string)item.PatientId;
                            duimaData.patientName = (string)item.PatientName;
                            duimaData.deptCode = (string)item.DeptCode;
                            duimaData.deptName = (string)item.DeptName;
                            duimaData.hospitalCode = (string)item.HospitalCode;
                        }
                        else
                        {
                            duimaData.diagnoseNo = (string)item.HospNo;
                            duimaData.patientId = (string)item.PatientId;
                            duimaData.deptCode = (string)item.DeptCode;
                        }
                        // Flags are cleared before the request is sent, so they stay cleared even
                        // if posting throws.
                        item.zidongDuimaFlag = false;
                    }
                }
                if (duimaDatas.Count > 0)
                {
                    if (IsRootAdmin)
                    {
                        await ServiceRequestV2.Post("termHospital/updateAutomaticTableMatchByDiagnoseNo")
                            .Json()
                            .Add("data", duimaDatas, false)
                            .RequestAsync();
                    }
                    else
                    {
                        // This endpoint also takes a fixed authorizeCode and matchedAuthor.
                        await ServiceRequestV2.Post("termHospital/updateAutomaticTableMatchByInpatientNo")
                            .Json()
                            .Add("authorizeCode", "10004")
                            .Add("matchedAuthor", matchedAuthor)
                            .Add("data", duimaDatas, false)
                            .RequestAsync();
                    }
                    // The rows are reloaded only after a successful post, so the list shows the
                    // server's state.
                    LoadYiBaoDuiMaDatas(ZhenLiaoRow);
                    Messager?.Success("同步成功");
                }

            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
