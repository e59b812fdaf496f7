/*
 * Code-behind for the group panel. After the base load handling, it passes the HospitalGroups
 * element declared in its XAML to the view model's InitDatas.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Lis.Business.ViewModel;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// ApplyGroupFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyGroupFragment 
    {
        public ApplyGroupFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitDatas(HospitalGroups);
        }
    }
}
