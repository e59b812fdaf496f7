/*
 * Sets up the fragment that voids stopped orders. The constructor copies the given orders into the
 * XAML-defined view model along with the patient key, module id and title. The model loads its
 * data once the fragment is loaded, and its bool result is passed on through ActionSubmited.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using MessageBox = System.Windows.MessageBox;
using Page = System.Windows.Controls.Page;
using Renneza.Service.Client;
using RenneZa.His.Models.View;
using RenneZa.Common.Command;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 停医嘱作废
    /// </summary>
    public partial class StopDoctorAdviceFragment : FragmentList
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal StopDoctorAdviceViewModel Model => (StopDoctorAdviceViewModel)Resources["Model"];
        /// <summary>
        /// The value is copied into the model at construction, so changing it later does not affect
        /// fragments that already exist.
        /// </summary>
        public static int MODULE_ID = 804200;

        public Action<bool> ActionSubmited { get; set; }
      
        public StopDoctorAdviceFragment(List<PatientYiZhuRec> yiZhuInfoDatas, string patientKey)
        {
            // This must come first, because Model reads a resource that the XAML creates.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            List<PatientYiZhuRec> yiZhuInfoData = new List<PatientYiZhuRec>();
              //新开对象增加引用 
              //绑定结果集分开
            foreach (PatientYiZhuRec item in yiZhuInfoDatas)
           {
                // Each order goes through Trans, and the results go into a new list, so the model
                // never holds the caller's list.
                PatientYiZhuRec data = item.Trans<PatientYiZhuRec>();
                yiZhuInfoData.Add(data);
           }
            Model.YiZhuInfoDatas = yiZhuInfoData;
            Model.PatientKey = patientKey;
            Model.Fragment = this;
            // This points at a method rather than at ActionSubmited itself, so a handler the owner
            // sets after construction still receives the result.
            Model.ActionSubmited = FragmentActionSubmited;
            Model.Title = "停止医嘱作废";
        }

      

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // The model loads its data only after the base load handling has finished.
            Model.InitData();
        }

      
        private void FragmentActionSubmited(bool obj)
        {
            ActionSubmited?.Invoke(obj);
        }

    }
}
