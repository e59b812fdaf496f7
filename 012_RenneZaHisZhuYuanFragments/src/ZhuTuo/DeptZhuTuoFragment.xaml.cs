/*
 * A list fragment that, once loaded, registers itself as its model's main fragment and then has
 * the model initialize its data.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.ZhuTuo
{
    /// <summary>
    /// DeptZhuTuoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class DeptZhuTuoFragment : FragmentList
    {
        public DeptZhuTuoFragment()
        {
            InitializeComponent();

        }


        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Assigned before InitDatas, so the model already holds this fragment when its data
            // initialization runs.
            this.Model.MainFragment = this;
            this.Model.InitDatas();
        }
    }



}
