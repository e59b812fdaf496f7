/*
 * Shows a medical-tech application dialog whose embedded control gets the department map and items
 * on load, reading each item's id, title and selected fields. When the control confirms, a
 * non-empty selection goes to HaveSubmitYiJiAction, and the parent fragment closes in every case.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class YiJiApplyModel : ModalViewModel
    {
    }
    /// <summary>
    /// YiJiApply.xaml 的交互逻辑
    /// </summary>
    public partial class YiJiApplyFragment : FragmentModal
    {
        public static int MODULE_ID = 804400;

        List<object> datas;
        Dictionary<object, object> map;

        public YiJiApplyFragment(List<object> datas, Dictionary<object, object> map)
        {
            InitializeComponent();

            this.Model.Title = "医技申请";

            this.datas = datas;
            this.map = map;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Departments are set before the item source, and the confirm handler is hooked last.
            YiJiApply.SetDeptDatas(map);
            YiJiApply.SetDataSource(datas, "id", "title", "selected");
            YiJiApply.SelectedYiJiAction = SelectedDialogOkAction;
        }

        public Action<List<object>> HaveSubmitYiJiAction;
        private void SelectedDialogOkAction(List<object> datas)
        {
            // A null or empty selection skips the callback, so subscribers only get at least one
            // item.
            if(datas?.Count > 0)
            {
                HaveSubmitYiJiAction?.Invoke(datas);
            }
            ParentFragment.Close();
        }
    }
}
