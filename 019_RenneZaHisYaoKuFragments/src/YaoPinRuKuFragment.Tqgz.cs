/*
 * Fills the entry dialog from a selected row's procurement plan. It finds the plan in
 * procurePlanes by PlaneCode, copies its SupplierName to the dialog and requests the plan's detail
 * lines. For each line it requests an inventory balance and adds one dialog item with the line's
 * quantity and price.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using static Renneza.Service.Client.ServiceRequestV2;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinRuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList, IComponentConnector
    {
        private async Task Tqgz(dynamic rowData)
        {
            // Thrown outside the try, so it reaches the caller instead of the message box.
            if (rowData == null)
                throw new Exception(DialogHint.ZhYouShuJu);

            var plane = procurePlanes.FirstOrDefault(e => e.PlaneCode == rowData.PlaneCode);
            dialog.Model.Manufacturer = plane.SupplierName;

            var details = new List<YkProcurePlaneDetailExt>();
            // Only the text before the first '|' is used; with no '|' it is the whole string.
            var ybCode = HisUtils.GetYbCode().Split('|')[0];
            try
            {
                details = await Get(YkProcurePlaneDetailCtrl.RequestList)
                    .Arg(nameof(plane.PlaneCode), plane.PlaneCode)
                    .RequestList<YkProcurePlaneDetailExt>();

                // Each detail awaits its own balance request in turn, so N details cost N
                // sequential round trips.
                foreach (YkProcurePlaneDetail d in details)
                {
                    var invi = await Get(YkInventoryTrxCtrl.Balance)
                        .Arg("drugCode", d.DrugCode)
                        .Arg("ybCode", ybCode)
                        .RequestOne<ExpandoObject>();

                    dialog.OnCommandAdd(DialogHint.YangPinRuKu);
                    // Read right after the add, treating SelectedItem as the item just created.
                    var item = dialog.Model.SelectedItem;
                    item.IsSelected = false;
                    item.Balance = ((dynamic)invi).Balance;
                    dialog.Model.Load(item, invi);
                    // Set after Load, so these values win over anything Load wrote to Qty or
                    // Price.
                    item.Qty = d.Quantity;
                    item.Price = d.Price;
                    // Totals and price handling are rerun after each item, not once at the end.
                    dialog.OnCommandStatistics(null);
                    dialog.OnCommandInPriceChanged(null);
                }
            }
            catch (Exception ex)
            {
                // Items added before a failing request stay in the dialog.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
