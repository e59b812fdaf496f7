/*
 * Creates a modal dialog whose Model is tagged with MODULE_ID and given the object held in
 * PatientVM.Model, all inside the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// PatientRuKeFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientRuKeFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 802004;


        /// <summary>
        /// 创建新实例
        /// </summary>
        public PatientRuKeFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.PatientVM = PatientVM.Model;
        }
    }
}
