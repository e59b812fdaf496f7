using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// 抽样分发: hands the sampled prescriptions given to a ticked doctor; doctors can be hidden
    /// from the list.
    /// </summary>
    public partial class SamplingDistributeFragment : FragmentList
    {
        public SamplingDistributeFragment(List<YfSamplingDetailExt> samples)
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.SamplingDetails = samples;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }
    }
}
