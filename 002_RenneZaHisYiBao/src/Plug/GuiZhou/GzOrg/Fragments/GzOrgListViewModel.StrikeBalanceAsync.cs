/*
 * Runs the strike-balance action for one selected list row: group rows only get their children
 * deselected, and leaf rows go with the patient's visit to StrikeBalanceCoreAsync, whose
 * exceptions are shown as an error message.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.His.YiBao.Api;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Common.Constant;
using log4net;
using Microsoft.Win32;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        public async Task StrikeBalanceAsync(dynamic rec)
        {
            if (rec == null)
                return;
            if (rec.Children != null)
            {
                foreach (var item in rec.Children)
                    item.IsSelected = false;
                return;
            }
            try
            {
                // Any exception here, including a failed dynamic member lookup on rec, is reported
                // through its Message only and is not rethrown.
                await StrikeBalanceCoreAsync(Patient.Visit, rec);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"尝试进行冲账前的校验逻辑是失败，无法继续进行冲账，请联系负责人解决。\n错误信息：{ex.Message}", IconType.Error);
            }
        }
    }
}
