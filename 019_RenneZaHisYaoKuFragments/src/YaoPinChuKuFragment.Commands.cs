using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinChuKuFragment : FragmentList
    {
        #region Properties

        static YaoPinChuKuFragment()
        {
            MODULE_ID = 401100;
        }

        #endregion
        #region Layout

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            Model = new YaoPinChuKuViewModel();
            DataContext = Model;

            GridEditable = new DataGrid();
            GridEditable.LoadingRow += DataGrid_LoadingRow;

            GridReadonly = new DataGrid();
            GridReadonly.LoadingRow += DataGrid_LoadingRow;

            var root = new Grid();
            root.Children.Add(GridEditable);
            root.Children.Add(GridReadonly);

            // The page's view: the header the save reads, the commands, and the two grids on the lines (editable while
            // IsEditable, read-only otherwise).
            GridReadonly.IsReadOnly = true;
            foreach (var grid in new[] { GridEditable, GridReadonly })
            {
                grid.AutoGenerateColumns = false;
                grid.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("Items"));
                grid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new System.Windows.Data.Binding("SelectedItem"));
                grid.Column("药品编码", "yaopinID", true);
                grid.Column("药品名称", "yaoPinName", true);
                grid.Column("单位", "unit", true);
                grid.Column("库存", "stockCount", true);
                grid.Column("出库数量", "operationCount");
                grid.Column("进价", "costing", true);
                grid.Column("零售价", "retail", true);
                grid.Column("进价金额", "Xiaojiyuan", true);
                grid.Column("零售金额", "XiaojiyuanLingShouJia", true);
            }
            GridEditable.VisibleWhen("IsEditable", true);
            GridReadonly.VisibleWhen("IsEditable", false);

            var header = new WrapPanel();
            header.Text("单号", "DocumentNumber", 120, true);
            header.Date("日期", "CreateDate").Enable("IsEnableDate");
            header.Combo("出库方式", "Waies", "Value", "Key", "WayValue", "WayIndex").Enable("IsEnableWay");
            header.Combo("库房", "Places", "Value.ctitle", "Key", "PlaceValue", "PlaceIndex").Enable("IsEnablePlace");
            header.Combo("发药科室", "Departments", "Value", "Key", "DepartmentValue", "DepartmentIndex").Enable("IsEnableDepartment");
            header.Text("供应商编码", "ManufacturerId");
            header.Text("供应商", "ManufacturerName", 120);
            header.Text("备注", "Remark", 150);
            header.Text("进价合计", "TotalCost", 80, true);
            header.Text("零售合计", "TotalRetail", 80, true);

            var bar = new WrapPanel();
            bar.Children.Add(new TextBlock { Text = "药品" });
            // The store's stock, through the box's service-2 mode; YaoPinRequestParams is the page's filter.
            var drug = new RenneZa.Controls.Component.SearchBox { MinWidth = 150, ServiceId = RenneZa.Api.V2.His.Api.YkDrugStockRoutes.ListStock, IsService2 = true };
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.RequestParamsStrProperty, new System.Windows.Data.Binding("YaoPinRequestParams"));
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.KVColumnsProperty, new System.Windows.Data.Binding("KVColumns"));
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.SelectedDataProperty, new System.Windows.Data.Binding("DrugName") { Mode = System.Windows.Data.BindingMode.OneWayToSource });
            drug.Enable("IsEditable");
            bar.Children.Add(drug);
            bar.Button("添加", "CommandAdd").Enable("IsEnableAdd");
            bar.Button("删除", "CommandDel").Enable("IsEditable");
            bar.Button("统计", "CommandStatistics");
            bar.Button("保存", "CommandSave").Enable("IsEditable");
            bar.Button("提交", "CommandSubmit").Enable("IsEditable");
            bar.Button("审核", "CommandAudit");
            bar.Button("退回", "CommandBack");
            bar.Button("取消审核", "CommandCancel");
            bar.Button("刷新", "CommandRefresh");
            bar.Button("导出", "CommandExcel");
            bar.Button("打印", "CommandPrint");
            bar.Show("Message");

            var page = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            DockPanel.SetDock(bar, Dock.Top);
            page.Children.Add(header);
            page.Children.Add(bar);
            page.Children.Add(root);
            Content = page;
        }

        #endregion
        #region Command

        #region 编辑状态下：刷新
