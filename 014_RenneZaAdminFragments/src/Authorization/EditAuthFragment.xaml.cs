/*
 * Code-behind for a modal dialog fragment; its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Authorization
{
    /// <summary>
    /// EditAuthFragment.xaml 的交互逻辑
    /// </summary>
    public partial class EditAuthFragment : DialogFragmentModal
    {
        public EditAuthFragment()
        {
            InitializeComponent();
        }

    }
}
