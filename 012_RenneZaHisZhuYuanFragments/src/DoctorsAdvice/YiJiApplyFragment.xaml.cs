/*
 * Shows a modal picker: the constructor stores the patient, item list and department map, loading
 * feeds them to the YiJiApply control and hooks its selection callback, and a selection forwards
 * any non-empty result to HaveSubmitYiJiAction before closing the parent fragment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class YiJiApplyModel :ModalViewModel
    {
        public ZhuYuanRegisterInfo PatientInfo
        {
            get { return (ZhuYuanRegisterInfo)GetValue(); }
            set { SetValue(value); }
        }

    }
    /// <summary>
    /// YiJiApplyFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiJiApplyFragment : FragmentModal
    {
         /// <summary>
         /// Shared static value written into Model.ModuleId by each constructor call.
         /// </summary>
         public static int MODULE_ID = 804400;
        List<object> datas;
        /// <summary>
        /// Department lookup handed to SetDeptDatas on load; both collections are held by
        /// reference, so later changes by the caller are seen here.
        /// </summary>
        Dictionary<object, object> map;
        public Action<List<object>> HaveSubmitYiJiAction;
        public YiJiApplyFragment(ZhuYuanRegisterInfo patientModel, List<object> datas, Dictionary<object, object> map)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Title = "选择医技申请";
            Model.PatientInfo = patientModel;
            this.datas = datas;
            this.map = map;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.YiJiApply.SetDeptDatas(this.map);
            // The department map goes in before the data source. The three names are the item
            // columns the picker reads as id, name and department.
            this.YiJiApply.SetDataSource(this.datas, NameHelper.List_Name_Table_Parhologic, NameHelper.TABLE_NAME_EXAM_TYPE, NameHelper.List_Name_Table_Lis_Items);
            this.YiJiApply.SelectedYiJiAction = HaveSelected;
        }
        private void HaveSelected(List<object> datas)
        {
            // A null or empty selection skips the callback, because a null Count compared with 0
            // is false, but the parent fragment still closes.
            if (datas?.Count > 0)
            {
                HaveSubmitYiJiAction?.Invoke(datas);
            }
            ParentFragment.Close(); 
        }
    }
}
