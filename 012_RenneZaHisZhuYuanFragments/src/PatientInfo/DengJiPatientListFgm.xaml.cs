/*
 * Modal dialog for choosing one registration. The constructor builds the view and passes the fixed
 * module id 803001 to its view model.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// DengJiPatientListFgm.xaml 的交互逻辑
    /// </summary>
    public partial class DengJiPatientListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 803001;

        public DengJiPatientListFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
