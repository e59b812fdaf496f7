using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.BribeFen.Utils;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.BribeFen.Fragments.TMapping
{
    /// <summary>
    /// View model of the lookup-file dialog: the file settings edited in place.
    /// </summary>
    public class TMappingExtraFileFgmVM : ModalViewModel
    {
        public TMappingExtraFileFgmVM()
        {
            OpenFileCommand = new ActionCommand(OnOpenFileCommand);
        }

        public List<TMappingExtraFileInfo> Items
        {
            get => (List<TMappingExtraFileInfo>)GetValue("Items");
            set => SetValue(value, "Items");
        }

        public TMappingExtraFileInfo SelectedItem
        {
            get => (TMappingExtraFileInfo)GetValue("SelectedItem");
            set => SetValue(value, "SelectedItem");
        }

        public ICommand OpenFileCommand
        {
            get => (ICommand)GetValue("OpenFileCommand");
            set => SetValue(value, "OpenFileCommand");
        }

        /// <summary>
        /// Picks the spreadsheet of the selected row; a cancelled pick keeps the old path.
        /// </summary>
        private void OnOpenFileCommand(object obj)
        {
            var item = SelectedItem;
            if (item == null)
            {
                return;
            }
            var file = FileUtils.OpenFile(item.Value ?? "", "选择参数文件", "Excel文件(*.xls;*.xlsx)|*.xls;*.xlsx");
            if (file != null)
            {
                item.Value = file;
                Items = new List<TMappingExtraFileInfo>(Items);
                SelectedItem = item;
            }
        }
    }

    /// <summary>
    /// Dialog listing the lookup lists of a mapping interface with the spreadsheet each is read
    /// from (path, header row, first data row, column count).
    /// </summary>
    public class TMappingExtraFileFgm : FragmentModal
    {
        public TMappingExtraFileFgm()
        {
            Model = new TMappingExtraFileFgmVM();
            DataContext = Model;

            var grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false, MinHeight = 200 };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
            grid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedItem") { Mode = BindingMode.TwoWay });
            grid.Columns.Add(new DataGridTextColumn { Header = "参数", Binding = new Binding("Key"), IsReadOnly = true });
            grid.Columns.Add(new DataGridTextColumn { Header = "文件", Binding = new Binding("Value"), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            grid.Columns.Add(new DataGridTextColumn { Header = "标题行", Binding = new Binding("HeaderRow") });
            grid.Columns.Add(new DataGridTextColumn { Header = "起始行", Binding = new Binding("StartRow") });
            grid.Columns.Add(new DataGridTextColumn { Header = "列数", Binding = new Binding("ColumnCount") });

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            var open = new Button { Content = "选择文件", Width = 80, Margin = new Thickness(4, 0, 4, 0) };
            open.SetBinding(Button.CommandProperty, new Binding("OpenFileCommand"));
            var close = new Button { Content = "关闭", Width = 80, Margin = new Thickness(4, 0, 4, 0) };
            close.SetBinding(Button.CommandProperty, new Binding("CommandCancel"));
            buttons.Children.Add(open);
            buttons.Children.Add(close);
            DockPanel.SetDock(buttons, Dock.Bottom);

            var root = new DockPanel { MinWidth = 600 };
            root.Children.Add(buttons);
            root.Children.Add(grid);
            Content = root;
        }

        public TMappingExtraFileFgmVM Model { get; }
    }
}
