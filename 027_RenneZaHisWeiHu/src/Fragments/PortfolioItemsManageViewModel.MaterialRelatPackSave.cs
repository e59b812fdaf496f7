/*
 * Sends a service request that sets the packaging relation for the selected material row, then
 * drops that row from the bound list. A missing selection or a true result from the confirm prompt
 * ends it early, and any exception becomes a warning message.
 */
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Collections.Generic;
using System.Windows;
using System;
using System.Dynamic;
using RenneZa.Common;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
    {
        private async void MaterialRelatPackSave()
        {
            try
            {
                var row = BindMaterialRow;
                if (row == null)
                {
                    Messager?.Send("请选择一行要设置的数据", RenneZa.Common.Constant.IconType.Warning);
                    return;
                }

                if (WdWinUtils.AlertConfirm("您确定要修改选中行与该材料的包装关系吗？", "设置材料包装关系"))
                {
                    return;
                }

                // If the awaited request throws, control jumps to the catch, so the row below is
                // not removed.
                await ServiceRequestV2.Post("ems/CLBC/Relat/MaterialRelatPack/Update")
                    .Add("material_id", row.id)
                    .Add("sgp_pid", row.sgp_id)
                    .RequestTokenAsync();

                // Removes the row only after the request finished without throwing.
                BindMaterialDatas.Remove(BindMaterialRow);
                Messager?.Success("Ok");
            } catch(Exception ex)
            {
                Messager?.Send(ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }
    }
}
