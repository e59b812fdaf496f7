using System.Windows.Controls;
using System.Windows.Data;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The requisition page has no XAML (its view model field stands in YaoFangShenLingFragment.cs): the page is
    /// built in code as the stock-out page's InitializeComponent builds its own (YaoPinChuKuFragment.2.xaml.cs), the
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
            Content = root;
        }
    }
}
