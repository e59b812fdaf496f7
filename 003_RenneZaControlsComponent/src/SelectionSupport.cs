using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// DataGrid 附加属性 SelectableCells：表格选中的单元格 (DataGridCellInfo) 随选择变化同步到绑定的列表，
    /// as DataGrid.SelectedCells itself can't be bound.
    /// </summary>
    public static class SelectionSupport
    {
        public static readonly DependencyProperty SelectableCellsProperty = DependencyProperty.RegisterAttached(
            "SelectableCells", typeof(IList), typeof(SelectionSupport), new PropertyMetadata(null, OnSelectableCellsChanged));

        public static IList GetSelectableCells(DependencyObject obj) => (IList)obj.GetValue(SelectableCellsProperty);

        public static void SetSelectableCells(DependencyObject obj, IList value) => obj.SetValue(SelectableCellsProperty, value);

        private static void OnSelectableCellsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGrid grid)
            {
                grid.SelectedCellsChanged -= OnSelectedCellsChanged;
                if (e.NewValue != null)
                {
                    grid.SelectedCellsChanged += OnSelectedCellsChanged;
                }
            }
        }

        private static void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            IList cells = GetSelectableCells((DependencyObject)sender);
            if (cells == null)
            {
                return;
            }
            foreach (DataGridCellInfo cell in e.RemovedCells)
            {
                cells.Remove(cell);
            }
            foreach (DataGridCellInfo cell in e.AddedCells)
            {
                cells.Add(cell);
            }
        }
    }
}
