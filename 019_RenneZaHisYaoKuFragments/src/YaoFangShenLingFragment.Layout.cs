using System.Windows.Controls;
using System.Windows.Data;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The requisition page has no XAML (its view model field stands in YaoFangShenLingFragment.cs): the page is
    /// built in code as the stock-out page's InitializeComponent builds its own (YaoPinChuKuFragment.Commands.cs), the
    /// two grids bound to the view model's lines.
    /// </summary>
    public partial class YaoFangShenLingFragment
    {
        private bool _contentLoaded;
        internal DataGrid GridEditable;
        internal DataGrid GridReadonly;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            Model = new YaoFangShenLingViewModel();
            DataContext = Model;

            GridEditable = new DataGrid();
            GridEditable.LoadingRow += DataGrid_LoadingRow;
            GridReadonly = new DataGrid { IsReadOnly = true };
            foreach (var grid in new[] { GridEditable, GridReadonly })
            {
                grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
                grid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedItem"));
            }

            var root = new Grid();
            root.Children.Add(GridEditable);
            root.Children.Add(GridReadonly);

            // The page's view: the header the save reads, the commands, and the lines (editable while IsEditable).
            foreach (var grid in new[] { GridEditable, GridReadonly })
            {
                grid.AutoGenerateColumns = false;
                grid.Column("药品编码", "drugId", true);
                grid.Column("药品名称", "drugName", true);
                grid.Column("数量", "amount");
                grid.Column("进价", "manufacturerCost", true);
                grid.Column("零售价", "manufacturerRetail", true);
                grid.Column("进价金额", "PURCHASE_AMOUNT", true);
                grid.Column("零售金额", "RETAIL_AMOUNT", true);
            }
            GridEditable.VisibleWhen("IsEditable", true);
            GridReadonly.VisibleWhen("IsEditable", false);

            var header = new WrapPanel();
            header.Text("单号", "DocumentNumber", 120, true);
            header.Date("日期", "CreateDate").Enable("IsEnableDate");
            header.Combo("申领药房", "InPlaces", "Value", "Key", "InPlaceValue", "InPlaceIndex");
            header.Combo("药库", "OutPlaces", "Value.ctitle", "Key", "OutPlaceValue", "OutPlaceIndex").Enable("IsEnableOutPlace");
            header.Combo("分院", "Branches", "Value", "Key", "BranchValue", "BranchIndex").Enable("HasSubHospital");
            header.Text("供应商编码", "ManufacturerId");
            header.Text("供应商", "ManufacturerName", 120);
            header.Text("备注", "Remark", 150);
            header.Text("进价合计", "TotalCost", 80, true);
            header.Text("零售合计", "TotalRetail", 80, true);

            var bar = new WrapPanel();
            bar.Children.Add(new TextBlock { Text = "药品" });
            var drug = new RenneZa.Controls.Component.SearchBox { MinWidth = 150, IsService2 = true };
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.ServiceIdProperty, new Binding("YaoPinServiceId"));
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.RequestParamsStrProperty, new Binding("YaoPinRequestParams"));
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.KVColumnsProperty, new Binding("KVColumns"));
            drug.SetBinding(RenneZa.Controls.Component.SearchBox.SelectedDataProperty, new Binding("DrugName") { Mode = BindingMode.OneWayToSource });
            drug.Enable("IsEditable");
            bar.Children.Add(drug);
            bar.Button("添加", "CommandAdd").Enable("IsEditable");
            bar.Button("删除", "CommandDel").Enable("IsEditable");
            bar.Button("统计", "CommandStatistics");
            bar.Button("保存", "CommandSave").Enable("IsEditable");
            bar.Button("提交", "CommandSubmit").Enable("IsEditable");
            bar.Button("申领", "CommandAudit");
            bar.Button("退回", "CommandBack");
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
    }
}
