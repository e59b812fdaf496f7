/*
 * Converts a dynamic row's quantity (Text) and previous quantity (OldText) in place when its unit
 * switches between the base unit and the package unit. It either restores saved texts or scales
 * the current numbers by the row's factor fct.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
namespace RenneZa.His.YaoKu.Fragments {
    /// <summary>
    /// 药品入库
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList {
        private void OnCommandUnitChanged(dynamic obj) {
            // Only rows flagged as package units are handled; a null row does nothing.
            if (obj?.isPackageUnit == true) {
                obj.IsEnabled = false;
                int fct = NumberUtil.ToInt(obj.fct);
                // When package text is saved, values come from stored fields rather than from
                // scaling the current Text.
                if (DynamicUtil.IsPropertyExist(obj, "PackageText") && !string.IsNullOrEmpty(obj.PackageText?.ToString())) {
                    object text = NumberUtil.ToInt(obj.OriginalText);
                    object oldText = NumberUtil.ToInt(obj.OriginalOldText);
                    if (string.Equals(obj.Unit, obj.PackageUnit)) {
                        var packageText = NumberUtil.ToInt(obj.PackageText, 0);
                        // A zero package text keeps the original values, and a zero package old
                        // text keeps the original old text.
                        if (packageText != 0) {
                            text = packageText;
                            var packageOldText = NumberUtil.ToInt(obj.PackageOldText, 0);
                            oldText = packageOldText != 0 ? packageOldText : oldText;
                        }
                    }
                    obj.Text = string.Format("{0}", text);
                    obj.OldText = string.Format("{0}", oldText);
                } else {
                    if (string.Equals(obj.Unit, obj.PackageUnit)) {
                        obj.Text = string.Format("{0}", NumberUtil.ToInt(obj.Text) * fct);
                        obj.OldText = string.Format("{0}", NumberUtil.ToInt(obj.OldText) * fct);
                    } else {
                        // Integer division truncates: Text 25 with fct 10 becomes 2.
                        obj.Text = string.Format("{0}", NumberUtil.ToInt(obj.Text) / fct);
                        obj.OldText = string.Format("{0}", NumberUtil.ToInt(obj.OldText) / fct);
                    }
                }
                obj.IsEnabled = true;
            }
        }
    }
}
