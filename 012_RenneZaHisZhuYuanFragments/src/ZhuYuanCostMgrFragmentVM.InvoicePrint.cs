/*
 * Two async void handlers for the inpatient cost view model. The first prints an electronic
 * invoice for a settled patient cost by fetching its settlement id and passing it to the invoice
 * service. The second verifies a health code and loads data using a key found from it. Both catch
 * every exception and show it to the user, because an exception thrown from an async void method
 * would not reach any caller.
 */
using System;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {


        /// <summary>
        /// 电子发票票据打印
        /// </summary>
        /// <param name="isPreview">是否预览打印</param>
        private async void invoicePrint(PatientCostModel cost, bool isPreview)
        {
            // Printing goes ahead only when the electronic invoice parameter equals "1"; any other
            // value, including null, stops here.
            if (!string.Equals(HisUtils.GetElectronicInvoiceParam(), "1"))
            {
                ShowErrorMsg("电子发票参数未开启，不能打印", IconType.Error);
                return;
            }
            // Only costs marked settled (IsSettlement == 1) can be printed.
            if (cost.IsSettlement != 1)
            {
                WdWinUtils.Alert("请先结算后再打印", "提示");
                return;
            }
            try
            {
                Loading?.Show("请稍候");
                var num = await PatientCostApi.GetSettlementId(RenneZa.His.Common.His.his.HospitalCode, cost.RegisterId);

                // The settlement id is passed as a string along with the fixed argument 2, and
                // isPreview chooses preview or direct printing.
                InvoiceService.New().Print(num.ToString(), 2, isPreview);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("电子票据打印失败，请联系信息科处理。如需重打发票请在【号序维护-发票补打】打印\n" + e.Message, "提示");
            }
            finally
            {
                // Runs on both success and failure, so the loading indicator never stays on
                // screen.
                Loading?.Hide();
            }
        }


        /// <summary>
        /// 赣州健康码验证
        /// </summary>
        private async void GzHealthCodeAsync()
        {
            try
            {
                var healthCodeVerifyResponse = await HealthCodeUtil.HealthCodeVerify("赣州健康码");
                // The verified code's id is looked up under "DYKLX"; a null or empty result loads
                // nothing and shows a warning.
                var code = await HealthCodeUtil.FindGzHealthCodeCaseKey(healthCodeVerifyResponse.GzCodeID,
                    "DYKLX");
                if (!string.IsNullOrEmpty(code))
                {
                    LoadData(code);
                }
                else
                {
                    Messager?.Warning("获取赣州健康码失败");
                }
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }
    }
}
