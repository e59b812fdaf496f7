/*
 * Code-behind for a password settings dialog; its constructor only loads the XAML layout, adding
 * nothing to DialogFragmentModal.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// SettingsPasswordFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsPasswordFragment : DialogFragmentModal
    {
        public SettingsPasswordFragment() : base()
        {
            InitializeComponent();
        }
    }
}
