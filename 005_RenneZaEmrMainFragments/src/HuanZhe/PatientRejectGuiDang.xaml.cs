/*
 * Modal dialog code-behind that loads its XAML and stamps its view model's ModuleId with this
 * class's MODULE_ID, 905001.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 驳回归档
    /// </summary>
    public partial class PatientRejectGuiDang : DialogFragmentModal
    {

        public static int MODULE_ID = 905001;
        public PatientRejectGuiDang()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
