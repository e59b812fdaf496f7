/*
 * On load, registers itself as the Model's MainFragment, gives the Model a new report helper bound
 * to PrintReport, then lets the Model load data.
 */
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;
using System.Windows;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class PatientDaysListFragment : FragmentList
    {
        public PatientDaysListFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.MainFragment = this;
            // The report helper drives the Grid++ report viewer below.
            this.Model.Reporter = new ReportHelper();
            // Bound before InitDatas, so the reporter is ready when loading starts.
            this.Model.Reporter.Binding(this.PrintReport);
            this.Model.InitDatas();
        }
    }
}