#if false // repeat: refresh runs LoadData() (YaoPinChuKuFragment.Audit.cs); this copy is written against a framework the program does not have (GetYaoPinRiKuList, BindingCollection<YaoPinRiKu829>, SetReadOnlyItems)
        private async void OnCommandRefresh(object obj)
        {
            var items = await Model.GetYaoPinRiKuList();
            Model.Items = new BindingCollection<YaoPinRiKu829>
            {
                IsNotifyPropertyChanged = false,
                Data = new ObservableCollection<YaoPinRiKu829>(items)
            };
            // The blank row at index 0 is where a new slip is entered.
            Model.Items.AddAt0(new YaoPinRiKu829
            {
                IsEditable = true,
                IsItemEditable = true,
                IsItemSave = true,
            });
            SetReadOnlyItems();
            // Cleared after the reload so the added blank row does not count as an edit.
            Model.IsDirty = false;
        }
#endif

        #endregion

        #region 预览

        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("预览出库单", IconType.Warning);
        }

        #endregion

        #region 导出数据

        private void OnCommandExcel(object obj)
        {
            // Exports whichever grid matches the current mode.
            ExcelExport.ExportExcel(this, Model.IsEditable ? GridEditable : GridReadonly, $"药品出库列表", false);
        }
        #endregion

        #region 执行方法

#if false // repeat: save and submit run CommandSaveData (YaoPinChuKuFragment.CommandSaveData.cs); this copy is written against a framework the program does not have (LibSdkHelper client, RootViewModel, InsertOrUpdateHMRk, RootFragment)
        private async void DoCommit(bool isSave)
        {
            //判断账户是否状态存货状态
            if (SdkHelper.UsedParamCheckAccountState())
            {
                var result = await LibSdkHelper.GetHttpClient().CheckAccountState(Model.RootViewModel.User.USER_CODE);
                // A state of 2 stops the commit before Selected is touched or anything is sent;
                // the check runs only when SdkHelper enables it.
                if (result.Data == 2)
                {
                    this.ShowMessage("有人正在对会计账目进行结账处理，系统被禁止操作。");
                    return;
                }
            }

            // The flag is set on the selected entity itself, so it stays set even when the request
            // fails.
            Model.Selected.IsSave = isSave;
            var entitySave = Model.Selected;

            var httpResult = await Model.InsertOrUpdateHMRk(entitySave);
            if (httpResult.Code == 200)
            {
                // When not saving, C_YW_FLAG picks between the void and confirm notices.
                this.ShowMessage(isSave ? "出库单保存成功" : (bool)entitySave.C_YW_FLAG ? "出库单已作废" : "出库单已确认");
                Refresh();

                // Reloads always put a blank entry row first, so one item means no slips are
                // listed.
                if (Model.Items.Count == 1)
                {
                    RootFragment.OnCommandFocus(this);
                }
            }
            else if (httpResult.Code == -2)
            {
                // Codes other than 200, -2 and -4 end without any notice.
                WdMessageBox.ShowWarning($"保存失败：单据已修改，请重新打开界面再确认保存。");
                return;
            }
            else if (httpResult.Code == -4)
            {
                WdMessageBox.ShowWarning($"保存失败：单位与药品库存单位不匹配，不能出库。");
                return;
            }
        }
#endif
        #endregion
        #endregion
              
        #region
        protected override bool OnFocusMoveOutside()
        {
            this.OnCommandAdd(null);
            return true;
        }

        protected override void OnExecuteDel(object selectedItem)
        {
            base.OnExecuteDel(selectedItem);
            // Placement is enabled only once the list is empty.
            this.Model.IsEnablePlace = this.Model.Items.Count == 0;
        }
        #endregion
    }
}
