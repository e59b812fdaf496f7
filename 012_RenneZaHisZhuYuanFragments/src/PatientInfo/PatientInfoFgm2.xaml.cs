/*
 * Modal dialog whose constructor builds the XAML view and then gives its view model module id
 * 802031 and a reference to the ybPanel control.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// PatientInfoFgm2.xaml 的交互逻辑
    /// </summary>
    public partial class PatientInfoFgm2 : DialogFragmentModal
    {
        public static int MODULE_ID = 802031;

        public PatientInfoFgm2()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.YBPanel = ybPanel;
        }
    }
}
