/*
 * Code-behind for a WPF fragment that maintains treatment item data. It gives its view model a
 * module id and a tab-switching callback, binds every command to a view model or local handler,
 * and starts the model once the fragment has loaded. Tab changes clear editing mode when leaving
 * tab 1, and show match errors on tab 2. Local handlers export grids to Excel and open a web page
 * showing a row's history.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using RenneZa.His.Common.Fragments;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// 诊疗项目数据管理
    /// </summary>
    public partial class ZhenLiaoManageFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId only in the constructor, so changing it later affects only
        /// instances built afterwards.
        /// </summary>
        public static int MODULE_ID = 217000;

        /// <summary>
        /// Tab index recorded at the previous selection change, starting at 0; used to detect
        /// leaving tab 1.
        /// </summary>
        private int peridnex;

        public ZhenLiaoManageFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // Passing this delegate lets the model switch tabs without holding the tab control.
            Model.SelectTabControlIndex = SelectTabControlIndex;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Model.Fragment is set before OnCreateView and InitDatas, so both calls see this
            // fragment.
            Model.Fragment = this;
            Model.OnCreateView();
            Model.InitDatas();
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandAdd = new ActionCommand(Model.OnCommandAdd);
            Model.CommandSave = new ActionCommand(Model.OnCommandSave);
            Model.CommandUpdate = new ActionCommand(Model.OnCommandUpdate);
            Model.CommandEnable = new ActionCommand(Model.OnCommandEnable);
            Model.CommandEnableExcel = new ActionCommand(Model.OnBatchEnable);
            Model.CommandDisable = new ActionCommand(Model.OnCommandDisable);
            Model.CommandEdit = new ActionCommand(Model.OnCommandEdit);
            Model.CommandAddRelation = new ActionCommand(Model.OnAddRelation);
            Model.CommandSaveDuiMa = new ActionCommand(Model.OnCommandSaveDuiMa);
            // Back, both exports and history use handlers on this fragment because they use its
            // controls or fragment stack; the rest go to the model.
            Model.CommandBack = new ActionCommand(OnCommandBack);
            Model.CommandExportExcel = new ActionCommand(OnCommandExport);
            Model.CommandCopy = new ActionCommand(Model.SynchronizationData);
            Model.CommandExportYiBaoExcel = new ActionCommand(OnCommandExportYiBaoExcel);
            Model.CommandNext = new ActionCommand(Model.OnCommandNext);
            Model.CommandNameLostFocus = new ActionCommand(Model.NameLostFocus);
            Model.CommandHistoryData = new ActionCommand(HistoryData);
            Model.CommandIsOutHospital = new ActionCommand(Model.OnCommandIsOutHospital);
        }

        public void PostParams(object type)
        {
            // A null or non-collection argument becomes an empty collection, and a missing UserId
            // is compared as an empty string.
            var param = (type as NameValueCollection) ?? new NameValueCollection();
            Model.IsRootAdmin = RenneZa.His.Common.His.his.UserIdString.Equals(param["UserId"]?.ToString() ?? "");
        }

        private void SelectTabControlIndex(int index)
        {
            TC_ZhenLiao_Datas.SelectedIndex = index;
        }

        private void OnCommandBack(object obj)
        {
            Model.IsEditing = false;
            Model.IsSuperAdd = false;
            // The bounds check leaves ZhenLiaoRow unchanged when nothing is selected (-1) or the
            // index is past the list end.
            if (Model.SelectedIndex >= 0 && Model.SelectedIndex < Model.ZhenLiaoDatas.Count)
            {
                Model.ZhenLiaoRow = Model.ZhenLiaoDatas[Model.SelectedIndex];
            }
            TC_ZhenLiao_Datas.SelectedIndex = 0;
        }

        private void TC_ZhenLiao_Datas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handling the event stops it bubbling to parent elements.
            e.Handled = true;
            // Example: previous tab 1, new tab 0, editing true, so editing is cleared; moving from
            // 0 to 2 leaves it alone.
            if (TC_ZhenLiao_Datas.SelectedIndex != 1 && peridnex == 1 && Model.IsEditing)
            {
                Model.IsEditing = false;
            }

            peridnex = TC_ZhenLiao_Datas.SelectedIndex;
            if (TC_ZhenLiao_Datas.SelectedIndex == 2)
            {
                Model.ShowDuiMaErrorInfo();
            }
        }

        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Clicking the text jumps straight to tab 3.
            TC_ZhenLiao_Datas.SelectedIndex = 3;
        }

        /// <summary>
        /// 导出为Excel
        /// </summary>
        public void OnCommandExport(object obj)
        {
            ExcelExport.ExportExcel(this, DgZhenLiao, "诊疗项目数据.xlsx");
        }

        public async void OnCommandExportYiBaoExcel(object obj)
        {
            // Awaiting the load first means the export reads the grid after it has been filled.
            await Model.LoadZlYbMatchDatas();
            ExcelExport.ExportExcel(this, ZlYbExport, "诊疗项目_医保.xlsx");
        }

        /// <summary>
        /// 查看历史记录
        /// </summary>
        /// <param name="obj"></param>
        private void HistoryData(object obj)
        {
            var ypRow = Model.ZhenLiaoRow;
            // With no selected row, only a message is shown and no page opens.
            if (ypRow == null)
            {
                Loading?.Show("请先选择一行数据后再进行此功能");
                return;
            }

            var fragment = new WebViewFragment(768, 1024);
            // The call waits until the web fragment has loaded, and uses the row captured when the
            // command ran.
            fragment.FragmentLoadedAction = () =>
            {
                fragment.CallUrlFromSys("?ZlCode=" + ypRow.ZlCode + "&from=YlYp", "http://203.0.113.10:850", false);
            };

            FragmentStackPush(new FragmentHolder(fragment), -1);
        }

        /// <summary>
        /// 个案类型选择改变
        /// </summary>
        private void IsOutHospitalSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is forwarded as the command argument.
            Model.OnCommandIsOutHospital(sender);
        }
    }
}
