using Axgregn6Lib;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.Lis.Business.ViewModel;
using RenneZa.Lis.Models.Request;
using System.Windows;
using System.Windows.Controls;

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
            // Only the exact value "CrystalReport" selects ReportHelper; any other setting uses
            // the Grid++Report helper.
            this.Model.Reporter = ConfigHelper.ReadConfg("ReportType") == "CrystalReport"
                ? new ReportHelper() as IReportHelper
                : new GRReportHelper();
            // The reporter is chosen and bound to the hidden viewer before InitDatas runs.
            this.Model.Reporter.Binding(this.PrintReport);
            this.Model.InitDatas();
        }
    }
}
