/*
 * Dialog window for picking patients; the constructor builds the XAML content and stamps the
 * module id onto its view model.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// PatientSelectFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientSelectFgm : DialogFragmentModal
    {
        //静态变量
        public static int MODULE_ID = 804051;

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public PatientSelectFgm()
        {
            InitializeComponent();
            // The shared static MODULE_ID is copied once at construction.
            Model.ModuleId = MODULE_ID;
        }
    }
}
