/*
 * Returns a ticket number for a ticket type. For type 2 when invoices are enabled, or type 3 when
 * module parameter SYS_PA_100113 is "0", it asks the invoice-use-record API for the next number;
 * every other case returns an empty string. A failure whose message shows missing permission
 * becomes a clearer exception. A failure reporting no free number range opens a modal input
 * dialog, where a typed number must pass CheckTicketNoValid before the dialog closes. Any other
 * failure is rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Api
{
    /// <summary>
    /// 门诊收费、住院预交金、缴费凭证相关发票号
    /// </summary>
    public class MenZhenZhuYuanApi
    {
        #region 获取可用票据号 -- CostUtil.NewTicketNo
        /// <summary>
        /// 获取可用票据号 -- CostUtil.NewTicketNo
        /// </summary>
        /// <param name="type">票据类型</param>
        public static async Task<string> NewTicketNo(short type)
        {
            // Each of the two types has its own setting, and only these two types can reach the
            // remote fetch.
            if ((type == 2 && RenneZa.His.Common.His.his.IsInvoiceEnable) || (type == 3 && ("0".Equals(HisModule.HisParam(YuJiaoJinMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100113)))))
            {
                try
                {
                    return await RenneZa.Api.V2.His.Api.GyInvoiceUseRecApi.NewTicketNo(type);
                }
                catch (Exception ex)
                {
                    // The `?.` with `?? false` makes a null Message count as no match, so it falls
                    // through to the next check.
                    if(ex.Message?.StartsWith("获取可用票据信息失败") ?? false)
                    {
                        throw new Exception("未能获取可用票据号，请联系管理员开通权限");
                    }
                    if(ex.Message?.Contains("没有可用发票号段，请联系管理员维护") ?? false)
                    {
                        TextInputPanel textInput = new TextInputPanel("提示", "没有可用发票号段，请输入票据号：");
                        string fpStr = "";
                        FragmentDialogWindow dialog = new FragmentDialogWindow(textInput);
                        // This handler runs on every submit. A rejected number raises an alert and
                        // leaves the dialog open, so the operator can retry or cancel.
                        textInput.ActionSubmited += fp =>
                        {
                            fpStr = fp;
                            string errmsg = "";
                            if (RenneZa.Api.V2.His.Api.GyInvoiceUseRecApi.CheckTicketNoValid(type, fpStr, ref errmsg))
                            {
                                dialog.ResultOk();
                            }
                            else
                            {
                                WdWinUtils.Alert("提示", "票据号无效，请确认");
                            }
                        };
                        // Both a true dialog result and non-empty text are required. Cancelling or
                        // closing the window, even after a rejected entry was typed, ends in the
                        // exception below.
                        if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(fpStr))
                        {
                            return fpStr;
                        }
                        else
                        {
                            throw new Exception("再次添加发票号无效或取消，操作终止");
                        }
                    }
                    // A bare `throw` keeps the original stack trace for the caller.
                    throw;
                }
            }
            // Any other fetch failure is passed on to the caller.
            return "";
        }
        #endregion
    }
}
