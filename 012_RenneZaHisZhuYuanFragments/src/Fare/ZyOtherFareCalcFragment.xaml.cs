/*
 * Shows a modal fragment that gives its model a module id, itself and a passed record, then has
 * the model load its data once the fragment has loaded.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    ///     ZyOtherFareCalcFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ZyOtherFareCalcFragment : FragmentModal
    {
        public static int MODULE_ID = 805500;

        public ZyOtherFareCalcFragment(ZyFareOtherCalc patientInfo)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.PatientInfo = patientInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handler, when the model already holds the record set in the
            // constructor.
            Model.InitDatas();
        }
    }
}
