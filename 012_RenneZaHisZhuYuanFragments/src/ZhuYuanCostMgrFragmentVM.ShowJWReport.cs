/*
 * Actions on the currently selected inpatient record held in Cost, for the cost management view.
 * ShowJWReport sends the patient's details to JWSysPlug and, on success, opens the returned URL in
 * a web view fragment pushed onto the fragment stack. AuditZhuYuanJieSuanDelete either deletes the
 * second-level settlement audit record or writes an override status record, then reloads the list.
 * PrintRuYuanPingZheng hands the admission voucher to ZhuYuanDengJiFragmentVM. BackupHospFiles
 * backs up each entry listed in a fixed text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Renneza.Service.Client;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.JWSys;


namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 在院病人管理的数据模型
    /// </summary>
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {

        public async void ShowJWReport()
        {
            // This return happens before the try, so no loading indicator has been shown yet and
            // there is nothing to hide.
            if (Cost == null)
            {
                ShowErrorMsg("请选择一个病人", IconType.Error);
                return;
            }
            try
            {
                Loading?.Show();
                dynamic res = await JWSysPlug.GetJWReportUrl(new Dictionary<string, object>()
                {
                    {"DoctorId",Cost.ZyDoctorId},
                    {"DoctorName",HisUtils.FindDoctorNameById(Cost.ZyDoctorId?.ToString())},
                    {"CardIdNumber",Cost.IdNo},
                    {"PatientName",Cost.Name},
                    {"DiagCode",Cost.EnterDiagCode},
                    {"DiagName",Cost.EnterDiagName},
                    {"PatientCode",Cost.RegisterId},
                    {"IsHospitalized",Cost.ZhuYuanStatus == WdZhuyuanStatusConst.StatusId.RUYUAN ? "1" : "0"},
                });
                if (res != null)
                {
                    // Only code "30" opens the page. Any other code shows the code and JwUrl text
                    // together as an error.
                    if (res.Code == "30")
                    {

                        string resUrl = res.JwUrl;

                        var webView2Fragment = new WebViewFragment(768, 1024);

                        // The URL is opened only after the fragment reports that it has loaded,
                        // not at construction time.
                        webView2Fragment.FragmentLoadedAction = () =>
                        {
                            OpenResultUrl(webView2Fragment, resUrl);
                        };
                        Fragment.FragmentStackPush(new FragmentHolder(webView2Fragment));
                    }
                    else
                    {
                        ShowErrorMsg($"{res.Code}\r\n{res.JwUrl}", IconType.Error);
                    }
                }
                else
                {
                    // A null result is reported as the HIS relay endpoint being absent.
                    ShowErrorMsg("HIS不存在接口:/relay/JWRelayWs/GetUrl", IconType.Error);
                }

            }
            catch (Exception e)
            {
                ShowErrorMsg(e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// 撤回结算审批
        /// </summary>
        public async void AuditZhuYuanJieSuanDelete()
        {
            // The settled-patient guard applies only when JieSuanAudit2ndEnable is set.
            // GetValueOrDefault treats a null IsSettlement as 0, which counts as not settled.
            if (JieSuanAudit2ndEnable)
            {
                if (Cost == null || Cost.IsSettlement.GetValueOrDefault() == 1)
                {
                    ShowErrorMsg("已完成结算患者不能撤回结算审批操作！", IconType.Error);
                    return;
                }
            }
            try
            {
                // An IsAudit2nd of "0" deletes the existing audit row by Audit2ndId. Any other
                // value keeps history and instead adds a new status row with Status "0".
                if("0".Equals(Cost.IsAudit2nd))
                {
                    if (WdWinUtils.AskYesNo($"你要撤回{Cost.Name}的结算审批吗？！") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    await ZyPatientUploadStatusAutoApi.Delete(Cost.Audit2ndId);
                    ShowSuccessMsg("撤回结算审批操作成功！");
                }
                else
                {
                    if (WdWinUtils.AskYesNo($"你要撤销{Cost.Name}的 已审批状态 吗？！") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    // Id and UploadId each get a fresh GUID. The hospital and operator fields come
                    // from the shared His.his session.
                    await ZyPatientUploadStatusApi.AddOverride(new ZyPatientUploadStatus()
                    {
                        Id = Guid.NewGuid().ToString(),
                        HospCode = RenneZa.His.Common.His.his.HospitalCode,
                        PatientCode = Cost.RegisterId,
                        UpdateDate = DateTime.Now,
                        UploadId = Guid.NewGuid().ToString(),
                        OpDate = DateTime.Now,
                        OpUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        OpUserName = RenneZa.His.Common.His.his.UserName,
                        Status = "0",
                        UploadType = "2",//二次审核
                        
                    });
                    ShowSuccessMsg("审批操作成功！");
                    
                }
                // After either branch succeeds, the view waits 100 ms and then calls LoadData with
                // an empty string to refresh.
                await Task.Delay(100);
                LoadData("");
            }
            catch (Exception e)
            {
                ShowErrorMsg($"撤回结算审批操作失败！{e.Message}", IconType.Warning);
            }
        }

        /// <summary>
        /// 打印入院凭证
        /// </summary>
        public async void PrintRuYuanPingZheng()
        {
            try
            {
                if (Cost == null)
                {
                    ShowErrorMsg("请选择一个病人", IconType.Error);
                    return;
                }
                // A department or user id missing from KeShiMap or Domain.UserMap, or a null
                // EnterTime, throws here. That exception is shown by the catch below.
                await ZhuYuanDengJiFragmentVM.PrintRuYuanDengJiAsync(Cost.Name, KeShiMap[Cost.EnterDeptId].ToString(), Cost.ZyCode, Cost.IdNo, Cost.EnterTime.Value, Domain.UserMap[Cost.OpUserId].ToString());
            }
            catch (Exception e)
            {
                ShowErrorMsg($"打印入院凭证失败！{e.Message}", IconType.Error);
            }
        }


        public async void BackupHospFiles()
        {
            try
            {
                // Each line of the file is one backup request, awaited in order. The first failure
                // skips the remaining lines and shows an alert.
                foreach (var hospFile in File.ReadAllLines(@"D:\\DATA\\Service\\valviria\\BackupHospFiles.txt"))
                {
                    await CaseCommonApi.BackupHospFiles(hospFile, ShowLoading);
                }
            }
            catch (Exception _Exception)
            {
                WdWinUtils.Alert(_Exception.Message);
            }
            finally
            {
                // This hides Fragment.Loading rather than the Loading used by ShowJWReport.
                Fragment.Loading?.Hide();
            }

        }
    }
}
