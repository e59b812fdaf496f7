/*
 * Sets up a fragment for executing a patient's doctor's orders. The constructor passes each
 * incoming record through TransExp, clears its selection, and picks out the records flagged IsPs
 * whose status is not one of three listed states. It hands both lists and the patient info to the
 * view model, and the model's own load step runs once the fragment has loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using Renneza.Service.Client;
using RenneZa.Common.Model;
using System.Dynamic;
using System.Windows.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    #region View

    /// <summary>
    /// YiZhuExecuteFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiZhuExecuteFragment : FragmentList
    {
        public static int MODULE_ID = 804800;
        public YiZhuExecuteFragment(ZhuYuanRegisterInfo patientInfo, List<PatientYiZhuRec> yzDatas)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            List<PatientYiZhuRec> yzs = new List<PatientYiZhuRec>();
            foreach (var yz in yzDatas)
            {
                // The converted result, not the input record, is what gets its selection cleared
                // and goes to the model.
                var temp = Renneza.Service.Client.Data.TransExp<PatientYiZhuRec, PatientYiZhuRec>.Trans(yz);
                temp.IsSelected = false;
                yzs.Add(temp);
            }

            // The status text is matched as a substring of the comma-joined text, so any status
            // text that appears anywhere in it is excluded.
            var piShiYzs = yzs.FindAll(a => a.IsPs && !"执行,作废,过期".Contains(a.Status.ToString()));

            Model.PiShiYzDatas = piShiYzs;

            Model.YzDatas = yzs;

            Model.SetPatientInfo(patientInfo);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // This runs after the base load handler and passes no argument.
            Model.OnLoaded(null);
        }

    }
    #endregion

    #region ViewModel

    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {
    }

    #endregion
}
