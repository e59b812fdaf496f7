/*
 * Hosts the editing view for a procurement plan's detail rows and passes its input to the bound
 * Model. One constructor takes ready detail rows and always allows editing, and the other takes a
 * plan code with edit and view-only flags. Whichever input was given reaches Model.InitDatas on
 * load, and the other stays null. When focus leaves a row, the next row is selected and its
 * quantity field is focused, or a new row is added after the last one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Model;

namespace RenneZa.His.YaoKu.Fragments
{
    [System.ComponentModel.DesignTimeVisible(false)]              //解决设计器无法显示的问题
    public partial class ProcurePlaneFragment : FragmentList
    {

        public static int MODULE_ID = 402400;

        private string planeCode;
        private List<YkProcurePlaneDetailExt> details;

        public ProcurePlaneFragment(List<YkProcurePlaneDetailExt> details)
        {
            InitializeComponent();
            //编辑保存的采购计划单和根据入库的采购计划单录入采购计划单，都是可以编辑的
            Model.IsEditable = true;
            this.details = details;
        }
        /// <param name="planeCode">单号</param>
        /// <param name="isEdit">是否是编辑模式</param>
        /// <param name="isViewOnly">是否可以新增 编辑 审核 作废等操作</param>
        public ProcurePlaneFragment(string planeCode, bool isEdit, bool isViewOnly = false)
        {
            InitializeComponent();
            Model.IsEditable = isEdit;
            Model.IsViewOnly = isViewOnly;
            this.planeCode = planeCode;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Model.Fragment is assigned before InitDatas, so it is already set while the data
            // loads.
            Model.Fragment = this;
            Model.InitDatas(planeCode, details);
        }

        protected override bool OnFocusMoveOutside()
        {
            ObservableCollection<RenneZa.His.Models.Model.YkProcurePlaneDetailExt> lists = Model.Items;
            // If SelectedRow is not in Items, IndexOf returns -1, so index becomes 0 and the first
            // row is selected.
            int index = lists.IndexOf(Model.SelectedRow);
            index++;
            //如果是最后一个表格则触发新增操作
            if (index == lists.Count)
            {
                // With 3 rows and the last one selected, index goes from 2 to 3, which equals
                // Count, so a row is added instead of moving down.
                Model.OnCommandAdd(null);
                return false;
            }
            YkProcurePlaneDetailExt t = lists[index];
            Model.SelectedRow = t;
            // Clearing both flags means the later QuantityFocus = true is a change from false.
            t.NameFocus = false;
            t.QuantityFocus = false;
            QuantityFocus();            //故意设计为延迟预录入框加载，否则会出现从修改的预录入框直接移到下一行的修改预录入框上的误操作

            return false;              //延长预录入框加载时间，避免移动光标到下一行直接将下一行预录入改了的误操作
        }

        /// <summary>
        /// 延迟100ms让预录入框加载出来以判断是否存在误操作
        /// </summary>
        private async void QuantityFocus()
        {
            await Task.Delay(100);
            // SelectedRow is read after the wait, so if the selection changed meanwhile, the newly
            // selected row gets focus.
            Model.SelectedRow.QuantityFocus = true;
        }

    }
}
