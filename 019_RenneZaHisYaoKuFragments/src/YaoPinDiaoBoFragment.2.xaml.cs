using RenneZa.Common;
using RenneZa.Common.Fragments;
using System;
using System.Windows.Controls;
using RenneZa.Common.Controls;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.His.YaoKu.Common;
using RenneZa.Controls;
using System.Windows;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品调拨界面
    /// </summary>
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
        private void OnCommandStatistics(object obj)
        {
            // The line amounts and sums are worked out in BillLines.SumTransfer; when Items is null,
            // both totals are set to zero.
            BillLines.SumTransfer(this.Model.Items, out decimal amount, out decimal amount2);
            this.Model.TotalCost = amount;
            this.Model.TotalRetail = amount2;
        }
    }
}
