/*
 * Code-behind for a list fragment. Once the fragment has loaded, it hands itself to its Model and
 * then asks that Model to initialise its data.
 */
using System.Windows.Controls;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class RuKuBillRewriteFragment : FragmentList
    {
        public RuKuBillRewriteFragment()
        {
            InitializeComponent();
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Fragment is assigned before InitData runs, so anything InitData does through
            // Model.Fragment already sees this instance.
            Model.Fragment = this;
            Model.InitData();
        }
    }
}
