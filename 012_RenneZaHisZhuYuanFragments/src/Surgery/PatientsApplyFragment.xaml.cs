using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using Renneza.Service.Client;
using System.Windows.Controls.Primitives;
using RenneZa.Emr;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    /// <summary>
    /// PatientsApplyFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PatientsApplyFragment : FragmentList
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal PatientsApplyViewModel Model => (PatientsApplyViewModel)Resources["Model"];
        public PatientsApplyFragment()
        {
            InitializeComponent();
            // Model and ApplyFgt exist only after InitializeComponent, so the view model is handed
            // the fragment and the detail panel here.
            Model.Fragment = this;
            Model.ApplyInfoFragment = ApplyFgt;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Data loads when the fragment is loaded, after the base handler runs, not in the
            // constructor.
            Model.InitData();
        }
    }
}
