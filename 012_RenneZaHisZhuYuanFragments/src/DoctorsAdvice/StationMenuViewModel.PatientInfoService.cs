/*
 * Adds patient lookup and reload handlers to the station menu view model. PatientInfoService
 * fetches the selected patient's record and reads a semicolon-separated setting. Depending on that
 * setting, it either queries a health platform client and pushes a fragment for the first person
 * found, or opens a browser URL built from the ID number. Every failure shows up as an alert.
 * ReportConsultation and both ReloadPatientYzInfo overloads forward to the two-argument
 * ReloadPatientYzInfo with "0".
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.Common.Util;
using System.Dynamic;
using RenneZa.Controls;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Db;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Request;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Fragment;
using RenneZa.His.Common.Util;
using RenneZa.Lis.Udp;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Because the method is async void, exceptions cannot reach a caller, so the whole body
        /// sits in one try block whose catch shows the message as an alert.
        /// </summary>
        async void PatientInfoService()
        {
            // Without a selected patient there is no RegisterId to look up, so the method stops
            // after the alert.
            if (PatientInfo == null)
            {
                WdWinUtils.Alert("请选择患者", "提示");
                return;
            }
            try
            {
                var info = await PatientInfoApi.GetPatientByCode(RenneZa.His.Common.His.his.HospitalCode, PatientInfo.RegisterId);
                var idCard = info.IdNo;
                if (string.IsNullOrWhiteSpace(idCard))
                {
                    throw new Exception("身份证号不能为空");
                }
                if (string.IsNullOrWhiteSpace(PA100010Value))
                {
                    throw new Exception("请先到‘医嘱配置-项目配置’设置第3项");
                }
                // For example, "0;k;i;l;d" selects client mode with appKey k, appId i, location l
                // and domainName d. Fewer fields throw IndexOutOfRangeException, which the catch
                // reports.
                var values = PA100010Value.Split(';');
                if (string.Equals(values[0], "0"))
                {
                    string appKey = values[1];
                    string appId = values[2];
                    string location = values[3];
                    string domainName = values[4];
                    DefaultWdQQHPClient client = new DefaultWdQQHPClient(appKey, appId, location, domainName);

                    BelviVexHPGetPersonInformationRequest request = new BelviVexHPGetPersonInformationRequest();
                    request.CardNo = idCard;
                    var response = client.Execute(request);
                    // If no persons come back and IsError is false, nothing is shown and no alert
                    // appears.
                    if (response.PersonsItem != null && response.PersonsItem.Count > 0)
                    {
                        PersonInformationFragment fragment = new PersonInformationFragment(response.PersonsItem[0]);
                        Fragment.FragmentStackPush(new FragmentHolder(fragment));
                    }
                    else if (response.IsError)
                    {
                        throw new Exception(response.Message);
                    }
                }
                else if (string.Equals(values[0], "1"))
                {
                    WdCommUtil.OpenChromeBrowserUrl(values[1] + "&oId=" + idCard + "&tk=test123&curentTime=20180307000101");
                }
                else
                {
                    throw new Exception("配置与接口不统一");
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
        }

        void ReportConsultation(bool succ)
        {
            // The reload runs before listeners are notified, and the command only receives the
            // register id when it can execute.
            ReloadPatientYzInfo(succ, "0");
            if (CommandSuccessExecute != null && CommandSuccessExecute.CanExecute(null))
            {
                CommandSuccessExecute.Execute(PatientInfo.RegisterId);
            }
        }

        /// <summary>
        /// The parameterless form passes true for the schedule flag.
        /// </summary>
        void ReloadPatientYzInfo()
        {
            ReloadPatientYzInfo(true, "0");
        }

        void ReloadPatientYzInfo(bool schedule)
        {
            ReloadPatientYzInfo(schedule, "0");
        }
    }
}
