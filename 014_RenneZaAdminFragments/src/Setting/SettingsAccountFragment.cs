/*
 * Account settings page: after loading its XAML layout, the constructor copies the current user's
 * name and account from His.Common.His.his into its Model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// SettingsAccountFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsAccountFragment : Fragment
    {
        public SettingsAccountFragment()
        {
            InitializeComponent();

            this.Model.Name = His.Common.His.his.UserName;
            this.Model.Account = His.Common.His.his.UserAccount;
        }
    }
}
