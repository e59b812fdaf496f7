/*
 * Hosts a list fragment for one inpatient registration: the constructor copies the patient and
 * both flags into the model and gives it this fragment, loading then runs InitData, and closing
 * passes the model's HaveSavedData flag to ActionFragmentClosed.
 */
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// MzToZyYjFragment.xaml 的交互逻辑
    /// </summary>
    public partial class MzToZyYjFragment : FragmentList
    {
        public Action<bool> ActionFragmentClosed { get; set; }

       public MzToZyYjFragment(ZhuYuanRegisterInfo patientInfo, bool isOpenYz, bool isOpenFreeYz)
        {
            InitializeComponent();
            this.Model.PatientInfo = patientInfo;
            this.Model.IsOpenYz = isOpenYz;
            this.Model.IsOpenFreeYz = isOpenFreeYz;
            this.Model.Fragment = this;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.InitData();
        }

        public override void OnClosed(EventArgs e)
        {
            // Runs on every close; with no subscriber the saved-data flag is simply dropped.
            ActionFragmentClosed?.Invoke(Model.HaveSavedData);
        }
    }
}
