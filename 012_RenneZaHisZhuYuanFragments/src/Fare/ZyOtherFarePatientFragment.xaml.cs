/*
 * Modal dialog for adding or editing the patient record behind an other-fee entry. The constructor
 * hands the record to the view model. Loading the dialog then has the model create its save
 * command. It uses the same module ID, 805500, as the main fee page.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// ZyOtherFarePatientFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ZyOtherFarePatientFragment : FragmentModal
    {
        /// <summary>
        /// Fragment ID
        /// </summary>
        public static int MODULE_ID = 805500;

        /// <summary>
        /// Model
        /// </summary>
        internal ZyOtherFarePatientModel Model => (ZyOtherFarePatientModel)DataContext;

        /// <summary>
        /// 构造函数，编辑病人信息
        /// </summary>
        /// <param name="patientInfo"></param>
        public ZyOtherFarePatientFragment(ZyFareOtherCalc patientInfo)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;

            // The model edits this object in place, and its PatientCode decides later whether
            // saving adds a new patient or edits an existing one.
            Model.PatientInfo = patientInfo;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            Model.InitDatas();
        }
    }
}
