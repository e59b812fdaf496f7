/*
 * Handles two steps of the outpatient charging screen. The first is a query command that checks a
 * patient's insurance card number with the server, and may replace it with the number from the
 * last registration or from a card read. The second runs after a settlement completes. It can
 * issue an electronic invoice, then prints the invoice, the charge receipt and, for insured
 * patients, the insurance settlement sheet, each automatically or after a confirmation depending
 * on module parameters. Both steps use shared view-model state such as YiLiaoCode,
 * ShenFenZhengCode, BingRenTypeItem and ModuleId.
 */
using System;
using System.Windows;
using System.Dynamic;
using System.Collections.Generic;
using System.Threading.Tasks;

using Renneza.Service.Client;

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;

using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Returns true once a query has been sent (whatever its status) or the user has accepted a
        /// card read. Returns false when no card number is set, the user declines, or any other
        /// error occurs.
        /// </summary>
        private async Task<bool> CommonChaXunBtnCommand(Object parameter)
        {
            try
            {
                if (!string.IsNullOrEmpty(YiLiaoCode))
                {
                    var resp = await ServiceRequestV2.Get("MenZhen/BelvoVanShouFei/GetPatientList")
                        .Arg("hospitalCode", Common.His.his.HospitalCode)
                        .Arg("tpPatientId", ShenFenZhengCode)
                        .Arg("ybCard", YiLiaoCode)
                        .RequestAsync();

                    // On success, if the last registration has the same identity number but a
                    // different card number, that stored card number replaces the entered one.
                    if (resp.Status)
                    {
                        if (LastMzRegisterInfo != null && LastMzRegisterInfo.IdentifyCode == ShenFenZhengCode
                            && LastMzRegisterInfo.YbCard != YiLiaoCode)
                        {
                            YiLiaoCode = LastMzRegisterInfo.YbCard;
                        }
                    }
                    return true;
                }
                else
                {
                    Messager.Warning("无医疗证号");
                }
            }
            catch (Exception e)
            {
                // The server's select-patient error becomes an offer to read the card instead; any
                // other error is only shown as a warning.
                if (e.Message.Contains("请选择病人"))
                {
                    if (WdWinUtils.AskYesNo(e.Message + "是否进行读卡查询", "温馨提示") == MessageBoxResult.Yes)
                    {
                        var resp2 = await ServiceRequestV2.Get("MenZhen/BelvoVanShouFei/ChaKaQueryCw")
                        .Arg("hospitalCode", Common.His.his.HospitalCode)
                        .RequestAsync();

                        // The card-read result's Data becomes the new card number; a null Data
                        // leaves YiLiaoCode null.
                        if (resp2 != null)
                        {
                            YiLiaoCode = resp2.Data?.ToString();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    Messager.Warning(e.Message);
                    return false;
                }
            }
            // Reached only after the missing-card-number warning.
            return false;
        }

        /// <summary>
        /// Runs after a settlement with its result dictionary, which must hold JieSuanID and
        /// InvoiceNo when electronic invoicing is on. Being async void, it cannot be awaited by its
        /// caller.
        /// </summary>
        private async void JieSuanResultDoneFun(Dictionary<string, object> param)
        {
            string version = HisUtils.GetElectronicInvoiceParam();
            string fapiao_type = HisConfiguration.GetConfig(SysConstant.FAPIAO_TYPE, "");
            // Electronic invoicing happens only when the configured invoice type equals
            // Constant.TRUE.
            if (string.Equals(Constant.TRUE, fapiao_type))
            {
                try
                {
                    Loading?.Show("正在开具电子发票...");
                    InvoiceInfo param_e = new InvoiceInfo();
                    param_e.JieSuanID = param["JieSuanID"].ToString();
                    param_e.InvoiceNo = param["InvoiceNo"].ToString();
                    await InvoiceService.New().MzJieSuanKaiPiao(param_e);
                }
                catch(Exception e)
                {
                    // On failure nothing is printed: fees are saved and the screen is reset before
                    // returning, and the finally block still hides the loading indicator.
                    WdWinUtils.Alert(e.Message, "温馨提示");
                    SaveFeeToFile(false);
                    OnCommandAgain(null);
                    return;
                }
                finally
                {
                    Loading?.Hide();
                }
            }
            // && binds tighter than ||. The report-based invoice is used when the invoice
            // parameter is FALSE, or when the type is FALSE and the invoice service has no
            // printer. For example, version TRUE with an empty type goes to the else branch.
            if (string.Equals(Constant.FALSE, version) ||
                string.Equals(Constant.FALSE, fapiao_type) &&!InvoiceService.New().IsHavePrint())
            {
                // SYS_PA_100090 set to TRUE prints without asking; otherwise the user must confirm
                // first.
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100090, "", false), Constant.TRUE))
                {
                    MzReportUtil.MzFyFaPiaoPrint(param);
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印发票?", "温馨提示"))
                    {
                        MzReportUtil.MzFyFaPiaoPrint(param);
                    }

                }
            }
            else
            {
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100090, "", false), Constant.TRUE))
                {
                    // Prefers the invoice service's own printing, keyed by settlement id and
                    // outpatient type, and falls back to the report when it has none.
                    if (InvoiceService.New().IsHavePrint())
                    {
                        InvoiceService.New().Print(param["JieSuanID"].ToString(), SysConstant.MZ);
                    }
                    else
                    {
                        MzReportUtil.MzFyFaPiaoPrint(param);
                    }
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印发票?", "温馨提示"))
                    {
                        if (InvoiceService.New().IsHavePrint())
                        {
                            InvoiceService.New().Print(param["JieSuanID"].ToString(), SysConstant.MZ);
                        }
                        else
                        {
                            MzReportUtil.MzFyFaPiaoPrint(param);
                        }
                    }
                }
            }

            // SYS_PA_100195 turns receipt printing on at all.
            if (string.Equals(Constant.TRUE, HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100195, "", false)))
            {
                // 判断是否需要直接打印 不需要则提示问话
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100197, "", false), Constant.TRUE))
                {
                    MzReportUtil.MzShouFeiPingZhengPrint(param);
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印收费凭证?", "温馨提示"))
                    {
                        MzReportUtil.MzShouFeiPingZhengPrint(param);
                    }
                }
            }

            // int.Parse throws on a non-numeric key, which would end the method before the
            // settlement sheet and the final save and reset.
            int BingRenType = int.Parse(BingRenTypeItem.Key);
            if (YBCommUtil.IsYbPatient(BingRenType)
                && string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100196, "", false), Constant.TRUE))
            {
                var p = this.GetYBMenZhenPatient(param);
                // The context tells the insurance service whether the patient is non-local.
                var ctx = new YBContext
                {
                    ["isNonLocationYb"] = this.IsNonlocalYb ? Constant.TRUE : Constant.FALSE,
                };
                // SYS_PA_100198 set to TRUE prints the settlement sheet directly; otherwise it
                // prints only after confirmation.
                if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100198, "", false), Constant.TRUE))
                {
                    YBService.New(BingRenType, ctx, true).PrintJieSuanDan(p);
                }
                else
                {
                    if (WdWinUtils.WinConfirm("是否打印结算单?", "温馨提示"))
                    {
                        YBService.New(BingRenType, ctx, true).PrintJieSuanDan(p);
                    }
                }
            }

            // 加载发票号
            GetInvoiceNumber();
            // 保存文件
            SaveFeeToFile(false);
            // 切换界面至默认界面
            OnCommandAgain(null);
        }
    }
}
