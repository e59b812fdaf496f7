/*
 * Code-behind for a report management list fragment that holds no logic of its own: it forwards
 * the fragment's loaded event and its two double-click events to the view model declared in its
 * XAML resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// ReportMgtFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ReportMgtFragment : FragmentList
    {
        /// <summary>
        /// The view model, declared as the resource "Model" in the XAML.
        /// </summary>
        private ReportMgtModel Model => (ReportMgtModel)Resources["Model"];

        public ReportMgtFragment()
        {
            // Must run before Model is read, since it loads the XAML that defines the Model
            // resource.
            InitializeComponent();

        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        // 报告列表双击
        private void Main_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.Main_OnMouseDoubleClick(sender, e);
        }

        private void Sheet_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.Sheet_OnMouseDoubleClick(sender, e);
        }
    }
}
