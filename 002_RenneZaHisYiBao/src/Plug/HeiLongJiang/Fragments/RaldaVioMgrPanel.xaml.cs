/*
 * Management panel dialog. It binds its model to the module id and to itself before initialising,
 * and handles row numbering and multi-row selection in the tracing-code grid.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// 管理面板
    /// </summary>
    public partial class RaldaVioMgrPanel : DialogFragmentModal
    {
        public static int MODULE_ID = -1;
        public RaldaVioMgrPanel()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // Init runs only after ModuleId and Fragment are assigned, so it sees both.
            this.Model.Init();
        }


        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a multi-row selection marks items as chosen. A single selection changes
            // nothing, and deselected rows keep their flag.
            if (TracingCodeList?.SelectedItems?.Count > 1)
            {
                foreach (dynamic item in TracingCodeList.SelectedItems)
                {
                    item.choose = true;
                }
            }
        }

        private void TracingCodeList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are one-based, so the row at index 0 is shown as 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
