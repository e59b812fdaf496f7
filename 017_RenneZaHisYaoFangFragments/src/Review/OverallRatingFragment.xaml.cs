/*
 * Hosts a list fragment whose view model is the XAML resource "Model". The constructor tags that
 * model with the module id and a reference back to this fragment, and every load asks the model to
 * initialise its data.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    /// <summary>
    /// OverallRatingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class OverallRatingFragment : FragmentList
    {
        public static int MODULE_ID = 301100;
        public OverallRatingViewMode Model => (OverallRatingViewMode)Resources["Model"];

        public OverallRatingFragment()
        {
            // This must run before Model is read, because Model is looked up in Resources, which
            // the XAML fills in here.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        /// <summary>
        /// 处方点评页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

    }
}
