using Microsoft.Win32;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.His.MenZhen;
using RenneZa.His.YiBao;
using RenneZa.His.MenZhen.Fragments;
using Renneza.Service.Client;
using Newtonsoft.Json;
using HC.View;
using System.Windows.Controls.Primitives;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's EndPatient: nothing calls it; it names EnvironmentConfig, his, which no part has
        /// <summary>
        /// Ends the visit selected on the current tab. Tab 1 reads the waiting list's selection and
        /// tab 2 the finished list's; any other tab leaves the id empty and only warns.
        /// </summary>
        private async void EndPatient()
        {
            string text = "";
            if (PatientTabIndex == 1)
            {
                if (SelectedJiuZhenItem == null)
                {
                    Messager.Warning("请选择接诊记录。");
                    return;
                }
                text = SelectedJiuZhenItem.jiuzhen_id;
            }
            if (PatientTabIndex == 2)
            {
                if (SelectedJieSuJiuZhenItem == null)
                {
                    Messager.Warning("请选择接诊记录。");
                    return;
                }
                text = SelectedJieSuJiuZhenItem.jiuzhen_id;
            }
            // Also catches a selected record whose jiuzhen_id is null or blank, so no request is
            // sent without an id.
            if (string.IsNullOrWhiteSpace(text))
            {
                Messager.Warning("请选择接诊记录。");
            }
            else
            {
                try
                {
                    // Loading is only shown once the input has passed the checks, and the finally
                    // block always hides it, including after a server refusal or an exception.
                    Loading?.Show("正在退诊...");
                    // The status sent is whatever SelZhenShiValue holds at click time.
                    // Continuations stay on the captured context because the code after each await
                    // updates view-model state and shows dialogs.
                    ResponseEntityV2 responseEntityV = await ServiceRequestV2.Post(EnvironmentConfig.his_api_address + "/MenZhenJingLid/CancelZhenduan").Json().Add("jiuzhen_id", text, false)
                        .Add("einfo_userid", his.UserId, false)
                        .Add("einfo_username", his.UserName, false)
                        .Add("ysId", his.DoctorId, false)
                        .Add("ysName", his.UserName, false)
                        .Add("keshiid", his.DepartmentId, false)
                        .Add("keshimc", his.DepartmentName, false)
                        .Add("jiuzhen_status", SelZhenShiValue, false)
                        .Add("hospital_code", his.HospitalCode, false)
                        .RequestAsync("")
                        .ConfigureAwait(continueOnCapturedContext: true);
                    if (responseEntityV.Status)
                    {
                        Messager.Success("操作成功。");
                        // Moves a user who was on the finished tab back to tab 1 before the list
                        // is refreshed.
                        if (PatientTabIndex == 2)
                        {
                            PatientTabIndex = 1;
                        }
                        // Awaited inside the try, so a failed refresh is reported through the same
                        // alert as a failed request.
                        await QueryPatientList("").ConfigureAwait(continueOnCapturedContext: true);
                    }
                    else
                    {
                        WdWinUtils.Alert(responseEntityV.Message);
                    }
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
            }
        }
#endif

#if false // another version's CancelEndPatient: nothing calls it; it names EnvironmentConfig, his, LocatePatient, which no part has
        /// <summary>
        /// Undoes a finished visit by posting to the same endpoint as EndPatient, with
        /// jiuzhen_status fixed to "0". It sends no doctor or department fields and shows no
        /// loading indicator.
        /// </summary>
        private async void CancelEndPatient()
        {
            if (SelectedJieSuJiuZhenItem == null)
            {
                Messager.Warning("请选择接诊记录。");
            }
            else if (!WdWinUtils.AlertConfirm($"请确认要撤销接诊[ {SelectedJieSuJiuZhenItem.name} ]？"))
            {
                try
                {
                    // The id is read before the await, so the request uses the record that was
                    // selected when the action started.
                    string jiuzhen_id = SelectedJieSuJiuZhenItem.jiuzhen_id;
                    ResponseEntityV2 responseEntityV = await ServiceRequestV2.Post(EnvironmentConfig.his_api_address + "/MenZhenJingLid/CancelZhenduan").Json().Add("jiuzhen_id", jiuzhen_id, false)
                        .Add("jiuzhen_status", "0", false)
                        .Add("einfo_userid", his.UserId, false)
                        .Add("einfo_username", his.UserName, false)
                        .Add("hospital_code", his.HospitalCode, false)
                        .RequestAsync("")
                        .ConfigureAwait(continueOnCapturedContext: true);
                    if (responseEntityV.Status)
                    {
                        Messager.Success("操作成功。");
                        dynamic obj = await QueryPatientList("").ConfigureAwait(continueOnCapturedContext: true);
                        // Passes the result of the refresh to LocatePatient.
                        LocatePatient(obj);
                    }
                    else
                    {
                        WdWinUtils.Alert(responseEntityV.Message);
                    }
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message);
                }
            }
        }
#endif
    }
}
