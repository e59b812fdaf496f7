/*
 * Once loaded, hands itself and its PatientResultRows grid to the Model, then has the Model load
 * data.
 */
using RenneZa.Common.Fragments;
using System.Windows;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// PatientDaysGroupDetailFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PatientDaysGroupDetailFragment : FragmentList
    {
        public PatientDaysGroupDetailFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.Fragment = this;
            this.Model.DgDatas = this.PatientResultRows;
            // Runs last, after both references are set, so data loading sees them.
            this.Model.InitDatas();
        }
    }
}
