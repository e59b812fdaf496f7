/*
 * Resets refund data for the current insurance patient when the button is clicked. It checks three
 * patient fields and sends them through CallService under config id "ats315.convert.par", then
 * reads the "output" object of the reply. If the total amount there is above zero, it stops.
 * Otherwise a code from the output chooses a type value, which goes with the patient id and auth
 * to HuaXinYbApi.RepairRefundData. The returned code decides which alert is shown, and any
 * exception is shown with its message and stack trace.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        private async void WdBtnRepairData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dynamic ybPatient = DuiZhangViewModel.YBPatient;
                // All three fields must be non-blank; otherwise an error message is shown and
                // nothing is sent.
                if (String.IsNullOrWhiteSpace(ybPatient.でいり無え) || String.IsNullOrWhiteSpace(ybPatient.ていーどAuth) || String.IsNullOrWhiteSpace(ybPatient.でいり良っ))
                {
                    DuiZhangViewModel.ShowErrorMsg("当前患者不符合重置退款数据的条件");
                    return;
                }

                InitYbDuiZhang();
                Dictionary<String, Object> 入参 = new Dictionary<String, Object>();
                入参["でいり無え"] = ybPatient.でいり無え;
                入参["ていーどAuth"] = ybPatient.ていーどAuth;
                入参["でいり良っ"] = ybPatient.でいり良っ;
                String confId = "ats315.convert.par";
                Dictionary<String, Object> inextparam = new Dictionary<String, Object>();
                // The three values are sent nested under the "input" key.
                inextparam["input"] = 入参;
                YBException ybException;//业务异常
                String result = null;
                // The same confId is passed as both the second and third arguments; a non-null
                // YBException is rethrown and handled by the catch below.
                ybException = CallService(context, confId, confId, inextparam, ref result);

                if (ybException != null)
                {
                    throw ybException;
                }
                // Expects result to be a JSON object holding an "output" object; if it is not,
                // parsing or the cast throws into the catch.
                JObject 出力 = ((JObject)JsonConvert.DeserializeObject(result)).Value<JObject>("output");

                String patientId = 出力.Value<String>("でいり良っ");
                String 社区auths = 出力.Value<String>("ていーどAuth");
                String hospitalCode = 出力.Value<String>("でいり良っ");
                
                Decimal 总金额 = 出力.Value<Decimal>("でいり額が");
                
                // Only a total of zero or less continues; for example, 12.5 stops here with an
                // error message.
                if (总金额 > 0)
                {
                    DuiZhangViewModel.ShowErrorMsg("此病人有引起重置数据失败的原因 请问申请官方人工修改数据退款");
                    return;
                }
                
                // "310" maps to "3" and "418" maps to "1"; any other code returns before the API
                // call, so the default "2" is never sent.
                String yilaoType = "2";
                if ("310".Equals(hospitalCode))
                {
                    yilaoType = "3";
                }
                else if ("418".Equals(hospitalCode))
                {
                    yilaoType = "1";
                }
                else
                {
                    DuiZhangViewModel.ShowErrorMsg($"将医保:{ybPatient.でいり無え}无法区分在培新农合还是城镇居民,请问找开发");
                    return;
                }
                var isSccuss = await HuaXinYbApi.RepairRefundData(patientId, 社区auths, yilaoType, RenneZa.His.Common.His.his.HospitalCode);
                // Only a return value of exactly 1 counts as success.
                if (isSccuss == 1)
                {
                    WdWinUtils.Alert("重置数据-成功", "提示");
                }
                else
                {
                    WdWinUtils.Alert("重置数据-失败", "提示");
                }
            }
            catch (Exception ex)
            {
                DuiZhangViewModel.ShowErrorMsg("重置数据-失败,原因 :" + ex.Message + "," + ex.StackTrace);
            }
        }
    }
}
