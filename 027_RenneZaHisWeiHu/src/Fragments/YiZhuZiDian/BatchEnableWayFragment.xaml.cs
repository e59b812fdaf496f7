/*
 * Runs the batch drug-way dialog. After the fragment loads, it hands itself to the model declared
 * in its resources, sets the title and starts the model's data load.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    /// <summary>
    /// BatchEnableWayFragment.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEnableWayFragment
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public BatchEnableWayModel Model => (BatchEnableWayModel)Resources["Model"];

        public BatchEnableWayFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // The model keeps this reference so that it can close the fragment after a successful
            // save.
            Model.Fragment = this;

            Model.Title = "批量设定可用途径";

            Model.InitDatas();
        }
    }
}
