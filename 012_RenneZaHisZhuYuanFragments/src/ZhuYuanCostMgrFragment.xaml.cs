/*
 * Code-behind for a modal fragment that shows cost rows in the dgCost grid: the constructor wires
 * the module id, the Excel command and itself into Model before calling InitData, and the export
 * command writes the grid to Excel.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 住院费用管理-费用查询
    /// </summary>
    public partial class ZhuYuanCostMgrFragment : FragmentModal
    {
        public static int MODULE_ID = 801000;

        public ZhuYuanCostMgrFragment()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;

            Model.ExcelCommand = new ActionCommand(OnExcelCommand);

            // These are assigned before InitData, so they are in place when it runs.
            Model.Fragment = this;
            Model.InitData();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {

            base.OnFragmentLoaded(sender, e);
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="obj"></param>
        private void OnExcelCommand(object obj)
        {
            ExcelExport.ExportExcel(this, dgCost, "费用明细单",false);
            // Shown once ExportExcel returns; its outcome is not checked.
            Model.ShowErrorMsg("导出成功！", IconType.Success);
        }

        private void dgCost_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
