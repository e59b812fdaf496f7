/*
 * Modal dialog fragment whose constructor points its Model at itself, this module's number and the
 * patient model held by PatientVM.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    ///     Interaction logic for PatientInfoEditFgm.xaml
    /// </summary>
    public partial class PatientInfoEditFgm : DialogFragmentModal
    {
        /// <summary>
        /// Static and not readonly, so each new instance copies whatever value it holds at
        /// construction time.
        /// </summary>
        public static int MODULE_ID = 802003;

        public PatientInfoEditFgm()
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
            Model.PatientVM = PatientVM.Model;
        }
    }
}
