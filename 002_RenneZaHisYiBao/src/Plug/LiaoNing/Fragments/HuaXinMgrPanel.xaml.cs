/*
 * Code-behind for a panel. The constructor links its Model to the panel, gives it the module id
 * and initialises it. Loading hands the panel's Loading element to the model. The grid handlers
 * tick multi-selected rows and number the row headers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data;
using DataTable = System.Data.DataTable;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class HuaXinMgrPanel
    {
        public static int MODULE_ID = -1;

        public HuaXinMgrPanel()
        {
            this.InitializeComponent();
            // Fragment and ModuleId are both assigned before Init runs, so Init is called on an
            // already configured model.
            this.Model.Fragment = this;
            this.Model.ModuleId = MODULE_ID;
            this.Model.Init();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The base handler runs first, and only then is the Loading element handed to the
            // model; before the panel loads, LoadingEx is not set here.
            this.Model.LoadingEx = this.Loading;
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rows are ticked only when more than one is selected. A single-row selection leaves
            // every Checked value as it is, and rows are never unticked here.
            if (TracingCodeList?.SelectedItems?.Count > 1)
            {
                foreach (dynamic na in TracingCodeList.SelectedItems)
                {
                    na.Checked = true;
                }
            }
        }

        private void TracingCodeList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Headers are one-based: the row at index 0 shows 1, and index 9 shows 10.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
