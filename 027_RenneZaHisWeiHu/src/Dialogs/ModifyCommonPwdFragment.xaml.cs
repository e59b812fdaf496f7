/*
 * Modal dialog for changing the common password of the hospital record passed to its constructor.
 * It tags its model with the module id. On submit it awaits the model's SubmitData. Only a true
 * result shows the success alert, clears the stored password on that record and closes the dialog.
 * On false, the dialog stays open with the entries intact.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using System.Windows;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 修改公共密码。
    /// </summary>
    public partial class ModifyCommonPwdFragment : RenneZa.Common.Fragments.DialogFragmentModal
    {
        /// <summary>
        /// The module identifier
        /// </summary>
        public static int MODULE_ID = 203001;
        /// <summary>
        /// 医院信息表。
        /// </summary>
        GyDictHospitalInfo hospitalInfo;
        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyCommonPwdFragment" /> class.
        /// </summary>
        /// <param name="hospitalInfo">医院信息。</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public ModifyCommonPwdFragment(GyDictHospitalInfo hospitalInfo)
        {
            InitializeComponent();
            this.hospitalInfo = hospitalInfo;
            // The static MODULE_ID is read at construction, so changing it later only affects
            // dialogs created afterwards.
            Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// Called when [command clicked].
        /// </summary>
        /// <param name="obj">The object.</param>
        protected override async void OnCommandSubmit(object obj)
        {
            // check input is invalid                
            if (await Model.SubmitData())
            {
             
                WdWinUtils.Alert("修改公共密码成功!", "提示");
                // Clears CommonPassword on the record given to the constructor, not on any copy
                // the model holds.
                hospitalInfo.CommonPassword = "";
                ParentFragment?.FragmentClose(this);
            }
        }

    }
}
