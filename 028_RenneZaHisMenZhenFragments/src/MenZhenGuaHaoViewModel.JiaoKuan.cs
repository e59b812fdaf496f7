/*
 * Handles the payment stage of outpatient registration. Before opening the settlement view it can
 * check the invoice platform connection. It then opens an insurance or self-pay settlement
 * fragment, chosen by the patient type in SelBrlxValue. After settlement succeeds it can generate
 * an electronic invoice and print the invoice, the medical receipt and the insurance reimbursement
 * sheet, each controlled by system parameters. Card validation reads and may overwrite the shared
 * Ylzh field, using Zjhm and LastMzRegisterInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Calling;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Fragments.ShouFei;
using RenneZa.His.MenZhen.Models;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The invoice platform connection is checked only when the electronic invoice parameter
        /// equals Constant.TRUE; otherwise the charge parameters go straight to the settlement
        /// view.
        /// </summary>
        private async void GuaHaoReadyToJiaoKuanAsync(bool isYBPatient, decimal amount, MzSettlement settlement, MzRegisterInfo resultRegModel)
        {
            // 开启电子发票时先检查发票平台连接
            if (String.Equals(HisUtils.GetElectronicInvoiceParam(), Constant.TRUE))
            {
                try
                {
                    Loading.Show("正在配置发票打印平台...");
                    await InvoiceService.New().IsConnection();
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert("打印平台配置失败，请联系管理员\n" + e.Message, "提示");
                    // A failed connection check stops here, so the settlement view never opens;
                    // the finally block still hides the loading indicator.
                    return;
                }
                finally
                {
                    Loading.Hide();
                }
            }
            var param = GetShoufeiParams(isYBPatient, amount, settlement, resultRegModel);
            ToSettlementView(param);
        }

        /// <summary>
        /// Bz is forced to Constant.FALSE before either fragment sees the dictionary. Both branches
        /// route a successful close to ZiFeiSettlementSucc, so printing after settlement is the
        /// same for insurance and self-pay patients.
        /// </summary>
        private async void ShowJieSuanFragment(Dictionary<string, object> param)
        {
            param[nameof(MzSettlement.Bz)] = Constant.FALSE;
            // SelBrlxValue must hold an integer string; int.Parse throws on anything else.
            if (YBCommUtil.IsYbPatient(int.Parse(SelBrlxValue)))
            {
                // The insurance fragment starts with empty prescription and cost lists, because at
                // registration only the parameter dictionary carries the charge.
                var fragment = new YiBaoJieSuanFragment(param, new List<MzPrescription>(), new List<MzSettCostViewModel>());
                fragment.ActionFragmentSuccClosed += ZiFeiSettlementSucc;
                // The YBContext flag is derived from IsNonlocalYb rather than from the patient
                // type. The same construction is repeated when the reimbursement sheet is printed.
                var ycc = new YBContext { { "IsYbPatient", IsNonlocalYb ? Constant.TRUE : Constant.FALSE } };
                var ybService = YBService.New(int.Parse(SelBrlxValue), ycc, true);
                fragment.SetYBService(ybService);
                Fragment.FragmentStackPush(new FragmentHolder(fragment), -1);
            }
            else
            {
                var fragment = new ZiFeiFragment(param);
                fragment.ActionFragmentSuccClosed += ZiFeiSettlementSucc;
                Fragment.FragmentStackPush(new FragmentHolder(fragment), -1);
            }
        }

        /// <summary>
        /// Returns false when no card number is present, or when the request throws any error other
        /// than the missing default-hospital case. Returns true otherwise, even when
        /// response.Status is false.
        /// </summary>
        private async Task<bool> UserCardToFillInformationAsync()
        {
            try
            {
                if (string.IsNullOrEmpty(Ylzh))
                {
                    Messager.Warning("所录入卡号信息已经过期，请重新录入");
                    return false;
                }
                var response = await ServiceRequestV2.Get(Constant.MZ_HIS_GET_CARDINFO_BY_NO)
                    .Arg(nameof(Constant.HOSPITAL_NO), RenneZa.His.Common.His.his.HospitalCode)
                    .Arg(nameof(MzSettlement.Zjhm), Zjhm)
                    .Arg(nameof(MzSettlement.Kh), Ylzh)
                    .RequestAsync();
                if (response.Status)
                {
                    if (LastMzRegisterInfo != null)
                    {
                        // If the ID number matches the last registration but the card differs, the
                        // card from that registration replaces the entered one. Example: Zjhm
                        // unchanged, Ylzh "A", last YbCard "B" leads to Ylzh becoming "B".
                        if (LastMzRegisterInfo.IdentifyCode == Zjhm && LastMzRegisterInfo.YbCard != Ylzh)
                        {
                            Ylzh = LastMzRegisterInfo.YbCard;
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // The error text is matched by substring. Only this message offers the user a
                // lookup of the default insurance address.
                if (e.Message.Contains("未进行默认外地市级医院设置"))
                {
                    if (WdWinUtils.AskYesNo($"{e.Message} \n国家已取消省内跨市取消备案，是否向省医保服务平台查询您的住院倒接到该市医保住院", "取消备案提示") == MessageBoxResult.Yes)
                    {
                        var response = await ServiceRequestV2.Get(Constant.MZ_HIS_GET_DEFAULT_YBADDRESS_FORPTID)
                            .Arg(nameof(Constant.HOSPITAL_NO), RenneZa.His.Common.His.his.HospitalCode)
                            .RequestAsync();
                        if (response != null)
                        {
                            // Ylzh takes the returned Data as a string, or null when Data is null.
                            // The method reports success whether or not the response was null.
                            Ylzh = response.Data?.ToString();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                Messager.Warning(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs after a settlement fragment closes successfully. The param dictionary must contain
        /// JiesuanNo, plus Fppc when an electronic invoice is generated.
        /// </summary>
        private async void ZiFeiSettlementSucc(Dictionary<string, object> param)
        {
            var electronicInvoice = HisUtils.GetElectronicInvoiceParam();
            var invoiceConfig = RenneZa.His.Common.Util.HisConfiguration.GetConfig(SysConfigCategory.ELECTRONIC_INVOICE, "");
            #region 电子发票
            // An invoice is generated only when both the configuration entry and the module
            // parameter equal Constant.TRUE.
            if (String.Equals(Constant.TRUE, invoiceConfig) && String.Equals(electronicInvoice, Constant.TRUE))
            {
                try
                {
                    Loading.Show("正在生成电子发票");
                    var invoice = new InvoiceInfo();
                    invoice.JieSuanID = param[nameof(MzSettlement.JiesuanNo)].ToString();
                    invoice.InvoiceNo = param[nameof(MzSettlement.Fppc)].ToString();
                    await InvoiceService.New().MzJieSuanKaiPiao(invoice);
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert("电子发票打印失败，请联系管理员！\n" + e.Message, "提示");
                    // A failed invoice generation returns before any printing, including the
                    // receipt and the reimbursement sheet.
                    return;
                }
                finally
                {
                    Loading.Hide();
                }
            }
            #endregion
            // Because && binds tighter than ||, this reads as: electronic invoice off, OR (config
            // off AND no invoice printer). Example: parameter TRUE, config FALSE, printer present,
            // so the else branch runs and prints through the invoice service.
            if (String.Equals(Constant.FALSE, electronicInvoice) || String.Equals(Constant.FALSE, invoiceConfig) && !InvoiceService.New().IsHavePrint())
            {
                // When SYS_PA_100090 is TRUE the invoice prints without asking; otherwise the user
                // confirms first.
                if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100090), Constant.TRUE))
                {
                    MzReportUtil.MzFyFaPiaoPrint(param, false);
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印发票", "提示"))
                    {
                        MzReportUtil.MzFyFaPiaoPrint(param, false);
                    }
                }
            }
            else
            {

                if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100090), Constant.TRUE))
                {
                    // If the invoice service has a printer, the invoice is printed there by
                    // settlement number under the outpatient category; otherwise the local paper
                    // invoice report is used.
                    if (InvoiceService.New().IsHavePrint())
                    {
                        InvoiceService.New().Print(param[nameof(MzSettlement.JiesuanNo)].ToString(), SysConstant.MZ);
                    }
                    else
                    {
                        MzReportUtil.MzFyFaPiaoPrint(param, false);
                    }
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印发票", "提示"))
                    {
                        if (InvoiceService.New().IsHavePrint())
                        {
                            InvoiceService.New().Print(param[nameof(MzSettlement.JiesuanNo)].ToString(), SysConstant.MZ);
                        }
                        else
                        {
                            MzReportUtil.MzFyFaPiaoPrint(param, false);
                        }
                    }
                }
            }

            // SYS_PA_100195 enables the medical receipt, and SYS_PA_100197 skips its confirmation.
            if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100195), Constant.TRUE))
            {
                if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100197), Constant.TRUE))
                {
                    MzReportUtil.MzShouFeiPingZhengPrint(param, false);
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印医疗收据", "提示"))
                    {
                        MzReportUtil.MzShouFeiPingZhengPrint(param, false);
                    }
                }
            }

            // The patient type is parsed again here and is used only for the insurance service
            // below.
            var brlx = int.Parse(SelBrlxValue);
            // SYS_PA_100196 enables the insurance reimbursement sheet for any patient type, and
            // SYS_PA_100198 skips its confirmation. Each print builds a new YBService from brlx
            // and the context.
            if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100196), Constant.TRUE))
            {
                var yBMenZhenPatient = GetYBMenZhenPatient(param);
                var ycc = new YBContext { { "IsYbPatient", IsNonlocalYb ? Constant.TRUE : Constant.FALSE } };
                if (String.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100198), Constant.TRUE))
                {
                    YBService.New(brlx, ycc, true).PrintJieSuanDan(yBMenZhenPatient);
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印医保报销单", "提示"))
                    {
                        YBService.New(brlx, ycc, true).PrintJieSuanDan(yBMenZhenPatient);
                    }
                }
            }
        }
    }
}
