using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RenneZa.Common.Controls.WdPanel
{
    /// <summary>
    /// 设置页的一行：子元素自左向右排列（给了 Grid.Column 的按其列，否则按顺序），垂直居中；
    /// 同一列在所在 SettingContentPanel 的各行中等宽，输入框列至少 200 宽。
    /// </summary>
    public class RowPanel : Grid
    {
        private const double EditorMinWidth = 200;

        public RowPanel()
        {
            Margin = new Thickness(0, 5, 0, 5);
            VerticalAlignment = VerticalAlignment.Center;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            ColumnDefinitions.Clear();
            int next = 0;
            foreach (UIElement child in Children)
            {
                int column = child.ReadLocalValue(ColumnProperty) is int set ? set : next;
                SetColumn(child, column);
                next = column + 1;
                while (ColumnDefinitions.Count <= column)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "RowPanelColumn" + ColumnDefinitions.Count });
                }
                if (child is TextBoxBase || child is PasswordBox || child is ComboBox)
                {
                    ColumnDefinitions[column].MinWidth = EditorMinWidth;
                }
                if (child is FrameworkElement element && element.ReadLocalValue(VerticalAlignmentProperty) == DependencyProperty.UnsetValue)
                {
                    element.VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }
    }
}
