/*
 * Modal dialog whose constructor builds the XAML view first and then calls Init on its view model,
 * so module parameters load when the dialog opens.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// CopyPatientFgm.xaml 的交互逻辑
    /// </summary>
    public partial class CopyPatientFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public CopyPatientFgm()
        {
            InitializeComponent();
            Model.Init();
        }
    }
}
