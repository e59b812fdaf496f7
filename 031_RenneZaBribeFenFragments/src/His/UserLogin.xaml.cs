using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Common.Command;

namespace RenneZa.BribeFen.Fragments.His
{
    /// <summary>
    /// 用户登录表单
    /// </summary>
    public partial class UserLogin : FragmentModal
    {
        /// <summary>
        /// The view model UserLoginVM is created by the XAML DataContext, not in this constructor.
        /// </summary>
        public UserLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox does not bind its password; the login reads it from the view model.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            Model.Password = ((PasswordBox)sender).Password;
        }
    }
}
