/*
 * Tree dialog view model whose Validate override defers to the base check and returns its result
 * unchanged.
 */
using RenneZa.Common.Model;
using RenneZa.DocView.Fragments;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 诊断信息
    /// </summary>
    public class StandardTypeViewModel : RenneZa.Controls.Component.TreeDialogFragmentVM
    {
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }
            return true;
        }
    }
}
