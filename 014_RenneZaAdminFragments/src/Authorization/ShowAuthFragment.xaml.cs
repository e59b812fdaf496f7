using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Dialog;
using RenneZa.Controls;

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
