#region

using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

#endregion

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    /// <summary>
    ///     住院手术申请
    /// </summary>
    public partial class PatientApplysFragment
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal PatientApplysViewModel Model => (PatientApplysViewModel)Resources["Model"];
        public PatientApplysFragment()
        {
            InitializeComponent();

            Model.Fragment = this;
        }

        public PatientApplysFragment(ZhuYuanRegisterInfo registerInfo) : this()
        {
            Model.ZyRegisterInfo = registerInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs on load, after the constructor has already set ZyRegisterInfo, so the register
            // info is present when the data loads.
            Model.InitData();
        }
    }
}
