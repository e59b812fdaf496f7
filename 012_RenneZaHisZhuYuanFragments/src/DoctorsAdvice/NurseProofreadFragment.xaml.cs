/*
 * Hosts the nurse order-check screen. The constructor puts the patient and the order list it is
 * given onto the shared view model. Loading fills base data and then order data. Closing calls an
 * optional callback so the opener can react.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// NurseProofreadFragment.xaml 的交互逻辑
    /// </summary>
    public partial class NurseProofreadFragment : FragmentList
    {
        public static int MODULE_ID = 804002;
        public Action? ActionFragmentClosed { get; set; }
        public NurseProofreadFragment(ZhuYuanRegisterInfo patientInfo,List<PatientYiZhuRec> yiZhuDatas)
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Title = "医嘱核对";
            Model.PatientInfo = patientInfo;
            Model.YzDatas = yiZhuDatas;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.LoadBaseData();
            Model.LoadDoctAdviceData();
        }

        public override void OnClosed(EventArgs e)
        {
            // Closing does nothing further when no callback has been assigned.
            if (ActionFragmentClosed != null)
            {
                ActionFragmentClosed.Invoke();
            }
        }
    }
}
