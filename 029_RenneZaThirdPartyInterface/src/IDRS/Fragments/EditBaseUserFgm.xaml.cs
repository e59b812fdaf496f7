/*
 * Code-behind for a modal dialog fragment; the constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// EditBaseUserFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditBaseUserFgm : DialogFragmentModal
    {
        public EditBaseUserFgm()
        {
            InitializeComponent();
        }
    }
}
