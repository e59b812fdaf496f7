/*
 * Drives a WPF screen for maintaining drug records by binding the view model's commands, switching
 * tabs in TC_YaoPin_Datas and exporting grids to Excel. The constructor gives the model a
 * tab-switch callback and the module id. On load, the model receives this fragment and then loads
 * its data. Export of the insurance directory and the history view both open child fragments on
 * the fragment stack. The insurance export fetches data through the model before exporting, and
 * the history view shows a log page for the selected row.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.View;
using RenneZa.Common;
using RenneZa.Controls.Excel;
using Task = System.Threading.Tasks.Task;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// YaoPinManageFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinManageFragment : FragmentList
    {
        /// <summary>
        /// 操作菜单模块ID
        /// </summary>
        public static int MODULE_ID = 214000;

        public YaoPinManageFragment()
        {
            InitializeComponent();
            // The model gets this method as a delegate, so it can change the visible tab without
            // holding a reference to the tab control.
            Model.SelectTabControlIndex = SelectTabControlIndex;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Model.Fragment is set before InitDatas runs, so anything InitDatas does can already
            // reach this fragment.
            Model.Fragment = this;

            Model.InitDatas();
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();

            // Most commands go straight to model handlers. Export, back and history stay in this
            // class because they use its grids, tab control or fragment stack.
            Model.CommandAdd = new ActionCommand(Model.OnCommandAdd);
            Model.CommandUpdate = new ActionCommand(Model.OnCommandUpdate);
            Model.CommandEnable = new ActionCommand(Model.OnCommandEnable);
            Model.CommandEnableExcel = new ActionCommand(Model.OnBatchEnable);
            Model.CommandDisable = new ActionCommand(Model.OnCommandDisable);
            Model.CommandExportExcel = new ActionCommand(OnCommandExport);
            Model.CommandExportYiBaoExcel = new ActionCommand(OnCommandExportYiBaoExcel);
            Model.CommandSave = new ActionCommand(Model.OnCommandSave);
            Model.CommandEdit = new ActionCommand(Model.OnCommandEdit);
            Model.CommandAddRelation = new ActionCommand(Model.OnAddRelation);
            Model.CommandSaveDuiMa = new ActionCommand(Model.OnCommandSaveDuiMa);
            Model.CommandNext = new ActionCommand(Model.OnCommandNext);
            Model.CommandBack = new ActionCommand(OnCommandBack);
            Model.CommandCopy = new ActionCommand(Model.SynchronizationData);
            Model.CommandNameLostFocus = new ActionCommand(Model.NameLostFocus);
            Model.CommandYaoPinTypeChanged = new ActionCommand(Model.YaoPinTypeChanged);
            Model.CommandCommonEnable = new ActionCommand(Model.YaoPinCommonEnable);
            Model.CommandSameSpec = new ActionCommand(Model.SameSpec);
            Model.IdentificationCodeChanged = new ActionCommand(Model.IdentificationChanged);
            Model.CommandHistoryData = new ActionCommand(HistoryData);
            Model.CommandSoldevexInitDrug = new ActionCommand(Model.CmdSoldevexInitDrug);
        }

        public void PostParams(object type)
        {
            // Any argument that is not a NameValueCollection, including null, becomes an empty
            // collection. The lookup then yields null and IsRootAdmin ends up false; only a
            // User_ID of exactly "1" sets it true.
            NameValueCollection paramsList = type as NameValueCollection ?? new NameValueCollection();
            Model.IsRootAdmin = "1".Equals(paramsList["User_ID"]?.ToString() ?? "");
        }
        private void SelectTabControlIndex(int index)
        {
            // A failure while changing the tab is shown in an error alert instead of being thrown
            // to the caller.
            try
            {
                TC_YaoPin_Datas.SelectedIndex = index;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "出错");
            }
        }

        private void OnCommandBack(object obj)
        {
            Model.YaoPinDataRow = Model.YaoPinDataRow;
            // Going back clears both the add and edit modes and returns to the first tab.
            Model.IsSuperAdd = false;
            Model.IsEditing = false;
            SelectTabControlIndex(0);
        }

        private void TC_YaoPin_Datas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each time the code-mapping tab at index 2 is selected, the model shows its mapping
            // error information again.
            if(TC_YaoPin_Datas.SelectedIndex == 2)//对码管理
            {
                Model.ShowDuiMaErrorInfo();
            }
        }

        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The mouse-up is marked handled so it is not passed on to parent elements, and then
            // the tab at index 3 is shown.
            e.Handled = true;
            SelectTabControlIndex(3);
        }

        #region 配置导出
        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="obj"></param>
        public void OnCommandExport(object obj)
        {
            ExcelExport.ExportExcel(this, DgYaoPin, "药品数据", true);
        }

        public void OnCommandExportYiBaoExcel(object obj)
        {
            // Four options are built with Code and Title. Only item2 has a non-empty code and
            // title, and item1 is the default selection.
            List<dynamic> exportItems = new List<dynamic>();
            dynamic item1 = new ExpandoObject();
            item1.Code = "";
            item1.Title = "";
            dynamic item2 = new ExpandoObject();
            item2.Code = "1";
            item2.Title = "职工基本医疗保险目录";
            dynamic item3 = new ExpandoObject();
            item3.Code = "";
            item3.Title = "";
            dynamic item4 = new ExpandoObject();
            item4.Code = "";
            item4.Title = "";

            exportItems.Add(item1);
            exportItems.Add(item2);
            exportItems.Add(item3);
            exportItems.Add(item4);

            ComboBoxPanelFragment fragment = new ComboBoxPanelFragment("下载医保品种目录", "品种目录类型");
            fragment.DisplayPath = "Title";
            fragment.Items = exportItems;
            fragment.SelectedItem = item1;
            fragment.IsSubmitFocus = true;
            // The chosen item's Code is passed to the model fetch. That fetch is awaited, so the
            // YaoPinYbExport grid is exported only after it finishes.
            fragment.ActionSubmited = async item =>
             {
                 await Model.GetYBYaoPinDirctory(((dynamic)item).Code);
                 ExcelExport.ExportExcel(this, YaoPinYbExport, "品种目录类型", true);
             };

            FragmentStackPush(new FragmentHolder(fragment, false), -1);
        }
        #endregion

        private void HistoryData(object obj)
        {
            WdYaoPin ypRow = Model.YaoPinDataRow;
            // If no row is selected, a prompt is shown through Loading and nothing is opened.
            if (ypRow == null)
            {
                base.Loading?.Show("请选择数据行");
                return;
            }
            var fragment = new WebViewFragment(768, 1024);
            // The URL is loaded only after the web view fragment has loaded. It carries the
            // selected row's DrugCode, taken when the command ran, as data_id.
            fragment.FragmentLoadedAction = () =>
            {
                fragment.CallUrlFromSys($"Client/LogHistoryData.aspx?module_id=218000&data_id=" + ypRow.DrugCode + "&is_central=0", "Client/LogHistoryData.aspx", false);
            };

            FragmentStackPush(new FragmentHolder(fragment, false), -1);

        }
    }
}
