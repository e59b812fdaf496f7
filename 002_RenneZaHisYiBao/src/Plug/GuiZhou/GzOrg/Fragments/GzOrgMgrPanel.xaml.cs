/*
 * Code-behind for a modal dialog panel. The constructor hands Model the module ID and this panel,
 * then calls Init. The grid handlers flag multi-selected rows as selected and number the row
 * headers.
 */
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;


namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgMgrPanel : DialogFragmentModal
    {
        // 模块ID
        public static int MODULE_ID = -1;

        public GzOrgMgrPanel()
        {
            InitializeComponent();
            // Model gets whatever MODULE_ID holds when the panel is built, and MODULE_ID starts at
            // -1 until something assigns it.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
        /// <summary>
        /// 多选时，把所有选中的行都标记为已选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //获取选中的
            if (TracingCodeList?.SelectedItems?.Count > 1)
            {
                // A single selection never reaches this loop, so only multi-row selections set the
                // flag.
                foreach (var item in TracingCodeList.SelectedItems)
                {
                    // The rows are accessed through dynamic, so each item must have a writable
                    // selected member, or a runtime binder exception is thrown.
                    dynamic row = item;
                    row.selected = true;
                }
            }
        }

        private void TracingCodeList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1 and the tenth row shows 10.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
