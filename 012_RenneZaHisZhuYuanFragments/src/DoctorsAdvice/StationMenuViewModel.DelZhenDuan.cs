/*
 * Handles several station-menu actions for the current inpatient. One looks up the patient's ID
 * number by register id and sends it to an external diagnosis service, alerting when no follow-up
 * records come back. Two others unpack a positional parameter array and pass the orders, operation
 * type, nurse and a timestamp to YzOperateRequest. Another calls BingLiMgrVM.OpenHuLi, and the
 * last opens the returned-order print view with a callback that loads patient details into the
 * print fragment. Two of the actions catch exceptions and show their message to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.Common.Fragments;
using System.Dynamic;
using log4net;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Db;
using System.Windows.Controls;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Request;
using Microsoft.Win32;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Main;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>  
        /// 复诊 
        /// </summary>  
        private async void DelZhenDuan()
        {
            // Without a patient there is no register id to look up, so the action stops here with
            // an alert.
            if (PatientInfo == null)
            {
                WdWinUtils.Alert("当前病人信息为空", "提示");
                return;
            }

            try
            {
                // The ID number comes from a fresh lookup by hospital code and register id rather
                // than from PatientInfo; a blank value aborts through the catch below.
                var idCard = (await PatientInfoApi.GetPatientByCode(RenneZa.His.Common.His.his.HospitalCode, PatientInfo.RegisterId)).IdNo;
                if (string.IsNullOrWhiteSpace(idCard))
                {
                    throw new Exception("未获得身份证号！");
                }

                if (string.IsNullOrWhiteSpace(PA100010Value)) {
                    throw new Exception("请检查系统参数：HIS_PA_100010 配置是否存在，并正确配置此参数，如没有请联系技术师");
                }
                // The parameter is a semicolon list whose first field picks the format, and only
                // "0" is accepted. That format needs at least five fields: "0;a;b;c;d" gives a, b,
                // c, d for fields 1 to 4. A shorter value throws an index error, which the catch
                // turns into an alert.
                string[] strs = PA100010Value.Split(';');
                if (strs[0].Equals("0")) //配置第三方名称，旧格式
                {
                    var agencyCode = strs[1];
                    var agencyName = strs[2];
                    var authCode = strs[3];
                    var appId = strs[4];
                    var client = new DefaultWdQQGHClient("http://gh-api.example:1340");
                    // The request carries fixed action, area and application values, with the
                    // patient's ID number as the card number.
                    var req = new BelviVexGHDiagnosisServiceRequest();
                    req.ActionCode = "1900102015";
                    req.AreaCode = "411527";
                    req.ApplicationSystem = "EltaLia";
                    req.User = "YOUR_USER";
                    req.Password = "YOUR_PASSWORD";
                    req.OrgCode = "";
                    req.LoginName = "";
                    req.CardNo = idCard;
                    var rtn = client.Execute(req);
                    // A null or empty item list counts as no follow-up records and surfaces as an
                    // alert.
                    if (rtn.DiagServiceItems == null || rtn.DiagServiceItems.Count <= 0)
                    {
                        throw new Exception("没有复诊信息！");
                    }
                }
                else
                {
                    throw new Exception("第三方配置错误：无效的配置！");
                }
            }
            catch (Exception ex)
            {
                // Every failure in this method, including configuration and lookup errors, ends as
                // a message box; async void leaves no caller to observe a thrown exception.
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        private async void DoctorAware(object param)
        {
            // When param is null, null is passed as the third argument.
            await Emr.Main.Fragments.BingLiMgrVM.OpenHuLi(Fragment,PatientInfo.RegisterId, param?.ToString());
        }

        private async void LocalPrint(dynamic param)
        {
            // The array is positional: 0 is the operation type, 1 the orders, 2 the nurse id, 3
            // the nurse name and 5 the date; index 4 is not read here.
            var optType = (YiZhuOptType)param[0];
            var yzDatas = (List<PatientYiZhuRec>)param[1];
            var nurseId = param[2] as string;
            var nurseName = param[3] as string;
            var date = param[5] as DateTime?;
            // With no date, no request is sent.
            if (date != null)
            {
                await YzOperateRequest(yzDatas, optType, nurseId, nurseName, DateTimeUtil.DateTimeToLongTimeStamp(date));
            }
        }

        private async void SupplyNursingNoteMenuClickHander(dynamic param)
        {
            var optType = (YiZhuOptType)param[0];
            var yzDatas = (List<PatientYiZhuRec>)param[1];
            var nurseId = param[2] as string;
            var nurseName = param[3] as string;
            var selectedRows = (List<PatientYiZhuRec>)param[4];

            // The date window returns a task of a task, so it is awaited twice; a null result
            // sends nothing.
            var date = await await HisClient.ShowDateWindow2(typeof(long), getYMD: false);
            try
            {
                if (date != null)
                {
                    // The operation is refused if any selected row's PauseTime is later than the
                    // chosen time. For example, a PauseTime of 10:00 with a chosen time of 09:00
                    // is rejected.
                    if (selectedRows.FirstOrDefault(row => date.Value.CompareTo(row.PauseTime) < 0) != null)
                    {
                        WdWinUtils.Alert("停嘱时间不允许早于下达时间！", "提示");
                        return;
                    }
                    await YzOperateRequest(yzDatas, optType, nurseId, nurseName, DateTimeUtil.DateTimeToLongTimeStamp(date));
                }
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 打印通知归还医嘱
        /// </summary>
        private async void printNotifyReturnedYiZhuMenuItem()
        {
            var patients = new List<ZhuYuanRegisterInfo>();
            patients.Add(PatientInfo);
            YiZhuPrintFragment fgm = new YiZhuPrintFragment();
            int i = 0;
            // Each call advances i before reading, so the callback only loads patients from index
            // 1 onward. With the single patient here, i becomes 1, which is neither below Count
            // nor equal to Count minus 1, so neither branch runs.
            Action<object> act = new Action<object>((o) =>
            {
                //进入查询的当前病人信息
                i++;
                if (i < patients.Count)
                {
                    var p = patients[i];
                    Dictionary<string, dynamic> patient = new Dictionary<string, dynamic>();
                    patient["Name"] = p.Name;
                    patient["Sex"] = p.Sex;
                    patient["AgeYear"] = p.AgeYear;
                    patient["RegisterId"] = p.RegisterId;
                    patient["BedNo"] = p.BedNo;
                    patient["WeihuAgreement"] = HisModule.HisParam(BingLiMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100049);
                    patient["DeptName"] = p.EnterDeptName;
                    // An empty department id gives null; a non-numeric one makes long.Parse throw.
                    patient["DeptId"] = string.IsNullOrEmpty(p.EnterDeptId) ? null : (long?)long.Parse(p.EnterDeptId);

                    fgm.Model.PatientInfo = patient;
                    fgm.Model.Init();
                }
                // At the last index the print fragment is told there is no next patient.
                if (i == patients.Count - 1)
                {
                    fgm.Model.IsShowNext = false;
                }
            });
            await new BingQuInfoView().Open(BingQuInfoModuleId.通知归还医嘱打印, patients, fgm, act);


        }
    }
}
