using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// FindGetMedicineFragment.xaml 的交互逻辑
    /// </summary>
    public partial class FindGetMedicineFragment : FragmentList
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal FindGetMedicineViewModel Model => (FindGetMedicineViewModel)Resources["Model"];
        public static int MODULE_ID = 804001;

        public FindGetMedicineFragment(List<string> patientCodes)
        {
            // Model is created from the XAML resources, so it can only be used after this call.
            InitializeComponent();
            Model.Fragment = this;
            this.Model.ModuleId = MODULE_ID;
            this.Model.Title = "出院带药";
            Model.PatientCodes = patientCodes;
        }


        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Data loads on each load event, after the base handling.
            Model.InitData();
        }
    }
}
