/*
 * Builds a modal for entering a skin-test result: the constructor loads the patient, the selected
 * order row and an optional existing result into Model, then runs its setup; closing the modal
 * reports true through ActionFragmentClosed.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PiShiResultFragment : FragmentModal
    {
        public static int MODULE_ID = 804007;
        public Action<bool> ActionFragmentClosed { get; set; }

        public PiShiResultFragment(dynamic PatientInfo, MzYzRecViewModel selectedRow, dynamic psResult = null)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Title = "皮试结果填写";
            Model.PatientInfo = PatientInfo;
            Model.YzInfo = selectedRow;
            Model.PiShiResult = psResult;
            Model.Fragment = this;
            // InitData and InitCommand run only after every Model property above is assigned.
            Model.InitData();
            Model.InitCommand();
        }

        public override void OnClosed(EventArgs e)
        {
            // Always passes true; with no subscriber, nothing is called.
            ActionFragmentClosed?.Invoke(true);
        }
    }
}
