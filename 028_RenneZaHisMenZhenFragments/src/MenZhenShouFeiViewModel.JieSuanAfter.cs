/*
 * After an outpatient settlement, these follow-up steps run in a fixed order, driven by the
 * settlement's field dictionary: optional electronic invoice issuing, invoice printing, charge
 * voucher printing, list and prescription printing, the insurance settlement sheet, a
 * charged-print callback, and a reload of the settled-patient list. Each print step runs
 * automatically when its module parameter equals "1", or else only after a yes/no dialog. One
 * print-parameter dictionary is built from the settlement fields and shared by the list and
 * prescription prints. If invoice issuing fails, the user is alerted, the list is reloaded and no
 * printing happens.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Util;
using System.Windows;
using RenneZa.His.YiBao.Model;
using RenneZa.His.MenZhen.Util;
using System.Windows.Threading;
using RenneZa.His.Models.Model;
using RenneZa.Common;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Service;
using RenneZa.Admin;
using System.Windows.Controls;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊收费业务ViewModel类
    /// </summary>
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 结算的后续操作
        /// </summary>
        private async void JieSuanAfter(Dictionary<string, object> param)
        {
            //电子票据收银
            bool isElectronicInvoice = "1".Equals(HisUtils.GetElectronicInvoiceParam());
            // Both this config value and the electronic invoice parameter must equal "1" for the
            // electronic path. Any other value, including the "" default for an absent key, takes
            // the plain invoice print branch below.
            bool isPayedCharge = "1".Equals(HisConfiguration.GetConfig("TY_EleBill_PayedCharge", ""));
            if (isElectronicInvoice && isPayedCharge)
            {
                try
                {
                    this.Loading.Show("电子发票开具中,请耐心等待.....");
                    InvoiceInfo invoiceInfo = new InvoiceInfo();
                    invoiceInfo.JieSuanID = param["id"].ToString();
                    invoiceInfo.InvoiceNo = param["kbill_n"].ToString();
                    // The invoice is keyed by the settlement id and the bill number taken from
                    // param. Awaiting the call keeps the loading message up until issuing ends.
                    await InvoiceService.New().MzJieSuanKaiPiao(invoiceInfo);
                }
                catch (Exception swjgEx)
                {
                    WdWinUtils.Alert("电子发票开具异常,请手动重试. 详情：" + swjgEx.Message, 
                        "提示");
                    // The early return skips every later print, but the list is still refreshed
                    // first.
                    await GetJieSuanPatientList("", 0);
                    return;
                }
                finally
                {
                    // This runs on success and on the early return, so the loading overlay is
                    // closed either way.
                    this.Loading.Hide();
                }
            }
            //电子发票打印
            if (isElectronicInvoice && isPayedCharge)
            {
                // When parameter 100090 equals "1" the invoice prints without asking; otherwise
                // the dialog decides. The voucher and insurance steps below follow the same
                // pattern.
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100090, "", false)))
                {
                    // If the invoice service reports print support, it prints by settlement id for
                    // the outpatient type. Otherwise the local invoice report prints from param.
                    if(InvoiceService.New().IsHavePrint())
                    {
                        InvoiceService.New().Print(param["id"].ToString(), SysConstant.MZ,false);
                    }
                    else
                    {
                        MzReportUtil.MzFyFaPiaoPrint(param, false);
                    }
                }
                else if (WdWinUtils.WinConfirm("是否打印电子票据发票底联？", "提示"))
                {
                    if (InvoiceService.New().IsHavePrint())
                    {
                        InvoiceService.New().Print(param["id"].ToString(), SysConstant.MZ,false);
                    }
                    else
                    {
                        MzReportUtil.MzFyFaPiaoPrint(param, false);
                    }
                }
            }
            else
            {
                //发票打印
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100090, "", false)))
                {
                    MzReportUtil.MzFyFaPiaoPrint(param, false);
                }
                else if (WdWinUtils.WinConfirm("是否打印电子票据发票底联？", "提示"))
                {
                    MzReportUtil.MzFyFaPiaoPrint(param, false);
                }
            }
            
            //收费凭证单打印
            if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100195, "", false)))
            {
                // This is reached only when 100195 enables the voucher; 100197 then chooses
                // automatic or confirmed printing.
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100197, "", false)))
                {
                    MzReportUtil.MzShouFeiPingZhengPrint(param, false);
                }
                else if (WdWinUtils.WinConfirm("是否打印收费凭证单？", "提示"))
                {
                    MzReportUtil.MzShouFeiPingZhengPrint(param, false);
                }
            }
            // Every key read below must exist in param, and ksex must be a key of SexDict, because
            // these indexers throw on a missing key.
            var printParms = new Dictionary<string, object>();
            printParms.Add("bingRenName", param["kcasename"]);
            printParms.Add("shenFenZheng", param["shenfen_no"]);
            printParms.Add("patient_id", param["id"]);
            printParms.Add("kpno", param["kbill_n"]);
            printParms.Add("xingBie", SexDict[param["ksex"].ToString()]);
            printParms.Add("nian", param["nl"]);
            printParms.Add("mobile_no", param["mobile_no"]);
            printParms.Add("credit_no", param["creditNo"]);
            printParms.Add("brxz", param["brxzname"]);
            printParms.Add("money", param["real_money"]);
            printParms.Add("daXie", param["realMoneyUpper"]);
            printParms.Add("gzdw", param["yb_dwmc"]);
            // Indexer assignment, unlike Add, overwrites instead of throwing if the key is already
            // present.
            printParms["CCKUnitCode"] = param["CCKUnitCode"];
            printParms["operatorname"] = param["operatorname"];

            if (IsPrintQingDan)
            {
                printParms.Add("jsdjh", param["id"]);
                // The "0" stays in the shared dictionary, so the prescription print below also
                // receives it when both flags are on. This key is separate from credit_no.
                printParms["creditNo"] = "0";
                try
                {
                    MzReportUtil.MZJieSuanQingDanPrint(printParms, false);
                }
                catch (Exception ex)
                {
                    Messager.Error("收费清单打印失败：" + ex.Message);
                }
            }
            if (IsPrintChuFangDan)
            {
                // The drug-use id is added on top of whatever the list branch left in printParms.
                printParms["ldcfDrugMainId"] = param["drugUseId"];
                try
                {
                    MzReportUtil.MZShouFeiChuFangPrint(printParms, false);
                }
                catch (Exception ex)
                {
                    Messager.Error("收费处方单打印失败：" + ex.Message);
                }
            }

            // SelBrlxValue must parse as an integer. If it does not, int.Parse throws before the
            // insurance and charged-print steps.
            int brlx = int.Parse(SelBrlxValue);
            if (YBCommUtil.IsYbPatient(brlx))
            {
                // Either the view flag or parameter 100196 enables the insurance sheet; 100198
                // then decides whether it prints without asking.
                if (IsPrintYiBaoJieSuanDan || "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100196, "", false)))
                {
                    //医保打印
                    YBMenZhenPatient yBMenZhenPatient = GetYBMenZhenPatient(param);
                    // This context tells the insurance service, as "1" or "0", whether the patient
                    // is non-local.
                    var ctx = new YBContext() { 
                        ["isNonLocationYb"] = IsNonlocalYb ? "1" : "0"
                    };
                    if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100198, "", false)))
                    {
                        YBService.New(brlx, ctx).PrintJieSuanDan(yBMenZhenPatient);
                    }
                    else if (WdWinUtils.WinConfirm("是否打印医保结算单？", "提示"))
                    {
                        YBService.New(brlx, ctx).PrintJieSuanDan(yBMenZhenPatient);
                    }
                }

            }

            if (IsChargedPrint)
            {
                // If kUserName is null, the null-conditional passes null to OnChargedPrint;
                // SelJieSuanPatientItem itself must be set.
                var id = SelJieSuanPatientItem.kUserName?.ToString();
                OnChargedPrint(id);
            }

            // The settled-patient list is reloaded with "" and 0 after all printing has finished.
            await GetJieSuanPatientList("", 0);
        }
    }
}
