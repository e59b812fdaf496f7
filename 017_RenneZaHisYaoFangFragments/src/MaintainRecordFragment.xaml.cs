/*
 * A list screen for maintenance records that loads its data when shown and wires the add, edit and
 * Excel export commands to the model. Selecting several grid rows rewrites each record's
 * IsSelected flag, and the edit command reads those flags. Edit opens an edit fragment on the
 * stack, and its submit callback hands the result back to the model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Model;
using RenneZa.Controls.Excel;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 人员维护档案界面
    /// </summary>
    public partial class MaintainRecordFragment : FragmentList
    {
        /// <summary>
        /// 当前模块ID
        /// </summary>
        public static int MODULE_ID = 307000;

        public MaintainRecordFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }


        /// <summary>
        /// 片段加载成功
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件信息</param>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Data is requested only after the base load handling has run.
            Model.InitDatas();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();

            // Add calls the model directly, while edit and export go through methods here that
            // need the grid or the fragment stack.
            Model.CommandAdd = new ActionCommand(Model.MaintainRecordInit);
            Model.CommandEdit = new ActionCommand(MaintainRecordEdit);
            Model.CommandExportExcel = new ActionCommand(OnCommandExport);
        }

        /// <summary>
        /// 编辑档案信息
        /// </summary>
        /// <param name="obj"></param>
        private void MaintainRecordEdit(object obj)
        {
            // Only records that are flagged as selected and have a non-empty Id count, so new
            // unsaved rows cannot be edited.
            var datas = Model.MaintainRecords.FindAll(a => a.IsSelected && !string.IsNullOrEmpty(a.Id));
            if ((datas?.Count ?? 0) == 0)
            {
                Messager?.Warning("请选择要编辑的单据");
                return;
            }
            MaintainEditFragment fragment = new MaintainEditFragment();
            fragment.Model.Title = "档案编辑";
            // The form shows only the first selected record, but the submit callback passes the
            // whole selection to the model.
            MaintainRecord record = datas[0];
            fragment.Model.MaintainRecord = record;
            fragment.Model.ActionSubmited = async data =>
            {
                await Model.MaintainRecordEdit(data, datas);
            };
            FragmentStackPush(new FragmentHolder(fragment, false), -1);
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="obj">命令参数</param>
        public void OnCommandExport(object obj)
        {
            ExcelExport.ExportExcel(this, DataGridExport, "人员档案", false);
        }

        /// <summary>
        /// 选择变更
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件信息</param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Flags are rebuilt only when more than one row is selected. For example, with three
            // rows selected and one lacking an Id, two records end up flagged and all others are
            // cleared. Selecting a single row leaves the existing flags unchanged.
            if (DataGrid?.SelectedItems?.Count > 1)
            {
                foreach (MaintainRecord data in Model.MaintainRecords)
                {
                    data.IsSelected = false;
                }
                foreach (MaintainRecord data in DataGrid.SelectedItems)
                {
                    if (!string.IsNullOrEmpty(data.Id))
                    {
                        data.IsSelected = true;
                    }
                }
            }
        }
    }
}
