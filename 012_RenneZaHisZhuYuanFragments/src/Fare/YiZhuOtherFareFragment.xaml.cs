/*
 * Hands the ZyFareOtherCalc given at construction to its Model, which loads data once the fragment
 * has loaded and changes a day's fare on a grid double-click.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuOtherFareFragment
    {
        public static int MODULE_ID = 805500;
        private readonly ZyFareOtherCalc patientInfo;

        public YiZhuOtherFareFragment(ZyFareOtherCalc patientInfo)
        {
            InitializeComponent();
            // The constructor copies MODULE_ID's current value into Model, so a later change to
            // the field doesn't reach an existing fragment.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            this.patientInfo = patientInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Data loads here, after the base load handler runs, not in the constructor.
            Model.InitDatas(patientInfo);
        }
          private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.ChangeDayFare(null);
            
        }
    }
}
