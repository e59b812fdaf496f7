using System;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// 选择转诊/结诊: the referral list of the referral web service (JieZhenPatientListFgmVM); the chosen row
    /// goes to SelectPatientAction and the page closes.
    /// </summary>
    public partial class PatientJieZhenListFgm : FragmentList
    {
        public PatientJieZhenListFgm()
        {
            InitializeComponent();
        }

        public Action<dynamic> SelectPatientAction
        {
            set
            {
                Model.SelectedJieZhenAction = row =>
                {
                    value?.Invoke(row);
                    ParentFragment?.FragmentClose(this);
                };
            }
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }
    }
}
