/*
 * Confirms editing the selected material row, saves pending changes, copies the row's name,
 * approval number and manufacturer into the edit fields, then reloads the material data.
 */
using System;
using System.Dynamic;

using SqlSugar;

using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.View;

namespace RenneZa.His.WeiHu.Fragments {
    public partial class MaterialManageViewModel : ListViewModel<ExpandoObject> {
        #region 数据区

        public async void LoadMaterialData(object obj = null) {
            var item = MaterialDataRow;
            // Returns with nothing changed when no row is selected or the user declines.
            if (item == null||WdWinUtils.WinConfirm($"您确认是否需要修改【{item.DrugCode}】【{item.DrugName}】数据？") == false) return;

            // Awaited so the save finishes before the edit fields are overwritten.
            await Save(obj, true);

            MaterialName = item.DrugName;
            PiZhunWenHao = item.ApprovalNumber;
            ChangJia = item.Manufacturer;

            LoadMaterialDatas(0);

        }

        #endregion
    }
}
