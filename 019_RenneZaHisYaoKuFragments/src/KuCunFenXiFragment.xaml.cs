using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using Newtonsoft.Json;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 库存分析
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class KuCunFenXiFragment : FragmentList
    {
        public static int MODULE_ID = 401800;

        private List<dynamic> places;

        internal KuCunFenXiViewModel Model;
        internal RadioButton RbExpire;
        internal RadioButton RbLeftStock;
        internal PaginationStatus psPage;
        internal PaginationControl Pagination2;
        internal DataGrid Grid;

        public KuCunFenXiFragment()
        {
            InitializeComponent();
            // Model is created inside InitializeComponent, so ModuleId can only be set after that
            // call. Moving this line above it would hit a null Model.
            this.Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// Builds the view in code and sets the DataContext to a new view model. Grid is added to
        /// root last so DockPanel's default LastChildFill gives it the space between the option bar
        /// and the pager.
        /// </summary>
        public void InitializeComponent()
        {
            Model = new KuCunFenXiViewModel();
            DataContext = Model;

            RbExpire = new RadioButton();
            RbLeftStock = new RadioButton();
            var options = new StackPanel { Orientation = Orientation.Horizontal };
            options.Children.Add(RbExpire);
            options.Children.Add(RbLeftStock);

            psPage = new PaginationStatus();
            Pagination2 = new PaginationControl();
            Pagination2.PageIndexChanged += Pagination_PageIndexChanged;
            var pager = new DockPanel();
            DockPanel.SetDock(psPage, Dock.Left);
            DockPanel.SetDock(Pagination2, Dock.Right);
            pager.Children.Add(psPage);
            pager.Children.Add(Pagination2);

            Grid = new DataGrid();
            Grid.LoadingRow += DataGrid_LoadingRow;

            var root = new DockPanel();
            DockPanel.SetDock(options, Dock.Top);
            DockPanel.SetDock(pager, Dock.Bottom);
            root.Children.Add(options);
            root.Children.Add(pager);
            root.Children.Add(Grid);
            Content = root;

            // The page's view: the filters the query reads, the commands, and the stock rows.
            RbExpire.Content = "近效期";
            RbExpire.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsCheckedPassedExpire"));
            RbLeftStock.Content = "库存不足";
            RbLeftStock.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsCheckedLeftStock"));
            options.Text("天数", "RemainPassedExpireDays", 50);
            options.Text("库存", "LeftStock", 50);
            var filters = new WrapPanel();
            filters.Combo("库房", "Places", "Value.ctitle", "Key", "PlaceValue");
            filters.Combo("类别", "Classes", "Value", "Key", "ClassValue");
            filters.Combo("费用类型", "FareTypes", "Value", "Key", "FareTypeValue");
            filters.Combo("剂型", "Dosages", "Value", "Key", "DosageValue");
            filters.Combo("基药", "Basics", "Value", "Key", "BasicValue");
            filters.Text("药品", "DrugName");
            filters.Text("厂家", "Producer");
            filters.Text("供应商", "Supplier");
            var hasStock = new CheckBox { Content = "有库存" };
            hasStock.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsCheckedHasStock"));
            filters.Children.Add(hasStock);
            var lowStock = new CheckBox { Content = "低库存" };
            lowStock.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsCheckedLowStock"));
            filters.Children.Add(lowStock);
            var bar = new WrapPanel();
            bar.Button("查询", "CommandRefresh");
            bar.Button("明细", "CommandDetail");
            bar.Button("统计", "CommandSumDetail");
            bar.Button("重置统计", "CommandSumReset");
            bar.Button("库存", "CommandStorage");
            bar.Button("分院", "CommandBranch");
            bar.Button("冻结", "CommandFrozen");
            bar.Button("重置", "CommandReset");
            bar.Button("条码", "CommandBarCode");
            bar.Button("效期", "CommandPeriod");
            bar.Button("停用", "CommandStopUse");
            bar.Button("停用记录", "CommandStopRecord");
            bar.Button("采购计划", "CommandProcurePlane");
            bar.Button("货位号", "CommandContainerNumber");
            bar.Button("导出", "CommandExcel");
            bar.Button("打印", "CommandPrint");
            bar.Show("Message");
            DockPanel.SetDock(filters, Dock.Top);
            DockPanel.SetDock(bar, Dock.Top);
            root.Children.Insert(0, bar);
            root.Children.Insert(0, filters);
            Grid.IsReadOnly = true;
            Grid.AutoGenerateColumns = false;
            Grid.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("Items"));
            Grid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new System.Windows.Data.Binding("SelectedItem"));
            Grid.Column("药品编码", "DrugCode");
            Grid.Column("药品名称", "drugName");
            Grid.Column("批号", "batchNo");
            Grid.Column("有效期", "ExpiryDate");
            Grid.Column("厂家", "Manufacturer");
            Grid.Column("单位", "PackageUnit");
            Grid.Column("单价", "Price");
            Grid.Column("金额", "Money");
            Grid.Column("归集ID", "DrugStockId");
        }

        /// <summary>
        /// 界面加载后,会调用
        /// </summary>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base handler runs first, then this screen's own data setup.
            base.OnFragmentLoaded(sender, e);
            InitializeData();
        }

        private async void InitializeData()
        {
            OnLoad();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandDetail = new ActionCommand(OnCommandDetail);
            Model.CommandSumDetail= new ActionCommand(OnCommandSumDetail);
            Model.CommandSumReset = new ActionCommand(OnCommandSumReset);

            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            Model.CommandStorage = new ActionCommand(OnCommandStorage);
            Model.CommandBranch = new ActionCommand(OnCommandBranch);
            Model.CommandFrozen = new ActionCommand(OnCommandFrozen);
            Model.CommandReset = new ActionCommand(OnCommandReset);
            Model.CommandBarCode = new ActionCommand(OnCommandBarCode);
            Model.CommandPeriod = new ActionCommand(OnCommandPeriod);
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandStopUse = new ActionCommand(OnCommandStopUse);
            Model.CommandStopRecord = new ActionCommand(OnStopRecord);
            Model.CommandProcurePlane = new ActionCommand(OnCommandProcurePlane);
            Model.CommandContainerNumber = new ActionCommand(ContainerNumber);
            
        }


        private async void OnCommandPrint(object obj)
        {
            onclick_Print();
        }


        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // Exports the data grid built in InitializeComponent.
            ExcelExport.ExportExcel(this, Grid, "选择文件夹");
        }

        //刷新
        private async void OnCommandRefresh(object obj)
        {
            OnCommandChaXun(obj);
        }

        /// <summary>
        /// 明细查询
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandDetail(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnSearchDetail());
        }

        /// <summary>
        /// 汇总明细查询
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSumDetail(object obj) {
            this.Model.ConfirmSelectedItem(t => t.OnSearchSumDetail());
        }

        /// <summary>
        /// 汇总重查
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSumReset(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnSearchSumReset());
        }


        //入库单
        private void OnCommandStorage(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnSearchStorage());
        }

        //出库单
        private void OnCommandBranch(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnSearchBranch());
        }

        //冻结单
        private void OnCommandFrozen(object obj)
        {
            this.Model.ConfirmSelectedItem(Button_Click_V3_3_0_v4);
        }

