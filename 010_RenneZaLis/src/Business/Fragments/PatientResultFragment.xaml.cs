/*
 * On load, wires this fragment and its PatientResultRows grid into the Model, then calls
 * InitDatas, so the Model holds both before any data is loaded.
 */
using RenneZa.Common.Fragments;
using System.Windows;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class PatientDaysResultFragment : FragmentList
    {
        public PatientDaysResultFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.Fragment = this;
            this.Model.DgDatas = this.PatientResultRows;
            this.Model.InitDatas();
        }
    }
}
