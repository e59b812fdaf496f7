/*
 * Adds one check to the tree dialog's validation: after the base checks pass, selecting the root
 * element is rejected.
 */
using System;
using RenneZa.Controls.Component;

namespace RenneZa.Emr.Main.Controls
{
    public class StandardTypeViewModel:TreeDialogFragmentVM
    {
        public override bool Validate()
        {
            if (!base.Validate())
                return false;
            // A PID of "#" marks the root, which the error message says cannot be selected.
            if ("#".Equals(SelectedItem.PID))
            {
                AddError("SelectedItemId", "不能选择根元素");
                return false;
            }
            return true;
        }
    }
}
