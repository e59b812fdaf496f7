/*
 * Lists acceptance records for one module. It maps the add, edit and export commands onto the
 * model and loads data once the fragment is shown. Edit opens a separate edit fragment on the
 * fragment stack, and multi-row grid selection is copied into each record's IsSelected flag, which
 * edit reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// AcceptRecordFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AcceptRecordFragment : FragmentList
    {
        public static int MODULE_ID = 307000;
        public AcceptRecordFragment()
        {
            InitializeComponent();
            // Sets the module ID right after the XAML loads, before any command or load handler
            // runs.
            Model.ModuleId = MODULE_ID;
        }
       
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandAdd = new ActionCommand(Model.AcceptRecordInit);
            Model.CommandEdit = new ActionCommand(AcceptRecordEdit);
            Model.CommandExportExcel = new ActionCommand(OnCommandExport);
        }

        private void AcceptRecordEdit(object obj)
        {
            // Only selected rows with a non-empty Id count. The edit form is pre-filled from the
            // first of them, but the submit applies to all of them.
            var datas = Model.AcceptRecordDatas.FindAll(a => a.IsSelected && !string.IsNullOrEmpty(a.Id));
            if ((datas?.Count ?? 0) == 0)
            {
                Messager?.Warning("请先选择一条数据");
                return;
            }
            var accept = new AcceptEditFragment();
            accept.Model.Title = "验收记录编辑";
            accept.Model.InitDatas(datas[0].Agency, RenneZa.Common.Util.DateTimeUtil.DateFormatString(datas[0].VerifyDate, RenneZa.Common.Util.DateTimeUtil.DateFormatShort));
            // The edit fragment passes its result and date back here, and the model updates the
            // whole selection.
            accept.Model.ActionSubmited = async (result, date) =>
            {
                await Model.AcceptRecordEdit(datas, result, date);
            };
            FragmentStackPush(new FragmentHolder(accept));
        }

        /// <summary>
        /// 导出EXCEL
        /// </summary>
        /// <param name="obj"></param>
        public void OnCommandExport(object obj)
        {
            ExcelExport.ExportExcel(this, DataGrid, "验收记录");
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only when more than one row is selected are the flags cleared and rebuilt. Selecting
            // a single row leaves them as they were, and rows without an Id stay unflagged.
            if (DataGrid?.SelectedItems?.Count > 1)
            {
                foreach (var d in Model.AcceptRecordDatas) d.IsSelected = false;
                foreach (dynamic d in DataGrid.SelectedItems) if (!string.IsNullOrEmpty(d.Id)) d.IsSelected = true;
            }
        }
    }
}
