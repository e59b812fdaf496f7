using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// DataGrid 附加属性：ColumnWidthMode="Star" 让未在 XAML 中设宽度的列按比例分享表格宽度；NoWrap="True" 让文本单元格不换行。
    /// Applied when the grid is loaded, after its columns are in place.
    /// </summary>
    public static class DataGridSupport
    {
        public static readonly DependencyProperty ColumnWidthModeProperty = DependencyProperty.RegisterAttached(
            "ColumnWidthMode", typeof(string), typeof(DataGridSupport), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty NoWrapProperty = DependencyProperty.RegisterAttached(
            "NoWrap", typeof(bool), typeof(DataGridSupport), new PropertyMetadata(false, OnChanged));

        public static string GetColumnWidthMode(DependencyObject obj) => (string)obj.GetValue(ColumnWidthModeProperty);

        public static void SetColumnWidthMode(DependencyObject obj, string value) => obj.SetValue(ColumnWidthModeProperty, value);

        public static bool GetNoWrap(DependencyObject obj) => (bool)obj.GetValue(NoWrapProperty);

        public static void SetNoWrap(DependencyObject obj, bool value) => obj.SetValue(NoWrapProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGrid grid)
            {
                grid.Loaded -= OnGridLoaded;
                grid.Loaded += OnGridLoaded;
                if (grid.IsLoaded)
                {
                    Apply(grid);
                }
            }
        }

        private static void OnGridLoaded(object sender, RoutedEventArgs e) => Apply((DataGrid)sender);

        private static void Apply(DataGrid grid)
        {
            bool star = "Star".Equals(GetColumnWidthMode(grid));
            bool noWrap = GetNoWrap(grid);
            foreach (DataGridColumn column in grid.Columns)
            {
                // Only a width the markup left unset is changed; fixed widths stay.
                if (star && column.ReadLocalValue(DataGridColumn.WidthProperty) == DependencyProperty.UnsetValue)
                {
                    column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
                if (noWrap && column is DataGridTextColumn text && !HasWrapping(text.ElementStyle))
                {
                    var style = new Style(typeof(TextBlock), text.ElementStyle);
                    style.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.NoWrap));
                    text.ElementStyle = style;
                }
            }
        }

        private static bool HasWrapping(Style style)
        {
            return style != null && style.Setters.OfType<Setter>().Any(s => s.Property == TextBlock.TextWrappingProperty);
        }
    }
}
