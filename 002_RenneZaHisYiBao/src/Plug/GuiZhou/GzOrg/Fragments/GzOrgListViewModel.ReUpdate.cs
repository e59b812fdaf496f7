/*
 * Reruns the records whose ALLOC_MASTER_ID matches cnt, showing progress in the panel's loading
 * overlay and then reloading the list.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model.View;
using RenneZa.His.Models;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using System.Data;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private async void ReUpdate(string cnt)
        {
            // Records are read as dynamic, and appending "" turns a null id into an empty string
            // before the ordinal comparison.
            var recList = Records.Where(t => string.Equals(((dynamic)t).ALLOC_MASTER_ID + "", cnt)).ToList();
            MgrPanelVm.Loading?.Show($"正在执行,总记录数{recList.Count}");
            await Utils.ForEach(recList, (index, rec) =>
            {
                MgrPanelVm.Loading?.Show($"正在执行第{index + 1}条,总记录数{recList.Count}");
            });
            // The overlay stays up until the list has reloaded.
            await LoadData();
            MgrPanelVm.Loading?.Hide();
        }
    }
}
