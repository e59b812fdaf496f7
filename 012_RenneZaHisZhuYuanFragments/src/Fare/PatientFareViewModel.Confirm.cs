/*
 * Confirms the selected fee row as a special-disease approval item and submits it to the service.
 * Confirm reads the current fare row dynamically, then checks the right that matches its sqly
 * value, its sfzt and sqzt statuses and the user's confirmation. It then posts the row's blh and
 * sqzt to the SpecialDiseaseConfirm_ver2 method and reloads the fares. Any exception is shown as a
 * warning, and the finally block hides the loading indicator on every exit path.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Dynamic;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using Newtonsoft.Json;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareViewModel : ListViewModel<object>
    {
        public async void Confirm()
        {
            try
            {
                dynamic row = CurrentFareRow;
                if (row == null)
                {
                    WdMessageBox.Alert("请先选择需要确认的费用行再进行此操作！", "提示");
                    return;
                }
                // An empty or "0" sqly requires SYS_Right_5000000010; any other value requires
                // SYS_Right_5000000011.
                var sqly = row.sqly.ToString();
                if ("".Equals(sqly) || "0".Equals(sqly))
                {
                    if (!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000010))
                    {
                        WdMessageBox.Alert("当前登录账户不存在 [特殊病种_门诊确认]权限，无权执行取消此操作！", "提示");
                        return;
                    }
                }
                else if (!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000011))
                {
                    WdMessageBox.Alert("当前登录账户不存在 [特殊病种_住院确认]权限，无权执行取消此操作！", "提示");
                    return;
                }
                string sfzt = row.sfzt.ToString();
                // Only an sfzt of "2" or "0" may proceed; "" gets the unbilled message, and any
                // other value gets the status-mismatch message.
                if (!"2".Equals(sfzt) && !"0".Equals(sfzt))
                {
                    WdMessageBox.Alert("当前选择的费用项" + ("".Equals(sfzt) ? "未记帐" : "状态不符") + "，无需执行取消操作，收费时自动返回确认费用！", "提示");
                    return;
                }
                // Rows whose sqzt is "2" are stopped with an alert before anything is sent.
                if ("2".Equals(row.sqzt.ToString()))
                {
                    WdMessageBox.Alert("门诊费用，取消确认不发长期账，只发审批金额及分段自费账！", "提示");
                    return;
                }
                if (!WdMessageBox.WinConfirm("是否确认当前费用为特殊病种审批项目？", "提示"))
                {
                    return;
                }
                Loading?.Show("正在提交审批费用...");
                List<dynamic> fareRows = new List<dynamic>();
                // Only blh and sqzt (sent as zt) go into the payload, as a one-item list.
                dynamic row2 = new ExpandoObject();
                row2.blh = row.blh;
                row2.zt = row.sqzt;
                fareRows.Add(row2);
                string patientCode = row.zyh;
                // Rejects rows whose zyh differs from PatientCode; the finally block still hides
                // the loading indicator shown above.
                if (!patientCode.Equals(PatientCode))
                {
                    WdMessageBox.Alert("所选费用不属于当前病人，请重新选择！", "提示");
                    return;
                }

                // The same patient code is also sent under the dqczygh key.
                await ServiceRequestV2.Post("OTHERWEIXIN/RINVOKE?method=SpecialDiseaseConfirm_ver2").Json()
                    .Add("FeeDetails", fareRows, false)
                    .Add("dqczygh", patientCode, false)
                    .RequestAsync("", true, 1);
                WdMessageBox.Alert("费用审批确认成功，请执行收费后生效！", "提示");
                // Runs only if the request completed without throwing.
                RealoadFares(null);
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
