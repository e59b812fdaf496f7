/*
 * Modal dialog for adding a consultation for one patient. The constructor gives its view model a
 * reference to the dialog and the patient record. Loading of the model's data is held back until
 * the dialog has finished loading.
 */
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Model;
using System.Windows;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// Interaction logic for AddConsultationFragment.xaml
    /// </summary>
    public partial class AddConsultationFragment : DialogFragmentModal
    {

        public AddConsultationFragment(RcPatientInfo patientInfo)
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.PatientInfo = patientInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling, so the model's data fetch starts only once the
            // dialog is on screen.
            Model.InitData();
        }
    }
}
