/*
 * Modal dialog code-behind that loads its XAML, then links itself and its view model both ways.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// PatientSurgeryMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientSurgeryMgrFgm : DialogFragmentModal
    {
        /// <summary>
        /// VM
        /// </summary>
        public PatientSurgeryMgrFgmVM ViewModel { get; set; }

        public PatientSurgeryMgrFgm()
        {
            InitializeComponent();

            // ViewModel and Model become the same object, and Model.Fragment points back to this
            // dialog.
            ViewModel = Model;
            Model.Fragment = this;
        }
    }
}
