using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Model;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// 远程会诊: the patient's consultation requests on the remote platform (RemoteConsultationViewModel)
    /// with its add, detail, delete, start, result and download actions on the chosen row.
    /// </summary>
    public partial class RemoteConsultationFragment : FragmentList
    {
        public RemoteConsultationFragment(RcPatientInfo patientInfo)
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.PatientInfo = patientInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
