/*
 * Code-behind for the modal authorization prompt, which ShowAuthFragmentVM creates, fills through
 * its Model and shows in a window.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Authorization
{
    /// <summary>
    /// ShowAuthFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ShowAuthFragment : DialogFragmentModal
    {
        public ShowAuthFragment()
        {
            InitializeComponent();
        }
    }
}
