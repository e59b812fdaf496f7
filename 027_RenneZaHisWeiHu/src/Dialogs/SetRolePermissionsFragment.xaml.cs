/*
 * Modal dialog for setting a role's permissions for one user id. The constructor hands the user
 * id, the dialog itself and the module id to the view model. Data loading waits until the fragment
 * has loaded. Submitting goes ahead only when the model validates: it then passes the model to any
 * subscribers and asks the parent to close this dialog.
 */
using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// RenneZa.His.WeiHu
    /// 
    /// 设置角色权限对话框
    /// </summary>
    public partial class SetRolePermissionsFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 203002;

        public SetRolePermissionsFragment(long userId)
        {
            InitializeComponent();
            this.Model.UserId = userId;
            this.Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        protected override void OnCommandSubmit(object obj)
        {
            // When validation fails, nothing is raised and the dialog stays open.
            if (Model.Validate())
            {
                base.OnCommandSubmit(obj);
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
