using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Admin
{
    /// <summary>
    /// MenusBuilderFragment.xaml 的交互逻辑
    /// </summary>
    public partial class MenusBuilderFragment : Fragment
    {
        public MenusBuilderFragment()
        {
            InitializeComponent();
            // Model is created by InitializeComponent, so this call must follow it.
            Model.OnInitialized();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based; adding one numbers the rows from one.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // CommandSelectedChanged reads the event's new value as the current menu.
            Model.CommandSelectedChanged.Execute(e);
        }
    }
}
