/*
 * When the fragment loads, it wires up three child panels for one registered inpatient: QueryFare,
 * AddFare and BackFare. Each child gets this fragment as its parent. The query panel is keyed by
 * the patient's RegisterId and then initialised, and the add and return panels are sized to the
 * primary screen and handed the patient's details.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.Fare;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// PatientFareFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PatientFareFragment : Fragment
    {
        private int stationType;
        private readonly ZhuYuanRegisterInfo patientInfo;

        public PatientFareFragment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This overload is needed before load, because the parameterless one leaves patientInfo
        /// null and OnFragmentLoaded reads RegisterId from it.
        /// </summary>
        public PatientFareFragment(ZhuYuanRegisterInfo patientInfo, int stationType)
            : this()
        {
            this.patientInfo = patientInfo;
            this.stationType = stationType;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            var queryFare = this.QueryFare;
            queryFare.ParentFragment = this;
            queryFare.Model.ZhuYuanNo = patientInfo.RegisterId;
            queryFare.Model.Init();

            // The sizes come from the primary monitor's full Windows Forms bounds, not from this
            // fragment's window.
            int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            var addFare = this.AddFare;
            addFare.ParentFragment = this;
            addFare.Height = screenHeight;
            addFare.Width = screenWidth;
            addFare.InitPatientInfo(patientInfo, stationType);

            var backFare = this.BackFare;
            backFare.ParentFragment = this;
            backFare.Height = screenHeight;
            backFare.Width = screenWidth;
            // Unlike AddFare, the return panel is given no station type.
            backFare.InitPatientInfo(patientInfo);
        }
    }
}
