/*
 * Converts a row's unit price and retail price when the user switches its unit between the sale
 * unit and the pack unit, then refreshes the statistics. The row is read late-bound through
 * dynamic, so every member is resolved at run time.
 */
#pragma warning disable CS1591

namespace RenneZa.His.YaoKu.Fragments
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Interop;
    using System.Windows.Ink;
    using System.Windows.Automation;
    using Microsoft.Win32;
    using System.Windows.Markup;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Windows.Media.Converters;
    using System.Windows.Resources;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;

    public partial class YaoPinDiaoBoFragment : FragmentList 
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandUnitChanged(object obj) {
            dynamic accdto = obj;
            // A null row or a CanChangeUnit that is not true leaves everything unchanged.
            if (accdto?.CanChangeUnit == true) {
                int packQty = NumberUtil.ToInt(accdto.PackQty);
                // The assignment stores the comparison result in IsChkUnitPack and also picks the
                // branch. With a price of 2.5 and PackQty 10, equal codes give 25.0.
                if (accdto.IsChkUnitPack = string.Equals(accdto.SaleUnit_Code, accdto.PackUnit_Code)) {
                    accdto.UnitPrice = string.Format("{0}", (object)(decimal.Parse(accdto.UnitPrice) * packQty));
                    accdto.RetailPrice = string.Format("{0}", (object)(decimal.Parse(accdto.RetailPrice) * packQty));
                } else {
                    // With PackQty 0, decimal division throws DivideByZeroException.
                    accdto.UnitPrice = string.Format("{0}", (object)(decimal.Parse(accdto.UnitPrice) / packQty));
                    accdto.RetailPrice = string.Format("{0}", (object)(decimal.Parse(accdto.RetailPrice) / packQty));
                }
                // Totals are recomputed after the prices are rewritten.
                OnCommandStatistics(null);
            }
        }
    }
}
