/*
 * Handles per-drug stock row actions: toggling the high-price flag (JxStatus) after a confirmation
 * and a server post, saving a send description and copying it onto the row, and finding the
 * procurement plan detail for a row's drug code.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// KuCunFenXiFragment.xaml 的交互逻辑
    /// </summary>
    public partial class KuCunFenXiFragment : FragmentList
    {
        private async void UpdateJxStatus(int type, dynamic item)
        {
            // A request equal to the row's current JxStatus is refused with an alert whose text
            // depends on type.
            if (type == item.JxStatus)
            {
                if (type == 1)
                    WdWinUtils.Alert("该药品已进入集采平台、不能取消高价药！", "提示消息");
                else
                    WdWinUtils.Alert("该药品已进入集采平台、不能设为高价药！", "提示消息");
                return;
            }
            else if (type == 0)
            {
                // Type 0 asks to confirm marking as high-price; any other type asks to confirm
                // cancelling.
                if (!WdWinUtils.WinConfirm("该药品已进入集采平台、请确认是否是高价药！", "提示消息"))
                    return;
            }
            else if (!WdWinUtils.WinConfirm("请确认是否取消高价药?", "提示消息"))
                return;
            try
            {
                Model.WaitMessage = "正在保存";
                long id = item.Id;
                await ServiceRequestV2.Post("api/YkDrugStock/UpdateJxStatus").Add("id", id).Add("type", type).RequestAsync();
                // The list is refreshed so rows show the status just saved.
                OnCommandRefresh(null);
                Model.Message = "保存成功!";
                Model.MessageLevel = IconType.Success;
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
            finally
            {
                // Clears the busy text whether the save succeeded or failed.
                Model.WaitMessage = null;
            }
        }
        /// <summary>
        /// 修改SendDescription
        /// </summary>
        private async Task UpdateDesText(string text, dynamic item)
        {
            await YkDrugStockApi.UpdateDesText(item.Id, text);
            // The row changes only after the awaited call returns; exceptions reach the caller
            // without a message here.
            item.SendDescription = text;
            Model.Message = "保存成功!";
            Model.MessageLevel = IconType.Success;
        }
        /// <summary>
        /// 获取药品对应的采购计划明细
        /// </summary>
        private YkProcurePlaneDetailExt GetProcurePlane(dynamic item)
        {
            // Gives the first detail with a matching drug code, or null when none match.
            return Info.YkProcurePlaneDetail.Where(a => a.DrugCode.Equals(item.DrugCode)).FirstOrDefault();
        }
    }
}
