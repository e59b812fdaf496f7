/*
 * Shows a patient's past outpatient visits as a list fragment. Construction tags the model with
 * the module ID, the window and a title, loading the fragment starts the model's data
 * initialization, and LoadBingLiRec passes a patient object to the embedded MzBingLi control to
 * fill its record table.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation {
	/// <summary>
	/// 历史就诊
	/// MenZhenLiShiJiuZhenWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MenZhenLiShiJiuZhenWindow : FragmentList {
        
        /// <summary>
        /// Runs once before any instance exists, so MODULE_ID already holds 102002 when the
        /// instance constructor copies it into Model.ModuleId.
        /// </summary>
        static MenZhenLiShiJiuZhenWindow() {
			MODULE_ID = 102002;
        }
        
        public Action<List<MzYzRecViewModel>, List<MzYzCostRecViewModel>> ImportYz;

        public static int MODULE_ID;

        public MenZhenLiShiJiuZhenWindow() {
			InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Window = this;
			Model.Title = "历史就诊";
        }

        public MenZhenLiShiJiuZhenWindow(string patientName, string mzhm, string sfzh):this() {
			Model.PatientName = patientName;
            Model.MenZhenHaoMa = "";
            Model.ShenFenZhenHao = sfzh;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e) {
			base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        public async Task LoadBingLiRec(dynamic patientInfo) {
            // Changes the caller's dynamic object in place before MzBingLi gets it: Id is copied
            // into BingRenId and MenZhenHaoMa is blanked.
            patientInfo.BingRenId = patientInfo.Id;
            patientInfo.MenZhenHaoMa = "";
            //病历Table
            await MzBingLi.LoadBingLiRec(patientInfo);
        }
    }
}
