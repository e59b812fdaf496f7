using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Models;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using Newtonsoft.Json;
using RenneZa.Common.Extension;
using RenneZa.DocView;
using RenneZa.Calling;
using RenneZa.Admin;
using RenneZa.Controls.Excel;
using Application = System.Windows.Application;
using Grid = System.Windows.Controls.Grid;
using TabItem = System.Windows.Controls.TabItem;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using RenneZa.Common.Config;
using RenneZa.Emr.View;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊综合收费查询窗体碎片
    /// </summary>
    public partial class MenZhenZongHeGuangLiFragment : FragmentList 
    {
        public static int MODULE_ID = 102200;
        public MenZhenZongHeGuangLiFragment()
        { 
            InitializeComponent();
            // Model is the view model created by the XAML DataContext, so it only exists after
            // InitializeComponent has run.
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
        }

        /// <summary>
        /// 默认按钮事件
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            this.Model.CommandQuery = new ActionCommand(Model.OnCommandQuery);
            this.Model.CommandTuiFei = new ActionCommand(Model.OnCommandTuiFei);
            // Export stays in the code-behind because it needs the dgJieSuanInfo control, which
            // the view model cannot reach.
            this.Model.ExcelCommand = new ActionCommand(OnExcelCommand);
        }
        private void OnExcelCommand(object obj)
        {
            try
            {
                Loading.Show("正在导出…");
                ExcelExport.ExportExcel(this, dgJieSuanInfo, "珠海市新型农村合作医疗报销一览表", false);
            }
            catch (Exception ex)
            {
                His.Common.WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                // The loading overlay is hidden whether the export succeeds or fails.
                Loading.Hide();
            }
        }
        /// <summary>
        /// 默认查询
        /// </summary>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Row heights are read here because ActualHeight is only measured once the fragment
            // has loaded; before that it is zero.
            SetActualWidth();
            this.Model.Init();
            this.Model.HandleViewReady();
            
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1. LoadingRow fires again when a row
            // container is reused, which renumbers it.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void SetActualWidth()
        {
            double actualHeight = top.ActualHeight + mid.ActualHeight + bottom.ActualHeight;
            // The top row is weighted by the total height minus 205 and the bottom row by 200,
            // with a 5 pixel row between them. For example, rows totalling 805 give 600* to 200*,
            // so the top row gets three quarters of the remaining space. GridLength rejects a
            // negative value, so the top weight is kept at zero or above.
            gridName.RowDefinitions[0].Height = new GridLength(Math.Max(0, actualHeight-205), GridUnitType.Star);
            gridName.RowDefinitions[1].Height = new GridLength(5, GridUnitType.Pixel);
            gridName.RowDefinitions[2].Height = new GridLength(200, GridUnitType.Star);
        }
    }
}
