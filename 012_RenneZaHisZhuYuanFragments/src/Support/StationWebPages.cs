using System;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Addresses of the hospital's web forms the station menu opens (contract signing, cooperative treatment,
    /// remote consultation), read from the local configuration under the same names; empty when not set.
    /// </summary>
    internal class VelvavikService
    {
        public static readonly VelvavikService Instance = new VelvavikService();

        internal class ResourceUrls
        {
            public string ContractSignForm => HisConfiguration.GetConfig("ContractSignForm");
            public string CooperationDiagnosis => HisConfiguration.GetConfig("CooperationDiagnosis");
            public string RemoteConsultationForm => HisConfiguration.GetConfig("RemoteConsultationForm");
        }

        private readonly ResourceUrls urls = new ResourceUrls();

        public string GetResourceUrl(Func<ResourceUrls, string> select) => select(urls);
    }

    /// <summary>
    /// A web form of the patient: its address and tab name.
    /// </summary>
    internal class PatientWorkDocCaseViewModel
    {
        public string RequestUrl { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Shows a patient's web form in 011's web page.
    /// </summary>
    internal class PatientWorkDocCaseFragment : WebViewFragment
    {
        public PatientWorkDocCaseFragment(PatientWorkDocCaseViewModel viewModel)
        {
            FragmentLoadedAction = () => CallUrlFromSys(viewModel.RequestUrl, viewModel.Name, true);
        }
    }

    /// <summary>
    /// The patient's nursing plan: opens 005's nursing record of the patient (BingLiMgrVM.OpenHuLi, adult record)
    /// in its own tab and closes itself.
    /// </summary>
    internal class HuLiJiHuaListFragment : Fragment
    {
        private readonly ZhuYuanRegisterInfo patientInfo;

        public HuLiJiHuaListFragment(ZhuYuanRegisterInfo patientInfo)
        {
            this.patientInfo = patientInfo;
        }

        protected override async void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            await BingLiMgrVM.OpenHuLi(this, patientInfo.RegisterId, "");
            ParentFragment?.FragmentClose(this);
        }
    }
}
