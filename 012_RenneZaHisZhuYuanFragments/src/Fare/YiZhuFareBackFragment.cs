/*
 * A list fragment tied to one patient's admission record, whose model loads its data once that
 * record is set. Callers either use the parameterless constructor and then InitPatientInfo, which
 * loads at once, or pass the record to the constructor, which defers loading until the fragment
 * has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.Common;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuFareBackFragment : RenneZa.Common.Fragments.FragmentList
    {
        public static int MODULE_ID= 805400;

        /// <summary>
        /// Set only by the patient constructor, so OnFragmentLoaded loads data only on that path.
        /// </summary>
        bool isFragmentCall = false;

        public YiZhuFareBackFragment() : base()
        {
            this.InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
        }

        public void InitPatientInfo(ZhuYuanRegisterInfo patientInfo)
        {
            this.Model.PatientInfo = patientInfo;
            this.Model.InitDatas();
        }

        public YiZhuFareBackFragment(ZhuYuanRegisterInfo patientInfo) : this()
        {
            this.Model.PatientInfo = patientInfo;
            this.isFragmentCall = true;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            if (this.isFragmentCall)
            {
                this.Model.InitDatas();
            }
        }
    }
}
