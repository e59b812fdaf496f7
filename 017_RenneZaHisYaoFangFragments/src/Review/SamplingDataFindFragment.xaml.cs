using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// 处方抽样: draws the month's sample of prescriptions and saves the ticked ones; the saved
    /// records go to Model.SaveAction.
    /// </summary>
    public partial class SamplingDataFindFragment : FragmentList
    {
        public SamplingDataFindFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }
    }
}
