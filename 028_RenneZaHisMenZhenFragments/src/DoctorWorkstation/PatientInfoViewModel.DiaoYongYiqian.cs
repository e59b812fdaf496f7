/*
 * Sends a public-health early warning for the current patient when one of their diagnoses matches
 * a warning diagnosis. It loads the warning list, picks the first ICD name that contains a
 * warning's Name, and fills a focus-group warning request from the view model's patient fields and
 * the logged-in user. It then submits the request. The isAlter flag decides whether the user sees
 * the alert and the success message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request;
using RenneZa.ThirdParty.Interface.YST;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 病人信息 左侧list
    /// </summary>
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Does nothing and shows nothing when AreaCommanHealth is null or the warning list is null
        /// or empty.
        /// </summary>
        private async void DiaoYongYiqian(bool isAlter)
        {
            if (this.AreaCommanHealth != null)
            {
                List<object> allWarring = await AreaCommanUtil.GetWarningDiagnose();

                if (allWarring != null && allWarring.Count > 0)
                {
                    string value = "";
                    foreach (var item in this.ICDList)
                    {
                        var icdName = item.IcdName;
                        // A match is a substring test: the ICD name only has to contain a
                        // warning's Name somewhere. The first matching ICD in list order wins, and
                        // the loop stops there.
                        dynamic oneWarring = allWarring.FirstOrDefault(a => icdName.Contains(((dynamic)a).Name));
                        if (oneWarring != null)
                        {
                            value = icdName;
                            break;
                        }
                    }

                    // With no match the request is never built or sent, and the user sees the
                    // alert only when isAlter is true.
                    if (string.IsNullOrEmpty(value) == true)
                    {
                        // 弹出提示
                        if (isAlter)
                        {
                            WdWinUtils.Alert("该病人需要关注", "该患者不为关注群体，调用公卫预警失败。");
                        }
                        return;
                    }

                    BelviVexZPHFocusGroupsWarningRequest editInfo = new BelviVexZPHFocusGroupsWarningRequest();
                    editInfo.HealthNO = this.AreaCommanHealth.Dah;//2
                    editInfo.IDCardNo = this.Zjhm;//3
                    editInfo.PatName = this.SickName; //4姓名
                    editInfo.LXDH = this.Lxdh;  //5个人电话
                    editInfo.ChronicName = value;//6
                    editInfo.InTime = this.Jtdz;    //7
                    // For a newly added patient the warning date is today; otherwise it comes from
                    // the stored patient InTime, formatted as a short date.
                    if (this.OptType == PatientInfoWindow.ADD)
                    {
                        editInfo.InTime = DateTimeUtil.GetNowDate("预警日期从病人挂号费发票时间开始").ToString(DateTimeUtil.DateFormatShort);
                    }
                    else
                    {
                        editInfo.InTime = DateTimeUtil.GetDateTime(this.patientInfo.InTime?.ToString()).ToString(DateTimeUtil.DateFormatShort);
                    }
                    editInfo.InDoctor = RenneZa.His.Common.His.his.UserName; //8
                    editInfo.Hospital = RenneZa.His.Common.His.his.HospitalName;//9
                    editInfo.XZZ = this.Jtdz;//10

                    // The success message needs both a true result from EarlyWarning and isAlter
                    // set, and isAlter is also passed into the call.
                    if (AreaCommanUtil.EarlyWarning(editInfo, isAlter))
                    {
                        if (isAlter)
                        {
                            this.Messager?.Success("保存成功，社区访视通知成功");
                        }
                    }
                }
            }
        }
    }
}
