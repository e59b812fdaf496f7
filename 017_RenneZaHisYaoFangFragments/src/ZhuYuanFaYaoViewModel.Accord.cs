/*
 * Dispenses the selected inpatient prescription and loads drug data from a scanned health code, as
 * part of this partial view model. Accord posts the prescription to a service, shows a completion
 * alert, and may try tracing-code binding when ChnFlag is 0 and UseTracingCode is set. It then
 * runs DrugSendBindAgent and refreshes the list. LoadYaoPinInfo verifies a code, resolves a case
 * key and passes that key to LoadYaoPinDatas.
 */
using Prism.Commands;
using System;
using System.Dynamic;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using RenneZa.His.YaoFang.Service;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Request;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// <see cref="ZhuYuanFaYaoView"/> 视图模型。
    /// </summary>
    public partial class ZhuYuanFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Being async void, this cannot be awaited by callers, so every failure is caught here and
        /// shown to the user.
        /// </summary>
        public async void Accord()
        {
            Loading?.Show();
            // The row is copied into a local first, so later steps keep using this row even if the
            // property changes during the awaits.
            var prescription = this.PrescriptionRow;
            try
            {
                // With no selected row, nothing is posted and only the loading indicator is shown
                // and hidden.
                if (prescription != null)
                {
                    // 药方更新
                    await ServiceRequestV2.Post(ServiceNames.YaoKuSqlExecute)
                        .Add("PatientCode", prescription.PatientCode, false)
                        .Add("PrescriptionNO", prescription.PrescriptNo, false)
                        .RequestAsync("", true, 1);

                    var msg = "处方发药完成";
                    if (prescription.ChnFlag == 0 && UseTracingCode)
                        msg += "\r\n[[注意：发药操作不会调用追溯系统绑码。]]";
                    WdWinUtils.Alert(Messager, msg);
                    try
                    {
                        if (prescription.ChnFlag == 0 && UseTracingCode)
                        {

                            // A null result gives a warning, then the same send-bind and refresh
                            // as below, and returns so they do not run twice.
                            if (TracingBindingOrRepeat(prescription.PatientCode, prescription.Name, PrescriptionDetailDatas) == null)
                            {
                                WdWinUtils.Alert(Messager, "提供重新出单，再绑定", IconType.Warning);
                                await DrugSendBindAgent();
                                RefreshListAfterSend(prescription);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A binding failure is reported, but the send-bind and refresh below still
                        // run.
                        WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
                    }
                    await DrugSendBindAgent();
                    RefreshListAfterSend(prescription);
                }
            }
            catch (Exception ex)
            {
                // If the post itself throws, the completion alert is skipped.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
            finally
            {
                // This runs on every path, including the early return.
                Loading?.Hide();
            }
        }

        #region 药品信息通过防伪码加载方法 - LoadYaoPinInfo(string healthCode)

        /// <summary>
        /// 药品信息通过防伪码加载方法
        /// </summary>
        /// <param name="healthCode">防伪码</param>
        public async void LoadYaoPinInfo(string healthCode)
        {
            try
            {
                HealthCodeVerifyResponse healthCodeVerifyResponse = await HealthCodeUtil.HealthCodeVerify(healthCode);

                string scanCode = await HealthCodeUtil.FindGzHealthCodeCaseKey(healthCodeVerifyResponse.GzCodeID, "scanCodeKeySendMedicine");
                // A null or empty key means no match and gives a warning instead of loading.
                if (!string.IsNullOrEmpty(scanCode))
                {
                    LoadYaoPinDatas(scanCode);
                }
                else
                {
                    Messager?.Warning("未找到药品信息");
                }
            }
            catch (Exception ex)
            {
                // Errors here show as warnings rather than error alerts.
                Messager?.Warning(ex.Message);

            }
        }
        #endregion
    }
}
