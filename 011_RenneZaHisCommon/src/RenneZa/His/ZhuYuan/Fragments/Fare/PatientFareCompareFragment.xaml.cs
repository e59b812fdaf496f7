/*
 * Hosts a fare comparison view: the constructor passes the given records and the IsZhuYuanCompare
 * flag to Model, and loading the fragment makes Model build its data.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Windows.Controls;
using Microsoft.Win32;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.ZhuYuan.Fragments.Fare;
using RenneZa.DB.SQLite;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// PatientFareCompareFragment.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class PatientFareCompareFragment : FragmentList
    {
        public PatientFareCompareFragment(List<dynamic> compareDatas, bool isZhuYuan = true)
        {
            InitializeComponent();
            this.Model.FareDatas = compareDatas;
            this.Model.IsZhuYuanCompare = isZhuYuan;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling, so Model initialises its data from the values the
            // constructor set.
            Model.InitDatas();
        }
    }
}
