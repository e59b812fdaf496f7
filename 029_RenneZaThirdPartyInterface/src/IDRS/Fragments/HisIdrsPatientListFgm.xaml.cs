/*
 * Modal dialog for choosing a patient from the IDRS patient list; its code-behind only assigns the
 * module id to its model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// HisIdrsPatientListFgm.xaml 的交互逻辑
    /// </summary>
    public partial class HisIdrsPatientListFgm : DialogFragmentModal
    {
        /// <summary>
        /// Fixed module id, copied into Model.ModuleId by the constructor.
        /// </summary>
        public static int MODULE_ID = 803001;

        #region 构造函数
        public HisIdrsPatientListFgm()
        {
            InitializeComponent();

            //模块
            Model.ModuleId = MODULE_ID;
        }
        #endregion

    }
}
