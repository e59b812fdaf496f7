/*
 * Code-behind for the ApplyOptRecord panel. After the base load handling runs, it asks its view
 * model to load data through InitDatas.
 */
using System.Windows;
using RenneZa.Lis.Business.ViewModel;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class ApplyOptRecordFragment 
    {
        public ApplyOptRecordFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitDatas();
        }
    }
}
