/*
 * Hosts a data selection dialog that passes its setup calls to the view model and reports the
 * result through a callback. SetDataSource and SetDeptDatas forward the items, their property
 * names and the department lookup to Model, and the grid control is bound to Model once the
 * fragment loads. Double-clicking the grid removes an item through the model. Submit passes the
 * chosen items to SelectedYiJiAction and cancel passes null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// DataSelectFragment.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class DataSelectFragment : FragmentModal
    {
        /// <summary>
        /// 选择项目
        /// </summary>
        public Action<List<object>> SelectedYiJiAction;

        public DataSelectFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The model is bound to SelectControl only after the base load handling has run.
            Model.InitDatas(SelectControl);
        }

        /// <summary>
        /// The property names, which default to "Id", "Name" and "DeptCode", tell the model where
        /// to read each item's key, label and department.
        /// </summary>
        public void SetDataSource(List<object> datas, string idProp = "Id", string nameProp = "Name", string deptProp = "DeptCode")
        {
            Model.SetDataSource(datas, idProp, nameProp, deptProp);
        }

        public void SetDeptDatas(Dictionary<object, object> dept)
        {
            Model.DeptDatas = dept;
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.DeleteItem();
        }

        protected override void OnCommandSubmit(object obj)
        {
            base.OnCommandSubmit(obj);
            // ToList gives the callback a new list, so later changes to the model's selection
            // collection don't alter what it received.
            this.SelectedYiJiAction?.Invoke(Model.HaveSelectedDatas.ToList());
        }

        protected override void OnCommandCancel(object obj)
        {
            // Cancel reports null rather than an empty list, so a caller can tell a cancel from a
            // submit with nothing chosen.
            this.SelectedYiJiAction?.Invoke(null);
        }
    }
}
