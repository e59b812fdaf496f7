/*
 * Handles the hospital maintenance-password and related actions of this view model, all working on
 * the shared HospitalInfo. CommonPassword pushes either a password-entry panel or a modify
 * fragment, depending on whether a password is stored. CopyChangeCode puts the change code on the
 * clipboard. OnHospitalTypeSelected writes a tree-dialog selection into the hospital's attribute
 * value.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Models.Db;
using System.Windows;
using log4net;
using RenneZa.His.Models;
using RenneZa.His.WeiHu.Dialogs;
using RenneZa.Common.Model.View;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject>
    {

        private void CommonPassword(object obj)
        {
            GyDictHospitalInfo hospital = this.HospitalInfo;
            // No fragment opens when no hospital is loaded or IsWsj is "2".
            if (hospital == null || "2".Equals(hospital.IsWsj)) return;
            // With no stored password, the entered text first goes to SetCommonPassword; only a
            // stored password opens the modify fragment.
            if (string.IsNullOrEmpty(hospital.CommonPassword))
            {
                TextInputPanel panel = new TextInputPanel("验证密码", "HIS系统维护登录密码", "");
                // The handler captures the local hospital, so it keeps targeting that record even
                // if HospitalInfo is replaced later.
                panel.Task += input => SetCommonPassword(hospital, input);
                Fragment.FragmentStackPush(new FragmentHolder(panel, false), -1);
                return;
            }
            ModifyCommonPwdFragment f = new ModifyCommonPwdFragment(hospital);
            f.Model.Title = "设置系统维护登录密码";
            Fragment.FragmentStackPush(new FragmentHolder(f, false), -1);
        }
        private void CopyChangeCode(object obj)
        {
            // HospitalInfo is read without a null check, so it must be set before this runs.
            System.Windows.Clipboard.SetText(this.HospitalInfo.ChangeCode);
            Messager?.Success("复制成功");
        }

        public HospitalManageViewModel()
        {
        }

        void OnHospitalTypeSelected(ModalViewModel vm)
        {
            // The dialog model must be a TreeDialogFragmentVM, and Value is resolved at runtime
            // because data is dynamic.
            dynamic data = ((TreeDialogFragmentVM)vm).SelectedItem.Data;
            GyDictHospitalInfo hospital = this.HospitalInfo;
            hospital.AttributeValue = data.Value;
        }
    }
}
