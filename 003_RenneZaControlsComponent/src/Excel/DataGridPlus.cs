using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace RenneZa.Controls.Excel
{
    /// <summary>
    /// Reads a DataGrid as the user sees it: its rows and the shown columns in display order.
    /// </summary>
    public static class DataGridPlus
    {
        /// <summary>
        /// The row container of the item at index, or null when the index is out of range. A row
        /// scrolled out of view is brought into view first, so a virtualised grid builds it.
        /// </summary>
        public static DataGridRow GetRow(DataGrid dataGrid, int index)
        {
            if (dataGrid == null || index < 0 || index >= dataGrid.Items.Count)
                return null;
            var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// One table column per visible grid column (display order, the header text as its name)
        /// and one row per item in the grid's current view, sorted and filtered as shown. A cell
        /// holds what the column's binding gives for the item, after its converter and string
        /// format; a column without a binding gives empty cells.
        /// </summary>
        public static DataTable GetDataTableAtView(DataGrid dataGrid)
        {
            var table = new DataTable();
            if (dataGrid == null)
                return table;
            var columns = dataGrid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            foreach (var column in columns)
            {
                var name = column.Header?.ToString() ?? "";
                // Headers need not be unique in a grid, but table column names must be.
                var unique = name;
                for (int n = 2; table.Columns.Contains(unique); n++)
                    unique = name + n;
                table.Columns.Add(unique, typeof(object)).Caption = name;
            }

            var evaluator = new BindingEvaluator();
            foreach (var item in dataGrid.Items)
            {
                if (item == CollectionView.NewItemPlaceholder)
                    continue;
                var row = table.NewRow();
                for (int i = 0; i < columns.Count; i++)
                    row[i] = evaluator.Evaluate(item, CellBinding(columns[i])) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        private static BindingBase CellBinding(DataGridColumn column)
        {
            if (column is DataGridBoundColumn bound && bound.Binding != null)
                return bound.Binding;
            if (column is DataGridComboBoxColumn combo)
                return combo.TextBinding ?? combo.SelectedValueBinding ?? combo.SelectedItemBinding;
            if (column.ClipboardContentBinding != null)
                return column.ClipboardContentBinding;
            return string.IsNullOrEmpty(column.SortMemberPath) ? null : new Binding(column.SortMemberPath);
        }

        /// <summary>
        /// Evaluates a binding against a data item on a detached element.
        /// </summary>
        private sealed class BindingEvaluator : FrameworkElement
        {
            private static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(object), typeof(BindingEvaluator));

            public object Evaluate(object item, BindingBase binding)
            {
                if (binding == null)
                    return null;
                DataContext = item;
                BindingOperations.SetBinding(this, ValueProperty, binding);
                var value = GetValue(ValueProperty);
                BindingOperations.ClearBinding(this, ValueProperty);
                // WPF applies a string format only to string targets, so it is applied here.
                var format = binding.StringFormat;
                if (!string.IsNullOrEmpty(format) && value != null)
                    value = string.Format(format.Contains("{0") ? format : "{0:" + format + "}", value);
                return value == DependencyProperty.UnsetValue ? null : value;
            }
        }
    }
}
