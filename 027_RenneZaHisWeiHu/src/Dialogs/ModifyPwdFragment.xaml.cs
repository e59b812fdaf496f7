/*
 * Password-change dialog: the constructor gives the model the user record and this module's id,
 * and submit awaits the model's SubmitData.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Common.Model.View;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// ModifyPwdFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPwdFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 203001;

        public ModifyPwdFragment(GyDictUserInfo userInfo)
        {
            InitializeComponent();
            Model.UserInfo = userInfo;

            Model.ModuleId = MODULE_ID;
            
        }

        async protected override void OnCommandSubmit(object obj)
        {
            // When SubmitData returns false, no alert is shown and the dialog stays open; with no
            // parent fragment it also stays open after the alert.
            if(await Model.SubmitData()== true)
            {
                WdWinUtils.Alert("修改密码成功");
                ParentFragment?.FragmentClose(this);
            };
        }
    }
}
