/*
 * Modal dialog that builds its XAML view, then gives its Model the module id and itself before
 * calling Init.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments {
    /// <summary>
    /// UploadCostSettingsFgm.xaml 的交互逻辑
    /// </summary>
    public partial class UploadCostSettingsFgm : DialogFragmentModal {
        /// <summary>
        /// Read only when the constructor runs, so any other value must be assigned before the
        /// dialog is created; it starts at -1.
        /// </summary>
        public static int MODULE_ID = -1;

        public UploadCostSettingsFgm() {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }
}