#if false // repeat: OnCommandReset is built from KuCunFenXiFragment.Event.cs (the fuller copy)
        /// <summary>
        /// 零值清理
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandReset(object obj)
        {
            var result = await this.Model.CommandResetActivate(sender: obj);
        }
#endif
        //批号查询
        private void OnCommandPeriod(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnSearchPeriod());
        }
        //条码查询
        private void OnCommandBarCode(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnSearchBarCode());
        }

        /// <summary>
        /// 停用
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandStopUse(object obj)
        {
            var type = 0;
            // A null parameter parses as "0", so stop-use runs with type 0. A parameter that is
            // not an integer ends the command silently, and no stop-use search runs.
            if (!int.TryParse(obj?.ToString() ?? "0", out type))
            {
                return;
            }
            this.Model.ConfirmSelectedItem(t => t.OnSearchStopUse(type));
        }


        /// <summary>
        /// 停用记录
        /// </summary>
        /// <param name="obj"></param>
        private void OnStopRecord(object obj)
        {
            this.Model.ConfirmSelectedItem(ShowStopRecords);
        }

        /// <summary>
        /// 生成订货计划
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandProcurePlane(object obj)
        {
            var items = Model.Items;
            // A null or empty item list only shows a warning, and no plan fragment is opened.
            if (items == null || items.Count == 0)
            {
                Messager?.Warning("请先查询数据");
                return;
            }

            // Builds one plan line per DrugCode. When several listed rows share a code, the first
            // row's price, money, package unit and manufacturer are used and the rest are dropped.
            // Two rows with codes A and A, then B, give a plan of two lines.
            var list = new List<YkProcurePlaneDetailExt>();
            //重复药品不添加
            foreach (var item in items)
            {
                //先去重
                List<YkProcurePlaneDetailExt> repertDrugCode = list.Where(m => m.DrugCode == item.DrugCode).ToList();

                if (repertDrugCode == null || repertDrugCode.Count == 0)
                {
                    var drugs = new YkProcurePlaneDetailExt()
                    {
                        DrugCode = item.DrugCode,
                        Price = item.Price,
                        Money = item.Money,
                        PackageUnit = item.PackageUnit,
                        Manufacturer = item.Manufacturer
                    };
                    list.Add(drugs);
                }
            }
            Info.YkProcurePlaneDetail = list;
            // The plan fragment gets only the deduplicated copies, not the grid rows themselves.
            var compent = new ProcurePlaneFragment(list);
            FragmentStackPush(new FragmentHolder(compent), -1);
        }

        /// <summary>
        /// 药柜编号管理
        /// </summary>
        /// <param name="obj"></param>
        private void ContainerNumber(object obj)
        {
            this.Model.ConfirmSelectedItem(t => t.OnContainerNumberSearch());
        }
    }
}
